// Stand-in for the BACnet library (System.IO.BACnet): a BACnet node on a transport, as client and as device. It builds
// and reads the NPDU (ASHRAE 135 clause 6: version 1, control octet, optional destination and source networks) and
// the APDU (clause 20: confirmed and unconfirmed requests, simple and complex acknowledgements, errors, rejects and
// aborts) and the services the callers use: Who-Is/I-Am, ReadProperty, ReadPropertyMultiple, WriteProperty,
// SubscribeCOV with confirmed and unconfirmed COV notifications, event notifications, ReadRange by position,
// AtomicReadFile and AtomicWriteFile (stream access). Confirmed requests wait for their answer (timeout, retries).
// Segmented messages are not spoken: a segmented request is aborted, answers are sent in one piece.
using System.Collections.Generic;
using System.IO.BACnet.Serialize;
using System.Threading;
using Sydefen.Definitions.BacNet;

namespace System.IO.BACnet
{
    public class BacnetClient : IDisposable
    {
        #region delegates
        public delegate void WhoIsHandler(BacnetClient sender, BacnetAddress adr, int low_limit, int high_limit);
        public delegate void IamHandler(BacnetClient sender, BacnetAddress adr, uint device_id, uint max_apdu, BacnetSegmentations segmentation, ushort vendor_id);
        public delegate void COVNotificationHandler(BacnetClient sender, BacnetAddress adr, byte invoke_id, uint subscriberProcessIdentifier, BacnetObjectId initiatingDeviceIdentifier, BacnetObjectId monitoredObjectIdentifier, uint timeRemaining, bool need_confirm, ICollection<BacnetPropertyValue> values, BacnetMaxSegments max_segments);
        public delegate void EventNotificationCallbackHandler(BacnetClient sender, BacnetAddress adr, byte invoke_id, BacnetEventNotificationData EventData, bool need_confirm);
        public delegate void ReadPropertyRequestHandler(BacnetClient sender, BacnetAddress adr, byte invoke_id, BacnetObjectId object_id, BacnetPropertyReference property, BacnetMaxSegments max_segments);
        public delegate void ReadPropertyMultipleRequestHandler(BacnetClient sender, BacnetAddress adr, byte invoke_id, IList<BacnetReadAccessSpecification> properties, BacnetMaxSegments max_segments);
        public delegate void WritePropertyRequestHandler(BacnetClient sender, BacnetAddress adr, byte invoke_id, BacnetObjectId object_id, BacnetPropertyValue value, BacnetMaxSegments max_segments);
        public delegate void SubscribeCOVRequestHandler(BacnetClient sender, BacnetAddress adr, byte invoke_id, uint subscriberProcessIdentifier, BacnetObjectId monitoredObjectIdentifier, bool cancellationRequest, bool issueConfirmedNotifications, uint lifetime, BacnetMaxSegments max_segments);
        #endregion

        public event WhoIsHandler OnWhoIs;
        public event IamHandler OnIam;
        public event COVNotificationHandler OnCOVNotification;
        public event EventNotificationCallbackHandler OnEventNotify;
        public event ReadPropertyRequestHandler OnReadPropertyRequest;
        public event ReadPropertyMultipleRequestHandler OnReadPropertyMultipleRequest;
        public event WritePropertyRequestHandler OnWritePropertyRequest;
        public event SubscribeCOVRequestHandler OnSubscribeCOV;

        readonly IBacnetTransport _transport;
        readonly Dictionary<byte, Waiter> _waiters = new Dictionary<byte, Waiter>();
        readonly object _lock = new object();
        byte _invokeId;

        public int Timeout { get; set; }
        public int Retries { get; set; }
        public BacnetMaxSegments MaxSegments { get; set; } = BacnetMaxSegments.MAX_SEG0;
        public byte ProposedWindowSize { get; set; } = 10;
        /// <summary>Priority of WriteProperty requests (1-16; 0: none sent).</summary>
        public uint WritePriority { get; set; }
        public IBacnetTransport Transport => _transport;

        public BacnetClient(IBacnetTransport transport, int timeout = 1000, int retries = 3)
        {
            _transport = transport;
            Timeout = timeout;
            Retries = retries;
        }

        public BacnetClient(int port = 0xBAC0, int timeout = 1000, int retries = 3)
            : this(new BacnetIpUdpProtocolTransport(port), timeout, retries) { }

        public void Start()
        {
            _transport.MessageRecieved += OnRecieve;
            _transport.Start();
        }

        public void Dispose()
        {
            _transport.MessageRecieved -= OnRecieve;
            _transport.Dispose();
        }

        public override string ToString() => _transport.ToString();

        #region buffers
        public EncodeBuffer GetEncodeBuffer(int startOffset) => new EncodeBuffer(new byte[_transport.MaxBufferLength], startOffset);

        /// <summary>Segmentation state of an answer: the stand-in sends answers unsegmented.</summary>
        public Segmentation GetSegmentBuffer(BacnetMaxSegments maxSegments) => maxSegments == BacnetMaxSegments.MAX_SEG0 ? null : new Segmentation { max_segments = maxSegments };

        public int GetFileBufferMaxSize() => _transport.MaxBufferLength - 40;
        #endregion

        #region sending
        void SendApdu(BacnetAddress adr, bool expectingReply, EncodeBuffer apdu)
        {
            byte[] npdu = new byte[apdu.offset + 2];
            npdu[0] = 0x01;
            npdu[1] = (byte)(expectingReply ? 0x04 : 0x00);
            Array.Copy(apdu.buffer, 0, npdu, 2, apdu.offset);
            _transport.Send(npdu, npdu.Length, adr);
        }

        EncodeBuffer ConfirmedHeader(BacnetConfirmedServices service, byte invokeId)
        {
            EncodeBuffer b = new EncodeBuffer();
            b.Add((byte)(MaxSegments != BacnetMaxSegments.MAX_SEG0 ? 0x02 : 0x00));
            b.Add((byte)((byte)MaxSegments | 0x05)); // up to 1476 octets accepted
            b.Add(invokeId);
            b.Add((byte)service);
            return b;
        }

        static EncodeBuffer UnconfirmedHeader(BacnetUnconfirmedServices service)
        {
            EncodeBuffer b = new EncodeBuffer();
            b.Add(0x10);
            b.Add((byte)service);
            return b;
        }

        static EncodeBuffer AckHeader(byte type, BacnetConfirmedServices service, byte invokeId)
        {
            EncodeBuffer b = new EncodeBuffer();
            b.Add(type);
            b.Add(invokeId);
            b.Add((byte)service);
            return b;
        }

        class Waiter
        {
            public readonly ManualResetEvent Done = new ManualResetEvent(false);
            public byte[] Apdu;
        }

        /// <summary>Sends a confirmed request and waits for its answer; returns the answer's APDU (simple or complex
        /// ack, error, reject or abort), null when none came within the timeout and retries.</summary>
        byte[] Request(BacnetAddress adr, BacnetConfirmedServices service, Action<EncodeBuffer> encode)
        {
            if (adr == null)
                return null;
            Waiter waiter = new Waiter();
            byte invokeId;
            lock (_lock)
            {
                do { invokeId = unchecked(++_invokeId); } while (_waiters.ContainsKey(invokeId));
                _waiters[invokeId] = waiter;
            }
            try
            {
                EncodeBuffer b = ConfirmedHeader(service, invokeId);
                encode(b);
                for (int attempt = 0; attempt < Math.Max(1, Retries); attempt++)
                {
                    SendApdu(adr, true, b);
                    if (waiter.Done.WaitOne(Timeout))
                        return waiter.Apdu;
                }
                return null;
            }
            finally
            {
                lock (_lock)
                    _waiters.Remove(invokeId);
            }
        }

        /// <summary>The service data of a complex ack (offset 3), null for any other answer.</summary>
        static bool IsComplexAck(byte[] apdu) => apdu != null && (apdu[0] >> 4) == 3 && (apdu[0] & 0x08) == 0;

        static bool IsSimpleAck(byte[] apdu) => apdu != null && (apdu[0] >> 4) == 2;
        #endregion

        #region client services
        public void WhoIs(int low_limit = -1, int high_limit = -1, BacnetAddress receiver = null)
        {
            EncodeBuffer b = UnconfirmedHeader(BacnetUnconfirmedServices.SERVICE_UNCONFIRMED_WHO_IS);
            if (low_limit >= 0 && high_limit >= 0)
            {
                ASN1.encode_context_unsigned(b, 0, (uint)low_limit);
                ASN1.encode_context_unsigned(b, 1, (uint)high_limit);
            }
            SendApdu(receiver, false, b);
        }

        public void Iam(uint deviceId, BacnetSegmentations segmentation = BacnetSegmentations.SEGMENTATION_BOTH, int vendorId = 260, BacnetAddress receiver = null)
        {
            EncodeBuffer b = UnconfirmedHeader(BacnetUnconfirmedServices.SERVICE_UNCONFIRMED_I_AM);
            ASN1.encode_application_object_id(b, BacnetObjectTypes.OBJECT_DEVICE, deviceId);
            ASN1.encode_application_unsigned(b, (uint)_transport.MaxBufferLength);
            ASN1.encode_application_enumerated(b, (uint)segmentation);
            ASN1.encode_application_unsigned(b, (uint)vendorId);
            SendApdu(receiver, false, b);
        }

        public bool ReadPropertyRequest(BacnetAddress adr, BacnetObjectId objectId, BacnetPropertyIds propertyId, out IList<BacnetValue> valueList, byte invokeId = 0, uint arrayIndex = uint.MaxValue)
        {
            valueList = null;
            byte[] apdu = Request(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_READ_PROPERTY, b => Services.EncodeReadProperty(b, objectId, (uint)propertyId, arrayIndex));
            if (!IsComplexAck(apdu))
                return false;
            int pos = Services.DecodeReadPropertyAckHeader(apdu, 3, out _, out _);
            if (pos < 0)
                return false;
            List<BacnetValue> values = new List<BacnetValue>();
            if (propertyId == BacnetPropertyIds.PROP_LIST_OF_OBJECT_PROPERTY_REFERENCES || propertyId == BacnetPropertyIds.PROP_LOG_DEVICE_OBJECT_PROPERTY)
                Services.DecodeDeviceObjectPropertyReferences(apdu, pos, values);
            else
                ASN1.decode_values_until_closing(apdu, pos, apdu.Length, 3, values);
            valueList = values;
            return true;
        }

        /// <summary>ReadPropertyMultiple of one object; an error of a property comes back as its value (a
        /// BacnetError).</summary>
        public bool ReadPropertyMultipleRequest(BacnetAddress adr, BacnetObjectId objectId, IList<BacnetPropertyReference> propertyIdAndArrayIndex, ref IList<BacnetReadAccessResult> values, byte invokeId = 0)
        {
            byte[] apdu = Request(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_READ_PROP_MULTIPLE, b =>
            {
                ASN1.encode_context_object_id(b, 0, objectId.type, objectId.instance);
                ASN1.encode_opening_tag(b, 1);
                foreach (BacnetPropertyReference r in propertyIdAndArrayIndex)
                {
                    ASN1.encode_context_enumerated(b, 0, r.propertyIdentifier);
                    if (r.propertyArrayIndex != uint.MaxValue)
                        ASN1.encode_context_unsigned(b, 1, r.propertyArrayIndex);
                }
                ASN1.encode_closing_tag(b, 1);
            });
            if (!IsComplexAck(apdu))
                return false;
            values = Services.DecodeReadPropertyMultipleAck(apdu, 3);
            return true;
        }

        public bool WritePropertyRequest(BacnetAddress adr, BacnetObjectId objectId, BacnetPropertyIds propertyId, IEnumerable<BacnetValue> valueList, byte invokeId = 0)
        {
            byte[] apdu = Request(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_WRITE_PROPERTY, b =>
            {
                ASN1.encode_context_object_id(b, 0, objectId.type, objectId.instance);
                ASN1.encode_context_enumerated(b, 1, (uint)propertyId);
                ASN1.encode_opening_tag(b, 3);
                foreach (BacnetValue v in valueList)
                    ASN1.bacapp_encode_application_data(b, v);
                ASN1.encode_closing_tag(b, 3);
                if (WritePriority >= 1 && WritePriority <= 16)
                    ASN1.encode_context_unsigned(b, 4, WritePriority);
            });
            return IsSimpleAck(apdu);
        }

        /// <summary>ReadProperty or WriteProperty with the value part given or returned as encoded bytes: a read
        /// returns the bytes from the opening tag [3] on, a write sends the bytes as given after the property.</summary>
        public bool RawEncodedDecodedPropertyConfirmedRequest(BacnetAddress adr, BacnetObjectId objectId, BacnetPropertyIds propertyId, BacnetConfirmedServices serviceId, ref byte[] inOutBuffer, byte invokeId = 0)
        {
            byte[] raw = inOutBuffer;
            if (serviceId == BacnetConfirmedServices.SERVICE_CONFIRMED_WRITE_PROPERTY)
            {
                byte[] ack = Request(adr, serviceId, b =>
                {
                    ASN1.encode_context_object_id(b, 0, objectId.type, objectId.instance);
                    ASN1.encode_context_enumerated(b, 1, (uint)propertyId);
                    b.Add(raw, raw.Length);
                    if (WritePriority >= 1 && WritePriority <= 16)
                        ASN1.encode_context_unsigned(b, 4, WritePriority);
                });
                return IsSimpleAck(ack);
            }
            byte[] apdu = Request(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_READ_PROPERTY, b => Services.EncodeReadProperty(b, objectId, (uint)propertyId, uint.MaxValue));
            if (!IsComplexAck(apdu))
                return false;
            int pos = Services.DecodeReadPropertyAckHeader(apdu, 3, out _, out _);
            if (pos < 0)
                return false;
            pos -= 1; // back to the opening tag [3]
            inOutBuffer = new byte[apdu.Length - pos];
            Array.Copy(apdu, pos, inOutBuffer, 0, inOutBuffer.Length);
            return true;
        }

        public bool SubscribeCOVRequest(BacnetAddress adr, BacnetObjectId objectId, uint subscribeId, bool cancel, bool issueConfirmedNotifications, uint lifetime, byte invokeId = 0)
        {
            byte[] apdu = Request(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_SUBSCRIBE_COV, b =>
            {
                ASN1.encode_context_unsigned(b, 0, subscribeId);
                ASN1.encode_context_object_id(b, 1, objectId.type, objectId.instance);
                if (!cancel)
                {
                    ASN1.encode_context_boolean(b, 2, issueConfirmedNotifications);
                    ASN1.encode_context_unsigned(b, 3, lifetime);
                }
            });
            return IsSimpleAck(apdu);
        }

        /// <summary>ReadRange of the log buffer by position: quantity records from idxBegin (1-based); returns the
        /// encoded records and sets quantity to the count the device returned.</summary>
        public bool ReadRangeRequest(BacnetAddress adr, BacnetObjectId objectId, uint idxBegin, ref uint quantity, out byte[] range, byte invokeId = 0)
        {
            range = null;
            uint count = quantity;
            byte[] apdu = Request(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_READ_RANGE, b =>
            {
                ASN1.encode_context_object_id(b, 0, objectId.type, objectId.instance);
                ASN1.encode_context_enumerated(b, 1, (uint)BacnetPropertyIds.PROP_LOG_BUFFER);
                ASN1.encode_opening_tag(b, 3);
                ASN1.encode_application_unsigned(b, idxBegin);
                ASN1.encode_application_signed(b, (int)count);
                ASN1.encode_closing_tag(b, 3);
            });
            if (!IsComplexAck(apdu))
                return false;
            int pos = 3;
            while (pos < apdu.Length && !ASN1.decode_is_context_tag(apdu, pos, 4))
                pos = ASN1.skip_element(apdu, pos);
            if (pos >= apdu.Length)
                return false;
            int len = ASN1.decode_tag_number_and_value(apdu, pos, out _, out uint lv);
            quantity = ASN1.decode_unsigned(apdu, pos + len, lv);
            pos += len + (int)lv;
            if (!ASN1.decode_is_opening_tag_number(apdu, pos, 5))
                return false;
            int start = pos + 1, end = start;
            while (!ASN1.decode_is_closing_tag_number(apdu, end, 5))
                end = ASN1.skip_element(apdu, end);
            range = new byte[end - start];
            Array.Copy(apdu, start, range, 0, range.Length);
            return true;
        }

        /// <summary>AtomicReadFile, stream access: count octets from position; gives the octets read (in
        /// fileBuffer from fileBufferOffset), their count and the end-of-file flag.</summary>
        public bool ReadFileRequest(BacnetAddress adr, BacnetObjectId objectId, ref int position, ref uint count, ref bool endOfFile, ref byte[] fileBuffer, ref int fileBufferOffset, byte invokeId = 0)
        {
            int start = position;
            uint n = count;
            byte[] apdu = Request(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_ATOMIC_READ_FILE, b =>
            {
                ASN1.encode_application_object_id(b, objectId.type, objectId.instance);
                ASN1.encode_opening_tag(b, 0);
                ASN1.encode_application_signed(b, start);
                ASN1.encode_application_unsigned(b, n);
                ASN1.encode_closing_tag(b, 0);
            });
            if (!IsComplexAck(apdu))
                return false;
            int pos = 3;
            pos += ASN1.decode_application_value(apdu, pos, apdu.Length, out BacnetValue eof);
            if (!ASN1.decode_is_opening_tag_number(apdu, pos, 0))
                return false;
            pos++;
            pos += ASN1.decode_application_value(apdu, pos, apdu.Length, out BacnetValue startValue);
            pos += ASN1.decode_application_value(apdu, pos, apdu.Length, out BacnetValue data);
            byte[] octets = (byte[])data.Value ?? new byte[0];
            endOfFile = Convert.ToBoolean(eof.Value);
            position = Convert.ToInt32(startValue.Value);
            count = (uint)octets.Length;
            fileBuffer = octets;
            fileBufferOffset = 0;
            return true;
        }

        /// <summary>AtomicWriteFile, stream access: count octets of fileBuffer at position; position becomes the
        /// start the device confirms.</summary>
        public bool WriteFileRequest(BacnetAddress adr, BacnetObjectId objectId, ref int position, int count, byte[] fileBuffer, byte invokeId = 0)
        {
            int start = position;
            byte[] data = new byte[count];
            Array.Copy(fileBuffer, data, count);
            byte[] apdu = Request(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_ATOMIC_WRITE_FILE, b =>
            {
                ASN1.encode_application_object_id(b, objectId.type, objectId.instance);
                ASN1.encode_opening_tag(b, 0);
                ASN1.encode_application_signed(b, start);
                ASN1.encode_application_octet_string(b, data);
                ASN1.encode_closing_tag(b, 0);
            });
            if (!IsComplexAck(apdu) || !ASN1.decode_is_context_tag(apdu, 3, 0))
                return false;
            int len = ASN1.decode_tag_number_and_value(apdu, 3, out _, out uint lv);
            position = ASN1.decode_signed(apdu, 3 + len, lv);
            return true;
        }
        #endregion

        #region device side: answers and notifications
        public void SimpleAckResponse(BacnetAddress adr, BacnetConfirmedServices service, byte invokeId) =>
            SendApdu(adr, false, AckHeader(0x20, service, invokeId));

        public void ErrorResponse(BacnetAddress adr, BacnetConfirmedServices service, byte invokeId, BacnetErrorClasses errorClass, BacnetErrorCodes errorCode)
        {
            EncodeBuffer b = AckHeader(0x50, service, invokeId);
            ASN1.encode_application_enumerated(b, (uint)errorClass);
            ASN1.encode_application_enumerated(b, (uint)errorCode);
            SendApdu(adr, false, b);
        }

        public void ReadPropertyResponse(BacnetAddress adr, byte invokeId, Segmentation segmentation, BacnetObjectId objectId, BacnetPropertyReference property, IEnumerable<BacnetValue> value)
        {
            EncodeBuffer b = AckHeader(0x30, BacnetConfirmedServices.SERVICE_CONFIRMED_READ_PROPERTY, invokeId);
            ASN1.encode_context_object_id(b, 0, objectId.type, objectId.instance);
            ASN1.encode_context_enumerated(b, 1, property.propertyIdentifier);
            if (property.propertyArrayIndex != uint.MaxValue)
                ASN1.encode_context_unsigned(b, 2, property.propertyArrayIndex);
            ASN1.encode_opening_tag(b, 3);
            foreach (BacnetValue v in value)
                ASN1.bacapp_encode_application_data(b, v);
            ASN1.encode_closing_tag(b, 3);
            SendApdu(adr, false, b);
        }

        public void ReadPropertyMultipleResponse(BacnetAddress adr, byte invokeId, Segmentation segmentation, IList<BacnetReadAccessResult> values)
        {
            EncodeBuffer b = AckHeader(0x30, BacnetConfirmedServices.SERVICE_CONFIRMED_READ_PROP_MULTIPLE, invokeId);
            foreach (BacnetReadAccessResult r in values)
            {
                ASN1.encode_context_object_id(b, 0, r.objectIdentifier.type, r.objectIdentifier.instance);
                ASN1.encode_opening_tag(b, 1);
                foreach (BacnetPropertyValue pv in r.values)
                {
                    ASN1.encode_context_enumerated(b, 2, pv.property.propertyIdentifier);
                    if (pv.property.propertyArrayIndex != uint.MaxValue)
                        ASN1.encode_context_unsigned(b, 3, pv.property.propertyArrayIndex);
                    if (pv.value != null && pv.value.Count == 1 && pv.value[0].Value is BacnetError err)
                    {
                        ASN1.encode_opening_tag(b, 5);
                        ASN1.encode_application_enumerated(b, (uint)err.error_class);
                        ASN1.encode_application_enumerated(b, (uint)err.error_code);
                        ASN1.encode_closing_tag(b, 5);
                    }
                    else
                    {
                        ASN1.encode_opening_tag(b, 4);
                        foreach (BacnetValue v in pv.value ?? new BacnetValue[0])
                            ASN1.bacapp_encode_application_data(b, v);
                        ASN1.encode_closing_tag(b, 4);
                    }
                }
                ASN1.encode_closing_tag(b, 1);
            }
            SendApdu(adr, false, b);
        }

        /// <summary>A COV notification to a subscriber: confirmed (waits for the acknowledgement) or unconfirmed.</summary>
        public bool Notify(BacnetAddress adr, uint subscriberProcessIdentifier, uint initiatingDeviceIdentifier, BacnetObjectId monitoredObjectIdentifier, uint timeRemaining, bool issueConfirmedNotifications, IList<BacnetPropertyValue> values)
        {
            Action<EncodeBuffer> encode = b =>
            {
                ASN1.encode_context_unsigned(b, 0, subscriberProcessIdentifier);
                ASN1.encode_context_object_id(b, 1, BacnetObjectTypes.OBJECT_DEVICE, initiatingDeviceIdentifier);
                ASN1.encode_context_object_id(b, 2, monitoredObjectIdentifier.type, monitoredObjectIdentifier.instance);
                ASN1.encode_context_unsigned(b, 3, timeRemaining);
                ASN1.encode_opening_tag(b, 4);
                foreach (BacnetPropertyValue pv in values)
                {
                    ASN1.encode_context_enumerated(b, 0, pv.property.propertyIdentifier);
                    if (pv.property.propertyArrayIndex != uint.MaxValue)
                        ASN1.encode_context_unsigned(b, 1, pv.property.propertyArrayIndex);
                    ASN1.encode_opening_tag(b, 2);
                    foreach (BacnetValue v in pv.value)
                        ASN1.bacapp_encode_application_data(b, v);
                    ASN1.encode_closing_tag(b, 2);
                }
                ASN1.encode_closing_tag(b, 4);
            };
            if (issueConfirmedNotifications)
                return IsSimpleAck(Request(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_COV_NOTIFICATION, encode));
            EncodeBuffer u = UnconfirmedHeader(BacnetUnconfirmedServices.SERVICE_UNCONFIRMED_COV_NOTIFICATION);
            encode(u);
            SendApdu(adr, false, u);
            return true;
        }
        #endregion

        #region receiving
        void OnRecieve(IBacnetTransport sender, byte[] buffer, int offset, int length, BacnetAddress source)
        {
            try
            {
                int end = offset + length;
                if (length < 2 || buffer[offset] != 0x01)
                    return;
                byte control = buffer[offset + 1];
                int pos = offset + 2;
                if ((control & 0x20) != 0)
                    pos += 3 + buffer[pos + 2]; // DNET, DLEN, DADR
                if ((control & 0x08) != 0)
                    pos += 3 + buffer[pos + 2]; // SNET, SLEN, SADR
                if ((control & 0x20) != 0)
                    pos += 1; // hop count
                if ((control & 0x80) != 0)
                    return; // network layer message
                byte[] apdu = new byte[end - pos];
                Array.Copy(buffer, pos, apdu, 0, apdu.Length);
                HandleApdu(source, apdu);
            }
            catch (Exception)
            {
                // A malformed message is dropped.
            }
        }

        void HandleApdu(BacnetAddress adr, byte[] apdu)
        {
            int type = apdu[0] >> 4;
            switch (type)
            {
                case 0:
                    if ((apdu[0] & 0x08) != 0)
                    {
                        // Segmented request: abort (segmentation not supported).
                        EncodeBuffer b = new EncodeBuffer();
                        b.Add(0x71);
                        b.Add(apdu[2]);
                        b.Add(4);
                        SendApdu(adr, false, b);
                        return;
                    }
                    HandleConfirmed(adr, (BacnetMaxSegments)(apdu[1] & 0x70), apdu[2], (BacnetConfirmedServices)apdu[3], apdu, 4);
                    break;
                case 1:
                    HandleUnconfirmed(adr, (BacnetUnconfirmedServices)apdu[1], apdu, 2);
                    break;
                case 2:
                case 3:
                case 5:
                case 6:
                case 7:
                    Waiter waiter;
                    lock (_lock)
                        _waiters.TryGetValue(apdu[1], out waiter);
                    if (waiter != null)
                    {
                        waiter.Apdu = apdu;
                        waiter.Done.Set();
                    }
                    break;
            }
        }

        void HandleUnconfirmed(BacnetAddress adr, BacnetUnconfirmedServices service, byte[] apdu, int pos)
        {
            switch (service)
            {
                case BacnetUnconfirmedServices.SERVICE_UNCONFIRMED_WHO_IS:
                    int low = -1, high = -1;
                    if (pos < apdu.Length && ASN1.decode_is_context_tag(apdu, pos, 0))
                    {
                        int l = ASN1.decode_tag_number_and_value(apdu, pos, out _, out uint lv);
                        low = (int)ASN1.decode_unsigned(apdu, pos + l, lv);
                        pos += l + (int)lv;
                        l = ASN1.decode_tag_number_and_value(apdu, pos, out _, out lv);
                        high = (int)ASN1.decode_unsigned(apdu, pos + l, lv);
                    }
                    OnWhoIs?.Invoke(this, adr, low, high);
                    break;
                case BacnetUnconfirmedServices.SERVICE_UNCONFIRMED_I_AM:
                    pos += ASN1.decode_application_value(apdu, pos, apdu.Length, out BacnetValue id);
                    pos += ASN1.decode_application_value(apdu, pos, apdu.Length, out BacnetValue maxApdu);
                    pos += ASN1.decode_application_value(apdu, pos, apdu.Length, out BacnetValue segmentation);
                    ASN1.decode_application_value(apdu, pos, apdu.Length, out BacnetValue vendor);
                    OnIam?.Invoke(this, adr, ((BacnetObjectId)id.Value).instance, Convert.ToUInt32(maxApdu.Value),
                        (BacnetSegmentations)Convert.ToInt32(segmentation.Value), (ushort)Convert.ToUInt32(vendor.Value));
                    break;
                case BacnetUnconfirmedServices.SERVICE_UNCONFIRMED_COV_NOTIFICATION:
                    DecodeCovNotification(adr, 0, false, apdu, pos);
                    break;
                case BacnetUnconfirmedServices.SERVICE_UNCONFIRMED_EVENT_NOTIFICATION:
                    OnEventNotify?.Invoke(this, adr, 0, Services.DecodeEventNotification(apdu, pos), false);
                    break;
            }
        }

        void HandleConfirmed(BacnetAddress adr, BacnetMaxSegments maxSegments, byte invokeId, BacnetConfirmedServices service, byte[] apdu, int pos)
        {
            switch (service)
            {
                case BacnetConfirmedServices.SERVICE_CONFIRMED_READ_PROPERTY:
                    if (OnReadPropertyRequest == null)
                        break;
                    Services.DecodeReadProperty(apdu, pos, out BacnetObjectId objectId, out BacnetPropertyReference property);
                    OnReadPropertyRequest(this, adr, invokeId, objectId, property, maxSegments);
                    return;
                case BacnetConfirmedServices.SERVICE_CONFIRMED_READ_PROP_MULTIPLE:
                    if (OnReadPropertyMultipleRequest == null)
                        break;
                    OnReadPropertyMultipleRequest(this, adr, invokeId, Services.DecodeReadPropertyMultiple(apdu, pos), maxSegments);
                    return;
                case BacnetConfirmedServices.SERVICE_CONFIRMED_WRITE_PROPERTY:
                    if (OnWritePropertyRequest == null)
                        break;
                    Services.DecodeWriteProperty(apdu, pos, out BacnetObjectId wObject, out BacnetPropertyValue wValue);
                    OnWritePropertyRequest(this, adr, invokeId, wObject, wValue, maxSegments);
                    return;
                case BacnetConfirmedServices.SERVICE_CONFIRMED_SUBSCRIBE_COV:
                    if (OnSubscribeCOV == null)
                        break;
                    Services.DecodeSubscribeCOV(apdu, pos, out uint pid, out BacnetObjectId mObject, out bool cancel, out bool confirmed, out uint lifetime);
                    OnSubscribeCOV(this, adr, invokeId, pid, mObject, cancel, confirmed, lifetime, maxSegments);
                    return;
                case BacnetConfirmedServices.SERVICE_CONFIRMED_COV_NOTIFICATION:
                    if (OnCOVNotification == null)
                        break;
                    DecodeCovNotification(adr, invokeId, true, apdu, pos);
                    return;
                case BacnetConfirmedServices.SERVICE_CONFIRMED_EVENT_NOTIFICATION:
                    if (OnEventNotify == null)
                        break;
                    OnEventNotify(this, adr, invokeId, Services.DecodeEventNotification(apdu, pos), true);
                    return;
            }
            // No handler: reject as an unrecognized service.
            EncodeBuffer b = new EncodeBuffer();
            b.Add(0x60);
            b.Add(invokeId);
            b.Add(9);
            SendApdu(adr, false, b);
        }

        void DecodeCovNotification(BacnetAddress adr, byte invokeId, bool confirmed, byte[] apdu, int pos)
        {
            Services.DecodeCOVNotify(apdu, pos, out uint pid, out BacnetObjectId initiating, out BacnetObjectId monitored, out uint remaining, out List<BacnetPropertyValue> values);
            OnCOVNotification?.Invoke(this, adr, invokeId, pid, initiating, monitored, remaining, confirmed, values, BacnetMaxSegments.MAX_SEG0);
        }
        #endregion
    }

    /// <summary>The segmentation of an answer (the stand-in answers in one piece).</summary>
    public class Segmentation
    {
        public BacnetMaxSegments max_segments;
        public byte sequence_number;
        public byte window_size;
    }
}

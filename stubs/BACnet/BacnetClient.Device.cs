// Stand-in for the BACnet library (System.IO.BACnet): the further services of a device (ASHRAE 135 clauses 14-16):
// WritePropertyMultiple, AtomicReadFile and AtomicWriteFile (stream access), ReadRange, SubscribeCOVProperty,
// DeviceCommunicationControl and ReinitializeDevice requests, Who-Has/I-Have and (UTC) time synchronization, and the
// answers and notifications a device sends: ReadRange, AtomicReadFile and AtomicWriteFile acks, COV notifications
// with the failure text, and unconfirmed event notifications.
using System.Collections.Generic;
using System.Linq;
using System.IO.BACnet.Serialize;
using Sydefen.Definitions.BacNet;

namespace System.IO.BACnet
{
    public partial class BacnetClient
    {
        #region delegates
        public delegate void WritePropertyMultipleRequestHandler(BacnetClient sender, BacnetAddress adr, byte invoke_id, IList<BacnetWriteAccessSpecification> properties, BacnetMaxSegments max_segments);
        public delegate void AtomicWriteFileRequestHandler(BacnetClient sender, BacnetAddress adr, byte invoke_id, bool is_stream, BacnetObjectId object_id, int position, uint block_count, byte[][] blocks, int[] counts, BacnetMaxSegments max_segments);
        public delegate void AtomicReadFileRequestHandler(BacnetClient sender, BacnetAddress adr, byte invoke_id, bool is_stream, BacnetObjectId object_id, int position, uint count, BacnetMaxSegments max_segments);
        public delegate void WhoHasHandler(BacnetClient sender, BacnetAddress adr, int low_limit, int high_limit, BacnetObjectId ObjId, string ObjName);
        public delegate void SubscribeCOVPropertyRequestHandler(BacnetClient sender, BacnetAddress adr, byte invoke_id, uint subscriberProcessIdentifier, BacnetObjectId monitoredObjectIdentifier, BacnetPropertyReference monitoredProperty, bool cancellationRequest, bool issueConfirmedNotifications, uint lifetime, float covIncrement, BacnetMaxSegments max_segments);
        public delegate void TimeSynchronizeHandler(BacnetClient sender, BacnetAddress adr, DateTime dateTime, bool utc);
        public delegate void DeviceCommunicationControlRequestHandler(BacnetClient sender, BacnetAddress adr, byte invoke_id, uint time_duration, uint enable_disable, string password, BacnetMaxSegments max_segments);
        public delegate void ReinitializedRequestHandler(BacnetClient sender, BacnetAddress adr, byte invoke_id, BacnetReinitializedStates state, string password, BacnetMaxSegments max_segments);
        public delegate void ReadRangeHandler(BacnetClient sender, BacnetAddress adr, byte invoke_id, BacnetObjectId objectId, BacnetPropertyReference property, BacnetReadRangeRequestTypes requestType, uint position, DateTime time, int count, BacnetMaxSegments max_segments);
        #endregion

        public event WritePropertyMultipleRequestHandler OnWritePropertyMultipleRequest;
        public event AtomicWriteFileRequestHandler OnAtomicWriteFileRequest;
        public event AtomicReadFileRequestHandler OnAtomicReadFileRequest;
        public event WhoHasHandler OnWhoHas;
        public event SubscribeCOVPropertyRequestHandler OnSubscribeCOVProperty;
        public event TimeSynchronizeHandler OnTimeSynchronize;
        public event DeviceCommunicationControlRequestHandler OnDeviceCommunicationControl;
        public event ReinitializedRequestHandler OnReinitializedDevice;
        public event ReadRangeHandler OnReadRange;

        #region decoding helpers
        static bool IsContext(byte[] b, int pos, byte tag) => pos < b.Length && ASN1.decode_is_context_tag(b, pos, tag);

        static uint ContextUnsigned(byte[] b, ref int pos)
        {
            int len = ASN1.decode_tag_number_and_value(b, pos, out _, out uint lv);
            uint v = ASN1.decode_unsigned(b, pos + len, lv);
            pos += len + (int)lv;
            return v;
        }

        static BacnetObjectId ContextObjectId(byte[] b, ref int pos)
        {
            uint raw = ContextUnsigned(b, ref pos);
            return new BacnetObjectId((BacnetObjectTypes)(raw >> 22), raw & 0x3FFFFF);
        }

        static string ContextString(byte[] b, ref int pos)
        {
            int len = ASN1.decode_tag_number_and_value(b, pos, out _, out uint lv);
            ASN1.bacapp_decode_data(b, pos + len, b.Length, BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING, lv, out BacnetValue v);
            pos += len + (int)lv;
            return (string)v.Value;
        }

        static BacnetValue Application(byte[] b, ref int pos)
        {
            pos += ASN1.decode_application_value(b, pos, b.Length, out BacnetValue v);
            return v;
        }
        #endregion

        #region requests to the device
        /// <summary>Decodes and hands on the device-side requests of this file; false when the service is none of
        /// them or nobody handles it.</summary>
        bool HandleDeviceRequest(BacnetAddress adr, BacnetMaxSegments maxSegments, byte invokeId, BacnetConfirmedServices service, byte[] apdu, int pos)
        {
            switch (service)
            {
                case BacnetConfirmedServices.SERVICE_CONFIRMED_WRITE_PROP_MULTIPLE:
                    if (OnWritePropertyMultipleRequest == null)
                        return false;
                    List<BacnetWriteAccessSpecification> specs = new List<BacnetWriteAccessSpecification>();
                    while (IsContext(apdu, pos, 0))
                    {
                        BacnetObjectId objectId = ContextObjectId(apdu, ref pos);
                        pos++; // opening [1]
                        List<BacnetPropertyValue> values = new List<BacnetPropertyValue>();
                        while (!ASN1.decode_is_closing_tag_number(apdu, pos, 1))
                        {
                            BacnetPropertyValue pv = new BacnetPropertyValue();
                            pv.property.propertyIdentifier = ContextUnsigned(apdu, ref pos);
                            pv.property.propertyArrayIndex = IsContext(apdu, pos, 1) ? ContextUnsigned(apdu, ref pos) : uint.MaxValue;
                            pos++; // opening [2]
                            List<BacnetValue> list = new List<BacnetValue>();
                            pos += ASN1.decode_values_until_closing(apdu, pos, apdu.Length, 2, list);
                            pos++; // closing [2]
                            pv.value = list;
                            if (IsContext(apdu, pos, 3))
                                pv.priority = (byte)ContextUnsigned(apdu, ref pos);
                            values.Add(pv);
                        }
                        pos++; // closing [1]
                        specs.Add(new BacnetWriteAccessSpecification(objectId, values));
                    }
                    OnWritePropertyMultipleRequest(this, adr, invokeId, specs, maxSegments);
                    return true;
                case BacnetConfirmedServices.SERVICE_CONFIRMED_ATOMIC_READ_FILE:
                    if (OnAtomicReadFileRequest == null)
                        return false;
                    {
                        BacnetObjectId objectId = (BacnetObjectId)Application(apdu, ref pos).Value;
                        bool isStream = ASN1.decode_is_opening_tag_number(apdu, pos, 0);
                        pos++;
                        int start = Convert.ToInt32(Application(apdu, ref pos).Value);
                        uint count = Convert.ToUInt32(Application(apdu, ref pos).Value);
                        OnAtomicReadFileRequest(this, adr, invokeId, isStream, objectId, start, count, maxSegments);
                    }
                    return true;
                case BacnetConfirmedServices.SERVICE_CONFIRMED_ATOMIC_WRITE_FILE:
                    if (OnAtomicWriteFileRequest == null)
                        return false;
                    {
                        BacnetObjectId objectId = (BacnetObjectId)Application(apdu, ref pos).Value;
                        bool isStream = ASN1.decode_is_opening_tag_number(apdu, pos, 0);
                        pos++;
                        int start = Convert.ToInt32(Application(apdu, ref pos).Value);
                        uint blockCount = 1;
                        if (!isStream)
                            blockCount = Convert.ToUInt32(Application(apdu, ref pos).Value);
                        byte[][] blocks = new byte[blockCount][];
                        int[] counts = new int[blockCount];
                        for (int i = 0; i < blockCount; i++)
                        {
                            blocks[i] = (byte[])Application(apdu, ref pos).Value ?? new byte[0];
                            counts[i] = blocks[i].Length;
                        }
                        OnAtomicWriteFileRequest(this, adr, invokeId, isStream, objectId, start, blockCount, blocks, counts, maxSegments);
                    }
                    return true;
                case BacnetConfirmedServices.SERVICE_CONFIRMED_READ_RANGE:
                    if (OnReadRange == null)
                        return false;
                    {
                        BacnetObjectId objectId = ContextObjectId(apdu, ref pos);
                        BacnetPropertyReference property = new BacnetPropertyReference(ContextUnsigned(apdu, ref pos), uint.MaxValue);
                        if (IsContext(apdu, pos, 2))
                            property.propertyArrayIndex = ContextUnsigned(apdu, ref pos);
                        BacnetReadRangeRequestTypes type = BacnetReadRangeRequestTypes.RR_READ_ALL;
                        uint position = 1;
                        DateTime time = DateTime.MinValue;
                        int count = int.MaxValue;
                        if (pos < apdu.Length && ASN1.IS_OPENING_TAG(apdu[pos]))
                        {
                            ASN1.decode_tag_number(apdu, pos, out byte choice);
                            pos++;
                            if (choice == 7)
                            {
                                type = BacnetReadRangeRequestTypes.RR_BY_TIME;
                                DateTime date = (DateTime)Application(apdu, ref pos).Value;
                                time = date.Date + ((DateTime)Application(apdu, ref pos).Value).TimeOfDay;
                            }
                            else
                            {
                                type = choice == 6 ? BacnetReadRangeRequestTypes.RR_BY_SEQUENCE : BacnetReadRangeRequestTypes.RR_BY_POSITION;
                                position = Convert.ToUInt32(Application(apdu, ref pos).Value);
                            }
                            count = Convert.ToInt32(Application(apdu, ref pos).Value);
                        }
                        OnReadRange(this, adr, invokeId, objectId, property, type, position, time, count, maxSegments);
                    }
                    return true;
                case BacnetConfirmedServices.SERVICE_CONFIRMED_SUBSCRIBE_COV_PROPERTY:
                    if (OnSubscribeCOVProperty == null)
                        return false;
                    {
                        uint pid = ContextUnsigned(apdu, ref pos);
                        BacnetObjectId objectId = ContextObjectId(apdu, ref pos);
                        bool cancel = !IsContext(apdu, pos, 2);
                        bool confirmed = !cancel && ContextUnsigned(apdu, ref pos) != 0;
                        uint lifetime = IsContext(apdu, pos, 3) ? ContextUnsigned(apdu, ref pos) : 0;
                        pos++; // opening [4]
                        BacnetPropertyReference property = new BacnetPropertyReference(ContextUnsigned(apdu, ref pos), uint.MaxValue);
                        if (IsContext(apdu, pos, 1))
                            property.propertyArrayIndex = ContextUnsigned(apdu, ref pos);
                        pos++; // closing [4]
                        float increment = 0;
                        if (IsContext(apdu, pos, 5))
                        {
                            int len = ASN1.decode_tag_number_and_value(apdu, pos, out _, out uint lv);
                            ASN1.bacapp_decode_data(apdu, pos + len, apdu.Length, BacnetApplicationTags.BACNET_APPLICATION_TAG_REAL, lv, out BacnetValue inc);
                            increment = (float)inc.Value;
                        }
                        OnSubscribeCOVProperty(this, adr, invokeId, pid, objectId, property, cancel, confirmed, lifetime, increment, maxSegments);
                    }
                    return true;
                case BacnetConfirmedServices.SERVICE_CONFIRMED_DEVICE_COMMUNICATION_CONTROL:
                    if (OnDeviceCommunicationControl == null)
                        return false;
                    {
                        uint duration = IsContext(apdu, pos, 0) ? ContextUnsigned(apdu, ref pos) : 0;
                        uint enable = ContextUnsigned(apdu, ref pos);
                        string password = IsContext(apdu, pos, 2) ? ContextString(apdu, ref pos) : null;
                        OnDeviceCommunicationControl(this, adr, invokeId, duration, enable, password, maxSegments);
                    }
                    return true;
                case BacnetConfirmedServices.SERVICE_CONFIRMED_REINITIALIZE_DEVICE:
                    if (OnReinitializedDevice == null)
                        return false;
                    {
                        BacnetReinitializedStates state = (BacnetReinitializedStates)ContextUnsigned(apdu, ref pos);
                        string password = IsContext(apdu, pos, 1) ? ContextString(apdu, ref pos) : null;
                        OnReinitializedDevice(this, adr, invokeId, state, password, maxSegments);
                    }
                    return true;
            }
            return false;
        }

        void HandleDeviceUnconfirmed(BacnetAddress adr, BacnetUnconfirmedServices service, byte[] apdu, int pos)
        {
            switch (service)
            {
                case BacnetUnconfirmedServices.SERVICE_UNCONFIRMED_WHO_HAS:
                    if (OnWhoHas == null)
                        return;
                    int low = -1, high = -1;
                    if (IsContext(apdu, pos, 0))
                    {
                        low = (int)ContextUnsigned(apdu, ref pos);
                        high = (int)ContextUnsigned(apdu, ref pos);
                    }
                    BacnetObjectId objectId = new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, 0x3FFFFF);
                    string name = null;
                    if (IsContext(apdu, pos, 2))
                        objectId = ContextObjectId(apdu, ref pos);
                    else if (IsContext(apdu, pos, 3))
                        name = ContextString(apdu, ref pos);
                    OnWhoHas(this, adr, low, high, objectId, name);
                    break;
                case BacnetUnconfirmedServices.SERVICE_UNCONFIRMED_TIME_SYNCHRONIZATION:
                case BacnetUnconfirmedServices.SERVICE_UNCONFIRMED_UTC_TIME_SYNCHRONIZATION:
                    if (OnTimeSynchronize == null)
                        return;
                    DateTime date = (DateTime)Application(apdu, ref pos).Value;
                    DateTime time = (DateTime)Application(apdu, ref pos).Value;
                    OnTimeSynchronize(this, adr, date.Date + time.TimeOfDay, service == BacnetUnconfirmedServices.SERVICE_UNCONFIRMED_UTC_TIME_SYNCHRONIZATION);
                    break;
            }
        }
        #endregion

        #region answers and notifications of the device
        /// <summary>I-Have, broadcast: the device, the object it has and the object's name.</summary>
        public void IHave(BacnetObjectId deviceId, BacnetObjectId objectId, string objectName)
        {
            EncodeBuffer b = UnconfirmedHeader(BacnetUnconfirmedServices.SERVICE_UNCONFIRMED_I_HAVE);
            ASN1.encode_application_object_id(b, deviceId.type, deviceId.instance);
            ASN1.encode_application_object_id(b, objectId.type, objectId.instance);
            ASN1.encode_application_character_string(b, objectName);
            SendApdu(null, false, b);
        }

        /// <summary>The AtomicReadFile ack (stream access): end of file, start position and the octets.</summary>
        public void ReadFileResponse(BacnetAddress adr, byte invokeId, Segmentation segmentation, int position, uint count, bool endOfFile, byte[] fileBuffer)
        {
            EncodeBuffer b = AckHeader(0x30, BacnetConfirmedServices.SERVICE_CONFIRMED_ATOMIC_READ_FILE, invokeId);
            ASN1.encode_application_boolean(b, endOfFile);
            ASN1.encode_opening_tag(b, 0);
            ASN1.encode_application_signed(b, position);
            byte[] data = new byte[Math.Min(count, (uint)(fileBuffer?.Length ?? 0))];
            if (data.Length > 0)
                Array.Copy(fileBuffer, data, data.Length);
            ASN1.encode_application_octet_string(b, data);
            ASN1.encode_closing_tag(b, 0);
            SendApdu(adr, false, b);
        }

        /// <summary>The AtomicWriteFile ack: the start position written ([0], stream access).</summary>
        public void WriteFileResponse(BacnetAddress adr, byte invokeId, Segmentation segmentation, int position)
        {
            EncodeBuffer b = AckHeader(0x30, BacnetConfirmedServices.SERVICE_CONFIRMED_ATOMIC_WRITE_FILE, invokeId);
            ASN1.encode_context_signed(b, 0, position);
            SendApdu(adr, false, b);
        }

        /// <summary>The ReadRange ack: object, property, result flags (first, last, more items), item count, the
        /// encoded items and, for a request by sequence number or time, the first sequence number.</summary>
        public void ReadRangeResponse(BacnetAddress adr, byte invokeId, Segmentation segmentation, BacnetObjectId objectId, BacnetPropertyReference property, BacnetResultFlags status, uint itemCount, byte[] applicationData, BacnetReadRangeRequestTypes requestType, uint firstSequenceNo)
        {
            EncodeBuffer b = AckHeader(0x30, BacnetConfirmedServices.SERVICE_CONFIRMED_READ_RANGE, invokeId);
            ASN1.encode_context_object_id(b, 0, objectId.type, objectId.instance);
            ASN1.encode_context_enumerated(b, 1, property.propertyIdentifier);
            if (property.propertyArrayIndex != uint.MaxValue)
                ASN1.encode_context_unsigned(b, 2, property.propertyArrayIndex);
            BacnetBitString flags = new BacnetBitString();
            flags.SetBit(0, (status & BacnetResultFlags.FIRST_ITEM) != 0);
            flags.SetBit(1, (status & BacnetResultFlags.LAST_ITEM) != 0);
            flags.SetBit(2, (status & BacnetResultFlags.MORE_ITEMS) != 0);
            ASN1.encode_context_bitstring(b, 3, flags);
            ASN1.encode_context_unsigned(b, 4, applicationData == null ? 0 : itemCount);
            ASN1.encode_opening_tag(b, 5);
            if (applicationData != null)
                b.Add(applicationData, applicationData.Length);
            ASN1.encode_closing_tag(b, 5);
            if (requestType == BacnetReadRangeRequestTypes.RR_BY_SEQUENCE || requestType == BacnetReadRangeRequestTypes.RR_BY_TIME)
                ASN1.encode_context_unsigned(b, 6, firstSequenceNo);
            SendApdu(adr, false, b);
        }

        /// <summary>A COV notification as Notify sends it; exMessage tells why it failed (null when it did not).</summary>
        public bool Notify(BacnetAddress adr, uint subscriberProcessIdentifier, uint initiatingDeviceIdentifier, BacnetObjectId monitoredObjectIdentifier, uint timeRemaining, bool issueConfirmedNotifications, IList<BacnetPropertyValue> values, out string exMessage)
        {
            exMessage = null;
            try
            {
                if (Notify(adr, subscriberProcessIdentifier, initiatingDeviceIdentifier, monitoredObjectIdentifier, timeRemaining, issueConfirmedNotifications, values))
                    return true;
                exMessage = "no acknowledgement from " + adr;
            }
            catch (Exception e)
            {
                exMessage = e.Message;
            }
            return false;
        }

        /// <summary>An unconfirmed event notification to the address (the event values [12] are not sent).</summary>
        public void SendUnconfirmedEventNotification(BacnetAddress adr, BacnetEventNotificationData eventData)
        {
            EncodeBuffer b = UnconfirmedHeader(BacnetUnconfirmedServices.SERVICE_UNCONFIRMED_EVENT_NOTIFICATION);
            ASN1.encode_context_unsigned(b, 0, eventData.processIdentifier);
            ASN1.encode_context_object_id(b, 1, eventData.initiatingObjectIdentifier.type, eventData.initiatingObjectIdentifier.instance);
            ASN1.encode_context_object_id(b, 2, eventData.eventObjectIdentifier.type, eventData.eventObjectIdentifier.instance);
            ASN1.encode_opening_tag(b, 3);
            switch (eventData.timeStamp.Tag)
            {
                case BacnetTimestampTags.TIME_STAMP_SEQUENCE:
                    ASN1.encode_context_unsigned(b, 1, eventData.timeStamp.Sequence);
                    break;
                case BacnetTimestampTags.TIME_STAMP_DATETIME:
                    ASN1.encode_opening_tag(b, 2);
                    ASN1.encode_application_date(b, eventData.timeStamp.Time);
                    ASN1.encode_application_time(b, eventData.timeStamp.Time);
                    ASN1.encode_closing_tag(b, 2);
                    break;
                default:
                    EncodeBuffer t = new EncodeBuffer();
                    ASN1.encode_application_time(t, eventData.timeStamp.Time);
                    ASN1.encode_tag(b, 0, true, (uint)(t.offset - 1));
                    b.Add(t.ToArray().Skip(1).ToArray(), t.offset - 1);
                    break;
            }
            ASN1.encode_closing_tag(b, 3);
            ASN1.encode_context_unsigned(b, 4, eventData.notificationClass);
            ASN1.encode_context_unsigned(b, 5, eventData.priority);
            ASN1.encode_context_enumerated(b, 6, (uint)eventData.eventType);
            if (eventData.messageText != null)
                ASN1.encode_context_character_string(b, 7, eventData.messageText);
            ASN1.encode_context_enumerated(b, 8, (uint)eventData.notifyType);
            ASN1.encode_context_boolean(b, 9, eventData.ackRequired);
            ASN1.encode_context_enumerated(b, 10, (uint)eventData.fromState);
            ASN1.encode_context_enumerated(b, 11, (uint)eventData.toState);
            SendApdu(adr, false, b);
        }
        #endregion
    }
}

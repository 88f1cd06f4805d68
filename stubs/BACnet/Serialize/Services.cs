// Stand-in for the BACnet library (System.IO.BACnet.Serialize): the encoding and decoding of the service parameters
// (ASHRAE 135 clauses 13-15 and 21) the BacnetClient and its callers use: ReadProperty and its acknowledgement,
// ReadPropertyMultiple, WriteProperty, SubscribeCOV, COV and event notifications, and the log records of ReadRange.
using System.Collections.Generic;
using Sydefen.Definitions.BacNet;

namespace System.IO.BACnet.Serialize
{
    public static class Services
    {
        static uint ContextUnsigned(byte[] buffer, ref int pos)
        {
            int len = ASN1.decode_tag_number_and_value(buffer, pos, out _, out uint lv);
            uint v = ASN1.decode_unsigned(buffer, pos + len, lv);
            pos += len + (int)lv;
            return v;
        }

        static BacnetObjectId ContextObjectId(byte[] buffer, ref int pos)
        {
            uint raw = ContextUnsigned(buffer, ref pos);
            return new BacnetObjectId((BacnetObjectTypes)(raw >> 22), raw & 0x3FFFFF);
        }

        public static void EncodeReadProperty(EncodeBuffer b, BacnetObjectId objectId, uint propertyId, uint arrayIndex)
        {
            ASN1.encode_context_object_id(b, 0, objectId.type, objectId.instance);
            ASN1.encode_context_enumerated(b, 1, propertyId);
            if (arrayIndex != uint.MaxValue)
                ASN1.encode_context_unsigned(b, 2, arrayIndex);
        }

        public static void DecodeReadProperty(byte[] buffer, int pos, out BacnetObjectId objectId, out BacnetPropertyReference property)
        {
            objectId = ContextObjectId(buffer, ref pos);
            property = new BacnetPropertyReference(ContextUnsigned(buffer, ref pos), uint.MaxValue);
            if (pos < buffer.Length && ASN1.decode_is_context_tag(buffer, pos, 2))
                property.propertyArrayIndex = ContextUnsigned(buffer, ref pos);
        }

        /// <summary>Reads object, property and index of a ReadProperty acknowledgement; returns the position after
        /// the opening tag [3], -1 when it is missing.</summary>
        public static int DecodeReadPropertyAckHeader(byte[] buffer, int pos, out BacnetObjectId objectId, out BacnetPropertyReference property)
        {
            DecodeReadProperty(buffer, pos, out objectId, out property);
            pos = SkipReadPropertyHeader(buffer, pos);
            if (!ASN1.decode_is_opening_tag_number(buffer, pos, 3))
                return -1;
            return pos + 1;
        }

        static int SkipReadPropertyHeader(byte[] buffer, int pos)
        {
            ContextObjectId(buffer, ref pos);
            ContextUnsigned(buffer, ref pos);
            if (ASN1.decode_is_context_tag(buffer, pos, 2))
                ContextUnsigned(buffer, ref pos);
            return pos;
        }

        /// <summary>Decodes BACnetDeviceObjectPropertyReferences ([0] object, [1] property, [2] optional index, [3]
        /// optional device) up to the closing tag [3] of a ReadProperty acknowledgement.</summary>
        public static void DecodeDeviceObjectPropertyReferences(byte[] buffer, int pos, List<BacnetValue> values)
        {
            while (pos < buffer.Length && !ASN1.decode_is_closing_tag_number(buffer, pos, 3))
            {
                BacnetDeviceObjectPropertyReference r = new BacnetDeviceObjectPropertyReference { arrayIndex = uint.MaxValue };
                r.objectIdentifier = ContextObjectId(buffer, ref pos);
                r.propertyIdentifier = (BacnetPropertyIds)ContextUnsigned(buffer, ref pos);
                if (ASN1.decode_is_context_tag(buffer, pos, 2))
                    r.arrayIndex = ContextUnsigned(buffer, ref pos);
                r.deviceIndentifier = new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, 0x3FFFFF);
                if (ASN1.decode_is_context_tag(buffer, pos, 3))
                    r.deviceIndentifier = ContextObjectId(buffer, ref pos);
                values.Add(new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_OCTET_STRING, r));
            }
        }

        public static IList<BacnetReadAccessSpecification> DecodeReadPropertyMultiple(byte[] buffer, int pos)
        {
            List<BacnetReadAccessSpecification> result = new List<BacnetReadAccessSpecification>();
            while (pos < buffer.Length && ASN1.decode_is_context_tag(buffer, pos, 0))
            {
                BacnetObjectId id = ContextObjectId(buffer, ref pos);
                List<BacnetPropertyReference> refs = new List<BacnetPropertyReference>();
                pos++; // opening [1]
                while (!ASN1.decode_is_closing_tag_number(buffer, pos, 1))
                {
                    BacnetPropertyReference r = new BacnetPropertyReference(ContextUnsigned(buffer, ref pos), uint.MaxValue);
                    if (ASN1.decode_is_context_tag(buffer, pos, 1))
                        r.propertyArrayIndex = ContextUnsigned(buffer, ref pos);
                    refs.Add(r);
                }
                pos++; // closing [1]
                result.Add(new BacnetReadAccessSpecification(id, refs));
            }
            return result;
        }

        /// <summary>The results of a ReadPropertyMultiple acknowledgement: per object [0] id, [1] list of [2] property,
        /// [3] optional index and [4] values or [5] error.</summary>
        public static IList<BacnetReadAccessResult> DecodeReadPropertyMultipleAck(byte[] buffer, int pos)
        {
            List<BacnetReadAccessResult> result = new List<BacnetReadAccessResult>();
            while (pos < buffer.Length && ASN1.decode_is_context_tag(buffer, pos, 0))
            {
                BacnetObjectId id = ContextObjectId(buffer, ref pos);
                List<BacnetPropertyValue> values = new List<BacnetPropertyValue>();
                pos++; // opening [1]
                while (!ASN1.decode_is_closing_tag_number(buffer, pos, 1))
                {
                    BacnetPropertyValue pv = new BacnetPropertyValue { property = new BacnetPropertyReference(ContextUnsigned(buffer, ref pos), uint.MaxValue) };
                    if (ASN1.decode_is_context_tag(buffer, pos, 3))
                        pv.property.propertyArrayIndex = ContextUnsigned(buffer, ref pos);
                    List<BacnetValue> list = new List<BacnetValue>();
                    if (ASN1.decode_is_opening_tag_number(buffer, pos, 4))
                    {
                        pos++;
                        pos += ASN1.decode_values_until_closing(buffer, pos, buffer.Length, 4, list);
                        pos++;
                    }
                    else
                    {
                        pos++; // opening [5]
                        pos += ASN1.decode_application_value(buffer, pos, buffer.Length, out BacnetValue errorClass);
                        pos += ASN1.decode_application_value(buffer, pos, buffer.Length, out BacnetValue errorCode);
                        pos++;
                        list.Add(new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_ERROR,
                            new BacnetError((BacnetErrorClasses)Convert.ToInt32(errorClass.Value), (BacnetErrorCodes)Convert.ToInt32(errorCode.Value))));
                    }
                    pv.value = list;
                    values.Add(pv);
                }
                pos++; // closing [1]
                result.Add(new BacnetReadAccessResult(id, values));
            }
            return result;
        }

        public static void DecodeWriteProperty(byte[] buffer, int pos, out BacnetObjectId objectId, out BacnetPropertyValue value)
        {
            objectId = ContextObjectId(buffer, ref pos);
            value = new BacnetPropertyValue { property = new BacnetPropertyReference(ContextUnsigned(buffer, ref pos), uint.MaxValue) };
            if (ASN1.decode_is_context_tag(buffer, pos, 2))
                value.property.propertyArrayIndex = ContextUnsigned(buffer, ref pos);
            List<BacnetValue> values = new List<BacnetValue>();
            pos++; // opening [3]
            pos += ASN1.decode_values_until_closing(buffer, pos, buffer.Length, 3, values);
            pos++; // closing [3]
            value.value = values;
            value.priority = 16;
            if (pos < buffer.Length && ASN1.decode_is_context_tag(buffer, pos, 4))
                value.priority = (byte)ContextUnsigned(buffer, ref pos);
        }

        public static void DecodeSubscribeCOV(byte[] buffer, int pos, out uint subscriberProcessIdentifier, out BacnetObjectId monitoredObject, out bool cancel, out bool issueConfirmed, out uint lifetime)
        {
            subscriberProcessIdentifier = ContextUnsigned(buffer, ref pos);
            monitoredObject = ContextObjectId(buffer, ref pos);
            cancel = pos >= buffer.Length;
            issueConfirmed = false;
            lifetime = 0;
            if (!cancel && ASN1.decode_is_context_tag(buffer, pos, 2))
                issueConfirmed = ContextUnsigned(buffer, ref pos) != 0;
            if (!cancel && pos < buffer.Length && ASN1.decode_is_context_tag(buffer, pos, 3))
                lifetime = ContextUnsigned(buffer, ref pos);
        }

        public static void DecodeCOVNotify(byte[] buffer, int pos, out uint subscriberProcessIdentifier, out BacnetObjectId initiatingDevice, out BacnetObjectId monitoredObject, out uint timeRemaining, out List<BacnetPropertyValue> values)
        {
            subscriberProcessIdentifier = ContextUnsigned(buffer, ref pos);
            initiatingDevice = ContextObjectId(buffer, ref pos);
            monitoredObject = ContextObjectId(buffer, ref pos);
            timeRemaining = ContextUnsigned(buffer, ref pos);
            values = new List<BacnetPropertyValue>();
            pos++; // opening [4]
            while (!ASN1.decode_is_closing_tag_number(buffer, pos, 4))
            {
                BacnetPropertyValue pv = new BacnetPropertyValue { property = new BacnetPropertyReference(ContextUnsigned(buffer, ref pos), uint.MaxValue) };
                if (ASN1.decode_is_context_tag(buffer, pos, 1))
                    pv.property.propertyArrayIndex = ContextUnsigned(buffer, ref pos);
                List<BacnetValue> list = new List<BacnetValue>();
                pos++; // opening [2]
                pos += ASN1.decode_values_until_closing(buffer, pos, buffer.Length, 2, list);
                pos++; // closing [2]
                pv.value = list;
                if (ASN1.decode_is_context_tag(buffer, pos, 3))
                    pv.priority = (byte)ContextUnsigned(buffer, ref pos);
                values.Add(pv);
            }
        }

        /// <summary>The parts of an event notification the callers show; the event values ([12]) are skipped.</summary>
        public static BacnetEventNotificationData DecodeEventNotification(byte[] buffer, int pos)
        {
            BacnetEventNotificationData d = new BacnetEventNotificationData();
            d.processIdentifier = ContextUnsigned(buffer, ref pos);
            d.initiatingObjectIdentifier = ContextObjectId(buffer, ref pos);
            d.eventObjectIdentifier = ContextObjectId(buffer, ref pos);
            // [3] time stamp: a choice of time [0], sequence number [1] or date and time [2].
            pos++;
            ASN1.decode_tag_number(buffer, pos, out byte choice);
            d.timeStamp.Tag = choice;
            if (choice == 2)
            {
                pos++;
                pos += ASN1.decode_application_value(buffer, pos, buffer.Length, out BacnetValue date);
                pos += ASN1.decode_application_value(buffer, pos, buffer.Length, out BacnetValue time);
                pos++;
                DateTime dd = (DateTime)date.Value, tt = (DateTime)time.Value;
                d.timeStamp.Time = dd.Ticks == 0 ? tt : dd.Date + tt.TimeOfDay;
            }
            else if (choice == 1)
                d.timeStamp.Sequence = (ushort)ContextUnsigned(buffer, ref pos);
            else
            {
                int len = ASN1.decode_tag_number_and_value(buffer, pos, out _, out uint lv);
                d.timeStamp.Time = ASN1.decode_time(buffer, pos + len);
                pos += len + (int)lv;
            }
            pos++; // closing [3]
            d.notificationClass = ContextUnsigned(buffer, ref pos);
            d.priority = (byte)ContextUnsigned(buffer, ref pos);
            d.eventType = (BacnetEventTypes)ContextUnsigned(buffer, ref pos);
            if (ASN1.decode_is_context_tag(buffer, pos, 7))
            {
                int len = ASN1.decode_tag_number_and_value(buffer, pos, out _, out uint lv);
                ASN1.bacapp_decode_data(buffer, pos + len, buffer.Length, BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING, lv, out BacnetValue text);
                d.messageText = (string)text.Value;
                pos += len + (int)lv;
            }
            d.notifyType = (BacnetNotifyTypes)ContextUnsigned(buffer, ref pos);
            if (pos < buffer.Length && ASN1.decode_is_context_tag(buffer, pos, 9))
                d.ackRequired = ContextUnsigned(buffer, ref pos) != 0;
            if (pos < buffer.Length && ASN1.decode_is_context_tag(buffer, pos, 10))
                d.fromState = (BacnetEventStates)ContextUnsigned(buffer, ref pos);
            if (pos < buffer.Length && ASN1.decode_is_context_tag(buffer, pos, 11))
                d.toState = (BacnetEventStates)ContextUnsigned(buffer, ref pos);
            return d;
        }

        /// <summary>Decodes one BACnetLogRecord at offset: [0] time stamp (date, time), [1] log datum (a choice:
        /// status, boolean, real, enumerated, unsigned, signed, bit string, null, error, time change, any), [2]
        /// optional status flags. records gets one entry (nCurves: the records of one time stamp). Returns the
        /// bytes taken, -1 when the record is malformed.</summary>
        public static int DecodeLogRecord(byte[] buffer, int offset, int apdu_len, int nCurves, out BacnetLogRecord[] records)
        {
            records = new BacnetLogRecord[Math.Max(1, nCurves)];
            int pos = offset;
            try
            {
                if (!ASN1.decode_is_opening_tag_number(buffer, pos, 0))
                    return -1;
                pos++;
                pos += ASN1.decode_application_value(buffer, pos, buffer.Length, out BacnetValue date);
                pos += ASN1.decode_application_value(buffer, pos, buffer.Length, out BacnetValue time);
                pos++; // closing [0]
                DateTime stamp = ((DateTime)date.Value).Date + ((DateTime)time.Value).TimeOfDay;
                if (!ASN1.decode_is_opening_tag_number(buffer, pos, 1))
                    return -1;
                pos++;
                int len = ASN1.decode_tag_number_and_value(buffer, pos, out byte choice, out uint lv);
                BacnetTrendLogValueType type = (BacnetTrendLogValueType)choice;
                object value;
                if (ASN1.IS_OPENING_TAG(buffer[pos]))
                {
                    int s = pos;
                    pos = ASN1.skip_element(buffer, pos);
                    value = null;
                }
                else
                {
                    switch (type)
                    {
                        case BacnetTrendLogValueType.TL_TYPE_BOOL: value = ASN1.decode_unsigned(buffer, pos + len, lv) != 0; break;
                        case BacnetTrendLogValueType.TL_TYPE_REAL:
                            ASN1.bacapp_decode_data(buffer, pos + len, buffer.Length, BacnetApplicationTags.BACNET_APPLICATION_TAG_REAL, lv, out BacnetValue real);
                            value = real.Value; break;
                        case BacnetTrendLogValueType.TL_TYPE_DELTA:
                            ASN1.bacapp_decode_data(buffer, pos + len, buffer.Length, BacnetApplicationTags.BACNET_APPLICATION_TAG_REAL, lv, out BacnetValue delta);
                            value = delta.Value; break;
                        case BacnetTrendLogValueType.TL_TYPE_ENUM:
                        case BacnetTrendLogValueType.TL_TYPE_UNSIGN: value = ASN1.decode_unsigned(buffer, pos + len, lv); break;
                        case BacnetTrendLogValueType.TL_TYPE_SIGN: value = ASN1.decode_signed(buffer, pos + len, lv); break;
                        case BacnetTrendLogValueType.TL_TYPE_STATUS:
                        case BacnetTrendLogValueType.TL_TYPE_BITS:
                            ASN1.bacapp_decode_data(buffer, pos + len, buffer.Length, BacnetApplicationTags.BACNET_APPLICATION_TAG_BIT_STRING, lv, out BacnetValue bits);
                            value = bits.Value; break;
                        default: value = null; break;
                    }
                    pos += len + (int)lv;
                }
                pos++; // closing [1]
                BacnetBitString flags = null;
                if (pos < offset + apdu_len && ASN1.decode_is_context_tag(buffer, pos, 2))
                {
                    len = ASN1.decode_tag_number_and_value(buffer, pos, out _, out lv);
                    ASN1.bacapp_decode_data(buffer, pos + len, buffer.Length, BacnetApplicationTags.BACNET_APPLICATION_TAG_BIT_STRING, lv, out BacnetValue f);
                    flags = (BacnetBitString)f.Value;
                    pos += len + (int)lv;
                }
                for (int i = 0; i < records.Length; i++)
                    records[i] = new BacnetLogRecord(type, value, stamp, 0) { statusFlags = flags };
                return pos - offset;
            }
            catch (Exception)
            {
                return -1;
            }
        }
    }
}

// Stand-in for the BACnet library (System.IO.BACnet): the basic values of the BACnet services as the callers use
// them: addresses, object identifiers, application values, property references and values, read access
// specifications and results, errors, time stamps, event notifications and trend log records.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Sydefen.Definitions.BacNet;

namespace System.IO.BACnet
{
    /// <summary>The address of a BACnet peer: for BACnet/IP its IPv4 endpoint (address and UDP port).</summary>
    public class BacnetAddress
    {
        public IPEndPoint EndPoint { get; }

        public BacnetAddress(IPEndPoint endPoint)
        {
            EndPoint = endPoint;
        }

        /// <summary>An address of the given kind: for IP the six octets address and port (big endian); the
        /// network number (0: the local network) is not routed.</summary>
        public BacnetAddress(BacnetAddressTypes type, ushort network, byte[] address)
        {
            if (type == BacnetAddressTypes.IP && address != null && address.Length == 6)
                EndPoint = new IPEndPoint(new IPAddress(new[] { address[0], address[1], address[2], address[3] }), (address[4] << 8) | address[5]);
        }

        /// <summary>The address octets: for IP the four address octets and the port (big endian).</summary>
        public byte[] adr
        {
            get
            {
                if (EndPoint == null)
                    return new byte[0];
                byte[] ip = EndPoint.Address.GetAddressBytes();
                return new[] { ip[0], ip[1], ip[2], ip[3], (byte)(EndPoint.Port >> 8), (byte)EndPoint.Port };
            }
        }

        public override bool Equals(object obj) => obj is BacnetAddress other && Equals(EndPoint, other.EndPoint);

        public override int GetHashCode() => EndPoint?.GetHashCode() ?? 0;

        public override string ToString() => EndPoint?.ToString() ?? "broadcast";
    }

    /// <summary>A BACnet object identifier: object type (10 bits) and instance (22 bits).</summary>
    [Serializable]
    public struct BacnetObjectId : IComparable<BacnetObjectId>
    {
        public BacnetObjectTypes type;
        public uint instance;

        public BacnetObjectId(BacnetObjectTypes type, uint instance)
        {
            this.type = type;
            this.instance = instance;
        }

        public BacnetObjectTypes Type { get => type; set => type = value; }

        public uint Instance { get => instance; set => instance = value; }

        public int CompareTo(BacnetObjectId other)
        {
            int c = ((uint)type).CompareTo((uint)other.type);
            return c != 0 ? c : instance.CompareTo(other.instance);
        }

        public override bool Equals(object obj) => obj is BacnetObjectId o && o.type == type && o.instance == instance;

        public override int GetHashCode() => (int)(((uint)type << 22) | (instance & 0x3FFFFF));

        public override string ToString() => type + ":" + instance;
    }

    /// <summary>One application value: its tag and the value in its .NET form (bool, uint, int, float, double,
    /// byte[], string, BacnetBitString, uint for enumerated, DateTime for date and time, BacnetObjectId).</summary>
    [Serializable]
    public struct BacnetValue
    {
        public BacnetApplicationTags Tag;
        public object Value;

        public BacnetValue(BacnetApplicationTags tag, object value)
        {
            Tag = tag;
            Value = value;
        }

        /// <summary>A value whose tag follows its .NET type (null gives NULL).</summary>
        public BacnetValue(object value)
        {
            Value = value;
            Tag = TagOf(value);
        }

        internal static BacnetApplicationTags TagOf(object value)
        {
            switch (value)
            {
                case null: return BacnetApplicationTags.BACNET_APPLICATION_TAG_NULL;
                case bool _: return BacnetApplicationTags.BACNET_APPLICATION_TAG_BOOLEAN;
                case byte _: case ushort _: case uint _: case ulong _: return BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT;
                case sbyte _: case short _: case int _: case long _: return BacnetApplicationTags.BACNET_APPLICATION_TAG_SIGNED_INT;
                case float _: return BacnetApplicationTags.BACNET_APPLICATION_TAG_REAL;
                case double _: return BacnetApplicationTags.BACNET_APPLICATION_TAG_DOUBLE;
                case byte[] _: return BacnetApplicationTags.BACNET_APPLICATION_TAG_OCTET_STRING;
                case string _: return BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING;
                case BacnetBitString _: return BacnetApplicationTags.BACNET_APPLICATION_TAG_BIT_STRING;
                case Enum _: return BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED;
                case DateTime _: return BacnetApplicationTags.BACNET_APPLICATION_TAG_DATETIME;
                case BacnetObjectId _: return BacnetApplicationTags.BACNET_APPLICATION_TAG_OBJECT_ID;
                case BacnetError _: return BacnetApplicationTags.BACNET_APPLICATION_TAG_ERROR;
                default: return BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING;
            }
        }

        public override string ToString() => Value?.ToString() ?? "null";
    }

    /// <summary>A BACnet bit string: the bits, first bit first.</summary>
    [Serializable]
    public class BacnetBitString
    {
        public List<bool> Bits { get; } = new List<bool>();

        public bool this[int index] => index < Bits.Count && Bits[index];

        /// <summary>The bits as octets, bit 0 in the lowest bit of the first octet.</summary>
        public byte[] value
        {
            get
            {
                byte[] octets = new byte[(Bits.Count + 7) / 8 + (Bits.Count == 0 ? 1 : 0)];
                for (int i = 0; i < Bits.Count; i++)
                    if (Bits[i])
                        octets[i / 8] |= (byte)(1 << (i % 8));
                return octets;
            }
        }

        public void SetBit(int index, bool value)
        {
            while (Bits.Count <= index)
                Bits.Add(false);
            Bits[index] = value;
        }

        public override string ToString() => string.Concat(Bits.Select(b => b ? '1' : '0'));
    }

    /// <summary>An error answer (class and code) where a value was asked for.</summary>
    [Serializable]
    public class BacnetError
    {
        public BacnetErrorClasses error_class;
        public BacnetErrorCodes error_code;

        public BacnetError() { }

        public BacnetError(BacnetErrorClasses errorClass, BacnetErrorCodes errorCode)
        {
            error_class = errorClass;
            error_code = errorCode;
        }

        public override string ToString() => error_class + ": " + error_code;
    }

    /// <summary>A date as BACnet holds it: year since 1900, month, day and weekday (0xFF: any).</summary>
    public struct BacnetDate
    {
        public byte year;
        public byte month;
        public byte day;
        public byte wday;

        public BacnetDate(byte year, byte month, byte day, byte wday = 0xFF)
        {
            this.year = year;
            this.month = month;
            this.day = day;
            this.wday = wday;
        }

        public override string ToString() => (year == 0xFF ? "*" : (1900 + year).ToString()) + "-" + (month == 0xFF ? "*" : month.ToString("00")) + "-" + (day == 0xFF ? "*" : day.ToString("00"));
    }

    /// <summary>A range of dates (BACnetDateRange): start and end date.</summary>
    public struct BacnetDateRange
    {
        public BacnetDate startDate;
        public BacnetDate endDate;

        public BacnetDateRange(BacnetDate start, BacnetDate end)
        {
            startDate = start;
            endDate = end;
        }

        public override string ToString() => startDate + " - " + endDate;
    }

    /// <summary>An active COV subscription of a device (an element of Active_COV_Subscriptions).</summary>
    public class BacnetCOVSubscription
    {
        public BacnetAddress Recipient;
        public uint subscriptionProcessIdentifier;
        public BacnetObjectId monitoredObjectIdentifier;
        public BacnetPropertyReference monitoredProperty;
        public bool IssueConfirmedNotifications;
        public uint TimeRemaining;
        public float COVIncrement;

        public override string ToString() => Recipient + " " + subscriptionProcessIdentifier + " " + monitoredObjectIdentifier + " " + TimeRemaining;
    }

    /// <summary>A property and, where it is an array, the index (uint.MaxValue: the whole property).</summary>
    [Serializable]
    public struct BacnetPropertyReference
    {
        public uint propertyIdentifier;
        public uint propertyArrayIndex;

        public BacnetPropertyReference(uint id, uint arrayIndex)
        {
            propertyIdentifier = id;
            propertyArrayIndex = arrayIndex;
        }
    }

    /// <summary>A property with its values (and the priority of a write).</summary>
    [Serializable]
    public struct BacnetPropertyValue
    {
        public BacnetPropertyReference property;
        public IList<BacnetValue> value;
        public byte priority;
    }

    /// <summary>An object and the properties read from it (ReadPropertyMultiple request).</summary>
    public struct BacnetReadAccessSpecification
    {
        public BacnetObjectId objectIdentifier;
        public IList<BacnetPropertyReference> propertyReferences;

        public BacnetReadAccessSpecification(BacnetObjectId objectIdentifier, IList<BacnetPropertyReference> propertyReferences)
        {
            this.objectIdentifier = objectIdentifier;
            this.propertyReferences = propertyReferences;
        }
    }

    /// <summary>An object and the values read from it (ReadPropertyMultiple answer).</summary>
    public struct BacnetReadAccessResult
    {
        public BacnetObjectId objectIdentifier;
        public IList<BacnetPropertyValue> values;

        public BacnetReadAccessResult(BacnetObjectId objectIdentifier, IList<BacnetPropertyValue> values)
        {
            this.objectIdentifier = objectIdentifier;
            this.values = values;
        }
    }

    /// <summary>An object and the property values written to it (WritePropertyMultiple request).</summary>
    public struct BacnetWriteAccessSpecification
    {
        public BacnetObjectId object_id;
        public IList<BacnetPropertyValue> values_refs;

        public BacnetWriteAccessSpecification(BacnetObjectId objectId, IList<BacnetPropertyValue> values)
        {
            object_id = objectId;
            values_refs = values;
        }
    }

    /// <summary>A recipient of a device's event notifications (BACnetDestination): on which days and between which
    /// times, where, under which process identifier, confirmed or not, and for which transitions (bit 0
    /// to-offnormal, 1 to-fault, 2 to-normal).</summary>
    public class DeviceReportingRecipient
    {
        public BacnetBitString WeekofDay;
        public DateTime fromTime;
        public DateTime toTime;
        public BacnetAddress adr;
        public uint processIdentifier;
        public bool Ack_Required;
        public BacnetBitString evenType;

        public DeviceReportingRecipient(BacnetBitString weekofDay, DateTime fromTime, DateTime toTime, BacnetAddress adr, uint processIdentifier, bool ackRequired, BacnetBitString evenType)
        {
            WeekofDay = weekofDay;
            this.fromTime = fromTime;
            this.toTime = toTime;
            this.adr = adr;
            this.processIdentifier = processIdentifier;
            Ack_Required = ackRequired;
            this.evenType = evenType;
        }
    }

    /// <summary>A time stamp of an event notification (time, sequence number or date and time).</summary>
    public struct BacnetGenericTime
    {
        public BacnetTimestampTags Tag;
        public DateTime Time;
        public ushort Sequence;
    }

    /// <summary>The decoded parts of an event notification the callers show.</summary>
    public class BacnetEventNotificationData
    {
        public uint processIdentifier;
        public BacnetObjectId initiatingObjectIdentifier;
        public BacnetObjectId eventObjectIdentifier;
        public BacnetGenericTime timeStamp;
        public uint notificationClass;
        public byte priority;
        public BacnetEventTypes eventType;
        public string messageText;
        public BacnetNotifyTypes notifyType;
        public bool ackRequired;
        public BacnetEventStates fromState;
        public BacnetEventStates toState;

        public enum BacnetEventStates
        {
            EVENT_STATE_NORMAL = 0,
            EVENT_STATE_FAULT = 1,
            EVENT_STATE_OFFNORMAL = 2,
            EVENT_STATE_HIGH_LIMIT = 3,
            EVENT_STATE_LOW_LIMIT = 4
        }

        public enum BacnetNotifyTypes
        {
            NOTIFY_ALARM = 0,
            NOTIFY_EVENT = 1,
            NOTIFY_ACK_NOTIFICATION = 2
        }

        public enum BacnetEventTypes
        {
            EVENT_CHANGE_OF_VALUE = 2,
            EVENT_OUT_OF_RANGE = 5
        }
    }

    /// <summary>One record of a trend log: time stamp, kind and value.</summary>
    public struct BacnetLogRecord
    {
        public DateTime timestamp;
        public BacnetTrendLogValueType type;
        public object Value;
        public BacnetBitString statusFlags;

        public BacnetLogRecord(BacnetTrendLogValueType type, object value, DateTime stamp, uint status)
        {
            this.type = type;
            Value = value;
            timestamp = stamp;
            statusFlags = null;
        }
    }

    /// <summary>A property of an object of a device (BACnetDeviceObjectPropertyReference): object, property,
    /// array index (uint.MaxValue: none) and device (instance 0x3FFFFF when not given).</summary>
    public struct BacnetDeviceObjectPropertyReference
    {
        public BacnetObjectId objectIdentifier;
        public BacnetPropertyIds propertyIdentifier;
        public uint arrayIndex;
        public BacnetObjectId deviceIndentifier;

        public override string ToString() => deviceIndentifier + " " + objectIdentifier + " " + propertyIdentifier;
    }

    /// <summary>An object of a device as 039's extensions list it: its identifier and whether it is a root
    /// (not below a structured view).</summary>
    public class BACnetObject
    {
        public BacnetObjectId ObjectId { get; set; }

        public bool IsRoot { get; set; } = true;
    }

    /// <summary>A structured view: an object holding other objects.</summary>
    public class BACnetView : BACnetObject, IEnumerable<BACnetObject>
    {
        public List<BACnetObject> Children { get; } = new List<BACnetObject>();

        public IEnumerator<BACnetObject> GetEnumerator() => Children.GetEnumerator();

        Collections.IEnumerator Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

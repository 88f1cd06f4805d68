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

    /// <summary>A time stamp of an event notification (time, sequence number or date and time).</summary>
    public struct BacnetGenericTime
    {
        public byte Tag;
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

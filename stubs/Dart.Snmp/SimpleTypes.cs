// Stand-in for Dart PowerSNMP (Dart.Snmp): the SNMP values of a variable binding (INTEGER, OCTET STRING,
// OBJECT IDENTIFIER, IpAddress, Counter32, Gauge32/Unsigned32, TimeTicks, Opaque, Counter64, NULL and the
// v2 exceptions), with their BER encoding through the SharpSnmpLib stand-in.
using System;
using System.Globalization;
using System.Text;
using Lextm.SharpSnmpLib;

namespace Dart.Snmp
{
    /// <summary>A value with its ASN.1 tag.</summary>
    [Serializable]
    public abstract class SimpleTaggedType
    {
        internal abstract ISnmpData ToSnmpData();

        /// <summary>The value's BER encoding (tag, length, contents).</summary>
        public byte[] ToArray()
        {
            return ToSnmpData().ToBytes();
        }

        public override string ToString()
        {
            return ToSnmpData().ToString();
        }

        internal static SimpleTaggedType FromSnmpData(ISnmpData data)
        {
            if (data == null) return new SimpleType.Null();
            switch (data.TypeCode)
            {
                case SnmpType.Integer32: return new SimpleType.Integer(((Integer32)data).ToInt32());
                case SnmpType.OctetString: return new SimpleType.OctetString(((Lextm.SharpSnmpLib.OctetString)data).GetRaw());
                case SnmpType.ObjectIdentifier: return new SimpleType.ObjectId(data.ToString());
                case SnmpType.IPAddress: return new SimpleType.IPAddress(((IP)data).ToIPAddress().ToString());
                case SnmpType.Counter32: return new SimpleType.Counter(((Lextm.SharpSnmpLib.Counter32)data).ToUInt32());
                case SnmpType.Gauge32: return new SimpleType.Gauge(((Gauge32)data).ToUInt32());
                case SnmpType.TimeTicks: return new SimpleType.TimeTicks(((Lextm.SharpSnmpLib.TimeTicks)data).ToUInt32());
                case SnmpType.Opaque: return new SimpleType.Opaque(((Lextm.SharpSnmpLib.Opaque)data).ToBytes());
                case SnmpType.Counter64: return new SimpleType.Counter64(((Lextm.SharpSnmpLib.Counter64)data).ToUInt64());
                case SnmpType.NoSuchObject: return new SimpleType.Exception(SnmpType.NoSuchObject);
                case SnmpType.NoSuchInstance: return new SimpleType.Exception(SnmpType.NoSuchInstance);
                case SnmpType.EndOfMibView: return new SimpleType.Exception(SnmpType.EndOfMibView);
                default: return new SimpleType.Null();
            }
        }

        /// <summary>A value of the given SimpleType class from its text (numbers in invariant culture).</summary>
        public static SimpleTaggedType Parse(Type valueType, string text)
        {
            text = text ?? string.Empty;
            NumberStyles n = NumberStyles.Integer;
            CultureInfo c = CultureInfo.InvariantCulture;
            int i; uint u; ulong ul;
            if (valueType == typeof(SimpleType.Integer) && int.TryParse(text, n, c, out i)) return new SimpleType.Integer(i);
            if (valueType == typeof(SimpleType.UInteger) && uint.TryParse(text, n, c, out u)) return new SimpleType.UInteger(u);
            if (valueType == typeof(SimpleType.Gauge) && uint.TryParse(text, n, c, out u)) return new SimpleType.Gauge(u);
            if (valueType == typeof(SimpleType.Counter) && uint.TryParse(text, n, c, out u)) return new SimpleType.Counter(u);
            if (valueType == typeof(SimpleType.Counter64) && ulong.TryParse(text, n, c, out ul)) return new SimpleType.Counter64(ul);
            if (valueType == typeof(SimpleType.TimeTicks) && uint.TryParse(text, n, c, out u)) return new SimpleType.TimeTicks(u);
            if (valueType == typeof(SimpleType.ObjectId)) return new SimpleType.ObjectId(text);
            if (valueType == typeof(SimpleType.IPAddress)) return new SimpleType.IPAddress(text);
            if (valueType == typeof(SimpleType.Null)) return new SimpleType.Null();
            // text, and text that is no number of the node's type
            return new SimpleType.OctetString(text);
        }
    }

    /// <summary>The value classes.</summary>
    public static class SimpleType
    {
        [Serializable]
        public class Integer : SimpleTaggedType
        {
            public Integer(int value) { Value = value; }
            public int Value { get; set; }
            internal override ISnmpData ToSnmpData() { return new Integer32(Value); }
            public override string ToString() { return Value.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>Unsigned32 (the Gauge32 tag).</summary>
        [Serializable]
        public class UInteger : SimpleTaggedType
        {
            public UInteger(uint value) { Value = value; }
            public UInteger(int value) : this(unchecked((uint)value)) { }
            public UInteger(long value) : this(unchecked((uint)value)) { }
            public uint Value { get; set; }
            internal override ISnmpData ToSnmpData() { return new Gauge32(Value); }
            public override string ToString() { return Value.ToString(CultureInfo.InvariantCulture); }
        }

        [Serializable]
        public class Gauge : UInteger
        {
            public Gauge(uint value) : base(value) { }
        }

        [Serializable]
        public class Counter : SimpleTaggedType
        {
            public Counter(uint value) { Value = value; }
            public uint Value { get; set; }
            internal override ISnmpData ToSnmpData() { return new Lextm.SharpSnmpLib.Counter32(Value); }
            public override string ToString() { return Value.ToString(CultureInfo.InvariantCulture); }
        }

        [Serializable]
        public class Counter64 : SimpleTaggedType
        {
            public Counter64(ulong value) { Value = value; }
            public ulong Value { get; set; }
            internal override ISnmpData ToSnmpData() { return new Lextm.SharpSnmpLib.Counter64(Value); }
            public override string ToString() { return Value.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>Hundredths of a second.</summary>
        [Serializable]
        public class TimeTicks : SimpleTaggedType
        {
            public TimeTicks(uint value) { Value = value; }
            public uint Value { get; set; }
            internal override ISnmpData ToSnmpData() { return new Lextm.SharpSnmpLib.TimeTicks(Value); }
            public override string ToString() { return Value.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>Text or bytes; ToString gives the text (UTF-8).</summary>
        [Serializable]
        public class OctetString : SimpleTaggedType
        {
            public OctetString(string value) { Raw = Encoding.UTF8.GetBytes(value ?? string.Empty); }
            public OctetString(byte[] raw) { Raw = raw ?? new byte[0]; }
            public byte[] Raw { get; set; }
            internal override ISnmpData ToSnmpData() { return new Lextm.SharpSnmpLib.OctetString(Raw); }
            public override string ToString() { return Encoding.UTF8.GetString(Raw); }
        }

        [Serializable]
        public class ObjectId : SimpleTaggedType
        {
            public ObjectId(string oid) { Value = oid; }
            public string Value { get; set; }
            internal override ISnmpData ToSnmpData() { return new ObjectIdentifier(Value); }
            public override string ToString() { return Value; }
        }

        [Serializable]
        public class IPAddress : SimpleTaggedType
        {
            public IPAddress(string address) { Value = address; }
            public string Value { get; set; }
            internal override ISnmpData ToSnmpData() { return new IP(Value); }
            public override string ToString() { return Value; }
        }

        /// <summary>Opaque: ToArray gives the whole TLV (0x44, length, the wrapped encoding).</summary>
        [Serializable]
        public class Opaque : SimpleTaggedType
        {
            private readonly byte[] _Tlv;
            internal Opaque(byte[] tlv) { _Tlv = tlv; }
            internal override ISnmpData ToSnmpData() { return DataFactory.CreateSnmpData(_Tlv); }
            /// <summary>The contents (without tag and length), e.g. 9F 78 04 and a float.</summary>
            public new byte[] ToArray()
            {
                int at = 1;
                int length = _Tlv[at++];
                if ((length & 0x80) != 0)
                {
                    int count = length & 0x7F;
                    length = 0;
                    for (int i = 0; i < count; i++) length = (length << 8) | _Tlv[at++];
                }
                byte[] content = new byte[length];
                Array.Copy(_Tlv, at, content, 0, length);
                return content;
            }
        }

        [Serializable]
        public class Null : SimpleTaggedType
        {
            internal override ISnmpData ToSnmpData() { return new Lextm.SharpSnmpLib.Null(); }
            public override string ToString() { return string.Empty; }
        }

        /// <summary>noSuchObject, noSuchInstance, endOfMibView.</summary>
        [Serializable]
        public class Exception : SimpleTaggedType
        {
            internal Exception(SnmpType type) { Type = type; }
            internal SnmpType Type { get; private set; }
            internal override ISnmpData ToSnmpData()
            {
                if (Type == SnmpType.NoSuchObject) return new NoSuchObject();
                if (Type == SnmpType.NoSuchInstance) return new NoSuchInstance();
                return new EndOfMibView();
            }
            public override string ToString() { return Type.ToString(); }
        }
    }
}

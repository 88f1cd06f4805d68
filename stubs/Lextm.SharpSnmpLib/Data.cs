// Stand-in for SharpSnmpLib (Lextm.SharpSnmpLib): SNMP data types (RFC 2578) and their BER encoding (X.690),
// the variable binding, and the code enumerations.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace Lextm.SharpSnmpLib
{
    public enum SnmpType
    {
        EndMarker = 0x00,
        Integer32 = 0x02,
        OctetString = 0x04,
        Null = 0x05,
        ObjectIdentifier = 0x06,
        Sequence = 0x30,
        IPAddress = 0x40,
        Counter32 = 0x41,
        Gauge32 = 0x42,
        TimeTicks = 0x43,
        Opaque = 0x44,
        Counter64 = 0x46,
        NoSuchObject = 0x80,
        NoSuchInstance = 0x81,
        EndOfMibView = 0x82,
        GetRequestPdu = 0xA0,
        GetNextRequestPdu = 0xA1,
        ResponsePdu = 0xA2,
        SetRequestPdu = 0xA3,
        TrapV1Pdu = 0xA4,
        GetBulkRequestPdu = 0xA5,
        InformRequestPdu = 0xA6,
        TrapV2Pdu = 0xA7,
        ReportPdu = 0xA8,
        Unknown = 0xFFFF
    }

    public enum VersionCode { V1 = 0, V2 = 1, V3 = 3 }

    public enum ErrorCode
    {
        NoError = 0, TooBig = 1, NoSuchName = 2, BadValue = 3, ReadOnly = 4, GenError = 5, NoAccess = 6, WrongType = 7,
        WrongLength = 8, WrongEncoding = 9, WrongValue = 10, NoCreation = 11, InconsistentValue = 12, ResourceUnavailable = 13,
        CommitFailed = 14, UndoFailed = 15, AuthorizationError = 16, NotWritable = 17, InconsistentName = 18
    }

    /// <summary>Generic trap codes of a v1 trap.</summary>
    public enum GenericCode { ColdStart = 0, WarmStart = 1, LinkDown = 2, LinkUp = 3, AuthenticationFailure = 4, EgpNeighborLoss = 5, EnterpriseSpecific = 6 }

    /// <summary>Security level flags of a v3 message (msgFlags).</summary>
    [Flags]
    public enum Levels { None = 0, Authentication = 1, Privacy = 2, Reportable = 4 }

    /// <summary>A value that can be BER encoded.</summary>
    public interface ISnmpData
    {
        SnmpType TypeCode { get; }
        void AppendBytesTo(Stream stream);
    }

    /// <summary>Hex helpers.</summary>
    public static class ByteTool
    {
        /// <summary>Bytes of a hex string ("80001F88...", spaces allowed).</summary>
        public static byte[] Convert(string description)
        {
            string hex = new string((description ?? "").Where(Uri.IsHexDigit).ToArray());
            if (hex.Length % 2 != 0)
                throw new ArgumentException("Odd number of hex digits.", "description");
            var result = new byte[hex.Length / 2];
            for (int i = 0; i < result.Length; i++)
                result[i] = byte.Parse(hex.Substring(2 * i, 2), NumberStyles.HexNumber);
            return result;
        }

        public static string Convert(byte[] buffer)
        {
            return BitConverter.ToString(buffer ?? new byte[0]).Replace("-", "");
        }
    }

    /// <summary>BER length and tag writing and reading.</summary>
    internal static class Ber
    {
        public static void WriteTlv(Stream stream, int tag, byte[] content)
        {
            stream.WriteByte((byte)tag);
            WriteLength(stream, content.Length);
            stream.Write(content, 0, content.Length);
        }

        public static void WriteLength(Stream stream, int length)
        {
            if (length < 0x80)
            {
                stream.WriteByte((byte)length);
                return;
            }
            var bytes = new List<byte>();
            while (length > 0) { bytes.Insert(0, (byte)length); length >>= 8; }
            stream.WriteByte((byte)(0x80 | bytes.Count));
            foreach (byte b in bytes) stream.WriteByte(b);
        }

        public static byte[] Encode(ISnmpData data)
        {
            var ms = new MemoryStream();
            data.AppendBytesTo(ms);
            return ms.ToArray();
        }

        public static int ReadLength(Stream stream)
        {
            int first = ReadByte(stream);
            if (first < 0x80)
                return first;
            int count = first & 0x7F;
            if (count == 0 || count > 4)
                throw new SnmpException("Unsupported BER length.");
            int length = 0;
            for (int i = 0; i < count; i++)
                length = (length << 8) | ReadByte(stream);
            return length;
        }

        public static int ReadByte(Stream stream)
        {
            int b = stream.ReadByte();
            if (b < 0)
                throw new SnmpException("Truncated BER data.");
            return b;
        }

        public static byte[] ReadBytes(Stream stream, int count)
        {
            var buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0) throw new SnmpException("Truncated BER data.");
                read += n;
            }
            return buffer;
        }

        /// <summary>Two's complement, shortest form.</summary>
        public static byte[] Signed(long value)
        {
            var bytes = new List<byte>();
            do { bytes.Insert(0, (byte)value); value >>= 8; }
            while (!(value == 0 && (bytes[0] & 0x80) == 0) && !(value == -1 && (bytes[0] & 0x80) != 0));
            return bytes.ToArray();
        }

        /// <summary>Unsigned, shortest form with a leading zero if the top bit is set.</summary>
        public static byte[] Unsigned(ulong value)
        {
            var bytes = new List<byte>();
            do { bytes.Insert(0, (byte)value); value >>= 8; } while (value != 0);
            if ((bytes[0] & 0x80) != 0) bytes.Insert(0, 0);
            return bytes.ToArray();
        }

        public static long ToSigned(byte[] content)
        {
            long value = content.Length > 0 && (content[0] & 0x80) != 0 ? -1 : 0;
            foreach (byte b in content) value = (value << 8) | b;
            return value;
        }

        public static ulong ToUnsigned(byte[] content)
        {
            ulong value = 0;
            foreach (byte b in content) value = (value << 8) | b;
            return value;
        }
    }

    /// <summary>Decodes BER data into SNMP values.</summary>
    public static class DataFactory
    {
        public static ISnmpData CreateSnmpData(byte[] buffer)
        {
            return CreateSnmpData(new MemoryStream(buffer));
        }

        public static ISnmpData CreateSnmpData(Stream stream)
        {
            int tag = Ber.ReadByte(stream);
            int length = Ber.ReadLength(stream);
            byte[] content = Ber.ReadBytes(stream, length);
            return Create(tag, content);
        }

        internal static ISnmpData Create(int tag, byte[] content)
        {
            switch ((SnmpType)tag)
            {
                case SnmpType.Integer32: return new Integer32((int)Ber.ToSigned(content));
                case SnmpType.OctetString: return new OctetString(content);
                case SnmpType.Null: return new Null();
                case SnmpType.ObjectIdentifier: return ObjectIdentifier.Decode(content);
                case SnmpType.IPAddress: return new IP(content);
                case SnmpType.Counter32: return new Counter32((uint)Ber.ToUnsigned(content));
                case SnmpType.Gauge32: return new Gauge32((uint)Ber.ToUnsigned(content));
                case SnmpType.TimeTicks: return new TimeTicks((uint)Ber.ToUnsigned(content));
                case SnmpType.Opaque: return new Opaque(content);
                case SnmpType.Counter64: return new Counter64(Ber.ToUnsigned(content));
                case SnmpType.NoSuchObject: return new NoSuchObject();
                case SnmpType.NoSuchInstance: return new NoSuchInstance();
                case SnmpType.EndOfMibView: return new EndOfMibView();
                case SnmpType.Sequence: return new Sequence(content);
                default:
                    if ((tag & 0xE0) == 0xA0)
                        return SnmpPdu.Decode((SnmpType)tag, content);
                    throw new SnmpException("Unknown BER tag 0x" + tag.ToString("X2"));
            }
        }
    }

    /// <summary>An SNMP error (bad data, unexpected message).</summary>
    public class SnmpException : Exception
    {
        public SnmpException(string message) : base(message) { }
        public SnmpException(string message, Exception inner) : base(message, inner) { }
    }

    public sealed class OctetString : ISnmpData, IEquatable<OctetString>
    {
        private readonly byte[] _raw;

        public OctetString(string content) : this(content, Encoding.UTF8) { }
        public OctetString(string content, Encoding encoding) { _raw = (encoding ?? Encoding.UTF8).GetBytes(content ?? ""); }
        public OctetString(byte[] raw) { _raw = raw == null ? new byte[0] : (byte[])raw.Clone(); }

        public static OctetString Empty { get { return new OctetString(new byte[0]); } }

        public SnmpType TypeCode { get { return SnmpType.OctetString; } }
        public byte[] GetRaw() { return (byte[])_raw.Clone(); }
        public string ToHexString() { return ByteTool.Convert(_raw); }
        public void AppendBytesTo(Stream stream) { Ber.WriteTlv(stream, (int)TypeCode, _raw); }
        public byte[] ToBytes() { return Ber.Encode(this); }
        public override string ToString() { return Encoding.UTF8.GetString(_raw); }
        public string ToString(Encoding encoding) { return encoding.GetString(_raw); }
        public bool Equals(OctetString other) { return other != null && _raw.SequenceEqual(other._raw); }
        public override bool Equals(object obj) { return Equals(obj as OctetString); }
        public override int GetHashCode() { return ToHexString().GetHashCode(); }
        public static bool operator ==(OctetString a, OctetString b) { return ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && a.Equals(b)); }
        public static bool operator !=(OctetString a, OctetString b) { return !(a == b); }
    }

    public sealed class ObjectIdentifier : ISnmpData, IEquatable<ObjectIdentifier>, IComparable<ObjectIdentifier>
    {
        private readonly uint[] _numbers;

        /// <summary>Dotted form, "1.3.6.1.2.1.1.1.0" (a leading dot is allowed).</summary>
        public ObjectIdentifier(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                throw new ArgumentException("Empty object identifier.", "text");
            _numbers = text.Trim().TrimStart('.').Split('.').Select(s => uint.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            if (_numbers.Length < 2)
                throw new ArgumentException("An object identifier has at least two numbers: " + text, "text");
        }

        public ObjectIdentifier(uint[] numbers) { _numbers = (uint[])numbers.Clone(); }

        public SnmpType TypeCode { get { return SnmpType.ObjectIdentifier; } }

        public void AppendBytesTo(Stream stream)
        {
            var content = new MemoryStream();
            WriteSubId(content, _numbers[0] * 40 + _numbers[1]);
            for (int i = 2; i < _numbers.Length; i++)
                WriteSubId(content, _numbers[i]);
            Ber.WriteTlv(stream, (int)TypeCode, content.ToArray());
        }

        private static void WriteSubId(Stream stream, uint value)
        {
            var bytes = new List<byte> { (byte)(value & 0x7F) };
            value >>= 7;
            while (value > 0) { bytes.Insert(0, (byte)(0x80 | (value & 0x7F))); value >>= 7; }
            foreach (byte b in bytes) stream.WriteByte(b);
        }

        internal static ObjectIdentifier Decode(byte[] content)
        {
            var numbers = new List<uint>();
            uint value = 0;
            foreach (byte b in content)
            {
                value = (value << 7) | (uint)(b & 0x7F);
                if ((b & 0x80) == 0)
                {
                    if (numbers.Count == 0)
                    {
                        uint first = Math.Min(value / 40, 2);
                        numbers.Add(first);
                        numbers.Add(value - first * 40);
                    }
                    else
                        numbers.Add(value);
                    value = 0;
                }
            }
            return new ObjectIdentifier(numbers.ToArray());
        }

        public override string ToString() { return string.Join(".", _numbers); }
        public bool Equals(ObjectIdentifier other) { return other != null && _numbers.SequenceEqual(other._numbers); }
        public override bool Equals(object obj) { return Equals(obj as ObjectIdentifier); }
        public override int GetHashCode() { return ToString().GetHashCode(); }
        public static bool operator ==(ObjectIdentifier a, ObjectIdentifier b) { return ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && a.Equals(b)); }
        public static bool operator !=(ObjectIdentifier a, ObjectIdentifier b) { return !(a == b); }

        /// <summary>Lexicographic order of the numbers (MIB order).</summary>
        public int CompareTo(ObjectIdentifier other)
        {
            for (int i = 0; i < Math.Min(_numbers.Length, other._numbers.Length); i++)
                if (_numbers[i] != other._numbers[i])
                    return _numbers[i].CompareTo(other._numbers[i]);
            return _numbers.Length.CompareTo(other._numbers.Length);
        }
    }

    public sealed class Integer32 : ISnmpData, IEquatable<Integer32>
    {
        private readonly int _value;
        public Integer32(int value) { _value = value; }
        public SnmpType TypeCode { get { return SnmpType.Integer32; } }
        public int ToInt32() { return _value; }
        public ErrorCode ToErrorCode() { return (ErrorCode)_value; }
        public void AppendBytesTo(Stream stream) { Ber.WriteTlv(stream, (int)TypeCode, Ber.Signed(_value)); }
        public override string ToString() { return _value.ToString(CultureInfo.InvariantCulture); }
        public bool Equals(Integer32 other) { return other != null && other._value == _value; }
        public override bool Equals(object obj) { return Equals(obj as Integer32); }
        public override int GetHashCode() { return _value; }
    }

    public sealed class Counter32 : ISnmpData
    {
        private readonly uint _value;
        public Counter32(uint value) { _value = value; }
        public SnmpType TypeCode { get { return SnmpType.Counter32; } }
        public uint ToUInt32() { return _value; }
        public void AppendBytesTo(Stream stream) { Ber.WriteTlv(stream, (int)TypeCode, Ber.Unsigned(_value)); }
        public override string ToString() { return _value.ToString(CultureInfo.InvariantCulture); }
        public override bool Equals(object obj) { var o = obj as Counter32; return o != null && o._value == _value; }
        public override int GetHashCode() { return (int)_value; }
    }

    public sealed class Gauge32 : ISnmpData
    {
        private readonly uint _value;
        public Gauge32(uint value) { _value = value; }
        public SnmpType TypeCode { get { return SnmpType.Gauge32; } }
        public uint ToUInt32() { return _value; }
        public void AppendBytesTo(Stream stream) { Ber.WriteTlv(stream, (int)TypeCode, Ber.Unsigned(_value)); }
        public override string ToString() { return _value.ToString(CultureInfo.InvariantCulture); }
        public override bool Equals(object obj) { var o = obj as Gauge32; return o != null && o._value == _value; }
        public override int GetHashCode() { return (int)_value; }
    }

    public sealed class TimeTicks : ISnmpData
    {
        private readonly uint _value;
        public TimeTicks(uint value) { _value = value; }
        public SnmpType TypeCode { get { return SnmpType.TimeTicks; } }
        public uint ToUInt32() { return _value; }
        /// <summary>Hundredths of a second as a time span.</summary>
        public TimeSpan ToTimeSpan() { return TimeSpan.FromMilliseconds(_value * 10.0); }
        public void AppendBytesTo(Stream stream) { Ber.WriteTlv(stream, (int)TypeCode, Ber.Unsigned(_value)); }
        public override string ToString() { return ToTimeSpan().ToString(); }
    }

    public sealed class Counter64 : ISnmpData
    {
        private readonly ulong _value;
        public Counter64(ulong value) { _value = value; }
        public SnmpType TypeCode { get { return SnmpType.Counter64; } }
        public ulong ToUInt64() { return _value; }
        public void AppendBytesTo(Stream stream) { Ber.WriteTlv(stream, (int)TypeCode, Ber.Unsigned(_value)); }
        public override string ToString() { return _value.ToString(CultureInfo.InvariantCulture); }
        public override bool Equals(object obj) { var o = obj as Counter64; return o != null && o._value == _value; }
        public override int GetHashCode() { return _value.GetHashCode(); }
    }

    public sealed class IP : ISnmpData
    {
        private readonly byte[] _address;
        public IP(byte[] address) { _address = (byte[])address.Clone(); }
        public IP(IPAddress address) { _address = address.GetAddressBytes(); }
        public IP(string address) : this(IPAddress.Parse(address)) { }
        public SnmpType TypeCode { get { return SnmpType.IPAddress; } }
        public IPAddress ToIPAddress() { return new IPAddress(_address); }
        public void AppendBytesTo(Stream stream) { Ber.WriteTlv(stream, (int)TypeCode, _address); }
        public override string ToString() { return ToIPAddress().ToString(); }
    }

    public sealed class Opaque : ISnmpData
    {
        private readonly byte[] _raw;
        public Opaque(byte[] raw) { _raw = (byte[])raw.Clone(); }
        public SnmpType TypeCode { get { return SnmpType.Opaque; } }
        public byte[] GetRaw() { return (byte[])_raw.Clone(); }
        public void AppendBytesTo(Stream stream) { Ber.WriteTlv(stream, (int)TypeCode, _raw); }
        public override string ToString() { return ByteTool.Convert(_raw); }
    }

    public sealed class Null : ISnmpData
    {
        public SnmpType TypeCode { get { return SnmpType.Null; } }
        public void AppendBytesTo(Stream stream) { Ber.WriteTlv(stream, (int)TypeCode, new byte[0]); }
        public override string ToString() { return "Null"; }
    }

    public sealed class NoSuchObject : ISnmpData
    {
        public SnmpType TypeCode { get { return SnmpType.NoSuchObject; } }
        public void AppendBytesTo(Stream stream) { Ber.WriteTlv(stream, (int)TypeCode, new byte[0]); }
        public override string ToString() { return "NoSuchObject"; }
    }

    public sealed class NoSuchInstance : ISnmpData
    {
        public SnmpType TypeCode { get { return SnmpType.NoSuchInstance; } }
        public void AppendBytesTo(Stream stream) { Ber.WriteTlv(stream, (int)TypeCode, new byte[0]); }
        public override string ToString() { return "NoSuchInstance"; }
    }

    public sealed class EndOfMibView : ISnmpData
    {
        public SnmpType TypeCode { get { return SnmpType.EndOfMibView; } }
        public void AppendBytesTo(Stream stream) { Ber.WriteTlv(stream, (int)TypeCode, new byte[0]); }
        public override string ToString() { return "EndOfMibView"; }
    }

    /// <summary>A BER SEQUENCE of values.</summary>
    public sealed class Sequence : ISnmpData
    {
        private readonly List<ISnmpData> _items = new List<ISnmpData>();

        public Sequence(IEnumerable<ISnmpData> items) { _items.AddRange(items); }

        internal Sequence(byte[] content)
        {
            var stream = new MemoryStream(content);
            while (stream.Position < stream.Length)
                _items.Add(DataFactory.CreateSnmpData(stream));
        }

        public int Length { get { return _items.Count; } }
        public ISnmpData this[int index] { get { return _items[index]; } }
        public SnmpType TypeCode { get { return SnmpType.Sequence; } }

        public void AppendBytesTo(Stream stream)
        {
            var content = new MemoryStream();
            foreach (ISnmpData item in _items) item.AppendBytesTo(content);
            Ber.WriteTlv(stream, (int)TypeCode, content.ToArray());
        }
    }

    /// <summary>A variable binding: object identifier and value.</summary>
    public sealed class Variable
    {
        public Variable(ObjectIdentifier id) : this(id, new Null()) { }
        public Variable(ObjectIdentifier id, ISnmpData data) { Id = id; Data = data ?? new Null(); }
        public Variable(uint[] id) : this(new ObjectIdentifier(id)) { }

        public ObjectIdentifier Id { get; private set; }
        public ISnmpData Data { get; private set; }

        internal Sequence ToSequence() { return new Sequence(new ISnmpData[] { Id, Data }); }

        internal static IList<Variable> Transform(Sequence list)
        {
            var result = new List<Variable>();
            for (int i = 0; i < list.Length; i++)
            {
                var binding = (Sequence)list[i];
                result.Add(new Variable((ObjectIdentifier)binding[0], binding[1]));
            }
            return result;
        }

        internal static Sequence Transform(IList<Variable> variables)
        {
            return new Sequence((variables ?? new List<Variable>()).Select(v => (ISnmpData)v.ToSequence()));
        }

        public override string ToString() { return "Variable: Id: " + Id + "; Data: " + Data; }
    }
}

namespace Lextm.SharpSnmpLib
{
    public static class SnmpDataExtension
    {
        /// <summary>BER encoding of a value.</summary>
        public static byte[] ToBytes(this ISnmpData data)
        {
            return Ber.Encode(data);
        }
    }
}

// Stand-in for the KNX SDK (Cyteza.Falcon): the value of a group telegram. Values of up to 6 bits travel inside the
// APCI byte ("short"); others follow it as data bytes.
using System;

namespace Cyteza.Falcon
{
    public class GroupValue
    {
        private readonly int _sizeInBits;

        public GroupValue(bool value) : this(value ? (byte)1 : (byte)0, 1)
        {
        }

        /// <summary>A value of <paramref name="sizeInBits"/> bits (1..8).</summary>
        public GroupValue(byte value, int sizeInBits)
        {
            if (sizeInBits < 1 || sizeInBits > 8)
                throw new ArgumentOutOfRangeException("sizeInBits");
            _sizeInBits = sizeInBits;
            Value = new[] { (byte)(value & (0xFF >> (8 - sizeInBits))) };
        }

        /// <summary>A one-byte value.</summary>
        public GroupValue(byte value) : this(value, 8)
        {
        }

        /// <summary>A value of whole bytes.</summary>
        public GroupValue(byte[] value)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            Value = (byte[])value.Clone();
            _sizeInBits = value.Length * 8;
        }

        /// <summary>The raw bytes of the value.</summary>
        public byte[] Value { get; private set; }

        /// <summary>True if the value travels in the APCI byte (up to 6 bits).</summary>
        public bool IsShort { get { return _sizeInBits <= 6; } }

        /// <summary>bool for 1 bit, byte for up to 8 bits, else the byte array.</summary>
        public object TypedValue
        {
            get
            {
                if (_sizeInBits == 1) return Value[0] != 0;
                if (_sizeInBits <= 8) return Value[0];
                return Value;
            }
        }

        /// <summary>Value from a received APCI/data part: a short value has no data bytes.</summary>
        internal static GroupValue FromTelegram(byte apciLow, byte[] data)
        {
            if (data.Length == 0)
                return new GroupValue((byte)(apciLow & 0x3F), 6);
            return new GroupValue(data);
        }

        public override string ToString()
        {
            if (_sizeInBits == 1) return Value[0] != 0 ? "1" : "0";
            return "$" + BitConverter.ToString(Value).Replace("-", " $");
        }
    }
}

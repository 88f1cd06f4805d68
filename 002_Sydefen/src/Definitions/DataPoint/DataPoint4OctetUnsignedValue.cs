using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// DPT 12.* 4-Octet Unsigned Value (EIS 11), e.g. counters: 0 to 4294967295, high octet first.
	/// Data is {0, b3, b2, b1, b0}.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPoint4OctetUnsignedValue : DataPointValue
	{
		public const string DataPointTypeName = "DataPoint4OctetUnsignedValue";

		public DataPoint4OctetUnsignedValue() : this(0u)
		{
		}

		public DataPoint4OctetUnsignedValue(uint value) : base(Encode(value))
		{
		}

		public DataPoint4OctetUnsignedValue(byte[] data) : base(WithLeadingByte(data, 4))
		{
		}

		private static byte[] Encode(uint value)
		{
			return CreateData((byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value);
		}

		public uint GetOctet4UnsignedValue()
		{
			return ((uint)Data[1] << 24) | ((uint)Data[2] << 16) | ((uint)Data[3] << 8) | Data[4];
		}

		public void SetOctet4UnsignedValue(uint value)
		{
			Data = Encode(value);
		}

		protected override object GetDotNetValue()
		{
			return GetOctet4UnsignedValue();
		}

		public override void Parse(string s)
		{
			SetOctet4UnsignedValue(uint.Parse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture));
		}

		public override string ToStringNonLocalized()
		{
			return ToString(CultureInfo.InvariantCulture);
		}

		public override string ToString(IFormatProvider provider)
		{
			return GetOctet4UnsignedValue().ToString(provider);
		}

		public override DtpDotNet ToDtpDotNet()
		{
			return new Dtp4OctetUnsignedDotNet(GetOctet4UnsignedValue());
		}
	}
}

using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// DPT 13.* 4-Octet Signed Value (EIS 11 signed): -2147483648 to 2147483647 in two's
	/// complement, high octet first. Data is {0, b3, b2, b1, b0}.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPoint4OctetSignedValue : DataPointValue
	{
		public const string DataPointTypeName = "DataPoint4OctetSignedValue";

		public DataPoint4OctetSignedValue() : this(0)
		{
		}

		public DataPoint4OctetSignedValue(int value) : base(Encode(value))
		{
		}

		public DataPoint4OctetSignedValue(byte[] data) : base(WithLeadingByte(data, 4))
		{
		}

		private static byte[] Encode(int value)
		{
			return CreateData((byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value);
		}

		public int GetOctet4SignedValue()
		{
			return (Data[1] << 24) | (Data[2] << 16) | (Data[3] << 8) | Data[4];
		}

		public void Set4OctetSignedValue(int value)
		{
			Data = Encode(value);
		}

		protected override object GetDotNetValue()
		{
			return GetOctet4SignedValue();
		}

		public override void Parse(string s)
		{
			Set4OctetSignedValue(int.Parse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture));
		}

		public override string ToStringNonLocalized()
		{
			return ToString(CultureInfo.InvariantCulture);
		}

		public override string ToString(IFormatProvider provider)
		{
			return GetOctet4SignedValue().ToString(provider);
		}

		public override DtpDotNet ToDtpDotNet()
		{
			return new Dtp4OctetSignedDotNet(GetOctet4SignedValue());
		}
	}
}

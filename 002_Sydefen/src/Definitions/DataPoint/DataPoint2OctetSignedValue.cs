using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// DPT 8.* 2-Octet Signed Value (EIS 10 signed): -32768 to 32767 in two's complement, high
	/// octet first. Data is {0, high, low}.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPoint2OctetSignedValue : DataPointValue
	{
		public const string DataPointTypeName = "DataPoint2OctetSignedValue";

		public DataPoint2OctetSignedValue() : this((short)0)
		{
		}

		public DataPoint2OctetSignedValue(short value) : base(CreateData((byte)(value >> 8), (byte)value))
		{
		}

		public DataPoint2OctetSignedValue(byte[] data) : base(WithLeadingByte(data, 2))
		{
		}

		public short GetOctet2SignedValue()
		{
			return (short)((Data[1] << 8) | Data[2]);
		}

		public void SetOctet2SignedValue(short value)
		{
			Data = CreateData((byte)(value >> 8), (byte)value);
		}

		protected override object GetDotNetValue()
		{
			return GetOctet2SignedValue();
		}

		public override void Parse(string s)
		{
			SetOctet2SignedValue(short.Parse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture));
		}

		public override string ToStringNonLocalized()
		{
			return ToString(CultureInfo.InvariantCulture);
		}

		public override string ToString(IFormatProvider provider)
		{
			return GetOctet2SignedValue().ToString(provider);
		}

		public override DtpDotNet ToDtpDotNet()
		{
			return new Dtp2OctetSignedDotNet(GetOctet2SignedValue());
		}
	}
}

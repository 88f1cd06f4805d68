using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// DPT 7.* 2-Octet Unsigned Value (EIS 10): 0 to 65535, high octet first. Data is {0, high,
	/// low}.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPoint2OctetUnsignedValue : DataPointValue
	{
		public const string DataPointTypeName = "DataPoint2OctetUnsignedValue";

		public DataPoint2OctetUnsignedValue() : this((ushort)0)
		{
		}

		public DataPoint2OctetUnsignedValue(ushort value) : base(CreateData((byte)(value >> 8), (byte)value))
		{
		}

		public DataPoint2OctetUnsignedValue(byte[] data) : base(WithLeadingByte(data, 2))
		{
		}

		public ushort GetOctet2UnsignedValue()
		{
			return (ushort)((Data[1] << 8) | Data[2]);
		}

		public void SetOctet2UnsignedValue(ushort value)
		{
			Data = CreateData((byte)(value >> 8), (byte)value);
		}

		protected override object GetDotNetValue()
		{
			return GetOctet2UnsignedValue();
		}

		public override void Parse(string s)
		{
			SetOctet2UnsignedValue(ushort.Parse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture));
		}

		public override string ToStringNonLocalized()
		{
			return ToString(CultureInfo.InvariantCulture);
		}

		public override string ToString(IFormatProvider provider)
		{
			return GetOctet2UnsignedValue().ToString(provider);
		}

		public override DtpDotNet ToDtpDotNet()
		{
			return new Dtp2OctetUnsignedDotNet(GetOctet2UnsignedValue());
		}
	}
}

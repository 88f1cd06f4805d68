using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// DPT 5.* 8-Bit Unsigned Value (EIS 6): 0 to 255. Data is {0, value}.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPoint8BitUnsignedValue : DataPointValue
	{
		public const string DataPointTypeName = "DataPoint8BitUnsignedValue";

		public DataPoint8BitUnsignedValue() : this((byte)0)
		{
		}

		public DataPoint8BitUnsignedValue(byte value) : base(CreateData(value))
		{
		}

		public DataPoint8BitUnsignedValue(byte[] data) : base(WithLeadingByte(data, 1))
		{
		}

		public byte GetBit8UnsignedValue()
		{
			return Data[1];
		}

		protected override object GetDotNetValue()
		{
			return GetBit8UnsignedValue();
		}

		public override void Parse(string s)
		{
			Data = CreateData(byte.Parse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture));
		}

		public override string ToStringNonLocalized()
		{
			return ToString(CultureInfo.InvariantCulture);
		}

		public override string ToString(IFormatProvider provider)
		{
			return GetBit8UnsignedValue().ToString(provider);
		}

		public override DtpDotNet ToDtpDotNet()
		{
			return new Dtp8BitUnsignedDotNet(GetBit8UnsignedValue());
		}
	}
}

using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// DPT 6.* 8-Bit Signed Value (EIS 14): -128 to 127 in two's complement. Data is {0, value}.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPoint8BitSignedValue : DataPointValue
	{
		public const string DataPointTypeName = "DataPoint8BitSignedValue";

		public DataPoint8BitSignedValue() : this((sbyte)0)
		{
		}

		public DataPoint8BitSignedValue(sbyte value) : base(CreateData(unchecked((byte)value)))
		{
		}

		public DataPoint8BitSignedValue(byte[] data) : base(WithLeadingByte(data, 1))
		{
		}

		public sbyte GetBit8SignedValue()
		{
			return unchecked((sbyte)Data[1]);
		}

		protected override object GetDotNetValue()
		{
			return GetBit8SignedValue();
		}

		public override void Parse(string s)
		{
			Data = CreateData(unchecked((byte)sbyte.Parse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture)));
		}

		public override string ToStringNonLocalized()
		{
			return ToString(CultureInfo.InvariantCulture);
		}

		public override string ToString(IFormatProvider provider)
		{
			return GetBit8SignedValue().ToString(provider);
		}

		public override DtpDotNet ToDtpDotNet()
		{
			return new Dtp8BitSignedDotNet(GetBit8SignedValue());
		}
	}
}

using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// DPT 29.* 8-Octet Signed Value, e.g. energy counters: a 64-bit two's complement number, high
	/// octet first. Data is {0, b7 ... b0}.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPoint8OctetSignedValue : DataPointValue
	{
		public const string DataPointTypeName = "DataPoint8OctetSignedValue";

		public DataPoint8OctetSignedValue() : this(0L)
		{
		}

		public DataPoint8OctetSignedValue(long value) : base(Encode(value))
		{
		}

		public DataPoint8OctetSignedValue(byte[] data) : base(WithLeadingByte(data, 8))
		{
		}

		private static byte[] Encode(long value)
		{
			byte[] payload = new byte[8];
			for (int i = 0; i < 8; i++)
			{
				payload[i] = (byte)(value >> (56 - 8 * i));
			}
			return CreateData(payload);
		}

		public long GetOctet8SignedValue()
		{
			return unchecked((long)GetPayloadAsUInt64());
		}

		protected override object GetDotNetValue()
		{
			return GetOctet8SignedValue();
		}

		public override void Parse(string s)
		{
			Data = Encode(long.Parse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture));
		}

		public override string ToStringNonLocalized()
		{
			return ToString(CultureInfo.InvariantCulture);
		}

		public override string ToString(IFormatProvider provider)
		{
			return GetOctet8SignedValue().ToString(provider);
		}

		public override DtpDotNet ToDtpDotNet()
		{
			return new Dtp8OctetSignedDotNet(GetOctet8SignedValue());
		}
	}
}

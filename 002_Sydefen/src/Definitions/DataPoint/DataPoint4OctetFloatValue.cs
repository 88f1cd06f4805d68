using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// DPT 14.* 4-Octet Float Value (EIS 9): an IEEE 754 single, high octet first. Example: 1.0 is
	/// {0, 0x3F, 0x80, 0, 0}.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPoint4OctetFloatValue : DataPointValue
	{
		public const string DataPointTypeName = "DataPoint4OctetFloatValue";

		public DataPoint4OctetFloatValue() : this(0f)
		{
		}

		public DataPoint4OctetFloatValue(float value) : base(Encode(value))
		{
		}

		public DataPoint4OctetFloatValue(byte[] data) : base(WithLeadingByte(data, 4))
		{
		}

		private static byte[] Encode(float value)
		{
			byte[] bytes = BitConverter.GetBytes(value);
			if (BitConverter.IsLittleEndian)
			{
				Array.Reverse(bytes);
			}
			return CreateData(bytes);
		}

		public float GetOctet4FloatValue()
		{
			byte[] bytes = new byte[] { Data[1], Data[2], Data[3], Data[4] };
			if (BitConverter.IsLittleEndian)
			{
				Array.Reverse(bytes);
			}
			return BitConverter.ToSingle(bytes, 0);
		}

		public void SetOctet4FloatValue(float value)
		{
			Data = Encode(value);
		}

		protected override object GetDotNetValue()
		{
			return GetOctet4FloatValue();
		}

		/// <summary>
		/// Reads a number with '.' or ',' as decimal mark.
		/// </summary>
		public override void Parse(string s)
		{
			SetOctet4FloatValue(float.Parse(s.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture));
		}

		public override string ToStringNonLocalized()
		{
			return GetOctet4FloatValue().ToString("R", CultureInfo.InvariantCulture);
		}

		public override string ToString(IFormatProvider provider)
		{
			return GetOctet4FloatValue().ToString(provider);
		}

		public override DtpDotNet ToDtpDotNet()
		{
			return new Dtp4OctetFloatDotNet(GetOctet4FloatValue());
		}
	}
}

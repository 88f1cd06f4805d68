using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// DPT 9.* 2-Octet Float Value (EIS 5), e.g. temperatures: value = 0.01 * M * 2^E, with the
	/// mantissa M a 12-bit two's complement number (sign in bit 15, the rest in bits 0-10) and the
	/// exponent E in bits 11-14. Range -671088.64 to 670760.96, resolution 0.01 at E = 0.
	/// Example: 21.0 is 0x0C1A, -30.0 is 0x8A24. Data is {0, high, low}.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPoint2OctetFloatValue : DataPointValue
	{
		public const string DataPointTypeName = "DataPoint2OctetFloatValue";

		private const double MIN_VALUE = -671088.64;
		private const double MAX_VALUE = 670760.96;

		public DataPoint2OctetFloatValue() : this(0f)
		{
		}

		public DataPoint2OctetFloatValue(float value) : base(Encode(value))
		{
		}

		public DataPoint2OctetFloatValue(byte[] data) : base(WithLeadingByte(data, 2))
		{
		}

		/// <summary>
		/// The smallest exponent whose mantissa, rounded to the 0.01 step, fits into 12 bits.
		/// Values outside the range throw ArgumentOutOfRangeException.
		/// </summary>
		private static byte[] Encode(float value)
		{
			if (float.IsNaN(value) || value < MIN_VALUE || value > MAX_VALUE)
			{
				throw new ArgumentOutOfRangeException("value", value, "A 2-octet float value lies between -671088.64 and 670760.96.");
			}
			double hundredths = (double)(decimal)value * 100.0;
			int exponent = 0;
			long mantissa = (long)Math.Round(hundredths, MidpointRounding.AwayFromZero);
			while (mantissa < -2048 || mantissa > 2047)
			{
				exponent++;
				mantissa = (long)Math.Round(hundredths / (1 << exponent), MidpointRounding.AwayFromZero);
			}
			int raw = (mantissa < 0 ? 0x8000 : 0) | (exponent << 11) | (int)(mantissa & 0x07FF);
			return CreateData((byte)(raw >> 8), (byte)raw);
		}

		public float GetOctet2FloatValue()
		{
			int raw = (Data[1] << 8) | Data[2];
			int mantissa = raw & 0x07FF;
			if ((raw & 0x8000) != 0)
			{
				mantissa -= 2048;
			}
			int exponent = (raw >> 11) & 0x0F;
			return (float)((decimal)mantissa * (1 << exponent) / 100m);
		}

		public void SetOctet2FloatValue(float value)
		{
			Data = Encode(value);
		}

		protected override object GetDotNetValue()
		{
			return GetOctet2FloatValue();
		}

		/// <summary>
		/// Reads a number with '.' or ',' as decimal mark, e.g. "21.5" or "21,5".
		/// </summary>
		public override void Parse(string s)
		{
			SetOctet2FloatValue(float.Parse(s.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture));
		}

		public override string ToStringNonLocalized()
		{
			return ToString(CultureInfo.InvariantCulture);
		}

		public override string ToString(IFormatProvider provider)
		{
			return GetOctet2FloatValue().ToString(provider);
		}

		public override DtpDotNet ToDtpDotNet()
		{
			return new Dtp2OctetFloatDotNet(GetOctet2FloatValue());
		}
	}
}

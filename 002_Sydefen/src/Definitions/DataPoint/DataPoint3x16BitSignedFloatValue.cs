using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// DPT 222.100 (listed as 212.100) 3x16 Bit Signed Float, the comfort, standby and economy
	/// setpoints of a room temperature controller: three DPT 9 values in that order. Data is
	/// {0, comfort (2), standby (2), economy (2)}.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPoint3x16BitSignedFloatValue : DataPointValue
	{
		public const string DataPointTypeName = "DataPoint3x16BitSignedFloatValue";

		public DataPoint3x16BitSignedFloatValue() : this(0f, 0f, 0f)
		{
		}

		/// <summary>
		/// Each value must lie in the 2-octet float range, else ArgumentOutOfRangeException.
		/// </summary>
		public DataPoint3x16BitSignedFloatValue(float comfort, float standby, float economy) : base(Encode(comfort, standby, economy))
		{
		}

		public DataPoint3x16BitSignedFloatValue(byte[] data) : base(WithLeadingByte(data, 6))
		{
		}

		private static byte[] Encode(float comfort, float standby, float economy)
		{
			byte[] c = new DataPoint2OctetFloatValue(comfort).Data;
			byte[] s = new DataPoint2OctetFloatValue(standby).Data;
			byte[] e = new DataPoint2OctetFloatValue(economy).Data;
			return CreateData(c[1], c[2], s[1], s[2], e[1], e[2]);
		}

		private DataPoint2OctetFloatValue Part(int index)
		{
			return new DataPoint2OctetFloatValue(new byte[] { 0, Data[1 + 2 * index], Data[2 + 2 * index] });
		}

		public DataPoint2OctetFloatValue Comfort
		{
			get { return Part(0); }
		}

		public DataPoint2OctetFloatValue Standby
		{
			get { return Part(1); }
		}

		public DataPoint2OctetFloatValue Economy
		{
			get { return Part(2); }
		}

		/// <summary>
		/// Reads "comfort_standby_economy" with '.' or ',' as decimal mark, e.g. "21_18.5_16".
		/// </summary>
		public override void Parse(string s)
		{
			string[] parts = s.Split('_');
			if (parts.Length != 3)
			{
				throw new FormatException("Expected comfort_standby_economy: " + s);
			}
			float[] f = new float[3];
			for (int i = 0; i < 3; i++)
			{
				f[i] = float.Parse(parts[i].Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
			}
			Data = Encode(f[0], f[1], f[2]);
		}

		public override string ToStringNonLocalized()
		{
			return ToString(CultureInfo.InvariantCulture);
		}

		public override string ToString(IFormatProvider provider)
		{
			return Comfort.ToString(provider) + "_" + Standby.ToString(provider) + "_" + Economy.ToString(provider);
		}

		public override DtpDotNet ToDtpDotNet()
		{
			return new Dtp3x16bitSignedFloatDotNet(Comfort.GetOctet2FloatValue(), Standby.GetOctet2FloatValue(), Economy.GetOctet2FloatValue());
		}
	}
}

using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// DPT 1.* Boolean (EIS 1): one bit, carried in the leading byte itself, so Data is a single
	/// byte {0} or {1}.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPointBooleanValue : DataPointValue
	{
		public const string DataPointTypeName = "DataPointBooleanValue";

		public DataPointBooleanValue() : this(false)
		{
		}

		public DataPointBooleanValue(bool myValue) : base(new byte[] { myValue ? (byte)1 : (byte)0 })
		{
		}

		/// <summary>
		/// Takes bus bytes; only bit 0 of the first byte counts.
		/// </summary>
		public DataPointBooleanValue(byte[] data) : base(data)
		{
		}

		public bool GetBoolean()
		{
			return (Data[0] & 0x01) != 0;
		}

		public void SetBoolean(bool value)
		{
			Data = new byte[] { value ? (byte)1 : (byte)0 };
		}

		protected override object GetDotNetValue()
		{
			return GetBoolean();
		}

		/// <summary>
		/// Reads "true"/"false" in any case, or a number where anything but 0 means true.
		/// </summary>
		public override void Parse(string s)
		{
			bool b;
			long n;
			if (bool.TryParse(s.Trim(), out b))
			{
				SetBoolean(b);
			}
			else if (long.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
			{
				SetBoolean(n != 0);
			}
			else
			{
				throw new FormatException("Not a boolean value: " + s);
			}
		}

		public override string ToStringNonLocalized()
		{
			return GetBoolean().ToString(CultureInfo.InvariantCulture);
		}

		public override string ToString(IFormatProvider provider)
		{
			return GetBoolean().ToString(provider);
		}

		public override DtpDotNet ToDtpDotNet()
		{
			return new DtpBooleanDotNet(GetBoolean());
		}
	}
}

using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// DPT 2.* 1-Bit Controlled (EIS 8): bit 1 is the control (priority) flag, bit 0 the value.
	/// Data is {0, cv}; two bits received without the leading byte ({cv}) are moved behind it.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPoint1BitControlledValue : DataPointValue
	{
		public const string DataPointTypeName = "DataPoint1BitControlledValue";

		public DataPoint1BitControlledValue() : this(false, false)
		{
		}

		public DataPoint1BitControlledValue(bool control, bool value) : base(CreateData(Encode(control, value)))
		{
		}

		public DataPoint1BitControlledValue(byte[] data) : base(WithLeadingByte(data, 1))
		{
		}

		private static byte Encode(bool control, bool value)
		{
			return (byte)((control ? 0x02 : 0x00) | (value ? 0x01 : 0x00));
		}

		/// <summary>
		/// The control bit: true when the value is sent with priority (forced).
		/// </summary>
		public bool GetBit1ControlledIsControlled()
		{
			return (Data[1] & 0x02) != 0;
		}

		/// <summary>
		/// The value bit.
		/// </summary>
		public bool GetBit1ControlledIsBool()
		{
			return (Data[1] & 0x01) != 0;
		}

		protected override object GetDotNetValue()
		{
			return (byte)(Data[1] & 0x03);
		}

		/// <summary>
		/// Reads "control;value" with two booleans, e.g. "True;False", or the two bits as a number
		/// 0 to 3.
		/// </summary>
		public override void Parse(string s)
		{
			string[] parts = s.Split(';');
			if (parts.Length == 2)
			{
				Data = CreateData(Encode(bool.Parse(parts[0].Trim()), bool.Parse(parts[1].Trim())));
				return;
			}
			byte b = byte.Parse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
			if (b > 3)
			{
				throw new FormatException("A 1-bit controlled value is 0 to 3: " + s);
			}
			Data = CreateData(b);
		}

		public override string ToStringNonLocalized()
		{
			return GetBit1ControlledIsControlled().ToString(CultureInfo.InvariantCulture) + ";" + GetBit1ControlledIsBool().ToString(CultureInfo.InvariantCulture);
		}

		public override string ToString(IFormatProvider provider)
		{
			return ToStringNonLocalized();
		}

		public override DtpDotNet ToDtpDotNet()
		{
			return new Dtp1BitControlledDotNet(GetBit1ControlledIsControlled(), GetBit1ControlledIsBool());
		}
	}
}

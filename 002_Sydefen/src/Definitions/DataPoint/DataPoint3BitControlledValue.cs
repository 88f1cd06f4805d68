using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// DPT 3.* 3-Bit Controlled (EIS 2), e.g. relative dimming: bit 3 is the direction (1 =
	/// increase / brighter), bits 0-2 the step code, where step 0 means stop. Data is {0, nibble};
	/// example: brighter with step 3 is 0x0B.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPoint3BitControlledValue : DataPointValue
	{
		public const string DataPointTypeName = "DataPoint3BitControlledValue";

		public DataPoint3BitControlledValue() : this(false, 0, true)
		{
		}

		/// <summary>
		/// control is the direction (true = increase), stepcode 0 to 7; stop sends step 0 with
		/// the direction cleared.
		/// </summary>
		public DataPoint3BitControlledValue(bool control, byte stepcode, bool stop) : base(CreateData(Encode(control, stepcode, stop)))
		{
		}

		public DataPoint3BitControlledValue(byte[] data) : base(WithLeadingByte(data, 1))
		{
		}

		private static byte Encode(bool control, byte stepcode, bool stop)
		{
			if (stepcode > 7)
			{
				throw new ArgumentOutOfRangeException("stepcode", stepcode, "The step code is 0 to 7.");
			}
			if (stop)
			{
				return 0;
			}
			return (byte)((control ? 0x08 : 0x00) | stepcode);
		}

		/// <summary>
		/// Direction and step as the four bits sent on the bus.
		/// </summary>
		public byte GetBit3ControlledValue()
		{
			return (byte)(Data[1] & 0x0F);
		}

		/// <summary>
		/// The step code 0 to 7.
		/// </summary>
		public byte Get3BitValue()
		{
			return (byte)(Data[1] & 0x07);
		}

		/// <summary>
		/// The direction bit: true for increase (brighter, up).
		/// </summary>
		public bool GetBit3ControlledIsControlled()
		{
			return (Data[1] & 0x08) != 0;
		}

		/// <summary>
		/// Step code 0, which stops a running dimming or movement.
		/// </summary>
		public bool IsStop
		{
			get { return Get3BitValue() == 0; }
		}

		protected override object GetDotNetValue()
		{
			return GetBit3ControlledValue();
		}

		/// <summary>
		/// Reads "direction;step;stop", e.g. "True;3;False", or the four bits as a number 0 to 15.
		/// </summary>
		public override void Parse(string s)
		{
			string[] parts = s.Split(';');
			if (parts.Length == 3)
			{
				Data = CreateData(Encode(bool.Parse(parts[0].Trim()), byte.Parse(parts[1].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture), bool.Parse(parts[2].Trim())));
				return;
			}
			byte b = byte.Parse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
			if (b > 15)
			{
				throw new FormatException("A 3-bit controlled value is 0 to 15: " + s);
			}
			Data = CreateData(b);
		}

		public override string ToStringNonLocalized()
		{
			return GetBit3ControlledIsControlled().ToString(CultureInfo.InvariantCulture) + ";" + Get3BitValue().ToString(CultureInfo.InvariantCulture) + ";" + IsStop.ToString(CultureInfo.InvariantCulture);
		}

		public override string ToString(IFormatProvider provider)
		{
			return ToStringNonLocalized();
		}

		public override DtpDotNet ToDtpDotNet()
		{
			return new Dtp3BitControlledDotNet(GetBit3ControlledIsControlled(), Get3BitValue());
		}
	}
}

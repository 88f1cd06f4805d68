using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// DPT 6.020 Status with Mode: bits 7 to 3 are the status flags A to E, bits 2 to 0 the mode,
	/// one bit set for mode 0 (001), mode 1 (010) or mode 2 (100). Data is {0, value}.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPointStatusWithModeValue : DataPointValue
	{
		public const string DataPointTypeName = "DataPointStatusWithModeValue";

		public DataPointStatusWithModeValue() : base(CreateData(0))
		{
		}

		public DataPointStatusWithModeValue(byte[] data) : base(WithLeadingByte(data, 1))
		{
		}

		public DataPointStatusWithModeValue(bool a, bool b, bool c, bool d, bool e, bool mode0, bool mode1, bool mode2)
			: base(CreateData((byte)((a ? 0x80 : 0) | (b ? 0x40 : 0) | (c ? 0x20 : 0) | (d ? 0x10 : 0) | (e ? 0x08 : 0)
				| (mode2 ? 0x04 : 0) | (mode1 ? 0x02 : 0) | (mode0 ? 0x01 : 0))))
		{
		}

		private bool Bit(int mask)
		{
			return (Data[1] & mask) != 0;
		}

		public bool GetStatusWithModeA() { return Bit(0x80); }
		public bool GetStatusWithModeB() { return Bit(0x40); }
		public bool GetStatusWithModeC() { return Bit(0x20); }
		public bool GetStatusWithModeD() { return Bit(0x10); }
		public bool GetStatusWithModeE() { return Bit(0x08); }
		public bool GetStatusWithModeMode0() { return Bit(0x01); }
		public bool GetStatusWithModeMode1() { return Bit(0x02); }
		public bool GetStatusWithModeMode2() { return Bit(0x04); }

		protected override object GetDotNetValue()
		{
			return Data[1];
		}

		/// <summary>
		/// Reads the whole octet as a number 0 to 255.
		/// </summary>
		public override void Parse(string s)
		{
			Data = CreateData(byte.Parse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture));
		}

		public override string ToStringNonLocalized()
		{
			return Data[1].ToString(CultureInfo.InvariantCulture);
		}

		public override string ToString(IFormatProvider provider)
		{
			return Data[1].ToString(provider);
		}

		public override DtpDotNet ToDtpDotNet()
		{
			return new DtpStatusDotNet(Data[1]);
		}
	}
}

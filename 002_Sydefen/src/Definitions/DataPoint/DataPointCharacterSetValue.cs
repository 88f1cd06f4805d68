using System;
using System.Runtime.Serialization;
using System.Text;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// DPT 4.* Character Set (EIS 13): one character in ISO 8859-1 (ASCII is the lower half).
	/// Data is {0, character}.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPointCharacterSetValue : DataPointValue
	{
		public const string DataPointTypeName = "DataPointCharacterSetValue";

		public DataPointCharacterSetValue() : base(CreateData(0))
		{
		}

		public DataPointCharacterSetValue(byte[] data) : base(WithLeadingByte(data, 1))
		{
		}

		protected override object GetDotNetValue()
		{
			return Data[1];
		}

		/// <summary>
		/// Reads one character that ISO 8859-1 holds.
		/// </summary>
		public override void Parse(string s)
		{
			if (s == null || s.Length != 1 || s[0] > 0xFF)
			{
				throw new FormatException("Not one ISO 8859-1 character: " + s);
			}
			Data = CreateData((byte)s[0]);
		}

		public override string ToStringNonLocalized()
		{
			return ((char)Data[1]).ToString();
		}

		public override string ToString(IFormatProvider provider)
		{
			return ToStringNonLocalized();
		}
	}
}

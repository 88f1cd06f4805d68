using System;
using System.Runtime.Serialization;
using System.Text;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// Text of any length beyond the 14 bytes of DPT 16, held as UTF-8 behind the leading byte.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPointStringExtendedValue : DataPointValue
	{
		public const string DataPointTypeName = "DataPointStringExtendedValue";

		public DataPointStringExtendedValue() : this(string.Empty)
		{
		}

		public DataPointStringExtendedValue(string value) : base(CreateData(Encoding.UTF8.GetBytes(value ?? string.Empty)))
		{
		}

		public string GetString()
		{
			return Encoding.UTF8.GetString(GetPayload());
		}

		protected override object GetDotNetValue()
		{
			return GetString();
		}

		public override void Parse(string s)
		{
			Data = CreateData(Encoding.UTF8.GetBytes(s ?? string.Empty));
		}

		public override string ToStringNonLocalized()
		{
			return GetString();
		}

		public override string ToString(IFormatProvider provider)
		{
			return GetString();
		}

		public override DtpDotNet ToDtpDotNet()
		{
			return new DtpStringExtendedDotNet(GetString());
		}
	}
}

using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// DPT 11.001 Date (EIS 4): day, month and year in three octets; the year octet 0-99 means
	/// 2000-2089 below 90 and 1990-1999 from 90 on. Example: 15.6.2024 is {0, 15, 6, 24}.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPointDateValue : DataPointValue
	{
		public const string DataPointTypeName = "DataPointDateValue";

		public DataPointDateValue() : this(new DateTime(2000, 1, 1))
		{
		}

		/// <summary>
		/// The date part of the value; years outside 1990 to 2089 throw ArgumentOutOfRangeException.
		/// </summary>
		public DataPointDateValue(DateTime date) : base(Encode(date))
		{
		}

		public DataPointDateValue(byte[] data) : base(WithLeadingByte(data, 3))
		{
		}

		private static byte[] Encode(DateTime date)
		{
			if (date.Year < 1990 || date.Year > 2089)
			{
				throw new ArgumentOutOfRangeException("date", date, "A date data point holds the years 1990 to 2089.");
			}
			return CreateData((byte)date.Day, (byte)date.Month, (byte)(date.Year % 100));
		}

		public DateTime GetDate()
		{
			int year = Data[3] & 0x7F;
			return new DateTime(year >= 90 ? 1900 + year : 2000 + year, Data[2] & 0x0F, Data[1] & 0x1F);
		}

		protected override object GetDotNetValue()
		{
			return GetDate();
		}

		/// <summary>
		/// Reads a date in invariant form, e.g. "2024-06-15" (the form ToStringNonLocalized writes).
		/// </summary>
		public override void Parse(string s)
		{
			Data = Encode(DateTime.Parse(s.Trim(), CultureInfo.InvariantCulture, DateTimeStyles.None));
		}

		public override string ToStringNonLocalized()
		{
			return GetDate().ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
		}

		public override string ToString(IFormatProvider provider)
		{
			return GetDate().ToString("d", provider);
		}

		public override DtpDotNet ToDtpDotNet()
		{
			return new DtpDateDotNet(GetDate());
		}
	}
}

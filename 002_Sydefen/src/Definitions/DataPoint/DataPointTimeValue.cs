using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// DPT 10.001 Time of Day (EIS 3): octet 1 holds the weekday in bits 5-7 (0 = no day, 1 =
	/// Monday ... 7 = Sunday) and the hour in bits 0-4, octet 2 the minutes, octet 3 the seconds.
	/// Example: Wednesday 14:05:30 is {0, 0x6E, 5, 30}.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPointTimeValue : DataPointValue
	{
		public const string DataPointTypeName = "DataPointTimeValue";

		public DataPointTimeValue() : this(DateTime.MinValue)
		{
		}

		/// <summary>
		/// The time of day of the given value, without a weekday.
		/// </summary>
		public DataPointTimeValue(DateTime time) : this(time, 0)
		{
		}

		/// <summary>
		/// The time of day with a weekday 0 (none) or 1 (Monday) to 7 (Sunday).
		/// </summary>
		public DataPointTimeValue(DateTime time, int day) : base(Encode(time.Hour, time.Minute, time.Second, day))
		{
		}

		public DataPointTimeValue(byte[] data) : base(WithLeadingByte(data, 3))
		{
		}

		private static byte[] Encode(int hour, int minute, int second, int day)
		{
			if (day < 0 || day > 7)
			{
				throw new ArgumentOutOfRangeException("day", day, "The weekday is 0 (none) or 1 (Monday) to 7 (Sunday).");
			}
			if (hour < 0 || hour > 23 || minute < 0 || minute > 59 || second < 0 || second > 59)
			{
				throw new ArgumentOutOfRangeException("time", hour + ":" + minute + ":" + second, "Not a time of day.");
			}
			return CreateData((byte)((day << 5) | hour), (byte)minute, (byte)second);
		}

		/// <summary>
		/// The weekday: 0 for none, 1 (Monday) to 7 (Sunday).
		/// </summary>
		public int GetDayOfWeek()
		{
			return Data[1] >> 5;
		}

		/// <summary>
		/// The time of day. Without a weekday the date part is 1.1.0001; with one it is the day of
		/// the first week of January 2001 that has this weekday (1.1.2001 was a Monday), so a format
		/// with "ddd" shows the weekday.
		/// </summary>
		public DateTime GetTime()
		{
			int day = GetDayOfWeek();
			DateTime date = day == 0 ? DateTime.MinValue : new DateTime(2001, 1, day);
			return date.Add(new TimeSpan(Data[1] & 0x1F, Data[2] & 0x3F, Data[3] & 0x3F));
		}

		protected override object GetDotNetValue()
		{
			return GetTime();
		}

		/// <summary>
		/// Reads "day:hour:minute:second" (the form ToStringNonLocalized writes),
		/// "hour:minute:second" or "hour:minute".
		/// </summary>
		public override void Parse(string s)
		{
			string[] parts = s.Trim().Split(':');
			if (parts.Length < 2 || parts.Length > 4)
			{
				throw new FormatException("Not a time of day: " + s);
			}
			int[] n = new int[4];
			int offset = parts.Length == 4 ? 0 : 1;
			for (int i = 0; i < parts.Length; i++)
			{
				n[i + offset] = int.Parse(parts[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
			}
			Data = Encode(n[1], n[2], n[3], n[0]);
		}

		public override string ToStringNonLocalized()
		{
			DateTime t = GetTime();
			return GetDayOfWeek().ToString(CultureInfo.InvariantCulture) + ":" + t.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
		}

		public override string ToString(IFormatProvider provider)
		{
			return GetTime().ToString(GetDayOfWeek() == 0 ? "HH:mm:ss" : "ddd HH:mm:ss", provider);
		}

		public override DtpDotNet ToDtpDotNet()
		{
			return new DtpTimeDotNet(GetDayOfWeek(), GetTime());
		}
	}
}

using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A DPT 10.001 Time of Day (weekday 0 = none, 1 = Monday ... 7 = Sunday) value in .NET types.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DtpTimeDotNet : DtpDotNet
	{
		public DtpTimeDotNet()
		{
		}

		public DtpTimeDotNet(int dayOfWeek, DateTime time)
		{
			DayOfWeek = dayOfWeek;
			Time = time;
		}

		[DataMember]
		public int DayOfWeek { get; set; }

		[DataMember]
		public DateTime Time { get; set; }

		protected override string Label
		{
			get { return "Time"; }
		}

		protected override DataPointValue CreateDataPointValue()
		{
			return new DataPointTimeValue(Time, DayOfWeek);
		}
	}
}

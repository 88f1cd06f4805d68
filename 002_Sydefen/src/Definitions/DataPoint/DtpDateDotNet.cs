using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A DPT 11.001 Date value in .NET types.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DtpDateDotNet : DtpDotNet
	{
		/// <summary>
		/// Starts with a value the data point type can hold.
		/// </summary>
		public DtpDateDotNet()
		{
			Date = new DateTime(2000, 1, 1);
		}

		public DtpDateDotNet(DateTime date)
		{
			Date = date;
		}

		[DataMember]
		public DateTime Date { get; set; }

		protected override string Label
		{
			get { return "Date"; }
		}

		protected override DataPointValue CreateDataPointValue()
		{
			return new DataPointDateValue(Date);
		}
	}
}

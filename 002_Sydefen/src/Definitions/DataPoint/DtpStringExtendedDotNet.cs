using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// An extended string value in .NET types.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DtpStringExtendedDotNet : DtpDotNet
	{
		public DtpStringExtendedDotNet()
		{
		}

		public DtpStringExtendedDotNet(string value)
		{
			Value = value;
		}

		[DataMember]
		public string Value { get; set; }

		protected override string Label
		{
			get { return "String Extended"; }
		}

		protected override DataPointValue CreateDataPointValue()
		{
			return new DataPointStringExtendedValue(Value);
		}
	}
}

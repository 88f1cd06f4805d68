using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A DPT 16.* 14-byte String value in .NET types.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DtpStringDotNet : DtpDotNet
	{
		public DtpStringDotNet()
		{
		}

		public DtpStringDotNet(string value)
		{
			Value = value;
		}

		[DataMember]
		public string Value { get; set; }

		protected override string Label
		{
			get { return "String"; }
		}

		protected override DataPointValue CreateDataPointValue()
		{
			return new DataPointStringValue(Value);
		}
	}
}

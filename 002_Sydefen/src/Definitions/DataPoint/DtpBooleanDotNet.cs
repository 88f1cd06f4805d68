using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A DPT 1.* Boolean value in .NET types.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DtpBooleanDotNet : DtpDotNet
	{
		public DtpBooleanDotNet()
		{
		}

		public DtpBooleanDotNet(bool value)
		{
			Value = value;
		}

		[DataMember]
		public bool Value { get; set; }

		protected override string Label
		{
			get { return "Boolean"; }
		}

		protected override DataPointValue CreateDataPointValue()
		{
			return new DataPointBooleanValue(Value);
		}
	}
}

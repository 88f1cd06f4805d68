using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A DPT 3.* 3-Bit Controlled (step code 0 = stop) value in .NET types.
	/// </summary>
	[Serializable]
	[DataContract]
	public class Dtp3BitControlledDotNet : DtpDotNet
	{
		public Dtp3BitControlledDotNet()
		{
		}

		public Dtp3BitControlledDotNet(bool increase, byte stepCode)
		{
			Increase = increase;
			StepCode = stepCode;
		}

		[DataMember]
		public bool Increase { get; set; }

		[DataMember]
		public byte StepCode { get; set; }

		protected override string Label
		{
			get { return "3-Bit Controlled"; }
		}

		protected override DataPointValue CreateDataPointValue()
		{
			return new DataPoint3BitControlledValue(Increase, StepCode, StepCode == 0);
		}
	}
}

using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A DPT 2.* 1-Bit Controlled value in .NET types.
	/// </summary>
	[Serializable]
	[DataContract]
	public class Dtp1BitControlledDotNet : DtpDotNet
	{
		public Dtp1BitControlledDotNet()
		{
		}

		public Dtp1BitControlledDotNet(bool control, bool value)
		{
			Control = control;
			Value = value;
		}

		[DataMember]
		public bool Control { get; set; }

		[DataMember]
		public bool Value { get; set; }

		protected override string Label
		{
			get { return "1-Bit Controlled"; }
		}

		protected override DataPointValue CreateDataPointValue()
		{
			return new DataPoint1BitControlledValue(Control, Value);
		}
	}
}

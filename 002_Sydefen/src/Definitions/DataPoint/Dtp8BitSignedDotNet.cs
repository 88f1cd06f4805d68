using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A DPT 6.* 8-Bit Signed value in .NET types.
	/// </summary>
	[Serializable]
	[DataContract]
	public class Dtp8BitSignedDotNet : DtpDotNet
	{
		public Dtp8BitSignedDotNet()
		{
		}

		public Dtp8BitSignedDotNet(sbyte value)
		{
			Value = value;
		}

		[DataMember]
		public sbyte Value { get; set; }

		protected override string Label
		{
			get { return "8-Bit Signed"; }
		}

		protected override DataPointValue CreateDataPointValue()
		{
			return new DataPoint8BitSignedValue(Value);
		}
	}
}

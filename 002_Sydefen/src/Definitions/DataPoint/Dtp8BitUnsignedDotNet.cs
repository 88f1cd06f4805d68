using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A DPT 5.* 8-Bit Unsigned value in .NET types.
	/// </summary>
	[Serializable]
	[DataContract]
	public class Dtp8BitUnsignedDotNet : DtpDotNet
	{
		public Dtp8BitUnsignedDotNet()
		{
		}

		public Dtp8BitUnsignedDotNet(byte value)
		{
			Value = value;
		}

		[DataMember]
		public byte Value { get; set; }

		protected override string Label
		{
			get { return "8-Bit Unsigned"; }
		}

		protected override DataPointValue CreateDataPointValue()
		{
			return new DataPoint8BitUnsignedValue(Value);
		}
	}
}

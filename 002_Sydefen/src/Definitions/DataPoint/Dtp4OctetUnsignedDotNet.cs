using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A DPT 12.* 4-Octet Unsigned value in .NET types.
	/// </summary>
	[Serializable]
	[DataContract]
	public class Dtp4OctetUnsignedDotNet : DtpDotNet
	{
		public Dtp4OctetUnsignedDotNet()
		{
		}

		public Dtp4OctetUnsignedDotNet(uint value)
		{
			Value = value;
		}

		[DataMember]
		public uint Value { get; set; }

		protected override string Label
		{
			get { return "4-Octet Unsigned"; }
		}

		protected override DataPointValue CreateDataPointValue()
		{
			return new DataPoint4OctetUnsignedValue(Value);
		}
	}
}

using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A DPT 7.* 2-Octet Unsigned value in .NET types.
	/// </summary>
	[Serializable]
	[DataContract]
	public class Dtp2OctetUnsignedDotNet : DtpDotNet
	{
		public Dtp2OctetUnsignedDotNet()
		{
		}

		public Dtp2OctetUnsignedDotNet(ushort value)
		{
			Value = value;
		}

		[DataMember]
		public ushort Value { get; set; }

		protected override string Label
		{
			get { return "2-Octet Unsigned"; }
		}

		protected override DataPointValue CreateDataPointValue()
		{
			return new DataPoint2OctetUnsignedValue(Value);
		}
	}
}

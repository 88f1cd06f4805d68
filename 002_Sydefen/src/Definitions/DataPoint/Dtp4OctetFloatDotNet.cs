using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A DPT 14.* 4-Octet Float value in .NET types.
	/// </summary>
	[Serializable]
	[DataContract]
	public class Dtp4OctetFloatDotNet : DtpDotNet
	{
		public Dtp4OctetFloatDotNet()
		{
		}

		public Dtp4OctetFloatDotNet(float value)
		{
			Value = value;
		}

		[DataMember]
		public float Value { get; set; }

		protected override string Label
		{
			get { return "4-Octet Float"; }
		}

		protected override DataPointValue CreateDataPointValue()
		{
			return new DataPoint4OctetFloatValue(Value);
		}
	}
}

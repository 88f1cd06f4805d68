using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A DPT 9.* 2-Octet Float value in .NET types.
	/// </summary>
	[Serializable]
	[DataContract]
	public class Dtp2OctetFloatDotNet : DtpDotNet
	{
		public Dtp2OctetFloatDotNet()
		{
		}

		public Dtp2OctetFloatDotNet(float value)
		{
			Value = value;
		}

		[DataMember]
		public float Value { get; set; }

		protected override string Label
		{
			get { return "2-Octet Float"; }
		}

		protected override DataPointValue CreateDataPointValue()
		{
			return new DataPoint2OctetFloatValue(Value);
		}
	}
}

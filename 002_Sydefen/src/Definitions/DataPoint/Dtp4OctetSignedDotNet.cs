using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A DPT 13.* 4-Octet Signed value in .NET types.
	/// </summary>
	[Serializable]
	[DataContract]
	public class Dtp4OctetSignedDotNet : DtpDotNet
	{
		public Dtp4OctetSignedDotNet()
		{
		}

		public Dtp4OctetSignedDotNet(int value)
		{
			Value = value;
		}

		[DataMember]
		public int Value { get; set; }

		protected override string Label
		{
			get { return "4-Octet Signed"; }
		}

		protected override DataPointValue CreateDataPointValue()
		{
			return new DataPoint4OctetSignedValue(Value);
		}
	}
}

using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A DPT 8.* 2-Octet Signed value in .NET types.
	/// </summary>
	[Serializable]
	[DataContract]
	public class Dtp2OctetSignedDotNet : DtpDotNet
	{
		public Dtp2OctetSignedDotNet()
		{
		}

		public Dtp2OctetSignedDotNet(short value)
		{
			Value = value;
		}

		[DataMember]
		public short Value { get; set; }

		protected override string Label
		{
			get { return "2-Octet Signed"; }
		}

		protected override DataPointValue CreateDataPointValue()
		{
			return new DataPoint2OctetSignedValue(Value);
		}
	}
}

using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A DPT 29.* 8-Octet Signed value in .NET types.
	/// </summary>
	[Serializable]
	[DataContract]
	public class Dtp8OctetSignedDotNet : DtpDotNet
	{
		public Dtp8OctetSignedDotNet()
		{
		}

		public Dtp8OctetSignedDotNet(long value)
		{
			Value = value;
		}

		[DataMember]
		public long Value { get; set; }

		protected override string Label
		{
			get { return "8-Octet Signed"; }
		}

		protected override DataPointValue CreateDataPointValue()
		{
			return new DataPoint8OctetSignedValue(Value);
		}
	}
}

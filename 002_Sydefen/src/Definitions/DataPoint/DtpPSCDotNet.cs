using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A prioritised scene control value (the packed octet) value in .NET types.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DtpPSCDotNet : DtpDotNet
	{
		public DtpPSCDotNet()
		{
		}

		public DtpPSCDotNet(byte value)
		{
			Value = value;
		}

		[DataMember]
		public byte Value { get; set; }

		protected override string Label
		{
			get { return "PSC Value"; }
		}

		protected override DataPointValue CreateDataPointValue()
		{
			return new DataPointPSCValue(Value);
		}
	}
}

using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A DPT 6.020 Status with Mode (the whole octet) value in .NET types.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DtpStatusDotNet : DtpDotNet
	{
		public DtpStatusDotNet()
		{
		}

		public DtpStatusDotNet(byte value)
		{
			Value = value;
		}

		[DataMember]
		public byte Value { get; set; }

		protected override string Label
		{
			get { return "Status with Mode"; }
		}

		protected override DataPointValue CreateDataPointValue()
		{
			return new DataPointStatusWithModeValue(new byte[] { 0, Value });
		}
	}
}

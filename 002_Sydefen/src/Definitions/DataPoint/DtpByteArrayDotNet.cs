using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// The bytes of a byte array value, without the leading byte, in .NET types.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DtpByteArrayDotNet : DtpDotNet
	{
		public DtpByteArrayDotNet()
		{
		}

		public DtpByteArrayDotNet(byte[] value)
		{
			Value = value;
		}

		[DataMember]
		public byte[] Value { get; set; }

		protected override string Label
		{
			get { return "Byte array"; }
		}

		protected override DataPointValue CreateDataPointValue()
		{
			DataPointByteArrayValue ret = new DataPointByteArrayValue();
			ret.SetDataPointByteArrayValue(Value ?? new byte[0]);
			return ret;
		}
	}
}

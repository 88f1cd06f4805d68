using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A bus object of six octets whose data point type is not known: the bytes as they are, Data being
	/// {0, 6 octets}. The octets alone are also accepted.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPoint6OctetGenericValue : DataPointByteArrayValue
	{
		public new const string DataPointTypeName = "DataPoint6OctetGenericValue";

		private const int OCTETS = 6;

		public DataPoint6OctetGenericValue() : base(new byte[OCTETS + 1])
		{
		}

		public DataPoint6OctetGenericValue(byte[] data) : base(WithLeadingByte(data, OCTETS))
		{
		}

		/// <summary>
		/// The octets without the leading byte.
		/// </summary>
		public byte[] GetDataPoint6PointGenericValue()
		{
			return GetDataPointByteArrayValue();
		}

		/// <summary>
		/// Sets the six octets; the leading byte is put in front.
		/// </summary>
		public void SetDataPoint6ByteGenericValue(byte[] value)
		{
			SetDataPointByteArrayValue(value);
		}
	}
}

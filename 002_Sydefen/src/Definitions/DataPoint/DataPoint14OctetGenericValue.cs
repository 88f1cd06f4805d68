using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A bus object of fourteen octets whose data point type is not known: the bytes as they are, Data being
	/// {0, 14 octets}. The octets alone are also accepted.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPoint14OctetGenericValue : DataPointByteArrayValue
	{
		public new const string DataPointTypeName = "DataPoint14OctetGenericValue";

		private const int OCTETS = 14;

		public DataPoint14OctetGenericValue() : base(new byte[OCTETS + 1])
		{
		}

		public DataPoint14OctetGenericValue(byte[] data) : base(WithLeadingByte(data, OCTETS))
		{
		}

		/// <summary>
		/// The octets without the leading byte.
		/// </summary>
		public byte[] GetDataPoint14PointGenericValue()
		{
			return GetDataPointByteArrayValue();
		}
	}
}

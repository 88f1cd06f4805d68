using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A bus object of two octets whose data point type is not known: the bytes as they are, Data being
	/// {0, 2 octets}. The octets alone are also accepted.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPoint2OctetGenericValue : DataPointByteArrayValue
	{
		public new const string DataPointTypeName = "DataPoint2OctetGenericValue";

		private const int OCTETS = 2;

		public DataPoint2OctetGenericValue() : base(new byte[OCTETS + 1])
		{
		}

		public DataPoint2OctetGenericValue(byte[] data) : base(WithLeadingByte(data, OCTETS))
		{
		}

		/// <summary>
		/// The octets without the leading byte.
		/// </summary>
		public byte[] GetDataPoint2PointGenericValue()
		{
			return GetDataPointByteArrayValue();
		}
	}
}

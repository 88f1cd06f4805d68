using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A bus object of seven octets whose data point type is not known: the bytes as they are, Data being
	/// {0, 7 octets}. The octets alone are also accepted.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPoint7OctetGenericValue : DataPointByteArrayValue
	{
		public new const string DataPointTypeName = "DataPoint7OctetGenericValue";

		private const int OCTETS = 7;

		public DataPoint7OctetGenericValue() : base(new byte[OCTETS + 1])
		{
		}

		public DataPoint7OctetGenericValue(byte[] data) : base(WithLeadingByte(data, OCTETS))
		{
		}

		/// <summary>
		/// The octets without the leading byte.
		/// </summary>
		public byte[] GetDataPoint7PointGenericValue()
		{
			return GetDataPointByteArrayValue();
		}
	}
}

using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A bus object of one octet whose data point type is not known: the bytes as they are, Data being
	/// {0, 1 octets}. The octets alone are also accepted.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPoint1OctetGenericValue : DataPointByteArrayValue
	{
		public new const string DataPointTypeName = "DataPoint1OctetGenericValue";

		private const int OCTETS = 1;

		public DataPoint1OctetGenericValue() : base(new byte[OCTETS + 1])
		{
		}

		public DataPoint1OctetGenericValue(byte[] data) : base(WithLeadingByte(data, OCTETS))
		{
		}

		/// <summary>
		/// The octets without the leading byte.
		/// </summary>
		public byte[] GetDataPoint1PointGenericValue()
		{
			return GetDataPointByteArrayValue();
		}
	}
}

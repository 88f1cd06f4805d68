using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A bus object of eight octets whose data point type is not known: the bytes as they are, Data being
	/// {0, 8 octets}. The octets alone are also accepted.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPoint8OctetGenericValue : DataPointByteArrayValue
	{
		public new const string DataPointTypeName = "DataPoint8OctetGenericValue";

		private const int OCTETS = 8;

		public DataPoint8OctetGenericValue() : base(new byte[OCTETS + 1])
		{
		}

		public DataPoint8OctetGenericValue(byte[] data) : base(WithLeadingByte(data, OCTETS))
		{
		}

		/// <summary>
		/// The octets without the leading byte.
		/// </summary>
		public byte[] GetDataPoint8PointGenericValue()
		{
			return GetDataPointByteArrayValue();
		}
	}
}

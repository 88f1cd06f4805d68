using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A bus object of thirteen octets whose data point type is not known: the bytes as they are, Data being
	/// {0, 13 octets}. The octets alone are also accepted.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPoint13OctetGenericValue : DataPointByteArrayValue
	{
		public new const string DataPointTypeName = "DataPoint13OctetGenericValue";

		private const int OCTETS = 13;

		public DataPoint13OctetGenericValue() : base(new byte[OCTETS + 1])
		{
		}

		public DataPoint13OctetGenericValue(byte[] data) : base(WithLeadingByte(data, OCTETS))
		{
		}

		/// <summary>
		/// The octets without the leading byte.
		/// </summary>
		public byte[] GetDataPoint13PointGenericValue()
		{
			return GetDataPointByteArrayValue();
		}
	}
}

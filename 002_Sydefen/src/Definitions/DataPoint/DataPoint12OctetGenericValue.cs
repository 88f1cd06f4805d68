using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A bus object of twelve octets whose data point type is not known: the bytes as they are, Data being
	/// {0, 12 octets}. The octets alone are also accepted.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPoint12OctetGenericValue : DataPointByteArrayValue
	{
		public new const string DataPointTypeName = "DataPoint12OctetGenericValue";

		private const int OCTETS = 12;

		public DataPoint12OctetGenericValue() : base(new byte[OCTETS + 1])
		{
		}

		public DataPoint12OctetGenericValue(byte[] data) : base(WithLeadingByte(data, OCTETS))
		{
		}

		/// <summary>
		/// The octets without the leading byte.
		/// </summary>
		public byte[] GetDataPoint12PointGenericValue()
		{
			return GetDataPointByteArrayValue();
		}
	}
}

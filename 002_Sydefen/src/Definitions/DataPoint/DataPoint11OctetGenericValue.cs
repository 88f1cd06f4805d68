using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A bus object of eleven octets whose data point type is not known: the bytes as they are, Data being
	/// {0, 11 octets}. The octets alone are also accepted.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPoint11OctetGenericValue : DataPointByteArrayValue
	{
		public new const string DataPointTypeName = "DataPoint11OctetGenericValue";

		private const int OCTETS = 11;

		public DataPoint11OctetGenericValue() : base(new byte[OCTETS + 1])
		{
		}

		public DataPoint11OctetGenericValue(byte[] data) : base(WithLeadingByte(data, OCTETS))
		{
		}

		/// <summary>
		/// The octets without the leading byte.
		/// </summary>
		public byte[] GetDataPoint11PointGenericValue()
		{
			return GetDataPointByteArrayValue();
		}
	}
}

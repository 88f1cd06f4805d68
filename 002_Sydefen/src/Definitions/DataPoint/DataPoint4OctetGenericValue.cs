using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A bus object of four octets whose data point type is not known: the bytes as they are, Data being
	/// {0, 4 octets}. The octets alone are also accepted.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPoint4OctetGenericValue : DataPointByteArrayValue
	{
		public new const string DataPointTypeName = "DataPoint4OctetGenericValue";

		private const int OCTETS = 4;

		public DataPoint4OctetGenericValue() : base(new byte[OCTETS + 1])
		{
		}

		public DataPoint4OctetGenericValue(byte[] data) : base(WithLeadingByte(data, OCTETS))
		{
		}

		/// <summary>
		/// The octets without the leading byte.
		/// </summary>
		public byte[] GetDataPoint4PointGenericValue()
		{
			return GetDataPointByteArrayValue();
		}
	}
}

using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A bus object of ten octets whose data point type is not known: the bytes as they are, Data being
	/// {0, 10 octets}. The octets alone are also accepted.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPoint10OctetGenericValue : DataPointByteArrayValue
	{
		public new const string DataPointTypeName = "DataPoint10OctetGenericValue";

		private const int OCTETS = 10;

		public DataPoint10OctetGenericValue() : base(new byte[OCTETS + 1])
		{
		}

		public DataPoint10OctetGenericValue(byte[] data) : base(WithLeadingByte(data, OCTETS))
		{
		}

		/// <summary>
		/// The octets without the leading byte.
		/// </summary>
		public byte[] GetDataPoint10PointGenericValue()
		{
			return GetDataPointByteArrayValue();
		}
	}
}

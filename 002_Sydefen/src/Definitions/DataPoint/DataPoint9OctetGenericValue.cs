using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A bus object of nine octets whose data point type is not known: the bytes as they are, Data being
	/// {0, 9 octets}. The octets alone are also accepted.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPoint9OctetGenericValue : DataPointByteArrayValue
	{
		public new const string DataPointTypeName = "DataPoint9OctetGenericValue";

		private const int OCTETS = 9;

		public DataPoint9OctetGenericValue() : base(new byte[OCTETS + 1])
		{
		}

		public DataPoint9OctetGenericValue(byte[] data) : base(WithLeadingByte(data, OCTETS))
		{
		}

		/// <summary>
		/// The octets without the leading byte.
		/// </summary>
		public byte[] GetDataPoint9PointGenericValue()
		{
			return GetDataPointByteArrayValue();
		}
	}
}

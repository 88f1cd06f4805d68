using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A bus object of five octets whose data point type is not known: the bytes as they are, Data being
	/// {0, 5 octets}. The octets alone are also accepted.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPoint5OctetGenericValue : DataPointByteArrayValue
	{
		public new const string DataPointTypeName = "DataPoint5OctetGenericValue";

		private const int OCTETS = 5;

		public DataPoint5OctetGenericValue() : base(new byte[OCTETS + 1])
		{
		}

		public DataPoint5OctetGenericValue(byte[] data) : base(WithLeadingByte(data, OCTETS))
		{
		}

		/// <summary>
		/// The octets without the leading byte.
		/// </summary>
		public byte[] GetDataPoint5PointGenericValue()
		{
			return GetDataPointByteArrayValue();
		}
	}
}

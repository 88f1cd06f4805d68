using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A bus object of three octets whose data point type is not known: the bytes as they are, Data being
	/// {0, 3 octets}. The octets alone are also accepted.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPoint3OctetGenericValue : DataPointByteArrayValue
	{
		public new const string DataPointTypeName = "DataPoint3OctetGenericValue";

		private const int OCTETS = 3;

		public DataPoint3OctetGenericValue() : base(new byte[OCTETS + 1])
		{
		}

		public DataPoint3OctetGenericValue(byte[] data) : base(WithLeadingByte(data, OCTETS))
		{
		}

		/// <summary>
		/// The octets without the leading byte.
		/// </summary>
		public byte[] GetDataPoint3OctetGenericValue()
		{
			return GetDataPointByteArrayValue();
		}
	}
}

using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// DPT 232.600 RGB colour: red, green and blue, one octet each. Data is {0, R, G, B}; the three
	/// colour bytes alone are also accepted.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPoint3OctetRGBValue : DataPointValue
	{
		public const string DataPointTypeName = "DataPoint3OctetRGBValue";

		public DataPoint3OctetRGBValue() : base(CreateData(0, 0, 0))
		{
		}

		public DataPoint3OctetRGBValue(byte[] data) : base(WithLeadingByte(data, 3))
		{
		}

		/// <summary>
		/// Red, green and blue.
		/// </summary>
		public byte[] GetDataPoint3OctetRGBValue()
		{
			return GetPayload();
		}
	}
}

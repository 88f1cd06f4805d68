using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// Raw bytes of any length behind the leading byte. Data is {0, bytes...}; the Get/Set methods
	/// and the text form ("0A FF 01") deal with the bytes without the leading byte.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPointByteArrayValue : DataPointValue
	{
		public const string DataPointTypeName = "DataPointByteArrayValue";

		public DataPointByteArrayValue()
		{
		}

		/// <summary>
		/// Takes the bytes as Data, the leading byte included.
		/// </summary>
		public DataPointByteArrayValue(byte[] data) : base(data)
		{
		}

		/// <summary>
		/// The bytes without the leading byte.
		/// </summary>
		public byte[] GetDataPointByteArrayValue()
		{
			return GetPayload();
		}

		/// <summary>
		/// Sets the bytes; the leading byte is put in front.
		/// </summary>
		public void SetDataPointByteArrayValue(byte[] value)
		{
			Data = CreateData(value);
		}

		/// <summary>
		/// The bytes as hex, e.g. "0A FF 01"; Parse reads this form.
		/// </summary>
		public string GetString()
		{
			return ToHexString(GetPayload());
		}
	}
}

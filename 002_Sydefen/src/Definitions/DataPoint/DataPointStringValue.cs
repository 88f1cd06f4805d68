using System;
using System.Runtime.Serialization;
using System.Text;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// DPT 16.* 14-byte String: up to 14 characters in ISO 8859-1, filled up with 0 bytes. Data is
	/// {0, 14 character bytes}; longer text is cut after 14 characters.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPointStringValue : DataPointValue
	{
		public const string DataPointTypeName = "DataPointStringValue";

		private const int MAX_LENGTH = 14;

		public DataPointStringValue() : this(string.Empty)
		{
		}

		public DataPointStringValue(string value) : base(Encode(value))
		{
		}

		/// <summary>
		/// Takes bus bytes; the characters end at the first 0 byte or at the end of the data.
		/// </summary>
		public DataPointStringValue(byte[] data) : base(data)
		{
		}

		private static Encoding Latin1
		{
			get { return Encoding.GetEncoding(28591); }
		}

		private static byte[] Encode(string value)
		{
			string s = value ?? string.Empty;
			if (s.Length > MAX_LENGTH)
			{
				s = s.Substring(0, MAX_LENGTH);
			}
			byte[] payload = new byte[MAX_LENGTH];
			Latin1.GetBytes(s, 0, s.Length, payload, 0);
			return CreateData(payload);
		}

		public string GetString()
		{
			byte[] payload = GetPayload();
			int length = Array.IndexOf(payload, (byte)0);
			return Latin1.GetString(payload, 0, length < 0 ? payload.Length : length);
		}

		protected override object GetDotNetValue()
		{
			return GetString();
		}

		public override void Parse(string s)
		{
			Data = Encode(s);
		}

		public override string ToStringNonLocalized()
		{
			return GetString();
		}

		public override string ToString(IFormatProvider provider)
		{
			return GetString();
		}

		public override DtpDotNet ToDtpDotNet()
		{
			return new DtpStringDotNet(GetString());
		}
	}
}

using System;
using System.Runtime.Serialization;
using System.Text;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// DPT 15.000 Access Data: six decimal digits as BCD nibbles (first digit in the high nibble of
	/// octet 1), then the flags E (detection error), P (permission), D (read direction) and C
	/// (encryption) in bits 7-4 of octet 4 and an index in its bits 3-0. Example: "123456" with
	/// permission is {0, 0x12, 0x34, 0x56, 0x40}.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPointAccessValue : DataPointValue
	{
		public const string DataPointTypeName = "DataPointAccessValue";

		public DataPointAccessValue() : base(CreateData(0, 0, 0, 0))
		{
		}

		public DataPointAccessValue(byte[] data) : base(WithLeadingByte(data, 4))
		{
		}

		/// <summary>
		/// code holds up to six digits; shorter codes are filled with leading zeros. Any other
		/// character throws FormatException.
		/// </summary>
		public DataPointAccessValue(string code, bool detectionError, bool permission, bool readDirection, bool encrypted)
			: base(Encode(code, detectionError, permission, readDirection, encrypted))
		{
		}

		private static byte[] Encode(string code, bool detectionError, bool permission, bool readDirection, bool encrypted)
		{
			if (code == null || code.Length > 6)
			{
				throw new FormatException("An access code has up to six digits: " + code);
			}
			string digits = code.PadLeft(6, '0');
			byte[] payload = new byte[4];
			for (int i = 0; i < 6; i++)
			{
				if (digits[i] < '0' || digits[i] > '9')
				{
					throw new FormatException("An access code has only digits: " + code);
				}
				payload[i / 2] |= (byte)((digits[i] - '0') << (i % 2 == 0 ? 4 : 0));
			}
			payload[3] = (byte)((detectionError ? 0x80 : 0) | (permission ? 0x40 : 0) | (readDirection ? 0x20 : 0) | (encrypted ? 0x10 : 0));
			return CreateData(payload);
		}

		/// <summary>
		/// The six digits of the code, e.g. "123456".
		/// </summary>
		public string GetAccessString()
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < 6; i++)
			{
				byte b = Data[1 + i / 2];
				sb.Append((char)('0' + ((i % 2 == 0 ? b >> 4 : b) & 0x0F)));
			}
			return sb.ToString();
		}

		public bool GetAccessDetectionError() { return (Data[4] & 0x80) != 0; }
		public bool GetAccessPermission() { return (Data[4] & 0x40) != 0; }
		public bool GetAccessReadDirection() { return (Data[4] & 0x20) != 0; }
		public bool GetAccessEncrypted() { return (Data[4] & 0x10) != 0; }

		public override string ToString(IFormatProvider provider)
		{
			return GetAccessString();
		}

		public override DtpDotNet ToDtpDotNet()
		{
			return new DtpAccessDotNet(GetAccessString(), GetAccessDetectionError(), GetAccessPermission(), GetAccessReadDirection(), GetAccessEncrypted());
		}
	}
}

using System;

namespace Sydefen.CYTEZA
{
	/// <summary>
	/// The multi-octet readings of the CYTEZA component's value requests. The octets follow the
	/// leading byte, most significant first, as the bus and the data point values carry them.
	/// </summary>
	public partial class EISData
	{
		/// <summary>
		/// Two octets: the KNX 2-octet float (sign, 4 bit exponent, 11 bit mantissa, 0.01 * M *
		/// 2^E); four octets: an IEEE 754 single.
		/// </summary>
		public float AsFloat()
		{
			if (bytes.Length == 3)
			{
				int raw = (bytes[1] << 8) | bytes[2];
				int exponent = (raw >> 11) & 0x0F;
				int mantissa = raw & 0x07FF;
				if ((raw & 0x8000) != 0)
				{
					mantissa -= 2048;
				}
				return (float)(0.01 * mantissa * (1 << exponent));
			}
			byte[] single = new byte[] { bytes[4], bytes[3], bytes[2], bytes[1] };
			return BitConverter.ToSingle(single, 0);
		}

		public UInt16 AsUInt16()
		{
			return (UInt16)((bytes[1] << 8) | bytes[2]);
		}

		public UInt32 AsUInt32()
		{
			return (UInt32)Octets(4);
		}

		public Int64 AsInt64()
		{
			return (Int64)Octets(8);
		}

		/// <summary>
		/// The time of day SetTime writes (hour without the week day bits, minute, second).
		/// </summary>
		public DateTime AsTime()
		{
			return DateTime.MinValue.AddHours(bytes[1] & 0x1F).AddMinutes(bytes[2] & 0x3F).AddSeconds(bytes[3] & 0x3F);
		}

		private UInt64 Octets(int count)
		{
			UInt64 value = 0;
			for (int i = 1; i <= count; i++)
			{
				value = (value << 8) | bytes[i];
			}
			return value;
		}
	}
}

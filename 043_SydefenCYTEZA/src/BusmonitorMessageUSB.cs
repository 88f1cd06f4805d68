/*
 * Decodes one USB bus monitor frame into the BusmonitorMessage fields, with source at byte 13,
 * destination at 15, and address type and data length in byte 17.
 */
using System;
using Sydefen.Definitions;

namespace Sydefen.CYTEZA
{
	/// <summary>
	/// Message of the serial bus monitor (nack, data)
	/// </summary>
	/// 
	[Serializable]
	public class BusmonitorMessageUSB : BusmonitorMessage
	{
		public BusmonitorMessageUSB(byte[] bytes)
			: base(bytes)
		{
		}

		public BusmonitorMessageUSB(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{

		}

		public override void parseMessage(byte[] bytes)
		{
			if (bytes.Length < 15)
			{
				throw (new System.Exception("Packed length too short"));
			}
			originalMessage = bytes;

			// src
			source[0] = bytes[13];
			source[1] = bytes[14];

			// dest
			destination[0] = bytes[15];
			destination[1] = bytes[16];

			// dest addr type
			destAddrType = ((bytes[17] & 0x80) != 0) ? FT12.DestAddrType.GROUP : FT12.DestAddrType.INDIVIDUAL;

			// APCI
			apci = ((bytes[18] & 0x03) << 2) | ((bytes[19] & 0xc0) >> 6);

			// daten
			int length = bytes[17] & 0x0f;
			byte b = (byte)(bytes[19] & 0x3f);
			dataBytes.Add(b);
			// Byte 17's low four bits count the data including the six bits from byte 19, so
			// length-1 further bytes follow: length 3 copies bytes 20 and 21.
			for (int i = 20; i < 20 + (length - 1); ++i)
			{
				b = (byte)bytes[i];
				dataBytes.Add(b);
			}

		} // parseMessage
	} // BusmonitorMessageUSB
} // namespace Sydefen.CYTEZA

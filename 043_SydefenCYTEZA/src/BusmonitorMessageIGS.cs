/*
 * Decodes one IGS bus monitor frame into the shared BusmonitorMessage fields, reading source,
 * destination, address type, APCI and data at fixed offsets starting at byte 8.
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
	public class BusmonitorMessageIGS : BusmonitorMessage
	{
		public BusmonitorMessageIGS(byte[] bytes)
			: base(bytes)
		{
		}

		public BusmonitorMessageIGS(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{

		}

		public override void parseMessage(byte[] bytes)
		{
			// Frames under 15 bytes throw here; the base constructor swallows this, so
			// originalMessage stays null.
			if (bytes.Length < 15)
			{
				throw (new System.Exception("Packed length too short"));
			}
			originalMessage = bytes;

			// src
			source[0] = bytes[8];
			source[1] = bytes[9];

			// dest
			destination[0] = bytes[10];
			destination[1] = bytes[11];

			// dest addr type
			destAddrType = ((bytes[12] & 0x80) != 0) ? FT12.DestAddrType.GROUP : FT12.DestAddrType.INDIVIDUAL;

			// APCI
			apci = ((bytes[13] & 0x03) << 2) | ((bytes[14] & 0xc0) >> 6);

			// daten
			byte b = (byte)(bytes[14] & 0x3f);
			// Data starts with the low six bits of byte 14, then takes every byte from 15 to the
			// end.
			dataBytes.Add(b);
			for (int i = 15; i < bytes.Length; ++i)
			{
				b = (byte)bytes[i];
				dataBytes.Add(b);
			}

		} // parseMessage
	} // BusmonitorMessageIGS
} // namespace Sydefen.CYTEZA

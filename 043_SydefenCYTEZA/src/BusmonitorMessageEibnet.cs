using System;
using Sydefen.Definitions;
using Sydefen.CYTEZA.FT12;

namespace Sydefen.CYTEZA
{
	/// <summary>
	/// Message of the serial bus monitor (nack, data)
	/// </summary>
	/// 
	[Serializable]
	public class BusmonitorMessageEibnet : BusmonitorMessage
	{
		public BusmonitorMessageEibnet(byte[] bytes) 
			: base(bytes)
		{

		}

		public BusmonitorMessageEibnet(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{

		}

		/// <summary>
		/// Builds a group telegram. For example, values {0x01} gives 10 bytes, a length byte of 9,
		/// byte 7 = 209, and byte 9 = 0x01 for a request or 0x81 for a reply. values needs at least
		/// one element.
		/// </summary>
		public BusmonitorMessageEibnet(bool isRequest, byte[] senderAddr, byte[] groupAddr, byte[] values)
		{
			int messageLength = 9 + values.Length, i;
			byte[] message = new byte[messageLength];

			// message length
			message[0] = (byte)(messageLength - 1);
			// cEMI
			message[1] = 0x11;
			// write request or reply
			message[2] = (byte)(isRequest ? 0xb0 : 0xbc);
			// sender
			message[3] = senderAddr[0];
			message[4] = senderAddr[1];

			// receiver group addr
			message[5] = groupAddr[0];
			message[6] = groupAddr[1];

			// length of data field (without tcpi and apci)
			message[7] = (byte)(208 + values.Length);

			message[8] = 0x00;

			// add request or reply
			byte netPacked = (byte)(isRequest ? 0x00 : 0x80);
			// The first value shares byte 9 with the APCI bits, so it must fit in the low six
			// bits.
			message[9] = (byte)(netPacked | values[0]);

			// copy rest of the message
			for (i = 1; i < values.Length; i++)
			{
				message[9 + i] = values[i];
			}
			// Parse errors are only traced, so the object keeps whatever fields were set before
			// the failure.
			try
			{
				parseMessage(message);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Layout: source 3-4, destination 5-6, flags 7, APCI 8-9; every byte from 10 on is data.
		/// </summary>
		public override void parseMessage(byte[] bytes)
		{
			if (bytes.Length < 10)
			{
				throw (new System.Exception("Packet length too short"));
			}
			originalMessage = bytes;

			// src
			source[0] = bytes[3];
			source[1] = bytes[4];

			// dest
			destination[0] = bytes[5];
			destination[1] = bytes[6];

			// dest addr type
			destAddrType = ((bytes[7] & 0x80) != 0) ? FT12.DestAddrType.GROUP : FT12.DestAddrType.INDIVIDUAL;

			// APCI
			apci = ((bytes[8] & 0x03) << 2) | ((bytes[9] & 0xc0) >> 6);

			// Data
			byte b = (byte)(bytes[9] & 0x3f);
			dataBytes.Add(b);
			for (int i = 10; i < bytes.Length; ++i)
			{
				b = (byte)bytes[i];
				dataBytes.Add(b);
			}

		} // parseMessage
	} // BusmonitorMessageEibnet
} // namespace Sydefen.CYTEZA

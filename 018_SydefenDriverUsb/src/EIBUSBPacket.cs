/*
 * Builds a fixed 64-byte report: a six-byte introductory block, a header naming the protocol and
 * EMI id, then the body from offset 11. Unused bytes stay zero.
 */
using System;

namespace Sydefen.Driver.Usb
{
	public class EIBUSBPacket
	{
		protected Byte[] _Bytes = null;

		public EIBUSBPacket( System.Byte protocolId, System.Byte emiId, System.Byte[] body )
		{
			// Introductionary Block 
			_Bytes = new Byte[64];
			_Bytes[0] = 0x01;
			_Bytes[1] = 0x13;
			// A 5-byte body gives 13 here and 5 at byte 6. A body longer than 53 bytes does not
			// fit in the array.
			_Bytes[2] = (byte)(body.Length+8);
			_Bytes[3] = 0x00;
			_Bytes[4] = 0x08;
			_Bytes[5] = 0x00;

			// Packet Header
			_Bytes[6] = (byte)body.Length;
			_Bytes[7] = protocolId;
			_Bytes[8] = emiId;
			_Bytes[9] = 0x00;
			_Bytes[10] = 0x00;
			
			// Body 
			for (int i=0;i<body.Length;i++)
			{
				_Bytes[11+i] = body[i];
			}

		}

		public Byte[] Bytes
		{ 
			get 
			{ 
				return _Bytes;
			} 
		}

	}
}

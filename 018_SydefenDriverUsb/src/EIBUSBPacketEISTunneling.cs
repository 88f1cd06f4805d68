/*
 * Defines tunneling packets with protocol 0x01 and EMI id 0x01, plus three subclasses that fix a
 * four-byte body prefix and append the caller's byte as the fifth body byte.
 */
using System;

namespace Sydefen.Driver.Usb
{
	public class EIBUSBPacketEISTunneling : EIBUSBPacket
	{
		public EIBUSBPacketEISTunneling( System.Byte[] body ) : base( 0x01, 0x01, body )
		{
		}
	}

	public class EIBUSBPacketSetSystemState : EIBUSBPacketEISTunneling
	{
		/// <summary>
		/// With this five-byte body, report byte 2 becomes 13 and byte 6 becomes 5.
		/// </summary>
		public EIBUSBPacketSetSystemState( System.Byte newSystemState ) : base( new System.Byte[] { 0x46, 0x01, 0x00, 0x60, newSystemState }	)
		{
		}
	}

	public class EIBUSBPacketSetPEIType : EIBUSBPacketEISTunneling
	{
		public EIBUSBPacketSetPEIType( System.Byte newPEIType ) : base( new System.Byte[] { 0x46, 0x01, 0x01, 0x09, newPEIType }	)
		{
		}
	}

	public class EIBUSBPacketSetUSREEPROM16 : EIBUSBPacketEISTunneling
	{
		public EIBUSBPacketSetUSREEPROM16( System.Byte newValue ) : base( new System.Byte[] { 0x46, 0x01, 0x01, 0x16, newValue }	)
		{
		}
	}
}

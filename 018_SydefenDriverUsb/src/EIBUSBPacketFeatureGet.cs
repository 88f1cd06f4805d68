using System;

namespace Sydefen.Driver.Usb
{
	/// <summary>
	/// Protocol 0x0f, service 0x01; the reply comes back with service 0x02.
	/// </summary>
	public class EIBUSBPacketFeatureGet : EIBUSBPacket
	{
		// Packet to read the EMI
		public EIBUSBPacketFeatureGet( System.Byte featureType ) : base( 0x0f, 0x01, new System.Byte[]{featureType} )
		{
		}
	}
}

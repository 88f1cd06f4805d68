/*
 * Builds protocol 0x0f, EMI id 0x03 packets whose two-byte body holds the feature type followed by
 * its value.
 */
using System;

namespace Sydefen.Driver.Usb
{
	public class EIBUSBPacketFeatureSet : EIBUSBPacket
	{
		public EIBUSBPacketFeatureSet(System.Byte featureType, System.Byte featureValue ) : base( 0x0f, 0x03, new System.Byte[]{featureType,featureValue} )
		{
		}
	}
}

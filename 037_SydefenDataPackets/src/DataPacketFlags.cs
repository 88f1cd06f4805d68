/*
 * Defines bit masks for a packet flags byte, plus static tests that each check one bit. Each test
 * ANDs its mask with the byte and compares the result to the mask, so other bits never change the
 * answer. Received bits and value bits are separate: Flags 0x02 gives IsVisible true but
 * WasVisibilityReceived false, while 0x03 gives both true.
 */
using System;

namespace Sydefen.DataPackets
{
	public class DataPacketFlags
	{
        public const byte VISIBILITY_RECEIVED_FLAG = (byte)0x01;        // Bit0 = 1 - Visibility received Flag 
        public const byte VISIBILITY_FLAG = (byte)0x02;                 // Bit1 = 1 - Visibility Flag
        public const byte LOCKEDBYSP_FLAG = (byte)0x04;                 // Bit2 = 1 - gesperrt durch GUI Flag
        /// <summary>
        /// Bit3 = 1 - locked state received; it pairs with LOCKEDBYSP_FLAG as bit0 pairs with bit1.
        /// </summary>
        public const byte LOCKEDBYSP_RECEIVED_FLAG = (byte)0x08;

        public static bool WasVisibilityReceived(byte Flags)
        {
            return (DataPacketFlags.VISIBILITY_RECEIVED_FLAG&Flags) == DataPacketFlags.VISIBILITY_RECEIVED_FLAG;
        }

        public static bool IsVisible(byte Flags)
        {
            return (DataPacketFlags.VISIBILITY_FLAG&Flags) == DataPacketFlags.VISIBILITY_FLAG;
        }

        public static bool IsLocked(byte Flags)
        {
            return (DataPacketFlags.LOCKEDBYSP_FLAG&Flags) == DataPacketFlags.LOCKEDBYSP_FLAG;
        }

        public static bool WasLockedRecieved(byte Flags)
        {
            return (DataPacketFlags.LOCKEDBYSP_RECEIVED_FLAG&Flags) == DataPacketFlags.LOCKEDBYSP_RECEIVED_FLAG;
        }
	}
}

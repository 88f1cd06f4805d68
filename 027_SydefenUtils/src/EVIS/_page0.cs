/*
 * Holds a device status as eight boolean flags named after bits 7 to 0, a raw StatusInfo byte, and
 * card, user, button and PIN data. It also defines two event argument types that pair a one-byte
 * address with either a debug message or a Status. Status.Equals compares only the flags and
 * StatusInfo, so two instances that differ only in card, user, button or PIN data count as equal.
 */
using System;
using System.IO.Ports;

namespace Sydefen.Utils.EVIS
{
    public class Status
    {
        public bool Bit7_TimeAccessDataAvailable=false;
        public bool Bit6_DataCarrierMoveOk = false;
        public bool Bit5_SpecificApplicationAvailable = false;
        public bool Bit4_DataCarrierStuck = false;
        public bool Bit3_DataCarrierAvalable = false;
        public bool Bit2_ButtonPressed = false;
        public bool Bit1_CashDataAvailable = false;
        public bool Bit0_EvisPassive = false;
        /// <summary>
        /// Raw status byte kept alongside the flags; Equals compares it too, so identical flags
        /// with a different StatusInfo still make two Status objects unequal.
        /// </summary>
        public byte StatusInfo = 0x00;

        public string UniqueCardId = "";
        /// <summary>
        /// Starts at -1, and the other fields start as empty strings or an empty array, so a fresh
        /// Status has no null reference in these fields.
        /// </summary>
        public int UserId = -1;
        public byte[] ButtonsPressed = new byte[0];
        public string Pin = "";

        /// <summary>
        /// This is an overload, not an override of Object.Equals, so collections and == keep
        /// reference equality. It returns false at the first differing field. The argument must not
        /// be null, or the first field access throws NullReferenceException.
        /// </summary>
        public bool Equals(Status status)
        {
            if (this.Bit7_TimeAccessDataAvailable != status.Bit7_TimeAccessDataAvailable)
            {
                return false;
            }
            if (this.Bit6_DataCarrierMoveOk != status.Bit6_DataCarrierMoveOk)
            {
                return false;
            }
            if (this.Bit5_SpecificApplicationAvailable != status.Bit5_SpecificApplicationAvailable)
            {
                return false;
            }
            if (this.Bit4_DataCarrierStuck != status.Bit4_DataCarrierStuck)
            {
                return false;
            }
            if (this.Bit3_DataCarrierAvalable != status.Bit3_DataCarrierAvalable)
            {
                return false;
            }
            if (this.Bit2_ButtonPressed != status.Bit2_ButtonPressed)
            {
                return false;
            }
            if (this.Bit1_CashDataAvailable != status.Bit1_CashDataAvailable)
            {
                return false;
            }
            if (this.Bit0_EvisPassive != status.Bit0_EvisPassive)
            {
                return false;
            }
            if (this.StatusInfo != status.StatusInfo)
            {
                return false;
            }
            return true;
        }
    }

    public class DebugEventArgs : EventArgs
    {
        public byte Address = 0;
        public string Message;
    }

    public class StateEventArgs : EventArgs
    {
        public byte Address = 0;
        /// <summary>
        /// Stays null until the sender assigns a Status.
        /// </summary>
        public Status Status = null;
    }
}

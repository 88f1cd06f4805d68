using FEDM.Core;
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.Feig
{
    public class Notification
    {
        /// <summary>
        /// Which fields are filled depends on the notification source, as each field comment notes.
        /// The rest keep their defaults.
        /// </summary>
        public byte type;
        public string serialNumber;
        public string dataBlock;
        public string date;
        public string time;
        public byte antennaNr;          // antenna input 1-12 by anticoll. read mode
        /// <summary>
        /// Keyed by byte. May be null when no RSSI data came with the read.
        /// </summary>
        public Dictionary<byte, IBrmTableGroup.BrmTableItem.RssiItem> dicRSSI;
        /// <summary>
        /// Numbering is 1-based, so input 1 corresponds to bit 0 of state.
        /// </summary>
        public byte input;              // input (starting off with 1) by gpio command, 1 - 4
        /// <summary>
        /// For example, state 0x05 means inputs 1 and 3 are set.
        /// </summary>
        public byte state;              // state bitmask (bit 0 = input 1) by gpio command
        
        public string ip;               // ip address by system information command
        public uint port;				// IP port by system information command
        public string mac;				// MAC address by system information command

    }

}

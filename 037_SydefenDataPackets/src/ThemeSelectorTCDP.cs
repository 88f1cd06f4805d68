/*
 * Data packet carrying a theme index as a nullable byte, so it holds a value from 0 to 255 or no
 * index at all.
 */
using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    [Serializable]
    [DataContract]
    public class ThemeSelectorTCDP : SydefenDataPacket
    {


        public ThemeSelectorTCDP()
        {
        }

        public ThemeSelectorTCDP(PPCID eisid) : base(eisid)
        {
        }

        [DataMember]
        public byte? ThemeIndex { get; set; }
    }
}

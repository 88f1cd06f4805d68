using System;

namespace Sydefen.Definitions.Profibus
{
    /// <summary>
    /// The IBH Link gateway the component connects to (address and port) and the station behind
    /// it (MPI address, rack and slot).
    /// </summary>
    [Serializable]
    public class DriverAndDeviceConfig : ICloneable
    {
        public Interface Interface { get; set; } = Interface.ETHERNET;
        public string IbhLinkIp { get; set; } = "192.168.1.100";
        /// <summary>The gateway's S7 port (ISO on TCP, RFC 1006).</summary>
        public ushort IbhLinkPort { get; set; } = 102;
        public byte IbhRack { get; set; }
        public byte IbhSlot { get; set; } = 2;
        public byte IbhMpi { get; set; } = 2;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}

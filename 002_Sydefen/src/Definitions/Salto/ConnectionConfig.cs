using System;

namespace Sydefen.Definitions.Salto
{
    /// <summary>
    /// Connection of the Salto component: the SHIP server of the Salto host it sends commands to,
    /// the local ports it receives SHIP requests and the event stream on (all local addresses when
    /// LocalIp is empty), the event polling interval (0 = no polling) and the timeout of a command
    /// in milliseconds.
    /// </summary>
    [Serializable]
    public class ConnectionConfig : ICloneable
    {
        public string ShipServerIp { get; set; } = "";

        public ushort ShipServerPort { get; set; } = 8100;

        public string LocalIp { get; set; } = "";

        public ushort LocalShipPort { get; set; } = 8101;

        public ushort LocalEventPort { get; set; } = 8102;

        public Encoding ShipEncoding { get; set; } = Encoding.UTF8;

        public ushort EventPollInterval { get; set; }

        public bool EnableEventStream { get; set; }

        public uint Timeout { get; set; } = 5000;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}

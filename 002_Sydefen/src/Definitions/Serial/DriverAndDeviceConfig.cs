using System;
using System.IO.Ports;

namespace Sydefen.Definitions.Serial
{
    /// <summary>
    /// The line the serial component opens: the COM port and its settings, or the Global Cache
    /// gateway and its serial connector; ReceiveDoneDelay (ms of silence that ends a reply, 0 for
    /// none) and ReceiveanswerTimeout (ms to wait for a reply) apply to both.
    /// </summary>
    [Serializable]
    public class DriverAndDeviceConfig : ICloneable
    {
        public Driver Driver { get; set; } = Driver.Serial;
        public int Port { get; set; } = 1;
        public BaudRates BaudRate { get; set; } = BaudRates.BaudRate9600;
        public byte DataBits { get; set; } = 8;
        public StopBits StopBits { get; set; } = StopBits.One;
        public Parity Parity { get; set; } = Parity.None;
        public int ReceiveDoneDelay { get; set; }
        public int ReceiveanswerTimeout { get; set; } = 1000;
        public string GlobalCacheIp { get; set; } = string.Empty;
        public string GlobalCacheConnectorAddress { get; set; } = string.Empty;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}

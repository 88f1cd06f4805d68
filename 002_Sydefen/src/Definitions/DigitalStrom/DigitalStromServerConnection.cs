using System;

namespace Sydefen.Definitions.DigitalStrom
{
    /// <summary>
    /// Where the digitalSTROM server (dSS) is reached: its address, its port, the timeout of a call
    /// in milliseconds and whether any server certificate is accepted.
    /// </summary>
    [Serializable]
    public class DigitalStromServerConnection
    {
        public string Server { get; set; } = "";

        public int Port { get; set; } = 8080;

        public int Timeout { get; set; } = 5000;

        public bool AcceptAllCertificates { get; set; }
    }
}

using System;

namespace Sydefen.Definitions.OCPP
{
    /// <summary>
    /// Where the local OCPP controller listens for its charge points: local address, plain and
    /// secure port, the base path of the station urls, the certificate of the secure port and the
    /// answer timeout in seconds.
    /// </summary>
    [Serializable]
    public class ConnectionConfig : ICloneable
    {
        public string LocalIp { get; set; } = "0.0.0.0";

        public ushort Port { get; set; } = 8080;

        public ushort PortSecure { get; set; } = 8443;

        public bool UseSecureconnection { get; set; } = false;

        public string BaseUrl { get; set; } = "/ocpp";

        public string Certificate { get; set; } = "";

        public string CertificatePassword { get; set; } = "";

        public short Timeout { get; set; } = 30;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}

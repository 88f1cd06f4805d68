using System;

namespace Sydefen.Definitions.OcppClient
{
    /// <summary>
    /// The OCPP backend (central system) the OCPP client connects to as a charge point: address,
    /// plain and secure port, base path (the station id is appended), basic authentication, the
    /// certificate of the secure connection and the answer timeout in seconds.
    /// </summary>
    [Serializable]
    public class OcppConnectionConfig : ICloneable
    {
        public string BackendIp { get; set; } = "127.0.0.1";

        public ushort Port { get; set; } = 8080;

        public ushort PortSecure { get; set; } = 8443;

        public bool UseSecureconnection { get; set; } = false;

        public string BaseUrl { get; set; } = "ocpp";

        public bool Authentication { get; set; } = false;

        public string User { get; set; } = "";

        public string Password { get; set; } = "";

        public string Certificate { get; set; } = "";

        public string CertificatePassword { get; set; } = "";

        public short Timeout { get; set; } = 30;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}

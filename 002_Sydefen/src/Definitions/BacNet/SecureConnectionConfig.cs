using System;

namespace Sydefen.Definitions.BacNet
{
    /// <summary>
    /// The settings of a BACnet Secure Connect link: the hubs, this node's id and certificate,
    /// and how the hub's certificate is checked.
    /// </summary>
    [Serializable]
    public class SecureConnectionConfig
    {
        public bool DirectConnect { get; set; }
        public string HubUri { get; set; } = string.Empty;
        public string FailoverHubUri { get; set; } = string.Empty;
        public string UUID { get; set; } = Guid.NewGuid().ToString();
        public string Certificatefile { get; set; } = string.Empty;
        public string CertificatefilePassword { get; set; } = string.Empty;
        public string HubOrCaCertificatefile { get; set; } = string.Empty;
        public bool VerifyRemoteCertificate { get; set; } = true;

        public SecureConnectionConfig MemberwiseCopy()
        {
            return (SecureConnectionConfig)MemberwiseClone();
        }
    }
}

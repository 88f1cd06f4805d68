using System;

namespace Sydefen.Definitions.OpcUaClient
{
    /// <summary>
    /// The OPC UA server's endpoint and how the client signs in: anonymously, with a user name and
    /// password, or with a Kerberos account; AcceptAnyCertificate trusts any server certificate.
    /// </summary>
    [Serializable]
    public class ServerConnection : ICloneable
    {
        public string EndpointUrl { get; set; } = string.Empty;
        public bool AllowAnonymos { get; set; } = true;
        public string UserName { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
        public string KerberosUser { get; set; } = string.Empty;
        public string KerberosPassword { get; set; } = string.Empty;
        public string KerberosDomain { get; set; } = string.Empty;
        public bool AcceptAnyCertificate { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public override string ToString()
        {
            return EndpointUrl;
        }
    }
}

using System;

namespace Sydefen.Definitions.Cim
{
    /// <summary>
    /// The CIM server's connection: the address and port it listens on (HTTPS with UseSSL), the user
    /// a client must give (LocalUseAuthentication), and the user the component gives the remote
    /// side (RemoteUseAuthentication).
    /// </summary>
    [Serializable]
    public class ConnectionConfig : ICloneable
    {
        public string LocalIp { get; set; } = "+";
        public int LocalPort { get; set; } = 8080;
        public string LocalUser { get; set; } = string.Empty;
        public string LocalPassword { get; set; } = string.Empty;
        public bool LocalUseAuthentication { get; set; }
        public bool UseSSL { get; set; }
        public string RemoteUser { get; set; } = string.Empty;
        public string RemotePassword { get; set; } = string.Empty;
        public bool RemoteUseAuthentication { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}

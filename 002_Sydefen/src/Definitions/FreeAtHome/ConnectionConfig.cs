using System;

namespace Sydefen.Definitions.FreeAtHome
{
    /// <summary>
    /// How the free@home component reaches its System Access Point: server (host, for the REST
    /// calls with its scheme), user and password of the local API, timeout in seconds and whether
    /// the websocket is opened with TLS (wss).
    /// </summary>
    [Serializable]
    public class ConnectionConfig : ICloneable
    {
        public string Server { get; set; } = "";

        public string User { get; set; } = "";

        public string Password { get; set; } = "";

        public int Timeout { get; set; } = 5;

        public bool UseSecureconnection { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}

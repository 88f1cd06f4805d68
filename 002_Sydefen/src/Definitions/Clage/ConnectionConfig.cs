using System;

namespace Sydefen.Definitions.Clage
{
    /// <summary>
    /// How the Clage wrapper reaches the CLAGE home server: its address (host, or host:port), the
    /// user and password of its API (basic authentication), whether it is spoken over HTTPS (the
    /// home server's own certificate is accepted for this host) and the timeout of a request (ms).
    /// </summary>
    [Serializable]
    public class ConnectionConfig : ICloneable
    {
        public string Ip { get; set; } = "";

        public string User { get; set; } = "appuser";

        public string Password { get; set; } = "";

        public bool UseHttps { get; set; } = true;

        public int Timeout { get; set; } = 10000;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}

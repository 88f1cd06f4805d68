using System;

namespace Sydefen.Definitions.Nanoleaf
{
    /// <summary>
    /// How the Nanoleaf component reaches its panel controller: server (host or address, with or
    /// without scheme; the controller's API listens on port 16021), the authentication token got by
    /// pairing, the timeout of a request in seconds and the state polling interval in seconds.
    /// </summary>
    [Serializable]
    public class ConnectionConfig : ICloneable
    {
        public string Server { get; set; } = "";

        public string AuthenticationToken { get; set; } = "";

        public int Timeout { get; set; } = 5;

        public int UpdateInterval { get; set; } = 5;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}

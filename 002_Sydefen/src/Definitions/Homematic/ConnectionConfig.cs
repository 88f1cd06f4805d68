using System;

namespace Sydefen.Definitions.Homematic
{
    /// <summary>
    /// How the Homematic component reaches the central unit: the interface (Api), its address and
    /// the XML-API port, the session id (sid) of the XML-API, the timeout in seconds, and the
    /// address and port on this machine where the unit delivers its events (no events without).
    /// </summary>
    [Serializable]
    public class ConnectionConfig : ICloneable
    {
        public Api Api { get; set; } = Api.Xml;

        public string Ip { get; set; } = "";

        public int Port { get; set; } = 80;

        public string SID { get; set; } = "";

        public int Timeout { get; set; } = 5;

        public string EventIp { get; set; } = "";

        public int EventPort { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}

using System;

namespace Sydefen.Definitions.ZigbeeLightLink
{
    /// <summary>
    /// How the Zigbee Light Link component reaches its gateway: the driver, the deCONZ server and
    /// port, the user and the API key the gateway handed out, the timeout of a request in
    /// milliseconds.
    /// </summary>
    [Serializable]
    public class ConnectionConfig : ICloneable
    {
        public Driver Driver { get; set; } = Driver.deConz;

        public string deConzServer { get; set; } = "";

        public int deConzPort { get; set; } = 80;

        public string deConzUser { get; set; } = "";

        public string deConzUserKey { get; set; } = "";

        public int Timeout { get; set; } = 5000;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}

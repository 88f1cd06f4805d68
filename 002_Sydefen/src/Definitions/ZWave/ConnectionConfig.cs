using System;

namespace Sydefen.Definitions.ZWave
{
    /// <summary>
    /// The Fibaro Home Center that the Z-Wave component reaches over its REST API: its address
    /// (host, or host:port), the user and password of basic authentication and the request timeout
    /// (ms).
    /// </summary>
    [Serializable]
    public class ConnectionConfig : ICloneable
    {
        public string FibaroServer { get; set; } = string.Empty;
        public string FibaroUser { get; set; } = "admin";
        public string FibaroPassword { get; set; } = string.Empty;
        public int FibaroTimeout { get; set; } = 5000;

        /// <summary>
        /// The gateway the component talks through.
        /// </summary>
        public Driver Driver { get; set; } = Driver.Fibaro;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}

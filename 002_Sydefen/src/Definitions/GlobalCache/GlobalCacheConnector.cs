using System;

namespace Sydefen.Definitions.GlobalCache
{
    /// <summary>
    /// A port of a GlobalCache gateway: IR codes and serial text are sent to its address
    /// (/api/v1/&lt;Address&gt;/sendir or /sendserial).
    /// </summary>
    [Serializable]
    public class GlobalCacheConnector
    {
        public int ID { get; set; }

        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Address of the port in the gateway's API path.
        /// </summary>
        public string Address { get; set; } = string.Empty;

        /// <summary>
        /// Address of the port's configuration, as the gateway lists it.
        /// </summary>
        public string ConfigAddress { get; set; } = string.Empty;

        public GlobalCacheConnectorTypes ConnectorType { get; set; }
    }
}

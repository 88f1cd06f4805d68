using System;

namespace Sydefen.Definitions.AzureIotHubService
{
    /// <summary>
    /// The IoT hub the service component talks to: the hub's service connection string and the
    /// host of a protocol gateway the devices use (empty for none).
    /// </summary>
    [Serializable]
    public class AzureIotHubServiceConnectionConfig : ICloneable
    {
        public string ServiceConnectionString { get; set; } = string.Empty;

        public string ProtocolGateway { get; set; } = string.Empty;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}

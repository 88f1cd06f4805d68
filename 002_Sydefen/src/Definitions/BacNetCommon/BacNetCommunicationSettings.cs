using System;
using Sydefen.Definitions.BacNet;

namespace Sydefen.Definitions.BacNetCommon
{
    /// <summary>
    /// The communication settings of a BACnet client or server component, edited as one value:
    /// the link, the BACnet/IP endpoint, timeouts and segmentation, and the Secure Connect
    /// settings. BacnetMaxSegments holds the byte value of the library's BacnetMaxSegments.
    /// </summary>
    [Serializable]
    public class BacNetCommunicationSettings : ICloneable
    {
        public CommunicationType CommunicationType { get; set; } = CommunicationType.Ip;
        public string IPAddress { get; set; } = string.Empty;
        public int Port { get; set; } = 47808;
        public bool ExclusivePort { get; set; }
        public bool DirectedBroadCasts { get; set; }
        public bool DontFragment { get; set; }
        public int MaxPayload { get; set; } = 1472;
        public string TcpInterfaceFriendlyName { get; set; } = string.Empty;
        public int Retries { get; set; } = 3;
        public int Timeout { get; set; } = 1000;
        public byte ProposedWindowSize { get; set; } = 10;
        public int BacnetMaxSegments { get; set; }
        public SecureConnectionConfig SecureConnectionConfig { get; set; } = new SecureConnectionConfig();

        /// <summary>
        /// A copy with a copy of the Secure Connect settings.
        /// </summary>
        public object Clone()
        {
            BacNetCommunicationSettings copy = (BacNetCommunicationSettings)MemberwiseClone();
            copy.SecureConnectionConfig = SecureConnectionConfig.MemberwiseCopy();
            return copy;
        }
    }
}

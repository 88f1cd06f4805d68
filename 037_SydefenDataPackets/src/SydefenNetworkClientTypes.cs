/*
 * Holds what a network client knows about one server: its discovery packet and slave list, the
 * autostart addresses, binding types, ping port and HTTPS choice, and the current connection
 * state. Neither class has serialization attributes.
 */
using System.Collections.Generic;

namespace Sydefen.DataPackets
{
    public class SydefenServerInfo
    {
        public DiscoveryDataPacket DiscoveryPacket;
        public List<DiscoveryDataPacket> SlaveList;
        public string AutostartDownloadServerAddress;
        public string AutostartDownloadBindingType;
        public string AutostartServerCommunicationAddress;
        public string AutostartServerCommunicationBindingType;
        public string AutostartPingPort;
        /// <summary>
        /// Nullable, so it can also stay unset besides true or false.
        /// </summary>
        public bool?  AutostartHttpSecure;
        public string UserPackage;
        public string Data1;
        public string Data2;

        public int    TryConnectCount;
        /// <summary>
        /// Both start at -1, while TryConnectCount starts at 0.
        /// </summary>
        public int    CurrentSlaveConnectionIndex = -1;
        public int    NoOfCurrentSlaveConnection = -1;
        public DiscoveryDataPacket CurrentSlaveConnection;
        public bool IsMasterConnected;
        public string CurrentComputerName = string.Empty;
    }

    public class SydefenServerInfoList : List<SydefenServerInfo>
    {
    }
}

// Stand-in for the Ozeki VoIP SDK: the network helper 007's PBX component calls (Ozeki.Network), and the namespaces
// VoIP.SDK and VoIPSDK.Components, which 007 imports and calls nothing in (marker types only).
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Ozeki.Network
{
    public static class NetworkAddressHelper
    {
        /// <summary>
        /// The IPv4 address of the first network interface that is up and not a loopback; the loopback address when
        /// there is none.
        /// </summary>
        public static IPAddress GetLocalIP()
        {
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.OperationalStatus != OperationalStatus.Up || nic.NetworkInterfaceType == NetworkInterfaceType.Loopback) continue;
                UnicastIPAddressInformation address = nic.GetIPProperties().UnicastAddresses
                    .FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a.Address));
                if (address != null) return address.Address;
            }
            return IPAddress.Loopback;
        }
    }
}

namespace VoIP.SDK
{
    internal static class NamespaceMarker { }
}

namespace VoIPSDK.Components
{
    internal static class NamespaceMarker { }
}

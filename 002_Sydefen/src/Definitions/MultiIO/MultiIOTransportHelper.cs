using System.Net;
using System.Net.Sockets;

namespace Sydefen.Definitions.MultiIO
{
    /// <summary>
    /// Address checks of the MultiIO transports and their settings editor.
    /// </summary>
    public static class MultiIOTransportHelper
    {
        /// <summary>
        /// True for an IPv4 multicast address (class D: 224.0.0.0 to 239.255.255.255).
        /// </summary>
        public static bool IsClassDAddress(IPAddress address)
        {
            if (address == null || address.AddressFamily != AddressFamily.InterNetwork)
            {
                return false;
            }
            return (address.GetAddressBytes()[0] & 0xF0) == 0xE0;
        }
    }
}

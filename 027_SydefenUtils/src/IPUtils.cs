/*
 * Gathers facts about the local machine's networking: IPv4 addresses found by resolving its own
 * host name through DNS, and the names and hardware addresses of network interfaces. It also tests
 * whether an address falls in the multicast range. Each list method builds a new StringList on
 * every call, so the result reflects the state at that moment.
 */
using System.Net.NetworkInformation;
using System.Net;
using System.Net.Sockets;
using Sydefen.Definitions.Common;

namespace Sydefen.Utils
{
    public class IPUtils
    {
        public static StringList GetIpAddresses()
        {
            StringList result = new StringList();

            // A DNS resolution failure escapes this method, since nothing here catches it.
            IPAddress[] hostAddresses = Dns.GetHostAddresses(Dns.GetHostName());

            foreach (IPAddress ip in hostAddresses)
            {
                // we're just looking for v4 ip addresses
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    result.Add(ip.ToString());
                }
            }

            return result;
        }


        public static StringList GetAdapterNames()
        {
            StringList result = new StringList();

            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                // Interfaces whose operational status is anything other than Up are left out.
                if (ni.OperationalStatus == OperationalStatus.Up)
                {
                    result.Add(ni.Name);
                }
            }

            return result;
        }

        public static StringList GetMacAddresses()
        {
            StringList result = new StringList();

            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (ni.OperationalStatus == OperationalStatus.Up)
                {
                    // PhysicalAddress.ToString gives hex digits with no separators, such as
                    // 001A2B3C4D5E. Interfaces without a hardware address give an empty string and
                    // are skipped.
                    string sAddress = ni.GetPhysicalAddress().ToString();
                    if (!string.IsNullOrEmpty(sAddress))
                    {
                        result.Add(sAddress);
                    }
                }
            }

            return result;
        }

        public static StringList GetAllMacAddresses()
        {
            StringList result = new StringList();

            // Unlike GetMacAddresses, this keeps interfaces in every operational state.
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                string sAddress = ni.GetPhysicalAddress().ToString();
                if (!string.IsNullOrEmpty(sAddress))
                {
                    result.Add(sAddress);
                }
            }

            return result;
        }

        /// <summary>
        /// Check for multicast address in KNXnet/IP range
        /// </summary>
        /// <param name="addr"></param>
        /// <returns></returns>
        public static bool IsCYTEZANetIPMulticastAddress(IPAddress addr)
        {
            bool bResult = false;
            // IANA assigned a multicast address to KNXnet/IP Routing
            // 224.0.23.12

            byte[] ipBytes = addr.GetAddressBytes();
            if (ipBytes.Length > 1)
            {
                 bResult = (ipBytes[0] >= 224) &&
                           (ipBytes[0] <= 239);
            }
            return bResult;
        }
    }
}

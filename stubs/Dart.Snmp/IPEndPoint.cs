// Stand-in for Dart PowerSNMP (Dart.Snmp): an endpoint given by host name or address text and port; an empty
// host is any local address. Converts to and from System.Net.IPEndPoint.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace Dart.Snmp
{
    [Serializable]
    public class IPEndPoint
    {
        public IPEndPoint() : this(string.Empty, 0) { }

        public IPEndPoint(string host, int port)
        {
            Host = host ?? string.Empty;
            Port = port;
            AddressFamily = AddressFamily.InterNetwork;
        }

        public IPEndPoint(string host, AddressFamily family, int port) : this(host, port)
        {
            AddressFamily = family;
        }

        public string Host { get; set; }
        public int Port { get; set; }
        public AddressFamily AddressFamily { get; set; }

        public System.Net.IPAddress Address
        {
            get
            {
                if (string.IsNullOrEmpty(Host))
                    return AddressFamily == AddressFamily.InterNetworkV6 ? System.Net.IPAddress.IPv6Any : System.Net.IPAddress.Any;
                System.Net.IPAddress address;
                if (System.Net.IPAddress.TryParse(Host, out address))
                    return address;
                return Dns.GetHostAddresses(Host).First(a => a.AddressFamily == AddressFamily);
            }
        }

        public static implicit operator System.Net.IPEndPoint(IPEndPoint endPoint)
        {
            return endPoint == null ? null : new System.Net.IPEndPoint(endPoint.Address, endPoint.Port);
        }

        public static implicit operator IPEndPoint(System.Net.IPEndPoint endPoint)
        {
            return endPoint == null ? null : new IPEndPoint(endPoint.Address.ToString(), endPoint.AddressFamily, endPoint.Port);
        }

        public override string ToString()
        {
            return Host + ":" + Port;
        }
    }
}

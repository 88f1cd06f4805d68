// Stand-in for the KNX SDK (Cyteza.Falcon.Discovery): finding KNXnet/IP interfaces with SEARCH_REQUEST on the
// discovery multicast group, reading their device information and service families from the SEARCH_RESPONSEs.
// USB interfaces: none can be reached (see CytezaBus.GetAttachedUsbDevices).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Cyteza.Falcon.Configuration;
using Cyteza.Falcon.KnxnetIp;

namespace Cyteza.Falcon.Discovery
{
    /// <summary>Results that come in one by one while a discovery runs.</summary>
    public class DiscoveryResults<T>
    {
        private readonly Func<Action<T>, Task> _run;

        internal DiscoveryResults(Func<Action<T>, Task> run)
        {
            _run = run;
        }

        /// <summary>Calls <paramref name="action"/> for each result as it comes; the task ends with the discovery.</summary>
        public Task ForEach(Action<T> action)
        {
            return _run(action);
        }
    }

    public class IpDeviceDiscovery
    {
        private static readonly IPEndPoint DiscoveryEndPoint = new IPEndPoint(IPAddress.Parse("224.0.23.12"), 3671);

        /// <summary>How long answers are awaited.</summary>
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(3);

        /// <summary>Searches on every IPv4 interface of this machine.</summary>
        public DiscoveryResults<IpDeviceDiscoveryResult> DiscoverAsync()
        {
            return new DiscoveryResults<IpDeviceDiscoveryResult>(action => Task.Run(() => Discover(action)));
        }

        private void Discover(Action<IpDeviceDiscoveryResult> action)
        {
            var clients = new List<KeyValuePair<IPAddress, UdpClient>>();
            foreach (IPAddress local in LocalAddresses())
            {
                try
                {
                    var udp = new UdpClient(new IPEndPoint(local, 0));
                    udp.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, local.GetAddressBytes());
                    var frame = Frames.Frame(Frames.SearchRequest, Frames.Hpai((IPEndPoint)udp.Client.LocalEndPoint));
                    udp.Send(frame, frame.Length, DiscoveryEndPoint);
                    clients.Add(new KeyValuePair<IPAddress, UdpClient>(local, udp));
                }
                catch (SocketException)
                {
                }
            }
            DateTime end = DateTime.UtcNow + Timeout;
            try
            {
                while (DateTime.UtcNow < end)
                {
                    bool any = false;
                    foreach (var client in clients)
                    {
                        if (client.Value.Available == 0)
                            continue;
                        any = true;
                        IPEndPoint remote = null;
                        byte[] data = client.Value.Receive(ref remote);
                        ushort service;
                        byte[] body;
                        if (Frames.Parse(data, out service, out body) && service == Frames.SearchResponse)
                        {
                            IpDeviceDiscoveryResult result = IpDeviceDiscoveryResult.Parse(body, client.Key);
                            if (result != null)
                                action(result);
                        }
                    }
                    if (!any)
                        Thread.Sleep(20);
                }
            }
            finally
            {
                foreach (var client in clients)
                    client.Value.Close();
            }
        }

        private static IEnumerable<IPAddress> LocalAddresses()
        {
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (ni.OperationalStatus != OperationalStatus.Up)
                    continue;
                foreach (UnicastIPAddressInformation a in ni.GetIPProperties().UnicastAddresses)
                    if (a.Address.AddressFamily == AddressFamily.InterNetwork)
                        yield return a.Address;
            }
        }
    }

    /// <summary>One KNXnet/IP device that answered a search.</summary>
    public class IpDeviceDiscoveryResult
    {
        private readonly Dictionary<ServiceFamily, byte> _families = new Dictionary<ServiceFamily, byte>();

        public string Name { get; private set; }
        public IPEndPoint ControlEndPoint { get; private set; }
        public IndividualAddress IndividualAddress { get; private set; }
        public IPAddress MulticastAddress { get; private set; }
        /// <summary>Local address on which the device answered.</summary>
        public IPAddress LocalIPAddress { get; private set; }

        /// <summary>True if the device offers <paramref name="family"/> in at least <paramref name="version"/>.</summary>
        public bool Supports(ServiceFamily family, byte version)
        {
            byte v;
            return _families.TryGetValue(family, out v) && v >= version;
        }

        /// <summary>The tunneling connection the device offers (one per device through search).</summary>
        public IEnumerable<IpTunnelingConnectorParameters> GetTunnelingConnections()
        {
            if (Supports(ServiceFamily.Tunneling, 1))
                yield return new IpTunnelingConnectorParameters(ControlEndPoint.Address.ToString(), ControlEndPoint.Port, IpProtocol.Udp, false)
                {
                    Name = Name
                };
        }

        /// <summary>Body of a SEARCH_RESPONSE: HPAI, device information DIB, supported service families DIB.</summary>
        internal static IpDeviceDiscoveryResult Parse(byte[] body, IPAddress local)
        {
            if (body.Length < 8 + 54 + 2)
                return null;
            var result = new IpDeviceDiscoveryResult { ControlEndPoint = Frames.ReadHpai(body, 0), LocalIPAddress = local };
            int i = 8;
            if (body[i + 1] != 0x01)
                return null;
            result.IndividualAddress = new IndividualAddress((ushort)((body[i + 4] << 8) | body[i + 5]));
            result.MulticastAddress = new IPAddress(new[] { body[i + 14], body[i + 15], body[i + 16], body[i + 17] });
            result.Name = Encoding.GetEncoding("ISO-8859-1").GetString(body, i + 24, 30).TrimEnd('\0');
            i += body[i];
            if (i + 2 <= body.Length && body[i + 1] == 0x02)
            {
                int end = Math.Min(body.Length, i + body[i]);
                for (int j = i + 2; j + 1 < end; j += 2)
                    result._families[(ServiceFamily)body[j]] = body[j + 1];
            }
            return result;
        }
    }

    /// <summary>A USB interface attached to this machine.</summary>
    public class UsbDeviceDiscoveryResult
    {
        public string DisplayName { get; set; }
        public string DevicePath { get; set; }
        public string SerialNumber { get; set; }

        public string ToConnectionString()
        {
            return new UsbConnectorParameters(DevicePath, SerialNumber) { Name = DisplayName }.ToConnectionString();
        }

        /// <summary>Reads the interface's individual address; no USB interface can be reached here.</summary>
        public Task<IndividualAddress> ReadIndividualAddressAsync()
        {
            var tcs = new TaskCompletionSource<IndividualAddress>();
            tcs.SetException(new ConnectorException("NoDevice", "The USB interface '" + DisplayName + "' cannot be reached."));
            return tcs.Task;
        }
    }
}

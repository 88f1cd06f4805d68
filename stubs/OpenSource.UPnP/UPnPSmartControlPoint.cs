// Stand-in for OpenSource.UPnP: the control point. It searches with SSDP M-SEARCH (multicast 239.255.255.250:1900)
// and listens to the NOTIFY announcements of the group; a new root device is read from its description URL and
// reported as added, a byebye or an announcement that ran out (CACHE-CONTROL max-age) reports it as removed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace OpenSource.UPnP
{
    public class UPnPSmartControlPoint
    {
        public delegate void DeviceHandler(UPnPSmartControlPoint sender, UPnPDevice device);
        public delegate void ServiceHandler(UPnPSmartControlPoint sender, UPnPService service);

        private static readonly IPEndPoint SsdpGroup = new IPEndPoint(IPAddress.Parse("239.255.255.250"), 1900);

        private readonly Dictionary<string, UPnPDevice> _devices = new Dictionary<string, UPnPDevice>();
        private readonly HashSet<string> _loading = new HashSet<string>();
        private readonly string _filter;
        private readonly List<UdpClient> _sockets = new List<UdpClient>();
        private readonly Timer _expiry;

        public event DeviceHandler OnAddedDevice;
        public event DeviceHandler OnRemovedDevice;
        public event DeviceHandler OnUpdatedDevice;
        public event DeviceHandler OnDeviceExpired;
        public event ServiceHandler OnAddedService;

        public UPnPSmartControlPoint() : this(null, null, "upnp:rootdevice") { }

        public UPnPSmartControlPoint(DeviceHandler onAddedDevice) : this(onAddedDevice, null, "upnp:rootdevice") { }

        /// <summary>Reports root devices (filter "upnp:rootdevice") or devices and services of a type (a device or service URN).</summary>
        public UPnPSmartControlPoint(DeviceHandler onAddedDevice, ServiceHandler onAddedService, string filter)
        {
            if (onAddedDevice != null) OnAddedDevice += onAddedDevice;
            if (onAddedService != null) OnAddedService += onAddedService;
            _filter = string.IsNullOrEmpty(filter) ? "upnp:rootdevice" : filter;
            OpenSockets();
            _expiry = new Timer(_ => Expire(), null, 10000, 10000);
            Rescan();
        }

        public UPnPDevice[] Devices { get { lock (_devices) return _devices.Values.ToArray(); } }

        /// <summary>Sends the search again on every interface.</summary>
        public void Rescan()
        {
            byte[] search = Encoding.ASCII.GetBytes("M-SEARCH * HTTP/1.1\r\nHOST: 239.255.255.250:1900\r\nMAN: \"ssdp:discover\"\r\nMX: 3\r\nST: "
                + _filter + "\r\n\r\n");
            lock (_sockets)
            {
                foreach (UdpClient s in _sockets)
                {
                    try { s.Send(search, search.Length, SsdpGroup); } catch (SocketException) { }
                }
            }
        }

        private void OpenSockets()
        {
            // One socket per IPv4 interface for the searches and their unicast answers ...
            foreach (IPAddress local in LocalAddresses())
            {
                try
                {
                    var s = new UdpClient(new IPEndPoint(local, 0));
                    s.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, local.GetAddressBytes());
                    s.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, 4);
                    Listen(s);
                }
                catch (SocketException) { }
            }
            // ... and one on port 1900 in the group for the announcements.
            try
            {
                var group = new UdpClient();
                group.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                group.Client.Bind(new IPEndPoint(IPAddress.Any, 1900));
                foreach (IPAddress local in LocalAddresses())
                {
                    try { group.JoinMulticastGroup(SsdpGroup.Address, local); } catch (SocketException) { }
                }
                Listen(group);
            }
            catch (SocketException) { }
        }

        private void Listen(UdpClient socket)
        {
            lock (_sockets) _sockets.Add(socket);
            new Thread(() =>
            {
                while (true)
                {
                    IPEndPoint from = null;
                    byte[] data;
                    try { data = socket.Receive(ref from); }
                    catch (ObjectDisposedException) { return; }
                    catch (SocketException) { continue; }
                    try { Handle(Encoding.ASCII.GetString(data)); } catch (Exception) { }
                }
            }) { IsBackground = true, Name = "SSDP" }.Start();
        }

        private static IEnumerable<IPAddress> LocalAddresses()
        {
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (ni.OperationalStatus != OperationalStatus.Up) continue;
                foreach (UnicastIPAddressInformation a in ni.GetIPProperties().UnicastAddresses)
                    if (a.Address.AddressFamily == AddressFamily.InterNetwork)
                        yield return a.Address;
            }
        }

        /// <summary>A search answer (HTTP/1.1 200 OK) or an announcement (NOTIFY * HTTP/1.1).</summary>
        private void Handle(string message)
        {
            string[] lines = message.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string line in lines.Skip(1))
            {
                int colon = line.IndexOf(':');
                if (colon > 0) headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
            }
            string usn, location, nts, type;
            headers.TryGetValue("USN", out usn);
            headers.TryGetValue("LOCATION", out location);
            if (usn == null) return;
            string uuid = usn.StartsWith("uuid:", StringComparison.OrdinalIgnoreCase) ? usn.Substring(5).Split(new[] { "::" }, StringSplitOptions.None)[0] : usn;
            bool notify = lines[0].StartsWith("NOTIFY", StringComparison.OrdinalIgnoreCase);
            if (notify && headers.TryGetValue("NTS", out nts) && nts.Equals("ssdp:byebye", StringComparison.OrdinalIgnoreCase))
            {
                Remove(uuid, OnRemovedDevice);
                return;
            }
            if (!(notify ? headers.TryGetValue("NT", out type) : headers.TryGetValue("ST", out type)))
                return;
            if (_filter != "ssdp:all" && !type.Equals(_filter, StringComparison.OrdinalIgnoreCase)
                && !(_filter == "upnp:rootdevice" && type.Equals("upnp:rootdevice", StringComparison.OrdinalIgnoreCase)))
                return;
            int maxAge = 1800;
            string cache;
            if (headers.TryGetValue("CACHE-CONTROL", out cache))
            {
                int eq = cache.IndexOf("max-age", StringComparison.OrdinalIgnoreCase);
                int v;
                if (eq >= 0 && int.TryParse(new string(cache.Substring(eq + 7).SkipWhile(c => c == ' ' || c == '=').TakeWhile(char.IsDigit).ToArray()), out v))
                    maxAge = v;
            }
            UPnPDevice known;
            lock (_devices) _devices.TryGetValue(uuid, out known);
            if (known != null)
            {
                known.LastSeen = DateTime.UtcNow;
                known.MaxAge = maxAge;
                if (known.LocationURL != location && location != null) { var h = OnUpdatedDevice; if (h != null) h(this, known); }
                return;
            }
            if (location == null) return;
            lock (_loading) if (!_loading.Add(uuid)) return;
            Task.Run(() =>
            {
                try
                {
                    UPnPDevice device = UPnPDevice.Load(location);
                    device.MaxAge = maxAge;
                    lock (_devices)
                    {
                        if (_devices.ContainsKey(device.UniqueDeviceName)) return;
                        _devices[device.UniqueDeviceName] = device;
                    }
                    var added = OnAddedDevice; if (added != null) added(this, device);
                    var addedService = OnAddedService;
                    if (addedService != null)
                        foreach (UPnPService s in AllServices(device)) addedService(this, s);
                }
                catch (Exception)
                {
                    // an unreadable description: the next announcement tries again
                }
                finally
                {
                    lock (_loading) _loading.Remove(uuid);
                }
            });
        }

        private static IEnumerable<UPnPService> AllServices(UPnPDevice device)
        {
            return device.Services.Concat(device.EmbeddedDevices.SelectMany(AllServices));
        }

        private void Remove(string uuid, DeviceHandler handler)
        {
            UPnPDevice device;
            lock (_devices)
            {
                if (!_devices.TryGetValue(uuid, out device)) return;
                _devices.Remove(uuid);
            }
            if (handler != null) handler(this, device);
        }

        private void Expire()
        {
            UPnPDevice[] expired;
            lock (_devices) expired = _devices.Values.Where(d => (DateTime.UtcNow - d.LastSeen).TotalSeconds > d.MaxAge).ToArray();
            foreach (UPnPDevice d in expired)
            {
                var h = OnDeviceExpired; if (h != null) h(this, d);
                Remove(d.UniqueDeviceName, OnRemovedDevice);
            }
        }
    }
}

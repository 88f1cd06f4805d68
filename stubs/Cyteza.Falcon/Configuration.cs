// Stand-in for the KNX SDK (Cyteza.Falcon.Configuration): how to reach a bus (IP tunneling, IP routing, USB), and the
// connection strings ("Type=...;Key=Value;...") the project stores them as.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading.Tasks;
using Cyteza.Falcon.DataSecurity;
using Cyteza.Falcon.KnxnetIp;

namespace Cyteza.Falcon.Configuration
{
    public enum ConnectorType
    {
        IpTunneling,
        IpRouting,
        Usb
    }

    public abstract class ConnectorParameters
    {
        public const int DefaultPort = 3671;

        public abstract ConnectorType Type { get; }

        /// <summary>Name shown for the connection (e.g. the interface's friendly name).</summary>
        public string Name { get; set; }

        /// <summary>Connect again by itself after the connection was lost.</summary>
        public bool AutoReconnect { get; set; }

        /// <summary>Security data for KNX Secure; see <see cref="LoadSecurityDataAsync"/>.</summary>
        public SecurityData SecurityData { get; private set; }

        /// <summary>Reads the keyring of the interface; see <see cref="DataSecurity.SecurityData.LoadAsync"/>.</summary>
        public Task<bool> LoadSecurityDataAsync(Stream keyring, SecureString password)
        {
            SecurityData = new SecurityData(keyring, password);
            return SecurityData.LoadAsync();
        }

        public static ConnectorParameters FromConnectionString(string connectionString)
        {
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string part in (connectionString ?? "").Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0)
                    values[part.Substring(0, eq).Trim()] = Unescape(part.Substring(eq + 1).Trim());
            }
            string type;
            if (!values.TryGetValue("Type", out type))
                throw new FormatException("Connection string without Type: '" + connectionString + "'");
            ConnectorParameters result;
            switch ((ConnectorType)Enum.Parse(typeof(ConnectorType), type, true))
            {
                case ConnectorType.IpTunneling:
                    var tunneling = new IpTunnelingConnectorParameters(values["HostAddress"], Get(values, "IpPort", DefaultPort),
                        (IpProtocol)Enum.Parse(typeof(IpProtocol), Get(values, "ProtocolType", "Udp"), true), Get(values, "UseNat", "False") == "True");
                    string ia;
                    if (values.TryGetValue("IndividualAddress", out ia) && ia.Length > 0)
                        tunneling.IndividualAddress = IndividualAddress.Parse(ia);
                    tunneling.PromiscuousMode = Get(values, "PromiscuousMode", "False") == "True";
                    result = tunneling;
                    break;
                case ConnectorType.IpRouting:
                    string local;
                    var routing = new IpRoutingConnectorParameters(IPAddress.Parse(Get(values, "MulticastAddress", IpRoutingConnectorParameters.DefaultMulticastAddress)),
                        IndividualAddress.Parse(Get(values, "CytezaAddress", "15.15.250")),
                        values.TryGetValue("LocalIPAddress", out local) && local.Length > 0 ? IPAddress.Parse(local) : null);
                    routing.IpPort = (ushort)Get(values, "IpPort", DefaultPort);
                    result = routing;
                    break;
                default:
                    result = new UsbConnectorParameters(Get(values, "DevicePath", ""), Get(values, "SerialNumber", ""));
                    break;
            }
            result.Name = Get(values, "Name", null);
            result.AutoReconnect = Get(values, "AutoReconnect", "False") == "True";
            return result;
        }

        public string ToConnectionString()
        {
            var values = new List<KeyValuePair<string, string>>();
            values.Add(new KeyValuePair<string, string>("Type", Type.ToString()));
            if (!string.IsNullOrEmpty(Name))
                values.Add(new KeyValuePair<string, string>("Name", Name));
            values.Add(new KeyValuePair<string, string>("AutoReconnect", AutoReconnect ? "True" : "False"));
            AddValues(values);
            var sb = new StringBuilder();
            foreach (var kv in values)
            {
                if (sb.Length > 0) sb.Append(';');
                sb.Append(kv.Key).Append('=').Append(Escape(kv.Value));
            }
            return sb.ToString();
        }

        public override string ToString()
        {
            return ToConnectionString();
        }

        protected abstract void AddValues(List<KeyValuePair<string, string>> values);

        private static string Get(Dictionary<string, string> values, string key, string fallback)
        {
            string v;
            return values.TryGetValue(key, out v) ? v : fallback;
        }

        private static int Get(Dictionary<string, string> values, string key, int fallback)
        {
            string v;
            return values.TryGetValue(key, out v) ? int.Parse(v) : fallback;
        }

        private static string Escape(string s) { return s.Replace("%", "%25").Replace(";", "%3B"); }
        private static string Unescape(string s) { return s.Replace("%3B", ";").Replace("%25", "%"); }
    }

    /// <summary>A KNXnet/IP tunneling connection to one interface.</summary>
    public class IpTunnelingConnectorParameters : ConnectorParameters
    {
        public IpTunnelingConnectorParameters(string hostAddress, int ipPort, IpProtocol protocolType, bool useNat)
        {
            HostAddress = hostAddress;
            IpPort = ipPort;
            ProtocolType = protocolType;
            UseNat = useNat;
        }

        public IpTunnelingConnectorParameters(string hostAddress, int ipPort, IpProtocol protocolType, bool useNat, SerialNumber serialNumber)
            : this(hostAddress, ipPort, protocolType, useNat)
        {
            SerialNumber = serialNumber;
        }

        public override ConnectorType Type { get { return ConnectorType.IpTunneling; } }
        public string HostAddress { get; set; }
        public int IpPort { get; set; }
        public IpProtocol ProtocolType { get; set; }
        /// <summary>Ask the interface to answer to the sender's address (0.0.0.0:0 in the HPAI).</summary>
        public bool UseNat { get; set; }
        /// <summary>Individual address of the tunnel to use, if a certain one is wanted.</summary>
        public IndividualAddress? IndividualAddress { get; set; }
        /// <summary>Also report frames that are not meant for this tunnel (bus monitor).</summary>
        public bool PromiscuousMode { get; set; }
        /// <summary>KNX serial number of the interface (for secure tunneling).</summary>
        public SerialNumber SerialNumber { get; set; }

        protected override void AddValues(List<KeyValuePair<string, string>> values)
        {
            values.Add(new KeyValuePair<string, string>("HostAddress", HostAddress));
            values.Add(new KeyValuePair<string, string>("IpPort", IpPort.ToString()));
            values.Add(new KeyValuePair<string, string>("ProtocolType", ProtocolType.ToString()));
            values.Add(new KeyValuePair<string, string>("UseNat", UseNat ? "True" : "False"));
            if (IndividualAddress.HasValue)
                values.Add(new KeyValuePair<string, string>("IndividualAddress", IndividualAddress.Value.ToString()));
            values.Add(new KeyValuePair<string, string>("PromiscuousMode", PromiscuousMode ? "True" : "False"));
        }
    }

    /// <summary>KNXnet/IP routing: telegrams as multicast datagrams on the routing group.</summary>
    public class IpRoutingConnectorParameters : ConnectorParameters
    {
        public const string DefaultMulticastAddress = "224.0.23.12";

        /// <param name="multicastAddress">routing multicast group</param>
        /// <param name="cytezaAddress">individual address this side sends with</param>
        /// <param name="localIPAddress">local interface to use; null: the system's choice</param>
        public IpRoutingConnectorParameters(IPAddress multicastAddress, IndividualAddress cytezaAddress, IPAddress localIPAddress = null)
        {
            MulticastAddress = multicastAddress;
            CytezaAddress = cytezaAddress;
            LocalIPAddress = localIPAddress;
            IpPort = DefaultPort;
        }

        public override ConnectorType Type { get { return ConnectorType.IpRouting; } }
        public IPAddress MulticastAddress { get; set; }
        public ushort IpPort { get; set; }
        public IndividualAddress CytezaAddress { get; set; }
        public IPAddress LocalIPAddress { get; set; }
        /// <summary>Backbone key for KNX IP Secure routing.</summary>
        public EncryptedBuffer BackboneKey { get; set; }
        /// <summary>Also send and take system broadcast telegrams on the routing group.</summary>
        public bool EnableIPSystemBroadcast { get; set; }

        /// <summary>Routing parameters for the routing group a discovered device announced.</summary>
        public static IpRoutingConnectorParameters FromDiscovery(Discovery.IpDeviceDiscoveryResult device)
        {
            return new IpRoutingConnectorParameters(device.MulticastAddress, new IndividualAddress(0xFFFA), device.LocalIPAddress)
            {
                Name = device.Name
            };
        }

        protected override void AddValues(List<KeyValuePair<string, string>> values)
        {
            values.Add(new KeyValuePair<string, string>("MulticastAddress", MulticastAddress.ToString()));
            values.Add(new KeyValuePair<string, string>("IpPort", IpPort.ToString()));
            values.Add(new KeyValuePair<string, string>("CytezaAddress", CytezaAddress.ToString()));
            if (LocalIPAddress != null)
                values.Add(new KeyValuePair<string, string>("LocalIPAddress", LocalIPAddress.ToString()));
        }
    }

    /// <summary>A KNX USB interface (none can be reached through this stand-in).</summary>
    public class UsbConnectorParameters : ConnectorParameters
    {
        public UsbConnectorParameters(string devicePath, string serialNumber)
        {
            DevicePath = devicePath;
            SerialNumber = serialNumber;
        }

        public override ConnectorType Type { get { return ConnectorType.Usb; } }
        public string DevicePath { get; set; }
        public string SerialNumber { get; set; }

        protected override void AddValues(List<KeyValuePair<string, string>> values)
        {
            values.Add(new KeyValuePair<string, string>("DevicePath", DevicePath ?? ""));
            values.Add(new KeyValuePair<string, string>("SerialNumber", SerialNumber ?? ""));
        }
    }
}

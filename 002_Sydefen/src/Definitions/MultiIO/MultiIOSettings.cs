using System;
using System.Net;
using System.Xml.Serialization;

namespace Sydefen.Definitions.MultiIO
{
    /// <summary>
    /// The connection of a MultiIO component: for TCP/UDP the local and remote end points (0.0.0.0
    /// as remote address: no TCP connection) and an optional multicast group, for HTTP the proxy
    /// and its credentials. The end points are saved as "address:port" text.
    /// </summary>
    [Serializable]
    public class MultiIOSettings : ICloneable
    {
        [XmlIgnore]
        public MultiIOTransportTypes TransportType { get; set; }

        [XmlIgnore]
        public IPEndPoint TcpUdpSource { get; set; } = new IPEndPoint(IPAddress.Any, 0);

        [XmlIgnore]
        public IPEndPoint TcpUdpDestination { get; set; } = new IPEndPoint(IPAddress.Any, 0);

        [XmlIgnore]
        public IPAddress TcpUdpMulticastIPAddress { get; set; }

        [XmlIgnore]
        public Uri ProxyUri { get; set; }

        public string ProxyUser { get; set; } = string.Empty;

        public string ProxyPassword { get; set; } = string.Empty;

        public string Source
        {
            get { return ToText(TcpUdpSource); }
            set { TcpUdpSource = ToEndPoint(value); }
        }

        public string Destination
        {
            get { return ToText(TcpUdpDestination); }
            set { TcpUdpDestination = ToEndPoint(value); }
        }

        public string MulticastIPAddress
        {
            get { return TcpUdpMulticastIPAddress?.ToString(); }
            set { TcpUdpMulticastIPAddress = string.IsNullOrEmpty(value) ? null : IPAddress.Parse(value); }
        }

        public string Proxy
        {
            get { return ProxyUri?.OriginalString; }
            set { ProxyUri = string.IsNullOrEmpty(value) ? null : new Uri(value); }
        }

        public object Clone()
        {
            MultiIOSettings clone = new MultiIOSettings();
            clone.CopyFrom(this);
            return clone;
        }

        public void CopyFrom(MultiIOSettings other)
        {
            TransportType = other.TransportType;
            TcpUdpSource = other.TcpUdpSource == null ? null : new IPEndPoint(other.TcpUdpSource.Address, other.TcpUdpSource.Port);
            TcpUdpDestination = other.TcpUdpDestination == null ? null : new IPEndPoint(other.TcpUdpDestination.Address, other.TcpUdpDestination.Port);
            TcpUdpMulticastIPAddress = other.TcpUdpMulticastIPAddress;
            ProxyUri = other.ProxyUri;
            ProxyUser = other.ProxyUser;
            ProxyPassword = other.ProxyPassword;
        }

        private static readonly string[] CsvNames = { "TransportType", "Source", "Destination", "MulticastIPAddress", "Proxy", "ProxyUser", "ProxyPassword" };

        /// <summary>
        /// The settings as lines of a csv file, one "name;value" line a setting.
        /// </summary>
        public string[] ToCsvFileLines()
        {
            string[] lines = new string[CsvNames.Length];
            for (int i = 0; i < CsvNames.Length; i++)
            {
                lines[i] = CsvNames[i] + ";" + MultiIOList<MultiIOEntry>.CsvValue(GetType().GetProperty(CsvNames[i]).GetValue(this, null));
            }
            return lines;
        }

        /// <summary>
        /// Reads one "name;value" line written by ToCsvFileLines; a value that cannot be read throws
        /// MultiIOImportException with the line number.
        /// </summary>
        public bool LoadCsvLine(string line, int lineNumber)
        {
            System.Collections.Generic.List<string> fields = MultiIOList<MultiIOEntry>.SplitCsvLine(line);
            if (fields.Count < 2 || Array.IndexOf(CsvNames, fields[0]) < 0)
            {
                return true;
            }
            try
            {
                System.Reflection.PropertyInfo p = GetType().GetProperty(fields[0]);
                p.SetValue(this, System.ComponentModel.TypeDescriptor.GetConverter(p.PropertyType).ConvertFromInvariantString(fields[1]), null);
            }
            catch (Exception ex)
            {
                throw new MultiIOImportException("line " + lineNumber + ": " + ex.Message, ex);
            }
            return true;
        }

        private static string ToText(IPEndPoint ep)
        {
            return ep == null ? null : ep.Address + ":" + ep.Port;
        }

        private static IPEndPoint ToEndPoint(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            int colon = text.LastIndexOf(':');
            return new IPEndPoint(IPAddress.Parse(text.Substring(0, colon)), int.Parse(text.Substring(colon + 1)));
        }
    }
}

// Stand-in for OpenSource.UPnP: a device as its description document (UPnP Device Architecture 1.x) describes it,
// with its services (their SCPDs read too) and embedded devices.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml;

namespace OpenSource.UPnP
{
    public class UPnPDevice
    {
        internal const string DeviceNs = "urn:schemas-upnp-org:device-1-0";

        private readonly List<UPnPService> _services = new List<UPnPService>();
        private readonly List<UPnPDevice> _embedded = new List<UPnPDevice>();

        public string FriendlyName { get; private set; }
        /// <summary>The UUID of the device (its UDN without "uuid:").</summary>
        public string UniqueDeviceName { get; private set; }
        /// <summary>The device type, e.g. "urn:schemas-upnp-org:device:MediaRenderer:1".</summary>
        public string DeviceURN { get; private set; }
        /// <summary>The device type without its version, ending with ':' ("urn:schemas-upnp-org:device:MediaRenderer:").</summary>
        public string DeviceURN_Prefix
        {
            get
            {
                int colon = DeviceURN.LastIndexOf(':');
                return colon >= 0 ? DeviceURN.Substring(0, colon + 1) : DeviceURN;
            }
        }
        public string Manufacturer { get; private set; }
        public string ManufacturerURL { get; private set; }
        public string ModelName { get; private set; }
        public string ModelDescription { get; private set; }
        public string ModelNumber { get; private set; }
        public string SerialNumber { get; private set; }
        public string PresentationURL { get; private set; }
        /// <summary>URL of the description document.</summary>
        public string LocationURL { get; private set; }
        public Uri BaseURL { get; private set; }
        /// <summary>Address and port the device serves its description on.</summary>
        public IPEndPoint RemoteEndPoint { get; private set; }
        public UPnPDevice ParentDevice { get; private set; }
        public bool Root { get { return ParentDevice == null; } }
        public UPnPService[] Services { get { return _services.ToArray(); } }
        public UPnPDevice[] EmbeddedDevices { get { return _embedded.ToArray(); } }
        /// <summary>Seconds the announcement is valid (CACHE-CONTROL max-age).</summary>
        internal int MaxAge { get; set; }
        internal DateTime LastSeen { get; set; }

        /// <summary>The services of a type (e.g. "urn:schemas-upnp-org:service:AVTransport:1"), here and in embedded devices.</summary>
        public UPnPService[] GetServices(string serviceUrn)
        {
            var found = new List<UPnPService>();
            found.AddRange(_services.Where(s => s.ServiceURN.StartsWith(TrimVersion(serviceUrn), StringComparison.OrdinalIgnoreCase)));
            foreach (UPnPDevice d in _embedded) found.AddRange(d.GetServices(serviceUrn));
            return found.ToArray();
        }

        public UPnPService GetService(string serviceId)
        {
            return _services.FirstOrDefault(s => s.ServiceID == serviceId)
                ?? _embedded.Select(d => d.GetService(serviceId)).FirstOrDefault(s => s != null);
        }

        private static string TrimVersion(string urn)
        {
            int colon = urn.LastIndexOf(':');
            return colon > 0 && urn.Substring(colon + 1).All(char.IsDigit) ? urn.Substring(0, colon) : urn;
        }

        public override string ToString() { return FriendlyName + " (" + UniqueDeviceName + ")"; }

        /// <summary>Reads the description document at <paramref name="location"/> and the SCPDs of all services.</summary>
        internal static UPnPDevice Load(string location)
        {
            var doc = new XmlDocument();
            doc.LoadXml(Http.Get(location));
            var ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("d", DeviceNs);
            var locationUri = new Uri(location);
            XmlNode urlBase = doc.SelectSingleNode("/d:root/d:URLBase", ns);
            Uri baseUri = urlBase != null && Uri.IsWellFormedUriString(urlBase.InnerText.Trim(), UriKind.Absolute) ? new Uri(urlBase.InnerText.Trim()) : locationUri;
            XmlNode device = doc.SelectSingleNode("/d:root/d:device", ns);
            if (device == null)
                throw new FormatException("No device in the description at " + location);
            IPAddress address;
            if (!IPAddress.TryParse(locationUri.Host, out address))
                address = Dns.GetHostAddresses(locationUri.Host).First();
            return Parse(device, ns, baseUri, location, new IPEndPoint(address, locationUri.Port), null);
        }

        private static UPnPDevice Parse(XmlNode node, XmlNamespaceManager ns, Uri baseUri, string location, IPEndPoint remote, UPnPDevice parent)
        {
            Func<string, string> text = name => { XmlNode n = node.SelectSingleNode("d:" + name, ns); return n == null ? "" : n.InnerText.Trim(); };
            string udn = text("UDN");
            var device = new UPnPDevice
            {
                FriendlyName = text("friendlyName"), DeviceURN = text("deviceType"), Manufacturer = text("manufacturer"),
                ManufacturerURL = text("manufacturerURL"), ModelName = text("modelName"), ModelDescription = text("modelDescription"),
                ModelNumber = text("modelNumber"), SerialNumber = text("serialNumber"), PresentationURL = text("presentationURL"),
                UniqueDeviceName = udn.StartsWith("uuid:", StringComparison.OrdinalIgnoreCase) ? udn.Substring(5) : udn,
                LocationURL = location, BaseURL = baseUri, RemoteEndPoint = remote, ParentDevice = parent, LastSeen = DateTime.UtcNow
            };
            foreach (XmlNode s in node.SelectNodes("d:serviceList/d:service", ns))
            {
                Func<string, string> st = name => { XmlNode n = s.SelectSingleNode("d:" + name, ns); return n == null ? "" : n.InnerText.Trim(); };
                var service = new UPnPService(device, st("serviceType"), st("serviceId"), new Uri(baseUri, st("SCPDURL")),
                    new Uri(baseUri, st("controlURL")), st("eventSubURL").Length > 0 ? new Uri(baseUri, st("eventSubURL")) : null);
                try { service.LoadDescription(); }
                catch (Exception) { /* a service without a readable SCPD still has its URLs */ }
                device._services.Add(service);
            }
            foreach (XmlNode d in node.SelectNodes("d:deviceList/d:device", ns))
                device._embedded.Add(Parse(d, ns, baseUri, location, remote, device));
            return device;
        }
    }
}

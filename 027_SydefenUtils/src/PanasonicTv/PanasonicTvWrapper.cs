/*
 * Controls one Panasonic device, found by UUID, through a second UPnP library. Init builds the
 * UDN, looks up the device and keeps its ProAV control service; after that, SendCommand and
 * SendInquiry invoke actions on that service. ShowUrl does not use the device lookup: it fills an
 * HbbTV application-discovery XML with the target URL and POSTs it to the given application
 * address.
 */
namespace Sydefen.Utils.PanasonicTv
{
    using ManagedUPnP;
    using System;
    using System.Net.Sockets;

    public class PanasonicTvWrapper
    {
        PanasonicTvPlayer _panasonicPlayer;
        Device _device = null;
        Service _controlService = null;
        string _deviceUuid;
        string _deviceUdn;
        public PanasonicTvWrapper(string playerUuid)
        {   
            _deviceUuid = playerUuid;
        }

        /// <summary>
        /// Success depends on _device, not on ip. A device whose description URL cannot be parsed
        /// still returns true, but with an error text set.
        /// </summary>
        public bool Init(ref string ip, ref string error)
        {
            error = "";
            _deviceUdn = string.Format("uuid:{0}", _deviceUuid);
            ip = GetDevice(_deviceUdn);
            if (string.IsNullOrEmpty(ip))
            {
                error = "Device with uuid " + _deviceUuid + " not found";
            }
            return _device != null;
        }
        string GetDevice(string devUDN)
        {
            string ip = string.Empty;
            try
            {
                // Searches both IPv4 and IPv6. If any exception occurs, ip is left empty, while
                // _device may already hold a found device.
                _device = Discovery.FindDeviceByUDN(devUDN, AddressFamilyFlags.IPv4 | AddressFamilyFlags.IPv6);
                if (_device != null)
                {
                    Uri uri;
                    if (Uri.TryCreate(_device.DocumentURL, UriKind.RelativeOrAbsolute, out uri))
                    {
                        ip = uri.Host;
                    }
                    foreach (Service s in _device.Services)
                    {
                        // If several services match, the last one is kept. If none match,
                        // _controlService keeps its previous value.
                        if (s.FriendlyServiceTypeIdentifier.Equals("p00ProAVControlService:1"))
                        {
                            _controlService = s;
                        }
                    }
                }

            }
            catch (Exception)
            {
                ip = string.Empty;
            }

            return ip;
        }

        public void SendCommand(string command)
        {
            // Needs an Init that found the control service. The command string is passed as the
            // action's only argument.
            _controlService.InvokeAction("X_SendCtrlCmd", new object[] { command });
        }

        /// <summary>
        /// Works like SendCommand but uses the inquiry action and returns its result array.
        /// </summary>
        public object[] SendInquiry(string inquiry)
        {
            return _controlService.InvokeAction("X_SendInquiryCmd", new object[] { inquiry });
        }

        public bool ShowUrl(string applicationUrl, Uri urlToShow, ref string error)
        {            
            // #SERVER# and #FILE# are placeholders replaced below. The rest of the XML is sent
            // unchanged.
            string body = "<?xml version=\"1.0\" encoding=\"UTF-8\"?> <mhp:ServiceDiscovery xmlns:mhp=\"urn:dvb:mhp:2009\" xmlns:ipi=\"urn:dvb:metadata:iptv:sdns:2008-1\" xmlns:tva=\"urn:tva:metadata:2005\" xmlns:mpeg7=\"urn:tva:mpeg7:2005\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:schemaLocation=\"urn:dvb:mhp:2009 mis_xmlait.xsd\"><mhp:ApplicationDiscovery DomainName=\"hbbtv.org\"><mhp:ApplicationList><mhp:Application><mhp:appName Language=\"eng\">SYDEFEN</mhp:appName><mhp:applicationIdentifier><mhp:orgId>112</mhp:orgId><mhp:appId>3893</mhp:appId></mhp:applicationIdentifier><mhp:applicationDescriptor><mhp:type><mhp:OtherApp>application/vnd.hbbtv.xhtml+xml</mhp:OtherApp></mhp:type><mhp:controlCode>AUTOSTART</mhp:controlCode><mhp:visibility>VISIBLE_ALL</mhp:visibility><mhp:serviceBound>false</mhp:serviceBound><mhp:priority>1</mhp:priority><mhp:version>00</mhp:version><mhp:mhpVersion><mhp:profile>1</mhp:profile><mhp:versionMajor>1</mhp:versionMajor><mhp:versionMinor>4</mhp:versionMinor><mhp:versionMicro>1</mhp:versionMicro></mhp:mhpVersion></mhp:applicationDescriptor><mhp:applicationTransport xsi:type=\"mhp:HTTPTransportType\"><mhp:URLBase>#SERVER#</mhp:URLBase></mhp:applicationTransport><mhp:applicationLocation>#FILE#</mhp:applicationLocation></mhp:Application></mhp:ApplicationList></mhp:ApplicationDiscovery></mhp:ServiceDiscovery>";
            string server = urlToShow.AbsoluteUri;
            string file = "/index.html";
            if (urlToShow.AbsolutePath != "/")
            {
                server = urlToShow.AbsoluteUri.Replace(urlToShow.AbsolutePath, "");
            }
            file = urlToShow.AbsolutePath;
            body = body.Replace("#SERVER#", server).Replace("#FILE#", file);

            string response;            
            return Sydefen.Utils.NetworkAndWebClasses.WebRequests.Request("http://" + applicationUrl + "/HbbTV", null, null, body, 10000, Definitions.WebRequestTypes.POST, Definitions.QueryFormat.URL, out response, out error, false);            
        }
        

    }
}

/*
 * Finds Panasonic devices over UPnP. StartScan creates a smart control point, and its device-added
 * callback filters devices by manufacturer. For a remote-controller device, the description URL is
 * fetched and the Application-URL response header is stored under a shortened device name. A ProAV
 * controller that has the control service is added to Players once per unique device name.
 * TopologyChanged fires every time such a ProAV device is reported, whether or not it was already
 * in the list.
 */
namespace Sydefen.Utils.PanasonicTv
{
    using Sydefen.Definitions;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using OpenSource.UPnP;
    using Sydefen.Utils.NetworkAndWebClasses;
    using System.Net;

    public class PanasonicTvDiscovery
    {
        IList<PanasonicTvPlayer> players = new List<PanasonicTvPlayer>();
        /// <summary>
        /// Keyed by the device name with its second dash-separated group removed. The first
        /// Application-URL seen for a key is kept.
        /// </summary>
        public Dictionary<string, string> ApplicationUrls = new Dictionary<string, string>();

        public IList<PanasonicTvPlayer> Players 
        { 
            get { return this.players; }
            set { this.players = value; }
        }

        public event System.Action TopologyChanged;

        private Timer stateChangedTimer;

        private UPnPSmartControlPoint ControlPoint { get; set; }

        public virtual void StartScan()
        {           
            // Each call creates a new control point and replaces the previous reference. Found
            // devices arrive through OnDeviceAdded.
            ControlPoint = new UPnPSmartControlPoint(OnDeviceAdded);            
        }

        private void OnServiceAdded(UPnPSmartControlPoint sender, UPnPService service)
        {
            
        }

        private void OnDeviceAdded(UPnPSmartControlPoint cp, UPnPDevice device)
        {
            // Matching ignores case and works on substrings, so any manufacturer string that
            // contains the word passes.
            if (!device.Manufacturer.ToLower().Contains("panasonic"))
            {
                return;
            }

            if (device.DeviceURN_Prefix == "urn:panasonic-com:device:p00RemoteController:")
            {
                string url = device.LocationURL;
                string response;
                string replyText;
                Dictionary<string, string> headers;
                HttpStatusCode status;
                // GET request with a 2000 timeout. If it fails, no URL is recorded and the method
                // goes on to the ProAV check.
                if (WebRequests.Request(url, null, null, null, 2000, WebRequestTypes.GET, QueryFormat.URL, out response, out status, out replyText, out headers))
                {
                    if (headers.ContainsKey("Application-URL"))
                    {
                        string[] theUDN = device.UniqueDeviceName.Split('-');
                        string theId = device.UniqueDeviceName;
                        // Example: a name made of five dash groups a-b-c-d-e becomes the key
                        // a-c-d-e. Any other group count keeps the full name as the key.
                        if (theUDN.Length == 5)
                        {
                            theId = theUDN[0] + "-" + theUDN[2] + "-" + theUDN[3] + "-" + theUDN[4];
                        }
                        if (!ApplicationUrls.ContainsKey(theId))
                        {
                            ApplicationUrls.Add(theId, headers["Application-URL"]);
                        }
                    }
                }
            }
            // A remote-controller device also returns here, so only ProAV controllers reach the
            // player list.
            if (device.DeviceURN_Prefix != "urn:panasonic-com:device:p00ProAVController:")
            {
                return;
            }

            SimpleTrace.Info("found player " + device);
            var avTransportService = device.GetService("urn:upnp-org:serviceId:p00ProAVControlService");
            if (avTransportService != null)
            {
                // Looking up by the full unique device name keeps one player per device when the
                // callback repeats.
                var existing = players.FirstOrDefault(p => p.UUID == device.UniqueDeviceName);
                if (existing == null)
                {
                    existing = new PanasonicTvPlayer
                    {
                        Name = device.FriendlyName,
                        UUID = device.UniqueDeviceName,
                        IP = device.RemoteEndPoint.Address.ToString(),

                    };
                    Players.Add(existing);
                }
                if (TopologyChanged!=null)
                {
                    TopologyChanged();
                }
            }
        }
        private void topologyServieSubscribeHandler(UPnPService service, bool subscribeok)
        {
            if (!subscribeok)
            {
                return;
            }
            if (TopologyChanged!=null)
            {
                TopologyChanged();
            }
        }

        private void OnZoneGroupStateChanged(UPnPStateVariable sender, object newvalue)
        {
            SimpleTrace.Info(sender.Value.ToString());            
        }



    }
}

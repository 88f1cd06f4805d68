/*
 * Controls one UPnP media renderer through ManagedUPnP. A StartClient overload takes the device's
 * local UID, either directly or read from the XML that an HTTP status page returns. It builds the
 * device UDN from that UID, discovers the device, binds its RenderingControl and AVTransport
 * services and subscribes to their state-variable events. Commands go through DoInvokeActions or
 * DoAction, which map action names onto UPnP actions of those two services, always with instance
 * 0. GetPlayerState polls both services, parses the returned DIDL-Lite metadata into cached fields
 * and copies them into a dictionary. Command and query methods log exceptions through SimpleTrace
 * rather than throwing them.
 */
using Sydefen.Definitions;
using ManagedUPnP;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Timers;
using System.Xml;
using System.Windows.Forms;

namespace Sydefen.ComponentProvider.Components.SonosConnection
{
    /// <summary>
    /// Holds at most one bound device at a time: the fields below are overwritten on each
    /// discovery, and all commands act on whichever services were bound last.
    /// </summary>
    public class SonosControllerNeu
    {
        #region Members

        /// <summary>
        /// Local UID of the player. It forms the UDN used for discovery and the queue URI used by
        /// PlayFromPlayList, so it must be set before either of those runs.
        /// </summary>
        string _localUID = string.Empty;
        /// <summary>
        /// Set only by Initialize(string UUID). The reconnect timer uses it to rediscover the
        /// device.
        /// </summary>
        string _deviceUDN = string.Empty;

        /// <summary>
        /// PlayRadioChannel checks an incoming station against both prefixes and adds the mp3radio
        /// prefix only when neither one is present.
        /// </summary>
        public const string _SenderUrlPrefix_Mp3Radio = @"x-rincon-mp3radio://";
        public const string _SenderUrlPrefix_SonosRadio = @"x-sonosapi-radio:";

        /// <summary>
        /// DIDL-Lite item template for a broadcast stream. Callers replace the {%1} placeholder
        /// with a title through string.Replace, not string.Format, so the braces need no escaping.
        /// </summary>
        const string _SenderUrlSetAVTransportMetaData = "<DIDL-Lite xmlns:dc=\"http://purl.org/dc/elements/1.1/\" xmlns:upnp=\"urn:schemas-upnp-org:metadata-1-0/upnp/\" xmlns:r=\"urn:schemas-rinconnetworks-com:metadata-1-0/\" xmlns=\"urn:schemas-upnp-org:metadata-1-0/DIDL-Lite/\"><item id=\"-1\" parentID=\"-1\" restricted=\"true\"><dc:title>{%1}</dc:title><upnp:class>object.item.audioItem.audioBroadcast</upnp:class><desc id=\"cdudn\" nameSpace=\"urn:schemas-rinconnetworks-com:metadata-1-0/\">SA_RINCON65031_</desc></item></DIDL-Lite>\"";
        /// <summary>
        /// Combined with the local UID and "#0" to address the player's own queue.
        /// </summary>
        const string _StartPlayListUriPrefix = @"x-rincon-queue:";

        /// <summary>
        /// Cached metadata from the last poll. GetPositionInfo and GetMediaInfo write these fields
        /// and GetPlayerState reads them. A failed poll can leave values from an earlier call in
        /// place.
        /// </summary>
        string RadioStation = string.Empty;
        string StreamContent = string.Empty;
        string Album = string.Empty;
        string Creator = string.Empty;
        string AlbumArtist = string.Empty;
        string AVTransportURI = string.Empty;
        /// <summary>
        /// Serialises GetMediaInfo, so two concurrent polls cannot interleave their writes to
        /// AVTransportURI and RadioStation.
        /// </summary>
        object _Lock = new object();
        string TrackURI = string.Empty;
        string CoverImagePath = string.Empty;

#endregion

        #region Events

        /// <summary>
        /// Single event for changes on both services. The sender is this controller, not the
        /// ManagedUPnP service that raised the change.
        /// </summary>
        public event StateVariableChangedEventHandler OnStateVariableChanged;

        #endregion

        #region Properties

        ManagedUPnP.Service _RenderingControlService = null;
        /// <summary>
        /// Write-only, so a caller can inject a service without discovery. GetUPnPServices and the
        /// reconnect timer overwrite it whenever they find a matching service.
        /// </summary>
        public ManagedUPnP.Service RenderingControlService
        {
            set { _RenderingControlService = value; }
        }

        ManagedUPnP.Service _AVTransportService = null;
        /// <summary>
        /// Write-only injection point for the transport service. Discovery overwrites it in the
        /// same way.
        /// </summary>
        public ManagedUPnP.Service AVTransportService
        {
            set { _AVTransportService = value; }
        }
        #endregion

        #region Methods


        /// <summary>
        /// Wraps Initialize so that exceptions, for example from parsing the status XML, are logged
        /// and produce an empty return value. The returned string is the host taken from the device
        /// description URL, or empty when nothing was found.
        /// </summary>
        public string StartClient(string host,int port, out string error)
        {
            string sReturn = string.Empty;
            error = "";
            try
            {
                sReturn = Initialize(host, port,out error);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return sReturn;
        }

        /// <summary>
        /// Same as the other overload, but the caller supplies the UID and no HTTP request is made.
        /// </summary>
        public string StartClient(string UUID)
        {
            string sReturn = string.Empty;
            try
            {
                sReturn = Initialize(UUID);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return sReturn;
        }

        /// <summary>
        /// Stores the UID and its UDN in fields so that ReconnectTimer_Elapsed can repeat discovery
        /// later. Returns the device host, not an error text, and the host is empty when discovery
        /// fails.
        /// </summary>
        public string Initialize(string UUID)
        {
            string sError = string.Empty;
            _localUID = UUID;
            // Example: a UUID of "abc" gives the UDN "uuid:abc_MR".
            _deviceUDN = string.Format("uuid:{0}_MR", _localUID);

            sError = GetUPnPServices(_deviceUDN);


            return sError;

        }
        /// <summary>
        /// Unlike the UUID overload, this one keeps the UDN in a local variable, so _deviceUDN is
        /// not updated here.
        /// </summary>
        public string Initialize(string host,int port, out string error)
        {
            string sError = string.Empty;

            // The result is ignored. If the status request fails, _localUID keeps its previous
            // value, so the UDN is built from that value (initially empty).
            bool bRet = SetLocalUUID(host,port,out error);

            string deviceUDN = string.Format("uuid:{0}_MR", _localUID);
            sError = GetUPnPServices(deviceUDN);


            return sError;
        }

        /// <summary>
        /// Fetches the status XML and takes the inner XML of the first LocalUID element anywhere in
        /// the document. An XML parse error is not caught here and propagates to the caller.
        /// </summary>
        public bool SetLocalUUID(string ip,int port,out string error)
        {
            string strInfo;
            bool retVal = GetSonosSupportInfo(ip,port,out strInfo,out error);

            //Save the local UUID
            if (string.Empty != strInfo)
            {
                StringReader sr = new StringReader(strInfo);

                XmlTextReader xml = new XmlTextReader(sr);
                // With a null resolver, external entities and DTDs referenced by the response are
                // not fetched while the document loads.
                xml.XmlResolver = null;
                XmlDocument xmlDoc = new XmlDocument();

                xmlDoc.Load(xml);

                XmlNode node;
                // If no LocalUID element exists, _localUID keeps its old value while the method
                // still returns true.
                node = xmlDoc.SelectSingleNode("//LocalUID");
                if (node != null)
                {
                    _localUID = node.InnerXml;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Performs an HTTP GET on /status/zp at the given ip and port and reads the whole body as
        /// UTF-8. It returns true only if the body was read. On any exception the response is set
        /// to empty, the exception message goes to error, and the method returns false.
        /// </summary>
        public bool GetSonosSupportInfo(string ip, int port, out string strResponse, out string error)
        {
            error = string.Empty;
            bool bReturn = false;
            try
            {
                    //Send request to gateway
                WebRequest req = WebRequest.Create(
                    "http://" + ip + ":" + port + "/status/zp");

                // Throws a WebException for a non-success status or an unreachable host, which the
                // catch below turns into a false return.
                WebResponse response = req.GetResponse();

                    Stream stream = response.GetResponseStream();
                    StreamReader sr = new StreamReader(stream, Encoding.UTF8);
                    strResponse = sr.ReadToEnd();
                    sr.Close();
                    bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                strResponse = string.Empty;
                error = ex.Message;
            }

            return bReturn;
        }

        /// <summary>
        /// Finds the device by UDN over IPv4 and IPv6 and binds its two services by type. Returns
        /// the host part of the device's description URL. Returns empty if the device is not found,
        /// the URL cannot be parsed, or discovery throws.
        /// </summary>
        private string GetUPnPServices(string devUDN)
        {
            string hostIP = string.Empty;

            try
            {
                // The result is stored in _CurrentDevice, so ReconnectTimer_Elapsed can later
                // rebind services without running discovery again.
                _CurrentDevice = ManagedUPnP.Discovery.FindDeviceByUDN(devUDN, AddressFamilyFlags.IPv4 | AddressFamilyFlags.IPv6);

                if (null != _CurrentDevice)
                {
                    Uri uri = null;
                    // A relative URL would parse but have no host, and uri.Host would throw for
                    // it. Any throw lands in the catch, which returns empty.
                    if (Uri.TryCreate(_CurrentDevice.DocumentURL, UriKind.RelativeOrAbsolute, out uri))
                    {
                        hostIP = uri.Host;
                    }
                    // If a service type is not present, the field keeps whatever service was bound
                    // before.
                    foreach (ManagedUPnP.Service service in _CurrentDevice.Services)
                    {
                        if (service.FriendlyServiceTypeIdentifier.Equals("RenderingControl:1"))
                        {
                            _RenderingControlService = service;
                        }
                        else if (service.FriendlyServiceTypeIdentifier.Equals("AVTransport:1"))
                        {
                            _AVTransportService = service;
                        }
                    }

                    if (null != _AVTransportService)
                    {
                        // Removing the handler before adding it keeps exactly one subscription
                        // when this runs again, because delegates that share a target and method
                        // compare equal. Without the removal, each rediscovery would raise
                        // OnStateVariableChanged one more time per change.
                        _AVTransportService.StateVariableChanged -= new StateVariableChangedEventHandler(_AVTransportService_StateVariableChanged);
                        _AVTransportService.StateVariableChanged += new StateVariableChangedEventHandler(_AVTransportService_StateVariableChanged);
                    }
                    if (null != _RenderingControlService)
                    {
                        _RenderingControlService.StateVariableChanged -= new StateVariableChangedEventHandler(_RenderingControlService_StateVariableChanged);
                        _RenderingControlService.StateVariableChanged += new StateVariableChangedEventHandler(_RenderingControlService_StateVariableChanged);
                    }
                }

            }
            catch (Exception)
            {
                // Errors surface only as an empty host string and are not logged.
                hostIP = string.Empty; ;
            }
            return hostIP;
        }

        /// <summary>
        /// Creates the 30-second reconnect timer and attaches its handler. Timer.Elapsed fires on a
        /// thread-pool thread, so the handler runs concurrently with calls made on the caller's
        /// thread.
        /// </summary>
        private void InitTimer()
        {
            try
            {
                ReconnectTimer = new System.Timers.Timer(30000);
                ReconnectTimer.Elapsed += new ElapsedEventHandler(ReconnectTimer_Elapsed);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Acts on each tick. If no device has been found yet, it runs discovery again with the
        /// stored UDN. Otherwise it rebinds and resubscribes the services of the known device
        /// without a new search.
        /// </summary>
        private void ReconnectTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                if (_CurrentDevice == null)
                {
                    // _deviceUDN is set only by Initialize(string UUID), so this search uses
                    // whatever UDN that overload last stored.
                    GetUPnPServices(_deviceUDN);
                }
                else
                {
                    SimpleTrace.Error(_CurrentDevice.Services.Count.ToString());
                    // Same binding and resubscription as in GetUPnPServices. The remove-then-add
                    // pattern keeps repeated ticks from stacking handlers.
                    foreach (Service service in _CurrentDevice.Services)
                    {
                        if (service.FriendlyServiceTypeIdentifier.Equals("RenderingControl:1"))
                        {
                            _RenderingControlService = service;
                        }
                        else if (service.FriendlyServiceTypeIdentifier.Equals("AVTransport:1"))
                        {
                            _AVTransportService = service;
                        }
                    }

                    if (null != _AVTransportService)
                    {
                        _AVTransportService.StateVariableChanged -= new StateVariableChangedEventHandler(_AVTransportService_StateVariableChanged);
                        _AVTransportService.StateVariableChanged += new StateVariableChangedEventHandler(_AVTransportService_StateVariableChanged);
                    }
                    if (null != _RenderingControlService)
                    {
                        _RenderingControlService.StateVariableChanged -= new StateVariableChangedEventHandler(_RenderingControlService_StateVariableChanged);
                        _RenderingControlService.StateVariableChanged += new StateVariableChangedEventHandler(_RenderingControlService_StateVariableChanged);
                    }
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Forwards rendering changes such as volume and mute. Exceptions thrown by subscribers are
        /// logged here instead of propagating back into the service that raised the event.
        /// </summary>
        void _RenderingControlService_StateVariableChanged(object sender, StateVariableChangedEventArgs e)
        {
            try
            {
                // Reading the delegate and calling it are separate steps, so an unsubscribe on
                // another thread between them could leave a null invoke. Such an exception is
                // caught below.
                if (OnStateVariableChanged != null)
                {
                    OnStateVariableChanged(this, e);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Forwards transport changes through the same event, so subscribers must tell the source
        /// apart from the event arguments.
        /// </summary>
        void _AVTransportService_StateVariableChanged(object sender, StateVariableChangedEventArgs e)
        {
            try
            {
                if (OnStateVariableChanged != null)
                {
                    OnStateVariableChanged(this, e);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Public command entry point. For PlayMediaFile, PlayRadioChannel and PlayFromPlayList it
        /// first sets the source and then sends a separate Play, because setting a transport URI
        /// alone does not start playback. Volume, AddToPlayList, Mute and JoinGroup pass arg
        /// straight through to DoAction.
        /// </summary>
        public void DoInvokeActions(string action, object arg)
        {
            object oResult = new object();
            try
            {


                if (action == "PlayMediaFile")
                {
                    DoAction(action, arg);
                    DoAction("Play", null);
                }
                else if (action == "PlayRadioChannel")
                {
                    DoAction(action, arg);
                    DoAction("Play", null);
                }
                else if (action == "Volume")
                {
                    DoAction(action, arg);
                }
                else if (action == "AddToPlayList")
                {
                    DoAction(action, arg);
                }
                else if (action == "PlayFromPlayList")
                {
                    DoAction(action, arg);
                    DoAction("Play", null);
                }
                else if (action == "Mute")
                {
                    DoAction(action, arg);
                }
                else if (action == "JoinGroup")
                {
                    DoAction(action, arg);
                }
                else
                {
                    // Every other action, such as Stop, Pause, Next or VolumeUp, runs only when
                    // arg is a boxed true. A null or non-bool arg makes the cast throw, which is
                    // logged, and nothing is sent.
                    if ((bool)arg)
                        DoAction(action, arg);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Maps an action name to a single UPnP call. The first argument is always instance 0, and
        /// volume and mute calls use the Master channel. An unknown action name, or a needed
        /// service that is still null, does nothing without any message. Exceptions are logged, and
        /// the transport's Dead flag is logged in addition.
        /// </summary>
        public void DoAction(string action, object arg)
        {
            object oResult = new object();
            try
            {

                if (action == "VolumeUp" || action == "VolumeDown")
                {
                    int d = 0;
                    // The step is fixed: VolumeUp sends +5 and VolumeDown sends -5 as a relative
                    // adjustment. arg is ignored.
                    d = (action == "VolumeUp") ? d + 5 : d - 5;

                    object[] parms = new object[3];
                    parms[0] = 0;
                    parms[1] = "Master";
                    parms[2] = (int)d;

                    if (null != _RenderingControlService)
                    {
                        oResult = (object[])_RenderingControlService.InvokeAction("SetRelativeVolume", parms);
                    }

                }
                else if (action == "Play")
                {

                    object[] parms = new object[2];
                    parms[0] = 0;
                    // The second argument is the playback speed, 1 for normal speed.
                    parms[1] = 1;

                    if (null != _AVTransportService)
                    {
                        oResult = (object[])_AVTransportService.InvokeAction("Play", parms);
                    }
                }
                else if (action == "Volume")
                {

                    // Convert.ToInt32 accepts strings and other numeric types. A non-numeric
                    // string throws a FormatException, which is logged, and nothing is sent.
                    object[] parms = new object[3] { 0, "Master", Convert.ToInt32(arg) };

                    if (null != _RenderingControlService)
                    {
                        oResult = (object[])_RenderingControlService.InvokeAction("SetVolume", parms);
                    }

                }
                else if (action == "PlayFromPlayList")
                {

                    object[] parms = new object[3];

                    parms[0] = 0;
                    // Example: a local UID of "abc" gives "x-rincon-queue:abc#0". The queue URI
                    // uses the player's own UID, so it plays that player's queue.
                    parms[1] = _StartPlayListUriPrefix + _localUID + "#0";
                    parms[2] = "";

                    if (null != _AVTransportService)
                    {
                        oResult = (object[])_AVTransportService.InvokeAction("SetAVTransportURI", parms);
                    }

                }
                else if (action == "AddToPlayList")
                {

                    object[] parms = new object[5];

                    parms[0] = 0;
                    // The file path becomes an x-file-cifs URI through GetPath, and it is queued
                    // with empty metadata.
                    parms[1] = GetPath(arg.ToString());
                    parms[2] = "";
                    parms[3] = 0;
                    parms[4] = 1;

                    if (null != _AVTransportService)
                    {
                        oResult = (object[])_AVTransportService.InvokeAction("AddURIToQueue", parms);
                    }

                }
                else if (action == "ClearPlayList")
                {

                    object[] parms = new object[1];

                    parms[0] = 0;

                    if (null != _AVTransportService)
                    {
                        oResult = (object[])_AVTransportService.InvokeAction("RemoveAllTracksFromQueue", parms);
                    }

                }
                else if (action == "Stop")
                {

                    object[] parms = new object[1];

                    parms[0] = 0;

                    if (null != _AVTransportService)
                    {
                        oResult = (object[])_AVTransportService.InvokeAction(action, parms);
                    }

                }
                else if (action == "PlayRadioChannel")
                {

                    // arg becomes the DIDL title and is XML-escaped before it is inserted, so a
                    // name containing "<" or "&" still yields well-formed metadata.
                    string CurrentTrackMetaData = _SenderUrlSetAVTransportMetaData.Replace("{%1}", System.Security.SecurityElement.Escape(arg.ToString()));

                    object[] parms = new object[3];

                    parms[0] = 0;
                    string station = arg.ToString();
                    if (!station.StartsWith(_SenderUrlPrefix_SonosRadio) && !station.StartsWith(_SenderUrlPrefix_Mp3Radio))
                    {
                        station = _SenderUrlPrefix_Mp3Radio + station;
                    }
                    parms[1] = station;
                    parms[2] = CurrentTrackMetaData;

                    if (null != _AVTransportService)
                    {
                        oResult = (object[])_AVTransportService.InvokeAction("SetAVTransportURI", parms);
                    }

                }
                else if (action == "Pause")
                {

                    object[] parms = new object[1];

                    parms[0] = 0;

                    if (null != _AVTransportService)
                    {
                        oResult = (object[])_AVTransportService.InvokeAction("Pause", parms);
                    }

                }
                else if (action == "Next")
                {

                    object[] parms = new object[1];

                    parms[0] = 0;

                    if (null != _AVTransportService)
                    {
                        oResult = (object[])_AVTransportService.InvokeAction("Next", parms);
                    }

                }
                else if (action == "Previous")
                {

                    object[] parms = new object[1];

                    parms[0] = 0;

                    if (null != _AVTransportService)
                    {
                        oResult = (object[])_AVTransportService.InvokeAction("Previous", parms);
                    }

                }
                else if (action == "Mute")
                {

                    // Toggles mute by reading the current state first. If that read fails, GetMute
                    // returns false, so the call below sets mute to true.
                    bool currentMute = GetMute();
                    object[] parms = new object[3] { 0, "Master", !currentMute };

                    if (null != _RenderingControlService)
                    {
                        oResult = (object[])_RenderingControlService.InvokeAction("SetMute", parms);
                    }

                }
                else if (action == "JoinGroup")
                {

                    string CurrentTrackMetaData = _SenderUrlSetAVTransportMetaData.Replace("{%1}", arg.ToString());

                    object[] parms = new object[3];

                    parms[0] = 0;
                    // Points this player's transport at another player's UID: arg "abc" gives
                    // "x-rincon:abc", sent with empty metadata.
                    parms[1] = "x-rincon:" + arg.ToString();
                    parms[2] = "";

                    if (null != _AVTransportService)
                    {
                        oResult = (object[])_AVTransportService.InvokeAction("SetAVTransportURI", parms);
                    }

                }
                else if (action == "PlayMediaFile")
                {
                    string computerName = SystemInformation.ComputerName.ToString();
                    int dp = arg.ToString().IndexOf(":", 1, 1);

                    object[] parms = new object[3];

                    parms[0] = 0;
                    // The source is set with empty metadata. DoInvokeActions sends Play
                    // afterwards.
                    parms[1] = GetPath(arg.ToString());
                    parms[2] = "";

                    if (null != _AVTransportService)
                    {
                        oResult = (object[])_AVTransportService.InvokeAction("SetAVTransportURI", parms);
                    }
                }


            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
                // Checked after the logging so that a disconnected service can be told apart from
                // other failures in the trace.
                if (_AVTransportService != null && _AVTransportService.Dead)
                    SimpleTrace.DebugError(_AVTransportService.Dead.ToString());
            }
        }

        /// <summary>
        /// The order matters. GetPlay, GetPositionInfo and GetMediaInfo fill the Play field and the
        /// cached metadata fields, and the dictionary entries below only copy those fields. If a
        /// step throws, the caller gets the entries added so far.
        /// </summary>
        public Dictionary<string, object> GetPlayerState()
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            try
            {
                // Return values are ignored here. Each call is made only for the fields it
                // updates.
                GetPlay();
                GetPositionInfo();
                GetMediaInfo();

                data.Add("Mute", GetMute());
                data.Add("Volume", GetVolume());
                data.Add("Play", Play);
                data.Add("RadioStation", this.RadioStation);
                data.Add("StreamContent", this.StreamContent);
                data.Add("Album", this.Album);
                data.Add("Creator", this.Creator);
                data.Add("AlbumArtist", this.AlbumArtist);
                data.Add("AVTransportURI", this.AVTransportURI);

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return data;
        }

        /// <summary>
        /// Returns the text of the first dc:title element in a DIDL-Lite fragment. Returns empty if
        /// the XML is invalid or the element is missing.
        /// </summary>
        string GetTitle(string TrackMetaData)
        {
            string sTitle = string.Empty;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(TrackMetaData);
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                nsmgr.AddNamespace("dc", @"http://purl.org/dc/elements/1.1/");
                XmlNode node = doc.SelectSingleNode("//dc:title", nsmgr);
                if (null != node)
                {
                    sTitle = node.InnerText;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return sTitle;
        }

        /// <summary>
        /// Queries GetTransportInfo and caches the result in the Play field. STOPPED and
        /// PAUSED_PLAYBACK map to false and PLAYING maps to true. Any other state, or a failed
        /// call, returns false and leaves the Play field unchanged.
        /// </summary>
        bool GetPlay()
        {
            bool play = false;
            try
            {

                object transportState = null;
                object rescode = null;
                object transportStatus = null;
                // The instance ID is boxed as uint, which matches the UPnP ui4 argument type
                // expected by the typed InvokeAction overload.
                object[] parms = new object[] { (uint)0 };

                if (null != _AVTransportService)
                {
                    _AVTransportService.InvokeAction<object, object, object>("GetTransportInfo", out transportState, out rescode, out transportStatus, parms);
                }

                // Only the first out value, the transport state, is inspected. The other two out
                // values are received but never read.
                if (null != transportState)
                {
                    if (transportState.Equals("STOPPED"))
                    {
                        play = false;
                        this.Play = false;
                    }
                    else if (transportState.Equals("PLAYING"))
                    {
                        play = true;
                        this.Play = true;
                    }
                    else if (transportState.Equals("PAUSED_PLAYBACK"))
                    {
                        play = false;
                        this.Play = false;
                    }
                }


            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return play;
        }

        /// <summary>
        /// Returns false when the service is missing, the call returns null, or anything throws.
        /// The Mute action relies on this default when it toggles.
        /// </summary>
        bool GetMute()
        {
            try
            {
                object currentMute = new bool[1];
                if (null != _RenderingControlService)
                {
                    object[] par = new object[2] { 0, "Master" };
                    currentMute = (object[])_RenderingControlService.InvokeAction("GetMute", par);
                    if (null != currentMute)
                    {
                        // The first output of GetMute is cast to bool. A value of any other type
                        // throws, and the catch turns that into false.
                        return (bool)((object[])currentMute)[0];
                    }
                    return false;
                }
                return false;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                return false;
            }

        }

        /// <summary>
        /// Returns 0 when the service is missing, the result is null, or anything throws. A device
        /// that is muted or unreachable therefore cannot be told apart from one at volume 0.
        /// </summary>
        ushort GetVolume()
        {
            ushort currentvolume = 0;
            try
            {

                object[] result = null;
                object[] parms = new object[2] { 0, "Master" };

                if (null != _RenderingControlService)
                {
                    result = _RenderingControlService.InvokeAction("GetVolume", parms);
                    if (null != result)
                    {
                        // An unboxing cast: it works only if the first result is a boxed ushort.
                        // Any other type throws, and the method returns 0.
                        currentvolume = (ushort)(result[0]);
                    }
                }


            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return currentvolume;
        }

        /// <summary>
        /// Reads GetMediaInfo, stores the current URI (third output) in AVTransportURI, and parses
        /// the URI metadata (fourth output) for the station title. The title is stored in
        /// RadioStation and returned. Empty metadata returns early and leaves RadioStation
        /// unchanged. A parse error clears RadioStation.
        /// </summary>
        string GetMediaInfo()
        {
            string sInfo = string.Empty;

            lock (_Lock)
            {
                object[] par = new object[1] { 0 };

                try
                {
                    if (null != _AVTransportService)
                    {
                        object[] result = _AVTransportService.InvokeAction("GetMediaInfo", par);

                        // Requires at least four outputs before indexing [2] and [3]. A shorter
                        // result leaves every field unchanged.
                        if ((null != result) && (result.Length > 3))
                        {
                            AVTransportURI = result[2] as string;

                            String Recource = (result[3] as String);
                            if (string.IsNullOrEmpty(Recource))
                            {
                                sInfo = string.Empty;
                                return sInfo;
                            }

                            XmlDocument L_doc_local = new XmlDocument();

                            // LoadXml rejects any text after the root element, so a trailing
                            // double quote is dropped first. Metadata built from the template
                            // above ends with such a quote.
                            if (Recource.EndsWith(@""""))
                            {
                                Recource = Recource.Substring(0, Recource.Length - 1);
                            }

                            // A raw "&flags=" or "&sn=" inside the metadata is not a valid XML
                            // entity and would make LoadXml throw. The ampersand is therefore
                            // replaced with "__" before parsing and restored in the title
                            // afterwards. Example: "a&sn=2" is parsed as "a__sn=2" and comes back
                            // as "a&sn=2".
                            if (Recource.Contains(@"x-sonosapi-radio"))
                            {
                                Recource = Recource.Replace(@"&flags=", @"__flags=");
                                Recource = Recource.Replace(@"&sn=", @"__sn=");
                            }

                            L_doc_local.LoadXml(Recource);

                            XmlNamespaceManager nsmgr = new XmlNamespaceManager(L_doc_local.NameTable);
                            nsmgr.AddNamespace("dc", @"http://purl.org/dc/elements/1.1/");
                            XmlNode node = L_doc_local.SelectSingleNode("//dc:title", nsmgr);
                            if (null != node)
                            {
                                sInfo = node.InnerText;

                                if (sInfo.Contains(@"x-sonosapi-radio"))
                                {
                                    sInfo = sInfo.Replace(@"__flags=", @"&flags=");
                                    sInfo = sInfo.Replace(@"__sn=", @"&sn=");
                                }
                                this.RadioStation = sInfo;
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                    sInfo = string.Empty;
                    this.RadioStation = sInfo;

                }
            }
            return sInfo;
        }

        /// <summary>
        /// Reads GetPositionInfo. It takes the track metadata (third output) and the track URI
        /// (fourth output), then fills StreamContent, Album, Creator and AlbumArtist. Empty
        /// metadata returns an empty title, and "NOT_IMPLEMENTED" returns null. In both cases the
        /// cached fields are not changed.
        /// </summary>
        string GetPositionInfo()
        {
            string sTitle = string.Empty;

            string TrackMetaData = string.Empty;
            string CurrentTrackURI = string.Empty;
            try
            {
                object[] par = new object[1] { 0 };

                if (null != _AVTransportService)
                {
                    object[] result = _AVTransportService.InvokeAction("GetPositionInfo", par);

                    // Only a length above 2 is checked before [3] is read. A result of exactly
                    // three elements throws, and the catch clears StreamContent.
                    if ((null != result) && (result.Length > 2))
                    {
                        TrackMetaData = result[2] as string;
                        CurrentTrackURI = result[3] as string;
                    }

                    if (string.IsNullOrEmpty(TrackMetaData))
                    {
                        sTitle = string.Empty;
                        return sTitle;
                    }

                    if (TrackMetaData == "NOT_IMPLEMENTED")
                    {
                        return null;
                    }

                    // Local files, recognisable by the x-file-cifs URI that GetPath produces, use
                    // the DIDL title as the display text. Streams use the r:streamContent element
                    // instead, which can differ from the station name.
                    if (CurrentTrackURI.StartsWith(@"x-file-cifs://"))
                    {
                        sTitle = GetTitle(TrackMetaData);
                        this.StreamContent = sTitle;

                    }
                    else
                    {
                        sTitle = GetStreamContent(TrackMetaData);
                        this.StreamContent = sTitle;

                    }
                    TrackURI = CurrentTrackURI;
                    this.Album = GetAlbum(TrackMetaData);
                    this.Creator = GetCreator(TrackMetaData);
                    this.AlbumArtist = GetAlbumArtist(TrackMetaData);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.Message);
                this.StreamContent = string.Empty;
            }
            return sTitle;

        }

        /// <summary>
        /// Returns the first upnp:album text. Returns null for "NOT_IMPLEMENTED", and empty when
        /// the element is missing or the XML is invalid.
        /// </summary>
        string GetAlbum(string TrackMetaData)
        {
            string _mAlbum = string.Empty;
            try
            {
                XmlDocument doc_local = new XmlDocument();
                if (TrackMetaData == "NOT_IMPLEMENTED")
                {
                    return null;
                }
                doc_local.LoadXml(TrackMetaData);
                XmlNamespaceManager nsmgr_local = new XmlNamespaceManager(doc_local.NameTable);
                nsmgr_local.AddNamespace("upnp", @"urn:schemas-upnp-org:metadata-1-0/upnp/");
                XmlNode node_local = doc_local.SelectSingleNode("//upnp:album", nsmgr_local);
                if (null != node_local)
                {
                    _mAlbum = node_local.InnerText;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                _mAlbum = string.Empty;
            }
            return _mAlbum;
        }

        /// <summary>
        /// Same as GetAlbum, but for dc:creator. A parse error leaves the value empty instead of
        /// resetting it explicitly.
        /// </summary>
        string GetCreator(string TrackMetaData)
        {
            string _mCreator = string.Empty;
            try
            {
                XmlDocument doc_local = new XmlDocument();
                if (TrackMetaData == "NOT_IMPLEMENTED")
                {
                    return null;
                }
                doc_local.LoadXml(TrackMetaData);
                XmlNamespaceManager nsmgr_local = new XmlNamespaceManager(doc_local.NameTable);
                nsmgr_local.AddNamespace("dc", @"http://purl.org/dc/elements/1.1/");
                XmlNode node_local = doc_local.SelectSingleNode("//dc:creator", nsmgr_local);
                if (null != node_local)
                {
                    _mCreator = node_local.InnerText;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return _mCreator;
        }

        /// <summary>
        /// Same as GetAlbum, but for the r:albumArtist element. It logs only the exception message,
        /// not the stack trace.
        /// </summary>
        string GetAlbumArtist(string TrackMetaData)
        {
            string _mAlbumArtist = string.Empty;
            try
            {
                XmlDocument doc_local = new XmlDocument();
                if (TrackMetaData == "NOT_IMPLEMENTED")
                {
                    return null;
                }
                doc_local.LoadXml(TrackMetaData);
                XmlNamespaceManager nsmgr_local = new XmlNamespaceManager(doc_local.NameTable);
                nsmgr_local.AddNamespace("r", @"urn:schemas-rinconnetworks-com:metadata-1-0/");
                XmlNode node_local = doc_local.SelectSingleNode("//r:albumArtist", nsmgr_local);
                if (null != node_local)
                {
                    _mAlbumArtist = node_local.InnerText;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.Message);
            }
            return _mAlbumArtist;
        }

        /// <summary>
        /// Returns the first r:streamContent text. Returns empty when the element is missing or the
        /// XML is invalid. Unlike its sibling parsers, it has no "NOT_IMPLEMENTED" check, because
        /// GetPositionInfo filters that case out beforehand.
        /// </summary>
        string GetStreamContent(string TrackMetaData)
        {
            string sTitle = string.Empty;
            try
            {
                XmlDocument doc_local = new XmlDocument();
                doc_local.LoadXml(TrackMetaData);
                XmlNamespaceManager nsmgr_local = new XmlNamespaceManager(doc_local.NameTable);
                nsmgr_local.AddNamespace("r", @"urn:schemas-rinconnetworks-com:metadata-1-0/");
                XmlNode node = doc_local.SelectSingleNode("//r:streamContent", nsmgr_local);
                if (null != node)
                {
                    sTitle = node.InnerText;

                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.Message);
            }

            return sTitle;
        }

        string GetPath(string UncOrAbsolutePath)
        {
            string path = null;
            try
            {
                path = UncOrAbsolutePath;
                // Examines only index 1, so a colon is recognised only right after a one-character
                // drive letter. An input shorter than two characters makes IndexOf throw, and the
                // catch returns the input without a prefix.
                int dp = UncOrAbsolutePath.IndexOf(":", 1, 1);
                if (dp == 1)
                {
                    path = UncOrAbsolutePath.Substring(dp + 1);
                    // Examines only index 0. For "C:Music", no backslash follows the colon, so one
                    // is added and the result is "\Music".
                    dp = path.IndexOf("\\", 0, 1);
                    if (dp < 0)
                    {
                        path = @"\" + path;
                    }
                    // The machine name comes from SystemInformation.ComputerName, which is the
                    // local NetBIOS name.
                    path = @"\\" + @SystemInformation.ComputerName.ToString() + path;
                }

                // Backslashes become forward slashes, so "\\host\x" turns into the URI form
                // "//host/x" after the scheme.
                path = @"x-file-cifs:" + path.Replace(@"\", @"/");

                return path;
            }
            catch (Exception ex)
            {
                // On failure, path still holds the raw input, or null if the input itself was
                // null.
                SimpleTrace.DebugError(ex.ToString());

                return path;
            }
        }

        /// <summary>
        /// Disposes every service of the current device and both bound service fields, then
        /// disables the reconnect timer and detaches its handler. Nothing here catches exceptions,
        /// so a throwing Dispose propagates to StopClient.
        /// </summary>
        private void UnInitialize()
        {
            if (_CurrentDevice != null)
            {
                // The device's services can be the same objects as the two fields below, so some
                // of them receive Dispose twice.
                foreach (Service aticon in _CurrentDevice.Services)
                {
                    aticon.Dispose();
                }
            }

            if (_RenderingControlService != null)
            {
                _RenderingControlService.Dispose();
            }
            if (_AVTransportService != null)
            {
                _AVTransportService.Dispose();
            }
            // The timer is disabled before the handler is removed, so no further ticks are
            // scheduled once the reference is dropped.
            if (ReconnectTimer != null)
            {
                ReconnectTimer.Enabled = false;
                ReconnectTimer.Elapsed -= new ElapsedEventHandler(ReconnectTimer_Elapsed);
                ReconnectTimer = null;
            }
        }

        /// <summary>
        /// Created by InitTimer with a 30000 ms interval and left to the default AutoReset.
        /// </summary>
        private System.Timers.Timer ReconnectTimer;

        public string DeviceIP = string.Empty;

        /// <summary>
        /// Releases the services and stops the reconnect timer. It leaves _CurrentDevice and the
        /// service fields pointing at the disposed objects.
        /// </summary>
        public void StopClient()
        {
            UnInitialize();
        }

        #endregion

        #region Private Methods

        #endregion


        /// <summary>
        /// Set by GetUPnPServices. The reconnect timer uses it to choose between a new discovery
        /// and rebinding.
        /// </summary>
        private ManagedUPnP.Device _CurrentDevice = null;

        /// <summary>
        /// Last transport state read by GetPlay. It changes only on STOPPED, PLAYING or
        /// PAUSED_PLAYBACK.
        /// </summary>
        bool Play;


        object _lock = new object();
    }
}

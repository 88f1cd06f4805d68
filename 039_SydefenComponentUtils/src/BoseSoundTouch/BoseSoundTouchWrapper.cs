/*
 * Gives callers one object per device: request-style control calls forwarded to ControlFunctions
 * with the stored connection settings, and a websocket on port 8080 whose pushed XML update
 * messages are parsed into typed events. Init is needed only for the events; the Control_ calls
 * work from the constructor's settings alone, and Close shuts the websocket. Every successful
 * control call and every incoming websocket message refresh one shared timestamp, and IsConnected
 * only probes the device with a volume read once TimeFunctions.IsTimeoutEllapsed reports 10000 ms
 * have passed since it. Events are raised synchronously inside the websocket handlers.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Sydefen.Definitions;
using Sydefen.Utils;
using Sydefen.ComponentUtils.BoseSoundTouch.FunctionGroups.Control;
using System.Threading;
using WebSocketSharp;

namespace Sydefen.ComponentUtils.BoseSoundTouch
{
    #region BoseSoundTouchWrapper

    public class BoseSoundTouchWrapper
    {
        #region Variables

        // Events
        public event BoseSoundTouchEventDelegate OnEventReceived;
        public event BoseSoundTouchEventDebugDelegate OnEventDebugInfo;
        /// <summary>
        /// Raised with connected true from the websocket's open handler and false from its close
        /// handler; nothing is raised when no one has subscribed.
        /// </summary>
        public event BoseSoundTouchWebsocketConnectionChangedDelegate OnWebsocketConnectionChanged;
        /// <summary>
        /// Receives both library-level websocket errors and error messages pushed by the device as
        /// errorUpdate.
        /// </summary>
        public event BoseSoundTouchWebsocketErrorDelegate OnWebsocketError;
        public event BoseSoundTouchWebsocketPresetsUpdatedDelegate OnPresetsChanged;
        public event BoseSoundTouchWebsocketNowPlayingUpdatedDelegate OnNowPlayingChanged;
        public event BoseSoundTouchWebsocketPresetSelectedDelegate OnPresetSelected;
        public event BoseSoundTouchWebsocketVolumeChangedDelegate OnVolumeChanged;
        /// <summary>
        /// Bass, info and zone events carry no values; a handler needing the new state reads it
        /// through Control_Bass_Get, Control_GetDeviceInfo or Control_GetZoneInfo.
        /// </summary>
        public event BoseSoundTouchWebsocketBassChangedDelegate OnBassChanged;
        public event BoseSoundTouchWebsocketInfoChangedDelegate OnInfoChanged;
        public event BoseSoundTouchWebsocketZonesChangedDelegate OnZonesChanged;

        // Threading
        private CancellationTokenSource _CancelationSource = new CancellationTokenSource();
        private volatile bool _StopRequested = false;

        // Connection
        private BoseSoundTouchConnection _Connection;
        /// <summary>
        /// Created anew by each Init; Close acts on whichever socket the most recent Init made.
        /// </summary>
        private WebSocketSharp.WebSocket _webSocket;
        /// <summary>
        /// TickCount of the last sign of life from the device, written by the message handler and
        /// by every successful Control_ call and read by IsConnected; it is 0 until the first such
        /// event.
        /// </summary>
        private int lastSuccessfullCommunication;
        #endregion

        #region Construction / Desconstruction
        /// <summary>
        /// Copies server, port and timeout into the connection settings that each Control_ call
        /// passes on; no network traffic happens here.
        /// </summary>
        public BoseSoundTouchWrapper(string server, int port, int timeout, int eventCheckTimeout)
        {
            _Connection = new BoseSoundTouchConnection();
            _Connection.Server = server;
            _Connection.Port = port;
            _Connection.Timeout = timeout;
        }

        private void _wss_OnOpen(object sender, EventArgs e)
        {
            if(OnWebsocketConnectionChanged != null)
            {
                BoseSoundTouchWebsocketConnectionChangedEventArgs args = new BoseSoundTouchWebsocketConnectionChangedEventArgs();
                args.connected = true;
                OnWebsocketConnectionChanged(args);
            }
        }

        /// <summary>
        /// The close notification is reported the same way with connected false; the close code and
        /// reason in e are not passed on.
        /// </summary>
        private void _wss_OnClose(object sender, CloseEventArgs e)
        {
            if(OnWebsocketConnectionChanged != null)
            {
                BoseSoundTouchWebsocketConnectionChangedEventArgs args = new BoseSoundTouchWebsocketConnectionChangedEventArgs();
                args.connected = false;
                OnWebsocketConnectionChanged(args);
            }
        }

        /// <summary>
        /// Only the library's message text is passed on; the exception object in e is dropped.
        /// </summary>
        private void _wss_OnError(object sender, WebSocketSharp.ErrorEventArgs e)
        {
            if(OnWebsocketError != null)
            {
                BoseSoundTouchWebsocketErrorEventArgs args = new BoseSoundTouchWebsocketErrorEventArgs();
                args.error = e.Message;
                OnWebsocketError(args);
            }
        }

        /// <summary>
        /// Any message, parsable or not, counts as communication and refreshes the timestamp before
        /// parsing begins.
        /// </summary>
        private void _wss_OnMessage(object sender, MessageEventArgs e)
        {
            // got communcation
            lastSuccessfullCommunication = Environment.TickCount;

            // Any exception, from XML parsing or from a subscriber's handler, is swallowed by the
            // catch at the end, which also skips the rest of that message.
            try
            {
                // Only text that begins with <updates and ends with </updates> exactly is parsed
                // as updates; a leading XML declaration or trailing whitespace sends the message
                // on to the error test and then nowhere.
                if (e.Data.StartsWith("<updates") && e.Data.EndsWith("</updates>"))
                {
                    XmlDocument xml = new XmlDocument();
                    xml.LoadXml(e.Data);
                    XmlElement updatesRoot = xml.DocumentElement;
                    foreach (XmlAttribute att in updatesRoot.Attributes)
                    {
                        if (att.Name == "deviceID")
                        {
                            string deviceId = att.Value;
                        }
                    }
                    if (updatesRoot.HasChildNodes)
                    {
                        // Each child of updates is dispatched by its element name, so one message
                        // carrying several update kinds raises several events in document order;
                        // unknown names are ignored.
                        foreach (XmlNode n1 in updatesRoot.ChildNodes)
                        {
                            if (n1.Name == "presetsUpdated")
                            {
                                foreach (XmlNode n2 in n1.ChildNodes)
                                {
                                    if (n2.Name == "presets")
                                    {
                                        // A new list is built for each presets element, keeping
                                        // only preset children that parse, and OnPresetsChanged is
                                        // raised even when it ends up empty.
                                        List<Preset> presetlist = new List<Preset>();
                                        foreach (XmlNode pNode in n2.ChildNodes)
                                        {
                                            if (pNode.Name == "preset")
                                            {
                                                Preset p = Preset.Parse(pNode);
                                                if (p != null)
                                                    presetlist.Add(p);
                                            }
                                        }
                                        if (OnPresetsChanged != null)
                                        {
                                            BoseSoundTouchWebsocketPresetsUpdatedEventArgs args = new BoseSoundTouchWebsocketPresetsUpdatedEventArgs();
                                            args.presets = presetlist;
                                            OnPresetsChanged(args);
                                        }
                                    }
                                }
                            }
                            else if (n1.Name == "nowPlayingUpdated")
                            {
                                foreach (XmlNode n2 in n1.ChildNodes)
                                {
                                    if (n2.Name == "nowPlaying")
                                    {
                                        // Raised for each nowPlaying child with whatever
                                        // NowPlayingStruct.Parse returned; the result is not
                                        // checked.
                                        NowPlayingStruct npi = NowPlayingStruct.Parse(n2);
                                        if (OnNowPlayingChanged != null)
                                        {
                                            BoseSoundTouchWebsocketNowPlayingUpdatedEventArgs args = new BoseSoundTouchWebsocketNowPlayingUpdatedEventArgs();
                                            args.nowPlaying = npi;
                                            OnNowPlayingChanged(args);
                                        }
                                    }
                                }
                            }
                            else if (n1.Name == "nowSelectionUpdated")
                            {
                                foreach (XmlNode n2 in n1.ChildNodes)
                                {
                                    if (n2.Name == "preset")
                                    {
                                        Preset p = Preset.Parse(n2);
                                        // Unlike the preset list, a null parse result here raises
                                        // no event.
                                        if (p != null && OnPresetSelected != null)
                                        {
                                            BoseSoundTouchWebsocketPresetSelectedEventArgs args = new BoseSoundTouchWebsocketPresetSelectedEventArgs();
                                            args.preset = p;
                                            OnPresetSelected(args);
                                        }
                                    }
                                }
                            }
                            else if (n1.Name == "volumeUpdated")
                            {
                                foreach (XmlNode n2 in n1.ChildNodes)
                                {
                                    if (n2.Name == "volume")
                                    {
                                        // The defaults stay when an element is missing, and
                                        // TryParse also writes 0 or false when the text does not
                                        // parse. Example: targetvolume 25, actualvolume 20 and
                                        // muteenabled false give 25, 20 and false.
                                        int targetVolume = 0;
                                        int actualVolume = 0;
                                        bool mute = false;
                                        foreach (XmlNode n3 in n2.ChildNodes)
                                        {
                                            if (n3.Name == "targetvolume")
                                                Int32.TryParse(n3.InnerText, out targetVolume);
                                            if (n3.Name == "actualvolume")
                                                Int32.TryParse(n3.InnerText, out actualVolume);
                                            // Boolean.TryParse accepts true or false in any letter
                                            // case, while the element names themselves are
                                            // compared case-sensitively.
                                            if (n3.Name == "muteenabled")
                                                Boolean.TryParse(n3.InnerText, out mute);
                                        }
                                        if (OnVolumeChanged != null)
                                        {
                                            BoseSoundTouchWebsocketVolumeChangedEventArgs args = new BoseSoundTouchWebsocketVolumeChangedEventArgs();
                                            args.actualVolume = actualVolume;
                                            args.targetVolume = targetVolume;
                                            args.mute = mute;
                                            OnVolumeChanged(args);
                                        }
                                    }
                                }
                            }
                            else if (n1.Name == "bassUpdated")
                            {
                                // bassUpdated, infoUpdated and zoneUpdated only signal a change;
                                // their content is not read.
                                if (OnBassChanged != null)
                                {
                                    BoseSoundTouchWebsocketBassChangedEventArgs args = new BoseSoundTouchWebsocketBassChangedEventArgs();
                                    OnBassChanged(args);
                                }
                            }
                            else if (n1.Name == "infoUpdated")
                            {
                                if (OnInfoChanged != null)
                                {
                                    BoseSoundTouchWebsocketInfoChangedEventArgs args = new BoseSoundTouchWebsocketInfoChangedEventArgs();
                                    OnInfoChanged(args);
                                }
                            }
                            else if (n1.Name == "zoneUpdated")
                            {
                                if (OnZonesChanged != null)
                                {
                                    BoseSoundTouchWebsocketZonesChangedEventArgs args = new BoseSoundTouchWebsocketZonesChangedEventArgs();
                                    OnZonesChanged(args);
                                }
                            }
                        }

                    }
                }
                else if (e.Data.StartsWith("<errorUpdate") && e.Data.EndsWith("</errorUpdate>"))
                {
                    // Error messages use the same exact start and end match as updates.
                    XmlDocument xml = new XmlDocument();
                    xml.LoadXml(e.Data);
                    XmlElement errorRoot = xml.DocumentElement;
                    // The defaults -1 and empty strings remain when an attribute is missing or its
                    // value is not a number.
                    int errorId = -1;
                    string errorName = "";
                    string serverity = "";
                    if (errorRoot.HasChildNodes)
                    {
                        foreach (XmlNode n1 in errorRoot.ChildNodes)
                        {
                            if (n1.Name == "error")
                            {
                                // Id, name and severity are read from the attributes of the
                                // errorUpdate root, and the message text from each error child.
                                foreach (XmlAttribute att in errorRoot.Attributes)
                                {
                                    if (att.Name == "value") Int32.TryParse(att.Value, out errorId);
                                    if (att.Name == "name") errorName = att.Value;
                                    if (att.Name == "severity") serverity = att.Value;
                                }
                                string message = n1.InnerText;
                                // With no attributes and message text T, the handler receives
                                // ErrorId=-1 / ErrorName= / Serverity= -> T.
                                if (OnWebsocketError != null)
                                    OnWebsocketError(new BoseSoundTouchWebsocketErrorEventArgs() { error = "ErrorId=" + errorId.ToString() + " / ErrorName=" + errorName + " / Serverity=" + serverity + " -> " + message });
                            }
                        }
                    }
                }
            }
            catch (System.Exception) { }
        }

        /// <summary>
        /// Returns true without any traffic while the last communication is recent; otherwise it
        /// reads the volume and returns whether that request succeeded, and a success refreshes the
        /// timestamp.
        /// </summary>
        public bool IsConnected()
        {
            bool connected = true;
            if( TimeFunctions.IsTimeoutEllapsed(lastSuccessfullCommunication, 10000) )
            {
                // do check
                int targetVolume;
                int actualVolume;
                bool muteState;
                string response;
                connected =  Control_Volume_Get(out targetVolume, out actualVolume, out muteState, out response);
                if(connected)
                    lastSuccessfullCommunication = Environment.TickCount;
            }

            return connected;
        }

        /// <summary>
        /// Before Init _webSocket is null; the resulting exception, like any other thrown here, is
        /// caught and only traced.
        /// </summary>
        public void Close()
        {
            try
            {
                _webSocket.Close();
            }
            catch( Exception ex )
            {
                SimpleTrace.Error("BoseSoundTouchWrapper - Close() Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Opens the event websocket. Success only means Connect returned without an exception; the
        /// actual state arrives through OnWebsocketConnectionChanged.
        /// </summary>
        public bool Init(out string error)
        {
            bool success = false;
            error = "";

            // The websocket asks for the gabbo subprotocol.
            string[] protocols = { "gabbo" };
            string url = "ws://" + _Connection.Server + ":" + 8080.ToString();
            // The constructor runs outside the try, so an exception for a malformed URL, such as
            // one built from an empty server, reaches the caller instead of error.
            _webSocket = new WebSocketSharp.WebSocket(url, protocols);
            try
            {
                // The handlers are attached before Connect so that the open notification from this
                // connect is not missed.
                _webSocket.OnMessage += _wss_OnMessage;
                _webSocket.OnError += _wss_OnError;
                _webSocket.OnOpen += _wss_OnOpen;
                _webSocket.OnClose += _wss_OnClose;
                _webSocket.Connect();
                success = true;
            }
            catch (System.Exception ex)
            {
                error = ex.Message;
            }
            return success;
        }

        #endregion

        #region Control

        // Play File
        public bool Control_PlayFile(string appKey, string fileUrl, string service, string reason, string details, byte volume, out string response)
        {
            // Each Control_ method forwards to ControlFunctions with the shared connection
            // settings, hands back its outputs unchanged and refreshes the communication timestamp
            // only when the call returns true.
            bool connected = ControlFunctions.PlayFile(appKey, fileUrl, service, reason, details, volume, out response, _Connection);
            if(connected)
                lastSuccessfullCommunication = Environment.TickCount;
            return connected;
        }

        // Get Bass
        public bool Control_Bass_Get(out int targetBass, out int actualBass, out string response)
        {
            bool connected = ControlFunctions.GetBass(out targetBass, out actualBass, out response, _Connection);
            if(connected)
                lastSuccessfullCommunication = Environment.TickCount;
            return connected;
        }

        // Set Bass
        public bool Control_Bass_Set(int targetBass, out string response)
        {
            bool connected = ControlFunctions.SetBass(targetBass, out response, _Connection);
            if(connected)
                lastSuccessfullCommunication = Environment.TickCount;
            return connected;
        }

        // Get Volume
        public bool Control_Volume_Get(out int targetVolume, out int actualVolume, out bool mute, out string response)
        {
            // IsConnected uses this call as its probe, so its success alone decides the connection
            // state after a quiet period.
            bool connected = ControlFunctions.GetVolume(out targetVolume, out actualVolume, out mute, out response, _Connection);
            if(connected)
                lastSuccessfullCommunication = Environment.TickCount;
            return connected;
        }

        // Set Volume
        public bool Control_Volume_Set(int volumeToSet, out string response)
        {
            bool connected = ControlFunctions.SetVolume(volumeToSet, out response, _Connection);
            if(connected)
                lastSuccessfullCommunication = Environment.TickCount;
            return connected;
        }

        // Get Bass Capabilities
        public bool Control_GetBassCapabilities(out bool hasBass, out sbyte min, out sbyte max, out string response)
        {
            bool connected = ControlFunctions.GetBassCapabilities(out hasBass, out min, out max, out response, _Connection);
            if(connected)
                lastSuccessfullCommunication = Environment.TickCount;
            return connected;
        }

        // Get Device Information
        public bool Control_GetDeviceInfo(out DeviceInfo info, out string response)
        {
            bool connected = ControlFunctions.GetDeviceInfo(out info, out response, _Connection);
            if(connected)
                lastSuccessfullCommunication = Environment.TickCount;
            return connected;
        }

        // Get Presets
        public bool Control_GetPresets(out List<Preset> presets, out string response)
        {
            bool connected = ControlFunctions.GetPresets(out presets, out response, _Connection);
            if(connected)
                lastSuccessfullCommunication = Environment.TickCount;
            return connected;
        }

        // Get Now Playing
        public bool Control_GetNowPlaying(out NowPlayingStruct info, out string response)
        {
            bool connected = ControlFunctions.GetNowPlaying(out info, out response, _Connection);
            if(connected)
                lastSuccessfullCommunication = Environment.TickCount;
            return connected;
        }

        // Send Key
        public bool Control_SendKey(string keyString, out string response)
        {
            // Default to PRESS
            string keyState = KeyStates.Press;
            // Preset keys are sent with RELEASE
            if ((keyString == KeyStrings.PRESET_1) ||
                (keyString == KeyStrings.PRESET_2) ||
                (keyString == KeyStrings.PRESET_3) ||
                (keyString == KeyStrings.PRESET_4) ||
                (keyString == KeyStrings.PRESET_5) ||
                (keyString == KeyStrings.PRESET_6))
                keyState = KeyStates.Release;
            // Preset keys are sent once, as a release; every other key starts with a press.
            bool success = ControlFunctions.SendKey(keyString, keyState, out response, _Connection);
            // POWER, VOLUME_UP and VOLUME_DOWN get a second, release send, and for these the
            // return value and response come from the release alone, because it overwrites the
            // press result. Example: POWER sends press then release, PRESET_2 sends only a
            // release, PLAY sends only a press.
            if ((keyString == KeyStrings.POWER) ||
                (keyString == KeyStrings.VOLUME_UP) ||
                (keyString == KeyStrings.VOLUME_DOWN))
                success = ControlFunctions.SendKey(keyString, KeyStates.Release, out response, _Connection);

            if (success)
                lastSuccessfullCommunication = Environment.TickCount;
            return success;
        }

        // Select Source
        public bool Control_SelectSource(string source, string sourceAccount, string location, string type, out string response)
        {
            bool connected = ControlFunctions.SelectSource(source, sourceAccount, location, type, out response, _Connection);
            if(connected)
                lastSuccessfullCommunication = Environment.TickCount;
            return connected;
        }

        // Select Source Blob
        public bool Control_SelectSourceBlob(string blob, out string response)
        {
            // The blob string is handed to ControlFunctions as it is; nothing here checks or
            // changes it.
            bool connected = ControlFunctions.SelectSourceBlob(blob, out response, _Connection);
            if(connected)
                lastSuccessfullCommunication = Environment.TickCount;
            return connected;
        }

        // Set Zone
        public bool Control_SetZone(string ip, string id, out string response)
        {
            bool connected = ControlFunctions.SetZone(ip, id, out response, _Connection);
            if(connected)
                lastSuccessfullCommunication = Environment.TickCount;
            return connected;
        }

        // Add Zone Slave
        public bool Control_AddSlaveToZone(string masterId, string slaveId, string slaveIp, out string response)
        {
            // Adding and removing a zone slave take the same three identifiers in the same order:
            // master id, slave id, slave IP.
            bool connected = ControlFunctions.AddZoneSlave(masterId, slaveId, slaveIp, out response, _Connection);
            if(connected)
                lastSuccessfullCommunication = Environment.TickCount;
            return connected;
        }

        // Remove Zone Slave
        public bool Control_RemoveSlaveFromZone(string masterId, string slaveId, string slaveIp, out string response)
        {
            bool connected = ControlFunctions.RemoveZoneSlave(masterId, slaveId, slaveIp, out response, _Connection);
            if(connected)
                lastSuccessfullCommunication = Environment.TickCount;
            return connected;
        }

        // Get Zone Info
        public bool Control_GetZoneInfo(out ZoneInfo zoneInfo, out string response)
        {
            bool connected = ControlFunctions.GetZoneInfo(out zoneInfo, out response, _Connection);
            if(connected)
                lastSuccessfullCommunication = Environment.TickCount;
            return connected;
        }

        #endregion
    }

    #endregion
}

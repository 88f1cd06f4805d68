/*
 * Wraps the HTTP interface of a networked speaker. Each request method of ControlFunctions builds
 * a URL from the connection's Server, Port and a fixed path, sends a GET or an XML POST through
 * WebRequests.Request with the connection's Timeout, and returns success as a bool while handing
 * back the raw response text. Simple replies are read as a flat key/value dictionary from
 * BoseSoundTouchCommon.GetResponseList. Structured replies are loaded into an XmlDocument, and
 * their root element goes to the Parse methods of the data classes in the second namespace. Those
 * Parse methods match attributes and child elements by exact, case-sensitive name and call one
 * another for nested elements. No state is kept between calls, and every request method takes its
 * connection as the last argument.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Sydefen.ComponentUtils.BoseSoundTouch.FunctionGroups.Control;
using Sydefen.Utils.NetworkAndWebClasses;

namespace Sydefen.ComponentUtils.BoseSoundTouch
{
    /// <summary>
    /// Stateless request helpers that all follow the same pattern. On transport failure they return
    /// false and append " -&gt; Error: " plus the request diagnostics to whatever response text
    /// WebRequests.Request produced. On transport success, the result depends on the keys found in
    /// the reply or on whether the reply parses.
    /// </summary>
    public static class ControlFunctions
    {
        /// <summary>
        /// Reads the bass target and actual level with a GET on /bass. It returns true only when
        /// both keys are present in the flattened reply. A present but unparsable value still
        /// counts as present: TryParse then writes 0 into the out value while success stays true.
        /// </summary>
        public static bool GetBass(out int targetBass, out int actualBass, out string response, BoseSoundTouchConnection connection)
        {
            bool success = false;
            // Int32.MinValue marks "not read". It survives only when the request fails or the key
            // is missing, because a present key always overwrites it, with 0 if parsing fails.
            targetBass = Int32.MinValue;
            actualBass = Int32.MinValue;

            string requestInfo = "";
            if (WebRequests.Request("http://" + connection.Server + ":" + connection.Port + "/" + "bass", null, null, null, connection.Timeout, Definitions.WebRequestTypes.HttpGet, Definitions.QueryFormat.XML, out response, out requestInfo))
            {
                Dictionary<string, string> xml = BoseSoundTouchCommon.GetResponseList(response);

                // Success is assumed first and then cleared by each missing key, so one missing
                // key is enough to return false while the other value is still filled in.
                success = true;
                if (xml.ContainsKey("targetbass"))
                    Int32.TryParse(xml["targetbass"], out targetBass);
                else
                    success = false;

                if (xml.ContainsKey("actualbass"))
                    Int32.TryParse(xml["actualbass"], out actualBass);
                else
                    success = false;
            }
            else
            {
                // The out response already holds whatever the request produced; the diagnostics
                // are appended rather than replacing it, so both reach the caller.
                response = response + " -> Error: " + requestInfo;
            }

            return success;
        }

        /// <summary>
        /// Reads whether bass is adjustable and its range with a GET on /bassCapabilities. All
        /// three keys must be present for true. Min and max are sbyte, so a reported bound outside
        /// -128..127 fails TryParse and comes back as 0.
        /// </summary>
        public static bool GetBassCapabilities(out bool hasBass, out sbyte min, out sbyte max, out string response, BoseSoundTouchConnection connection)
        {
            bool success = false;
            hasBass = false;
            min = 0;
            max = 0;

            string requestInfo = "";
            if (WebRequests.Request("http://" + connection.Server + ":" + connection.Port + "/" + "bassCapabilities", null, null, null, connection.Timeout, Definitions.WebRequestTypes.HttpGet, Definitions.QueryFormat.XML, out response, out requestInfo))
            {
                Dictionary<string, string> xml = BoseSoundTouchCommon.GetResponseList(response);

                success = true;
                // Boolean.TryParse ignores case and surrounding white space, so "true" and "True"
                // both set hasBass. Any other text leaves it false.
                if (xml.ContainsKey("bassAvailable"))
                    Boolean.TryParse(xml["bassAvailable"], out hasBass);
                else
                    success = false;

                // Min and max start at 0, which is also what a failed parse produces, so a 0 range
                // cannot be told apart from an unreadable one except through the raw response.
                if (xml.ContainsKey("bassMin"))
                    SByte.TryParse(xml["bassMin"], out min);
                else
                    success = false;

                if (xml.ContainsKey("bassMax"))
                    SByte.TryParse(xml["bassMax"], out max);
                else
                    success = false;
            }
            else
            {
                response = response + " -> Error: " + requestInfo;
            }

            return success;
        }

        /// <summary>
        /// Posts a bass level to /bass. True only when the reply's flattened "status" entry equals
        /// the path just posted. A transport success with any other reply returns false without
        /// appending diagnostics.
        /// </summary>
        public static bool SetBass(int bass, out string response, BoseSoundTouchConnection connection)
        {
            bool success = false;

            var url = "http://" + connection.Server + ":" + connection.Port + "/" + "bass";
            // The int is formatted with the current culture's ToString. For example, -3 gives
            // "<bass>-3</bass>". No range check is done here; the device decides what it accepts.
            var payload = "<bass>" + bass + "</bass>";

            string requestInfo = "";
            if (WebRequests.Request(url, null, null, payload, connection.Timeout, Definitions.WebRequestTypes.HttpPost, Definitions.QueryFormat.XML, out response, out requestInfo))
            {
                Dictionary<string, string> xml = BoseSoundTouchCommon.GetResponseList(response);
                if (xml.ContainsKey("status") && xml["status"] == "/bass")
                {
                    success = true;
                }
            }
            else
            {
                response = response + " -> Error: " + requestInfo;
            }

            return success;
        }

        /// <summary>
        /// Asks the speaker to fetch and play a file by posting a play_info document to /speaker.
        /// Volume is a byte, so it is always 0..255 in the body, and any narrower limit is the
        /// device's to enforce.
        /// </summary>
        public static bool PlayFile(string appKey, string fileUrl, string service, string reason, string details, byte volume, out string response, BoseSoundTouchConnection connection)
        {
            bool success = false;

            var url = "http://" + connection.Server + ":" + connection.Port + "/" + "speaker";
            // The values are concatenated into the XML unescaped, so '&', '<' or quotes in the
            // URL, reason or message produce a malformed body. An '&' in a query string must be
            // passed already escaped as "&amp;".
            var payload = "<play_info>" +
                "<app_key>" + appKey + "</app_key>" +
                "<url>" + fileUrl + "</url>" +
                "<service>" + service + "</service>" +
                "<reason>" + reason + "</reason>" +
                "<message>" + details + "</message>" +
                "<volume>" + volume + "</volume>" +
                "</play_info>";

            string requestInfo = "";
            if (WebRequests.Request(url, null, null, payload, connection.Timeout, Definitions.WebRequestTypes.HttpPost, Definitions.QueryFormat.XML, out response, out requestInfo))
            {
                Dictionary<string, string> xml = BoseSoundTouchCommon.GetResponseList(response);
                // As with the other POST helpers, the reply must echo the target path in its
                // status entry; here that is "/speaker".
                if (xml.ContainsKey("status") && xml["status"] == "/speaker")
                {
                    success = true;
                }
            }
            else
            {
                response = response + " -> Error: " + requestInfo;
            }

            return success;
        }

        /// <summary>
        /// Reads target and actual volume and the mute flag with a GET on /volume. Only the two
        /// volume keys decide success. A missing "muteenabled" entry leaves mute false and still
        /// allows true.
        /// </summary>
        public static bool GetVolume(out int targetVolume, out int actualVolume, out bool mute, out string response, BoseSoundTouchConnection connection)
        {
            bool success = false;
            targetVolume = Int32.MinValue;
            actualVolume = Int32.MinValue;
            mute = false;

            string requestInfo = "";
            if (WebRequests.Request("http://" + connection.Server + ":" + connection.Port + "/" + "volume", null, null, null, connection.Timeout, Definitions.WebRequestTypes.HttpGet, Definitions.QueryFormat.XML, out response, out requestInfo))
            {
                Dictionary<string, string> xml = BoseSoundTouchCommon.GetResponseList(response);

                success = true;
                if (xml.ContainsKey("targetvolume"))
                    Int32.TryParse(xml["targetvolume"], out targetVolume);
                else
                    success = false;

                if (xml.ContainsKey("actualvolume"))
                    Int32.TryParse(xml["actualvolume"], out actualVolume);
                else
                    success = false;

                // Mute is read only when present and never clears success, unlike the two volume
                // keys above.
                if (xml.ContainsKey("muteenabled"))
                    Boolean.TryParse(xml["muteenabled"], out mute);
            }
            else
            {
                response = response + " -> Error: " + requestInfo;
            }

            return success;
        }

        /// <summary>
        /// Posts a volume level to /volume, succeeding only when the reply's status entry is
        /// "/volume". The early response assignment is overwritten by the request's out parameter
        /// on every path.
        /// </summary>
        public static bool SetVolume(int volume, out string response, BoseSoundTouchConnection connection)
        {
            bool success = false;
            response = "";

            var url = "http://" + connection.Server + ":" + connection.Port + "/" + "volume";
            var payload = "<volume>" + volume + "</volume>";

            string requestInfo = "";
            if (WebRequests.Request(url, null, null, payload, connection.Timeout, Definitions.WebRequestTypes.HttpPost, Definitions.QueryFormat.XML, out response, out requestInfo))
            {
                Dictionary<string, string> xml = BoseSoundTouchCommon.GetResponseList(response);
                if (xml.ContainsKey("status") && xml["status"] == "/volume")
                {
                    success = true;
                }
            }
            else
            {
                response = response + " -> Error: " + requestInfo;
            }

            return success;
        }

        /// <summary>
        /// Fetches /info and parses its root element with DeviceInfo.Parse. Success here means only
        /// that the transport succeeded and the reply loaded as XML. A reply without the expected
        /// elements still returns true, with the missing fields left null.
        /// </summary>
        public static bool GetDeviceInfo(out DeviceInfo info, out string response, BoseSoundTouchConnection connection)
        {
            bool success = false;
            info = new DeviceInfo();

            string requestInfo = "";
            if (WebRequests.Request("http://" + connection.Server + ":" + connection.Port + "/" + "info", null, null, null, connection.Timeout, Definitions.WebRequestTypes.HttpGet, Definitions.QueryFormat.XML, out response, out requestInfo))
            {
                XmlDocument xmlDoc = new XmlDocument();
                // LoadXml throws XmlException when the reply is not well-formed XML. Nothing here
                // catches it, so it reaches the caller instead of becoming a false return.
                xmlDoc.LoadXml(response);

                XmlElement rootNode = xmlDoc.DocumentElement;

                info = DeviceInfo.Parse(rootNode);
                success = true;
            }
            else
            {
                response = response + " -> Error: " + requestInfo;
            }

            return success;
        }

        /// <summary>
        /// Fetches /now_playing and hands the root element to NowPlayingStruct.Parse. On transport
        /// failure the caller gets a fresh, empty NowPlayingStruct rather than null, so its
        /// ContentItem is still non-null.
        /// </summary>
        public static bool GetNowPlaying(out NowPlayingStruct info, out string response, BoseSoundTouchConnection connection)
        {
            bool success = false;
            info = new NowPlayingStruct();

            string requestInfo = "";
            if (WebRequests.Request("http://" + connection.Server + ":" + connection.Port + "/" + "now_playing", null, null, null, connection.Timeout, Definitions.WebRequestTypes.HttpGet, Definitions.QueryFormat.XML, out response, out requestInfo))
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(response);

                XmlElement rootNode = xmlDoc.DocumentElement;

                info = NowPlayingStruct.Parse(rootNode);
                success = true;
            }
            else
            {
                response = response + " -> Error: " + requestInfo;
            }

            return success;
        }

        /// <summary>
        /// Fetches /presets and builds the list through BoseSoundTouchCommon.ParsePresets. On
        /// transport failure the out list is empty, not null, so callers can iterate it without a
        /// check.
        /// </summary>
        public static bool GetPresets(out List<Preset> presets, out string response, BoseSoundTouchConnection connection)
        {
            bool success = false;
            presets = new List<Preset>();

            string requestInfo = "";
            if (WebRequests.Request("http://" + connection.Server + ":" + connection.Port + "/" + "presets", null, null, null, connection.Timeout, Definitions.WebRequestTypes.HttpGet, Definitions.QueryFormat.XML, out response, out requestInfo))
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(response);

                XmlElement rootNode = xmlDoc.DocumentElement;

                // LoadXml above has already thrown on malformed text, so the root element handed
                // on here comes from well-formed XML.
                presets = BoseSoundTouchCommon.ParsePresets(rootNode);
                success = true;
            }
            else
            {
                response = response + " -> Error: " + requestInfo;
            }

            return success;
        }

        /// <summary>
        /// Posts one key event to /key. The keyState goes into the state attribute and the key name
        /// becomes the element text, so one logical press may take more than one call, one for each
        /// state value the device expects.
        /// </summary>
        public static bool SendKey(string key, string keyState, out string response, BoseSoundTouchConnection connection)
        {
            bool success = false;
            response = "";

            var url = "http://" + connection.Server + ":" + connection.Port + "/" + "key";
            // The space between "state=" and the opening quote is legal XML, because white space
            // is allowed around '='.
            var payload = "<key state= \"" + keyState + "\" sender=\"Gabbo\">" + key + "</key>";

            string requestInfo = "";
            if (WebRequests.Request(url, null, null, payload, connection.Timeout, Definitions.WebRequestTypes.HttpPost, Definitions.QueryFormat.XML, out response, out requestInfo))
            {
                Dictionary<string, string> xml = BoseSoundTouchCommon.GetResponseList(response);
                if (xml.ContainsKey("status") && xml["status"] == "/key")
                {
                    success = true;
                }
            }
            else
            {
                response = response + " -> Error: " + requestInfo;
            }

            return success;
        }

        /// <summary>
        /// Switches the source by posting a ContentItem element to /select. The source attribute is
        /// always written; a null source becomes an empty attribute value, because string
        /// concatenation turns null into "".
        /// </summary>
        public static bool SelectSource(string source, string sourceAccount, string location, string type, out string response, BoseSoundTouchConnection connection)
        {
            bool success = false;
            response = "";

            var url = "http://" + connection.Server + ":" + connection.Port + "/" + "select";
            // For example, source "AUX" with every other argument empty gives <ContentItem source=
            // "AUX"></ContentItem>.
            var payload = "<ContentItem source= \"" + source + "\"";
            // Each optional attribute is added only when its argument is neither null nor empty,
            // so an empty string and null both mean "omit".
            if (!String.IsNullOrEmpty(sourceAccount)) payload += " sourceAccount=\"" + sourceAccount + "\"";
            if (!String.IsNullOrEmpty(location)) payload += " location=\"" + location + "\"";
            if (!String.IsNullOrEmpty(type)) payload += " type=\"" + type + "\"";
            payload += "></ContentItem>";

            string requestInfo = "";
            if (WebRequests.Request(url, null, null, payload, connection.Timeout, Definitions.WebRequestTypes.HttpPost, Definitions.QueryFormat.XML, out response, out requestInfo))
            {
                Dictionary<string, string> xml = BoseSoundTouchCommon.GetResponseList(response);
                if (xml.ContainsKey("status") && xml["status"] == "/select")
                {
                    success = true;
                }
            }
            else
            {
                response = response + " -> Error: " + requestInfo;
            }

            return success;
        }

        /// <summary>
        /// Posts caller-supplied XML to /select unchanged. A parsed ContentItem's Blob field holds
        /// the OuterXml of its element, so it has the shape this call sends. Success is judged by
        /// the status entry being "/select".
        /// </summary>
        public static bool SelectSourceBlob(string blob, out string response, BoseSoundTouchConnection connection)
        {
            bool success = false;
            response = "";

            var url = "http://" + connection.Server + ":" + connection.Port + "/" + "select";
            var payload = blob;

            string requestInfo = "";
            if (WebRequests.Request(url, null, null, payload, connection.Timeout, Definitions.WebRequestTypes.HttpPost, Definitions.QueryFormat.XML, out response, out requestInfo))
            {
                Dictionary<string, string> xml = BoseSoundTouchCommon.GetResponseList(response);
                if (xml.ContainsKey("status") && xml["status"] == "/select")
                {
                    success = true;
                }
            }
            else
            {
                response = response + " -> Error: " + requestInfo;
            }

            return success;
        }

        /// <summary>
        /// Posts a zone to /setZone in which the same id is both the master attribute and the only
        /// member's text, with ip as that member's ipaddress attribute.
        /// </summary>
        public static bool SetZone(string ip, string id, out string response, BoseSoundTouchConnection connection)
        {
            bool success = false;
            response = "";

            var url = "http://" + connection.Server + ":" + connection.Port + "/" + "setZone";
            // For example, id "X1" and ip "H" give <zone master="X1"><member
            // ipaddress="H">X1</member></zone>. MemberItem.Parse reads the same member shape back,
            // taking the id from the text and the ip from the attribute.
            var payload = "<zone master=\"" + id + "\"><member ipaddress=\"" + ip + "\">" + id + "</member></zone>";

            string requestInfo = "";
            if (WebRequests.Request(url, null, null, payload, connection.Timeout, Definitions.WebRequestTypes.HttpPost, Definitions.QueryFormat.XML, out response, out requestInfo))
            {
                Dictionary<string, string> xml = BoseSoundTouchCommon.GetResponseList(response);
                if (xml.ContainsKey("status") && xml["status"] == "/setZone")
                {
                    success = true;
                }
            }
            else
            {
                response = response + " -> Error: " + requestInfo;
            }

            return success;
        }

        /// <summary>
        /// Adds one member to an existing zone by posting to /addZoneSlave. The body has the same
        /// shape as in SetZone, but the master and member ids can differ here.
        /// </summary>
        public static bool AddZoneSlave(string masterId, string slaveId, string slaveIp, out string response, BoseSoundTouchConnection connection)
        {
            bool success = false;
            response = "";

            var url = "http://" + connection.Server + ":" + connection.Port + "/" + "addZoneSlave";
            var payload = "<zone master=\"" + masterId + "\"><member ipaddress=\"" + slaveIp + "\">" + slaveId + "</member></zone>";

            string requestInfo = "";
            if (WebRequests.Request(url, null, null, payload, connection.Timeout, Definitions.WebRequestTypes.HttpPost, Definitions.QueryFormat.XML, out response, out requestInfo))
            {
                Dictionary<string, string> xml = BoseSoundTouchCommon.GetResponseList(response);
                if (xml.ContainsKey("status") && xml["status"] == "/addZoneSlave")
                {
                    success = true;
                }
            }
            else
            {
                response = response + " -> Error: " + requestInfo;
            }

            return success;
        }

        /// <summary>
        /// Removes one member by posting the same zone/member body to /removeZoneSlave. True only
        /// when the reply's status echoes that path.
        /// </summary>
        public static bool RemoveZoneSlave(string masterId, string slaveId, string slaveIp, out string response, BoseSoundTouchConnection connection)
        {
            bool success = false;
            response = "";

            var url = "http://" + connection.Server + ":" + connection.Port + "/" + "removeZoneSlave";
            var payload = "<zone master=\"" + masterId + "\"><member ipaddress=\"" + slaveIp + "\">" + slaveId + "</member></zone>";

            string requestInfo = "";
            if (WebRequests.Request(url, null, null, payload, connection.Timeout, Definitions.WebRequestTypes.HttpPost, Definitions.QueryFormat.XML, out response, out requestInfo))
            {
                Dictionary<string, string> xml = BoseSoundTouchCommon.GetResponseList(response);
                if (xml.ContainsKey("status") && xml["status"] == "/removeZoneSlave")
                {
                    success = true;
                }
            }
            else
            {
                response = response + " -> Error: " + requestInfo;
            }

            return success;
        }

        /// <summary>
        /// Internal reader for /getZone that returns its result through ZoneInfo.Parse. Unlike the
        /// other readers, it leaves the out value null when the transport fails, so callers must
        /// check the bool or null before using zoneInfo.
        /// </summary>
        internal static bool GetZoneInfo(out ZoneInfo zoneInfo, out string response, BoseSoundTouchConnection connection)
        {
            bool success = false;
            var url = "http://" + connection.Server + ":" + connection.Port + "/" + "getZone";
            // Assigned before the request so that the out parameter is set on the failure path as
            // well.
            zoneInfo = null;

            string requestInfo = "";
            if (WebRequests.Request(url, null, null, null, connection.Timeout, Definitions.WebRequestTypes.HttpGet, Definitions.QueryFormat.XML, out response, out requestInfo))
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(response);

                XmlElement rootNode = xmlDoc.DocumentElement;
                zoneInfo = ZoneInfo.Parse(rootNode);

                success = true;
            }
            else
            {
                response = response + " -> Error: " + requestInfo;
            }

            return success;
        }
    }
}

namespace Sydefen.ComponentUtils.BoseSoundTouch.FunctionGroups.Control
{
    /// <summary>
    /// Album or track artwork as reported in a now-playing reply: the image URL is the element text
    /// and the status comes from the artImageStatus attribute.
    /// </summary>
    public class Art
    {
        public string Status;
        public string Url;

        public static Art Parse(XmlNode node)
        {
            Art result = new Art();

            if (node.Attributes != null)
            {
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    if (attribute.Name == "artImageStatus") result.Status = attribute.Value;
                }
            }

            // InnerText joins all descendant text, so an element with no text gives an empty Url
            // rather than null.
            result.Url = node.InnerText;

            return result;
        }
    }

    /// <summary>
    /// One playable item as described by a ContentItem element. Presets and now-playing replies
    /// both build it, and it keeps the element's full XML so the item can be posted back unchanged.
    /// </summary>
    public class ContentItem
    {
        public Sources SourceEnum;
        public string Source;
        public string Location;
        public string Type;
        public string SourceAccount;
        public bool IsPresetable;
        public string Blob;

        public string ItemName;
        public string ContainerArtUrl;

        public static ContentItem Parse(XmlNode node)
        {
            ContentItem result = new ContentItem();
            // OuterXml is taken before any field is read, so Blob keeps every attribute and child,
            // including ones this parser ignores. That makes it a complete body for
            // SelectSourceBlob.
            result.Blob = node.OuterXml;

            if (node.Attributes != null)
            {
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    if (attribute.Name == "source")
                        result.Source = attribute.Value;
                    else if (attribute.Name == "location")
                        result.Location = attribute.Value;
                    else if (attribute.Name == "sourceAccount")
                        result.SourceAccount = attribute.Value;
                    else if (attribute.Name == "isPresetable")
                        Boolean.TryParse(attribute.Value, out result.IsPresetable);
                    else if (attribute.Name == "type")
                    {
                        result.Type = attribute.Value;
                    }

                }
            }

            if (node.HasChildNodes)
            {
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if (childNode.Name == "itemName")
                        result.ItemName = childNode.InnerText;
                    else if (childNode.Name == "containerArt")
                        result.ContainerArtUrl = childNode.InnerText;
                }
            }

            // SourceEnum is set only when a source attribute was found. Without one it keeps the
            // enum's default value, while a present but unlisted name maps to Sources.Unknown.
            // Matching is exact, so "aux" also falls to Unknown.
            if (result.Source != null)
            {
                if (result.Source == "AIRPLAY")
                    result.SourceEnum = Sources.Airplay;
                else if (result.Source == "AUX")
                    result.SourceEnum = Sources.Aux;
                else if (result.Source == "CURRATED_RADIO")
                    result.SourceEnum = Sources.CurratedRadio;
                else if (result.Source == "DEEZER")
                    result.SourceEnum = Sources.Deezer;
                else if (result.Source == "IHEART")
                    result.SourceEnum = Sources.Iheart;
                else if (result.Source == "INTERNET_RADIO")
                    result.SourceEnum = Sources.InternetRadio;
                else if (result.Source == "INVALID_SOURCE")
                    result.SourceEnum = Sources.Invalid;
                else if (result.Source == "OFF_SOURCE")
                    result.SourceEnum = Sources.OffSource;
                else if (result.Source == "PANDORA")
                    result.SourceEnum = Sources.Pandora;
                else if (result.Source == "SLAVE_SOURCE")
                    result.SourceEnum = Sources.Slave;
                else if (result.Source == "SPOTIFY")
                    result.SourceEnum = Sources.Spotify;
                else if (result.Source == "STANDBY")
                    result.SourceEnum = Sources.Standby;
                else if (result.Source == "STORED_MUSIC")
                    result.SourceEnum = Sources.StoredMusic;
                else if (result.Source == "UPDATE")
                    result.SourceEnum = Sources.Update;
                else if (result.Source == "BLUETOOTH")
                    result.SourceEnum = Sources.Blootooth;
                else if (result.Source == "TUNEIN")
                    result.SourceEnum = Sources.TuneIn;
                else
                    result.SourceEnum = Sources.Unknown;

            }

            return result;
        }
    }

    /// <summary>
    /// Device identity and network details read from an info reply. The id comes from the root's
    /// deviceID attribute and the rest from named child elements; any that are absent stay null.
    /// </summary>
    public class DeviceInfo
    {
        public string DeviceId;
        public string CountryCode;
        /// <summary>
        /// Maps MAC address to IP address, one entry for each networkInfo child. It is created with
        /// the object so that it is empty rather than null when the reply has none.
        /// </summary>
        public Dictionary<string, string> NetworkInfo = new Dictionary<string, string>();
        public string MargeAccountUUID;
        public string ModuleType;
        public string Name;
        public string RegionCode;
        public string Type;
        public string Variant;
        public string VariantMode;

        public static DeviceInfo Parse(XmlNode node)
        {
            DeviceInfo result = new DeviceInfo();

            if (node.Attributes != null)
            {
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    if (attribute.Name == "deviceID")
                        result.DeviceId = attribute.Value;
                }
            }

            if (node.HasChildNodes)
            {
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if (childNode.Name == "name")
                        result.Name = childNode.InnerText;
                    else if (childNode.Name == "type")
                        result.Type = childNode.InnerText;
                    else if (childNode.Name == "margeAccountUUID")
                        result.MargeAccountUUID = childNode.InnerText;
                    else if (childNode.Name == "moduleType")
                        result.ModuleType = childNode.InnerText;
                    else if (childNode.Name == "variant")
                        result.Variant = childNode.InnerText;
                    else if (childNode.Name == "variantMode")
                        result.VariantMode = childNode.InnerText;
                    else if (childNode.Name == "countryCode")
                        result.CountryCode = childNode.InnerText;
                    else if (childNode.Name == "regionCode")
                        result.RegionCode = childNode.InnerText;
                    else if (childNode.Name == "networkInfo")
                    {
                        NetworkInfoStruct netInfo = NetworkInfoStruct.Parse(childNode);
                        // Dictionary.Add throws ArgumentException when two networkInfo elements
                        // share a MAC, and ArgumentNullException when macAddress is absent,
                        // because MAC is then null. Either exception leaves the parse and
                        // GetDeviceInfo.
                        result.NetworkInfo.Add(netInfo.MAC, netInfo.IP);

                    }
                }
            }

            return result;
        }
    }

    /// <summary>
    /// One zone member: its id is the element text and its IP comes from the ipaddress attribute,
    /// the same shape SetZone and the zone-slave methods post.
    /// </summary>
    public class MemberItem
    {
        public string MemberIp;
        public string MemberId;

        public static MemberItem Parse(XmlNode node)
        {
            MemberItem result = new MemberItem();

            if (node.Attributes != null)
            {
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    if (attribute.Name == "ipaddress")
                        result.MemberIp = attribute.Value;
                }
            }

            // Read after the attribute loop and from the text, not from an attribute, so a member
            // with no text gets an empty id.
            result.MemberId = node.InnerText;

            return result;
        }
    }

    /// <summary>
    /// One network interface: its type comes from an attribute and its MAC and IP from the
    /// macAddress and ipAddress children. DeviceInfo.Parse uses the last two as a dictionary key
    /// and value.
    /// </summary>
    public class NetworkInfoStruct
    {
        public string Type;
        public string MAC;
        public string IP;

        public static NetworkInfoStruct Parse(XmlNode node)
        {
            NetworkInfoStruct result = new NetworkInfoStruct();

            if (node.Attributes != null)
            {
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    if (attribute.Name == "type")
                        result.Type = attribute.Value;
                }
            }

            if (node.HasChildNodes)
            {
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if (childNode.Name == "macAddress")
                        result.MAC = childNode.InnerText;
                    else if (childNode.Name == "ipAddress")
                        result.IP = childNode.InnerText;
                }
            }

            return result;

        }
    }

    /// <summary>
    /// State of the current playback as read from a now-playing reply. Attributes give the device
    /// and source, and each known child element fills one field. Unknown children are skipped, and
    /// a repeated child overwrites the earlier one.
    /// </summary>
    public class NowPlayingStruct
    {
        public string DeviceId;
        public string Source;
        public string SourceAccount;
        /// <summary>
        /// Starts as an empty item, so ContentItem is never null even when the reply has no
        /// ContentItem child. By contrast, Art, Time and the state objects stay null when their
        /// elements are absent.
        /// </summary>
        public ContentItem ContentItem = new ContentItem();


        public string Track;
        public string Artist;
        public string Album;
        public string Genre;
        public string Rating;
        public Art Art;
        public Time Time;
        public string StationName;
        public string StationLocation;

        public PlayState PlayState;
        public ShuffleState Shuffle;
        public RepeatState Repeat;
        public StreamState StreamType;

        public static NowPlayingStruct Parse(XmlNode node)
        {
            NowPlayingStruct result = new NowPlayingStruct();

            if (node.Attributes != null)
            {
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    if (attribute.Name == "deviceID")
                        result.DeviceId = attribute.Value;
                    else if (attribute.Name == "source")
                        result.Source = attribute.Value;
                    else if (attribute.Name == "sourceAccount")
                        result.SourceAccount = attribute.Value;

                }
            }

            if (node.HasChildNodes)
            {
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    // The fully qualified names reach the nested types' Parse methods, because the
                    // fields ContentItem, Art, Time and PlayState share those type names.
                    if (childNode.Name == "ContentItem")
                        result.ContentItem = BoseSoundTouch.FunctionGroups.Control.ContentItem.Parse(childNode);
                    else if (childNode.Name == "track")
                        result.Track = childNode.InnerText;
                    else if (childNode.Name == "artist")
                        result.Artist = childNode.InnerText;
                    else if (childNode.Name == "album")
                        result.Album = childNode.InnerText;
                    else if (childNode.Name == "genre")
                        result.Genre = childNode.InnerText;
                    else if (childNode.Name == "rating")
                        result.Rating = childNode.InnerText;
                    else if (childNode.Name == "stationName")
                        result.StationName = childNode.InnerText;
                    else if (childNode.Name == "art")
                        result.Art = BoseSoundTouch.FunctionGroups.Control.Art.Parse(childNode);
                    else if (childNode.Name == "time")
                        result.Time = BoseSoundTouch.FunctionGroups.Control.Time.Parse(childNode);
                    else if (childNode.Name == "playStatus")
                        result.PlayState = BoseSoundTouch.FunctionGroups.Control.PlayState.Parse(childNode.InnerText);
                    else if (childNode.Name == "shuffleSetting")
                        result.Shuffle = ShuffleState.Parse(childNode.InnerText);
                    else if (childNode.Name == "repeatSetting")
                        result.Repeat = RepeatState.Parse(childNode.InnerText);
                    else if (childNode.Name == "streamType")
                        result.StreamType = StreamState.Parse(childNode.InnerText);
                    else if (childNode.Name == "stationLocation")
                        result.StationLocation = childNode.InnerText;

                }
            }

            return result;
        }
    }

    /// <summary>
    /// Playback state with its raw text kept beside the mapped enum. Text other than the four known
    /// values leaves StateEnum at the enum's default, so StateText is the only way to tell them
    /// apart.
    /// </summary>
    public class PlayState
    {
        public string StateText;
        public PlayStates StateEnum;

        public static PlayState Parse(string stateText)
        {
            PlayState result = new PlayState();
            result.StateText = stateText;

            if (stateText == "PLAY_STATE")
                result.StateEnum = PlayStates.Play;
            else if (stateText == "PAUSE_STATE")
                result.StateEnum = PlayStates.Pause;
            else if (stateText == "STOP_STATE")
                result.StateEnum = PlayStates.Stop;
            else if(stateText == "BUFFERING_STATE")
                result.StateEnum = PlayStates.Buffering;

            return result;
        }
    }

    /// <summary>
    /// One stored preset: its number comes from the id attribute and its content from the
    /// ContentItem child. ContentItem stays null when that child is absent.
    /// </summary>
    public class Preset
    {
        /// <summary>
        /// -1 marks a preset element with no id attribute. If the attribute is present but not an
        /// integer, TryParse overwrites it with 0, e.g. id="a" gives Id 0, not -1.
        /// </summary>
        public int Id = -1;
        public ContentItem ContentItem;

        public static Preset Parse(XmlNode node)
        {
            Preset result = new Preset();

            if (node.Attributes != null)
            {
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    if (attribute.Name == "id")
                        Int32.TryParse(attribute.Value, out result.Id);
                }
            }

            if (node.HasChildNodes)
            {
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if (childNode.Name == "ContentItem")
                        result.ContentItem = BoseSoundTouch.FunctionGroups.Control.ContentItem.Parse(childNode);

                }
            }

            return result;
        }
    }

    /// <summary>
    /// Repeat setting with its raw text. Only REPEAT_OFF, REPEAT_ONE and REPEAT_ALL are mapped; any
    /// other text leaves StateEnum at the enum's default value.
    /// </summary>
    public class RepeatState
    {
        public string StateText;
        public RepeatModes StateEnum;

        public static RepeatState Parse(string stateText)
        {
            RepeatState result = new RepeatState();
            result.StateText = stateText;

            if (stateText == "REPEAT_OFF")
                result.StateEnum = RepeatModes.RepeatOff;
            else if (stateText == "REPEAT_ONE")
                result.StateEnum = RepeatModes.RepeatOne;
            else if (stateText == "REPEAT_ALL")
                result.StateEnum = RepeatModes.RepeatAll;


            return result;
        }
    }

    /// <summary>
    /// Shuffle setting with its raw text. The nullable flag separates "off" from "unknown".
    /// </summary>
    public class ShuffleState
    {
        public string StateText;
        /// <summary>
        /// True for SHUFFLE_ON, false for SHUFFLE_OFF, and null for any other text, including null
        /// input.
        /// </summary>
        public bool? ShuffleOn;

        public static ShuffleState Parse(string stateText)
        {
            ShuffleState result = new ShuffleState();
            result.StateText = stateText;

            if (stateText == "SHUFFLE_OFF")
                result.ShuffleOn = false;
            else if (stateText == "SHUFFLE_ON")
                result.ShuffleOn = true;

            return result;
        }
    }

    /// <summary>
    /// Stream type with its raw text. Four names are mapped, and any other text leaves StateEnum at
    /// the enum's default while StateText keeps the reported value.
    /// </summary>
    public class StreamState
    {
        public string StateText;
        public StreamStates StateEnum;

        public static StreamState Parse(string stateText)
        {
            StreamState result = new StreamState();

            result.StateText = stateText;

            if (stateText == "TRACK_ONDEMAND")
                result.StateEnum = StreamStates.TrackOnDemand;
            else if (stateText == "RADIO_STREAMING")
                result.StateEnum = StreamStates.RadioStreaming;
            else if (stateText == "RADIO_TRACKS")
                result.StateEnum = StreamStates.RadioTracks;
            else if (stateText == "NO_TRANSPORT_CONTROLS")
                result.StateEnum = StreamStates.NoTransportControls;

            return result;
        }
    }
}

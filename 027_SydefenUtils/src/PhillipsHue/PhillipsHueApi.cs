/*
 * Wraps the bridge's HTTP resources in static calls, and maps the JSON it returns onto
 * program-level objects. Each PhillipsHueFunctions method builds a relative path that begins with
 * serverInfo.User, then sends it through PhillipsHueCommon.Request as a GET, POST or PUT with a
 * JSON body. It reports true only when Request returns true and ContainsError finds no error in
 * the raw reply, which is passed back through the response out parameter. The list readers wrap
 * the keyed reply under a named property so Json.NET can bind it to the list classes, whose
 * Convert methods build Group, Scene, Sensor and Lamp objects. CreateUser writes the issued name
 * into serverInfo.User, so a serverInfo without a user needs it before the other calls.
 * JsonBridgeConfiguration and its nested classes mirror the config reply.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.PhillipsHue;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace Sydefen.Utils.PhillipsHue
{
    [DataContract]
    public class Success
    {
        public string username { get; set; }
    }

    public class CreateUserResponse
    {
        public Success success { get; set; }
    }

    public static class PhillipsHueFunctions
    {
        /// <summary>
        /// Returns whether the bridge answered at all, while userAuthorized says whether that
        /// answer was free of errors. A reachable bridge that rejects the user therefore gives true
        /// with userAuthorized false, and a failed request gives false for both.
        /// </summary>
        public static bool CheckUser(PhillipsHueServerData serverInfo, out bool userAuthorized, out string response)
        {
            bool success = false;
            userAuthorized = false;
            // Reading the resource named by the user alone is the test. The reply is used only to
            // look for an error, and its content is otherwise ignored.
            string requestUrl = "/" + serverInfo.User;
            if (PhillipsHueCommon.Request(serverInfo, requestUrl, "", out response, RequestTypes.GET))
            {
                success = true;
                if (!PhillipsHueCommon.ContainsError(response))
                {
                    userAuthorized = true;
                }
            }

            return success;
        }

        /// <summary>
        /// Asks the bridge to issue a user with a POST to the root path. On success it stores the
        /// name both in the user out parameter and in serverInfo.User, so later calls with the same
        /// serverInfo are built on it.
        /// </summary>
        public static bool CreateUser(out string user, PhillipsHueServerData serverInfo, out string response)
        {
            bool success = false;
            user = "";
            string requestUrl = "";

            string jsonData = "{\"devicetype\":\"Sydefen\"}";
            if (PhillipsHueCommon.Request(serverInfo, requestUrl, jsonData, out response, RequestTypes.POST))
            {
                // success turns true as soon as the reply has no error. A reply without the text
                // "username" still returns true, with user left empty and serverInfo.User
                // unchanged.
                if (!PhillipsHueCommon.ContainsError(response))
                {
                    success = true;
                    try
                    {
                        if (response.Contains("username"))
                        {
                            // The name is taken by splitting on colons rather than by parsing
                            // JSON. For a reply such as [{"success":{"username":"abc"}}], the
                            // split gives [{"success", {"username" and "abc"}}]. Element 2 with
                            // quotes, braces and brackets removed is abc. A reply with fewer than
                            // three parts throws, which is caught and logged below.
                            string[] split = response.Split(':');
                            user = split[2].Replace("\"", "").Replace("}", "").Replace("]", "");
                            serverInfo.User = user;
                            success = true;
                        }
                    }
                    catch (Exception exp)
                    {
                        SimpleTrace.Error("Phillips Hue GetName() Error: " + exp.Message);
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Reads the bridge's config resource and returns only its name member. It gives true only
        /// when the reply parses as a JSON object that has at least one member.
        /// </summary>
        public static bool GetName(PhillipsHueServerData serverInfo, out string name, out string response)
        {
            bool success = false;
            name = "";
            string requestUrl = "/" + serverInfo.User + "/config";
            if (PhillipsHueCommon.Request(serverInfo, requestUrl, "", out response, RequestTypes.GET))
            {
                if (!PhillipsHueCommon.ContainsError(response))
                {
                    try
                    {
                        // JObject.Parse throws on text that is not a JSON object. This includes a
                        // top-level array, and the throw is caught and logged, leaving name empty
                        // and success false.
                        JObject jResponse = JObject.Parse(response);
                        if (jResponse.HasValues)
                        {
                            name = jResponse.Value<string>("name");
                            success = true;
                        }
                    }
                    catch (Exception exp)
                    {
                        SimpleTrace.Error("Phillips Hue GetName() Error: " + exp.Message);
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Reads the same config resource as GetName, but binds the whole reply to
        /// JsonBridgeConfiguration. config starts as an empty instance so a failed request or error
        /// reply still hands the caller a non-null object.
        /// </summary>
        public static bool GetConfiguration(PhillipsHueServerData serverInfo, out JsonBridgeConfiguration config, out string response)
        {
            config = new JsonBridgeConfiguration();
            response = "";
            bool success = false;
            string requestUrl = "/" + serverInfo.User + "/config";
            if (PhillipsHueCommon.Request(serverInfo, requestUrl, "", out response, RequestTypes.GET))
            {
                if (!PhillipsHueCommon.ContainsError(response))
                {
                    try
                    {
                        // If the reply deserializes to null, config is overwritten with null and
                        // success stays false. A parse exception instead keeps the empty instance
                        // from above.
                        config = JsonConvert.DeserializeObject<JsonBridgeConfiguration>(response);
                        if (config != null)
                        {
                            success = true;
                        }
                    }
                    catch (Exception exp)
                    {
                        SimpleTrace.Error("Phillips Hue GetConfiguration() Error: " + exp.Message);
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// The scenes resource is a JSON object keyed by scene id, not an array. It is wrapped so
        /// it can bind to JsonSceneList.scenes.
        /// </summary>
        public static bool GetAllScenes(PhillipsHueServerData serverInfo, out List<Scene> scenes, out string response)
        {
            bool success = false;
            scenes = new List<Scene>();
            string requestUrl = "/" + serverInfo.User + "/scenes";
            if (PhillipsHueCommon.Request(serverInfo, requestUrl, "", out response, RequestTypes.GET))
            {
                if (!PhillipsHueCommon.ContainsError(response))
                {
                    // Example: a reply {"ab12":{"name":"Relax",...}} becomes
                    // {"scenes":{"ab12":{"name":"Relax",...}}}. The ids then become dictionary
                    // keys, which ConvertToHueScenes turns into Scene.Id values.
                    string nresponse = "{\"scenes\":" + response + "}";
                    try
                    {
                        JsonSceneList scenesResponse = JsonConvert.DeserializeObject<JsonSceneList>(nresponse);
                        if (scenesResponse != null)
                        {
                            scenes = scenesResponse.ConvertToHueScenes();
                            success = true;
                        }
                    }
                    catch (Exception exp)
                    {
                        SimpleTrace.Error("Phillips Hue GetAllScenes() Error: " + exp.Message);
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Same wrapping pattern as GetAllScenes, but JsonGroupList keys are int. Json.NET converts
        /// each numeric key text such as "3" to 3, and a non-numeric key throws, which the catch
        /// logs as a failure.
        /// </summary>
        public static bool GetAllGroups(PhillipsHueServerData serverInfo, out List<Group> groups, out string response)
        {
            bool success = false;
            groups = new List<Group>();
            string requestUrl = "/" + serverInfo.User + "/groups";
            if (PhillipsHueCommon.Request(serverInfo, requestUrl, "", out response, RequestTypes.GET))
            {
                if (!PhillipsHueCommon.ContainsError(response))
                {
                    string nresponse = "{\"groups\":" + response + "}";
                    try
                    {
                        JsonGroupList groupsReponse = JsonConvert.DeserializeObject <JsonGroupList>(nresponse);
                        if (groupsReponse != null)
                        {
                            // ConvertToHueGroups runs inside the try. An exception there, such as
                            // a null groups dictionary from a reply of null, is also caught and
                            // leaves the empty list with success false.
                            groups = groupsReponse.ConvertToHueGroups();
                            success = true;
                        }
                    }
                    catch (Exception exp)
                    {
                        SimpleTrace.Error("Phillips Hue GetAllGroups() Error: " + exp.Message);
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Same wrapping and int-key binding as GetAllGroups, with each sensor's number taken from
        /// its key.
        /// </summary>
        public static bool GetAllSensorsData(PhillipsHueServerData serverInfo, out List<Sensor> sensors, out string response)
        {
            bool success = false;
            sensors = new List<Sensor>();
            string requestUrl = "/" + serverInfo.User + "/sensors";
            if (PhillipsHueCommon.Request(serverInfo, requestUrl, "", out response, RequestTypes.GET))
            {
                if (!PhillipsHueCommon.ContainsError(response))
                {
                    string nresponse = "{\"sensors\":" + response + "}";
                    try
                    {
                        JsonSensorList sensorList = JsonConvert.DeserializeObject<JsonSensorList>(nresponse);
                        if (sensorList != null)
                        {
                            sensors = sensorList.ConvertToHueSensors();
                            success = true;
                        }
                    }
                    catch (Exception exp)
                    {
                        SimpleTrace.Error("Phillips Hue GetAllSensorsData() Error: " + exp.Message);
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Same wrapping and int-key binding for lights. The conversion to Lamp objects is done by
        /// JsonLampList.ConvertToHueLamps.
        /// </summary>
        public static bool GetAllLightsData(PhillipsHueServerData serverInfo, out List<Lamp> lamps, out string response)
        {
            bool success = false;
            lamps = new List<Lamp>();
            string requestUrl = "/" + serverInfo.User + "/lights";
            if (PhillipsHueCommon.Request(serverInfo, requestUrl, "", out response, RequestTypes.GET))
            {
                if (!PhillipsHueCommon.ContainsError(response))
                {
                    string nresponse = "{\"lights\":" + response + "}";
                    try
                    {
                        JsonLampList lampList = JsonConvert.DeserializeObject<JsonLampList>(nresponse);
                        if (lampList != null)
                        {
                            lamps = lampList.ConvertToHueLamps();
                            success = true;
                        }
                    }
                    catch (Exception exp)
                    {
                        SimpleTrace.Error("Phillips Hue GetAllLightsData() Error: " + exp.Message);
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Reads a single light. The reply is that light's object itself, so it is deserialized
        /// without wrapping, and the id is passed in because the object carries no key of its own.
        /// </summary>
        public static bool GetLightData(PhillipsHueServerData serverInfo, int id, out Lamp lamp, out string response)
        {
            bool success = false;
            lamp = new Lamp();
            string requestUrl = "/" + serverInfo.User + "/lights/" + id.ToString();
            if (PhillipsHueCommon.Request(serverInfo, requestUrl, "", out response, RequestTypes.GET))
            {
                if (!PhillipsHueCommon.ContainsError(response))
                {
                    try
                    {
                        JsonLamp jlamp = JsonConvert.DeserializeObject<JsonLamp>(response);
                        if (jlamp != null)
                        {
                            lamp = jlamp.ConvertToHueLamp(id);
                            success = true;
                        }
                    }
                    catch (Exception exp)
                    {
                        SimpleTrace.Error("Phillips Hue GetLightData() Error: " + exp.Message);
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Applies a stored scene to a group by writing the scene id into the group's action
        /// resource. For example, scene "ab12" and group 0 send {"scene":"ab12"} to
        /// /&lt;user&gt;/groups/0/action.
        /// </summary>
        public static bool CallScene(PhillipsHueServerData serverInfo, string scene, int group, out string response)
        {
            bool success = false;
            string requestUrl = "/" + serverInfo.User + "/groups/" + group.ToString() + "/action";
            if (PhillipsHueCommon.Request(serverInfo, requestUrl, "{\"scene\":\"" + scene + "\"}", out response, RequestTypes.PUT))
            {
                if (!PhillipsHueCommon.ContainsError(response))
                {
                    success = true;
                }
            }

            return success;
        }

        /// <summary>
        /// Writes a lamp's state. The target number comes from lamp.GetLampNumber(), and the body
        /// comes from lamp.GetJson().
        /// </summary>
        public static bool SetLightData(PhillipsHueServerData serverInfo, Lamp lamp, out string response)
        {
            bool success = false;
            string requestUrl = "/" + serverInfo.User + "/lights/" + lamp.GetLampNumber().ToString() + "/state";
            if (PhillipsHueCommon.Request(serverInfo, requestUrl, lamp.GetJson(), out response, RequestTypes.PUT))
            {
                if (!PhillipsHueCommon.ContainsError(response))
                {
                    success = true;
                }
            }

            return success;
        }

        /// <summary>
        /// Sends a relative change to a whole group. command chooses which key carries increment.
        /// </summary>
        public static bool SendGroupIncrement(PhillipsHueServerData serverInfo, Commands command, int groupNumber, int increment, out string response)
        {
            bool success = false;
            string requestUrl = "/" + serverInfo.User + "/groups/" + groupNumber.ToString() + "/action";

            // separate brightness und hue increment
            string command2 = "";
            // Only INCBRI, INCHUE and INCSAT set a key. Any other command leaves command2 empty,
            // so the body becomes {"":<increment>}.
            switch (command)
            {
                case Commands.INCBRI:       // increment brightness
                    command2 = "bri_inc";
                    break;

                case Commands.INCHUE:       // increment hue
                    command2 = "hue_inc";
                    break;

                case Commands.INCSAT:       // increment saturation
                    command2 = "sat_inc";
                    break;
            }
            // Example: INCBRI with increment -20 sends {"bri_inc":-20}. The increment is written
            // as a plain integer, so its sign is kept.
            if (PhillipsHueCommon.Request(serverInfo, requestUrl, "{\"" + command2 + "\":" + increment.ToString() + "}", out response, RequestTypes.PUT))
            {
                if (!PhillipsHueCommon.ContainsError(response))
                {
                    success = true;
                }
            }

            return success;
        }

        /// <summary>
        /// Group calls write to /groups/&lt;n&gt;/action, while the lamp variants below write to
        /// /lights/&lt;n&gt;/state. The body shapes are otherwise the same.
        /// </summary>
        public static bool SetGroupEffect(PhillipsHueServerData serverInfo, int groupNumber, string effect, out string response)
        {
            bool success = false;
            string requestUrl = "/" + serverInfo.User + "/groups/" + groupNumber.ToString() + "/action";
            // effect is placed between quotes as given, with no escaping. For example, "colorloop"
            // sends {"effect":"colorloop"}.
            if (PhillipsHueCommon.Request(serverInfo, requestUrl, "{\"effect\":\"" + effect + "\"}", out response, RequestTypes.PUT))
            {
                if (!PhillipsHueCommon.ContainsError(response))
                {
                    success = true;
                }
            }

            return success;
        }

        public static bool SetGroupAlarm(PhillipsHueServerData serverInfo, int groupNumber, string alarmType, out string response)
        {
            bool success = false;
            string requestUrl = "/" + serverInfo.User + "/groups/" + groupNumber.ToString() + "/action";
            // The method takes alarmType, but the value is sent under the alert key.
            if (PhillipsHueCommon.Request(serverInfo, requestUrl, "{\"alert\":\"" + alarmType + "\"}", out response, RequestTypes.PUT))
            {
                if (!PhillipsHueCommon.ContainsError(response))
                {
                    success = true;
                }
            }

            return success;
        }

        /// <summary>
        /// The single-lamp counterpart of SetGroupEffect, built the same way but on the lamp's
        /// state resource.
        /// </summary>
        public static bool SetLampEffect(PhillipsHueServerData serverInfo, int lampNumber, string effect, out string response)
        {
            bool success = false;
            string requestUrl = "/" + serverInfo.User + "/lights/" + lampNumber.ToString() + "/state";
            if (PhillipsHueCommon.Request(serverInfo, requestUrl, "{\"effect\":\"" + effect + "\"}", out response, RequestTypes.PUT))
            {
                if (!PhillipsHueCommon.ContainsError(response))
                {
                    success = true;
                }
            }

            return success;
        }

        /// <summary>
        /// The single-lamp counterpart of SetGroupAlarm, sending alarmType under the alert key.
        /// </summary>
        public static bool SetLampAlarm(PhillipsHueServerData serverInfo, int lampNumber, string alarmType, out string response)
        {
            bool success = false;
            string requestUrl = "/" + serverInfo.User + "/lights/" + lampNumber.ToString() + "/state";
            if (PhillipsHueCommon.Request(serverInfo, requestUrl, "{\"alert\":\"" + alarmType + "\"}", out response, RequestTypes.PUT))
            {
                if (!PhillipsHueCommon.ContainsError(response))
                {
                    success = true;
                }
            }

            return success;
        }

        /// <summary>
        /// Writes a group's action. The group number comes from group.GetGroupNumber(), and the
        /// body comes from group.GetJson().
        /// </summary>
        public static bool SetGroup(PhillipsHueServerData serverInfo, Group group, out string response)
        {
            bool success = false;
            string requestUrl = "/" + serverInfo.User + "/groups/" + group.GetGroupNumber().ToString() + "/action";
            if (PhillipsHueCommon.Request(serverInfo, requestUrl, group.GetJson(), out response, RequestTypes.PUT))
            {
                if (!PhillipsHueCommon.ContainsError(response))
                {
                    success = true;
                }
            }

            return success;
        }

        /// <summary>
        /// Sets swupdate.checkforupdate to true in the bridge config. The outcome can be read back
        /// later through GetConfiguration as SwUpdate.CheckForUpdate.
        /// </summary>
        public static bool InitiateUpdateCheck(PhillipsHueServerData serverInfo, out string response)
        {
            bool success = false;
            string requestUrl = "/" + serverInfo.User + "/config";
            if (PhillipsHueCommon.Request(serverInfo, requestUrl, "{\"swupdate\": {\"checkforupdate\":true}}", out response, RequestTypes.PUT))
            {
                if (!PhillipsHueCommon.ContainsError(response))
                {
                    success = true;
                }
            }

            return success;
        }

        internal static bool SetPortalServices(bool enable, PhillipsHueServerData serverInfo, out string response)
        {
            bool success = false;
            string requestUrl = "/" + serverInfo.User + "/config";
            // The bool is written as a bare JSON literal true or false, not as a quoted string.
            // The value later appears as JsonBridgeConfiguration.PortalServices.
            if (PhillipsHueCommon.Request(serverInfo, requestUrl, "{\"portalservices\": " + (enable ? "true" : "false") + "}", out response, RequestTypes.PUT))
            {
                if (!PhillipsHueCommon.ContainsError(response))
                {
                    success = true;
                }
            }

            return success;
        }

        internal static bool InitiateUpdate(PhillipsHueServerData serverInfo, out string response)
        {
            bool success = false;
            string requestUrl = "/" + serverInfo.User + "/config";
            // Writes 3 into swupdate.updatestate. This is the same field that SwUpdate.UpdateState
            // exposes after GetConfiguration.
            if (PhillipsHueCommon.Request(serverInfo, requestUrl, "{\"swupdate\": {\"updatestate\":3}}", out response, RequestTypes.PUT))
            {
                if (!PhillipsHueCommon.ContainsError(response))
                {
                    success = true;
                }
            }

            return success;
        }
    }

    /// <summary>
    /// Target type for GetConfiguration. The DataMember names are the lowercase keys of the bridge
    /// config reply, mapped onto these property names.
    /// </summary>
    [DataContract]
    public class JsonBridgeConfiguration
    {
        [DataMember(Name = "name")]
        public string BridgeName { get; set; }

        [DataMember(Name = "zigbeechannel")]
        public string BridgeZigBeeChannel { get; set; }

        [DataMember(Name = "bridgeid")]
        public string BridgeID { get; set; }

        [DataMember(Name = "mac")]
        public string BridgeMAC { get; set; }

        [DataMember(Name = "ipaddress")]
        public string BridgeIpAddress { get; set; }
        
        [DataMember(Name = "gateway")]
        public string BridgeGateway { get; set; }

        [DataMember(Name = "modelid")]
        public string BridgeModelId { get; set; }

        [DataMember(Name = "swversion")]
        public string BridgeSwVersion { get; set; }

        [DataMember(Name = "apiversion")]
        public string BridgeApiVersion { get; set; }

        /// <summary>
        /// The only plain bool at this level, and also the value that SetPortalServices writes.
        /// </summary>
        [DataMember(Name = "portalservices")]
        public bool PortalServices { get; set; }

        [DataMember(Name = "portalconnection")]
        public string PortalConnection { get; set; }

        [DataMember(Name = "portalstate")]
        public PortalState PortalState { get; set; }

        [DataMember(Name = "swupdate")]
        public SwUpdate SwUpdate { get; set; }
    }

    /// <summary>
    /// Nested object under portalstate in the config reply. Its members carry DataMember names
    /// matching the reply's lowercase keys.
    /// </summary>
    public class PortalState
    {
        [DataMember(Name = "signedon")]
        public bool SignedOn { get; set; }

        [DataMember(Name = "incoming")]
        public bool Incoming { get; set; }

        [DataMember(Name = "outgoing")]
        public bool Outgoing { get; set; }

        [DataMember(Name = "communication")]
        public string Communication { get; set; }
    }



    /// <summary>
    /// Nested object under swupdate in the config reply. UpdateState and CheckForUpdate are the
    /// same fields that InitiateUpdate and InitiateUpdateCheck write.
    /// </summary>
    public class SwUpdate
    {
        [DataMember(Name = "updatestate")]
        public int UpdateState { get; set; }

        [DataMember(Name = "checkforupdate")]
        public bool CheckForUpdate { get; set; }

        [DataMember(Name = "devicetypes")]
        public DeviceTypes DeviceTypes { get; set; }

        [DataMember(Name = "url")]
        public string Url { get; set; }

        [DataMember(Name = "text")]
        public string Text { get; set; }

        [DataMember(Name = "notify")]
        public bool Notify { get; set; }
    }

    /// <summary>
    /// Nested under swupdate. It lists, as text entries, the lights and sensors that the update
    /// information refers to, plus a flag for the bridge itself.
    /// </summary>
    public class DeviceTypes
    {
        [DataMember(Name = "bridge")]
        public bool Bridge { get; set; }

        [DataMember(Name = "lights")]
        public List<string> Lights { get; set; }

        [DataMember(Name = "sensors")]
        public List<string> Sensors { get; set; }
    }
    /// <summary>
    /// Binds the wrapped groups reply. The dictionary key is the group number from the bridge, and
    /// it is passed to each converted Group.
    /// </summary>
    public class JsonGroupList
    {
        public Dictionary<int, JsonGroup> groups { get; set; }

        public List<Group> ConvertToHueGroups()
        {
            // The local list hides the groups property, so the property is reached as this.groups
            // below.
            List<Group> groups = new List<Group>();

            foreach(int key in this.groups.Keys)
            {
                JsonGroup jsonObj = null;
                this.groups.TryGetValue(key, out jsonObj);
                // Entries whose value deserialized to null are skipped. The result can therefore
                // be shorter than the dictionary, and its order follows dictionary enumeration.
                if (jsonObj != null)
                {
                    groups.Add(jsonObj.ConvertToHueGroup(key));
                }
            }
            return groups;
        }
    }

    /// <summary>
    /// Raw group object from the bridge. Its members bind by name to the JSON keys, and action
    /// holds the group's last applied state.
    /// </summary>
    public class JsonGroup
    {
        public string name { get; set; }
        public List<string> lights { get; set; }
        public string type { get; set; }
        public GroupState action { get; set; }

        /// <summary>
        /// Builds a Group from this entry. number is the dictionary key, since the object itself
        /// has no id.
        /// </summary>
        public Group ConvertToHueGroup(int number)
        {
            Group resGroup = new Group();

            try
            {
                // A group whose action carries xy is built with the full colour constructor. It
                // receives hue in degrees, saturation and brightness as fractions, both xy
                // coordinates, a fixed 0, and ct. Otherwise it gets only on and brightness.
                if (action.xy != null)
                {
                    resGroup = new Group(number, name, action.on, action.GetHueAsDegree(), action.GetSaturation(), action.GetBrightness(), action.xy[0], action.xy[1], 0, action.ct);
                }
                else
                {
                    resGroup = new Group(number, name, action.on, action.GetBrightness());
                }

                // ct is copied here again, so both constructor paths end with the same ct value.
                resGroup.ct = action.ct;
                resGroup.Type = type;
                resGroup.Alert = action.alert;
                resGroup.Effect = action.effect;
                resGroup.ColorMode = action.colormode;
                string lightlistPacked = "";

                // The light ids are joined with semicolons. For example, ["1","3","5"] becomes
                // "1;3;5", and an empty list gives "".
                foreach (string lampnr in lights)
                {
                    if (lightlistPacked != "")
                    {
                        lightlistPacked += ";";
                    }
                    lightlistPacked += lampnr;
                }

                resGroup.Lights = lightlistPacked;
            }
            catch
            {

            }

            return resGroup;
        }
    }

    /// <summary>
    /// Group action state as the bridge reports it, in the bridge's raw integer scales. The Get
    /// helpers rescale those values for the Group constructor.
    /// </summary>
    public class GroupState
    {
        public int bri { get; set; }
        public int hue { get; set; }
        public bool on { get; set; }
        public string alert { get; set; }
        public string effect { get; set; }
        public string colormode { get; set; }
        public int sat { get; set; }
        public List<double> xy { get; set; }
        public int ct { get; set; }


        public double GetHueAsDegree()
        {
            // Scales the raw hue over 65536 steps to a full circle. For example, hue 16384 gives
            // 16384 * 360 / 65536 = 90.0 degrees. The cast to double keeps the fraction.
            double ret = ((double)hue * 360) / 65536;
            return ret;
        }
        public double GetSaturation()
        {
            // Divides by 256, so sat 128 gives 0.5 and sat 254 gives 0.9921875. The result
            // therefore stays below 1 for any value up to 255.
            double ret = ((double)sat / 256);
            return ret;
        }
        public double GetBrightness()
        {
            // Same scaling as saturation. For example, bri 64 gives 0.25.
            double ret = ((double)bri / 256);
            return ret;
        }
    }

    /// <summary>
    /// Scene data kept as-is. It is stored whole in Scene.SceneData rather than copied field by
    /// field.
    /// </summary>
    public class JsonScene
    {
        public string name { get; set; }
        public List<string> lights { get; set; }
        public string owner { get; set; }
        public string picture { get; set; }
    }

    public class JsonSceneList
    {
        /// <summary>
        /// Scene ids are kept as string keys, unlike the int keys used for groups, sensors and
        /// lights.
        /// </summary>
        public Dictionary<string, JsonScene> scenes { get; set; }

        public List<Scene> ConvertToHueScenes()
        {
            List<Scene> hueScenes = new List<Scene>();

            foreach(string key in scenes.Keys)
            {
                JsonScene jsonScene = null;
                scenes.TryGetValue(key, out jsonScene);
                if (jsonScene != null)
                {
                    // Each Scene gets its dictionary key as Id and the untouched JsonScene as
                    // SceneData. Null entries are skipped.
                    Scene newScene = new Scene();
                    newScene.SceneData = jsonScene;
                    newScene.Id = key;
                    hueScenes.Add(newScene);
                }
            }
            return hueScenes;
        }
    }

    public class JsonSensorList
    {
        /// <summary>
        /// Keyed by sensor number. Json.NET converts each key text to int when it binds the wrapped
        /// reply.
        /// </summary>
        public Dictionary<int, JsonSensor> sensors { get; set; }

        public List<Sensor> ConvertToHueSensors()
        {
            List<Sensor> hueSensors = new List<Sensor>();

            foreach (int key in sensors.Keys)
            {
                JsonSensor jsonSensor = null;
                sensors.TryGetValue(key, out jsonSensor);
                if (jsonSensor != null)
                {
                    // Each Sensor keeps the whole JsonSensor as SensorData, with the dictionary
                    // key as Number. Null entries are skipped.
                    Sensor newSensor = new Sensor();
                    newSensor.SensorData = jsonSensor;
                    newSensor.Number = key;
                    hueSensors.Add(newSensor);
                }
            }
            return hueSensors;
        }
    }

    /// <summary>
    /// Raw sensor object. Its members bind by name, and state and config vary in content with the
    /// sensor type.
    /// </summary>
    public class JsonSensor
    {
        public string name { get; set; }
        public string type { get; set; }
        public string modelid { get; set; }
        public string manufacturername { get; set; }
        public string swversion { get; set; }
        public string uniqueid { get; set; }
        public SensorState state { get; set; }
        public SensorConfig config { get; set; }
    }

    //  Button: "state": {"buttonevent": 1001, "lastupdated" : "2018-06-27T17:40:30" }
    //  daylight: "state": {"daylight": true, "lastupdated": "2018-08-12T10:41:50"}
    //  Presence: "state": {"presence": false, "lastupdated": "2018-08-20T13:27:09"}
    //  Temperature: "state": {"temperature": 2483, "lastupdated": "2018-08-20T13:28:01"}
    //  Humidity: "state": {"humidity": 1581, "lastupdated": "2018-08-20T13:28:01"}
    //  C4 Window Lock: "state": {"open": false, "lastupdated": "2018-08-10T12:54:04"}
    //  Light-Level (SPECTRAL.CUBE Ambient): "state": {"lightlevel": 0, "dark": false, "daylight": true, "lastupdated": "2018-08-30T10:33:24"}
    //  Dummy: "state": {"flag": false; "lastupdated": "2018-01-01T00:00:00"}
    //  Gruppe/Eingang: "state":{"status":0,"lastupdated":"2018-01-01T00:00:00"}
    public class SensorState
    {
        public int? buttonevent { get; set; }
        public string lastupdated { get; set; }
        public bool? daylight { get; set; }
        public bool? presence { get; set; }
        public int? temperature { get; set; }
        public int? humidity { get; set; }
        public bool? open { get; set; }
        /// <summary>
        /// lightlevel is unsigned, so a negative value in the reply fails deserialization of the
        /// whole sensors reply.
        /// </summary>
        public uint? lightlevel { get; set; }
        public bool? dark { get; set; }
        public bool? flag { get; set; }
        public int? status { get; set; }
    }

    //  Button: "config": {"on": true, "battery": 100, "reachable": true}
    //  daylight: "config": { "on": false, "configured": true, "sunriseoffset": 30, "sunsetoffset": -30 }
    //  Presence: "config": {"on": true, "battery": 255, "reachable": true, "alert": "none", "ledindication": false, "usertest": false, "pending": [], "sensitivity": 2, "sensitivitymax": 2}
    //  Temperature: "config": {"on": true, "battery": 255, "reachable": true}
    //  Humidity: "config": {"on": true, "battery": 255, "reachable": true}
    //  C4 Window Lock: "config": {"on": true, "battery": 56, "reachable": true}
    //  Light-Level (SPECTRAL.CUBE Ambient): "config": {"on": true, "battery": 100, "reachable": true, "alert": "none", "tholddark": 17500, "tholdoffset": 5500, "ledindication": false, "usertest": true}
    //  Dummy: "config": {"on": true, "configured": true}
    //  Gruppe/Eingang: "config":{"on":true,"reachable":true}
    public class SensorConfig
    {
        public bool on { get; set; }
        public int battery { get; set; }
        public bool reachable { get; set; }
        public string alert { get; set; }
        public bool ledindication { get; set; }
        public uint? tholddark { get; set; }
        public uint? tholdoffset { get; set; }
        public uint? sensitivity { get; set; }
        public uint? sensitivitymax { get; set; }
    }
}

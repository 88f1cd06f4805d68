using Sydefen.Definitions;
using Sydefen.Definitions.ZWave;
using Sydefen.Utils.NetworkAndWebClasses;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net;

namespace Sydefen.Utils.ZWave.FibaroHomeCenter
{
    public static class ZWaveFunctions
    {
        /// <summary>
        /// Reads the controller's settings info. The JSON body is a single object, so it is
        /// deserialized straight into FibaroJsonInfo with no wrapping. Returns true only when the
        /// request succeeded, the body is non-empty and Json.NET did not throw. A body that fails
        /// to parse is logged through SimpleTrace and leaves info as the empty instance created
        /// first.
        /// </summary>
        public static bool GetInfo(ConnectionConfig connection, out FibaroJsonInfo info, out string url, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool success = false;
            // C# requires every out parameter to be assigned on every path, so all of them are set
            // before the early return. Starting info as an empty object means a failed call hands
            // back an instance rather than null.
            info = new FibaroJsonInfo();

            url = "http://" + connection?.FibaroServer + "/api/settings/info";
            statusCode = HttpStatusCode.OK;
            response = "";
            // This message is only returned when connection is null; otherwise WebRequests.Request
            // assigns error through its own out parameter, along with response and statusCode.
            error = "Connection settings not defined";

            if (connection == null)
            {
                return false;
            }

            //Build authentication
            Authentication webAuthentication = new Authentication();
            webAuthentication.AuthenticationType = AuthenticationTypes.Basic;
            webAuthentication.User = connection.FibaroUser;
            webAuthentication.Password = connection.FibaroPassword;

            // The request uses the connection's configured timeout. Whatever it returns, the out
            // values seen by the caller are the ones it produced.
            if (WebRequests.Request(url, webAuthentication, null, null, connection.FibaroTimeout, Definitions.WebRequestTypes.XmlHttpRequest, Definitions.QueryFormat.Json, out response, out statusCode, out error))
            {
                // A successful request with an empty body still makes the method return false,
                // with error as the request reported it.
                if (!string.IsNullOrEmpty(response))
                {
                    try
                    {
                        info = JsonConvert.DeserializeObject<FibaroJsonInfo>(response);
                        success = true;
                    }
                    catch (Exception e)
                    {
                        SimpleTrace.Error("ZWave GetInfo() Error: " + e.Message);
                    }
                }

            }

            return success;
        }

        /// <summary>
        /// Same flow as GetInfo, but against the network settings endpoint and into
        /// FibaroJsonNetworkInfo. A parse failure is logged under the GetNetworkInfo name and
        /// returns false with the empty instance.
        /// </summary>
        public static bool GetNetworkInfo(ConnectionConfig connection, out FibaroJsonNetworkInfo info, out string url, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool success = false;
            info = new FibaroJsonNetworkInfo();

            url = "http://" + connection?.FibaroServer + "/api/settings/network";
            statusCode = HttpStatusCode.OK;
            response = "";
            error = "Connection settings not defined";

            if (connection == null)
            {
                return false;
            }

            //Build authentication
            Authentication webAuthentication = new Authentication();
            webAuthentication.AuthenticationType = AuthenticationTypes.Basic;
            webAuthentication.User = connection.FibaroUser;
            webAuthentication.Password = connection.FibaroPassword;

            if (WebRequests.Request(url, webAuthentication, null, null, connection.FibaroTimeout, Definitions.WebRequestTypes.XmlHttpRequest, Definitions.QueryFormat.Json, out response, out statusCode, out error))
            {
                if (!string.IsNullOrEmpty(response))
                {
                    try
                    {
                        info = JsonConvert.DeserializeObject<FibaroJsonNetworkInfo>(response);
                        success = true;
                    }
                    catch (Exception e)
                    {
                        SimpleTrace.Error("ZWave GetNetworkInfo() Error: " + e.Message);
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Lists all devices. The endpoint returns a JSON array, which cannot map onto
        /// FibaroJsonDeviceList directly, so it is wrapped first. Each device then gets its action
        /// and property lists from FibaroCommon, and the method returns true only after every
        /// device has been processed.
        /// </summary>
        public static bool GetDevices(ConnectionConfig connection, out FibaroJsonDeviceList devices, out string url, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool success = false;
            devices = new FibaroJsonDeviceList();

            url = "http://" + connection?.FibaroServer + "/api/devices";
            statusCode = HttpStatusCode.OK;
            response = "";
            error = "Connection settings not defined";

            if (connection == null)
            {
                return false;
            }

            //Build authentication
            Authentication webAuthentication = new Authentication();
            webAuthentication.AuthenticationType = AuthenticationTypes.Basic;
            webAuthentication.User = connection.FibaroUser;
            webAuthentication.Password = connection.FibaroPassword;

            if (WebRequests.Request(url, webAuthentication, null, null, connection.FibaroTimeout, Definitions.WebRequestTypes.XmlHttpRequest, Definitions.QueryFormat.Json, out response, out statusCode, out error))
            {
                if (!string.IsNullOrEmpty(response))
                {
                    try
                    {
                        // Example: a body of [{"id":5}] becomes {"devices":[{"id":5}]}, which
                        // fills devices.devices with one FibaroJsonDevice whose id is 5.
                        string jsonDevicelist = "{\"devices\":" + response + "}";
                        devices = JsonConvert.DeserializeObject<FibaroJsonDeviceList>(jsonDevicelist);

                        if (devices != null)
                        {
                            // If the wrapped body held null instead of an array, devices.devices
                            // is null and this foreach throws a NullReferenceException. The catch
                            // below logs it, so success stays false.
                            foreach (var device in devices.devices)
                            {
                                // Each call gets the whole raw array text together with this
                                // device, not just the device's own JSON. These two properties are
                                // assigned here after deserialization, replacing anything Json.NET
                                // put in them.
                                device.parsedActionList = FibaroCommon.GetActions(response, device);
                                device.parsedPropertyList = FibaroCommon.GetProperties(response, device);
                            }
                            // Set only after the loop, so an exception on any one device makes the
                            // whole call return false, even though devices is already populated.
                            success = true;
                        }
                        else
                        {
                            SimpleTrace.Error("ZWave GetDevices() returned empty list.");
                        }
                    }
                    catch (Exception e)
                    {
                        SimpleTrace.Error("ZWave GetDevices() Error: " + e.Message);
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Same wrapping as GetDevices, under the key rooms, but with no per-item processing. A
        /// body of [] gives a FibaroJsonRoomList whose rooms list is empty, and the method still
        /// returns true. The "returned empty list" log fires only when deserialization yields null.
        /// </summary>
        public static bool GetRooms(ConnectionConfig connection, out FibaroJsonRoomList rooms, out string url, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool success = false;
            rooms = new FibaroJsonRoomList();

            url = "http://" + connection?.FibaroServer + "/api/rooms";
            statusCode = HttpStatusCode.OK;
            response = "";
            error = "Connection settings not defined";

            if (connection == null)
            {
                return false;
            }

            //Build authentication
            Authentication webAuthentication = new Authentication();
            webAuthentication.AuthenticationType = AuthenticationTypes.Basic;
            webAuthentication.User = connection.FibaroUser;
            webAuthentication.Password = connection.FibaroPassword;

            if (WebRequests.Request(url, webAuthentication, null, null, connection.FibaroTimeout, Definitions.WebRequestTypes.XmlHttpRequest, Definitions.QueryFormat.Json, out response, out statusCode, out error))
            {
                if (!string.IsNullOrEmpty(response))
                {
                    try
                    {
                        string jsonRoomlist = "{\"rooms\":" + response + "}";
                        rooms = JsonConvert.DeserializeObject<FibaroJsonRoomList>(jsonRoomlist);

                        if (rooms != null)
                        {
                            success = true;
                        }
                        else
                        {
                            SimpleTrace.Error("ZWave GetRooms() returned empty list.");
                        }
                    }
                    catch (Exception e)
                    {
                        SimpleTrace.Error("ZWave GetRooms() Error: " + e.Message);
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Mirrors GetRooms for the sections endpoint, wrapping the array under the key sections so
        /// it maps onto FibaroJsonSectionList.
        /// </summary>
        public static bool GetSections(ConnectionConfig connection, out FibaroJsonSectionList sections, out string url, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool success = false;
            sections = new FibaroJsonSectionList();

            url = "http://" + connection?.FibaroServer + "/api/sections";
            statusCode = HttpStatusCode.OK;
            response = "";
            error = "Connection settings not defined";

            if (connection == null)
            {
                return false;
            }

            //Build authentication
            Authentication webAuthentication = new Authentication();
            webAuthentication.AuthenticationType = AuthenticationTypes.Basic;
            webAuthentication.User = connection.FibaroUser;
            webAuthentication.Password = connection.FibaroPassword;

            if (WebRequests.Request(url, webAuthentication, null, null, connection.FibaroTimeout, Definitions.WebRequestTypes.XmlHttpRequest, Definitions.QueryFormat.Json, out response, out statusCode, out error))
            {
                if (!string.IsNullOrEmpty(response))
                {
                    try
                    {
                        string jsonSectionlist = "{\"sections\":" + response + "}";
                        sections = JsonConvert.DeserializeObject<FibaroJsonSectionList>(jsonSectionlist);

                        if (sections != null)
                        {
                            success = true;
                        }
                        else
                        {
                            SimpleTrace.Error("ZWave GetSections() returned empty list.");
                        }
                    }
                    catch (Exception e)
                    {
                        SimpleTrace.Error("ZWave GetSections() Error: " + e.Message);
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Mirrors GetRooms for the scenes endpoint, wrapping the array under the key scenes so it
        /// maps onto FibaroJsonSceneList.
        /// </summary>
        public static bool GetScenes(ConnectionConfig connection, out FibaroJsonSceneList scenes, out string url, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool success = false;
            scenes = new FibaroJsonSceneList();

            url = "http://" + connection?.FibaroServer + "/api/scenes";
            statusCode = HttpStatusCode.OK;
            response = "";
            error = "Connection settings not defined";

            if (connection == null)
            {
                return false;
            }

            //Build authentication
            Authentication webAuthentication = new Authentication();
            webAuthentication.AuthenticationType = AuthenticationTypes.Basic;
            webAuthentication.User = connection.FibaroUser;
            webAuthentication.Password = connection.FibaroPassword;

            if (WebRequests.Request(url, webAuthentication, null, null, connection.FibaroTimeout, Definitions.WebRequestTypes.XmlHttpRequest, Definitions.QueryFormat.Json, out response, out statusCode, out error))
            {
                if (!string.IsNullOrEmpty(response))
                {
                    try
                    {
                        string jsonScenelist = "{\"scenes\":" + response + "}";
                        scenes = JsonConvert.DeserializeObject<FibaroJsonSceneList>(jsonScenelist);

                        if (scenes != null)
                        {
                            success = true;
                        }
                        else
                        {
                            SimpleTrace.Error("ZWave GetScenes() returned empty list.");
                        }
                    }
                    catch (Exception e)
                    {
                        SimpleTrace.Error("ZWave GetScenes() Error: " + e.Message);
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Polls for events newer than lastTimeStamp; for example, 1234 gives
        /// .../api/panels/event?from=1234. Unlike the list readers, it sets success right after
        /// deserializing, with no null check on the result. Only a failed request, an empty body or
        /// a parse exception makes it return false.
        /// </summary>
        internal static bool GetEvents(ConnectionConfig connection, int lastTimeStamp, out FibaroJsonEventList events, out string url, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool success = false;
            events = new FibaroJsonEventList();

            url = "http://" + connection?.FibaroServer + "/api/panels/event?from=" + lastTimeStamp.ToString();
            statusCode = HttpStatusCode.OK;
            response = "";
            error = "Connection settings not defined";

            if (connection == null)
            {
                return false;
            }

            //Build authentication
            Authentication webAuthentication = new Authentication();
            webAuthentication.AuthenticationType = AuthenticationTypes.Basic;
            webAuthentication.User = connection.FibaroUser;
            webAuthentication.Password = connection.FibaroPassword;

            // Every non-zero timestamp uses the connection's own timeout. Only the zero case below
            // is raised to 60000, passed in the same parameter that otherwise receives
            // FibaroTimeout.
            var timeout = connection.FibaroTimeout;
            if (lastTimeStamp == 0) //Initial call can take more time to check all devices and rooms to create event
            {
                timeout = 60000;
            }

            if (WebRequests.Request(url, webAuthentication, null, null, timeout, Definitions.WebRequestTypes.XmlHttpRequest, Definitions.QueryFormat.Json, out response, out statusCode, out error))
            {
                if (!string.IsNullOrEmpty(response))
                {
                    try
                    {
                        string jsonEventlist = "{\"events\":" + response + "}";
                        events = JsonConvert.DeserializeObject<FibaroJsonEventList>(jsonEventlist);

                        success = true;
                    }
                    catch (Exception e)
                    {
                        SimpleTrace.Error("ZWave GetEvents() Error: " + e.Message);
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Invokes a named action on one device through the query string; deviceId and action go
        /// into the URL as given. Success needs both a true return from the request and a true
        /// verdict from FibaroCommon.ResponseOk on the status code and body.
        /// </summary>
        public static bool SendAction(ConnectionConfig connection, int deviceId, string action, object[] parameter, out string url, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool success = false;

            url = "http://" + connection?.FibaroServer + "/api/callAction?deviceId=" + deviceId.ToString() + "&name=" + action;
            statusCode = HttpStatusCode.OK;
            response = "";
            error = "Connection settings not defined";

            if (connection == null)
            {
                return false;
            }

            if (parameter != null)
            {
                // Argument numbers follow array positions, so null entries leave gaps. For
                // example, {5, null, true} yields &arg1=5&arg3=true: true.ToString() is "True",
                // and ToLower turns it into "true".
                for (int i = 0; i < parameter.Count(); i++)
                {
                    if (parameter[i] != null)
                    {
                        url += "&arg" + (i + 1).ToString() + "=" + parameter[i].ToString().ToLower();
                    }
                }
            }

            //Build authentication
            Authentication webAuthentication = new Authentication();
            webAuthentication.AuthenticationType = AuthenticationTypes.Basic;
            webAuthentication.User = connection.FibaroUser;
            webAuthentication.Password = connection.FibaroPassword;

            if (WebRequests.Request(url, webAuthentication, null, null, connection.FibaroTimeout, Definitions.WebRequestTypes.XmlHttpRequest, Definitions.QueryFormat.Json, out response, out statusCode, out error))
            {
                // A successful request alone is not enough; ResponseOk has the final say, and its
                // result replaces the default false.
                success = FibaroCommon.ResponseOk(statusCode, response);
            }

            return success;
        }

        /// <summary>
        /// Starts a scene through the sceneControl endpoint; for example, sceneId 12 gives
        /// .../api/sceneControl?id=12&amp;action=start. Failure handling matches SendAction.
        /// </summary>
        public static bool SceneStart(ConnectionConfig connection, int sceneId, out string url, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool success = false;

            url = "http://" + connection?.FibaroServer + "/api/sceneControl?id=" + sceneId.ToString() + "&action=start";
            statusCode = HttpStatusCode.OK;
            response = "";
            error = "Connection settings not defined";

            if (connection == null)
            {
                return false;
            }

            //Build authentication
            Authentication webAuthentication = new Authentication();
            webAuthentication.AuthenticationType = AuthenticationTypes.Basic;
            webAuthentication.User = connection.FibaroUser;
            webAuthentication.Password = connection.FibaroPassword;

            if (WebRequests.Request(url, webAuthentication, null, null, connection.FibaroTimeout, Definitions.WebRequestTypes.XmlHttpRequest, Definitions.QueryFormat.Json, out response, out statusCode, out error))
            {
                success = FibaroCommon.ResponseOk(statusCode, response);
            }

            return success;
        }

        /// <summary>
        /// Counterpart of SceneStart that sends action=stop; everything else, including the
        /// ResponseOk check, is the same.
        /// </summary>
        public static bool SceneStop(ConnectionConfig connection, int sceneId, out string url, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool success = false;

            url = "http://" + connection?.FibaroServer + "/api/sceneControl?id=" + sceneId.ToString() + "&action=stop";
            statusCode = HttpStatusCode.OK;
            response = "";
            error = "Connection settings not defined";

            if (connection == null)
            {
                return false;
            }

            //Build authentication
            Authentication webAuthentication = new Authentication();
            webAuthentication.AuthenticationType = AuthenticationTypes.Basic;
            webAuthentication.User = connection.FibaroUser;
            webAuthentication.Password = connection.FibaroPassword;

            if (WebRequests.Request(url, webAuthentication, null, null, connection.FibaroTimeout, Definitions.WebRequestTypes.XmlHttpRequest, Definitions.QueryFormat.Json, out response, out statusCode, out error))
            {
                success = FibaroCommon.ResponseOk(statusCode, response);
            }

            return success;
        }

    }
}

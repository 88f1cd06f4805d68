/*
 * Wraps a small HTTP JSON interface of an EnOcean gateway. Each method builds a URL from the
 * server and port in a ConnectionConfig, attaches Digest credentials from the same config and
 * sends one request through WebRequests.Request. The GET calls (system info, device list,
 * per-device profile) deserialize the reply with Json.NET into their out parameter. The PUT calls
 * wrap one or more key/value pairs in a state object and send it serialized as the body. A call
 * returns true only when the request succeeds, the reply passes
 * DigitalConceptsCommon.ContainsError and the reply parses; otherwise any out object keeps its
 * empty default.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Sydefen.Utils.NetworkAndWebClasses;
using Sydefen.Definitions.EnOcean;
using Sydefen.Definitions;
using Sydefen.Definitions.EnOcean.DigitalConcepts;
using System.Net;

using System.IO;

using System.Runtime.Serialization.Json;


using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.EnOcean.DigitalConcepts
{
    public static class EnOceanFunctions
    {
        #region read-only commands
        /// <summary>
        /// Returns true only when the request, the empty-reply check and the deserialization all
        /// succeed. On a transport failure the request's error text is appended to response after "
        /// -&gt; ", so callers get both in one string.
        /// </summary>
        public static bool GetSysInfo(ConnectionConfig connection, out DigitalConceptsJsonSystemInfo sysInfo,
            out string response, out HttpStatusCode statusCode)
        {
            bool result = false;

            // Pre-filled so callers receive an empty object rather than null when any later step
            // fails.
            sysInfo = new DigitalConceptsJsonSystemInfo();

            string uri = "http://" + connection.DigitalConceptsServer + ":" + connection.DigitalConceptsPort + "/system/info";
            Authentication auth = new Authentication();
            auth.AuthenticationType = AuthenticationTypes.Digest;
            auth.User = connection.DigitalConceptsUser;
            auth.Password = connection.DigitalConceptsPassword;
            string error;

            //send request
            if (WebRequests.Request(uri, auth, null, null, connection.DigitalConceptsTimeout, WebRequestTypes.Get, QueryFormat.Json, out response, out statusCode, out error))
            {
                // A null or empty reply counts as an error, so result stays false even though the
                // transport call succeeded.
                if (!DigitalConceptsCommon.ContainsError(response))
                {
                    try
                    {
                        sysInfo = JsonConvert.DeserializeObject<DigitalConceptsJsonSystemInfo>(response);
                        result = true;
                    }
                    catch (Exception e)
                    {
                        // Parse failures are only traced; the raw text stays in response for the
                        // caller.
                        SimpleTrace.Error("EnOcean GetSysInfo() Error: " + e.Message);
                    }
                }
            }
            else
            {
                response = response + " -> " + error;
            }

            return result;
        }

        /// <summary>
        /// Follows the same flow as GetSysInfo against the /devices path; response is cleared
        /// before the request.
        /// </summary>
        public static bool GetDevices(ConnectionConfig connection, out DigitalConceptsJsonDevices info,
            out string response, out HttpStatusCode statusCode)
        {
            bool result = false;
            response = "";

            info = new DigitalConceptsJsonDevices();

            string uri = "http://" + connection.DigitalConceptsServer + ":" + connection.DigitalConceptsPort + "/devices";
            Authentication auth = new Authentication();
            auth.AuthenticationType = AuthenticationTypes.Digest;
            auth.User = connection.DigitalConceptsUser;
            auth.Password = connection.DigitalConceptsPassword;
            string error;

            //send request
            if (WebRequests.Request(uri, auth, null, null, connection.DigitalConceptsTimeout, WebRequestTypes.Get, QueryFormat.Json, out response, out statusCode, out error))
            {
                if (!DigitalConceptsCommon.ContainsError(response))
                {
                    try
                    {
                        info = JsonConvert.DeserializeObject<DigitalConceptsJsonDevices>(response);
                        result = true;
                    }
                    catch (Exception e)
                    {
                        SimpleTrace.Error("EnOcean GetInfo() Error: " + e.Message);
                    }
                }
            }
            else
            {
                response = response + " -> " + error;
            }

            return result;
        }

        /// <summary>
        /// Sends a single key/value pair as the device's new state with a PUT to
        /// /devices/{deviceId}/state; deviceId is inserted into the path unescaped.
        /// </summary>
        internal static bool SendValueToKey(ConnectionConfig connection, string deviceId,
            string key, string value, out string response)
        {
            bool result = false;

            string uri = "http://" + connection.DigitalConceptsServer + ":" + connection.DigitalConceptsPort + "/devices/" + deviceId + "/state";
            HttpStatusCode statusCode;
            // Once serialized, the body has the shape state.functions = [ { key, value } ], built
            // from one Function in a one-element list.
            DeviceState.DigitalConceptsJsonState jsonState = new DeviceState.DigitalConceptsJsonState();

            DeviceState.Function f = new DeviceState.Function();
            f.key = key;
            f.value = value;
            DeviceState.State s = new DeviceState.State();
            s.functions = new List<DeviceState.Function>();
            s.functions.Add(f);


            jsonState.state = s;

            Authentication auth = new Authentication();
            auth.AuthenticationType = AuthenticationTypes.Digest;
            auth.User = connection.DigitalConceptsUser;
            auth.Password = connection.DigitalConceptsPassword;
            string error;

            //send request
            if (WebRequests.Request(uri, auth, null, JsonConvert.SerializeObject(jsonState), connection.DigitalConceptsTimeout, WebRequestTypes.Put, QueryFormat.Json, out response, out statusCode, out error))
            {
                if (!DigitalConceptsCommon.ContainsError(response))
                {
                    try
                    {
                        // The parsed header is not inspected. Parsing only confirms that the reply
                        // has the header's JSON shape, and a parse failure makes the call return
                        // false.
                        DigitalConceptsJsonHeader header = JsonConvert.DeserializeObject<DigitalConceptsJsonHeader>(response);
                        result = true;
                    }
                    catch (Exception e)
                    {
                        SimpleTrace.Error("EnOcean GetInfo() Error: " + e.Message);
                    }
                }
            }
            else
            {
                response = response + " -> " + error;
            }

            return result;
        }

        /// <summary>
        /// Multi-pair variant of SendValueToKey: every kept dictionary entry becomes one Function
        /// in the same state object, so all pairs go out in a single PUT.
        /// </summary>
        internal static bool SendValuesToKeys(ConnectionConfig connection, string deviceId, Dictionary<string, string> kvp, out string response)
        {
            response = "";

            bool result = false;

            string uri = "http://" + connection.DigitalConceptsServer + ":" + connection.DigitalConceptsPort + "/devices/" + deviceId + "/state";
            HttpStatusCode statusCode;
            DeviceState.DigitalConceptsJsonState jsonState = new DeviceState.DigitalConceptsJsonState();

            DeviceState.State s = new DeviceState.State();
            s.functions = new List<DeviceState.Function>();
            // A null dictionary returns false with response left empty, before any request is
            // made.
            if (kvp == null)
                return false;
            foreach (string k in kvp.Keys)
            {
                // Entries whose value equals this exact literal are dropped; if every entry is
                // dropped, nothing is sent.
                if (kvp[k].Equals(":  ()"))
                {
                    continue;
                }
                DeviceState.Function f = new DeviceState.Function();
                f.key = k;
                f.value = kvp[k];
                s.functions.Add(f);
            }

            // For example, a single entry whose value is that literal leaves zero functions, so
            // the call returns false with this message instead of sending an empty list.
            if (s.functions.Count == 0)
            {
                response = "no valid function specified";
                return false;
            }

            jsonState.state = s;

            Authentication auth = new Authentication();
            auth.AuthenticationType = AuthenticationTypes.Digest;
            auth.User = connection.DigitalConceptsUser;
            auth.Password = connection.DigitalConceptsPassword;
            string error;

            //send request
            if (WebRequests.Request(uri, auth, null, JsonConvert.SerializeObject(jsonState), connection.DigitalConceptsTimeout, WebRequestTypes.Put, QueryFormat.Json, out response, out statusCode, out error))
            {
                if (!DigitalConceptsCommon.ContainsError(response))
                {
                    try
                    {
                        DigitalConceptsJsonHeader header = JsonConvert.DeserializeObject<DigitalConceptsJsonHeader>(response);
                        result = true;
                    }
                    catch (Exception e)
                    {
                        SimpleTrace.Error("EnOcean GetInfo() Error: " + e.Message);
                    }
                }
            }
            else
            {
                response = response + " -> " + error;
            }

            return result;
        }


        /// <summary>
        /// Fetches one device's profile from /devices/{deviceId}/profile and follows the same
        /// success rules as GetSysInfo.
        /// </summary>
        public static bool GetProfile(ConnectionConfig connection, string deviceId, out DigitalConceptsJsonProfile profile,
            out string response, out HttpStatusCode statusCode)
        {
            bool result = false;
            response = "";

            profile = new DigitalConceptsJsonProfile();

            string uri = "http://" + connection.DigitalConceptsServer + ":" + connection.DigitalConceptsPort + "/devices/" + deviceId + "/profile";
            Authentication auth = new Authentication();
            auth.AuthenticationType = AuthenticationTypes.Digest;
            auth.User = connection.DigitalConceptsUser;
            auth.Password = connection.DigitalConceptsPassword;
            string error;

            //send request
            if (WebRequests.Request(uri, auth, null, null, connection.DigitalConceptsTimeout, WebRequestTypes.Get, QueryFormat.Json, out response, out statusCode, out error))
            {
                if (!DigitalConceptsCommon.ContainsError(response))
                {
                    try
                    {
                        profile = JsonConvert.DeserializeObject<DigitalConceptsJsonProfile>(response);
                        result = true;
                    }
                    catch (Exception e)
                    {
                        SimpleTrace.Error("EnOcean GetInfo() Error: " + e.Message);
                    }
                }
            }
            else
            {
                response = response + " -> " + error;
            }

            return result;
        }
        #endregion
    }

    static class DigitalConceptsCommon
    {
        /// <summary>
        /// Only null or empty text counts as an error; any non-empty reply passes this check.
        /// </summary>
        public static bool ContainsError(string response)
        {
            bool result = false;

            if (string.IsNullOrEmpty(response))
                return true;
            
            return result;
        }

        /// <summary>
        /// Alternative deserializer using DataContractJsonSerializer. The string is encoded as
        /// UTF-16 bytes into a memory stream and read back as the requested type; any exception is
        /// swallowed and null is returned.
        /// </summary>
        public static object GetResponseObject(Type responseobjectType, string responseString)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(responseobjectType);

            object responseObject = null;
            try
            {
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(responseString)))
                {
                    responseObject = serializer.ReadObject(ms);
                }
            }
            catch (Exception)
            {
            }

            return responseObject;
        }
    }

    /// <summary>
    /// Pairs a Device with its profile so both can be passed around as one value; the constructor
    /// stores the given references as they are.
    /// </summary>
    public class DigitalConceptsEnOceanDevice
    {
        public Device device;
        public DigitalConceptsJsonProfile profile;

        public DigitalConceptsEnOceanDevice(Device dev, DigitalConceptsJsonProfile prof)
        {
            device = dev;
            profile = prof;
        }
    }

    /// <summary>
    /// Event data for a received telegram, together with the HTTP status of the reply that carried
    /// it.
    /// </summary>
    public class EnOceanTelegramReceivedEventArgs : EventArgs
    {
        public HttpStatusCode responseStatusCode;
        public Sydefen.Definitions.EnOcean.DigitalConcepts.Telegrams.DigitalConceptsJsonTelegram telegram;
    }

    /// <summary>
    /// Event data for a received states telegram, together with the HTTP status of the reply that
    /// carried it.
    /// </summary>
    public class EnOceanStatesTelegramReceivedEventArgs : EventArgs
    {
        public HttpStatusCode responseStatusCode;
        public Sydefen.Definitions.EnOcean.DigitalConcepts.Telegrams.DigitalConceptsJsonStatesTelegram telegram;
    }
}

/*
 * Talks to a network device through plain HTTP calls that carry JSON. Functions builds each URL
 * from a server name and an endpoint, sends it through WebRequests.Request with anonymous access,
 * and turns the reply text into the data contract classes through Common.GetResponseObject.
 * GetHostInfo and GetConnectors report success only when the reply parses into an object whose key
 * member is set. SendIrCode and SendSerial report success as soon as the request itself succeeds.
 * GlobalCacheWrapper holds one server name and passes it to each Functions call, and no other
 * state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Sydefen.Utils.NetworkAndWebClasses;
using Sydefen.Definitions;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using Sydefen.Definitions.GlobalCache;

namespace Sydefen.Utils.GlobalCache
{
    /// <summary>
    /// Target for the connector list. GetConnectors wraps the device's bare array reply as
    /// {"connectors": ...} so that it matches this member.
    /// </summary>
    [DataContract]
    public class ConnectorsResponse
    {
        [DataMember(Name = "connectors")]
        public List<Connector> connectors { get; set; }
    }

    

    /// <summary>
    /// Reply of the host identity call. GetHostInfo treats a null model after parsing as failure.
    /// </summary>
    [DataContract]
    public class HostResponse
    {
        [DataMember(Name = "href")]
        public string href { get; set; }
        [DataMember(Name = "make")]
        public string make { get; set; }
        [DataMember(Name = "model")]
        public string model { get; set; }
        [DataMember(Name = "firmwareVersion")]
        public string firmwareVersion { get; set; }
        /// <summary>
        /// Declared as int, so a non-integer JSON value here makes the whole parse fail, and
        /// GetResponseObject returns null.
        /// </summary>
        [DataMember(Name = "boardVersion")]
        public int boardVersion { get; set; }
    }
    [DataContract]
    public class Connector
    {
        [DataMember(Name = "address")]
        public string address { get; set; }
        [DataMember(Name = "configuration")]
        public string configuration { get; set; }
        [DataMember(Name = "type")]
        public string type { get; set; }
    }

    internal static class Common
    {
        /// <summary>
        /// Returns true for any non-null object and false for null. It does not look at the
        /// object's contents.
        /// </summary>
        public static bool CheckSuccsess(object responseObject)
        {
            bool retVal = false;
            if (responseObject != null)
            {
                retVal = true;
            }
            return retVal;
        }
    

    /// <summary>
    /// Parses responseString as JSON into a new instance of responseobjectType. It returns null
    /// whenever parsing fails, including for a null string, malformed JSON or a type mismatch. The
    /// exception is swallowed, so callers only ever see null.
    /// </summary>
    public static object GetResponseObject(Type responseobjectType, string responseString)
        {
            var ser = new DataContractJsonSerializer(responseobjectType);
            object ResponseObject = null;
            try
            {
                // The text is encoded as UTF-16 bytes, and the serializer's JSON reader detects
                // that encoding from the bytes, so the characters arrive unchanged.
                using (var reader = new MemoryStream(UnicodeEncoding.Unicode.GetBytes(responseString)))
                {
                    ResponseObject = ser.ReadObject(reader);
                }
            }
            catch (Exception)
            {
            }
            return ResponseObject;
        }
    }
    public static class Functions
    {
        /// <summary>
        /// Reads the device's host identity from /api/host/id. Returns true only when the request
        /// succeeds and the reply parses into a HostResponse whose model is set. response always
        /// holds the raw reply text, and statusCode holds what the request reported.
        /// </summary>
        public static bool GetHostInfo(string server,out string response, out HostResponse host, out HttpStatusCode statusCode)
        {
            statusCode = HttpStatusCode.OK;
            string LocatonUrl = "";
            response = "";
            bool retVal = false;
            // This empty default survives only when the request fails. After a successful request,
            // a reply that does not parse replaces it with null, so host can be null on return.
            host = new HostResponse();
            string requestUrl = "http://" + server + "/api/host/id";
            Authentication auth = new Authentication() { AuthenticationType = AuthenticationTypes.Anonymous };
            string queryString = null;
            if (WebRequests.Request(requestUrl, auth, null, queryString, 3000, WebRequestTypes.Get, QueryFormat.Json, out response,
                        out statusCode, out LocatonUrl))
            {
                host = (HostResponse)Common.GetResponseObject(typeof(HostResponse), response);
                if ( host!= null && host.model != null)
                {
                    retVal = true;
                }
            }
            return retVal;
        }
        /// <summary>
        /// Reads the connector list from /api/v1/connectors. Success requires a successful request
        /// and a parsed, non-null list.
        /// </summary>
        public static bool GetConnectors(string server, out string response, out ConnectorsResponse connectors, out HttpStatusCode statusCode)
        {
            statusCode = HttpStatusCode.OK;
            string LocatonUrl = "";
            response = "";
            bool retVal = false;
            connectors = new ConnectorsResponse();
            string requestUrl = "http://" + server + "/api/v1/connectors";
            Authentication auth = new Authentication() { AuthenticationType = AuthenticationTypes.Anonymous };
            string queryString = null;
            if (WebRequests.Request(requestUrl, auth, null, queryString, 3000, WebRequestTypes.Get, QueryFormat.Json, out response,
                        out statusCode, out LocatonUrl))
            {
                // Example: the reply [{"address":"a","type":"b"}] becomes
                // {"connectors":[{"address":"a","type":"b"}]}, which binds to
                // ConnectorsResponse.connectors. An empty reply gives {"connectors":}, which does
                // not parse, so the result is null.
                string connectorJson = "{\"connectors\":" + response + "}";
                connectors = (ConnectorsResponse)Common.GetResponseObject(typeof(ConnectorsResponse), connectorJson);
                // A reply of the literal null parses as {"connectors":null} but leaves the list
                // null, so false is returned.
                if (connectors != null && connectors.connectors != null)
                {
                    retVal = true;
                }
                
            }
            return retVal;
        }

        /// <summary>
        /// Posts an IR code to the connector's sendir endpoint. A true result means only that the
        /// request succeeded; the reply body is passed back unparsed.
        /// </summary>
        public static bool SendIrCode(GlobalCacheConnector connector, GlobalCacheIRCode code, string server, out string response, out HttpStatusCode statusCode)
        {
            statusCode = HttpStatusCode.OK;
            string LocatonUrl = "";
            response = "";
            bool retVal = false;
            string requestUrl = "http://" + server + "/api/v1/" + connector.Address + "/sendir";
            Authentication auth = new Authentication() { AuthenticationType = AuthenticationTypes.Anonymous };
            // The body is built by hand. Frequency and Repeat go in unquoted, and Code and
            // Preamble go inside quotes without escaping, so they must not contain a double quote
            // or backslash. Frequency 38000, Code "abc", Preamble "" and Repeat 1 yield
            // {"frequency": 38000,"irCode": "abc","preamble": "","repeat": 1}.
            var queryString = "{" + string.Format("\"frequency\": {0},",code.Frequency) + "\"irCode\": \"" + code.Code + "\",\"preamble\": \"" + code.Preamble + "\"," + string.Format("\"repeat\": {0}",code.Repeat) + "}";
            Dictionary<string, string> header = new Dictionary<string, string>();
            header.Add("Accept", "application/json");

            if (WebRequests.Request(requestUrl, auth, header, queryString, 3000, WebRequestTypes.Post, QueryFormat.Json, out response,
                        out statusCode, out LocatonUrl))
            {
                retVal = true;
            }
            return retVal;
        }
        /// <summary>
        /// Posts text unchanged as a plain-text body to the connector's sendserial endpoint. As
        /// with SendIrCode, success reflects only the request result.
        /// </summary>
        public static bool SendSerial(GlobalCacheConnector connector, string text, string server, out string response, out HttpStatusCode statusCode)
        {
            statusCode = HttpStatusCode.OK;
            string LocatonUrl = "";
            response = "";
            bool retVal = false;
            string requestUrl = "http://" + server + "/api/v1/" + connector.Address + "/sendserial";
            Authentication auth = new Authentication() { AuthenticationType = AuthenticationTypes.Anonymous };
            var queryString = text;

            if (WebRequests.Request(requestUrl, auth, null, queryString, 3000, WebRequestTypes.Post, QueryFormat.Text, out response,
                        out statusCode, out LocatonUrl))
            {
                retVal = true;
            }
            return retVal;
        }

    }

    /// <summary>
    /// Stores one server name at construction and uses it for every call.
    /// </summary>
    public class GlobalCacheWrapper
    {

        string Server;


        public GlobalCacheWrapper(string server)
        {
            Server = server;
        }

        /// <summary>
        /// Gives the same result as Functions.GetHostInfo, with the status code discarded.
        /// </summary>
        public bool GetHostInfo(out string response, out HostResponse host)
        {
            bool retVal = false;
            host = null;
            HttpStatusCode statusCode;
            if (Functions.GetHostInfo(Server,out response, out host,out statusCode))
            {
                retVal = true;
            }
            return retVal;
        }
        public bool GetConnectors(out string response, out ConnectorsResponse connectors, out HttpStatusCode statusCode)
        {
            return Functions.GetConnectors(Server,out response, out connectors,out statusCode);
        }

        public bool SendIrCode(GlobalCacheConnector connector, GlobalCacheIRCode code, out string response,  out HttpStatusCode statusCode)
        {
            return Functions.SendIrCode(connector,code, Server,out response,  out statusCode);
        }


        public bool SendSerial(GlobalCacheConnector connector, string text, out string response, out HttpStatusCode statusCode)
        {
            return Functions.SendSerial(connector, text, Server, out response, out statusCode);
        }
    }
}

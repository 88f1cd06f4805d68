/*
 * HTTP helpers for the configured server's /api path. Request sends a GET, PUT or POST and returns
 * the body as one string. ContainsError checks such a body for error objects, and
 * GetResponseObject deserializes it into a given data-contract type. When Request returns false,
 * its response holds exception text rather than JSON, so it should not be parsed.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.ZigbeeLightLink;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Sydefen.ComponentUtils.ZigbeeLightLink
{
    internal static class ZigbeeLightLinkCommon
    {
        /// <summary>
        /// Null or empty text counts as an error. The JSON is parsed only when the raw text
        /// contains "error":{, and it must then be a top-level array of objects. A parse failure or
        /// a non-object element is caught and yields false, unless an error was already found.
        /// </summary>
        public static bool ContainsError(string response)
        {
            bool result = false;

            if (String.IsNullOrEmpty(response)) return true;

            try
            {
                if (response.Contains(@"""error"":{"))
                {
                    JArray arr = JArray.Parse(response);
                    foreach (JObject obj in arr)
                    {
                        if (obj.HasValues)
                        {
                            JToken jT = obj.GetValue("error");
                            if (jT != null)
                            {
                                result = true;
                                String errorString = "ZigbeeLightLink CheckSuccsess(response) Error" +
                                    " ; type=" + jT.Value<int>("type") +
                                    " ; type=" + jT.Value<String>("address") +
                                    " ; type=" + jT.Value<String>("description");
                            }
                        }
                    }
                }
            }
            catch { }

            return result;
        }

        public static bool Request(ConnectionConfig connection, string queryString, string bodyString, out string response, RequestTypes reqType)
        {
            bool result = false;
            response = "";
            string URL = "http://" + connection.deConzServer + ":" + connection.deConzPort + "/api" + queryString;

            try
            {
                WebRequest req = WebRequest.Create(URL);
                req.Timeout = connection.Timeout;
                // Any other request type sends no body and leaves the method at its default.
                if (reqType == RequestTypes.GET)
                {
                    req.Method = "GET";
                }
                else if (reqType == RequestTypes.PUT)
                {
                    req.Method = "PUT";
                    byte[] byte1 = Encoding.UTF8.GetBytes(bodyString);

                    // The body must be written and the stream closed before GetResponse is called.
                    using (Stream s = req.GetRequestStream())
                    {
                        s.Write(byte1, 0, byte1.Length);
                    }

                }
                else if (reqType == RequestTypes.POST)
                {
                    req.Method = "POST";
                    byte[] byte1 = Encoding.UTF8.GetBytes(bodyString);

                    using (Stream s = req.GetRequestStream())
                    {
                        s.Write(byte1, 0, byte1.Length);
                    }
                }

                response = "";

                using (WebResponse r = req.GetResponse())
                {
                    using (Stream s = r.GetResponseStream())
                    {
                        using (StreamReader sr = new StreamReader(s))
                        {
                            String r1 = "";
                            // Lines are joined without separators, so the response loses its line
                            // breaks.
                            while (r1 != null)
                            {
                                r1 = sr.ReadLine();
                                if (r1 != null)
                                    response += r1;
                            }
                        }
                    }
                }

                result = true;
            }
            catch (Exception ex)
            {
                // On failure the response carries the exception messages after a newline, and the
                // method returns false. An HTTP error status also ends here, because GetResponse
                // throws for it.
                response += Environment.NewLine + ex.Message;
                if (ex.InnerException != null)
                    response += Environment.NewLine + ex.InnerException.Message;

                SimpleTrace.Error("ZigbeeLightLink - Request() - Error: " + ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Returns null when deserialization fails, including for a null string. The text is
        /// encoded as UTF-16, which the serializer's JSON reader detects.
        /// </summary>
        public static object GetResponseObject(Type responseobjectType, string responseString)
        {
            //JSON Deserialisieren:
            DataContractJsonSerializer s = new DataContractJsonSerializer(responseobjectType);
            object o = null;
            try
            {
                using (MemoryStream myString = new MemoryStream(Encoding.Unicode.GetBytes(responseString)))
                {
                    o = s.ReadObject(myString);
                }
            }
            catch (Exception) { }

            return o;


        }
    }
}

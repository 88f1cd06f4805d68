using Sydefen.Definitions;
using System;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Text;
using System.Net;
using System.Collections.Generic;

namespace Sydefen.Utils.PhillipsHue
{
    /// <summary>
    /// Common helpers for the communication with the PhillipsHue bridge
    /// </summary>
    internal static class PhillipsHueCommon
    {

        /// <summary>
        /// Parse response for any "error" - JSON - value
        /// </summary>
        /// <param name="response"></param>
        /// <returns>True, if an error was found</returns>
        public static bool ContainsError(string response)
        {
            // Returns false for a null response and for unparsable JSON, since both are caught.
            bool isError = false;
            try
            {
                // A cheap text check first. It only matches when the brace follows the colon
                // directly, so "error": { with spaces is not detected.
                if (response.Contains("\"error\":{"))
                {
                    // Parse and look for error information
                    Newtonsoft.Json.Linq.JArray jsonResponse = Newtonsoft.Json.Linq.JArray.Parse(response);
                    // Casting each element to JObject throws on non-object elements, and the catch
                    // turns that into false.
                    foreach (Newtonsoft.Json.Linq.JObject jsonObject in jsonResponse)
                    {
                        if (jsonObject.HasValues)
                        {
                            Newtonsoft.Json.Linq.JToken errorToken = jsonObject.GetValue("error");
                            if (errorToken != null)
                            {
                                isError = true;
                            }
                        }
                    }
                }
            }
            catch { }
            return isError;
        }

        /// <summary>
        /// Method to execute a web request
        /// </summary>
        /// <param name="serverInfo">Server connection properties</param>
        /// <param name="queryString">Query string for the API</param>
        /// <param name="bodyString">Body string for the message body</param>
        /// <param name="response">Returned response of the API</param>
        /// <param name="reqType">Type of the web request</param>
        /// <returns>True, if the request was successful</returns>
        public static bool Request(Definitions.PhillipsHue.PhillipsHueServerData serverInfo, string queryString, string bodyString, out string response, Definitions.PhillipsHue.RequestTypes reqType)
        {
            bool reqOk = false;

            response = "";

            // Plain HTTP. queryString must start with "/" and contain the user path.
            string url = "http://"
                        + serverInfo.Connection.Server
                        + "/api"
                        + queryString;

            try
            {
                // Create a new WebRequest
                WebRequest req = WebRequest.Create(url);
                // Timeout is in milliseconds, and it covers GetRequestStream and GetResponse.
                req.Timeout = serverInfo.Connection.Timeout;

                // Prepare the type of the WebRequest
                if (reqType == Definitions.PhillipsHue.RequestTypes.GET)
                {
                    req.Method = "GET";
                }
                else
                {
                    if (reqType == Definitions.PhillipsHue.RequestTypes.PUT)
                    {
                        req.Method = "PUT";

                        //--------------------------------------------> putbody
                        byte[] data = System.Text.Encoding.UTF8.GetBytes(bodyString);

                        // Setting Method must happen before GetRequestStream, because the request
                        // cannot be changed after the stream is opened.
                        using (Stream stream = req.GetRequestStream())
                        {
                            stream.Write(data, 0, data.Length);
                        }

                        //--------------------------------------------------^ putbody
                    }
                    else
                    {
                        if (reqType == Definitions.PhillipsHue.RequestTypes.POST)
                        {
                            req.Method = "POST";

                            //--------------------------------------------> postbody
                            byte[] data = System.Text.Encoding.UTF8.GetBytes(bodyString);

                            using (Stream stream = req.GetRequestStream())
                            {
                                stream.Write(data, 0, data.Length);
                            }

                            //------------^ postbody
                        }
                    }
                }

                // An unknown reqType falls through and is sent with WebRequest's default method.
                response = "";

                // Execute the web request (PUT,POST or GET)
                using (WebResponse resp = req.GetResponse())
                {
                    using (Stream stream = resp.GetResponseStream())
                    {
                        using (StreamReader sr = new StreamReader(stream))
                        {
                            string zeile = "";

                            // ReadLine drops line breaks, so multi-line JSON is joined into one
                            // line. This does not matter to the parser.
                            while (zeile != null)
                            {
                                zeile = sr.ReadLine();

                                if (zeile != null)
                                {
                                    response = response + zeile;
                                }
                            }
                        }
                    }
                }

                // mark request end successfully
                reqOk = true;
            }
            catch (Exception ex)
            {
                response = response + Environment.NewLine + ex.Message;

                if (ex.InnerException != null)
                {
                    response = response + Environment.NewLine + ex.InnerException.Message;
                }
                SimpleTrace.Error("PhillipsHue - Request() - Error: " + ex.Message);
            }

            return reqOk;
        }

        /// <summary>
        /// Deserialize the JSON string back into the specified object
        /// </summary>
        /// <param name="responseobjectType">The type of the specified object</param>
        /// <param name="responseString">JSON string</param>
        /// <returns>The deserialized json string</returns>
        public static object GetResponseObject(Type responseobjectType, string responseString)
        {

            DataContractJsonSerializer serializer = new DataContractJsonSerializer(responseobjectType);
            object temp = null;

            try
            {

                // The string is encoded as UTF-16 (Unicode). DataContractJsonSerializer detects
                // this encoding, so the bytes and the reader stay consistent.
                using (MemoryStream stream = new MemoryStream(Encoding.Unicode.GetBytes(responseString)))
                {
                    // Populate the object of the given type with the json response
                    temp = (object)serializer.ReadObject(stream);
                }
            }
            catch (Exception)
            {
            }

            return temp;
        }
    }

    public class PhillipsHueLightSatesReceivedEventArgs : EventArgs
    {
        public List<Lamp> Lamps;
        public string response;
        public string responseFormated;
    }

    public class PhillipsHueGroupSatesReceivedEventArgs : EventArgs
    {
        public List<Group> Groups;
        public string response;
        public string responseFormated;
    }

    public class PhillipsHueSensorSatesReceivedEventArgs : EventArgs
    {
        public List<Sensor> Sensors;
        public string response;
        public string responseFormated;
    }
}

using System;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using Sydefen.Definitions;
using Sydefen.Utils.NetworkAndWebClasses;

namespace Sydefen.ComponentUtils.DigitalStrom
{
    /// <summary>
    /// The JSON API of the dSS: a call is a GET of /json/&lt;path&gt; (the path with its query);
    /// the answer is an object with "ok", "message" and "result".
    /// </summary>
    internal static class DigitalStromCommon
    {
        /// <summary>
        /// The URL of a call: over HTTPS to host and port, unless the server is given with its
        /// scheme.
        /// </summary>
        public static string GetUrl(DigitalStromConnection connection, string path)
        {
            string server = connection.Server ?? "";
            if (!server.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !server.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                server = "https://" + server;
            }
            return server.TrimEnd('/') + ":" + connection.Port + "/json/" + path;
        }

        public static bool Request(DigitalStromConnection connection, string path, out string response)
        {
            HttpStatusCode statusCode;
            return Request(connection, path, out response, out statusCode);
        }

        /// <summary>
        /// True when the dSS answered with a success status; response is its text (else the
        /// error), statusCode its status (NotFound when it did not answer).
        /// </summary>
        public static bool Request(DigitalStromConnection connection, string path, out string response, out HttpStatusCode statusCode)
        {
            string error;
            bool ok = WebRequests.Request(GetUrl(connection, path), null, null, null, connection.Timeout, WebRequestTypes.GET, QueryFormat.RAW, out response, out statusCode, out error);
            if (!ok && string.IsNullOrEmpty(response))
            {
                response = error;
            }
            return ok;
        }

        /// <summary>
        /// The answer read into the given data contract type; null when it is no such JSON.
        /// </summary>
        public static object GetResponseObject(Type responseType, string responseString)
        {
            try
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(responseType);
                using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(responseString ?? "")))
                {
                    return serializer.ReadObject(stream);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// True for an answer whose "ok" is true.
        /// </summary>
        public static bool CheckSuccsess(object responseObject)
        {
            IResponse response = responseObject as IResponse;
            return response != null && response.Succsess;
        }
    }
}

/*
 * Sends HTTPS GET or PUT requests to the server held in a connection object and turns the JSON
 * reply into typed objects. Request builds the URI, writes any PUT body as UTF-8 and reads the
 * reply into one string. It reports failure through its return value and the error text instead of
 * throwing. GetResponseObject deserializes that text into a requested data-contract type, and
 * CheckSuccsess treats any non-null result as success.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Sydefen.Utils.Koubachi
{
    static class Common
    {
        /// <summary>
        /// Success means only that deserialization produced an object, since GetResponseObject
        /// yields null on any parse error.
        /// </summary>
        public static bool CheckSuccsess(object responseObject)
        {
            bool resultValue = false;

            if (responseObject != null)
            {
                resultValue = true;
            }

            return resultValue;
        }

        /// <summary>
        /// Returns true only when the whole reply was read without an exception. On failure,
        /// response holds the text read so far, then the exception message and any inner exception
        /// message, each on a new line, and the error is traced.
        /// </summary>
        public static bool Request(Sydefen.Definitions.Koubachi.KoubachiConnection connection, string queryString, string bodyString, out string response, Sydefen.Definitions.Koubachi.RequestTypes reqType)
        {
            response = "";
            bool resultValue = false;

            try
            {
                // queryString is appended unchanged, so it must start with a slash and already
                // hold the path and all query parameters.
                string requestURI = "https://" + connection.Server + queryString;

                System.Net.WebRequest request = System.Net.WebRequest.Create(requestURI);
                request.Timeout = connection.Timeout; 

                request.ContentType = ("application/json");

                if (reqType == Definitions.Koubachi.RequestTypes.Query)
                {
                    request.Method = "GET";
                }
                else if (reqType == Definitions.Koubachi.RequestTypes.Put)
                {
                    request.Method = "PUT";

                    byte[] jsonData = Encoding.UTF8.GetBytes(bodyString);

                    // The body has to be written before GetResponse, because that call is what
                    // sends the request.
                    using (Stream requestStream = request.GetRequestStream())
                    {
                        requestStream.Write(jsonData, 0, jsonData.Length);
                    }
                }

                response = "";
                // GetResponse throws for error status codes as well as network failures, so both
                // end in the catch block with a false result.
                using (System.Net.WebResponse serverResponse = request.GetResponse())
                {
                    using (Stream stream = serverResponse.GetResponseStream())
                    {
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            string lineString = "";
                            // ReadLine drops line breaks, so a multi-line reply is joined with no
                            // separator. The loop ends when ReadLine returns null at the end of
                            // the stream.
                            while (lineString != null)
                            {
                                lineString = reader.ReadLine();
                                if (lineString != null)
                                {
                                    response += lineString;
                                }
                            }
                        }
                    }
                }

                resultValue = true;
            }
            catch (Exception ex)
            {
                response = response + Environment.NewLine + ex.Message;
                if (ex.InnerException != null)
                {
                    response = response + Environment.NewLine + ex.InnerException.Message;
                }

                Sydefen.Definitions.SimpleTrace.Error("Koubachi - Request() - Error: " + ex.Message); 
            }

            return resultValue;
        }

        /// <summary>
        /// Returns null instead of throwing when the text is not valid JSON for the given type, so
        /// callers must check the result.
        /// </summary>
        public static object GetResponseObject(Type responseobjectType, string responseString)
        {
            DataContractJsonSerializer json = new DataContractJsonSerializer(responseobjectType);

            object result = null;

            try
            {
                using (MemoryStream ms = new MemoryStream(System.Text.Encoding.Unicode.GetBytes(responseString)))
                {
                    //Liefert das JSON-Objekt bei korrektem Inhalt
                    result = json.ReadObject(ms);
                }
            }
            catch (System.Exception)
            {
            }

            return result;
        }
    }
}

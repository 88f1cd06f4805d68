/*
 * Provides JSON helpers and event argument types for the FreeAtHome code. Common does three
 * things: it looks up a named child token in a Newtonsoft JObject, it turns a JSON string into an
 * object of a given data-contract type, and it treats any non-null result as success. Failures in
 * these helpers come back as an error string or a null result, not as exceptions. The event
 * argument classes carry errors, debug text, websocket messages and connection state in public
 * fields.
 */
namespace Sydefen.ComponentUtils.FreeAtHome
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.IO;
    using global::System.Linq;
    using global::System.Net;
    using global::System.Net.Http;
    using global::System.Net.Http.Headers;
    using global::System.Runtime.Serialization;
    using global::System.Runtime.Serialization.Json;
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Linq;
    using global::System.Configuration;
    using global::System.Text;
    using global::System.Threading;
    using global::System.Text.RegularExpressions;
    using global::System.Threading.Tasks;
    using global::System.Text.Json;

    internal static class Common
    {
        /// <summary>
        /// Returns the child named objectName when its runtime type is exactly JObject, JValue or
        /// JArray. It returns null when the key is absent or the token has any other type. A JSON
        /// null value is a JValue, so it is returned. Any exception during the lookup leaves the
        /// result null and sets error to a message naming the key and the parent's JSON.
        /// </summary>
        public static object? GetJObject(string objectName, JObject parent, out string error)
        {
            error = "";
            object? result = null;
            try
            {
                if (parent.ContainsKey(objectName) == true)
                {
                    object? j = parent[objectName];
                    j.GetType();
                    if (j.GetType() == typeof(JObject))
                    {
                        result = j as JObject;
                    }
                    else if (j.GetType() == typeof(JValue))
                    {
                        result = j as JValue;
                    }
                    else if (j.GetType() == typeof(JArray))
                    {
                        result = j as JArray;
                    }
                }
            }
            catch (Exception)
            {
                error = "Error getting jason object " + objectName + " from parent " + parent.ToString();
            }
            return result;
        }

        /// <summary>
        /// True exactly when responseObject is non-null; GetResponseObject returns null when
        /// parsing fails, so this reports that as false.
        /// </summary>
        public static bool CheckSuccsess(object responseObject)
        {
            bool result = false;

            if (responseObject != null)
            {
                result = true;

            }
           
            return result;
        }

        /// <summary>
        /// Deserializes with DataContractJsonSerializer from the UTF-16 bytes of the string. Any
        /// exception, such as malformed JSON or a type mismatch, is swallowed and null is returned.
        /// </summary>
        public static object GetResponseObject(Type responseobjectType, string responseString)
        {
            DataContractJsonSerializer responseJsonSerializer;
            responseJsonSerializer = new DataContractJsonSerializer(responseobjectType);
            object response = null;

            try
            {
        
                using (MemoryStream responseMemoryStream = new MemoryStream(Encoding.Unicode.GetBytes(responseString)))
                {
                    response = responseJsonSerializer.ReadObject(responseMemoryStream);
                }
            }
            catch(Exception)
            {

            }

            return response;
        }
    }

    #region Events

    /// <summary>
    /// Error Event Args
    /// </summary>
    public class WebsocketErrorEventArgs : EventArgs
    {
        public string error;
    }

    ///<summary>
    ///Debug Event Args
    ///</summary>
    public class DebugEventArgs : EventArgs
    {
        public string message;
        public bool verbose = false;
    }

    ///<summary>
    ///Websocket Message Event Args
    ///</summary>
    public class WebSocketMessageEventArgs : EventArgs
    {
        public string message;
        public WebsocketEvent.WebsocketEvent eventData;
    }


    ///<summary>
    ///Connection Event Args
    ///</summary>
    public class ConnectionEventArgs : EventArgs
    {
        public bool Connected;
    }

    /// <summary>
    /// Websocket Connection Event Arguments
    /// </summary>
    public class WebsocketConnectionEventArgs : EventArgs
    {
        public bool Connected;
    }
    #endregion


}

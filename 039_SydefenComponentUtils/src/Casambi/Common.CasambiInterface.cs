/*
 * Static JSON helpers: look up a child token by name in a Newtonsoft JObject, test a deserialized
 * response for presence, and deserialize a response string into a data-contract type.
 */
using System;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Sydefen.ComponentUtils.Casambi
{

    static class Common
    {
        /// <summary>
        /// Returns the named child only when it is a JObject, JValue or JArray, and null otherwise.
        /// A missing name gives null with an empty error, while an exception fills error instead of
        /// throwing.
        /// </summary>
        public static object GetJObject(string objectName, JObject parent, out string error)
        {
            error = "";
            object jsonObject = null;

            try
            {
                if (parent.ContainsKey(objectName))
                {
                    object hit = parent[objectName];

                    if (hit.GetType() == typeof(JObject))
                        jsonObject = hit as JObject;

                    else if (hit.GetType() == typeof(JValue))
                        jsonObject = hit as JValue;

                    else if (hit.GetType() == typeof(JArray))
                        jsonObject = hit as JArray;
                }
            }
            catch (Exception )
            {
                error = "Error getting jason object " + objectName + " from parent " + parent.ToString();
            }

            return jsonObject;
        }
        

        /// <summary>
        /// True exactly when responseObject is non-null; its content is not inspected.
        /// </summary>
        public static bool CheckSuccsess(object responseObject)
        {

            bool success = false;
            if (responseObject != null)
            {
                    success = true;
                }
            return success;
        }

        /// <summary>
        /// Encodes the string as UTF-16 (Encoding.Unicode) bytes before reading; a parse failure
        /// returns null, which CheckSuccsess then reports as failure.
        /// </summary>
        public static object GetResponseObject(Type responseobjectType, string responseString)
        {
            DataContractJsonSerializer ser = new DataContractJsonSerializer(responseobjectType);
            object responseObject = null;
            try
            {
                using (MemoryStream stream2 = new MemoryStream(Encoding.Unicode.GetBytes(responseString)))
                {
                    responseObject = ser.ReadObject(stream2);
                }
            }
            catch (Exception )
            {
            }
            return responseObject;
        }
    }
}

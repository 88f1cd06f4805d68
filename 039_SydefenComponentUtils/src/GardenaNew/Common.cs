/*
 * Shared parsing helpers: GetResponseObject turns a JSON string into an instance of a given
 * DataContract type and returns null instead of throwing on failure. CheckSuccsess reports whether
 * a parsed object exists. The older API's Functions class also uses these through an alias.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Sydefen.ComponentUtils.GardenaNew
{
    internal static class Common
    {
        /// <summary>
        /// True exactly when the object is non-null.
        /// </summary>
        public static bool CheckSuccsess(object responseObject)
        {
            bool okState = false;
            if (responseObject != null)
            {
                okState = true;
            }
            return okState;
        }

        public static object GetResponseObject(Type responseobjectType, string responseString)
        {
            DataContractJsonSerializer ser = new DataContractJsonSerializer(responseobjectType);
            object responseObject = null;
            // Any exception, whether from bad JSON or a type mismatch, is swallowed and the method
            // returns null. A null responseString makes GetBytes throw inside the try, so it also
            // ends as null.
            try
            {
                using (MemoryStream stream = new MemoryStream(Encoding.Unicode.GetBytes(responseString)))
                {
                    responseObject = ser.ReadObject(stream);
                }
            }
            catch (Exception)
            {
            }
            return responseObject;
        }
    }
}

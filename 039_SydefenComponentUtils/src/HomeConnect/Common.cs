/*
 * Turns a JSON reply string into an object of a caller-given type, yielding null when
 * deserialization fails, and treats any non-null result as success.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Json;


namespace Sydefen.ComponentUtils.HomeConnect
{
    internal static class Common
    {
        /// <summary>
        /// Success means only that an object was produced; its contents are not inspected.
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

        public static object GetResponseObject(Type responseobjectType, string responseString)
        {
            DataContractJsonSerializer deserializer = new DataContractJsonSerializer(responseobjectType);
            object objResponse = null;

            // Any exception while reading leaves objResponse null, so callers see failure through
            // CheckSuccsess instead of an exception.
            try
            {
                using (MemoryStream ms = new MemoryStream(System.Text.Encoding.Unicode.GetBytes(responseString)))
                {
                    objResponse = deserializer.ReadObject(ms);
                }
            }
            catch(Exception) { }

            return objResponse;
        }
    }
}

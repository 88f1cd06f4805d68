/*
 * Parses a JSON reply string into a given data-contract type and returns null on any failure.
 * CheckSuccsess treats any parsed object as a success without reading its fields.
 */
using System;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Text;

namespace Sydefen.ComponentUtils.Torrito
{
    internal static class Common
    {
        internal static bool CheckSuccsess(object responseObject)
        {
            bool status = false;
            if (responseObject != null)
            {
                status = true;
            }
            return status;

        }

        /// <summary>
        /// Serializes the string to UTF-16 bytes before reading; any exception, such as malformed
        /// JSON, gives null.
        /// </summary>
        internal static object GetResponseObject(Type responseobjectType, string responseString)
        {
            DataContractJsonSerializer ser = new DataContractJsonSerializer(responseobjectType);
            object o = null;
            try
            {
                using (var stream = new MemoryStream(Encoding.Unicode.GetBytes(responseString)))
                {
                    o = ser.ReadObject(stream);
                }
            }
            catch (Exception)
            {
            }

            return o;

        }
    }
}

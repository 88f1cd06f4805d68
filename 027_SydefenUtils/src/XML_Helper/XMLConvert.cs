using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace Sydefen.Utils.XML_Helper
{
    /// <summary>
    /// Both methods swallow every exception, so a failure is indistinguishable from empty input.
    /// </summary>
    public static class XmlConvert
    {
        /// <summary>
        /// Serializes an object of Type T to a XML String.
        /// If dataObject is null an empty string is returned.
        /// 
        /// </summary>
        /// <typeparam name="T">T must define a default constructor (e.g. class T).</typeparam>
        /// <param name="dataObject">instance of type T.</param>
        /// <returns>returns serialized Xml data or Empty string.</returns>
        public static string SerializeObject<T>(T dataObject)
        {
            if (dataObject == null) 
                return string.Empty;
            try
            {
                using (StringWriter stringWriter = new StringWriter())
                {
                    // The serializer is built for typeof(T), not for the runtime type. A derived
                    // instance passed as its base type makes it throw, so an empty string comes
                    // back.
                    var xmlSerializer = new XmlSerializer(typeof(T));
                    xmlSerializer.Serialize(stringWriter, dataObject);
                    return stringWriter.ToString();
                }
            }
            catch (Exception)
            {
                // The same result as for a null input.
                return string.Empty;
            }
        }
        
        /// <summary>
        /// Deserializes xml markup from a string into an object
        /// of type T that is specified as a generic type.
        /// If an error occurs an empty instance
        /// of type T is returned.
        /// </summary>
        /// <typeparam name="T">Any Type T that is to be deserialized. T is the return type.</typeparam>
        /// <param name="xml">string that contains serialized T type.</param>
        /// <returns>Instance of T.</returns>
        public static T DeserializeObject<T>(string xml) where T : new()
        {
            // Null and empty input both give a default-constructed T, never null.
            if (string.IsNullOrEmpty(xml))
                return new T();
            try
            {
                using (var sr = new StringReader(xml))
                {
                    var serializer = new XmlSerializer(typeof(T));
                    return (T)serializer.Deserialize(sr);
                }
            }
            catch (Exception)
            {
                // Malformed XML or a type mismatch also yields a fresh T rather than an exception.
                return new T();
            }
        }
    }
}

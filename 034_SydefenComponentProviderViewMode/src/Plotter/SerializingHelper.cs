/*
 * Converts an object of type T to an XML string and back with XmlSerializer, working entirely in
 * memory through StringWriter and StringReader. The declared type T, not the runtime type, decides
 * which serializer is built.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace Sydefen.ComponentProvider.ViewModelVisible.Plotter
{
    public class SerializingHelper
    {
        public static String SerializeObject<T>(T objectToSerialize)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            using (StringWriter textWriter = new StringWriter())
            {
                xmlSerializer.Serialize(textWriter, objectToSerialize);
                // StringWriter reports UTF-16 as its encoding, so the XML declaration in the
                // returned string names UTF-16.
                return textWriter.ToString();
            }
        }

        public static T DeserializeObject<T>(String serializedData)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            using (StringReader textReader = new StringReader(serializedData))
            {
                // XML that does not match T makes Deserialize throw InvalidOperationException,
                // which reaches the caller unhandled.
                return (T)xmlSerializer.Deserialize(textReader);
            }
        }
    }
}

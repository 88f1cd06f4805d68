using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Sydefen.Definitions.HttpListener
{
    /// <summary>
    /// The channel values of one HTTP request or response, as XML.
    /// </summary>
    [Serializable]
    public class HttpServiceNotificationList : List<HttpServiceNotification>
    {
        private static readonly XmlSerializer _Serializer = new XmlSerializer(typeof(HttpServiceNotificationList));

        public string SerializeToXml()
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                _Serializer.Serialize(writer, this);
            }
            return sb.ToString();
        }

        /// <summary>
        /// The list the XML text holds, or null when the text is no such list.
        /// </summary>
        public static HttpServiceNotificationList Create(string xml)
        {
            try
            {
                using (StringReader reader = new StringReader(xml))
                {
                    return (HttpServiceNotificationList)_Serializer.Deserialize(reader);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning("HttpServiceNotificationList: " + ex.Message);
                return null;
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Sydefen.Definitions.HttpListener
{
    /// <summary>
    /// The addresses (lower case) of the hosts the HTTP listener takes requests from, unless it takes all. Written
    /// as XML (solution files) with AcceptAllRequests as attribute and one element a host, under
    /// the element name of a plain list of texts (a list saved without the attribute takes false).
    /// </summary>
    [Serializable]
    [XmlRoot("ArrayOfString")]
    public class HttpServiceAcceptedUrlList : List<string>, IXmlSerializable
    {
        public bool AcceptAllRequests { get; set; }

        #region IXmlSerializable
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            Clear();
            AcceptAllRequests = reader.GetAttribute("AcceptAllRequests") == "true";
            bool isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (isEmpty)
            {
                return;
            }
            reader.MoveToContent();
            while (reader.NodeType == XmlNodeType.Element)
            {
                Add(reader.ReadElementContentAsString());
                reader.MoveToContent();
            }
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("AcceptAllRequests", XmlConvert.ToString(AcceptAllRequests));
            foreach (string url in this)
            {
                writer.WriteElementString("string", url);
            }
        }
        #endregion IXmlSerializable
    }
}

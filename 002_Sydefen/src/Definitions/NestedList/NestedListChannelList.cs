using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.NestedList
{
    /// <summary>
    /// The channels of a nested list, by their key (node id and what they carry). Written as XML
    /// with one element a channel.
    /// </summary>
    [Serializable]
    public class NestedListChannelList : SharedPropertyCandidateDictionary<NestedListChannel>, IXmlSerializable
    {
        #region IXmlSerializable
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            Clear();
            bool isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (isEmpty)
            {
                return;
            }
            XmlSerializer serializer = new XmlSerializer(typeof(NestedListChannel));
            reader.MoveToContent();
            while (reader.NodeType == XmlNodeType.Element)
            {
                AddCandidate((NestedListChannel)serializer.Deserialize(reader));
                reader.MoveToContent();
            }
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(NestedListChannel));
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add(string.Empty, string.Empty);
            foreach (NestedListChannel channel in Values)
            {
                serializer.Serialize(writer, channel, ns);
            }
        }
        #endregion IXmlSerializable
    }
}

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
            CandidateListXml.ReadEntries<NestedListChannel>(reader, AddCandidate);
        }

        public void WriteXml(XmlWriter writer)
        {
            CandidateListXml.WriteEntries(writer, Values);
        }
        #endregion IXmlSerializable
    }
}

using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Sydefen.Definitions.SharedPropertyCandidate
{
    /// <summary>
    /// The saved form of a candidate list that writes itself (IXmlSerializable): the entries alone,
    /// one element each, as the XmlSerializer of the entry type writes them, without namespaces.
    /// </summary>
    public static class CandidateListXml
    {
        /// <summary>
        /// Reads the entries of the list's element (an empty element has none) and hands each to
        /// add, in the order they stand.
        /// </summary>
        public static void ReadEntries<T>(XmlReader reader, Action<T> add)
        {
            bool isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (isEmpty)
            {
                return;
            }
            reader.MoveToContent();
            while (reader.NodeType == XmlNodeType.Element)
            {
                add((T)EntrySerializer<T>.Instance.Deserialize(reader));
                reader.MoveToContent();
            }
            reader.ReadEndElement();
        }

        public static void WriteEntries<T>(XmlWriter writer, IEnumerable<T> entries)
        {
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add(string.Empty, string.Empty);
            foreach (T entry in entries)
            {
                EntrySerializer<T>.Instance.Serialize(writer, entry, ns);
            }
        }

        /// <summary>
        /// One serializer an entry type, built on its first use.
        /// </summary>
        private static class EntrySerializer<T>
        {
            public static readonly XmlSerializer Instance = new XmlSerializer(typeof(T));
        }
    }
}

using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Plotter
{
    /// <summary>
    /// The curves of a plotter, by their ID as text, and the plotter it is a clone of (CloneFrom, the
    /// AutoId of that plotter; 0 for none). Written as XML (solution files, packets) with CloneFrom as
    /// attribute and one element a curve.
    /// </summary>
    [Serializable]
    public class PlotterChannelList : SharedPropertyCandidateDictionary<PlotterChannel>, IXmlSerializable
    {
        public uint CloneFrom { get; set; }

        /// <summary>
        /// Names the editor must not give to a channel (names of the component's other properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();

        /// <summary>
        /// The curves themselves.
        /// </summary>
        public ICollection<PlotterChannel> GetPlotterChannelCollection()
        {
            return Values;
        }

        /// <summary>
        /// The key of the curve of the given name, null when there is none.
        /// </summary>
        public string GetKeyFromName(string name)
        {
            foreach (string key in Keys)
            {
                if (this[key].Name == name)
                {
                    return key;
                }
            }
            return null;
        }

        #region IXmlSerializable
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            Clear();
            uint cloneFrom;
            CloneFrom = uint.TryParse(reader.GetAttribute("CloneFrom"), out cloneFrom) ? cloneFrom : 0;
            bool isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (isEmpty)
            {
                return;
            }
            XmlSerializer serializer = new XmlSerializer(typeof(PlotterChannel));
            reader.MoveToContent();
            while (reader.NodeType == XmlNodeType.Element)
            {
                Add((PlotterChannel)serializer.Deserialize(reader));
                reader.MoveToContent();
            }
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("CloneFrom", CloneFrom.ToString());
            XmlSerializer serializer = new XmlSerializer(typeof(PlotterChannel));
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add(string.Empty, string.Empty);
            foreach (PlotterChannel channel in Values)
            {
                serializer.Serialize(writer, channel, ns);
            }
        }
        #endregion IXmlSerializable
    }
}

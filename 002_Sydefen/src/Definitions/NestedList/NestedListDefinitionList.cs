using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Sydefen.Definitions.NestedList
{
    /// <summary>
    /// The nodes of a nested list (the structure the editor builds). Written as XML with one
    /// element a node, named after the node's class.
    /// </summary>
    [Serializable]
    public class NestedListDefinitionList : List<INestedListNode>, IXmlSerializable
    {
        private static readonly Type[] NodeTypes =
        {
            typeof(NestedListRootNode), typeof(NestedListGroupNode), typeof(NestedListControlNode),
            typeof(NestedListSwitchButton), typeof(NestedListController), typeof(NestedListJalousieControl),
            typeof(NestedListRTRProfilControl), typeof(NestedListActionControl), typeof(NestedListCamControl),
            typeof(NestedListColorShowControl), typeof(NestedListSwitchTextControl), typeof(NestedListDoorPhoneControl),
            typeof(NestedListSimpleCalendarControl),
        };

        public NestedListDefinitionList()
        {
        }

        public NestedListDefinitionList(IEnumerable<INestedListNode> nodes)
            : base(nodes)
        {
        }

        /// <summary>
        /// The root of the list; null when there is none.
        /// </summary>
        public NestedListRootNode GetRoot()
        {
            return Find(x => x.NodeType == NestedListNodeType.Root) as NestedListRootNode;
        }

        /// <summary>
        /// A deep copy, made by writing the list as XML and reading it back.
        /// </summary>
        public object Clone()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(NestedListDefinitionList));
            using (System.IO.StringWriter writer = new System.IO.StringWriter())
            {
                serializer.Serialize(writer, this);
                using (System.IO.StringReader reader = new System.IO.StringReader(writer.ToString()))
                {
                    return serializer.Deserialize(reader);
                }
            }
        }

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
            reader.MoveToContent();
            while (reader.NodeType == XmlNodeType.Element)
            {
                Type type = Array.Find(NodeTypes, t => t.Name == reader.LocalName);
                if (type == null)
                {
                    SimpleTrace.Warning("Nested list: unknown node " + reader.LocalName);
                    reader.Skip();
                }
                else
                {
                    Add((INestedListNode)new XmlSerializer(type).Deserialize(reader));
                }
                reader.MoveToContent();
            }
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add(string.Empty, string.Empty);
            foreach (INestedListNode node in this)
            {
                if (node != null)
                {
                    new XmlSerializer(node.GetType()).Serialize(writer, node, ns);
                }
            }
        }
        #endregion IXmlSerializable
    }
}

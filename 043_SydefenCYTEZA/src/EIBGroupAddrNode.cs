using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Sydefen.Definitions;
using Sydefen.Definitions.Serialization;

namespace Sydefen.CYTEZA
{
    /// <summary>
    /// represenation of one group address node in the iDE's project tree
    /// it is consisting of an Id and a name
    /// </summary>
    [Serializable()]
    public class EIBGroupAddrNode : ICloneable, IXmlSerializable
    {
        /// <summary>
        /// Never null after construction; ReadXml may replace it with the deserialized list.
        /// </summary>
        private EIBGroupAddrNodeList _Nodes = new EIBGroupAddrNodeList();

        /// <summary>
        /// the parent node, null for a top level node
        /// </summary>
        public EIBGroupAddrNode Parent;

        /// <summary>
        /// all subnodes of this node
        /// </summary>
        public EIBGroupAddrNodeList Nodes
        {
            get
            {
                return _Nodes;
            }
        }

        /// <summary>
        /// subordinated to the GA representation of the TreeStructure:
        /// the first and the middle level are written using bit locations, the 
        /// last (third level) are the group addresses.
        /// EXAMPLE: 0/2/144 means node 0, sub node 2, group address 144
        /// </summary>
        public int Id;

        /// <summary>
        /// The format depends on depth: with three levels the root uses two digits, the middle one
        /// digit and the leaf three digits, e.g. 00/2/144.
        /// </summary>
        public string GetFQAddress(ETSImport.ETSDef.GroupAddressStructure gastruct)
        {
            string FQAddr = Id.ToString();
            // For any other structure, including eFree, only the node's own Id is returned.
            switch(gastruct)
            {
                case ETSImport.ETSDef.GroupAddressStructure.eTwoLevel:
                    if(Parent == null)
                        FQAddr = String.Format("{0}",Id);
                    else
                        FQAddr = Parent.GetFQAddress(gastruct) + "/" + String.Format("{0}",Id);
                    break;
                case ETSImport.ETSDef.GroupAddressStructure.eThreeLevel:
                    if(Parent == null)
                        FQAddr = String.Format("{0:d2}",Id);
                    else if(Parent.Parent == null)
                        FQAddr = Parent.GetFQAddress(gastruct) + "/" + String.Format("{0:d1}",Id);
                    else
                        FQAddr = Parent.GetFQAddress(gastruct) + "/" + String.Format("{0:d3}",Id);
                    break;
            }
            return FQAddr;
        }

        /// <summary>
        /// the caption of the node
        /// </summary>
        public string Name = "";

        /// <summary>
        /// EIBGroupAddrNode constructor
        /// </summary>
        public EIBGroupAddrNode()
        {
        }

        /// <summary>
        /// Names are joined with dots from the root down; leading dots coming from empty ancestor
        /// names are removed.
        /// </summary>
        public string FQName
        {
            get
            {
                if(Parent == null)
                    return Name;

                string key = Parent.FQName + "." + Name;
                while (key.StartsWith("."))
                    key = key.Remove(0, 1);

                return key;
            }
        }

        /// <summary>
        /// creates a copy of the node without subordinate nodes
        /// </summary>
        public EIBGroupAddrNode ShallowCopy()
        {
            // Parent is not copied, so FQName and GetFQAddress of the copy see it as a root.
            EIBGroupAddrNode gaTreeNode = new EIBGroupAddrNode();
            gaTreeNode.Id = Id;
            gaTreeNode.Name = Name;
            return gaTreeNode;
        }

        /// <summary>
        /// Recursively empties the subtree; this does not implement IDisposable.
        /// </summary>
        public void Dispose()
        {
            foreach (EIBGroupAddrNode subNode in Nodes)
                subNode.Dispose();

            Nodes.Clear();
        }

        #region ICloneable Members

        /// <summary>
        /// Deep copies the subtree, but Parent is not set on the clone or its children.
        /// </summary>
        public object Clone()
        {
            EIBGroupAddrNode clone = new EIBGroupAddrNode();
            clone.Id = Id;
            clone.Name = Name;
            foreach (EIBGroupAddrNode subGaTreeNode in this.Nodes)
            {
                clone.Nodes.Add((EIBGroupAddrNode)subGaTreeNode.Clone());
            }
            return clone;
        }

        #endregion

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();
            // Attributes must be read before ReadStartElement moves the reader past the element.
            Id = XMLRWTools.ReadInt32Attribute(reader, "ID");
            Name = XMLRWTools.ReadStringAttribute(reader, "Name");

            bool isEmpty = reader.IsEmptyElement;
            // Read the container element.
            reader.ReadStartElement();

            // An empty element keeps the existing node list.
            if (!isEmpty)
            {
                XmlSerializer sr = XmlSerializerProvider.Singleton.GetSerializer(typeof(EIBGroupAddrNodeList));
                _Nodes = (EIBGroupAddrNodeList)sr.Deserialize(reader);
                reader.ReadEndElement();
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            XMLRWTools.WriteInt32Attribute(writer, "ID", Id);
            XMLRWTools.WriteStringAttribute(writer, "Name", Name);

            // An empty child list is still written as an element.
            XmlSerializer sr = XmlSerializerProvider.Singleton.GetSerializer(typeof(EIBGroupAddrNodeList));
            sr.Serialize(writer, _Nodes);
        }
        #endregion
    }
}

using System;
using System.Xml.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.Definitions.NestedList
{
    /// <summary>
    /// What every node has. Written as XML (solution files) with the node type as its number.
    /// </summary>
    [Serializable]
    public abstract class NestedListNodeBase : INestedListNode
    {
        public int Id { get; set; }
        public int ParentId { get; set; } = -1;
        public string Name { get; set; } = string.Empty;
        public string DisplayName { get; set; } = string.Empty;
        public int SortOrder { get; set; }

        [XmlIgnore]
        public NestedListNodeType NodeType { get; set; }

        [XmlElement("NodeType")]
        public int NodeTypeValue
        {
            get { return (int)NodeType; }
            set { NodeType = (NestedListNodeType)value; }
        }

        public PPCID LandscapePage { get; set; }

        public override string ToString()
        {
            return DisplayName;
        }
    }

    /// <summary>
    /// The root of a nested list: the list of one user.
    /// </summary>
    [Serializable]
    public class NestedListRootNode : NestedListNodeBase
    {
        public NestedListRootNode()
        {
            NodeType = NestedListNodeType.Root;
        }

        /// <summary>
        /// The user the list belongs to.
        /// </summary>
        public string User { get; set; } = string.Empty;
    }

    /// <summary>
    /// A group of nodes (a floor, a room ...).
    /// </summary>
    [Serializable]
    public class NestedListGroupNode : NestedListNodeBase
    {
        public NestedListGroupNode()
        {
            NodeType = NestedListNodeType.Group;
        }
    }
}

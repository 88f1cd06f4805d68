using Sydefen.Definitions.IDs;

namespace Sydefen.Definitions.NestedList
{
    /// <summary>
    /// A node of a nested list. The nodes form a tree through ParentId (-1: no parent, the root);
    /// SortOrder orders the children of one parent. LandscapePage is the page the node opens in
    /// landscape view.
    /// </summary>
    public interface INestedListNode
    {
        int Id { get; set; }
        int ParentId { get; set; }
        string Name { get; set; }
        string DisplayName { get; set; }
        int SortOrder { get; set; }
        NestedListNodeType NodeType { get; set; }
        PPCID LandscapePage { get; set; }
    }
}

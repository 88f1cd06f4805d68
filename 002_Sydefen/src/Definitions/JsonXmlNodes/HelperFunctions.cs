using System.Windows.Forms;

namespace Sydefen.Definitions.JsonXmlNodes
{
    public static class HelperFunctions
    {
        /// <summary>
        /// The path of a node of the parsed document tree, as a channel keeps it (TreePath): the
        /// node texts from the root, separated by the tree's path separator.
        /// </summary>
        public static string GetTreePath(TreeNode node)
        {
            return node.FullPath;
        }
    }
}

using System;
using System.Collections.Generic;
using DevExpress.XtraTreeList.Nodes;

namespace Sydefen.Editor.UI.TranslatorDictionaryControl
{
    /// <summary>
    /// Orders the nodes of the custom variables by their Tag, the variable's ID.
    /// </summary>
    public class TreeListNodeComparer : IComparer<TreeListNode>
    {
        public int Compare(TreeListNode x, TreeListNode y)
        {
            return Convert.ToInt32(x.Tag).CompareTo(Convert.ToInt32(y.Tag));
        }
    }
}

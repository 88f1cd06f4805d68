/*
 * Flattens every node of a TreeList into one list in breadth-first order: all root nodes, then
 * their children, level by level. For roots A and B, where A has child A1, the result is A, B, A1.
 * Null entries in the queue are skipped.
 */
using System.Collections.Generic;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;

namespace Sydefen.Editors
{
    public class TreeListUtils
    {
        public static List<TreeListNode> FlattenBreath(TreeList tree)
        {
            List<TreeListNode> result = new List<TreeListNode>();
            Queue<TreeListNode> tnQueue = new Queue<TreeListNode>();

            foreach (TreeListNode tln in tree.Nodes)
                tnQueue.Enqueue(tln);

            while (tnQueue.Count > 0)
            {
                TreeListNode tln = tnQueue.Dequeue();

                if (tln != null)
                {
                    result.Add(tln);
                    if (tln.Nodes != null && tln.Nodes.Count > 0)
                    {
                        // nodes exists 
                        // enqueue them

                        foreach (TreeListNode tlnchild in tln.Nodes)
                        {
                            tnQueue.Enqueue(tlnchild);
                        }
                    }
                }
            }
            return result;
        }

    }
}

using System;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions;

namespace Sydefen.Editors
{
    /// <summary>
    /// What the MQTT broker and client channel dialogs do with a cell edit: a value edited while
    /// several rows are selected is written to each selected row where the focused column is tagged
    /// "multiselect". A failure is only traced.
    /// </summary>
    public static class TreeListSelectionEdit
    {
        public static void Apply(TreeList tree, object sender)
        {
            try
            {
                if (tree.Selection.Count <= 1 || tree.FocusedColumn == null || !"multiselect".Equals(tree.FocusedColumn.Tag as string))
                {
                    return;
                }
                BaseEdit edit = sender as BaseEdit;
                if (edit == null)
                {
                    return;
                }
                int columnIndex = tree.FocusedColumn.AbsoluteIndex;
                foreach (TreeListNode node in tree.Selection)
                {
                    node.SetValue(columnIndex, edit.EditValue);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
    }
}

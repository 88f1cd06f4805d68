using System;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions;

namespace Sydefen.Editors.MqttClient
{
    /// <summary>
    /// The handlers the designer wires to the cell editors: a value edited while several rows are
    /// selected is written to each selected row where its column is tagged "multiselect"; any edit
    /// marks the list as changed (closing asks before dropping the changes).
    /// </summary>
    public partial class MqttClientChannelsEditorForm
    {
        private void RepositoryItem_Validating(object sender, CancelEventArgs e)
        {
            ApplyToSelection(sender);
        }

        private void RepositoryItem_EditValueChanged(object sender, EventArgs e)
        {
            ApplyToSelection(sender);
        }

        private void ApplyToSelection(object sender)
        {
            _Modified = true;
            try
            {
                if (treeList1.Selection.Count <= 1 || treeList1.FocusedColumn == null || !"multiselect".Equals(treeList1.FocusedColumn.Tag as string))
                {
                    return;
                }
                BaseEdit edit = sender as BaseEdit;
                if (edit == null)
                {
                    return;
                }
                int columnIndex = treeList1.FocusedColumn.AbsoluteIndex;
                foreach (TreeListNode node in treeList1.Selection)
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

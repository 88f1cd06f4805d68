using System;
using System.ComponentModel;

namespace Sydefen.Editors.MqttBroker
{
    /// <summary>
    /// The handlers the designer wires to the cell editors: any edit marks the list as changed
    /// (closing asks before dropping the changes) and goes to every selected row where its column
    /// allows it (TreeListSelectionEdit).
    /// </summary>
    public partial class MqttBrokerChannelsEditorForm
    {
        private void RepositoryItem_Validating(object sender, CancelEventArgs e)
        {
            _Modified = true;
            TreeListSelectionEdit.Apply(treeList1, sender);
        }

        private void RepositoryItem_EditValueChanged(object sender, EventArgs e)
        {
            _Modified = true;
            TreeListSelectionEdit.Apply(treeList1, sender);
        }
    }
}

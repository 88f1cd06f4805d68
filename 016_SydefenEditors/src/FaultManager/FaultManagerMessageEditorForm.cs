using System;

namespace Sydefen.Editors.FaultManager
{
    public partial class FaultManagerMessageEditorForm
    {
        /// <summary>
        /// A cell editor's value changed: the tree list takes it into the node at once, so the
        /// form's EditValue (read from the nodes) sees it.
        /// </summary>
        private void RepositoryItem_EditValueChanged(object sender, EventArgs e)
        {
            tlMalfunctionMessages.PostEditor();
        }
    }
}

using System;

namespace Sydefen.Editors.BacNetClient
{
    public partial class BacNetClientChannelListEditorForm
    {
        /// <summary>
        /// An edit in a cell of the channel grid (use, object type, device id, ...): the list is
        /// changed, so closing the form asks to keep it.
        /// </summary>
        private void RepositoryItem_EditValueChanged(object sender, EventArgs e)
        {
            _Modified = true;
        }
    }
}

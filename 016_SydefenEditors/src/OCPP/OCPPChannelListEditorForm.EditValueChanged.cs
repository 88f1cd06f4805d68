using System;

namespace Sydefen.Editors.OCPP
{
    public partial class OCPPChannelListEditorForm
    {
        /// <summary>
        /// An editor of a cell changed its value: the list is modified (closing asks before
        /// dropping the changes).
        /// </summary>
        private void RepositoryItem_EditValueChanged(object sender, EventArgs e)
        {
            _Modified = true;
        }
    }
}

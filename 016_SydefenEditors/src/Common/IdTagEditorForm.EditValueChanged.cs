using System;

namespace Sydefen.Editors.Common
{
    public partial class IdTagEditorForm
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

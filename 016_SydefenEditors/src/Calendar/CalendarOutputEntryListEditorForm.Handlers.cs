using System;

namespace Sydefen.Editors.Calendar
{
    public partial class CalendarOutputEntryListEditorForm
    {
        /// <summary>
        /// A changed value, offset, send state, visibility or user choice marks the list as
        /// modified, so cancel asks before the changes are dropped.
        /// </summary>
        private void repositoryItemCheckEdit_EditValueChanged(object sender, EventArgs e)
        {
            _Modified = true;
        }
    }
}

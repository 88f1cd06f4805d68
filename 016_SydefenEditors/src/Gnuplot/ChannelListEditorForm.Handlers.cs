using System;

namespace Sydefen.Editors.Gnuplot
{
    public partial class ChannelListEditorForm
    {
        /// <summary>
        /// A changed cell marks the list as modified, so cancel asks before the changes are dropped.
        /// </summary>
        private void RepositoryItem_EditValueChanged(object sender, EventArgs e)
        {
            this._Modified = true;
        }
    }
}

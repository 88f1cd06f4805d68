using System;

namespace Sydefen.Editors.BacNetServer
{
    public partial class BacNetServerChannelListEditorForm
    {
        /// <summary>
        /// An edit in a cell of the channel tree (object type, state texts, unit, limits,
        /// settable, COV increment): the list is changed, so closing the form asks to keep it.
        /// </summary>
        private void RepositoryItem_EditValueChanged(object sender, EventArgs e)
        {
            _Modified = true;
        }
    }
}

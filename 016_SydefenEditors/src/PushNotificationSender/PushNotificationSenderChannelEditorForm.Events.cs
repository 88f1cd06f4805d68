using System;

namespace Sydefen.Editors.PushNotificationSender
{
    public partial class PushNotificationSenderChannelEditorForm
    {
        /// <summary>
        /// A cell of the channel list was edited (recipients, priority, trigger, text, name
        /// prefix): the list is marked modified, so Cancel asks before it drops the edits.
        /// </summary>
        private void RepositoryItem_EditValueChanged(object sender, EventArgs e)
        {
            _Modified = true;
        }
    }
}

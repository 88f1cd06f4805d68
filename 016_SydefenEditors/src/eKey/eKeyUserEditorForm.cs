using System.Windows.Forms;
using Sydefen.Definitions.eKey;

namespace Sydefen.Editors.eKey
{
    /// <summary>
    /// Dialog of the eKey component's users: channel name, the user ID the scanner reports and the
    /// user's name.
    /// </summary>
    public class eKeyUserEditorForm : ChannelGridEditorForm<eKeyUserList, eKeyUser>
    {
        public eKeyUserEditorForm()
            : base("eKey users")
        {
            AddColumn(new DataGridViewTextBoxColumn(), "ID", "ID");
            AddColumn(new DataGridViewTextBoxColumn(), "UserName", "User name");
        }
    }
}

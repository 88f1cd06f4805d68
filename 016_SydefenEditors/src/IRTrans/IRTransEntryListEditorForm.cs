using System.Windows.Forms;
using Sydefen.Definitions.IRTrans;

namespace Sydefen.Editors.IRTrans
{
    /// <summary>
    /// Dialog of the IRTrans commands: remote, command and address of each, whether it is received or sent,
    /// and the value a received command gives.
    /// </summary>
    public class IRTransEntryListEditorForm : ChannelGridEditorForm<IRTransChannelList, IRTransChannel>
    {
        public IRTransEntryListEditorForm()
            : base("IRTrans commands")
        {
            AddColumn(new DataGridViewTextBoxColumn(), "Remote", "Remote");
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "Command", "Command");
            AddColumn(new DataGridViewTextBoxColumn(), "Address", "Address");
            AddColumn(new DataGridViewCheckBoxColumn(), "Receive", "Receive");
            AddColumn(new DataGridViewCheckBoxColumn(), "Value", "Value");
        }
    }
}

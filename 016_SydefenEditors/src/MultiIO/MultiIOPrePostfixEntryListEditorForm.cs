using System.Windows.Forms;
using Sydefen.Definitions.MultiIO;

namespace Sydefen.Editors.MultiIO
{
    /// <summary>
    /// Dialog of a MultiIO component's prefix/postfix table: name, ID and the text put before and
    /// after a telegram.
    /// </summary>
    public class MultiIOPrePostfixEntryListEditorForm : ChannelGridEditorForm<MultiIOPrePostfixList, MultiIOPrePostfix>
    {
        public MultiIOPrePostfixEntryListEditorForm()
            : base("MultiIO prefix/postfix")
        {
            AddColumn(new DataGridViewTextBoxColumn(), "ID", "ID");
            AddColumn(new DataGridViewTextBoxColumn(), "Prefix", "Prefix");
            AddColumn(new DataGridViewTextBoxColumn(), "Postfix", "Postfix");
        }
    }
}

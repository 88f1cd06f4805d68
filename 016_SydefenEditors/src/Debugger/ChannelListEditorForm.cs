using System.Windows.Forms;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Debugger;

namespace Sydefen.Editors.Debugger
{
    /// <summary>
    /// Dialog of the debugger's channels: the name, the component a channel watches and whether
    /// its values are kept out of the store, backup and zip or cleared at the change of day. The
    /// list's names that may not be given are handed on as they came.
    /// </summary>
    public class ChannelListEditorForm : ChannelGridEditorForm<ChannelList, Channel>
    {
        private StringList _UnallowedNames;

        public ChannelListEditorForm()
            : base("Debugger")
        {
            AddColumn(new DataGridViewTextBoxColumn(), "ComponentId", "Component");
            AddColumn(new DataGridViewCheckBoxColumn(), "ExcludeFromStore", "Not stored");
            AddColumn(new DataGridViewCheckBoxColumn(), "ExcludeFromBackup", "Not in backup");
            AddColumn(new DataGridViewCheckBoxColumn(), "ExcludeFromZip", "Not zipped");
            AddColumn(new DataGridViewCheckBoxColumn(), "ClearOnDayChange", "Cleared each day");
        }

        public new ChannelList EditValue
        {
            get
            {
                ChannelList list = base.EditValue;
                list.UnallowedNames = _UnallowedNames ?? list.UnallowedNames;
                return list;
            }
            set
            {
                _UnallowedNames = value?.UnallowedNames;
                base.EditValue = value;
            }
        }
    }
}

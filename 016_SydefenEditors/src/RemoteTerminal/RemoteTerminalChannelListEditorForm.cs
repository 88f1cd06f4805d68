using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.RemoteTerminal;

namespace Sydefen.Editors.RemoteTerminal
{
    /// <summary>
    /// The dialog of the remote terminal's commands: one row a command (name, command line,
    /// asynchronous). A row keeps its channel's ID and shared property; new rows get the next ID.
    /// OK is refused while a name is empty, repeated or one of the component's own point names.
    /// </summary>
    public class RemoteTerminalChannelListEditorForm : GridDialogForm
    {
        private StringList _UnallowedNames = new StringList();
        private int _NextID = 1;

        public RemoteTerminalChannelListEditorForm()
            : base("Remote terminal commands", 640, 360,
                  new DataGridViewTextBoxColumn { HeaderText = "Name" },
                  new DataGridViewTextBoxColumn { HeaderText = "Command", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill },
                  new DataGridViewCheckBoxColumn { HeaderText = "Asynchronous" })
        {
        }

        public RemoteTerminalChannelList EditValue
        {
            get
            {
                RemoteTerminalChannelList list = new RemoteTerminalChannelList();
                int nextID = _NextID;
                foreach (DataGridViewRow row in _Grid.Rows)
                {
                    if (row.IsNewRow)
                        continue;
                    RemoteTerminalChannel channel = row.Tag is RemoteTerminalChannel old ? (RemoteTerminalChannel)old.Clone() : new RemoteTerminalChannel { ID = nextID++ };
                    channel.Name = Convert.ToString(row.Cells[0].Value ?? "").Trim();
                    channel.Command = Convert.ToString(row.Cells[1].Value ?? "");
                    channel.Assync = Convert.ToBoolean(row.Cells[2].Value ?? false);
                    list.Add(channel.ID.ToString(), channel);
                }
                list.UnallowedNames.AddRange(_UnallowedNames);
                return list;
            }
            set
            {
                _Grid.Rows.Clear();
                _UnallowedNames = new StringList();
                _NextID = 1;
                if (value == null)
                    return;
                foreach (RemoteTerminalChannel channel in value.Values)
                {
                    int index = _Grid.Rows.Add(channel.Name, channel.Command, channel.Assync);
                    _Grid.Rows[index].Tag = channel;
                    _NextID = Math.Max(_NextID, channel.ID + 1);
                }
                if (value.UnallowedNames != null)
                    _UnallowedNames.AddRange(value.UnallowedNames);
            }
        }

        protected override bool Accept()
        {
            HashSet<string> names = new HashSet<string>();
            foreach (RemoteTerminalChannel channel in EditValue.Values)
            {
                if (RefuseName(channel.Name, names, _UnallowedNames))
                    return false;
            }
            return true;
        }
    }
}

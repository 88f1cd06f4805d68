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
    public class RemoteTerminalChannelListEditorForm : Form
    {
        private readonly DataGridView _Grid = new DataGridView();
        private readonly Button _Ok = new Button();
        private readonly Button _Cancel = new Button();
        private readonly DataGridViewTextBoxColumn _NameColumn = new DataGridViewTextBoxColumn();
        private readonly DataGridViewTextBoxColumn _CommandColumn = new DataGridViewTextBoxColumn();
        private readonly DataGridViewCheckBoxColumn _AssyncColumn = new DataGridViewCheckBoxColumn();
        private StringList _UnallowedNames = new StringList();
        private int _NextID = 1;

        public RemoteTerminalChannelListEditorForm()
        {
            Text = "Remote terminal commands";
            ClientSize = new System.Drawing.Size(640, 360);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            _NameColumn.HeaderText = "Name";
            _CommandColumn.HeaderText = "Command";
            _CommandColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            _AssyncColumn.HeaderText = "Asynchronous";
            _Grid.Columns.AddRange(new DataGridViewColumn[] { _NameColumn, _CommandColumn, _AssyncColumn });
            _Grid.SetBounds(8, 8, 624, 308);
            _Grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _Ok.Text = "OK";
            _Ok.SetBounds(472, 324, 75, 26);
            _Ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _Ok.Click += Ok_Click;
            _Cancel.Text = "Cancel";
            _Cancel.SetBounds(556, 324, 75, 26);
            _Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _Cancel.DialogResult = DialogResult.Cancel;
            Controls.Add(_Grid);
            Controls.Add(_Ok);
            Controls.Add(_Cancel);
            AcceptButton = _Ok;
            CancelButton = _Cancel;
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

        private void Ok_Click(object sender, EventArgs e)
        {
            _Grid.EndEdit();
            HashSet<string> names = new HashSet<string>();
            foreach (RemoteTerminalChannel channel in EditValue.Values)
            {
                if (channel.Name.Length == 0 || !names.Add(channel.Name) || _UnallowedNames.Contains(channel.Name))
                {
                    Sydefen.Utils.MsgBoxes.Error("The name \"" + channel.Name + "\" is empty, repeated or taken by the component.");
                    return;
                }
            }
            DialogResult = DialogResult.OK;
        }
    }
}

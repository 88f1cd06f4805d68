using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.M4M;

namespace Sydefen.Editors.M4M
{
    /// <summary>
    /// The dialog of the M4M component's meters: one row a meter (name, Modbus unit). A row keeps
    /// its channel's ID and shared property; new rows get the next ID. OK is refused while a name
    /// is empty, repeated or one of the component's own point names, or a unit is not 1..247.
    /// </summary>
    public class M4MChannelListEditorForm : Form
    {
        private readonly DataGridView _Grid = new DataGridView();
        private readonly Button _Ok = new Button();
        private readonly Button _Cancel = new Button();
        private readonly DataGridViewTextBoxColumn _NameColumn = new DataGridViewTextBoxColumn();
        private readonly DataGridViewTextBoxColumn _DeviceColumn = new DataGridViewTextBoxColumn();
        private StringList _UnallowedNames = new StringList();
        private int _NextID = 1;

        public M4MChannelListEditorForm()
        {
            Text = "M4M meters";
            ClientSize = new System.Drawing.Size(480, 320);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            _NameColumn.HeaderText = "Name";
            _NameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            _DeviceColumn.HeaderText = "Modbus unit";
            _Grid.Columns.AddRange(new DataGridViewColumn[] { _NameColumn, _DeviceColumn });
            _Grid.SetBounds(8, 8, 464, 268);
            _Grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _Ok.Text = "OK";
            _Ok.SetBounds(312, 284, 75, 26);
            _Ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _Ok.Click += Ok_Click;
            _Cancel.Text = "Cancel";
            _Cancel.SetBounds(396, 284, 75, 26);
            _Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _Cancel.DialogResult = DialogResult.Cancel;
            Controls.Add(_Grid);
            Controls.Add(_Ok);
            Controls.Add(_Cancel);
            AcceptButton = _Ok;
            CancelButton = _Cancel;
        }

        public M4MChannelList EditValue
        {
            get
            {
                M4MChannelList list = new M4MChannelList();
                int nextID = _NextID;
                foreach (DataGridViewRow row in _Grid.Rows)
                {
                    if (row.IsNewRow)
                        continue;
                    M4MChannel channel = row.Tag is M4MChannel old ? (M4MChannel)old.Clone() : new M4MChannel { ID = nextID++ };
                    channel.Name = Convert.ToString(row.Cells[0].Value ?? "").Trim();
                    byte unit;
                    channel.DeviceID = byte.TryParse(Convert.ToString(row.Cells[1].Value), out unit) ? unit : (byte)0;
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
                foreach (M4MChannel channel in value.Values)
                {
                    int index = _Grid.Rows.Add(channel.Name, channel.DeviceID);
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
            foreach (M4MChannel channel in EditValue.Values)
            {
                if (channel.Name.Length == 0 || !names.Add(channel.Name) || _UnallowedNames.Contains(channel.Name))
                {
                    Sydefen.Utils.MsgBoxes.Error("The name \"" + channel.Name + "\" is empty, repeated or taken by the component.");
                    return;
                }
                if (channel.DeviceID < 1 || channel.DeviceID > 247)
                {
                    Sydefen.Utils.MsgBoxes.Error("The Modbus unit of \"" + channel.Name + "\" is not 1..247.");
                    return;
                }
            }
            DialogResult = DialogResult.OK;
        }
    }
}

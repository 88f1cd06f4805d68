using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Editors
{
    /// <summary>
    /// What the M2M and M4M meter dialogs share: one row a meter (name, Modbus unit). A row keeps
    /// its channel's ID and shared property; new rows get the next ID. OK is refused while a name
    /// is empty, repeated or one of the component's own point names, or a unit is not 1..247.
    /// </summary>
    public abstract class ModbusMeterListEditorForm<TList, TChannel> : Form
        where TList : SharedPropertyCandidateDictionary<TChannel>, new()
        where TChannel : SharedPropertyCandidateEntry, ICloneable
    {
        private readonly DataGridView _Grid = new DataGridView();
        private readonly Button _Ok = new Button();
        private readonly Button _Cancel = new Button();
        private readonly DataGridViewTextBoxColumn _NameColumn = new DataGridViewTextBoxColumn();
        private readonly DataGridViewTextBoxColumn _DeviceColumn = new DataGridViewTextBoxColumn();
        private StringList _UnallowedNames = new StringList();
        private int _NextID = 1;

        protected ModbusMeterListEditorForm(string title)
        {
            Text = title;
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

        /// <summary>The channel's number, its key in the list as text.</summary>
        protected abstract int IdOf(TChannel channel);

        /// <summary>A new channel with that number.</summary>
        protected abstract TChannel CreateChannel(int id);

        protected abstract byte UnitOf(TChannel channel);

        protected abstract void SetUnit(TChannel channel, byte unit);

        protected abstract StringList UnallowedNamesOf(TList list);

        public TList EditValue
        {
            get
            {
                TList list = new TList();
                int nextID = _NextID;
                foreach (DataGridViewRow row in _Grid.Rows)
                {
                    if (row.IsNewRow)
                        continue;
                    TChannel channel = row.Tag is TChannel old ? (TChannel)old.Clone() : CreateChannel(nextID++);
                    channel.Name = Convert.ToString(row.Cells[0].Value ?? "").Trim();
                    byte unit;
                    SetUnit(channel, byte.TryParse(Convert.ToString(row.Cells[1].Value), out unit) ? unit : (byte)0);
                    list.Add(IdOf(channel).ToString(), channel);
                }
                UnallowedNamesOf(list).AddRange(_UnallowedNames);
                return list;
            }
            set
            {
                _Grid.Rows.Clear();
                _UnallowedNames = new StringList();
                _NextID = 1;
                if (value == null)
                    return;
                foreach (TChannel channel in value.Values)
                {
                    int index = _Grid.Rows.Add(channel.Name, UnitOf(channel));
                    _Grid.Rows[index].Tag = channel;
                    _NextID = Math.Max(_NextID, IdOf(channel) + 1);
                }
                if (UnallowedNamesOf(value) != null)
                    _UnallowedNames.AddRange(UnallowedNamesOf(value));
            }
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            _Grid.EndEdit();
            HashSet<string> names = new HashSet<string>();
            foreach (TChannel channel in EditValue.Values)
            {
                if (channel.Name.Length == 0 || !names.Add(channel.Name) || _UnallowedNames.Contains(channel.Name))
                {
                    Sydefen.Utils.MsgBoxes.Error("The name \"" + channel.Name + "\" is empty, repeated or taken by the component.");
                    return;
                }
                if (UnitOf(channel) < 1 || UnitOf(channel) > 247)
                {
                    Sydefen.Utils.MsgBoxes.Error("The Modbus unit of \"" + channel.Name + "\" is not 1..247.");
                    return;
                }
            }
            DialogResult = DialogResult.OK;
        }
    }
}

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
    public abstract class ModbusMeterListEditorForm<TList, TChannel> : GridDialogForm
        where TList : SharedPropertyCandidateDictionary<TChannel>, new()
        where TChannel : SharedPropertyCandidateEntry, ICloneable
    {
        private StringList _UnallowedNames = new StringList();
        private int _NextID = 1;

        protected ModbusMeterListEditorForm(string title)
            : base(title, 480, 320,
                  new DataGridViewTextBoxColumn { HeaderText = "Name", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill },
                  new DataGridViewTextBoxColumn { HeaderText = "Modbus unit" })
        {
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

        protected override bool Accept()
        {
            HashSet<string> names = new HashSet<string>();
            foreach (TChannel channel in EditValue.Values)
            {
                if (RefuseName(channel.Name, names, _UnallowedNames))
                    return false;
                if (UnitOf(channel) < 1 || UnitOf(channel) > 247)
                {
                    Sydefen.Utils.MsgBoxes.Error("The Modbus unit of \"" + channel.Name + "\" is not 1..247.");
                    return false;
                }
            }
            return true;
        }
    }
}

using System;
using System.Windows.Forms;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Editors
{
    /// <summary>
    /// What the channel dialogs keyed by the channel's ID share (Husqvarna mowers, Voxnet zones): one
    /// row a channel, its name first, the dialog's own columns, then the hidden ID. Rows keep their
    /// channel ID and shared property; a new row gets the next free ID. A name that is empty,
    /// repeated or among the names other channels use is refused.
    /// </summary>
    public abstract class KeyedChannelListEditorForm<TList, TChannel> : GridListEditorForm
        where TList : SharedPropertyCandidateDictionary<TChannel>, new()
        where TChannel : SharedPropertyCandidateEntry, ICloneable
    {
        private TList _List = new TList();

        /// <param name="columns">name and header of each column, the channel's name first</param>
        protected KeyedChannelListEditorForm(string title, int width, params string[] columns)
            : base(title, width, columns)
        {
            grid.Columns.Add("ID", "ID");
            grid.Columns["ID"].Visible = false;
        }

        protected abstract int IdOf(TChannel channel);

        protected abstract TChannel CreateChannel(int id);

        protected abstract StringList UnallowedNamesOf(TList list);

        /// <summary>
        /// The cells of the dialog's own columns (between name and ID).
        /// </summary>
        protected abstract object[] CellsOf(TChannel channel);

        /// <summary>
        /// Sets the channel from the row's own columns.
        /// </summary>
        protected abstract void ReadRow(TChannel channel, DataGridViewRow row);

        /// <summary>
        /// Hands on what the list holds besides its channels; nothing by default.
        /// </summary>
        protected virtual void CopySettings(TList from, TList to)
        {
        }

        public TList EditValue
        {
            get
            {
                return _List;
            }
            set
            {
                _List = new TList();
                grid.Rows.Clear();
                if (value == null)
                {
                    return;
                }
                UnallowedNamesOf(_List).AddRange(UnallowedNamesOf(value));
                CopySettings(value, _List);
                foreach (TChannel channel in value.Values)
                {
                    _List.Add(IdOf(channel).ToString(), (TChannel)channel.Clone());
                    object[] own = CellsOf(channel);
                    object[] cells = new object[own.Length + 2];
                    cells[0] = channel.Name;
                    own.CopyTo(cells, 1);
                    cells[cells.Length - 1] = IdOf(channel);
                    grid.Rows.Add(cells);
                }
            }
        }

        /// <summary>
        /// Reads the rows back into a new list; channels whose row is gone are dropped.
        /// </summary>
        protected override bool TakeRows()
        {
            TList result = new TList();
            UnallowedNamesOf(result).AddRange(UnallowedNamesOf(_List));
            CopySettings(_List, result);
            int nextId = 1;
            foreach (TChannel channel in _List.Values)
            {
                nextId = Math.Max(nextId, IdOf(channel) + 1);
            }
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.IsNewRow)
                {
                    continue;
                }
                string name = Convert.ToString(row.Cells[0].Value)?.Trim() ?? string.Empty;
                bool taken = false;
                foreach (TChannel other in result.Values)
                {
                    taken |= other.Name == name;
                }
                if (name.Length == 0 || taken || UnallowedNamesOf(result).Contains(name))
                {
                    Refuse("\"" + name + "\"");
                    return false;
                }
                TChannel channel = row.Cells["ID"].Value != null && _List.Contains(Convert.ToString(row.Cells["ID"].Value))
                    ? _List[Convert.ToString(row.Cells["ID"].Value)]
                    : CreateChannel(nextId++);
                channel.Name = name;
                ReadRow(channel, row);
                result.Add(IdOf(channel).ToString(), channel);
            }
            _List = result;
            return true;
        }
    }
}

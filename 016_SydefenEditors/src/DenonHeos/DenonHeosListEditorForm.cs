using System;
using System.Windows.Forms;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Editors.DenonHeos
{
    /// <summary>
    /// What the HEOS group and player dialogs share: one row an entry with the name its data points
    /// carry, the name the device gives it and its id on the device (its key in the list). Rows keep
    /// their shared property. A name that is empty or repeated, or an id given twice, is refused.
    /// </summary>
    public abstract class DenonHeosListEditorForm<TList, TEntry> : GridListEditorForm
        where TList : SharedPropertyCandidateDictionary<TEntry>, new()
        where TEntry : SharedPropertyCandidateEntry, new()
    {
        private TList _List = new TList();

        protected DenonHeosListEditorForm()
            : base("HEOS", 460, "ChannelName", "Name", "HeosName", "HEOS", "HeosId", "Id")
        {
            grid.Columns["HeosId"].ValueType = typeof(int);
        }

        protected abstract string HeosNameOf(TEntry entry);

        protected abstract int HeosIdOf(TEntry entry);

        protected abstract void SetHeos(TEntry entry, string heosName, int heosId);

        public TList EditValue
        {
            get
            {
                return _List;
            }
            set
            {
                _List = value ?? new TList();
                grid.Rows.Clear();
                foreach (TEntry entry in _List.Values)
                {
                    grid.Rows.Add(entry.Name, HeosNameOf(entry), HeosIdOf(entry));
                }
            }
        }

        /// <summary>
        /// Reads the rows back into a new list; entries whose row is gone are dropped.
        /// </summary>
        protected override bool TakeRows()
        {
            TList result = new TList();
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.IsNewRow)
                {
                    continue;
                }
                TEntry entry = new TEntry();
                entry.Name = Convert.ToString(row.Cells["ChannelName"].Value)?.Trim() ?? string.Empty;
                SetHeos(entry, Convert.ToString(row.Cells["HeosName"].Value) ?? string.Empty, Convert.ToInt32(row.Cells["HeosId"].Value ?? 0));
                string key = HeosIdOf(entry).ToString();
                bool taken = result.ContainsKey(key);
                foreach (TEntry other in result.Values)
                {
                    taken |= other.Name == entry.Name;
                }
                if (entry.Name.Length == 0 || taken)
                {
                    Refuse("\"" + entry.Name + "\" (" + key + ")");
                    return false;
                }
                if (_List.ContainsKey(key))
                {
                    entry.SPID = _List[key].SPID;
                }
                result.Add(key, entry);
            }
            _List = result;
            return true;
        }
    }
}

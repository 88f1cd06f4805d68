using System;
using System.Windows.Forms;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Editors.SMS
{
    /// <summary>
    /// What the SMS recipient and channel dialogs share: a grid (the name, the dialog's own columns,
    /// the hidden ID) above OK and Cancel. It edits copies; EditValue reads the rows with a name back
    /// into a new list, where an entry keeps its ID and shared property and a new row gets the next
    /// free ID and a new shared property.
    /// </summary>
    public abstract class SMSListEditorForm<TList, TEntry> : Form
        where TList : SharedPropertyCandidateDictionary<TEntry>, new()
        where TEntry : SharedPropertyCandidateEntry, ICloneable
    {
        private readonly DataGridView _Grid = new DataGridView();
        private readonly Button _OK = new Button();
        private readonly Button _Cancel = new Button();

        /// <summary>The list given (its entries are copied on the way out).</summary>
        protected TList _List = new TList();

        protected SMSListEditorForm(string title, int width, int height, params DataGridViewColumn[] columns)
        {
            Text = title;
            ClientSize = new System.Drawing.Size(width, height);
            StartPosition = FormStartPosition.CenterParent;
            _Grid.Dock = DockStyle.Top;
            _Grid.Height = height - 40;
            _Grid.Columns.Add("Name", "Name");
            _Grid.Columns.AddRange(columns);
            _Grid.Columns.Add("ID", "ID");
            _Grid.Columns["ID"].Visible = false;
            _Grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            _OK.Text = "OK";
            _OK.DialogResult = DialogResult.OK;
            _OK.SetBounds(width - 168, height - 30, 75, 23);
            _Cancel.Text = "Cancel";
            _Cancel.DialogResult = DialogResult.Cancel;
            _Cancel.SetBounds(width - 84, height - 30, 75, 23);
            AcceptButton = _OK;
            CancelButton = _Cancel;
            Controls.AddRange(new Control[] { _Grid, _OK, _Cancel });
        }

        protected abstract int IdOf(TEntry entry);

        /// <summary>A new entry with that ID and a new shared property.</summary>
        protected abstract TEntry CreateEntry(int id);

        /// <summary>The cells of the dialog's own columns (between name and ID).</summary>
        protected abstract object[] CellsOf(TEntry entry);

        /// <summary>Sets the entry from the row's own columns.</summary>
        protected abstract void ReadRow(TEntry entry, DataGridViewRow row);

        /// <summary>Hands on what the list holds besides its entries.</summary>
        protected abstract void CopySettings(TList from, TList to);

        public TList EditValue
        {
            get
            {
                _Grid.EndEdit();
                TList list = new TList();
                CopySettings(_List, list);
                int nextId = 1;
                foreach (TEntry entry in _List.Values)
                {
                    nextId = Math.Max(nextId, IdOf(entry) + 1);
                }
                foreach (DataGridViewRow row in _Grid.Rows)
                {
                    string name = Convert.ToString(row.Cells["Name"].Value);
                    if (row.IsNewRow || string.IsNullOrEmpty(name))
                    {
                        continue;
                    }
                    object id = row.Cells["ID"].Value;
                    TEntry entry = id != null && _List.Contains(id.ToString())
                        ? (TEntry)_List[id.ToString()].Clone()
                        : CreateEntry(nextId++);
                    entry.Name = name;
                    ReadRow(entry, row);
                    list.Add(IdOf(entry).ToString(), entry);
                }
                return list;
            }
            set
            {
                _List = value ?? new TList();
                _Grid.Rows.Clear();
                foreach (TEntry entry in _List.Values)
                {
                    object[] own = CellsOf(entry);
                    object[] cells = new object[own.Length + 2];
                    cells[0] = entry.Name;
                    own.CopyTo(cells, 1);
                    cells[cells.Length - 1] = IdOf(entry);
                    _Grid.Rows.Add(cells);
                }
            }
        }
    }
}

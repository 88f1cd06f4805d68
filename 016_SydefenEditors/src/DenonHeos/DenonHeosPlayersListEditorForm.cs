using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.DenonHeos;

namespace Sydefen.Editors.DenonHeos
{
    /// <summary>
    /// The dialog of DenonHeosPlayerListEditorDescriptor: the players the component controls, one row each with
    /// the name its data points carry, the name the device gives it and its player id on the device (its key in
    /// the list). Rows keep their shared property. A name that is empty or repeated, or an id given twice,
    /// is refused.
    /// </summary>
    public class DenonHeosPlayersListEditorForm : XtraForm
    {
        private readonly DataGridView grid = new DataGridView();
        private DenonHeosPlayerList _List = new DenonHeosPlayerList();

        public DenonHeosPlayersListEditorForm()
        {
            Text = "HEOS";
            Width = 460;
            Height = 360;
            grid.Dock = DockStyle.Fill;
            grid.Columns.Add("ChannelName", "Name");
            grid.Columns.Add("HeosName", "HEOS");
            grid.Columns.Add("HeosId", "Id");
            grid.Columns["HeosId"].ValueType = typeof(int);
            SimpleButton ok = new SimpleButton { Text = "OK", Dock = DockStyle.Right, Width = 90 };
            SimpleButton cancel = new SimpleButton { Text = "Cancel", Dock = DockStyle.Right, Width = 90, DialogResult = DialogResult.Cancel };
            ok.Click += btnOK_Click;
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(grid);
            Controls.Add(buttons);
            CancelButton = cancel;
        }

        public DenonHeosPlayerList EditValue
        {
            get
            {
                return _List;
            }
            set
            {
                _List = value ?? new DenonHeosPlayerList();
                grid.Rows.Clear();
                foreach (DenonHeosPlayer entry in _List.Values)
                {
                    grid.Rows.Add(entry.Name, entry.HeosName, entry.HeosPlayerId);
                }
            }
        }

        /// <summary>
        /// Reads the rows back into a new list; entries whose row is gone are dropped.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            DenonHeosPlayerList result = new DenonHeosPlayerList();
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.IsNewRow)
                {
                    continue;
                }
                DenonHeosPlayer entry = new DenonHeosPlayer();
                entry.Name = Convert.ToString(row.Cells["ChannelName"].Value)?.Trim() ?? string.Empty;
                entry.HeosName = Convert.ToString(row.Cells["HeosName"].Value) ?? string.Empty;
                entry.HeosPlayerId = Convert.ToInt32(row.Cells["HeosId"].Value ?? 0);
                string key = entry.HeosPlayerId.ToString();
                bool taken = result.ContainsKey(key);
                foreach (DenonHeosPlayer other in result.Values)
                {
                    taken |= other.Name == entry.Name;
                }
                if (entry.Name.Length == 0 || taken)
                {
                    XtraMessageBox.Show(this, "\"" + entry.Name + "\" (" + key + ")", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (_List.ContainsKey(key))
                {
                    entry.SPID = _List[key].SPID;
                }
                result.Add(key, entry);
            }
            _List = result;
            DialogResult = DialogResult.OK;
        }
    }
}

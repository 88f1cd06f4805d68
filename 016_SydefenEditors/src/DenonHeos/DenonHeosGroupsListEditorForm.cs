using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.DenonHeos;

namespace Sydefen.Editors.DenonHeos
{
    /// <summary>
    /// The dialog of DenonHeosGroupListEditorDescriptor: the groups the component controls, one row each with
    /// the name its data points carry, the name the device gives it and its group id on the device (its key in
    /// the list). Rows keep their shared property. A name that is empty or repeated, or an id given twice,
    /// is refused.
    /// </summary>
    public class DenonHeosGroupsListEditorForm : XtraForm
    {
        private readonly DataGridView grid = new DataGridView();
        private DenonHeosGroupList _List = new DenonHeosGroupList();

        public DenonHeosGroupsListEditorForm()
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

        public DenonHeosGroupList EditValue
        {
            get
            {
                return _List;
            }
            set
            {
                _List = value ?? new DenonHeosGroupList();
                grid.Rows.Clear();
                foreach (DenonHeosGroup entry in _List.Values)
                {
                    grid.Rows.Add(entry.Name, entry.HeosGroupName, entry.HeosGroupId);
                }
            }
        }

        /// <summary>
        /// Reads the rows back into a new list; entries whose row is gone are dropped.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            DenonHeosGroupList result = new DenonHeosGroupList();
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.IsNewRow)
                {
                    continue;
                }
                DenonHeosGroup entry = new DenonHeosGroup();
                entry.Name = Convert.ToString(row.Cells["ChannelName"].Value)?.Trim() ?? string.Empty;
                entry.HeosGroupName = Convert.ToString(row.Cells["HeosName"].Value) ?? string.Empty;
                entry.HeosGroupId = Convert.ToInt32(row.Cells["HeosId"].Value ?? 0);
                string key = entry.HeosGroupId.ToString();
                bool taken = result.ContainsKey(key);
                foreach (DenonHeosGroup other in result.Values)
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

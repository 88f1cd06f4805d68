using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.Husqvarna;

namespace Sydefen.Editors.Husqvarna
{
    /// <summary>
    /// The dialog of HusqvarnaChannelListEditorDescriptor: the mowers, one row each with the channel's
    /// name, the mower's ID in the cloud and how many calendar tasks get data points. Rows keep their
    /// channel ID and shared property; a new row gets the next free ID. A name that is empty, repeated
    /// or among the names other channels use is refused.
    /// </summary>
    public class HusqvarnaChannelListEditorForm : XtraForm
    {
        private readonly DataGridView grid = new DataGridView();
        private HusqvarnaChannelList _List = new HusqvarnaChannelList();

        public HusqvarnaChannelListEditorForm()
        {
            Text = "Husqvarna";
            Width = 420;
            Height = 360;
            grid.Dock = DockStyle.Fill;
            grid.Columns.Add("ChannelName", "Name");
            grid.Columns.Add("DeviceId", "Mower");
            grid.Columns.Add("NumberOfCalendarTasks", "Calendar tasks");
            grid.Columns.Add("ID", "ID");
            grid.Columns["ID"].Visible = false;
            grid.Columns["NumberOfCalendarTasks"].ValueType = typeof(int);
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

        public HusqvarnaChannelList EditValue
        {
            get
            {
                return _List;
            }
            set
            {
                _List = new HusqvarnaChannelList();
                grid.Rows.Clear();
                if (value == null)
                {
                    return;
                }
                _List.UnallowedNames.AddRange(value.UnallowedNames);
                _List.ConnectionConfig = value.ConnectionConfig;
                foreach (HusqvarnaChannel mower in value.Values)
                {
                    _List.Add(mower.ID.ToString(), (HusqvarnaChannel)mower.Clone());
                    grid.Rows.Add(mower.Name, mower.DeviceId, mower.NumberOfCalendarTasks, mower.ID);
                }
            }
        }

        /// <summary>
        /// Reads the rows back into a new list; mowers whose row is gone are dropped.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            HusqvarnaChannelList result = new HusqvarnaChannelList();
            result.UnallowedNames.AddRange(_List.UnallowedNames);
            result.ConnectionConfig = _List.ConnectionConfig;
            int nextId = 1;
            foreach (HusqvarnaChannel mower in _List.Values)
            {
                nextId = Math.Max(nextId, mower.ID + 1);
            }
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.IsNewRow)
                {
                    continue;
                }
                string name = Convert.ToString(row.Cells["ChannelName"].Value)?.Trim() ?? string.Empty;
                bool taken = false;
                foreach (HusqvarnaChannel other in result.Values)
                {
                    taken |= other.Name == name;
                }
                if (name.Length == 0 || taken || result.UnallowedNames.Contains(name))
                {
                    XtraMessageBox.Show(this, "\"" + name + "\"", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                HusqvarnaChannel mower = row.Cells["ID"].Value != null && _List.Contains(Convert.ToString(row.Cells["ID"].Value))
                    ? _List[Convert.ToString(row.Cells["ID"].Value)]
                    : new HusqvarnaChannel { ID = nextId++ };
                mower.Name = name;
                mower.DeviceId = Convert.ToString(row.Cells["DeviceId"].Value) ?? string.Empty;
                mower.NumberOfCalendarTasks = Convert.ToInt32(row.Cells["NumberOfCalendarTasks"].Value ?? 0);
                result.Add(mower.ID.ToString(), mower);
            }
            _List = result;
            DialogResult = DialogResult.OK;
        }
    }
}

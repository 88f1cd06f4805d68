using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.Voxnet;

namespace Sydefen.Editors.Voxnet
{
    /// <summary>
    /// The dialog of VoxnetZoneListEditorDescriptor: the zones of the audio server, one row each with
    /// the channel's name and the zone's number on the server. Rows keep their channel ID and shared
    /// property; a new row gets the next free ID. A name that is empty, repeated or among the names
    /// other channels use is refused.
    /// </summary>
    public class VoxnetZoneListEditorForm : XtraForm
    {
        private readonly DataGridView grid = new DataGridView();
        private VoxnetZoneList _List = new VoxnetZoneList();

        public VoxnetZoneListEditorForm()
        {
            Text = "Voxnet";
            Width = 420;
            Height = 360;
            grid.Dock = DockStyle.Fill;
            grid.Columns.Add("ZoneName", "Name");
            grid.Columns.Add("ZoneNumber", "Zone");
            grid.Columns.Add("ID", "ID");
            grid.Columns["ID"].Visible = false;
            grid.Columns["ZoneNumber"].ValueType = typeof(int);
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

        public VoxnetZoneList EditValue
        {
            get
            {
                return _List;
            }
            set
            {
                _List = new VoxnetZoneList();
                grid.Rows.Clear();
                if (value == null)
                {
                    return;
                }
                _List.UnallowedNames.AddRange(value.UnallowedNames);
                foreach (VoxnetZone zone in value.Values)
                {
                    _List.Add(zone.ID.ToString(), (VoxnetZone)zone.Clone());
                    grid.Rows.Add(zone.Name, zone.ZoneNumber, zone.ID);
                }
            }
        }

        /// <summary>
        /// Reads the rows back into a new list; zones whose row is gone are dropped.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            VoxnetZoneList result = new VoxnetZoneList();
            result.UnallowedNames.AddRange(_List.UnallowedNames);
            int nextId = 1;
            foreach (VoxnetZone zone in _List.Values)
            {
                nextId = Math.Max(nextId, zone.ID + 1);
            }
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.IsNewRow)
                {
                    continue;
                }
                string name = Convert.ToString(row.Cells["ZoneName"].Value)?.Trim() ?? string.Empty;
                bool taken = false;
                foreach (VoxnetZone other in result.Values)
                {
                    taken |= other.Name == name;
                }
                if (name.Length == 0 || taken || result.UnallowedNames.Contains(name))
                {
                    XtraMessageBox.Show(this, "\"" + name + "\"", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                VoxnetZone zone = row.Cells["ID"].Value != null && _List.Contains(Convert.ToString(row.Cells["ID"].Value))
                    ? _List[Convert.ToString(row.Cells["ID"].Value)]
                    : new VoxnetZone { ID = nextId++ };
                zone.Name = name;
                zone.ZoneNumber = Convert.ToInt32(row.Cells["ZoneNumber"].Value ?? 0);
                result.Add(zone.ID.ToString(), zone);
            }
            _List = result;
            DialogResult = DialogResult.OK;
        }
    }
}

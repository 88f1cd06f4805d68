using System;
using System.Windows.Forms;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.PowerShade;

namespace Sydefen.Editors.PowerShade
{
    /// <summary>
    /// Dialog of the shade groups: one row a group, its name editable. A group keeps its ID (the
    /// channels name their groups by it); a new row gets the next free ID, from 1 (the channel
    /// editor treats IDs of 0 and below as "no group").
    /// </summary>
    public class GroupsForm : Form
    {
        private readonly DataGridView _grid = new DataGridView();
        private GroupList _groups = new GroupList();

        public GroupsForm()
        {
            Text = "Groups";
            Width = 360;
            Height = 360;
            StartPosition = FormStartPosition.CenterParent;
            _grid.Dock = DockStyle.Fill;
            _grid.Columns.Add("Name", "Name");
            _grid.Columns.Add("ID", "ID");
            _grid.Columns["ID"].ReadOnly = true;
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(_grid);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public GroupList EditValue
        {
            get
            {
                GroupList result = new GroupList();
                int nextId = 1;
                foreach (Group group in _groups.Values)
                {
                    nextId = Math.Max(nextId, group.ID + 1);
                }
                foreach (DataGridViewRow row in _grid.Rows)
                {
                    string name = Convert.ToString(row.Cells["Name"].Value);
                    if (row.IsNewRow || string.IsNullOrEmpty(name))
                    {
                        continue;
                    }
                    Group group;
                    string id = Convert.ToString(row.Cells["ID"].Value);
                    if (!_groups.TryGetValue(id, out group))
                    {
                        group = new Group { ID = nextId++, SPID = new SharedPropertyID() };
                    }
                    group.Name = name;
                    result.AddCandidate(group);
                }
                return result;
            }
            set
            {
                _groups = value ?? new GroupList();
                _grid.Rows.Clear();
                foreach (Group group in _groups.Values)
                {
                    _grid.Rows.Add(group.Name, group.ID.ToString());
                }
            }
        }
    }
}

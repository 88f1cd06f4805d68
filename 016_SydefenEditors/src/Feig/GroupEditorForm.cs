using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Sydefen.Definitions.Feig;

namespace Sydefen.Editors.Feig
{
    /// <summary>
    /// The dialog of the FEIG access component's user groups: one row a group (ID, name). A row
    /// keeps its group's colour and unique ID. OK is refused while a name is empty or repeated, or an
    /// ID is not a number or repeated.
    /// </summary>
    public class GroupEditorForm : GridDialogForm
    {
        private readonly HashSet<int> _BadRows = new HashSet<int>();

        public GroupEditorForm()
            : base("User groups", 400, 320)
        {
            _Grid.Columns.Add("ID", "ID");
            _Grid.Columns.Add("Name", "Name");
            _Grid.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }

        public GroupList EditValue
        {
            get
            {
                GroupList list = new GroupList();
                _BadRows.Clear();
                foreach (DataGridViewRow row in _Grid.Rows)
                {
                    if (row.IsNewRow)
                        continue;
                    Group group = new Group();
                    if (row.Tag is Group old)
                    {
                        group.CopyFrom(old);
                        group.SPID = old.SPID;
                    }
                    int id;
                    group.Name = Convert.ToString(row.Cells[1].Value ?? "").Trim();
                    if (!int.TryParse(Convert.ToString(row.Cells[0].Value), out id) || list.Contains(id.ToString()))
                    {
                        _BadRows.Add(row.Index);
                        continue;
                    }
                    group.ID = id;
                    list.Add(group.ID.ToString(), group);
                }
                return list;
            }
            set
            {
                _Grid.Rows.Clear();
                if (value == null)
                    return;
                foreach (Group group in value.Values)
                {
                    int index = _Grid.Rows.Add(group.ID, group.Name);
                    _Grid.Rows[index].Tag = group;
                }
            }
        }

        protected override bool Accept()
        {
            GroupList list = EditValue;
            if (_BadRows.Count > 0)
            {
                Sydefen.Utils.MsgBoxes.Error("An ID is not a number or repeated.");
                return false;
            }
            HashSet<string> names = new HashSet<string>();
            foreach (Group group in list.Values)
            {
                if (RefuseName(group.Name, names))
                    return false;
            }
            return true;
        }
    }
}

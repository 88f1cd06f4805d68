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
    public class GroupEditorForm : Form
    {
        private readonly DataGridView _Grid = new DataGridView();
        private readonly Button _Ok = new Button();
        private readonly Button _Cancel = new Button();
        private readonly HashSet<int> _BadRows = new HashSet<int>();

        public GroupEditorForm()
        {
            Text = "User groups";
            ClientSize = new System.Drawing.Size(400, 320);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            _Grid.Columns.Add("ID", "ID");
            _Grid.Columns.Add("Name", "Name");
            _Grid.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            _Grid.SetBounds(8, 8, 384, 268);
            _Grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _Ok.Text = "OK";
            _Ok.SetBounds(232, 284, 75, 26);
            _Ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _Ok.Click += Ok_Click;
            _Cancel.Text = "Cancel";
            _Cancel.SetBounds(316, 284, 75, 26);
            _Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _Cancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { _Grid, _Ok, _Cancel });
            AcceptButton = _Ok;
            CancelButton = _Cancel;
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

        private void Ok_Click(object sender, EventArgs e)
        {
            _Grid.EndEdit();
            GroupList list = EditValue;
            if (_BadRows.Count > 0)
            {
                Sydefen.Utils.MsgBoxes.Error("An ID is not a number or repeated.");
                return;
            }
            HashSet<string> names = new HashSet<string>();
            foreach (Group group in list.Values)
            {
                if (group.Name.Length == 0 || !names.Add(group.Name))
                {
                    Sydefen.Utils.MsgBoxes.Error("The name \"" + group.Name + "\" is empty or repeated.");
                    return;
                }
            }
            DialogResult = DialogResult.OK;
        }
    }
}

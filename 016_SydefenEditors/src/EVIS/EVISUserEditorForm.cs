using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Sydefen.Definitions.EVIS;

namespace Sydefen.Editors.EVIS
{
    /// <summary>
    /// The dialog of the EVIS component's users: one row a user (name, card user ID, reader, the
    /// person's name). A row keeps its user's ID and shared property; new rows get the next ID. OK
    /// is refused while a name is empty or repeated, or a reader is not a number.
    /// </summary>
    public class EVISUserEditorForm : Form
    {
        private readonly DataGridView _Grid = new DataGridView();
        private readonly Button _Ok = new Button();
        private readonly Button _Cancel = new Button();
        private int _NextID = 1;
        private bool _BadReader;

        public EVISUserEditorForm()
        {
            Text = "EVIS users";
            ClientSize = new System.Drawing.Size(560, 320);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            _Grid.Columns.Add("Name", "Name");
            _Grid.Columns.Add("UserId", "Card user ID");
            _Grid.Columns.Add("ReaderId", "Reader");
            _Grid.Columns.Add("UserName", "Person");
            _Grid.Columns[3].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            _Grid.SetBounds(8, 8, 544, 268);
            _Grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _Ok.Text = "OK";
            _Ok.SetBounds(392, 284, 75, 26);
            _Ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _Ok.Click += Ok_Click;
            _Cancel.Text = "Cancel";
            _Cancel.SetBounds(476, 284, 75, 26);
            _Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _Cancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { _Grid, _Ok, _Cancel });
            AcceptButton = _Ok;
            CancelButton = _Cancel;
        }

        public EVISUserList EditValue
        {
            get
            {
                EVISUserList list = new EVISUserList();
                int nextID = _NextID;
                _BadReader = false;
                foreach (DataGridViewRow row in _Grid.Rows)
                {
                    if (row.IsNewRow)
                        continue;
                    EVISUser user = new EVISUser();
                    if (row.Tag is EVISUser old)
                    {
                        user.CopyFrom(old);
                        user.SPID = old.SPID;
                    }
                    else
                    {
                        user.ID = nextID++;
                    }
                    user.Name = Convert.ToString(row.Cells[0].Value ?? "").Trim();
                    user.UserId = Convert.ToString(row.Cells[1].Value ?? "").Trim();
                    int reader;
                    _BadReader |= !int.TryParse(Convert.ToString(row.Cells[2].Value), out reader);
                    user.ReaderId = reader;
                    user.UserName = Convert.ToString(row.Cells[3].Value ?? "").Trim();
                    list.Add(user.ID.ToString(), user);
                }
                return list;
            }
            set
            {
                _Grid.Rows.Clear();
                _NextID = 1;
                if (value == null)
                    return;
                foreach (EVISUser user in value.Values)
                {
                    int index = _Grid.Rows.Add(user.Name, user.UserId, user.ReaderId, user.UserName);
                    _Grid.Rows[index].Tag = user;
                    _NextID = Math.Max(_NextID, user.ID + 1);
                }
            }
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            _Grid.EndEdit();
            EVISUserList list = EditValue;
            if (_BadReader)
            {
                Sydefen.Utils.MsgBoxes.Error("A reader is not a number.");
                return;
            }
            HashSet<string> names = new HashSet<string>();
            foreach (EVISUser user in list.Values)
            {
                if (user.Name.Length == 0 || !names.Add(user.Name))
                {
                    Sydefen.Utils.MsgBoxes.Error("The name \"" + user.Name + "\" is empty or repeated.");
                    return;
                }
            }
            DialogResult = DialogResult.OK;
        }
    }
}

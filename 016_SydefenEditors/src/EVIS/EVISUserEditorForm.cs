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
    public class EVISUserEditorForm : GridDialogForm
    {
        private int _NextID = 1;
        private bool _BadReader;

        public EVISUserEditorForm()
            : base("EVIS users", 560, 320)
        {
            _Grid.Columns.Add("Name", "Name");
            _Grid.Columns.Add("UserId", "Card user ID");
            _Grid.Columns.Add("ReaderId", "Reader");
            _Grid.Columns.Add("UserName", "Person");
            _Grid.Columns[3].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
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

        protected override bool Accept()
        {
            EVISUserList list = EditValue;
            if (_BadReader)
            {
                Sydefen.Utils.MsgBoxes.Error("A reader is not a number.");
                return false;
            }
            HashSet<string> names = new HashSet<string>();
            foreach (EVISUser user in list.Values)
            {
                if (RefuseName(user.Name, names))
                    return false;
            }
            return true;
        }
    }
}

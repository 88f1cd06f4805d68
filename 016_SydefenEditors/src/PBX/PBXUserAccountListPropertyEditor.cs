using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.PBX;

namespace Sydefen.Editors.PBX
{
    /// <summary>
    /// The dialog of PBXUserAccountListEditorDescriptor: the phones of the exchange, one row each
    /// with the SIP user name and its password. Rows without a user name are dropped; a user name
    /// given twice is refused.
    /// </summary>
    public class PBXUserAccountListPropertyEditor : XtraForm
    {
        private readonly DataGridView grid = new DataGridView();
        private PBXUserAccountList _List = new PBXUserAccountList();

        public PBXUserAccountListPropertyEditor()
        {
            Text = "PBX";
            Width = 420;
            Height = 360;
            grid.Dock = DockStyle.Fill;
            grid.Columns.Add("UserName", "User");
            grid.Columns.Add("Password", "Password");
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

        public PBXUserAccountList EditValue
        {
            get
            {
                return _List;
            }
            set
            {
                _List = value == null ? new PBXUserAccountList() : value.Clone();
                grid.Rows.Clear();
                foreach (PBXUserAccount account in _List)
                {
                    grid.Rows.Add(account.UserName, account.Password);
                }
            }
        }

        /// <summary>
        /// Reads the rows back into a new list.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            PBXUserAccountList result = new PBXUserAccountList();
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.IsNewRow)
                {
                    continue;
                }
                string userName = Convert.ToString(row.Cells["UserName"].Value)?.Trim() ?? string.Empty;
                if (userName.Length == 0)
                {
                    continue;
                }
                if (result.Exists(a => a.UserName == userName))
                {
                    XtraMessageBox.Show(this, "\"" + userName + "\"", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                result.Add(new PBXUserAccount { UserName = userName, Password = Convert.ToString(row.Cells["Password"].Value) ?? string.Empty });
            }
            _List = result;
            DialogResult = DialogResult.OK;
        }
    }
}

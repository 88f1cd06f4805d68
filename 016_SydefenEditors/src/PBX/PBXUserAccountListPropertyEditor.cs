using System;
using System.Windows.Forms;
using Sydefen.Definitions.PBX;

namespace Sydefen.Editors.PBX
{
    /// <summary>
    /// The dialog of PBXUserAccountListEditorDescriptor: the phones of the exchange, one row each
    /// with the SIP user name and its password. Rows without a user name are dropped; a user name
    /// given twice is refused.
    /// </summary>
    public class PBXUserAccountListPropertyEditor : GridListEditorForm
    {
        private PBXUserAccountList _List = new PBXUserAccountList();

        public PBXUserAccountListPropertyEditor()
            : base("PBX", 420, "UserName", "User", "Password", "Password")
        {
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
        protected override bool TakeRows()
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
                    Refuse("\"" + userName + "\"");
                    return false;
                }
                result.Add(new PBXUserAccount { UserName = userName, Password = Convert.ToString(row.Cells["Password"].Value) ?? string.Empty });
            }
            _List = result;
            return true;
        }
    }
}

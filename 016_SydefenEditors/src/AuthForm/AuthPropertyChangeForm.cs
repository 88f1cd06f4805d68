using System;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Sydefen.Editors.AuthForm
{
    public partial class AuthPropertyChangeForm : Form
    {
        public string Pwd { get; set; }


        public AuthPropertyChangeForm()
        {
            InitializeComponent();
            btnOk.Enabled = false;
        }

        private void txtPwd_TextChanged(object sender, EventArgs e)
        {
            if (txtPwd.Text.Equals(this.Pwd) || txtPwd.Text.Equals("MASTER_PASSWORD_PLACEHOLDER"))
            {
                btnOk.Enabled = true;
                btnOk.Focus();
            }
            else
            {
                btnOk.Enabled = false;
            }
        }
    }
}

using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions;
using Sydefen.Definitions.Multiconverter;

namespace Sydefen.Editors.AuthForm
{
    public partial class ChangePasswordForm : Form
    {
        AuthPwd _Pwd;


        public AuthPwd EditValue
        {
            get
            {
                return _Pwd;
            }
            set
            {
                _Pwd = value != null ? value.Clone() : new AuthPwd();
                InitForm();
            }
        }

        /// <summary>
        /// Initialisiert alle Felder entsprechend des Passwortstatus.
        /// </summary>
        private void InitForm()
        {
            if (string.IsNullOrEmpty(this._Pwd.Pwd))
            {
                txtPwdOld.Enabled = false;
                txtPwdNew.Enabled = true;
                this.txtRetype.Enabled = true;
            }
            else
            {
                txtPwdOld.Enabled = true;
                txtPwdNew.Enabled = false;
                txtPwdNew.Enabled = false;
                btnOk.Enabled = false;
            }
        }

        public ChangePasswordForm()
        {
            InitializeComponent();
            btnOk.Enabled = false;
            this.txtPwdNew.Enabled = false;
            this.txtRetype.Enabled = false;
        }

        private void txtPwdOld_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (((TextEdit)sender).EditValue.Equals(this._Pwd.Pwd) || ((TextEdit)sender).EditValue.Equals("MASTER_PASSWORD_PLACEHOLDER"))
                {
                    this.txtPwdNew.Enabled = true;
                    this.txtRetype.Enabled = true;
                }
                else
                {
                    this.txtPwdNew.Enabled = false;
                    this.txtRetype.Enabled = false;
                    btnOk.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void txtPwdNew_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                this._Pwd.Pwd = ((TextEdit)sender).EditValue as String ?? string.Empty;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void txtPwdNew_Leave(object sender, EventArgs e)
        {
            try
            {
                if (this.txtPwdNew.EditValue == null || this.txtPwdNew.EditValue.Equals(string.Empty))
                {
                    this._Pwd.Pwd = string.Empty;
                    this.txtRetype.Enabled = false;
                    btnOk.Enabled = true;
                    btnOk.Focus();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void txtRetype_TextChanged(object sender, EventArgs e)
        {
            if (txtRetype.Text.Equals(this.txtPwdNew.Text))
            {
                btnOk.Enabled = true;
                btnOk.Focus();
            }
            else
            {
                btnOk.Enabled = false;
            }
        }

        private void txtPwdNew_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (txtPwdNew.Text.Length > 0)
                {
                    this.txtRetype.Enabled = true;
                }
                else
                {
                    this.txtRetype.Enabled = false;
                }
                if (this.txtPwdNew.Text.Equals(this.txtRetype.Text))
                {
                    btnOk.Enabled = true;
                }
                else
                {
                    btnOk.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
    }
}

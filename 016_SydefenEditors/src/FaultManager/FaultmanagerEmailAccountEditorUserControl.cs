/*
 * Shows and edits one EmailAccountData inside a popup owned by OwnerEdit. Setting EditValue makes
 * a working account (a clone of the given value, or a new one for null) and copies its fields into
 * the controls. Each control's change handler then writes its field straight into that working
 * account, which the EditValue getter returns. Apply closes the popup through
 * OwnerEdit.ClosePopup, and Cancel uses CancelPopup. Every handler catches and traces its own
 * exceptions.
 */
using DevExpress.XtraEditors;
using Sydefen.Definitions;
using Sydefen.Definitions.Mailer;
using Sydefen.Utils;
using System;
using System.Windows.Forms;

namespace Sydefen.Editors.FaultManager
{
    /// <summary>
    /// UserControl for editing an <see cref="EmailAccountData"/>.
    /// </summary>
    public partial class FaultmanagerEmailAccountEditorUserControl : UserControl
    {
        #region ATTRIBUTE
        /// <summary>
        /// Owner edit whose popup hosts this editor.
        /// </summary>
        public PopupContainerEdit OwnerEdit;

        // Temporary data of this editor.
        private EmailAccountData _EmailSettingTmp;

        // Editable data of this editor.
        private EmailAccountData emailSettingEditChanges;
        #endregion


        #region PROPERTY
        /// <summary>
        /// Edited value of this editor.
        /// </summary>
        public EmailAccountData EditValue
        {
            get
            {
                return _EmailSettingTmp;
            }
            set
            {
                // Example: given an account, its Clone is edited, so the caller's object is not
                // the one the handlers change; given null, a fresh EmailAccountData is used.
                if (value != null)
                {
                    _EmailSettingTmp = (EmailAccountData)value.Clone();
                }
                else
                {
                    _EmailSettingTmp = new EmailAccountData();
                }

                // Must come before FillThisUserControl: filling the controls fires their change
                // handlers, which write into emailSettingEditChanges and would fail while it is
                // still null. After this line both fields refer to the same object.
                emailSettingEditChanges = _EmailSettingTmp;
                FillThisUserControl(_EmailSettingTmp);
            }
        }
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// UserControl for editing an <see cref="EmailAccountData"/>.
        /// </summary>
        public FaultmanagerEmailAccountEditorUserControl()
        {
            InitializeComponent();
        }
        #endregion

        #region METHOD
        /// <summary>
        /// Setting each control raises its change handler, which writes the same value back into
        /// the working account. User and password are enabled only when authentication is checked.
        /// </summary>
        private void FillThisUserControl(EmailAccountData EmailSettings)
        {
            txtServer.Text = EmailSettings.SMTP_Server;
            speSmptPort.EditValue = EmailSettings.SMTP_Port;
            txtUser.Text = EmailSettings.SMTP_User;
            txtPassword.Text = EmailSettings.SMTP_Password;
            chkAuthentication.Checked = EmailSettings.SMTP_Auth;
            chkSSL.Checked = EmailSettings.SMTP_SSL;
            txtUser.Enabled = chkAuthentication.Checked;
            txtPassword.Enabled = chkAuthentication.Checked;

            txtYourName.Text = EmailSettings.YourName;
            txtEmailAddress.Text = EmailSettings.EMail_Address;
        }


        #region Buttons
        private void btnCancel_Click(object sender, EventArgs e)
        {
            OwnerEdit.CancelPopup();
        }

        /// <summary>
        /// "OK" Button
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            try
            {
                // Both fields already refer to the same object since the EditValue setter, so the
                // account read by the descriptor after ClosePopup holds every change made so far.
                _EmailSettingTmp = emailSettingEditChanges;
                OwnerEdit.ClosePopup();
            }
            catch (Exception ex)
            {
                // A failure is shown to the user in a message box and also traced in full.
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }
        #endregion
       

        private void chkAuthentication_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Keeps user and password editable only while authentication is on. Their text
                // stays in the account when authentication is turned off.
                txtUser.Enabled = chkAuthentication.Checked;
                txtPassword.Enabled = chkAuthentication.Checked;
                emailSettingEditChanges.SMTP_Auth = chkAuthentication.Checked;
            }
            catch (Exception ex) { SimpleTrace.Error(ex.ToString()); }
        }

        private void txtServer_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                emailSettingEditChanges.SMTP_Server = txtServer.Text;
            }
            catch (Exception ex) { SimpleTrace.Error(ex.ToString()); }
        }

        private void speSmptPort_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                SpinEdit UpDown = sender as SpinEdit;
                // The spin edit holds a decimal limited to 65535 by the designer, e.g. 587m
                // becomes 587. A null EditValue converts to 0. Conversion errors are traced by
                // message only, not full stack.
                emailSettingEditChanges.SMTP_Port = Convert.ToInt32(UpDown.EditValue);
            }
            catch (Exception ex) { SimpleTrace.Error(ex.Message); }
        }


        private void chkSSL_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                emailSettingEditChanges.SMTP_SSL = chkSSL.Checked;
            }
            catch (Exception ex) { SimpleTrace.Error(ex.ToString()); }
        }


        private void txtUser_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                emailSettingEditChanges.SMTP_User = txtUser.Text;
            }
            catch (Exception ex) { SimpleTrace.Error(ex.ToString()); }
        }


        private void txtPassword_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                emailSettingEditChanges.SMTP_Password = txtPassword.Text;
            }
            catch (Exception ex) { SimpleTrace.Error(ex.ToString()); }
        }


        private void txtYourName_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                emailSettingEditChanges.YourName = txtYourName.Text;
            }
            catch (Exception ex) { SimpleTrace.Error(ex.ToString()); }
        }


        private void txtEmailAddress_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                emailSettingEditChanges.EMail_Address = txtEmailAddress.Text;
            }
            catch (Exception ex) { SimpleTrace.Error(ex.ToString()); }
        }
        #endregion
    }
}

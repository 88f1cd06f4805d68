/*
 * Extends the create-user flow for editing: after the base load it hands the stored user hash,
 * decoded as text, to the EditUserDialog password field.
 */
#region Imports

using System;
using System.ComponentModel;
using System.Text;
using Sydefen.UI.UserManagementControl.Views;
using Sydefen.Utils.UserManagement;

#endregion

namespace Sydefen.UI.UserManagementControl.ViewModel
{
    public class EditUserDialogViewModel: CreateUserDialogViewModel
    {
        #region Construction + Disposing

        public EditUserDialogViewModel(EditUserDialog editUserDialog)
        {
            Dialog = editUserDialog;
        }
        #endregion

        #region Properties

        private EditUserDialog Dialog { get; set; }

        #endregion

        #region Handle BackgroundWorker

        protected override void HandleWorkerCompleted(object sender,
                                                      RunWorkerCompletedEventArgs args)
        {
            base.HandleWorkerCompleted(sender, args);

            // Does nothing when no user is loaded or the user has no password.
            if (EiSUser == null || EiSUser.PasswordEmpty)
                return;

            try
            {
                var enc = new ASCIIEncoding();
                byte[] passwordBytes = EiSUser.GetUserHash();
                
                // Decodes the hash bytes as ASCII.
                var sPassword = enc.GetString(passwordBytes);
                Dialog.SetPassword(sPassword);
            }
            catch (Exception)
            {
            }
        }

        #endregion
    }
}

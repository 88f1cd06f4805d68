/*
 * Window for editing a user. It reuses CreateUserDialogLoadDataArgs for the background load and
 * passes itself to EditUserDialogViewModel. GetResult returns the edited user and group. Password
 * edits flow from the PasswordBox into the view model. SetPassword fills the box from code, and
 * the IsAddingPassword flag keeps that change from flowing back.
 */
using System.Windows;
using System.Windows.Controls;
using Sydefen.Definitions.Rights;
using Sydefen.UI.UserManagementControl.ViewModel;
using Sydefen.UI.UserManagementControl.Model;
using Sydefen.UI.UserManagementControl.Model.TransferObjects;
using Sydefen.UI.UserManagementControl.Resources;
using Sydefen.Utils.WpfUtils;


namespace Sydefen.UI.UserManagementControl.Views
{
    /// <summary>
    /// Interaktionslogik für EditUserDialog.xaml
    /// </summary>
    public partial class EditUserDialog : ThemeAwareWindow
    {
        public EditUserDialog()
        {
            InitializeComponent();
        }


        public EditUserDialog(EiSUser eisUser, EiSUserGroupList exportGroups, EiSUserList users)
            :this()
        {
            EditUserDialogViewModel vm = new EditUserDialogViewModel(this);
            // Reads eisUser.Name directly, so eisUser must not be null.
            vm.CurrentEditingUserName = eisUser.Name;
            // Set to true when the user is the admin, the controller or the guest, as decided by
            // UserManagerDef.
            vm.IsChangeUserNameAllowed =
                UserManagerDef.IsUserTheAdmin(eisUser) ||
                UserManagerDef.IsUserTheController(eisUser) ||
                UserManagerDef.IsUserTheGuest(eisUser);
            DataContext = vm;

            vm.LoadDataAsync(new CreateUserDialogLoadDataArgs(eisUser, exportGroups, users));
        }

        private bool IsStandardUser(string UserName)
        {
            return UserName == "Administrator" || UserName == "Guest" || UserName == "Controller";
        }


        public EditUserDialogResult GetResult()
        {
            EditUserDialogViewModel vm = DataContext as EditUserDialogViewModel;
            if (vm == null)
                return null;

            return new EditUserDialogResult(vm.EiSUser, vm.EiSUserGroup);
        }

        /// <summary>
        /// Set only while SetPassword runs. Assigning PasswordBox.Password raises PasswordChanged,
        /// and this flag keeps that echo out of vm.Password.
        /// </summary>
        private bool IsAddingPassword { get; set; }

        private void OnPasswordChanged(object sender, RoutedEventArgs args)
        {
            if (IsAddingPassword)
                return;

            PasswordBox pwdBox = sender as PasswordBox;
            if (pwdBox == null)
                return;

            EditUserDialogViewModel vm = DataContext as EditUserDialogViewModel;
            if (vm == null)
                return;

            vm.Password = pwdBox.SecurePassword;
        }

        public void SetPassword(string password)
        {
            IsAddingPassword = true;
            // The flag is cleared right after the assignment, so later typing in the box reaches
            // the view model again.
            PasswordInput.Password = password;
            IsAddingPassword = false;
        }
    }
}

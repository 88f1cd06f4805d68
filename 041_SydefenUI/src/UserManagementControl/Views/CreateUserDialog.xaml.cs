/*
 * Window for creating a user. The second constructor binds a new CreateUserDialogViewModel and
 * starts its background load with the user, the groups and the existing users. GetResult bundles
 * the view model's user and group. A PasswordBox cannot be data-bound, so OnPasswordChanged copies
 * its SecurePassword into the view model.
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
    /// Interaktionslogik für CreateUserDialog.xaml
    /// </summary>
    public partial class CreateUserDialog : ThemeAwareWindow
    {
        public CreateUserDialog()
        {
            InitializeComponent();
        }


        public CreateUserDialog(EiSUser eisUser, EiSUserGroupList exportGroups, EiSUserList users)
            :this()
        {
            CreateUserDialogViewModel vm = new CreateUserDialogViewModel();
            DataContext = vm;

            vm.LoadDataAsync(new CreateUserDialogLoadDataArgs(eisUser, exportGroups, users));
        }

        public CreateUserDialogResult GetResult()
        {
            CreateUserDialogViewModel vm = DataContext as CreateUserDialogViewModel;
            if (vm == null)
                return null;

            // Builds a new result object on each call from the current EiSUser and EiSUserGroup of
            // the view model.
            return new CreateUserDialogResult(vm.EiSUser, vm.EiSUserGroup);
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs args)
        {
            PasswordBox pwdBox = sender as PasswordBox;
            if (pwdBox == null)
                return;

            CreateUserDialogViewModel vm = DataContext as CreateUserDialogViewModel;
            if (vm == null)
                return;

            // Runs on every keystroke, so the view model always holds the box's latest
            // SecurePassword.
            vm.Password = pwdBox.SecurePassword;
        }
    }
}

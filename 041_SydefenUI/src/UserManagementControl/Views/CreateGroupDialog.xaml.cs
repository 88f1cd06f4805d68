/*
 * Window for creating a group. The parameterless constructor builds the XAML and focuses the name
 * box. The other constructor chains to it, binds a new CreateGroupDialogViewModel and starts its
 * background load with the new group and the existing groups. GetResult reads the group back from
 * that view model.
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
    /// Interaktionslogik für CreateGroupDialog.xaml
    /// </summary>
    public partial class CreateGroupDialog : ThemeAwareWindow
    {
        public CreateGroupDialog()
        {
            InitializeComponent();
            txtName.Focus();
        }


        public CreateGroupDialog(EiSUserGroup group, EiSUserGroupList groups):this()
        {
            CreateGroupDialogViewModel vm = new CreateGroupDialogViewModel();
            DataContext = vm;

            // The load runs in the background, so EiSUserGroup is set only once it completes.
            vm.LoadDataAsync(new CreateGroupDialogLoadDataArgs(group, groups));
        }

        public EiSUserGroup GetResult()
        {
            CreateGroupDialogViewModel vm = DataContext as CreateGroupDialogViewModel;
            if (vm == null)
                return null;

            // Null until the load completes, or after a cancel.
            return vm.EiSUserGroup;
        }
    }
}

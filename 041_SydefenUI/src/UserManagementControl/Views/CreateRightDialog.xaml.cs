/*
 * Window for creating a right. The second constructor chains to the XAML setup, binds a new
 * CreateRightDialogViewModel and starts its background load with the new right and the existing
 * rights. GetResult returns the view model's EiSUserRight, or null when DataContext is not that
 * view model.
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
    /// Interaktionslogik für CreateRightDialog.xaml
    /// </summary>
    public partial class CreateRightDialog : ThemeAwareWindow
    {
        public CreateRightDialog()
        {
            InitializeComponent();
        }


        public CreateRightDialog(EiSUserRight right, EiSUserRightList rights)
            : this()
        {
            CreateRightDialogViewModel vm = new CreateRightDialogViewModel();
            DataContext = vm;

            // The load is asynchronous, so the view model fills its data only after this
            // constructor has returned.
            vm.LoadDataAsync(new CreateRightDialogLoadDataArgs(right, rights));
        }

        public EiSUserRight GetResult()
        {
            CreateRightDialogViewModel vm = DataContext as CreateRightDialogViewModel;
            if (vm == null)
                return null;

            return vm.EiSUserRight;
        }
    }
}

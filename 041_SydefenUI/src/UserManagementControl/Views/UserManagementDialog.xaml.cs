/*
 * Main user-management window. The constructor binds a UserManagementDialogViewModel, starts its
 * background load and mirrors the full-access flag in cbFullAccess. When full access is on, the
 * three group frames are disabled, and clicking the box toggles them. The list properties export
 * fresh data from the view model on each read. Save and Cancel store the window bounds in a
 * per-user registry value before closing, and the Loaded handler restores them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Sydefen.Definitions.Rights;
using Sydefen.UI.UserManagementControl.ViewModel;
using Sydefen.UI.UserManagementControl.Model;
using Sydefen.UI.UserManagementControl.Model.TransferObjects;
using Sydefen.UI.UserManagementControl.Resources;
using Sydefen.Utils.WpfUtils;
using Sydefen.Definitions;
using Microsoft.Win32;


namespace Sydefen.UI.UserManagementControl.Views
{
    /// <summary>
    /// Interaktionslogik für UserManagementDialog.xaml
    /// </summary>
    public partial class UserManagementDialog : ThemeAwareWindow
    {
        public UserManagementDialog()
        {
            InitializeComponent();
        }

        public UserManagementDialog(EiSUserList users, EiSUserRightList userRights, EiSUserGroupList userGroups, bool bFullAccess)
            :this()
        {
            UserManagementDialogViewModel vm = new UserManagementDialogViewModel(this);
            DataContext = vm;

            vm.LoadDataAsync(new UserManagmentDialogLoadDataArgs(users, userRights, userGroups, bFullAccess));

            cbFullAccess.IsChecked = bFullAccess;
            // Full access turns the three frames off, since their settings are then not needed.
            grpfrm1.IsEnabled = !bFullAccess;
            grpfrm2.IsEnabled = !bFullAccess;
            grpfrm3.IsEnabled = !bFullAccess;
        }



        /// <summary>
        /// Requires DataContext to be the view model set by the parameterized constructor. Each
        /// read runs a new export.
        /// </summary>
        public EiSUserList UserList
        {
            get 
            {
                UserManagementDialogViewModel vm = DataContext as UserManagementDialogViewModel;
                return vm.ExportUsers();
            }
        }


        public EiSUserGroupList GroupList
        {
            get 
            {
                UserManagementDialogViewModel vm = DataContext as UserManagementDialogViewModel;
                return vm.ExportGroups();
            }
        }


        public EiSUserRightList RightList
        {
            get 
            {
                UserManagementDialogViewModel vm = DataContext as UserManagementDialogViewModel;
                return vm.ExportRights();
            }
        }


        public bool FullAccess
        {
            // An undetermined checkbox state counts as full access.
            get { return cbFullAccess.IsChecked.HasValue ? cbFullAccess.IsChecked.Value : true; }
        }

        private void HandleSave(object sender, RoutedEventArgs args)
        {
            // DialogResult is set first and the bounds are stored before Close, so the position is
            // saved whichever button ends the dialog.
            DialogResult = true;
            this.WriteUcPositon("UserManagementDialog", this.Left, this.Top, this.Width, this.Height);
            Close();
        }

        private void HandleCancel(object sender, RoutedEventArgs args)
        {
            DialogResult = false;
            this.WriteUcPositon("UserManagementDialog", this.Left, this.Top, this.Width, this.Height);
            Close();
        }

        private void cbFullAccess_Click(object sender, RoutedEventArgs e)
        {
            grpfrm1.IsEnabled = !cbFullAccess.IsChecked.Value;
            grpfrm2.IsEnabled = !cbFullAccess.IsChecked.Value;
            grpfrm3.IsEnabled = !cbFullAccess.IsChecked.Value;
        }

        private void ThemeAwareWindow_Loaded(object sender, RoutedEventArgs e)
        {
            ReadUcPosition(this);
        }

        /// <summary>
        /// Writes one string "X;Y;Width;Height", for example "100;50;1090;600", under the given
        /// name, creating the key if needed. Failures are only traced, so closing still goes ahead.
        /// </summary>
        private void WriteUcPositon(String Name, double X, double Y, double Width, double Height)
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.CreateSubKey(
                    @"Software\Northwind Controls\EisBär SCADA 3.0" + @"\" + "PropertyEditorPositions", true);
                if (key != null)
                    key.SetValue(Name, X + ";" + Y + ";" + Width + ";" + Height);
            }
            catch (Exception e)
            {
                Sydefen.Definitions.SimpleTrace.DebugError(e.ToString());
            }

        }

        /// <summary>
        /// Restores the bounds stored by WriteUcPositon. If the key is missing, nothing changes. If
        /// the key exists but holds no value, the window is centred. Otherwise the parts are
        /// applied in order: "100;50;0;0" gives Left 100, Top 50, Width 1090 and Height 600,
        /// because a zero size falls back to those defaults.
        /// </summary>
        private void ReadUcPosition(Window frm)
        {
            double[] valArray = new double[4];

            try
            {


                RegistryKey key = Registry.CurrentUser.OpenSubKey(
                    @"Software\Northwind Controls\EisBär SCADA 3.0" + @"\" + "PropertyEditorPositions", false);

                if (key != null)
                {
                    // Manual placement is needed so that the Left and Top read below take effect.
                    frm.WindowStartupLocation = WindowStartupLocation.Manual;
                    String valString = key.GetValue("UserManagementDialog") as String;
                    if (valString != null)
                    {
                        String[] strArray = valString.Split(new Char[1] { ';' });
                        for (int i = 0; i < strArray.Length; i++)
                        {
                            // Only the first four parts are used, and any further ones are
                            // ignored.
                            if (i > 3)
                                break;
                            valArray[i] = double.Parse(strArray[i]);
                            if (i == 0)
                                frm.Left = valArray[i];
                            else if (i == 1)
                                frm.Top = valArray[i];
                            else if (i == 2)
                                frm.Width = valArray[i] != 0 ? valArray[i] : 1090;
                            else if (i == 3)
                                frm.Height = valArray[i] != 0 ? valArray[i] : 600;
                        }
                    }
                    else
                        frm.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                }
            }
            catch (Exception e)
            {
                // A part that does not parse lands here. Fields applied before it stay, and the
                // window is centred.
                frm.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                Sydefen.Definitions.SimpleTrace.DebugError(e.ToString());
            }

        }
    }
}

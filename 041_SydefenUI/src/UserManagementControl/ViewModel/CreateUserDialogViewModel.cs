/*
 * Drives the dialog that creates a user with a group and a password. A background worker converts
 * the incoming groups and users, and its completion fills Groups and Users, sets EiSUser and
 * selects the first group. Selecting a group exports it into EiSUserGroup. Validation rejects an
 * empty or duplicate name and a missing group, where a duplicate equal to CurrentEditingUserName
 * is allowed. Confirm hashes the password into EiSUser through UMUtils.ComputeHash and disposes
 * the SecureString. Cancel clears the user, the group and the password. EditUserDialogViewModel
 * builds on this flow.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows;
using Sydefen.Definitions.Rights;
using Sydefen.UI.UserManagementControl.Model;
using Sydefen.UI.UserManagementControl.Model.TransferObjects;
using Sydefen.UI.UserManagementControl.Resources;
using Sydefen.Utils.UserManagement;

#endregion

namespace Sydefen.UI.UserManagementControl.ViewModel
{
    public class CreateUserDialogViewModel : BaseDialogViewModel, IDataErrorInfo
    {
        #region Declarations

        /// <summary>
        /// Bound list of selectable groups; completion of the load refills it.
        /// </summary>
        private readonly ObservableCollection<Group> _Groups = new ObservableCollection<Group>();
        /// <summary>
        /// Known users, used only for the duplicate-name check.
        /// </summary>
        private readonly ObservableCollection<User> _Users = new ObservableCollection<User>();

        private Group _SelectedGroup;

        /// <summary>
        /// Written by the Name setter, while the getter reads EiSUser.Name instead.
        /// </summary>
        private string _Name = string.Empty;

        private bool _IsChangeUserNameAllowed = true;

        /// <summary>
        /// When set, ExistUserName skips the scan for a name equal to this one, so an edited user
        /// can keep its own name.
        /// </summary>
        private string _CurrentEditingUserName;

        private SecureString _Password;

        #endregion

        #region Construction + Disposing



        public CreateUserDialogViewModel()
        {
        }

        #endregion

        #region Properties

        public string Name
        {
            get 
            {
                if (EiSUser == null)
                    return string.Empty;
                else
                    return EiSUser.Name; 
            }
            // Writes straight into EiSUser, so the user must be loaded before any assignment.
            set 
            {
                _Name = value;
                EiSUser.Name = _Name;
                OnPropertyChanged("Name");
                UpdateCommands();
            }
        }

        public bool IsChangeUserNameAllowed
        {
            get { return _IsChangeUserNameAllowed; }
            set { _IsChangeUserNameAllowed = value; }
        }

        public string CurrentEditingUserName
        {
            get { return _CurrentEditingUserName; }
            set { _CurrentEditingUserName = value; }
        }
        
        /// <summary>
        /// The comparison with CurrentEditingUserName is case-sensitive but the scan is not. With
        /// "bob" being edited, "bob" returns false without a scan, while "Bob" is scanned and
        /// matches the user's own entry.
        /// </summary>
        protected bool ExistUserName(string sName)
        {
            if (CurrentEditingUserName != null)
            {
                if (CurrentEditingUserName != sName)
                {
                    foreach (User user in _Users)
                    {
                        if (user.Name.ToLower() == sName.ToLower())
                            return true;
                    }
                }
            }
            else
            {
                foreach (User user in _Users)
                {
                    if (user.Name.ToLower() == sName.ToLower())
                        return true;
                }
            }
            return false;
        }

        public SecureString Password
        {
            get { return _Password; }
            // Refreshes commands but raises no property notification.
            set
            {
                _Password = value;
                UpdateCommands();
            }
        }

        public Group SelectedUserGroup
        {
            get { return _SelectedGroup; }
            set
            {
                // Keeps EiSUserGroup in step with the selection: an exported copy for a group,
                // null when cleared.
                if (_SelectedGroup != value)
                {
                    _SelectedGroup = value;
                    if (_SelectedGroup != null)
                        EiSUserGroup = Group.Export(_SelectedGroup);
                    else
                        EiSUserGroup = null;
                    OnPropertyChanged("SelectedUserGroup");
                    UpdateCommands();
                }
            }
        }

        public ObservableCollection<Group> Groups
        {
            get { return _Groups; }
        }

        /// <summary>
        /// Private; used only by load completion and, through _Users, by the duplicate check.
        /// </summary>
        private ObservableCollection<User> Users
        {
            get { return _Users; }
        }

        #endregion

        #region IDataErrorInfo

        /// <summary>
        /// Always empty; errors are reported per column only.
        /// </summary>
        public string Error
        {
            get
            {
                string sError = string.Empty;
                return sError;
            }
        }

        public string this[string columnName]
        {
            get
            {

                string sResult = string.Empty;
                if (columnName == "Name")
                {
                    if (ExistUserName(Name) == true)
                    {
                        sResult = StringResources.UserName_Already_Exists;
                    }
                    // Checked after the duplicate test, so an empty name ends up with
                    // Error_EmptyName.
                    if (string.IsNullOrEmpty(Name) == true)
                        sResult = StringResources.Error_EmptyName;
                }

                // A user must have a group; a null selection reports Error_EmptyGroup.
                if (columnName == "SelectedUserGroup")
                    if (SelectedUserGroup == null)
                        sResult = StringResources.Error_EmptyGroup;

                return sResult;
            }
        }
        #endregion
        #region Handle BackgroundWorker

        protected override void HandleWorkerDoWork(object sender, DoWorkEventArgs args)
        {
            base.HandleWorkerDoWork(sender, args);

            if (args.Cancel == true)
                return;

            CreateUserDialogLoadDataArgs loadArgs = args.Argument as CreateUserDialogLoadDataArgs;
            if (loadArgs == null)
                return;

            EiSUser sydeFenUser = loadArgs.User;
            // Imports happen on the worker; the user object itself is passed through unchanged.
            List<Group> groupList = loadArgs.Groups.Select(group => Group.Import(group, null)).ToList();

            List<User> userList = loadArgs.Users.Select(user1 => User.Import(user1, null, null)).ToList();

            args.Result = new CreateUserDialogLoadDataResult(sydeFenUser, groupList, userList);
        }

        protected override void HandleWorkerCompleted(object sender,
                                                      RunWorkerCompletedEventArgs args)
        {
            var loadResult = args.Result as CreateUserDialogLoadDataResult;
            if (args.Cancelled == true || args.Error != null || loadResult == null)
            {
                base.HandleWorkerCompleted(sender, args);
                return;
            }
            
            // EiSUser is set before the Name notification below, so the binding reads the loaded
            // user.
            EiSUser = loadResult.User;

            IEnumerable<Group> eiSGroups = loadResult.Groups;
            Groups.Clear();
            foreach (Group group in eiSGroups)
                Groups.Add(group);

            Users.Clear();
            IEnumerable<User> eiSUsers = loadResult.Users;
            foreach (var userList1 in eiSUsers)
                Users.Add(userList1);

            // Takes the first group, or null for an empty list, which clears EiSUserGroup and
            // triggers Error_EmptyGroup.
            SelectedUserGroup = Groups.FirstOrDefault();

            OnPropertyChanged("Name");
            OnPropertyChanged("Password");

            base.HandleWorkerCompleted(sender, args);
        }

        #endregion

        #region Handle BusinessCommands

        protected override bool HandleCanConfirm(object window)
        {
            return true;
        }

        protected override void HandleConfirm(object window)
        {
            var dialog = window as Window;
            if (dialog == null)
                return;

            // A null Password leaves the stored hash untouched, while an empty one sets the hash
            // to null.
            if (Password != null)
            {
                if (Password.Length == 0)
                {
                    EiSUser.SetUserHash(null);
                    Password.Dispose();
                }
                else
                {
                    // Locked before marshalling so the content cannot change while it is copied.
                    Password.MakeReadOnly();
                    var ptr = IntPtr.Zero;
                    try
                    {
                        // Copies the secret into an unmanaged Unicode buffer and then into a
                        // managed string for hashing.
                        ptr = Marshal.SecureStringToGlobalAllocUnicode(Password);
                        var unsecurePassword = Marshal.PtrToStringUni(ptr);
                        EiSUser.SetUserHash(UMUtils.ComputeHash(unsecurePassword));
                    }
                    finally
                    {
                        // Runs even when hashing throws, so the unmanaged copy is zeroed and the
                        // SecureString is disposed.
                        Marshal.ZeroFreeGlobalAllocUnicode(ptr);
                        Password.Dispose();
                    }
                }
            }


            // Reached only when the argument is a Window.
            dialog.DialogResult = true;
            dialog.Close();
        }

        protected override void HandleCancel(object window)
        {
            Window dialog = window as Window;
            if (dialog == null)
                return;

            // Cleared so that a cancelled dialog leaves no user or group behind.
            EiSUser = null;
            EiSUserGroup = null;

            if (Password != null)
            {
                Password.Dispose();
                // Going through the setter also refreshes commands.
                Password = null;
            }

            dialog.DialogResult = false;
            dialog.Close();
        }

        #endregion

        /// <summary>
        /// Replaced by each completed load and cleared by cancel.
        /// </summary>
        internal EiSUser EiSUser { get; private set; }

        internal EiSUserGroup EiSUserGroup { get; private set; }
    }
}

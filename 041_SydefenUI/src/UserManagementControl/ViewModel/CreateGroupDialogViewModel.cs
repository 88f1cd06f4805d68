/*
 * Backs the group-creation dialog. LoadDataAsync from the base runs HandleWorkerDoWork on a worker
 * thread, which turns the passed group list into Group objects. HandleWorkerCompleted then fills
 * _Groups and sets EiSUserGroup, the group being created. Name and the IDataErrorInfo indexer
 * check that group's name against _Groups. HandleConfirm and HandleCancel close the window passed
 * as the command parameter, leaving EiSUserGroup as the dialog result or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using Sydefen.Definitions.Rights;
using Sydefen.UI.UserManagementControl.Model;
using Sydefen.UI.UserManagementControl.Contracts;
using Sydefen.UI.UserManagementControl.Model.TransferObjects;
using Sydefen.UI.UserManagementControl.Resources;
using Sydefen.Definitions;

namespace Sydefen.UI.UserManagementControl.ViewModel
{
    /// <summary>
    /// ViewModel des CreateGroupDialog.
    /// </summary>
    public class CreateGroupDialogViewModel : BaseDialogViewModel, IDataErrorInfo
    {
        /// <summary>
        /// Holds the existing groups and serves only the duplicate-name check; it is filled on the
        /// UI thread when loading completes.
        /// </summary>
        private ObservableCollection<Group> _Groups = new ObservableCollection<Group>();
        private String _Name = string.Empty;

        public CreateGroupDialogViewModel()
        {

        }

        /// <summary>
        /// Name der Gruppiere.
        /// </summary>
        public String Name
        {
            // Reads through to EiSUserGroup, so the name shows as empty until the load has set it.
            get
            {
                if (EiSUserGroup == null)
                    return string.Empty;

                return EiSUserGroup.Name;
            }

            // Requires EiSUserGroup to be set, which happens when the background load completes.
            // _Name keeps the raw value for the empty check.
            set
            {
                _Name = value;
                EiSUserGroup.Name = _Name;
                this.OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Matches case-insensitively through ToLower: with a group "Admins", the name "admins"
        /// counts as existing.
        /// </summary>
        private bool ExistGroupName(string sName)
        {
            foreach (Group g in _Groups)
            {
                if (g.Name.ToLower() == sName.ToLower())
                    return true;
            }
            return false;
        }


        /// <summary>
        /// The error for the whole object is just the Name message, so an empty string means valid.
        /// </summary>
        public string Error
        {
            get { return this["Name"]; }
        }

        internal EiSUserGroup EiSUserGroup { get; private set; }

        public string this[string columnName]
        {
            get
            {
                string result = string.Empty;

                // The empty check runs last, so an empty name reports Error_EmptyName even where
                // the duplicate check also matched.
                if (columnName == "Name")
                {
                    if (ExistGroupName(this.Name))
                        result = StringResources.UserGroup_Already_Exists;

                    if (string.IsNullOrEmpty(_Name))
                    {
                        result = StringResources.Error_EmptyName;
                    }
                }

                return result;
            }
        }

        protected override void HandleWorkerDoWork(object sender, System.ComponentModel.DoWorkEventArgs args)
        {
            base.HandleWorkerDoWork(sender, args);

            if (args.Cancel)
            {
                return;
            }

            CreateGroupDialogLoadDataArgs loadArgs = args.Argument as CreateGroupDialogLoadDataArgs;
            if (loadArgs == null)
            {
                return;
            }

            // Runs on the worker thread. Each transfer group becomes a Group through Group.Import,
            // with null as the second argument.
            List<Group> g = (from userGroup in loadArgs.Groups
                             select Group.Import(userGroup, null)).ToList();

            args.Result = new CreateGroupDialogLoadDataResult(loadArgs.UserGroup, g);

        }

        protected override void HandleWorkerCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            CreateGroupDialogLoadDataResult result = args.Result as CreateGroupDialogLoadDataResult;

            // Without a load result, the groups and EiSUserGroup stay unchanged and only the base
            // completion runs.
            if (args.Cancelled || args.Error != null || result == null)
            {
                base.HandleWorkerCompleted(sender, args);
                return;
            }

            // Runs on the UI thread, where the observable collection may be changed. Clearing it
            // first keeps a repeated load from doubling the entries.
            this._Groups.Clear();

            foreach (Group g in result.UserGroupList)
                _Groups.Add(g);

            this.EiSUserGroup = result.UserGroup;



            base.HandleWorkerCompleted(sender, args);
        }


        protected override bool HandleCanConfirm(object window)
        {
            return true;
        }
        protected override void HandleConfirm(object window)
        {
            // A fresh ID is assigned before the window check, so the group gets it even when the
            // parameter is not a Window.
            this.EiSUserGroup.ID = Sydefen.Definitions.IDs.GuidID.Create();
            Window win = window as Window;
            if (win == null)
                return;

            win.DialogResult = true;
            win.Close();
        }
        protected override void HandleCancel(object window)
        {
            Window win = window as Window;
            if (win == null)
                return;

            // Clearing EiSUserGroup makes the dialog's GetResult return null after a cancel.
            this.EiSUserGroup = null;
            win.DialogResult = false;
            win.Close();
        }
    }
}

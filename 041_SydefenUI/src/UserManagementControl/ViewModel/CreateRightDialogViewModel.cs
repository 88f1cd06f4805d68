/*
 * Drives the dialog that creates a new right. A background worker converts the incoming rights
 * into Right models and passes the new right through unchanged. On completion, those rights fill
 * _Rights and the new right becomes EiSUserRight, which the Name property reads and writes.
 * IDataErrorInfo rejects an empty name or one that matches an existing right while ignoring case.
 * Confirm gives the right a fresh ID and closes the window with true; cancel drops the right and
 * closes it with false.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Sydefen.Definitions.Rights;
using Sydefen.UI.UserManagementControl.Model;
using Sydefen.UI.UserManagementControl.Model.TransferObjects;
using Sydefen.UI.UserManagementControl.Resources;

#endregion

namespace Sydefen.UI.UserManagementControl.ViewModel
{
    public class CreateRightDialogViewModel : BaseDialogViewModel, IDataErrorInfo
    {
        #region Declarations

        /// <summary>
        /// Existing rights, refilled each time loading completes; ExistUserRightName compares the
        /// entered name against them.
        /// </summary>
        private readonly ObservableCollection<Right> _Rights = new ObservableCollection<Right>(); 

        #endregion

        #region Construction + Disposing



        public CreateRightDialogViewModel()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Forwards to EiSUserRight.Name. Before loading completes, get returns an empty string and
        /// set only raises the notification, so bindings re-query and validation runs again.
        /// </summary>
        public string Name
        {
            get 
            {
                if (EiSUserRight == null)
                    return string.Empty;
                else
                    return EiSUserRight.Name; 
            }
            set 
            {
                if (EiSUserRight != null)
                {
                    // Only a real change notifies and refreshes commands, so assigning the same
                    // text twice does nothing the second time.
                    if (EiSUserRight.Name != value)
                    {
                        EiSUserRight.Name = value;
                        OnPropertyChanged("Name");
                        UpdateCommands();
                    }
                }
                else
                    OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Lower-cases both sides, so "Admin" matches an existing "admin"; an empty _Rights list
        /// always yields false.
        /// </summary>
        bool ExistUserRightName(string sName)
        {
            foreach (Right right in _Rights)
            {
                if (right.Name.ToLower() == sName.ToLower())
                    return true;
            }
            return false;
        }

        #endregion

        #region IDataErrorInfo

        /// <summary>
        /// Repeats the Name column message, so the object-level error is set exactly when Name is
        /// invalid.
        /// </summary>
        public string Error
        {
            get
            {
                return this["Name"];
            }
        }

        public string this[string columnName]
        {
            get
            {
                
                string sResult = string.Empty;
                if (columnName == "Name")
                {
                    // The empty check runs first, so an empty name reports Error_EmptyName and
                    // never reaches the duplicate lookup.
                    if (string.IsNullOrEmpty(Name) == true)
                        sResult = StringResources.Error_EmptyName;
                    else if (ExistUserRightName(Name) == true)
                        sResult = StringResources.UserRight_Already_Exists;
                }

                return sResult;
            }
        }
        #endregion
        #region Handle BackgroundWorker

        protected override void HandleWorkerDoWork(object sender, DoWorkEventArgs args)
        {
            base.HandleWorkerDoWork(sender, args);

            // Stops when the base handler has flagged cancellation.
            if (args.Cancel == true)
                return;

            CreateRightDialogLoadDataArgs loadArgs = args.Argument as CreateRightDialogLoadDataArgs;
            if (loadArgs == null)
                return;

            // Runs on the worker and only builds a plain list; the observable _Rights is filled
            // later, in HandleWorkerCompleted.
            List<Right> rightList = loadArgs.Rights.Select(right => Right.Import(right, null)).ToList();

            args.Result = new CreateRightDialogLoadDataResult(loadArgs.UserRight, rightList);
        }

        protected override void HandleWorkerCompleted(object sender,
                                                      RunWorkerCompletedEventArgs args)
        {
            var loadResult = args.Result as CreateRightDialogLoadDataResult;
            // On cancellation, error or a missing result, the current rights and EiSUserRight are
            // left as they were and only the base completion runs.
            if (args.Cancelled == true || args.Error != null || loadResult == null)
            {
                base.HandleWorkerCompleted(sender, args);
                return;
            }

            // Clearing first keeps a repeated load from doubling the list.
            _Rights.Clear();
            foreach (Right right in loadResult.UserRightList)
                _Rights.Add(right);

            EiSUserRight = loadResult.UserRight;

            base.HandleWorkerCompleted(sender, args);
        }

        #endregion

        #region Handle BusinessCommands

        /// <summary>
        /// Confirm is always enabled; the Name validation does not gate it.
        /// </summary>
        protected override bool HandleCanConfirm(object window)
        {
            return true;
        }

        protected override void HandleConfirm(object window)
        {
            // The ID is assigned before the window check, so it is set even when the argument is
            // not a Window.
            EiSUserRight.ID = Definitions.IDs.GuidID.Create();

            var dialog = window as Window;
            if (dialog == null)
                return;

            dialog.DialogResult = true;
            dialog.Close();
        }

        protected override void HandleCancel(object window)
        {
            var dialog = window as Window;
            if (dialog == null)
                return;

            // After cancel, EiSUserRight is null alongside a false DialogResult.
            EiSUserRight = null;

            dialog.DialogResult = false;
            dialog.Close();
        }

        #endregion

        /// <summary>
        /// Written only by load completion and by cancel.
        /// </summary>
        internal EiSUserRight EiSUserRight { get; private set; }
    }
}

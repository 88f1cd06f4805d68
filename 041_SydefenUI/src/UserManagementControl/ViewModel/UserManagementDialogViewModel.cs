using DevExpress.Xpf.Core.Commands;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Rights;
using Sydefen.UI.UserManagementControl.Contracts;
using Sydefen.UI.UserManagementControl.Model;
using Sydefen.UI.UserManagementControl.Model.TransferObjects;
using Sydefen.UI.UserManagementControl.Resources;
using Sydefen.UI.UserManagementControl.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Sydefen.UI.UserManagementControl.ViewModel
{
    /// <summary>
    /// View model for <see cref="UserManagementDialog"/>.
    /// </summary>
	public class UserManagementDialogViewModel : BaseViewModel, INamedObjectProvider
	{
		#region Command Properties
		/// <summary>
		/// Command to add new <see cref="Right"/>s.
		/// </summary>
		public DelegateCommand<object> AddRightCommand { get; private set; }
		/// <summary>
		/// Command to add new <see cref="Group"/>s.
		/// </summary>
		public DelegateCommand<object> AddGroupCommand { get; private set; }
		/// <summary>
		/// Command to add new <see cref="User"/>s.
		/// </summary>
		public DelegateCommand<object> AddUserCommand { get; private set; }
		/// <summary>
		/// Command to edit existing <see cref="User"/>.
		/// </summary>
		public DelegateCommand<object> EditUserCommand { get; private set; }
		/// <summary>
		/// Command to delete all items, that implements <see cref="IDeletAbleItem"/>.
		/// </summary>
		public DelegateCommand<IDeletAbleItem> DeleteItemCommand { get; private set; }
		#endregion

		#region Bindable Properties
		private readonly System.Collections.ObjectModel.ObservableCollection<Model.User> _Users = new System.Collections.ObjectModel.ObservableCollection<Model.User>();
		/// <summary>
		/// List with all users in the system.
		/// </summary>
		public System.Collections.ObjectModel.ObservableCollection<Model.User> Users
		{
			get { return _Users; }
		}
		/// <summary>
		/// Created on first access and cached, so every binding shares one view and one sort
		/// description; Refresh is called after bulk changes so the Name order is reapplied.
		/// </summary>
		private CollectionViewSource _sortedUserSource;
		/// <summary>
		/// List with all users in the system in a sorted order.
		/// </summary>
		public System.ComponentModel.ICollectionView SortedUsers
		{
			get
			{
				if (_sortedUserSource == null)
				{
					_sortedUserSource = new CollectionViewSource();
					_sortedUserSource.Source = this.Users;
					_sortedUserSource.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
				}
				return _sortedUserSource.View;
			}
		}
		private readonly System.Collections.ObjectModel.ObservableCollection<Model.Right> _Rights = new System.Collections.ObjectModel.ObservableCollection<Model.Right>();
		/// <summary>
		/// List with all <see cref="Right"/>s in the system.
		/// </summary>
		public System.Collections.ObjectModel.ObservableCollection<Model.Right> Rights
		{
			get { return _Rights; }
		}
		/// <summary>
		/// Lazily created like the user view; a new right added to Rights is only placed in Name
		/// order after SortedRights.Refresh.
		/// </summary>
		private CollectionViewSource _sortedRightsSource;
		/// <summary>
		/// List with all <see cref="Right"/>s in the system in a sorted order.
		/// </summary>
		public System.ComponentModel.ICollectionView SortedRights
		{
			get
			{
				if (_sortedRightsSource == null)
				{
					_sortedRightsSource = new System.Windows.Data.CollectionViewSource();
					_sortedRightsSource.Source = this.Rights;
					_sortedRightsSource.SortDescriptions.Add(new System.ComponentModel.SortDescription("Name", System.ComponentModel.ListSortDirection.Ascending));
				}
				return _sortedRightsSource.View;
			}
		}
		/// <summary>
		/// Groups has no sorted view; new groups appear in insertion order.
		/// </summary>
		private readonly System.Collections.ObjectModel.ObservableCollection<Model.Group> _Groups = new System.Collections.ObjectModel.ObservableCollection<Model.Group>();
		/// <summary>
		/// List with all <see cref="Group"/>s in the system.
		/// </summary>
		public System.Collections.ObjectModel.ObservableCollection<Model.Group> Groups
		{
			get { return _Groups; }
		}
		#endregion

		#region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="mainDialog">The <see cref="Window"/> in which this is shown.</param>
        public UserManagementDialogViewModel(Window mainDialog)
		{
			this.MainDialog = mainDialog;
			DeleteItemCommand = new DelegateCommand<IDeletAbleItem>(HandleDeleteItem, HandleCanDeleteItem);
			EditUserCommand = new DelegateCommand<object>(HandleEditUser, HandleCanEditUser);
			AddUserCommand = new DelegateCommand<object>(HandleAddUser, HandleCanAddUser);
			AddGroupCommand = new DelegateCommand<object>(HandleAddGroup, HandleCanAddGroup);
			AddRightCommand = new DelegateCommand<object>(HandleAddRight, HandleCanAddRight);
		}
		#endregion

		#region Private Properties
	    /// <summary>
		/// The window this view model is used in.
		/// </summary>
		private System.Windows.Window MainDialog { get; set; }
		#endregion
		
		#region INamedObjectProvider Interface
		/// <summary>
		/// Implements <see cref="INamedObjectProvider.GetUserByGuidID"/>.
		/// </summary>
		public INamedItem GetUserByGuidID(GuidID id)
		{
			// Returns null when no user has this id; GuidID equality decides the match.
			return Users.FirstOrDefault(user => user.Id.Equals(id));
		}
		/// <summary>
		/// Implements <see cref="INamedObjectProvider.GetRightByGuidID"/>.
		/// </summary>
		public INamedItem GetRightByGuidID(GuidID id)
		{
			return Rights.FirstOrDefault(right => right.Id.Equals(id));
		}
		/// <summary>
		/// Implements <see cref="INamedObjectProvider.GetRightByPPCID"/>.
		/// </summary>
		public INamedItem GetRightByPPCID(PPCID id)
		{
			// Matches on the right's PageId rather than its Id, so only rights bound to a page are
			// found this way.
			return Rights.FirstOrDefault(right => right.PageId.Equals(id));
		}
		#endregion

		#region Export
		/// <summary>
		/// Builds a fresh transfer list from the current groups each call; the create and edit
		/// dialogs receive these snapshots, not the live model.
		/// </summary>
		internal EiSUserGroupList ExportGroups()
		{
			EiSUserGroupList groups = new EiSUserGroupList();
			groups.AddRange(this.Groups.Select<Group, EiSUserGroup>(Group.Export));
			return groups;
		}
		internal EiSUserList ExportUsers()
		{
			EiSUserList users = new EiSUserList();
			users.AddRange(this.Users.Select<User, EiSUser>(User.Export));
			return users;
		}
		internal EiSUserRightList ExportRights()
		{
			EiSUserRightList rights = new EiSUserRightList();
			rights.AddRange(this.Rights.Select<Right, EiSUserRight>(Right.Export));
			return rights;
		}
		#endregion

        /// <summary>
        /// Runs on the background worker thread, so it fills a separate result object and leaves
        /// the bound collections untouched.
        /// </summary>
        protected override void HandleWorkerDoWork(object sender, DoWorkEventArgs args)
        {
            base.HandleWorkerDoWork(sender, args);
            // The base handler may set Cancel; nothing is imported then.
            if (args.Cancel)
            {
                return;
            }
            // Without the expected argument type the worker ends with no result, and the completed
            // handler then leaves the lists unchanged.
            UserManagmentDialogLoadDataArgs dataArgs = args.Argument as UserManagmentDialogLoadDataArgs;
            if (dataArgs == null)
            {
                return;
            }
            UserManagmentDialogLoadDataResult result = new UserManagmentDialogLoadDataResult();
            // Order matters: users are imported against the rights just built, and groups against
            // both users and rights, so rights must come first and groups last.
            foreach (EiSUserRight right in dataArgs.UserRights)
            {
                result.Rights.Add(Right.Import(right, this));
            }
            foreach (EiSUser user in dataArgs.Users)
            {
                result.Users.Add(User.Import(user,this, result.Rights));
            }
            foreach (EiSUserGroup group in dataArgs.UserGroups)
            {
                result.Groups.Add(Group.Import(group, this, result.Users, result.Rights));
            }
            args.Result = result;
        }
        /// <summary>
        /// Runs after the worker finishes; on cancel, error or missing result the existing lists
        /// are kept and only the base handling runs.
        /// </summary>
        protected override void HandleWorkerCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            UserManagmentDialogLoadDataResult result = args.Result as UserManagmentDialogLoadDataResult;
            if (args.Cancelled || args.Error != null || result == null)
            {
                base.HandleWorkerCompleted(sender, args);
                return;
            }
            // Lists are cleared and refilled rather than replaced, because the collection
            // instances are read-only fields bound by the view and the sorted views.
            Users.Clear();
            foreach (User user in result.Users)
            {
                Users.Add(user);
            }
            // Sorted views are refreshed once after refilling so the Name order is applied to the
            // new contents.
            SortedUsers.Refresh();
            Rights.Clear();
            foreach (Right right in result.Rights)
            {
                Rights.Add(right);
            }
            SortedRights.Refresh();
            Groups.Clear();
            foreach (Group group in result.Groups)
            {
                Groups.Add(group);
            }
            // The base handler runs last, after the lists are filled.
            base.HandleWorkerCompleted(sender, args);
        }
        #region Command Handling
        /// <summary>
        /// Determines, if user right can be added.
        /// </summary>
        /// <param name="item">The item the command was invoked for.</param>
        /// <returns><c>true</c> if a rights can be added, <c>false</c> otherwise.</returns>
        private bool HandleCanAddRight(object item)
        {
            if (IsBusy)
            {
                return false;
            }
            // Null is accepted so the command also works when bound without a parameter.
            return item == null || item is Right;
        }
        /// <summary>
        /// Re-evaluates every command's CanExecute; the null checks cover calls made before the
        /// constructor has created the commands.
        /// </summary>
        protected override void UpadeCommands()
        {
            if (AddGroupCommand != null)
            {
                AddGroupCommand.RaiseCanExecuteChanged();
            }
            if (AddRightCommand != null)
            {
                AddRightCommand.RaiseCanExecuteChanged();
            }
            if (AddUserCommand != null)
            {
                AddUserCommand.RaiseCanExecuteChanged();
            }
            if (EditUserCommand != null)
            {
                EditUserCommand.RaiseCanExecuteChanged();
            }
            if (DeleteItemCommand != null)
            {
                DeleteItemCommand.RaiseCanExecuteChanged();
            }
            base.UpadeCommands();
        }

        /// <summary>
        /// Determines, if group can be added.
        /// </summary>
        /// <param name="item">The item the command was invoked for.</param>
        /// <returns><c>true</c> if a group can be added, <c>false</c> otherwise.</returns>
        private bool HandleCanAddGroup(object item)
        {
            if (IsBusy)
            {
                return false;
            }
            return item == null || item is Group;
        }
        /// <summary>
        /// Determines, if user can be added.
        /// </summary>
        /// <param name="item">The item the command was invoked for.</param>
        /// <returns><c>true</c> if a user can be added, <c>false</c> otherwise.</returns>
        private bool HandleCanAddUser(object item)
        {
            if (IsBusy)
            {
                return false;
            }
            return item == null || item is User;
        }
        /// <summary>
        /// Determines, if user can be edited.
        /// </summary>
        /// <param name="user">The user to be edited</param>
        /// <returns><c>true</c> if a user can be edited, <c>false</c> otherwise.</returns>
        private bool HandleCanEditUser(object user)
        {
            if (IsBusy)
            {
                return false;
            }
            // Unlike the add commands, null is rejected, because editing needs a concrete user.
            return (user is User);
        }

        /// <summary>
        /// Determines if an object can be deleted.
        /// </summary>
        /// <param name="item">The item that should be deleted.</param>
        /// <returns><c>true</c> if item should be deleted, <c>false</c> otherwise.</returns>
        private bool HandleCanDeleteItem(IDeletAbleItem item)
        {
            if (IsBusy)
            {
                return false;
            }
            // Null items, such as an empty selection, can never be deleted.
            if(item == null)
            {
                return false;
            }
            return item.CanDelete;
        }
        /// <summary>
        /// Is called, when a right should be added. Shows dialog to create a right.
        /// </summary>
        /// <param name="item">The object that was passed in the XAML with the <see cref="AddRightCommand"/></param>
        private void HandleAddRight(object item)
        {
            EiSUserRight right = new EiSUserRight();
            // The dialog gets the current rights so it can check the new name against existing
            // ones.
            Views.CreateRightDialog dialog = new Views.CreateRightDialog(right, ExportRights());
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dialog.Owner = MainDialog;
            bool? result = dialog.ShowDialog();
            // A null result (dialog closed without a choice) is treated like Cancel.
            if (result == null || !result.Value)
            {
                return;
            }
            Model.Right newRight = Model.Right.Import(dialog.GetResult(), this);
            this.Rights.Add(newRight);
            this.SortedRights.Refresh();

        }

        /// <summary>
        /// Is called, when a group should be added. Shows dialog to create a group.
        /// </summary>
        /// <param name="item">The object that was passed in the XAML with the <see cref="AddGroupCommand"/></param>
        private void HandleAddGroup(object item)
        {
            EiSUserGroup group = new EiSUserGroup();
            Views.CreateGroupDialog dialog = new Views.CreateGroupDialog(group, ExportGroups());
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dialog.Owner = MainDialog;
            bool? result = dialog.ShowDialog();
            if (result == null || !result.Value)
            {
                return;
            }
            // Users and rights are passed so the imported group can resolve its members against
            // the live model.
            Model.Group newGroup = Model.Group.Import(dialog.GetResult(), this, this.Users, this.Rights);
            this.Groups.Add(newGroup);
        }
        /// <summary>
        /// Is called, when a user should be added. Shows dialog to create a user.
        /// </summary>
        /// <param name="item">The object that was passed in the XAML with the <see cref="AddUserCommand"/></param>
        private void HandleAddUser(object item)
        {
            EiSUser user = new EiSUser();
            Views.CreateUserDialog dialog = new Views.CreateUserDialog(user, this.ExportGroups(), this.ExportUsers());
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dialog.Owner = MainDialog;
            bool? result = dialog.ShowDialog();
            if (result == null || !result.Value)
            {
                return;
            }
            CreateUserDialogResult dialogResult = dialog.GetResult();
            Model.User newUser = Model.User.Import(dialogResult.User, this, this.Rights);
            // The user is added only if the chosen group exists in Groups; otherwise the dialog
            // result is dropped and no user is created.
            Model.Group newGroup = Groups.FirstOrDefault(group => group.Id == dialogResult.UserGroup.ID);
            if (newGroup == null)
            {
                return;
            }
            this.Users.Add(newUser);
            // The user is added to Users before being linked into the group, and the sorted view
            // is refreshed last.
            newGroup.AddUser(newUser);
            this.SortedUsers.Refresh();
        }
        /// <summary>
        /// Is called, when a user should be edited. Shows dialog to edit a user.
        /// </summary>
        /// <param name="user">The object that was passed in the XAML with the <see cref="EditUserCommand"/></param>
        private void HandleEditUser(object user)
        {
            Model.User modelUser = user as Model.User;
            // The dialog edits an exported clone, so cancelling leaves the model user unchanged.
            EiSUser clonedUser = Model.User.Export(modelUser).Clone() as EiSUser;
            Views.EditUserDialog dialog = new Views.EditUserDialog(clonedUser, this.ExportGroups(), this.ExportUsers());
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dialog.Owner = MainDialog;
            bool? result = dialog.ShowDialog();
            if (result == null || !result.Value)
            {
                return;
            }
            EditUserDialogResult dialogResult = dialog.GetResult();
            Model.User newUser = Model.User.Import(dialogResult.User, this, this.Rights);
            // Changes are merged into the existing model instance rather than replacing it, so
            // existing references to that user stay valid.
            Model.User.Merge(modelUser, newUser);
            SortedUsers.Refresh();
        }

        /// <summary>
        /// Opens dialog to ask if given item should be deleted.
        /// </summary>
        /// <param name="item">The object that should be passed, which can be deleted.</param>
        private void HandleDeleteItem(IDeletAbleItem item)
        {
            string itemCategory = string.Empty;
            INamedItem namedItem;
            // A link stands for an entry inside another list; its Source is used to pick the
            // category text.
            if (item is Link<Right>)
            {
                namedItem = (item as Link<Right>).Source as INamedItem;
            }
            else if (item is Link<Model.User>)
            {
                namedItem = (item as Link<Model.User>).Source as INamedItem;
            }
            else if (item is Link<Group>)
            {
                namedItem = (item as Link<Group>).Source as INamedItem;
            }
            else
            {
                namedItem = item as INamedItem;
            }
            if (namedItem is Right)
            {
                itemCategory = StringResources.Category_Right;
            }
            else if (namedItem is Group)
            {
                itemCategory = StringResources.Category_Group;
            }
            else if (namedItem is Model.User)
            {
                itemCategory = StringResources.Category_User;
            }
            // The name shown comes from the item itself cast to INamedItem, not from the resolved
            // namedItem, so item must implement INamedItem or this cast throws.
            string questionText = string.Format(StringResources.DeleteItemDialog_Text, itemCategory, ((INamedItem)item).Name);
            string caption = string.Format(StringResources.DeleteItemDialog_Caption, itemCategory);
            MessageBoxResult result = Utils.MsgBoxesWpf.YesNoCancelQuestion(MainDialog,questionText);
            // Only an explicit Yes deletes; No and Cancel both leave the item in place.
            if (result == MessageBoxResult.Yes)
            {
                item.Delete();
            }
        }
        #endregion
    }
}

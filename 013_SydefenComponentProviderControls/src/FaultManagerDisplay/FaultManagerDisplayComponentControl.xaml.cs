/*
 * Code-behind for a fault manager display control that turns grid events and user actions into
 * calls on the FaultManagerDisplayViewModel found in DataContext. The confirm, park, user-log and
 * detail handlers check a right on the view model, open a modal popup through ShowPopupdialog, and
 * on an accepted result either write to the model or pass a tuple or message to a view model
 * command guarded by CanExecute. The editor handlers share EditeValueCache: a value captured when
 * an editor opens is compared when it closes to set IsMessageDefinitionChanged, and Escape cancels
 * an IEditableObject edit. Toolbar handlers drive printing and master-detail expansion of the
 * print history grid, and PrepareSwitchPage cancels an open SelectedUserEdit window before a page
 * change.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Info;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentProvider.ControlsVisible.WPF.FaultManagerDisplay.PopUpWindow;
using Sydefen.ComponentProvider.ViewModelVisible.FaultManagerDisplay;
using Sydefen.Component.Definitions;
using Sydefen.ComponentModel;
using DevExpress.Mvvm;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Bars;
using Sydefen.Utils.WpfUtils;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.FaultManagerDisplay
{
    /// <summary>
    /// Interaktionslogik für FaultManagerDisplayComponentControl.xaml
    /// </summary>
    public partial class FaultManagerDisplayComponentControl : SydefenControl
    {
        #region private Members

        /// <summary>
        /// Edit value captured in HandleShownEditor and read in HandleHideEditor to detect a change
        /// for values that do not implement IChangeAware; it relies on show and hide events
        /// arriving in pairs for the same editor.
        /// </summary>
        private object EditeValueCache;
        /// <summary>
        /// Last SelectedUserEdit window opened by a double-click; the reference is kept after the
        /// dialog closes, and PrepareSwitchPage is the only place that resets it.
        /// </summary>
        private SelectedUserEdit wnd;
        #endregion // private Members
        #region Public Commands
       
        /// <summary>
        /// Command properties are exposed for XAML binding; which ones exist depends on the
        /// constructor used.
        /// </summary>
        public DelegateCommand<DevExpress.Xpf.Grid.RowData>          EditUserLogCommand { get; private set; }
        public DelegateCommand<DevExpress.Xpf.Grid.SelectedRowsCollection> EditMessageDetailCommand { get; private set; }
        public DelegateCommand<DevExpress.Xpf.Grid.GridControl>      PrintCommand { get; private set; }
        public DelegateCommand<FaultManagerMessageModel>             MailCommand { get; private set; }
        public DelegateCommand<FaultManagerMessageModel>             ConfirmCommand { get; private set; }
        public DelegateCommand<FaultManagerMessageModel>             ParkCommand { get; private set; }
        #endregion Public Commands
        #region Construct + Destruct
        /// <summary>
        /// Designer-style constructor: only EditUserLogCommand is created here, not the confirm and
        /// park commands.
        /// </summary>
        public FaultManagerDisplayComponentControl()
            : base()
        {
            InitializeComponent();
            EditUserLogCommand = new DelegateCommand<DevExpress.Xpf.Grid.RowData>(HandleEditUserLogCommand);
        }
        /// <summary>
        /// The base is disposed first, then command references are dropped and the tab control,
        /// template and resources are detached.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            EditUserLogCommand = null;
            EditMessageDetailCommand = null;
            PrintCommand = null;
            MailCommand = null;
            ConfirmCommand = null;
            ParkCommand = null;
            FaultManagerDisplayTabControl.SelectedItem = null;
            // Each TabItem's Content is set to null before Items is cleared, so the removed items
            // no longer hold their pages.
            foreach (TabItem item in FaultManagerDisplayTabControl.Items)
            {
                item.Content = null;
            }
            FaultManagerDisplayTabControl.Items.Clear();
            // SydefenComponentControlTemplate is an element named in the XAML; it is disposed and
            // then the field is nulled.
            SydefenComponentControlTemplate.Dispose();
            SydefenComponentControlTemplate = null;
            this.Content = null;
            this.Resources = null;
        }
        /// <summary>
        /// Runtime constructor: the view model goes to the base class, and the user-log, confirm
        /// and park commands are created.
        /// </summary>
        public FaultManagerDisplayComponentControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            InitializeComponent();
            EditUserLogCommand = new DelegateCommand<DevExpress.Xpf.Grid.RowData>(HandleEditUserLogCommand);
            ConfirmCommand = new DelegateCommand<FaultManagerMessageModel>(HandleConfirmCommand);
            ParkCommand = new DelegateCommand<FaultManagerMessageModel>(HandleParkCommand);
        }
        #endregion Construct + Destruct

        #region Handle DevExpress Events
        /// <summary>
        /// The edit value is cached before the IEditableObject check, so plain values such as
        /// strings or numbers can still be compared later; an IEditableObject also gets BeginEdit
        /// so Escape can roll it back via CancelEdit.
        /// </summary>
        private void HandleShownEditor(object sender, EditorEventArgs e)
        {
            try
            {
                DevExpress.Xpf.Editors.IBaseEdit editor = e.Editor;
                if (editor == null)
                {
                    return;
                }
                EditeValueCache = editor.EditValue;
                IEditableObject editableObject = editor.EditValue as IEditableObject;
                if (editableObject == null)
                {
                    return;
                }
                editableObject.BeginEdit();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("FaultManagerDisplayComponentControl: Show Editor " + e);
            }
        }
        /// <summary>
        /// Without a FaultManagerDisplayViewModel in DataContext nothing is flagged, because the
        /// flag lives on the view model.
        /// </summary>
        private void HandleHideEditor(object sender, EditorEventArgs e)
        {
            try
            {
                FaultManagerDisplayViewModel vm = this.DataContext as FaultManagerDisplayViewModel;
                DevExpress.Xpf.Editors.IBaseEdit editor = e.Editor;
                if (editor == null || vm == null)
                {
                    return;
                }
                // Example: the editor opened with 5 and closes with 6, so Equals fails and the
                // flag is set; closing with 5 leaves it unchanged.
                IChangeAware changeAware = editor.EditValue as IChangeAware;
                if (changeAware == null)
                {
                    // For values without IChangeAware, a change is detected only by Equals against
                    // the value cached when the editor was shown. A null edit value marks the
                    // definition as changed when the cached value was not null.
                    if (!object.Equals(editor.EditValue, this.EditeValueCache))
                    {
                        vm.IsMessageDefinitionChanged = true;
                    }
                    return;
                }
                // EndEdit is called whether or not CheckIsChanged reported a change, closing the
                // edit started in HandleShownEditor.
                if (changeAware.CheckIsChanged())
                {
                    vm.IsMessageDefinitionChanged = true;
                }
                changeAware.EndEdit();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("FaultManagerDisplayComponentControl: Hide Editor " + e);
            }
        }
        /// <summary>
        /// Only Escape matters, and only while the TableView's active editor is open and has
        /// keyboard focus; e.Handled is not set, so the grid still processes the key itself.
        /// </summary>
        private void HandleKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Escape)
            {
                return;
            }
            var gridControl = sender as TableView;
            if (gridControl == null)
            {
                return;
            }
            var editor = gridControl.ActiveEditor;
            if (editor == null || !editor.IsEditorActive || !editor.IsKeyboardFocused)
            {
                return;
            }
            var interface2 = editor.EditValue as IEditableObject;
            if (interface2 == null)
            {
                return;
            }
            // Rolls back the value to the state saved by BeginEdit in HandleShownEditor.
            interface2.CancelEdit();
        }
        #endregion Handle DevExpress Events
        #region Handle ViewModel Events
        /// <summary>
        /// Adds a user log entry to a message row: it needs a usable right and a message with a
        /// UserLogsEditor, finds the account name, opens UserLogPopupWindow, and sends the new text
        /// to AddUserLogEntryCommand.
        /// </summary>
        private void HandleEditUserLogCommand(DevExpress.Xpf.Grid.RowData row)
        {
            try
            {
                if (row.Row == null)
                {
                    return;
                }
                FaultManagerDisplayViewModel vm = this.DataContext as FaultManagerDisplayViewModel;
                if (null == vm)
                {
                    return;
                }
               
                if (!vm.HasUsableRight(vm.Rights))
                {
                    return;
                }
               
                FaultManagerMessageModel message = row.Row as FaultManagerMessageModel;
                if (message == null 
                    || message.UserLogsEditor == null
                    || vm == null)
                {
                    return;
                }
                // Starts as true so the logged-in-user path continues without a prompt; only the
                // other path can make it false or null.
                bool? dialogResult = true;
                string UserAccount = string.Empty;
                // With SendConfirmAsLoggedinUser the logged-in user's name is used; otherwise
                // ConfirmMessagePopupWindow asks for an account, and cancelling it stops the whole
                // command.
                if (message.SendConfirmAsLoggedinUser)
                {
                    UserAccount = vm.GetLoggedInUserInfo().Name;
                }
                else
                {
                    dialogResult = GetUserOfUserAccount(ref UserAccount, message, vm);
                }
                if (dialogResult.HasValue && dialogResult.Value)
                {
                    // The editor is tagged with the view model's ID before the popup opens.
                    message.UserLogsEditor.ViewModelId = vm.ID;
                    bool ShowHistoryEntrys = !String.IsNullOrEmpty(message.HistoryMessageName);
                    ShowHistoryEntrys = false;
                    if (!ShowHistoryEntrys)
                    {
                        UserLogPopupWindow wnd = new UserLogPopupWindow(message.UserLogsEditor);
                        bool? dialogResult1 = ShowPopupdialog(wnd);
                        if (dialogResult1.HasValue && dialogResult1.Value)
                        {
                            if (wnd.EditValue is UserLogEditorAdapter)
                            {
                                UserLogEditorAdapter newuserlogadapter = (UserLogEditorAdapter)wnd.EditValue;
                                // Tuple order is message, new log text, account name; the account
                                // can be empty if the confirm popup returned a non-string value.
                                Tuple<FaultManagerMessageModel, string, string> addUserToLog = new Tuple<FaultManagerMessageModel, string, string>(message, newuserlogadapter.NewLogEntryMessage, UserAccount);
                                if (vm.AddUserLogEntryCommand != null && vm.AddUserLogEntryCommand.CanExecute(addUserToLog))
                                {
                                    vm.AddUserLogEntryCommand.Execute(addUserToLog);
                                }
                            }
                        }
                    }
                    else
                    {
                        HistoryUserLogListPopup wnd = new HistoryUserLogListPopup(message.UserLogsEditor);
                        bool? dialogResult1 = ShowPopupdialog(wnd);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("FaultManagerDisplayComponentControl: Edit UserLog " + ex);
            }
        }
        /// <summary>
        /// Edits the detailed info text of a message definition; it needs a modify right and writes
        /// straight to the model instead of going through a view model command.
        /// </summary>
        private void HandleEditMessageDetailCommand(DevExpress.Xpf.Grid.SelectedRowsCollection rows)
        {
            try
            {
                if (rows == null)
                {
                    return;
                }
                // Only the first FaultManagerMessageDefinitionModel in the selection is edited;
                // example: three selected definitions, only the first in collection order opens in
                // the popup.
                FaultManagerMessageDefinitionModel message = (from r in rows.OfType<FaultManagerMessageDefinitionModel>() select r).FirstOrDefault();
                if (message == null)
                {
                    return;
                }
                FaultManagerDisplayViewModel vm = this.DataContext as FaultManagerDisplayViewModel;
                if (null == vm)
                {
                    return;
                }
                if (!vm.HasModifyableRight(vm.Rights))
                {
                    return;
                }
                DetailInfoEditPopupWindow wnd = new DetailInfoEditPopupWindow(message.MalfunctionDetailedInfo);
                bool? dialogResult = ShowPopupdialog(wnd);
                if (dialogResult.HasValue && dialogResult.Value)
                {
                    // IsMessageDefinitionChanged is not set here.
                    message.MalfunctionDetailedInfo = wnd.EditValue.ToString();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("FaultManagerDisplayComponentControl: Edit MessageDetail " + ex);
            }
        }
        /// <summary>
        /// Sends a message by e-mail under a usable right, showing a splash screen while
        /// EmailMessagesCommand runs.
        /// </summary>
        private void HandleMailCommand(FaultManagerMessageModel message)
        {
            try
            {
                if (message == null)
                {
                    return;
                }
                FaultManagerDisplayViewModel vm = this.DataContext as FaultManagerDisplayViewModel;
                if (vm.HasUsableRight(vm.Rights))
                {
                    if (vm == null)
                    {
                        return;
                    }
                    // The tuple carries FaultmanagerProtocolType._print together with the message.
                    Sydefen.Definitions.FaultManager.FaultmanagerProtocolType protocolType = Sydefen.Definitions.FaultManager.FaultmanagerProtocolType._print;
                    // The splash has no owner and is centred on the screen; it stays up until
                    // Close is called after the synchronous Execute returns.
                    DevExpress.Xpf.Core.DXSplashScreen.Show<EmailSendSplashScreen>
                    (
                        WindowStartupLocation.CenterScreen,
                        (DevExpress.Xpf.Core.SplashScreenOwner)null,
                        DevExpress.Xpf.Core.SplashScreenClosingMode.Default
                    );

                    Tuple<FaultManagerMessageModel, Sydefen.Definitions.FaultManager.FaultmanagerProtocolType> param = new Tuple<FaultManagerMessageModel, Sydefen.Definitions.FaultManager.FaultmanagerProtocolType>(message, protocolType);
                    // Unlike the other handlers, this command is executed without a CanExecute
                    // check.
                    vm.EmailMessagesCommand.Execute(param);
                    DevExpress.Xpf.Core.DXSplashScreen.Close();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("FaultManagerDisplayComponentControl: Edit MessageDetail " + ex);
            }
        }
        /// <summary>
        /// Confirms a message under the logged-in user's name or an account typed into a popup,
        /// then runs ConfirmedMessageCommand with a (message, name) tuple if CanExecute allows it.
        /// </summary>
        private void HandleConfirmCommand(FaultManagerMessageModel message)
        {
            try
            {
                if (message == null)
                {
                    return;
                }
                FaultManagerDisplayViewModel vm = this.DataContext as FaultManagerDisplayViewModel;
                if (vm == null)
                {
                    return;
                }
                if (message.SendConfirmAsLoggedinUser)
                {
                    UserInfo info = vm.GetLoggedInUserInfo();
                    Tuple<FaultManagerMessageModel, string> confirmmessage = new Tuple<FaultManagerMessageModel, string>(message, info.Name);
                    if (vm.ConfirmedMessageCommand != null && vm.ConfirmedMessageCommand.CanExecute(confirmmessage))
                    {
                        vm.ConfirmedMessageCommand.Execute(confirmmessage);
                    }
                }
                else
                {
                    string UserAccount = string.Empty;
                    // A cancelled or closed popup confirms nothing; an accepted popup with a
                    // non-string EditValue confirms with an empty account name.
                    bool? dialogResult = GetUserOfUserAccount(ref UserAccount, message, vm);
                    if (dialogResult.HasValue && dialogResult.Value)
                    {
                        Tuple<FaultManagerMessageModel, string> confirmmessage = new Tuple<FaultManagerMessageModel, string>(message, UserAccount);
                        if (vm.ConfirmedMessageCommand != null && vm.ConfirmedMessageCommand.CanExecute(confirmmessage))
                        {
                            vm.ConfirmedMessageCommand.Execute(confirmmessage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("FaultManagerDisplayComponentControl: ConfirmMessage " + ex);
            }
        }
        /// <summary>
        /// liest den angemeldeten User aus
        /// </summary>
        private bool? GetUserOfUserAccount(ref string User, FaultManagerMessageModel message, FaultManagerDisplayViewModel faultManagerViewModel)
        {
            // The popup starts with an empty account; User is overwritten only when the dialog is
            // accepted and returns a string, and the raw dialog result is passed back so callers
            // can tell cancel (false) from no view model (null).
            string Useraccount = string.Empty;
            // Because it is a ConfirmMessagePopupWindow, ShowPopupdialog gives it the whole view
            // model as DataContext.
            ConfirmMessagePopupWindow wnd = new ConfirmMessagePopupWindow(Useraccount);
            bool? dialogResult = ShowPopupdialog(wnd);

            if (dialogResult.HasValue && dialogResult.Value)
            {
                if (wnd.EditValue is string)
                {
                    User = (string)wnd.EditValue;
                }
            }
            return dialogResult;
        }
        /// <summary>
        /// Parks a message for a time chosen in ParkMessagePopupWindow; messages in the
        /// MMS_CANCELED state are skipped before any rights check.
        /// </summary>
        private void HandleParkCommand(FaultManagerMessageModel message)
        {
            try
            {
                if (message.MessageState == Sydefen.Definitions.FaultManager.MalfunctionMessageState.MMS_CANCELED)
                {
                    return;
                }
                FaultManagerDisplayViewModel vm = this.DataContext as FaultManagerDisplayViewModel;
                if (vm.HasUsableRight(vm.Rights))
                {
                    if (message == null || vm == null)
                    {
                        return;
                    }
                    ParkTimeEditorAdapter parkeditor = message.ParkTimeEditor;
                    // The second argument is true when the message is not confirmed as the
                    // logged-in user.
                    ParkMessagePopupWindow wnd = new ParkMessagePopupWindow(parkeditor,!message.SendConfirmAsLoggedinUser);
                    bool? dialogResult = ShowPopupdialog(wnd);
                    if (dialogResult.HasValue && dialogResult.Value)
                    {
                        if (wnd.EditValue is ParkTimeEditorAdapter)
                        {
                            // The returned adapter replaces the message's ParkTimeEditor before
                            // ParkedMessageCommand runs, so the command sees the new park time on
                            // the message.
                            message.ParkTimeEditor = (ParkTimeEditorAdapter)wnd.EditValue;
                            if (vm.ParkedMessageCommand != null && vm.ParkedMessageCommand.CanExecute(message))
                            {
                                vm.ParkedMessageCommand.Execute(message);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("FaultManagerDisplayComponentControl: ParkMessage " + ex);
            }
        }
        private void HandlePrintCommand(GridControl grid)
        {
            try
            {
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("FaultManagerDisplayComponentControl: Print " + ex);
            }
        }
        #endregion Handle ViewModel Events
        #region private
        /// <summary>
        /// Shared modal display for the editor popups; it returns null when there is no view model,
        /// which callers treat like a cancel because they test HasValue and Value.
        /// </summary>
        private bool? ShowPopupdialog(BaseEditorWindow popup)
        {
            FaultManagerDisplayViewModel vm = this.DataContext as FaultManagerDisplayViewModel;
            if (vm == null)
            {
                return null;
            }
            // The confirm popup gets the whole view model as DataContext; every other popup gets
            // only its TextFormat.
            if (popup is ConfirmMessagePopupWindow)
            {
                popup.DataContext = vm;
            }
            else
            {
                popup.TextFormat = vm.TextFormat;
            }
            popup.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // With the application's main window as Owner, the dialog stays above it; without one
            // the dialog is shown unowned.
            if (System.Windows.Application.Current != null && System.Windows.Application.Current.MainWindow != null)
            {
                popup.Owner = System.Windows.Application.Current.MainWindow;
            }
           
            return popup.ShowDialog();
        }
        #endregion private


        private void GridColumn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        /// <summary>
        /// Reloads the history through RelayCommandRefreshHistory with a null parameter and no
        /// CanExecute check.
        /// </summary>
        private void BtnRefresh_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                FaultManagerDisplayViewModel vm = this.DataContext as FaultManagerDisplayViewModel;
                if (vm == null)
                {
                    return;
                }
                vm.RelayCommandRefreshHistory.Execute(null);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// All groups and all master-detail rows are included before the DevExpress preview opens,
        /// with this control as the preview owner.
        /// </summary>
        private void ShowPrintPreview(object sender, ItemClickEventArgs e)
        {
            try
            {
                TableViewPrintHistory.PrintAllGroups = true;
                TableViewPrintHistory.PrintAllDetails = DevExpress.Utils.DefaultBoolean.True;
                TableViewPrintHistory.ShowPrintPreview(this);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Same include-all settings as the preview, then printing through the view's Print method.
        /// </summary>
        private void Print_OnItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                TableViewPrintHistory.PrintAllGroups = true;
                TableViewPrintHistory.PrintAllDetails = DevExpress.Utils.DefaultBoolean.True;
                TableViewPrintHistory.Print();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// PrintAllGroups and PrintAllDetails are not set here, so whatever values were last set on
        /// the view apply.
        /// </summary>
        private void PrintDirect_OnItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                TableViewPrintHistory.PrintDirect();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Marking the preview event handled stops mouse presses from reaching the settings grid,
        /// which makes it read-only for the mouse when the user lacks a modify right; without a
        /// view model the event is left as it is.
        /// </summary>
        private void SettingsMainGrid_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            FaultManagerDisplayViewModel vm = this.DataContext as FaultManagerDisplayViewModel;
            if (vm == null)
            {
                return;
            }
            if (vm.HasModifyableRight(vm.Rights))
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Only in a client application, a double-click on a cell value of the colSelectedUser
        /// column opens SelectedUserEdit for the view model's SelectedItem, and acceptance marks
        /// the definitions as changed.
        /// </summary>
        private void MessageDefinitionListView_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (!(AppFunctions.IsClient()))
                {
                    return;
                }
                // A sender that is not a TableView makes this cast throw, and the exception is
                // traced.
                TableView view = (TableView)sender;
                var hitInfo = view.CalcHitInfo(e.OriginalSource as DependencyObject);
                if (hitInfo.HitTest == TableViewHitTest.CellValue && hitInfo.Column.Name.Equals("colSelectedUser"))
                {

                    // Stored in the field so PrepareSwitchPage can cancel it while it is still
                    // open.
                    wnd = new SelectedUserEdit((this.DataContext as FaultManagerDisplayViewModel).SelectedItem);
                    wnd.Owner = VisualTreeHelpers.GetParentWindow(this);
                    bool? dialogResult = wnd.ShowDialog();
                    if (dialogResult.HasValue && dialogResult.Value)
                    {
                        FaultManagerDisplayViewModel vm = this.DataContext as FaultManagerDisplayViewModel;
                        if (null != vm)
                        {
                            vm.IsMessageDefinitionChanged = true;
                        }
                    }
                        
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Before a page switch, a stored SelectedUserEdit window is cancelled through its
        /// CancelButtoClick and the reference is dropped.
        /// </summary>
        public override void PrepareSwitchPage(Sydefen.Definitions.IDs.PPCID PageID)
        {
            try
            {
                if (wnd != null)
                {
                    wnd.CancelButtoClick();
                    wnd = null;
                }
            }
            catch (Exception Ex)
            {
                Sydefen.Definitions.SimpleTrace.DebugError(Ex.ToString());
            }
        }

        /// <summary>
        /// Walks visible indexes 0 to VisibleRowCount-1, mapping each to a row handle before
        /// collapsing its detail; VisibleRowCount is read again on every pass.
        /// </summary>
        private void biCollapseAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                for (var rowIndex = 0; rowIndex < grdControlPrintHistory.VisibleRowCount; rowIndex++)
                {
                    var rowHandle = grdControlPrintHistory.GetRowHandleByVisibleIndex(rowIndex);

                    grdControlPrintHistory.CollapseMasterRow(rowHandle);
                }
            }
            catch (Exception Ex)
            {
                Sydefen.Definitions.SimpleTrace.DebugError(Ex.ToString());
            }
        }

        /// <summary>
        /// Same walk as the collapse handler, but expanding the detail of each master row.
        /// </summary>
        private void biExpandAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                for (var rowIndex = 0; rowIndex < grdControlPrintHistory.VisibleRowCount; rowIndex++)
                {
                    var rowHandle = grdControlPrintHistory.GetRowHandleByVisibleIndex(rowIndex);

                    grdControlPrintHistory.ExpandMasterRow(rowHandle);
                }
            }
            catch (Exception Ex)
            {
                Sydefen.Definitions.SimpleTrace.DebugError(Ex.ToString());
            }
        }

        /// <summary>
        /// Flips AllowMasterDetail on the print history view, switching its master-detail display
        /// on or off.
        /// </summary>
        private void biToggleDetailButtonShow_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                TableViewPrintHistory.AllowMasterDetail = !TableViewPrintHistory.AllowMasterDetail;
            }
            catch (Exception Ex)
            {
                Sydefen.Definitions.SimpleTrace.DebugError(Ex.ToString());
            }
        }
    }
}

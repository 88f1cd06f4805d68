/*
 * ChannelViewModel wraps one ConsumptionValueStorageChannel, exposes its settings as
 * change-notifying properties and matches the channel's per-user selection entries to a supplied
 * user list. The dialog's code-behind works through its DataContext, a
 * ConsumptionValueEditorViewModel. It clears the selection on empty tree-list clicks and validates
 * display names, which toggles the OK button and IsRuntimeMode. It lets the data import and export
 * commands run only for Counter channels, and only after confirmation prompts.
 * EditorTemplateSelector shows an empty cell template for node rows and for budget columns of
 * ValueFile channels.
 */
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using Sydefen.Components.Resources;
using Sydefen.Definitions;
using Sydefen.Definitions.ConsumptionValueStorage;
using Sydefen.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows;
using DevExpress.Xpf.Core;
using System.ComponentModel;

namespace Sydefen.Editor.WpfControls.ConsumptionValueChannelEditor
{
    /// <summary>
    /// Holds no copies of channel data: every property reads from and writes to _Channel, so edits
    /// land in the stored channel at once.
    /// </summary>
    internal class ChannelViewModel : NodeBaseViewModel
    {
        private ConsumptionValueStorageChannel _Channel;

        /// <summary>
        /// With bCreate false, the channel keeps all its entries plus new unselected ones, but only
        /// entries named in UserList reach SelectedUsers. Example: channel has A and B, list has B
        /// and C, so the channel ends with A, B, C and SelectedUsers holds B and C. With bCreate
        /// true the list is rebuilt by SetSelectedUsersList.
        /// </summary>
        public ChannelViewModel(ConsumptionValueStorageChannel channel, IEnumerable<string> UserList, bool bCreate = false)
        {
            _Channel = channel;
            if (bCreate == false)
            {
                foreach (string User in UserList)
                {
                    // True when no existing entry carries this name, meaning the user is missing
                    // from the channel.
                    bool found = channel.SelectedUsers.All(x => x.UserName != User);
                    if (found)  _Channel.SelectedUsers.Add(new SelectedUser() { Selected = false, UserName = User });
                }
                foreach (SelectedUser user in  _Channel.SelectedUsers)
                {
                    if (UserList.Any(x => x == user.UserName)) {SelectedUsers.Add(user); }
                }
            }
            else SetSelectedUsersList(UserList);
            // Every channel entry, including any not shown in SelectedUsers, is pointed at the
            // same SelectedUsers collection.
            foreach (SelectedUser su in _Channel.SelectedUsers) su.List = SelectedUsers;
        }
        /// <summary>
        /// Adds each missing name as a selected entry, drops entries whose name is not in Userlist,
        /// then hands the collection to the channel.
        /// </summary>
        private void SetSelectedUsersList(IEnumerable<string> Userlist)
        {
            try
            {
                foreach (string su in Userlist)
                {
                    bool found = SelectedUsers.All(x => x.UserName != su);
                    if (found) SelectedUsers.Add(new SelectedUser() { Selected = true, UserName = su });
                }
                // Scans by index and removes the entry at i when no name in Userlist matches it.
                for (int i = 0; i < SelectedUsers.Count; i++)
                {
                    bool b = false;
                    foreach (string item in Userlist)
                    {
                        if (item == SelectedUsers[i].UserName)
                        {
                            b = true;
                            break;
                        }
                    }
                    if (!b) SelectedUsers.RemoveAt(i);
                }
                // After this assignment the channel and the view model share one collection, so
                // later changes to SelectedUsers are seen by the channel.
                _Channel.SelectedUsers = SelectedUsers;
            }
            catch (Exception eValue)
            {
                // Errors are only logged. If one occurs before the assignment above, the channel
                // keeps its previous list.
                SimpleTrace.Error(eValue.ToString());
            }
        }

        /// <summary>
        /// Overwrites the wrapped channel's values, then raises a change with an empty property
        /// name. Under the INotifyPropertyChanged convention that refreshes every bound property.
        /// </summary>
        public void CopyFrom(ConsumptionValueStorageChannel channel)
        {
            _Channel.CopyFrom(channel);
            RaisePropertyChanged("");
        }

        public ConsumptionValueStorageChannel Channel { get { return _Channel; } }

        /// <summary>
        /// This and each property below follow one pattern: write to the channel first, then notify
        /// by name, so the binding reads back the stored value.
        /// </summary>
        public string Name
        {
            set
            {
                _Channel.Name = value;
                RaisePropertyChanged(() => Name);
            }
            get { return _Channel.Name; }
        }
        public ConsumptionValueType ValueType
        {
            set
            {
                _Channel.ValueType = value;
                RaisePropertyChanged(() => ValueType);
            }
            get { return _Channel.ValueType; }
        }
        public System.Windows.Media.Color Color
        {
            set
            {
                _Channel.Color = value;
                RaisePropertyChanged(() => Color);
            }
            get { return _Channel.Color; }
        }
        public double AmountFactor
        {
            set
            {
                _Channel.AmountFactor = value;
                RaisePropertyChanged(() => AmountFactor);
            }
            get { return _Channel.AmountFactor; }
        }
        public string AmountUnit
        {
            set
            {
                _Channel.AmountUnit = value;
                RaisePropertyChanged(() => AmountUnit);
            }
            get { return _Channel.AmountUnit; }
        }
        public double CostFactor
        {
            set
            {
                _Channel.CostFactor = value;
                RaisePropertyChanged(() => CostFactor);
            }
            get { return _Channel.CostFactor; }
        }
        public string CostUnit
        {
            set
            {
                _Channel.CostUnit = value;
                RaisePropertyChanged(() => CostUnit);
            }
            get { return _Channel.CostUnit; }
        }
        public double AmountBudgetValue
        {
            set
            {
                _Channel.AmountBudgetValue = value;
                RaisePropertyChanged(() => AmountBudgetValue);
            }
            get { return _Channel.AmountBudgetValue; }
        }
        public double AmountBudgetFactor
        {
            set
            {
                _Channel.AmountBudgetFactor = value;
                RaisePropertyChanged(() => AmountBudgetFactor);
            }
            get { return _Channel.AmountBudgetFactor; }
        }
        public string CostsBudgetUnit
        {
            set
            {
                _Channel.CostsBudgetUnit = value;
                RaisePropertyChanged(() => CostsBudgetUnit);
            }
            get { return _Channel.CostsBudgetUnit; }
        }
        public double CostsBudgetValue
        {
            set
            {
                _Channel.CostsBudgetValue = value;
                RaisePropertyChanged(() => CostsBudgetValue);
            }
            get { return _Channel.CostsBudgetValue; }
        }
        public double CostsBudgetFactor
        {
            set
            {
                _Channel.CostsBudgetFactor = value;
                RaisePropertyChanged(() => CostsBudgetFactor);
            }
            get { return _Channel.CostsBudgetFactor; }
        }
        public string Email
        {
            set
            {
                _Channel.Email = value;
                RaisePropertyChanged(() => Email);
            }
            get { return _Channel.Email; }
        }
    }

    public partial class ConsumptionValueEditor : DXDialog
    {
        public ConsumptionValueEditor()
        {
            InitializeComponent();
            ConsumptionValueEditorViewModel VM = DataContext as ConsumptionValueEditorViewModel;
        }
        /// <summary>
        /// Only a hit on the tree list's empty area clears SelectedItem; clicks on rows leave
        /// selection to the grid. A sender that is not a TreeListView fails and is logged.
        /// </summary>
        private void TreeListView_MouseDown(object sender, MouseButtonEventArgs eValue)
        {
            try
            {
                TreeListView tlv = sender as TreeListView;
                DevExpress.Xpf.Grid.TreeList.TreeListViewHitInfo hitInfo = tlv.CalcHitInfo(eValue.OriginalSource as DependencyObject);

                if (hitInfo.HitTest == DevExpress.Xpf.Grid.TreeList.TreeListViewHitTest.EmptyArea)
                {
                    ConsumptionValueEditorViewModel VM = DataContext as ConsumptionValueEditorViewModel;
                    VM.SelectedItem = null;
                }
            }
            catch (Exception eError)
            {
                SimpleTrace.Error(eError.ToString());
            }
        }
        /// <summary>
        /// The DisplayName check is asked of vm.SelectedItem, so the edited row is expected to be
        /// the selected one. A valid name enables OK and clears the error. IsRuntimeMode goes back
        /// to false only when not running as a client. An invalid name sets IsRuntimeMode, shows
        /// the error and disables OK until a valid name is entered.
        /// </summary>
        private void TreeListView_OnValidateCell(object sender, DevExpress.Xpf.Grid.TreeList.TreeListCellValidationEventArgs e)
        {
            try
            {
                var vm = DataContext as ConsumptionValueEditorViewModel;
                if (vm != null)
                {
                    if (e.Column.FieldName == "DisplayName")
                    {
                        bool bValid = vm.SelectedItem.IsDisplayNameValid(e.Value as string);
                        if (bValid)
                        {
                            if (!AppFunctions.IsClient()) vm.IsRuntimeMode = false;
                            OkButton.IsEnabled = true;
                            e.IsValid = true;
                            e.ErrorContent = string.Empty;
                        }
                        else
                        {
                            vm.IsRuntimeMode = true;
                            e.ErrorContent = "Channel Name must be unique!";
                            e.IsValid = false;
                            OkButton.IsEnabled = false;
                        }
                    }
                    // For the SelectedUsers column the cell value is only traced; e.IsValid is
                    // left untouched.
                    if (e.Column.FieldName == "SelectedUsers")
                    {
                        SimpleTrace.Error(e.CellValue.ToString());
                    }
                }
            }
            catch (Exception eError)
            {
                SimpleTrace.Error(eError.ToString());
            }
        }
        /// <summary>
        /// The selected item must be a ChannelViewModel of type Counter, or an error message is
        /// shown. Then a yes/no question and an OK/cancel warning must both be accepted before
        /// ChannelDataImportCommand runs with a null parameter.
        /// </summary>
        private void ItemChannelDataImport_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                string sMsg = ResourceCache.Instance.GetString("CONSUMPTIONVALUESTORAGEEDITOR", "CONSUMPTIONVALUESTORAGEEDITOR_ChannelDataImport_Msg");
                string sCaption = ResourceCache.Instance.GetString("CONSUMPTIONVALUESTORAGEEDITOR", "CONSUMPTIONVALUESTORAGEEDITOR_ChannelDataImport_Caption");
                string sErr = ResourceCache.Instance.GetString("CONSUMPTIONVALUESTORAGEEDITOR", "CONSUMPTIONVALUESTORAGEEDITOR_ChannelDataImport_ErrNoCounter");

                ConsumptionValueEditorViewModel VM = DataContext as ConsumptionValueEditorViewModel;

                bool bIsCounter = false;
                try
                {
                    // If nothing is selected or the item is not a ChannelViewModel, the
                    // dereference throws. The empty catch then leaves bIsCounter false, which
                    // routes to the error message.
                    bIsCounter = (VM?.SelectedItem as ChannelViewModel).Channel.ValueType == ConsumptionValueType.Counter;
                }
                catch { }

                if (!bIsCounter)
                {
                    MsgBoxesWpf.Error(this, sErr);
                    return;
                }


                if (MsgBoxesWpf.YesNoQuestion(this, sMsg, sCaption) == MessageBoxResult.Yes)
                {
                    if (VM != null)
                    {
                        String sConfirmation = ResourceCache.Instance.GetString("CONSUMPTIONVALUESTORAGEEDITOR", "CONSUMPTIONVALUESTORAGEEDITOR_ChannelDataImport_Confirmation");
                        String sConfirmationCaption = ResourceCache.Instance.GetString("CONSUMPTIONVALUESTORAGEEDITOR", "CONSUMPTIONVALUESTORAGEEDITOR_ChannelDataImport_ConfCaption");
                        if (MsgBoxesWpf.WarningOkCancel(this, sConfirmation, sConfirmationCaption) == MessageBoxResult.OK)
                        {
                            VM.ChannelDataImportCommand.Execute(null);
                        }
                    }
                }
            }
            catch (Exception eError)
            {
                SimpleTrace.DebugError(eError.ToString());
            }

        }

        /// <summary>
        /// Only resolves the view model and starts no action.
        /// </summary>
        private void itemExport_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                var vm = DataContext as ConsumptionValueEditorViewModel;
            }
            catch (Exception eError)
            {
                SimpleTrace.DebugError(eError.ToString());
            }
        }

        /// <summary>
        /// Uses the same Counter check as import, but needs only one yes/no confirmation before
        /// ChannelDataExportCommand runs.
        /// </summary>
        private void itemGetDataExport_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                string sMsg = ResourceCache.Instance.GetString("CONSUMPTIONVALUESTORAGEEDITOR", "CONSUMPTIONVALUESTORAGEEDITOR_ChannelDataExport_Msg");
                string sCaption = ResourceCache.Instance.GetString("CONSUMPTIONVALUESTORAGEEDITOR", "CONSUMPTIONVALUESTORAGEEDITOR_ChannelDataExport_Caption");
                // Shares the import's no-counter message key, so both actions show the same error
                // text.
                string sErr = ResourceCache.Instance.GetString("CONSUMPTIONVALUESTORAGEEDITOR", "CONSUMPTIONVALUESTORAGEEDITOR_ChannelDataImport_ErrNoCounter");

                ConsumptionValueEditorViewModel VM = DataContext as ConsumptionValueEditorViewModel;

                bool bIsCounter = false;
                try
                {
                    bIsCounter = (VM?.SelectedItem as ChannelViewModel).Channel.ValueType == ConsumptionValueType.Counter;
                }
                catch { }

                if (!bIsCounter)
                {
                    MsgBoxesWpf.Error(this, sErr);
                    return;
                }

                if (MsgBoxesWpf.YesNoQuestion(this, sMsg, sCaption) == MessageBoxResult.Yes)
                {
                    if (VM != null)
                    {
                        VM.ChannelDataExportCommand.Execute(null);
                    }
                }
            }
            catch (Exception eError)
            {
                SimpleTrace.DebugError(eError.ToString());
            }


        }
    }

    /// <summary>
    /// Chooses the "EmptyCellTemplate" resource for every column of NodeViewModel rows, and for the
    /// listed budget columns of ValueFile channel rows. All other cells fall back to the base
    /// selector. FindResource searches upward from the cell's container and throws if the key is
    /// not found.
    /// </summary>
    class EditorTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Matched by exact column FieldName; a renamed binding field would no longer be blanked.
        /// </summary>
        static string[] _ReadOnlyColumns = { "AmountBudgetValue", "AmountBudgetFactor", "CostsBudgetValue", "CostsBudgetFactor","CostsBudgetUnit" };
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Direct cast: an item that is not GridCellData throws InvalidCastException here.
            var gce = (DevExpress.Xpf.Grid.GridCellData)item;

            if (gce.RowData.Row is NodeViewModel)
            {
                return (DataTemplate)((FrameworkElement)container).FindResource("EmptyCellTemplate");
            }
            else if (gce.RowData.Row is ChannelViewModel)
            {
                if (((ChannelViewModel)(gce.RowData.Row)).ValueType == ConsumptionValueType.ValueFile)
                {
                    if (((_ReadOnlyColumns).Contains(gce.Column.FieldName)))
                        return (DataTemplate)((FrameworkElement)container).FindResource("EmptyCellTemplate");
                }
            }
            return base.SelectTemplate(item, container);
        }
    }
}

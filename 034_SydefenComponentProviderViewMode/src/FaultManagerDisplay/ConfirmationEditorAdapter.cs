/*
 * Adapts a fault-manager message definition for a WPF editor, showing its confirmation flags as
 * three checkable items and its logged-user setting as a plain property. Checking items rebuilds
 * the flags through a callback, and setting the flags re-syncs the check states, so both
 * directions meet in the MessageConfirmation setter. BeginEdit snapshots both values into a
 * dictionary. CancelEdit writes the snapshot back, and EndEdit discards it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

using Sydefen.Definitions.FaultManager;
using Sydefen.Utils.Enums;
using Sydefen.Utils.WpfUtils;


namespace Sydefen.ComponentProvider.ViewModelVisible.FaultManagerDisplay;
public class ConfirmationEditorAdapter : BindableObject, IDataErrorInfo, IEditableObject, IChangeAware {
    private readonly ObservableCollection<CheckableItem<MalfunctionMessageState?>> _ConfirmationItems = [];

    public ConfirmationEditorAdapter(FaultManagerMessageDefinition faultManagerMessageDefinition) {
        // Storage must exist before any edit call, and it stays empty outside an edit.
        Storage = [];
        FaultManagerMessageDefinition = faultManagerMessageDefinition;
        LoadConfirmationItems();
        RefreshConfirmationItems();
    }

    public MalfunctionMessageState MessageConfirmation {
        get {
            return FaultManagerMessageDefinition != null ? FaultManagerMessageDefinition.MessageConfirmation : default(MalfunctionMessageState);
        }
        set {
            if (FaultManagerMessageDefinition == null) {
                return;
            }
            // Only a real change refreshes the items and notifies, so writing the same flags again
            // does nothing.
            if (FaultManagerMessageDefinition.MessageConfirmation != value) {
                FaultManagerMessageDefinition.MessageConfirmation = value;
                RefreshConfirmationItems();

                OnPropertyChanged(nameof(MessageConfirmation));
            }
        }
    }


    public ObservableCollection<CheckableItem<MalfunctionMessageState?>> ConfirmationItems {
        get {
            return _ConfirmationItems;
        }
    }

    public MalfunctionMessageLogUser UserToLogOnConfirmation {
        get {
            return FaultManagerMessageDefinition != null ? FaultManagerMessageDefinition.UserToLogOnConfirmation : default(MalfunctionMessageLogUser);
        }
        set {
            if (FaultManagerMessageDefinition == null) {
                return;
            }

            if (FaultManagerMessageDefinition.UserToLogOnConfirmation != value) {
                FaultManagerMessageDefinition.UserToLogOnConfirmation = value;

                OnPropertyChanged(nameof(UserToLogOnConfirmation));
            }
        }
    }

    private FaultManagerMessageDefinition FaultManagerMessageDefinition {
        get;
        set;
    }

    private bool IsEditing {
        get;
        set;
    }

    private Dictionary<string, object> Storage {
        get;
        set;
    }

    #region IDataErrorInfo
    /// <summary>
    /// No validation happens here, because both the error summary and each column error are always
    /// empty.
    /// </summary>
    public string Error {
        get {
            return string.Empty;
        }
    }

    public string this[string columnName] { // implements Indexer
        get {
            return string.Empty;
        }
    }
    #endregion IDataErrorInfo


    /*******************************************************************************/

    public void Update(FaultManagerMessageDefinition definition) {
        // An open edit is cancelled while the old definition is still held, so its snapshot goes
        // back to that definition and not to the new one.
        if (IsEditing) {
            CancelEdit();
        }

        FaultManagerMessageDefinition = definition;
        RefreshConfirmationItems();

        // An empty property name is the INotifyPropertyChanged convention for all properties
        // having changed.
        OnPropertyChanged(string.Empty);
    }

    #region IEditableObject
    public void BeginEdit() {
        if (!IsEditing) {
            IsEditing = true;
            StoreData();
        }
    }

    public void EndEdit() {
        if (IsEditing) {
            IsEditing = false;
            ClearData();
        }
    }

    public void CancelEdit() {
        if (IsEditing) {
            IsEditing = false;
            RestoreData();
        }
    }
    #endregion IEditableObject

    public bool CheckIsChanged() {
        // The Storage keys exist only between BeginEdit and EndEdit or CancelEdit, and outside an
        // edit the indexer throws KeyNotFoundException. The definition must also be non-null here.
        bool isChanged = (FaultManagerMessageDefinition.MessageConfirmation != (MalfunctionMessageState)Storage["MessageConfirmation"]);

        isChanged |= UserToLogOnConfirmation != (MalfunctionMessageLogUser)Storage["UserToLogOnConfirmation"]; ;
        return isChanged;
    }

    private void LoadConfirmationItems() {
        ConfirmationItems.Clear();

        // The check-all item must come first, because RefreshConfirmationItems sets
        // isActiveChecked while handling it and the later items read that value.
        ConfirmationItems.Add(new CheckableItem<MalfunctionMessageState?>(data: MalfunctionMessageState.ACTIVE, parent: ConfirmationItems, updateCallback: UpdateMessageConfirmation, isCheckAll: true));
        ConfirmationItems.Add(new CheckableItem<MalfunctionMessageState?>(data: MalfunctionMessageState.INACTIVE, null, updateCallback: UpdateMessageConfirmation, isCheckAll: false));
        ConfirmationItems.Add(new CheckableItem<MalfunctionMessageState?>(data: MalfunctionMessageState.CONFIRMED, null, updateCallback: UpdateMessageConfirmation, isCheckAll: false));
    }

    private void RefreshConfirmationItems() {
        int value = EnumUtils.Sum<MalfunctionMessageState>(MessageConfirmation);
        int mask = EnumUtils.MaskToSum<MalfunctionMessageState>(MessageConfirmation);
        bool isActiveChecked = false;

        foreach (CheckableItem<MalfunctionMessageState?> item in ConfirmationItems) {
            if (item.Data.HasValue) {
                if (item.IsCheckAll) {
                    // If the two EnumUtils results are equal, the check-all item is checked. If
                    // they differ, it becomes indeterminate (null), unless mask is zero, in which
                    // case it is unchecked.
                    isActiveChecked = value == mask;
                    bool? checkState = isActiveChecked;
                    if (!isActiveChecked && mask != 0) {
                        checkState = null;
                    }

                    item.SetIsChecked(checkState);
                }
                else {
                    // An item is checked if the check-all item was checked or if its flag is set
                    // in MessageConfirmation.
                    item.SetIsChecked(new bool?(isActiveChecked || MessageConfirmation.HasFlag(item.Data.Value)));
                }
            }
        }
    }

    private void UpdateMessageConfirmation(CheckableItem<MalfunctionMessageState?> item) {
        // Starts from the enum default and ORs in the flag of each item that is checked (not
        // indeterminate) and is not the check-all item. For example, with INACTIVE and CONFIRMED
        // checked, state becomes INACTIVE | CONFIRMED.
        MalfunctionMessageState state = default(MalfunctionMessageState);

        foreach (CheckableItem<MalfunctionMessageState?> it in ConfirmationItems) {
            if (it.Data.HasValue) {
                if (it.IsChecked.HasValue) {
                    if (it.IsChecked.Value && !it.IsCheckAll) {
                        state |= it.Data.Value;
                    }
                }
            }
        }

        MessageConfirmation = state;
    }

    #region Storage
    private void ClearData() {
        Storage.Clear();
    }

    private void StoreData() {
        Storage.Clear();
        Storage.Add("MessageConfirmation", MessageConfirmation);
        Storage.Add("UserToLogOnConfirmation", UserToLogOnConfirmation);
    }

    private void RestoreData() {
        // The flags are written straight to the definition, which skips the setter and its
        // notification, so the refresh below brings the check states back in line. The user
        // setting goes through its property and notifies if it differs.
        FaultManagerMessageDefinition.MessageConfirmation = (MalfunctionMessageState)Storage["MessageConfirmation"];
        UserToLogOnConfirmation = (MalfunctionMessageLogUser)Storage["UserToLogOnConfirmation"];
        RefreshConfirmationItems();
        Storage.Clear();
    }
    #endregion
}

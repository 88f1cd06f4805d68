/*
 * Edits the mail settings of a fault message. Its To, BCC and CC address lists appear as
 * observable string collections, and its auto-trigger flags appear as checkbox items. Every
 * collection change is written back at once to the wrapped settings as a semicolon-joined string.
 * Checkbox changes call UpdateTriggers, which rebuilds the flag value, and RefreshTriggers then
 * resyncs the check states. BeginEdit snapshots the joined strings and flags in Storage.
 * CancelEdit writes the snapshot back and reloads, EndEdit discards it, and CheckIsChanged
 * compares against it, so CheckIsChanged needs an active edit.
 */
using DevExpress.Xpf.CodeView;
using Sydefen.Definitions.FaultManager;
using Sydefen.Utils.Enums;
using Sydefen.Utils.WpfUtils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Sydefen.ComponentProvider.ViewModelVisible.FaultManagerDisplay
{
    public class FaultManagerMessageMailSettingsModel : BindableObject, IEditableObject, IChangeAware
    {
        /// <summary>
        /// Readonly, so bindings always keep the same collection objects. Reloading clears and
        /// refills them instead of replacing them.
        /// </summary>
        private readonly ObservableCollection<String> _ToAddresses = new ObservableCollection<string>();
        private readonly ObservableCollection<String> _BCCAddresses = new ObservableCollection<string>();
        private readonly ObservableCollection<String> _CCAddresses = new ObservableCollection<string>();
        private readonly ObservableCollection<CheckableItem<MalfunctionMessageAutoTrigger?>> _CheckAbleTriggers = new ObservableCollection<CheckableItem<MalfunctionMessageAutoTrigger?>>();

        /// <summary>
        /// Storage must exist before any edit call. EMailSettings must be set before LoadAddresses
        /// reads its lists, and the checkbox items must exist before RefreshTriggers sets their
        /// states.
        /// </summary>
        private FaultManagerMessageMailSettingsModel(FaultManagerMessageMailSettings eMailSettings)
        {
            Storage = new Dictionary<string, object>();
            EMailSettings = eMailSettings;
            LoadAddresses();
            LoadCheckAbleTriggers();
            RefreshTriggers();
        }

        ~FaultManagerMessageMailSettingsModel()
        {
            ToAddresses.CollectionChanged -= HandleToCollectionChanged;
            BCCAddresses.CollectionChanged -= HandleBCCCollectionChanged;
            CCAddresses.CollectionChanged -= HandleCCCollectionChanged;
        }

        public ObservableCollection<String> CCAddresses
        {
            get { return _CCAddresses; }
        }

        public ObservableCollection<String> BCCAddresses
        {
            get { return _BCCAddresses; }
        }

        public ObservableCollection<String> ToAddresses
        {
            get { return _ToAddresses; }
        }

        public ObservableCollection<CheckableItem<MalfunctionMessageAutoTrigger?>> CheckAbleTriggers
        {
            get { return _CheckAbleTriggers; }
        }

        /// <summary>
        /// Returns None when no settings are wrapped. The setter does nothing when the value is
        /// unchanged. Otherwise it stores the flags, resyncs the checkboxes and notifies.
        /// </summary>
        private MalfunctionMessageAutoTrigger Triggers
        {
            get
            {
                if (EMailSettings == null)
                    return MalfunctionMessageAutoTrigger.None;
                else
                    return EMailSettings.Triggers;
            }
            set
            {
                if (Triggers != value)
                {
                    if (EMailSettings == null)
                        return;
                    EMailSettings.Triggers = value;
                    RefreshTriggers();
                    OnPropertyChanged(nameof(Triggers));
                }
            }
        }

        private FaultManagerMessageMailSettings EMailSettings
        { get; set; }

        private bool IsEditing
        { get; set; }

        private Dictionary<String, object> Storage
        { get; set; }

        public static FaultManagerMessageMailSettingsModel Import(FaultManagerMessageMailSettings eMailSettings)
        {
            var container = new FaultManagerMessageMailSettingsModel(eMailSettings);
            return container;
        }

        /// <summary>
        /// Compares the current state with the BeginEdit snapshot. For example, a snapshot of "A;B"
        /// and a current To list of just A gives true. Outside an edit, Storage is empty and the
        /// dictionary lookup throws KeyNotFoundException.
        /// </summary>
        public bool CheckIsChanged()
        {
            bool result = (string)this.Storage["ToAddresses"] != string.Join(";", ToAddresses);
            result |= (string)this.Storage["BCCAddresses"] != string.Join(";", BCCAddresses);
            result |= (string)this.Storage["CCAddresses"] != string.Join(";", CCAddresses);
            result |= (MalfunctionMessageAutoTrigger)this.Storage["Triggers"] != Triggers;

            return result;
        }

        #region IEditableObject Members

        /// <summary>
        /// Repeated calls are ignored, so the first snapshot is kept.
        /// </summary>
        public void BeginEdit()
        {
            if (!IsEditing)
            {
                IsEditing = true;
                StoreData();
            }
        }

        /// <summary>
        /// Changes are already written through to the settings, so ending an edit only drops the
        /// snapshot.
        /// </summary>
        public void EndEdit()
        {
            if (IsEditing)
            {
                IsEditing = false;
                ClearData();
            }
        }

        /// <summary>
        /// Does nothing unless an edit is active.
        /// </summary>
        public void CancelEdit()
        {
            if (IsEditing)
            {
                IsEditing = false;
                RestorData();
            }
        }

        #endregion

        /// <summary>
        /// Any pending edit is cancelled first, restoring the old settings object before switching.
        /// The checkbox items are kept and only re-checked.
        /// </summary>
        public void Update(FaultManagerMessageDefinition message)
        {
            if (IsEditing)
                CancelEdit();
            this.EMailSettings = message.EMailSettings;
            LoadAddresses();
            RefreshTriggers();
            OnPropertyChanged(String.Empty);
        }

        /// <summary>
        /// Each handler is detached before Clear and AddRange, so a reload does not write the empty
        /// or half-filled list back to the settings. Detaching before attaching also prevents
        /// double subscription on repeated loads.
        /// </summary>
        private void LoadAddresses()
        {
            ToAddresses.CollectionChanged -= HandleToCollectionChanged;
            ToAddresses.Clear();
            ToAddresses.AddRange(EMailSettings.ToAddresses);
            ToAddresses.CollectionChanged += HandleToCollectionChanged;

            BCCAddresses.CollectionChanged -= HandleBCCCollectionChanged;
            BCCAddresses.Clear();
            BCCAddresses.AddRange(EMailSettings.BCCAddresses);
            BCCAddresses.CollectionChanged += HandleBCCCollectionChanged;

            CCAddresses.CollectionChanged -= HandleCCCollectionChanged;
            CCAddresses.Clear();
            CCAddresses.AddRange(EMailSettings.CCAddresses);
            CCAddresses.CollectionChanged += HandleCCCollectionChanged;
        }

        /// <summary>
        /// Writes the list back joined with ";". For example, A and B become "A;B", and an empty
        /// list becomes an empty string.
        /// </summary>
        private void HandleCCCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            EMailSettings.SetCCAddresses(CCAddresses.Count == 0 ? string.Empty : string.Join(";", CCAddresses));
        }

        private void HandleBCCCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            EMailSettings.SetBCCAddresses(BCCAddresses.Count == 0 ? string.Empty : string.Join(";", BCCAddresses));
        }

        private void HandleToCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            EMailSettings.SetToAddresses(ToAddresses.Count == 0 ? string.Empty : string.Join(";", ToAddresses));
        }

        /// <summary>
        /// The first item carries the union of all four flags and, unlike the others, is given the
        /// collection itself and true. Every item reports changes to UpdateTriggers.
        /// </summary>
        private void LoadCheckAbleTriggers()
        {
            CheckAbleTriggers.Clear();
            CheckAbleTriggers.Add(new CheckableItem<MalfunctionMessageAutoTrigger?>(MalfunctionMessageAutoTrigger.CreateNew | MalfunctionMessageAutoTrigger.NoCommunication | MalfunctionMessageAutoTrigger.ConfirmationLost | MalfunctionMessageAutoTrigger.ChangedFromLimitUnknown, CheckAbleTriggers, UpdateTriggers, true));
            CheckAbleTriggers.Add(new CheckableItem<MalfunctionMessageAutoTrigger?>(MalfunctionMessageAutoTrigger.CreateNew, null, UpdateTriggers, false));
            CheckAbleTriggers.Add(new CheckableItem<MalfunctionMessageAutoTrigger?>(MalfunctionMessageAutoTrigger.NoCommunication, null, UpdateTriggers, false));
            CheckAbleTriggers.Add(new CheckableItem<MalfunctionMessageAutoTrigger?>(MalfunctionMessageAutoTrigger.ConfirmationLost, null, UpdateTriggers, false));
            CheckAbleTriggers.Add(new CheckableItem<MalfunctionMessageAutoTrigger?>(MalfunctionMessageAutoTrigger.ChangedFromLimitUnknown, null, UpdateTriggers, false));
        }

        /// <summary>
        /// RefreshTriggers relies on the combined item coming first, because allChecked is decided
        /// when that item is visited. The combined item is set to true when sum equals mask, to
        /// null (indeterminate) when mask is nonzero, and to false otherwise. Each single item is
        /// checked if allChecked is set or its own flag is present.
        /// </summary>
        private void RefreshTriggers()
        {
            int sum = EnumUtils.Sum<MalfunctionMessageAutoTrigger>(Triggers);
            int mask = EnumUtils.MaskToSum<MalfunctionMessageAutoTrigger>(Triggers);
            bool allChecked = false;
            foreach (var item in CheckAbleTriggers)
            {
                if (item.Data == null)
                    continue;
                if (item.IsCheckAll)
                {
                    allChecked = sum == mask;
                    item.SetIsChecked(allChecked ? true : (mask != 0 ? null : (bool?)false));
                }
                else
                    item.SetIsChecked(allChecked || Triggers.HasFlag(item.Data.Value));
            }
        }

        /// <summary>
        /// ORs the flags of the checked single items and skips the combined item and indeterminate
        /// items. For example, CreateNew and ConfirmationLost checked gives CreateNew |
        /// ConfirmationLost.
        /// </summary>
        private void UpdateTriggers(CheckableItem<MalfunctionMessageAutoTrigger?> triggers)
        {
            MalfunctionMessageAutoTrigger result = MalfunctionMessageAutoTrigger.None;
            foreach (var item in CheckAbleTriggers)
            {
                if (item.Data == null || item.IsChecked == null)
                    continue;
                if (item.IsChecked.Value && !item.IsCheckAll)
                    result |= item.Data.Value;
            }
            this.Triggers = result;
        }

        /// <summary>
        /// Stores the addresses as joined strings so that CheckIsChanged and RestorData can compare
        /// and restore them as plain text.
        /// </summary>
        private void StoreData()
        {
            Storage.Clear();
            Storage.Add("ToAddresses", string.Join(";", ToAddresses));
            Storage.Add("BCCAddresses", string.Join(";", BCCAddresses));
            Storage.Add("CCAddresses", string.Join(";", CCAddresses));
            Storage.Add("Triggers", Triggers);
        }

        private void ClearData()
        {
            Storage.Clear();
        }

        /// <summary>
        /// Writes the saved strings to the settings, then rebuilds the collections from them.
        /// RefreshTriggers is called explicitly because the Triggers setter skips the refresh when
        /// the flags are unchanged.
        /// </summary>
        private void RestorData()
        {
            EMailSettings.SetToAddresses((string)Storage["ToAddresses"]);
            EMailSettings.SetBCCAddresses((string)Storage["BCCAddresses"]);
            EMailSettings.SetCCAddresses((string)Storage["CCAddresses"]);
            LoadAddresses();
            this.Triggers = (MalfunctionMessageAutoTrigger)Storage["Triggers"];
            RefreshTriggers();
            Storage.Clear();
        }
    }
}

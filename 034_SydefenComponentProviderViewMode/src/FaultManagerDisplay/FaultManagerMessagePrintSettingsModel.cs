/*
 * Binds a print settings object, which holds a printer list and auto-trigger flags, to two
 * checklists that each start with a select-all entry. The constructor fills both lists and then
 * sets their check marks from the settings. When an item is checked, the callback given to each
 * item (UpdatePrinters or UpdateTriggers) rebuilds the settings from every checked entry, and the
 * refresh methods then re-derive all check marks, including the select-all state. BeginEdit
 * snapshots printers and triggers into Storage, CancelEdit writes the snapshot back, and
 * CheckIsChanged compares against it, so it needs an open edit.
 */
namespace Sydefen.ComponentProvider.ViewModelVisible.FaultManagerDisplay
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using Sydefen.Definitions;
    using Sydefen.Definitions.FaultManager;
    using Sydefen.Utils.Enums;
    using Sydefen.Utils.PrinterHelper;
    using Sydefen.Utils.WpfUtils;

    public class FaultManagerMessagePrintSettingsModel : BindableObject, System.ComponentModel.IEditableObject, IChangeAware
    {
        #region Fields

        /// <summary>
        /// The first entry is the select-all entry; the nullable item type holds its combined flags
        /// as well as single priorities.
        /// </summary>
        private readonly ObservableCollection<CheckableItem<MalfunctionMessageAutoTrigger?>> _CheckAbleTriggers = new ObservableCollection<CheckableItem<MalfunctionMessageAutoTrigger?>>();
        private readonly ObservableCollection<CheckableItem<string>> _CheckAblePrinters = new ObservableCollection<CheckableItem<string>>();

        #endregion Fields

        /// <summary>
        /// The lists must be loaded before each refresh, because the refresh methods only walk
        /// existing items.
        /// </summary>
        private FaultManagerMessagePrintSettingsModel(FaultManagerMessagePrintSettings printSettings)
        {
            Storage = new Dictionary<string, object>();
            this.PrintSettings = printSettings;
            this.LoadCheckAblePrinters();
            this.RefreshPrinters();
            this.LoadCheckAbleTriggers();
            this.RefreshTriggers();
        }

        #region Properties

        public ObservableCollection<CheckableItem<string>> CheckAblePrinters { get { return _CheckAblePrinters; } }
        /// <summary>
        /// Reads NONE when there are no settings, and writes are dropped then. A real change is
        /// written to the settings and then the trigger checklist is refreshed so that it matches.
        /// </summary>
        public MalfunctionMessageAutoTrigger Triggers
        {
            get
            {
                if (PrintSettings == null)
                {
                    return MalfunctionMessageAutoTrigger.NONE;
                }
                return PrintSettings.Triggers;
            }
            set
            {
                if (Triggers != value)
                {
                    if (this.PrintSettings == null)
                    {
                        return;
                    }

                    this.PrintSettings.Triggers = value;
                    this.RefreshTriggers();
                    OnPropertyChanged(nameof(Triggers));
                }
            }
        }

        public ObservableCollection<CheckableItem<MalfunctionMessageAutoTrigger?>> CheckAbleTriggers { get { return _CheckAbleTriggers; } }

        /// <summary>
        /// Without settings this returns a new empty list each time, so nothing added to it is
        /// kept.
        /// </summary>
        private List<string> Printers
        {
            get
            {
                if (PrintSettings == null)
                {
                    return new List<string>();
                }
                return PrintSettings.Printers;
            }
        }

        private FaultManagerMessagePrintSettings PrintSettings { get; set; }

        private bool IsEditing { get; set; }

        private Dictionary<string, object> Storage { get; set; }

        #endregion Properties

        #region Import/Export

        public static FaultManagerMessagePrintSettingsModel Import(FaultManagerMessagePrintSettings printSettings)
        {
            return new FaultManagerMessagePrintSettingsModel(printSettings);
        }

        #endregion Import/Export

        #region Methods

        /// <summary>
        /// An open edit is cancelled first, so its snapshot is written back into the old settings
        /// before they are replaced. OnPropertyChanged with an empty name tells bindings that all
        /// properties changed. Exceptions are traced and swallowed.
        /// </summary>
        public void Update(FaultManagerMessagePrintSettings settings)
        {
            try
            {
                if (IsEditing)
                {
                    CancelEdit();
                }
                this.PrintSettings = settings;
                this.RefreshPrinters();
                this.RefreshTriggers();
                OnPropertyChanged(string.Empty);
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }

        #endregion Methods

        #region Implementation of System.ComponentModel.IEditableObject

        public void BeginEdit()
        {
            if (!IsEditing)
            {
                IsEditing = true;
                StoreData();
            }
        }

        public void EndEdit()
        {
            if (IsEditing)
            {
                IsEditing = false;
                ClearData();
            }
        }

        public void CancelEdit()
        {
            if (IsEditing)
            {
                IsEditing = false;
                RestorData();
            }
        }

        #endregion Implementation of System.ComponentModel.IEditableObject

        /// <summary>
        /// Compares the current values with the snapshot from BeginEdit and throws if no snapshot
        /// is stored. Printers are compared as ';'-joined strings, so the same printers in another
        /// order, "A;B" against "B;A", count as a change.
        /// </summary>
        public bool CheckIsChanged()
        {
            bool bIsChanged = Storage[nameof(Printers)].ToString() != string.Join(";", Printers);
            bIsChanged |= Triggers != (MalfunctionMessageAutoTrigger)Storage[nameof(Triggers)];
            return bIsChanged;
        }

        #region Private methods

        private void LoadCheckAbleTriggers()
        {
            this.CheckAbleTriggers.Clear();
            // This entry combines all four priority flags and is built with the list and true,
            // unlike the single-priority entries after it; the refresh and update methods tell it
            // apart through IsCheckAll.
            this.CheckAbleTriggers.Add(new CheckableItem<MalfunctionMessageAutoTrigger?>(MalfunctionMessageAutoTrigger.PRIO_HIGH | MalfunctionMessageAutoTrigger.PRIO_MEDIUM | MalfunctionMessageAutoTrigger.PRIO_LOW | MalfunctionMessageAutoTrigger.PRIO_NEUTRAL, this.CheckAbleTriggers, this.UpdateTriggers, true));
            var priority = MalfunctionMessageAutoTrigger.PRIO_HIGH;
            this.CheckAbleTriggers.Add(new CheckableItem<MalfunctionMessageAutoTrigger?>(priority, null, this.UpdateTriggers, false));
            priority = MalfunctionMessageAutoTrigger.PRIO_LOW;
            this.CheckAbleTriggers.Add(new CheckableItem<MalfunctionMessageAutoTrigger?>(priority, null, this.UpdateTriggers, false));
            priority = MalfunctionMessageAutoTrigger.PRIO_MEDIUM;
            this.CheckAbleTriggers.Add(new CheckableItem<MalfunctionMessageAutoTrigger?>(priority, null, this.UpdateTriggers, false));
            priority = MalfunctionMessageAutoTrigger.PRIO_NEUTRAL;
            this.CheckAbleTriggers.Add(new CheckableItem<MalfunctionMessageAutoTrigger?>(priority, null, this.UpdateTriggers, false));
        }

        private void LoadCheckAblePrinters()
        {
            this.CheckAblePrinters.Clear();
            this.CheckAblePrinters.Add(new CheckableItem<string>(Components.Resources.ResourceCache.Instance.GetString("FAULTMANAGERDISPLAYCONTROL", "FAULTMANAGERDISPLAYCONTROL_TxtCheckableItem_SelectAll_Text_Property"), this.CheckAblePrinters, this.UpdatePrinters, true));
            // The installed printers are read once here; later refreshes reuse these items and
            // only compare counts with a fresh list.
            Sydefen.Definitions.Common.StringList printers = PrinterHelper.GetPrinterList();
            foreach (string printer in printers)
            {
                this.CheckAblePrinters.Add(new CheckableItem<string>(printer, null, this.UpdatePrinters, false));
            }
        }

        /// <summary>
        /// The select-all entry is set to true when numSet equals numTotal, to null (indeterminate)
        /// when they differ and numTotal is not zero, and to false otherwise. Each single entry is
        /// checked when select-all came out true or its flag is set in Triggers. Items are visited
        /// in list order, and the select-all entry is first, so bIsCheckAll is known before the
        /// single entries.
        /// </summary>
        private void RefreshTriggers()
        {
            int numSet = EnumUtils.Sum<MalfunctionMessageAutoTrigger>(Triggers);
            int numTotal = EnumUtils.MaskToSum<MalfunctionMessageAutoTrigger>(Triggers);
            bool bIsCheckAll = false;
            foreach (CheckableItem<MalfunctionMessageAutoTrigger?> checkAbleTrigger in this.CheckAbleTriggers)
            {
                if (checkAbleTrigger.Data != null)
                {
                    if (checkAbleTrigger.IsCheckAll)
                    {
                        bIsCheckAll = numSet == numTotal;
                        bool? isCheckedStateCheckAll = bIsCheckAll;
                        if (!bIsCheckAll && numTotal != 0)
                        {
                            isCheckedStateCheckAll = null;
                        }
                        checkAbleTrigger.SetIsChecked(isCheckedStateCheckAll);
                    }
                    else
                    {
                        checkAbleTrigger.SetIsChecked(bIsCheckAll || Triggers.HasFlag(checkAbleTrigger.Data.Value));
                    }
                }
            }
        }

        /// <summary>
        /// Select-all becomes true when the number of installed printers equals the number of
        /// configured ones. For example, 3 installed and 1 configured gives null (indeterminate),
        /// and 0 configured gives false. Single entries are checked by name. Entries with empty
        /// data are skipped.
        /// </summary>
        private void RefreshPrinters()
        {
            bool bIsCheckAll = false;
            foreach (CheckableItem<string> checkAblePrinter in this.CheckAblePrinters)
            {
                if (!string.IsNullOrEmpty(checkAblePrinter.Data))
                {
                    if (checkAblePrinter.IsCheckAll)
                    {
                        bIsCheckAll = PrinterHelper.GetPrinterList().Count() == Printers.Count;
                        bool? isCheckedStateCheckAll = bIsCheckAll;
                        if (!bIsCheckAll && Printers.Count != 0)
                        {
                            isCheckedStateCheckAll = null;
                        }
                        checkAblePrinter.SetIsChecked(isCheckedStateCheckAll);
                    }
                    else
                    {

                        checkAblePrinter.SetIsChecked(bIsCheckAll || Printers.Contains(checkAblePrinter.Data));
                    }
                }
            }
        }

        /// <summary>
        /// ORs the flags of every checked entry other than select-all; unchecked and indeterminate
        /// entries add nothing. For example, High and Low checked gives PRIO_HIGH | PRIO_LOW. The
        /// result goes through the Triggers setter, which refreshes the list only when the value
        /// changed.
        /// </summary>
        private void UpdateTriggers(CheckableItem<MalfunctionMessageAutoTrigger?> triggers)
        {
            MalfunctionMessageAutoTrigger BuildTriggers = 0;
            foreach (CheckableItem<MalfunctionMessageAutoTrigger?> checkAbleTrigger in this.CheckAbleTriggers)
            {
                if (checkAbleTrigger.Data != null)
                {
                    if (checkAbleTrigger.IsChecked != null)
                    {
                        if (checkAbleTrigger.IsChecked.Value && !checkAbleTrigger.IsCheckAll)
                        {
                            BuildTriggers |= checkAbleTrigger.Data.Value;
                        }
                    }
                }
            }
            Triggers = BuildTriggers;
        }

        /// <summary>
        /// Collects the checked printer names in list order and joins them with ';'. It returns
        /// early when there are no settings or the joined string equals the stored one, so an
        /// unchanged selection causes no refresh. Otherwise it stores the new list and refreshes
        /// the check marks.
        /// </summary>
        private void UpdatePrinters(CheckableItem<string> printer)
        {
            List<string> checkedPrinters = new List<string>();
            foreach (CheckableItem<string> checkAblePrinter in this.CheckAblePrinters)
            {
                if (!string.IsNullOrEmpty(checkAblePrinter.Data))
                {
                    if (checkAblePrinter.IsChecked != null)
                    {
                        if (checkAblePrinter.IsChecked.Value && !checkAblePrinter.IsCheckAll)
                        {
                            checkedPrinters.Add(checkAblePrinter.Data);
                        }
                    }
                }
            }
            string newPrinters = string.Join(";", checkedPrinters);
            if (this.PrintSettings == null || string.Join(";", this.PrintSettings.Printers).Equals(newPrinters))
            {
                return;
            }
            this.PrintSettings.SetPrinters(newPrinters);
            this.RefreshPrinters();
        }

        /// <summary>
        /// Printers are kept as one ';'-joined string and Triggers as its enum value, the same
        /// forms that CheckIsChanged and RestorData read back.
        /// </summary>
        private void StoreData()
        {
            Storage.Clear();
            Storage.Add(nameof(Printers), string.Join(";", Printers));
            Storage.Add(nameof(Triggers), Triggers);
        }

        private void ClearData()
        {
            Storage.Clear();
        }

        /// <summary>
        /// Writes the snapshot back: printers through SetPrinters followed by a refresh, and
        /// triggers through the property setter, which refreshes the trigger list when the value
        /// differs. Then it drops the snapshot.
        /// </summary>
        private void RestorData()
        {
            PrintSettings.SetPrinters(Storage[nameof(Printers)].ToString());
            RefreshPrinters();
            Triggers = (MalfunctionMessageAutoTrigger)Storage[nameof(Triggers)];
            Storage.Clear();
        }

        #endregion Private methods
    }
}

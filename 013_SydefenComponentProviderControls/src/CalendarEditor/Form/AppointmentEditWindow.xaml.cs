/*
 * Dialog window for editing one scheduler appointment. The constructor stores the result of
 * Scheduler.CopyAppointment for vm.Appointment, gives it the original Id, and uses it as the
 * working item that Subject, Description, StartValue and EndValue read and write. vm.Appointment
 * itself is only read here, for its type, label, recurrence data and original send flags. On load
 * the window applies the theme, decides whether the entry is new, sets which buttons are enabled
 * from rights and type, and then fills the pickers, label combo and recurrence data. OK and
 * restore build an AppointmentInfo through GetAppointmentFormAppItem, store it in AppInfo and set
 * DialogResult, while delete and cancel close without it.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Scheduling;
using DevExpress.Xpf.Scheduling.Editors;
using DevExpress.XtraScheduler;
using Sydefen.ComponentProvider.ViewModelVisible.CalendarEditor;
using Sydefen.Definitions;
using Sydefen.Utils;
using Sydefen.Components.Resources;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.CalendarEditor.Form
{
    /// <summary>
    /// Interaction logic for AppointmentEditWindow.xaml
    /// </summary>
    public partial class AppointmentEditWindow : DXDialogWindow, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Set in the Loaded handler when the Id, read as a string, is null or empty;
        /// SetButtonState reads it to pre-check both send toggles.
        /// </summary>
        private bool _IsNewlyCreated = false;
        private bool Canceled = false;
        private bool _RecurrenceGridVisibility = false;
        private AppointmentLabelItem _SelectedLabelItem;
        /// <summary>
        /// Taken from the scheduler's DataContext in the constructor; used for rights checks,
        /// mapping a label to a ResourceId, delete updates and SuppressUpdate.
        /// </summary>
        private CalendarEditorViewModel _CalendarEditorViewmodel;
        private AppointmentWindowViewModel vm;
        /// <summary>
        /// Type of vm.Appointment captured in the constructor and copied into
        /// AppInfo.AppTypeOriginal, because the built item's type can differ: Occurrence becomes
        /// ChangedOccurrence, and Normal and Pattern switch with the recurrence toggle.
        /// </summary>
        private AppointmentType OriginAppType;
        /// <summary>
        /// Send flags of vm.Appointment read at construction, before any edit;
        /// GetAppointmentFormAppItem compares the edited flags against them when saving an
        /// occurrence of a series.
        /// </summary>
        private bool _OldStartValue = false;
        private bool _OldEndValue = false;
        /// <summary>
        /// Built from the XML of a pattern's recurrence in SetFormValues, so it is a separate
        /// object from vm.Appointment.RecurrenceInfo; the same object also becomes RecInfo and
        /// receives its edits.
        /// </summary>
        private RecurrenceInfo _OldRecurrenceInfo;
        /// <summary>
        /// Working item behind the bound text and flag properties and the label choice;
        /// GetAppointmentFormAppItem copies its fields into a fresh item instead of returning it.
        /// </summary>
        private AppointmentItem _AppointmentCopy;
        private Action _Action = Action.None;

        #endregion
        #region Properties

        /// <summary>
        /// True while the recurrence toggle is checked; the setter raises PropertyChanged for
        /// bindings.
        /// </summary>
        public bool RecurrenceGridVisibility
        {
            get { return this._RecurrenceGridVisibility; }
            set
            {
                this._RecurrenceGridVisibility = value;
                this.OnPropertyChanged("RecurrenceGridVisibility");
            }
        }

        public AppointmentLabelItem SelectedLabel
        {
            get { return _SelectedLabelItem; }
            set
            {
                _SelectedLabelItem = value;
                OnPropertyChanged("SelectedLabel");
            }
        }

        /// <summary>
        /// Passes through to vm.Scheduler, so it throws once the Closed handler has set vm to null.
        /// </summary>
        public SchedulerControl Scheduler
        {
            get { return vm.Scheduler; }
        }

        /// <summary>
        /// Setting RecInfo also syncs the radio buttons to its Type before notifying;
        /// ButtonBase_OnClick changes Type on the existing object, which raises no notification.
        /// </summary>
        public RecurrenceInfo RecInfo
        {
            get { return this._RecInfo; }
            set
            {
                _RecInfo = value;
                SetRecurrencTypeRadioButtons();
                OnPropertyChanged("RecInfo");
            }
        }

        public string Subject
        {
            get { return this._AppointmentCopy.Subject; }
            set { this._AppointmentCopy.Subject = value; }
        }

        public string Description
        {
            get { return this._AppointmentCopy.Description; }
            set { this._AppointmentCopy.Description = value; }
        }

        public bool StartValue
        {
            // Unboxes the custom field, so a null or non-bool value makes the read throw.
            get { return (bool)this._AppointmentCopy.CustomFields["StartValue"]; }
            set { this._AppointmentCopy.CustomFields["StartValue"] = value; }
        }

        public bool EndValue
        {
            get { return (bool)this._AppointmentCopy.CustomFields["EndValue"]; }
            set { this._AppointmentCopy.CustomFields["EndValue"] = value; }
        }

        /// <summary>
        /// Defaults to a recurrence starting now, so RecInfo is not null for a Normal appointment
        /// before recurrence is turned on.
        /// </summary>
        private RecurrenceInfo _RecInfo = new RecurrenceInfo(DateTime.Now);

        #endregion
        #region Ctor

        /// <summary>
        /// Leaves vm and _AppointmentCopy unset, so any handler that reads them throws; Loaded logs
        /// such an exception and rethrows it.
        /// </summary>
        public AppointmentEditWindow()
        {
            // DataContext is set before InitializeComponent so the XAML bindings resolve against
            // this window from the start.
            DataContext = this;
            InitializeComponent();
        }

        public AppointmentEditWindow(AppointmentWindowViewModel vm)
        {
            try
            {
                DataContext = this;

                this.vm = vm;
                // The copy gets the original Id assigned explicitly; the built item takes its Id
                // from here, and conflict checks skip by this Id.
                _AppointmentCopy = vm.Scheduler.CopyAppointment(vm.Appointment);
                _AppointmentCopy.Id = vm.Appointment.Id;
                OriginAppType = vm.Appointment.Type;
                _CalendarEditorViewmodel = vm.Scheduler.DataContext as CalendarEditorViewModel;
                var x = vm.Scheduler.AppointmentItems.Count();
                var y = _CalendarEditorViewmodel.SydefenAppointments.Count();
                // Baseline send flags, read before any edit; a later change in either one triggers
                // the description adjustment for occurrences.
                _OldStartValue = (bool)vm.Appointment.CustomFields["StartValue"];
                _OldEndValue = (bool)vm.Appointment.CustomFields["EndValue"];

                // Runs last, so bindings to Subject, Description, StartValue and EndValue already
                // find _AppointmentCopy set.
                InitializeComponent();
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }

        #endregion
        #region Events

        private void AppointmentEditWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Applies the theme currently held by XpfThemeManager to this window.
                SetValue(ThemeManager.ThemeProperty, XpfThemeManager.CurrentTheme);
                var x = vm.Scheduler.AppointmentItems.Count();
                var y = _CalendarEditorViewmodel.SydefenAppointments.Count();
                var appItem = vm.Appointment;
                // Must run before SetButtonState, which reads _IsNewlyCreated to check the send
                // toggles.
                if (String.IsNullOrEmpty(vm?.Appointment.Id as string) || vm?.Appointment.Id == null)
                {
                    _IsNewlyCreated = true;
                }

                // Button state is set before SetFormValues; for a new entry both send toggles are
                // already checked, so the unchecked-caption branches in SetFormValues are skipped
                // for them.
                SetButtonState(vm.Appointment);

                SetFormValues();
            }
            catch (Exception exception)
            {
                SimpleTrace.DebugError(exception.ToString());
                // Rethrows after logging, unlike the other handlers, so a load failure propagates
                // out of the Loaded event.
                throw;
            }
        }

        private void AppointmentEditWindow_OnClosed(object sender, EventArgs eventArgs)
        {
            try
            {
                // The Closed event fires for every way the window closes (OK, restore, delete,
                // cancel, title bar, Dispose), so this command always runs with Cancel set to
                // true; vm is cleared after it, so nothing may use vm or Scheduler after Closed.
                vm.WindowClosingCommand.Execute(new CancelEventArgs(true));
                this.vm = null;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private void DtDateFrom_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // PreviewMouseLeftButtonDown tunnels, so a click anywhere in the date editor opens
                // its popup before the editor handles the click itself.
                dtDateFromPicker.IsPopupOpen = true;
            }
            catch (Exception exception)
            {
                SimpleTrace.DebugError(exception.Message);
            }
        }

        private void DtDateTo_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                dtDateToPicker.IsPopupOpen = true;
            }
            catch (Exception exception)
            {
                SimpleTrace.DebugError(exception.Message);
            }
        }


        private void CmbLabelEdit_OnEditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            try
            {
                // The chosen label sets three things on the working item: LabelId, Location set to
                // the label's caption, and ResourceId mapped by the view model from the label id;
                // a selection that is not an AppointmentLabelItem throws on SelectedLabel.Id, and
                // the exception is only logged.
                SelectedLabel = cmbLabelEdit.SelectedItem as AppointmentLabelItem;

                _AppointmentCopy.LabelId = SelectedLabel.Id;
                _AppointmentCopy.Location = SelectedLabel.Caption;
                _AppointmentCopy.CustomFields["ResourceId"] = _CalendarEditorViewmodel.GetOutputIdFromAppLabel((int)SelectedLabel.Id);
            }
            catch (Exception exception)
            {
                SimpleTrace.DebugError(exception.ToString());
            }
        }

        private void TglBtnRecurrence_OnChecked(object sender, RoutedEventArgs e)
        {
            try
            {
                this.RecurrenceGridVisibility = true;
                this.stckPanelRecType.Visibility = Visibility.Visible;

                // Only a Normal item is turned into a Pattern here and takes its RecurrenceInfo as
                // RecInfo; a Pattern keeps the RecInfo that SetFormValues loaded.
                if (_AppointmentCopy.Type == AppointmentType.Normal)
                {
                    _AppointmentCopy.Type = AppointmentType.Pattern;
                    this.RecInfo = _AppointmentCopy.RecurrenceInfo as RecurrenceInfo;
                }
                
                OnPropertyChanged("RecurrenceGridVisibility");

                tglBtnRecurrence.Content = ResourceCache.Instance.GetString("CALENDAREDITORCONTROL", "TglBtn_Recurrence_Content_Rec");

                // The radio buttons are resynced even when RecInfo was not replaced, for example
                // for a Pattern that was loaded earlier.
                SetRecurrencTypeRadioButtons();
            }
            catch (Exception exception)
            {
                SimpleTrace.DebugError(exception.ToString());
            }
        }

        private void TglBtnRecurrence_OnUnchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Unchecking only hides the panel, and the working item's Type and RecInfo stay as
                // they are; GetAppointmentFormAppItem turns a Pattern back into Normal from the
                // toggle state.
                this.RecurrenceGridVisibility = false;
                this.stckPanelRecType.Visibility = Visibility.Collapsed;

                tglBtnRecurrence.Content =  ResourceCache.Instance.GetString("CALENDAREDITORCONTROL", "TglBtn_Recurrence_Content_Normal");
            }
            catch (Exception exception)
            {
                SimpleTrace.DebugError(exception.ToString());
            }

        }

        /// <summary>
        /// Shared click handler of the recurrence radio buttons, which picks the case by control
        /// name; the sender must be a RadioButton, since btn.Name has no null guard or catch here,
        /// and any other name changes nothing.
        /// </summary>
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            RadioButton btn = sender as RadioButton;

            switch (btn.Name)
            {
                case "rbDaily":
                    // Changes Type on the existing RecInfo object, so the later ToXml in
                    // GetAppointmentFormAppItem carries the choice.
                    this.RecInfo.Type = RecurrenceType.Daily;
                    break;
                case "rbWeekly":
                    this.RecInfo.Type = RecurrenceType.Weekly;
                    break;
                case "rbMonthly":
                    this.RecInfo.Type = RecurrenceType.Monthly;
                    break;
                case "rbYearly":
                    this.RecInfo.Type = RecurrenceType.Yearly;
                    break;
            }
        }

        private void TglBtnStartValue_OnChecked(object sender, RoutedEventArgs e)
        {
            // Only the caption changes in these four handlers; none of them writes StartValue or
            // EndValue.
            tglBtnStartValue.Content = ResourceCache.Instance.GetString("CALENDAREDITORCONTROL", "TglBtn_SendStart_Send_Content");
        }

        private void TglBtnStartValue_OnUnchecked(object sender, RoutedEventArgs e)
        {
            tglBtnStartValue.Content = ResourceCache.Instance.GetString("CALENDAREDITORCONTROL", "TglBtn_SendStart_Not_Send_Content");
        }

        private void TglBtnEndValue_OnChecked(object sender, RoutedEventArgs e)
        {
            tglBtnEndValue.Content = ResourceCache.Instance.GetString("CALENDAREDITORCONTROL", "TglBtn_SendEnd_Send_Content");
        }

        private void TglBtnEndValue_OnUnchecked(object sender, RoutedEventArgs e)
        {
            tglBtnEndValue.Content = ResourceCache.Instance.GetString("CALENDAREDITORCONTROL", "TglBtn_SendEnd_Not_Send_Content");
        }

        private void BtnDelete_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Without modify rights the click does nothing; SetButtonState also disables the
                // button in that case.
                if (!this._CalendarEditorViewmodel.HasModifyableRight(_CalendarEditorViewmodel.Rights))
                {
                    return;
                }

                // Removal goes through vm's command first, then the view model is updated with
                // DELETE; DialogResult stays unset, so ShowDialog returns false and this path does
                // not set AppInfo.
                this.vm.RemoveAppointmentCommand.Execute(null);

                this._CalendarEditorViewmodel.Update(Sydefen.Definitions.Calendar.UpdateAction.DELETE);

                this.Close();
            }
            catch (Exception exception)
            {
                SimpleTrace.DebugError(exception.ToString());
            }
        }

        private void BtnRestoreRecurrence_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!this._CalendarEditorViewmodel.HasModifyableRight(_CalendarEditorViewmodel.Rights))
                {
                    return;
                }

                string outErr = String.Empty;

                // AppInfo is built by the same method as for OK, then tagged with the original
                // type and the RESTORERECURRENCE action; DialogResult is set before Close so
                // ShowDialog returns true.
                this.AppInfo = this.GetAppointmentFormAppItem(ref outErr);
                this.AppInfo.AppTypeOriginal = this.OriginAppType;
                this.AppInfo.Action = Sydefen.Definitions.Calendar.UpdateAction.RESTORERECURRENCE;

                this.DialogResult = true;

                this.Close();
            }
            catch (Exception exception)
            {
                SimpleTrace.DebugError(exception.ToString());
            }
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Closes without a DialogResult, so the opener sees false and AppInfo is not set
                // on this path.
                vm.WindowClosingCommand.Execute(new CancelEventArgs(true));
                this.Close();
            }
            catch (Exception exception)
            {
                SimpleTrace.DebugError(exception.ToString());
            }
            finally
            {
                this.Close();
            }
        }

        #endregion

        #region Methods

        private void SetFormValues()
        {
            try
            {
                // The pickers start from the working item's times; GetAppointmentFormAppItem later
                // reads the times back from the pickers, not from the item.
                this.dtDateFromPicker.EditValue = this._AppointmentCopy.Start;
                this.dtDateToPicker.EditValue = this._AppointmentCopy.End;

                // WPF raises Unchecked only on a change from checked, so a toggle that starts
                // unchecked needs its caption set here, while a checked one gets it from its
                // Checked handler; IsChecked.Value throws if the toggle is in the indeterminate
                // state.
                if (!tglBtnEndValue.IsChecked.Value)
                {
                    tglBtnEndValue.Content = ResourceCache.Instance.GetString("CALENDAREDITORCONTROL", "TglBtn_SendEnd_Not_Send_Content");
                }

                if (!tglBtnStartValue.IsChecked.Value)
                {
                    tglBtnStartValue.Content = ResourceCache.Instance.GetString("CALENDAREDITORCONTROL", "TglBtn_SendStart_Not_Send_Content");
                }

                // Selects the label whose Id, compared as int, equals vm.Appointment.LabelId; with
                // duplicate ids the last match wins, and with no match the combo selection is left
                // unchanged.
                foreach (AppointmentLabelItem item in this.Scheduler.LabelItems)
                {
                    AppointmentLabelItem item1 = item;

                    if ((int)item1.Id == (int)this.vm.Appointment.LabelId)
                    {
                        this.cmbLabelEdit.SelectedItem = item;
                    }
                }

                // Only a Pattern loads recurrence data; the XML round trip gives RecInfo its own
                // object, so radio and weekday edits do not go into vm.Appointment.RecurrenceInfo.
                switch (this.vm.Appointment.Type)
                {
                    case AppointmentType.Pattern:
                        string recInfoAsString = vm.Appointment.RecurrenceInfo.ToXml();
                        this._OldRecurrenceInfo = new RecurrenceInfo();
                        this._OldRecurrenceInfo.FromXml(recInfoAsString);
                        this.RecInfo = this._OldRecurrenceInfo;
                        break;
                }
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }

        /// <summary>
        /// Builds an AppointmentInfo from the form without writing to vm.Appointment, though
        /// RecInfo's Start and AllDay are updated for patterns. On a conflict AppItem is null and
        /// errMsg is set; for a weekly pattern with no weekday, errMsg is set and the method
        /// returns before AppItem is assigned. Callers check errMsg before using AppItem.
        /// </summary>
        public Sydefen.Definitions.Calendar.AppointmentInfo GetAppointmentFormAppItem(ref string errMsg)
        {
            Sydefen.Definitions.Calendar.AppointmentInfo appInfo = new Sydefen.Definitions.Calendar.AppointmentInfo();

            AppointmentItem outAppItem = null;

            // Editing a single occurrence gives a ChangedOccurrence that carries the series
            // position, e.g. occurrence 3 of a daily series becomes a changed occurrence with
            // RecurrenceIndex 3 and the pattern's id as PatternId.
            if (vm.Appointment.Type == AppointmentType.Occurrence)
            {
                outAppItem = new AppointmentItem(AppointmentType.ChangedOccurrence);
                appInfo.RecurrenceIndex = vm.Appointment.RecurrenceIndex;
                appInfo.PatternId = vm.Appointment.RecurrenceInfoId.ToString();
            }
            else
            {
                outAppItem = new AppointmentItem(vm.Appointment.Type);

                // An occurrence that was already changed keeps its type and also carries the index
                // and pattern id.
                if (outAppItem.Type == AppointmentType.ChangedOccurrence)
                {
                    appInfo.RecurrenceIndex = vm.Appointment.RecurrenceIndex;
                    appInfo.PatternId = vm.Appointment.RecurrenceInfoId.ToString();
                }
            }
            

            // AppType records the type before the recurrence toggle is applied below, so
            // AppItem.Type can still move from Normal to Pattern or back.
            appInfo.AppType = outAppItem.Type;

            try
            {
                // The conflict check runs only when the scheduler forbids conflicts, and it uses
                // the picker times, not the working item's.
                if (!Scheduler.AllowAppointmentConflicts && HasConflict(dtDateFromPicker.DateTime, dtDateToPicker.DateTime))
                {
                    outAppItem = null;
                    errMsg = ResourceCache.Instance.GetString("CALENDAREDITORCONTROL", "ErrMsg_Conflict_Error");
                }
                else
                {
                  
                    outAppItem.Id = this._AppointmentCopy.Id;

                    outAppItem.AllDay = false;
                    outAppItem.Subject = this.Subject;
                    outAppItem.Start = this.dtDateFromPicker.DateTime;
                    outAppItem.End = this.dtDateToPicker.DateTime;

                    outAppItem.LabelId = this._AppointmentCopy.LabelId;
                    outAppItem.Location = this._AppointmentCopy.Location;
                    outAppItem.Description = this.Description;
                    outAppItem.CustomFields["StartValue"] = this.StartValue;
                    outAppItem.CustomFields["EndValue"] = this.EndValue;

                    // Only new appointments get these custom fields set to empty strings; for an
                    // existing one they are not set on the new item at all.
                    if (this.vm.IsNewAppointment)
                    {
                        outAppItem.CustomFields["SyncOutlook"] = String.Empty;
                        outAppItem.CustomFields["iCalImport"] = String.Empty;
                        outAppItem.CustomFields["iCalImport"] = String.Empty;
                        outAppItem.CustomFields["LocationField"] = String.Empty;
                    }

                    // ResourceId is recomputed from the working item's label with the same mapping
                    // the label handler uses.
                    outAppItem.CustomFields["ResourceId"] = this._CalendarEditorViewmodel.GetOutputIdFromAppLabel(Convert.ToInt32(_AppointmentCopy.LabelId));

                    // The toggle only switches between Normal and Pattern; Occurrence and
                    // ChangedOccurrence types pass through unchanged.
                    if (this.tglBtnRecurrence.IsChecked.Value)
                    {
                        if (outAppItem.Type == AppointmentType.Normal)
                        {
                            outAppItem.Type = AppointmentType.Pattern;
                        }
                    }
                    else
                    {
                        if (outAppItem.Type == AppointmentType.Pattern)
                        {
                            outAppItem.Type = AppointmentType.Normal;
                        }
                    }

                    if (outAppItem.Type == AppointmentType.Pattern)
                    {
                        // A weekly pattern with WeekDays equal to 0, meaning no day picked, is
                        // rejected before any recurrence data is written to the item.
                        if (this.RecInfo != null && RecInfo.Type == RecurrenceType.Weekly && this.RecInfo.WeekDays == 0)
                        {
                            errMsg = ResourceCache.Instance.GetString("CALENDAREDITORCONTROL", "ErrMsg_NoWeekday_Selected");
                            return appInfo;
                        }

                        // RecInfo is pinned to the start picker and set to not all-day, then
                        // copied into the item's RecurrenceInfo through XML, with AllDay and Start
                        // set again on the copy.
                        this.RecInfo.AllDay = false;
                        this.RecInfo.Start = this.dtDateFromPicker.DateTime;
                        outAppItem.RecurrenceInfo.FromXml(this.RecInfo.ToXml());
                        outAppItem.RecurrenceInfo.AllDay = false;
                        outAppItem.RecurrenceInfo.Start = this.RecInfo.Start;

                        // Unless the range ends by a date, the recurrence End comes from
                        // vm.Appointment's end, not from the end picker.
                        if(outAppItem.RecurrenceInfo.Range != RecurrenceRange.EndByDate)
                        { 
                            outAppItem.RecurrenceInfo.End = this.vm.Appointment.End;
                        }
                       
                        SetRecurrenceInfo();
                    }

                    // Applies only when vm.Appointment is both recurring and an occurrence; the
                    // baselines are the flags read in the constructor.
                    if (this.vm.Appointment.IsRecurring && this.vm.Appointment.IsOccurrence)
                    {
                        //Starter bzw. Endwert wurden vom Anwender geändert.
                        if (_OldStartValue != this.StartValue || _OldEndValue != this.EndValue)
                        {
                            //Nun muss in der Beschreibung geändert werden damit die neuen Werte in der DB gespeichert werden
                            if (outAppItem.Description.EndsWith(" "))
                            {
                                // The trailing space toggles each time: "Pump " becomes "Pump"
                                // here and "Pump" becomes "Pump " below, so the description always
                                // differs from its previous value.
                                outAppItem.Description = outAppItem.Description.Substring(0, outAppItem.Description.Length - 1);
                            }
                            else
                            {
                                outAppItem.Description = outAppItem.Description + " ";
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }

            appInfo.AppItem = outAppItem;

            return appInfo;
        }

        /// <summary>
        /// Returns true at the first scheduler item, other than the one whose Id compares equal to
        /// vm.Appointment.Id, whose period overlaps Start to End according to OverlappingPeriods;
        /// an exception is logged and leaves the result found so far.
        /// </summary>
        private bool HasConflict(DateTime Start, DateTime End)
        {
            bool result = false;

            try
            {
                foreach (var appItem in this.Scheduler.AppointmentItems)
                {
                    if (appItem.Id != this.vm.Appointment.Id)
                    {
                        result = DateTimeExtensions.OverlappingPeriods(Start, End, appItem.Start, appItem.End);

                        if(result)
                        { break; }
                    }
                }
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }

            return result;
        }

        private void SetRecurrenceInfo()
        {
            try
            {
                this.RecInfo.Start = this.dtDateFromPicker.DateTime;
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }

        /// <summary>
        /// Read by the opener after ShowDialog; OK and restore set it, delete and cancel do not.
        /// </summary>
        public Sydefen.Definitions.Calendar.AppointmentInfo AppInfo { get; set; }

        private void SetButtonState(AppointmentItem appItem)
        {
            // Without modify rights, or for a read-only item, delete, OK, restore and the
            // recurrence toggle are all disabled; otherwise CanDelete decides the delete button.
            if (!this._CalendarEditorViewmodel.HasModifyableRight(_CalendarEditorViewmodel.Rights) || IsReadOnly(appItem))
            {
                btnDelete.IsEnabled = false;
                btnOk.IsEnabled = false;
                btnRestoreRecurrence.IsEnabled = false;
                tglBtnRecurrence.IsEnabled = false;
            }
            else if(!CanDelete(appItem))
            { btnDelete.IsEnabled = false; }

            // Setting IsChecked to true fires the Checked handlers, so new entries also get the
            // "send" captions here.
            if (this._IsNewlyCreated)
            {
                tglBtnStartValue.IsChecked = true;
                tglBtnEndValue.IsChecked = true;
            }

            // This runs after the rights check and enables the restore button for a changed
            // occurrence only when the rights allow it and the entry is not read only.
            this.SetAppointmentTypeState(appItem.Type);
        }

        private void SetAppointmentTypeState(AppointmentType AppType)
        {
            try
            {
                // Normal and Pattern set the toggle off or on but do not re-enable it, so a
                // disable caused by rights in SetButtonState stays; setting it on for a Pattern
                // fires TglBtnRecurrence_OnChecked, which keeps the type and resyncs the radio
                // buttons.
                switch (AppType)
                {
                    case AppointmentType.Normal:
                        this.tglBtnRecurrence.IsChecked = false;
                        this.tglBtnRecurrence.Content = ResourceCache.Instance.GetString("CALENDAREDITORCONTROL", "TglBtn_Recurrence_Content_Normal");
                        this.btnRestoreRecurrence.IsEnabled = false;
                        this.stckPanelRecType.Visibility = Visibility.Collapsed;
                        break;
                    case AppointmentType.ChangedOccurrence:
                        this.tglBtnRecurrence.IsChecked = false;
                        this.tglBtnRecurrence.IsEnabled = false;
                        this.tglBtnRecurrence.Content = ResourceCache.Instance.GetString("CALENDAREDITORCONTROL", "TglBtn_Recurrence_Content_Changed_Occ");
                        this.btnRestoreRecurrence.IsEnabled = this._CalendarEditorViewmodel.HasModifyableRight(_CalendarEditorViewmodel.Rights) && !IsReadOnly(this.vm.Appointment);
                        this.stckPanelRecType.Visibility = Visibility.Collapsed;
                        break;
                    case AppointmentType.Occurrence:
                        this.tglBtnRecurrence.IsChecked = false;
                        this.tglBtnRecurrence.IsEnabled = false;
                        this.tglBtnRecurrence.Content = ResourceCache.Instance.GetString("CALENDAREDITORCONTROL", "TglBtn_Recurrence_Content_Occ");
                        this.btnRestoreRecurrence.IsEnabled = false;
                        this.stckPanelRecType.Visibility = Visibility.Collapsed;
                        break;
                    case AppointmentType.Pattern:
                        this.tglBtnRecurrence.IsChecked = true;
                        this.tglBtnRecurrence.Content = ResourceCache.Instance.GetString("CALENDAREDITORCONTROL", "TglBtn_Recurrence_Content_Rec");
                        this.btnRestoreRecurrence.IsEnabled = false;
                        this.stckPanelRecType.Visibility = Visibility.Visible;
                        break;
                }
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }

        private void SetRecurrencTypeRadioButtons()
        {
            try
            {
                // Checks the radio button that matches _RecInfo.Type and changes nothing for any
                // other recurrence type; a null _RecInfo throws, and the exception is logged.
                switch (_RecInfo.Type)
                {
                    case RecurrenceType.Daily:
                        this.rbDaily.IsChecked = true;
                        break;
                    case RecurrenceType.Monthly:
                        this.rbMonthly.IsChecked = true;
                        break;
                    case RecurrenceType.Weekly:
                        this.rbWeekly.IsChecked = true;
                        break;
                    case RecurrenceType.Yearly:
                        this.rbYearly.IsChecked = true;
                        break;
                }
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }

        private bool IsReadOnly(AppointmentItem appItem)
        {
            bool result = false;

            // The SyncOutlook text must equal "SimpleCalendarAppointment" exactly (ordinal,
            // case-sensitive) for the item to count as read only; null or any other value leaves
            // it editable.
            if ((appItem.CustomFields["SyncOutlook"] != null && appItem.CustomFields["SyncOutlook"].ToString().Equals("SimpleCalendarAppointment")))
            {
                result = true;
            }

            return result;
        }

        private bool CanDelete(AppointmentItem appItem)
        {
            bool result = true;

            if (appItem.CustomFields["SyncOutlook"] != null && appItem.CustomFields["SyncOutlook"].ToString().Equals("SimpleCalendarAppointment"))
                { result = true; }

            return result;
        }

        public void Dispose()
        {
            this.Canceled = true;
            // Closing fires Closed, so the closing command runs and vm is cleared.
            this.Close();
        }

        #endregion

        #region PropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string name)
        {
            // Raises the event for the given name and does nothing when there are no subscribers.
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion

        
        /// <summary>
        /// Still wired as a click handler even though it is marked Obsolete; it fills AppInfo the
        /// same way the restore button does, but keeps the window open when errMsg is set.
        /// </summary>
        [Obsolete]
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // DialogResult must be set before Close so the caller reading ShowDialog gets
                // true; when errMsg reports a conflict or a missing weekday, the error text is
                // shown and the dialog stays open.
                try
                {
                    var oldRecInfo = this._OldRecurrenceInfo;
                    var copypOfAppItem = this._AppointmentCopy;
                    var recInfoFromVm = this.RecInfo;
                    var refAppItemOfCalendarEditor = this.vm.Appointment;
                    AppointmentType aplTypeOrgiginal = this.OriginAppType;

                    string outError = string.Empty;

                    this.AppInfo = this.GetAppointmentFormAppItem(ref outError);
                    // AppTypeOriginal is written before errMsg is checked, so AppInfo is replaced
                    // even when the dialog stays open after an error.
                    this.AppInfo.AppTypeOriginal = this.OriginAppType;

                    if (!string.IsNullOrEmpty(outError))
                    {
                        MsgBoxesWpf.Error(this, outError);
                        return;
                    }
                    
                    this.DialogResult = true; //Muss hier aufgerufen werden.
                    this.Close();
                }
                catch (Exception exception)
                {
                    SimpleTrace.DebugError(exception.ToString());
                }
                finally
                {
                    // The finally block also runs after the early return on an error, so
                    // SuppressUpdate is false on every exit path.
                    this._CalendarEditorViewmodel.SuppressUpdate = false;
                }
            }
            catch (Exception exception)
            {
                SimpleTrace.DebugError(exception.ToString());
            }
        }

        private enum Action
        {
            Saved,
            Deleted,
            None
        }
    }
}

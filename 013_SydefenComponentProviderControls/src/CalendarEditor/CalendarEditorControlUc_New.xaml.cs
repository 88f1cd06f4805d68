/*
 * Hosts a DevExpress WPF scheduler and connects its appointment events to a
 * CalendarEditorViewModel taken from the DataContext. The Loaded handler caches that view model,
 * subscribes to its today-view and Outlook-import events and hands it the scheduler; Dispose
 * removes those subscriptions and the static language handler. User rights from HasModifyableRight
 * and HasUsableRight gate editing, deleting, importing and exporting. Appointments whose
 * SyncOutlook field is "SimpleCalendarAppointment" cannot be resized, dragged or dropped. Flags
 * set when a drag, resize or Delete key press starts are read later, on mouse-up or
 * AppointmentsUpdated, to tell the view model what changed.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using Sydefen.Definitions;
using Sydefen.ComponentProvider.ControlsVisible.WPF.CalendarEditor.Form;
using DevExpress.XtraScheduler.Outlook;
using DevExpress.Xpf.Scheduling;
using DevExpress.Xpf.Scheduling.Dialogs;
using Sydefen.ComponentProvider.ViewModelVisible.CalendarEditor;
using Sydefen.ComponentModel;
using Sydefen.Components.Resources;
using Sydefen.Definitions.Calendar;
using Sydefen.ComponentProvider.BasicControls.WPF.Common.Controls.BusyIndicator;
using Sydefen.Utils.WpfUtils;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.CalendarEditor;

/// <summary>
/// Interaktionslogik für CalendarEditorControlUc_New.xaml
/// </summary>
public partial class CalendarEditorControlUc_New : UserControl, IDisposable
{
    #region Dragging and Resizing

    /// <summary>
    /// Set when a drag starts. Scheduler1_OnAppointmentsUpdated reads and clears it, so a finished
    /// drag reaches the view model as a single TriggerExternUpdate.
    /// </summary>
    private bool IsDragging;
    /// <summary>
    /// True from an allowed resize until the next mouse-up, which commits or reverts the resize and
    /// then clears it.
    /// </summary>
    private bool IsResizing;
    /// <summary>
    /// Holds the args of the last allowed resize, so mouse-up can check the same appointment's
    /// read-only state again.
    /// </summary>
    private AppointmentItemResizeEventArgs? eResizeArgs;
    private DateTime ResizeStart;
    private DateTime ResizeEnd;
    /// <summary>
    /// Start and End as they were before the resize. This is what the view model gets when the user
    /// lacks the modify right.
    /// </summary>
    private AppointmentResizeData? _ResizeData;
    /// <summary>
    /// Cached in the Loaded handler. It stays null before Loaded or when the DataContext is not a
    /// CalendarEditorViewModel, and most toolbar handlers then return without acting.
    /// </summary>
    private CalendarEditorViewModel? vm;

    #endregion
    /// <summary>
    /// Set to true only by AppointmentEditWindow_UpdateEvent. It is public so code outside this
    /// class can read it.
    /// </summary>
    public bool IsReccurrenceRestored;
    /// <summary>
    /// True while an allowed Delete key press is pending. Key-up and
    /// Scheduler1_OnAppointmentsUpdated clear it.
    /// </summary>
    private bool KeyDeleteDown;

    public CalendarEditorControlUc_New()
    {

        // Construction errors are logged through SimpleTrace.Error instead of being thrown to
        // whoever creates the control from XAML.
        try
        {
            InitializeComponent();
            Init();

        }

        catch (Exception exception)
        {
            SimpleTrace.Error(exception.ToString());
        }
    }

    private void Init()
    {
        try
        {

            // The static event is removed before it is added, so it keeps a single subscription if
            // Init runs more than once. The static event also holds a reference to this control
            // until Dispose removes the handler.
            TranslatorDictionary.OnLanguageChanged -= TranslatorDictionary_OnLanguageChanged;
            TranslatorDictionary.OnLanguageChanged += TranslatorDictionary_OnLanguageChanged;

            // Applies the current AllowConflicts value, true by default, when the control starts.
            // OnAllowConflictsChanged runs only when the value changes, so it would not cover the
            // default.
            scheduler1.AllowAppointmentConflicts = AllowConflicts;
        }
        catch (Exception exception)
        {
            SimpleTrace.DebugError(exception.ToString());
        }
    }

    #region CalendarEditControl Events and Commands

    private void AppointmentEditWindow_UpdateEvent()
    {
        try
        {
            IsReccurrenceRestored = true;
        }
        catch (Exception exception)
        {
            SimpleTrace.DebugError(exception.ToString());
        }
    }

    private void Scheduler1_OnInitNewAppointment(object? sender, AppointmentItemEventArgs e)
    {
        try
        {
        }
        catch (Exception exception)
        {
            SimpleTrace.DebugError(exception.ToString());
        }
    }

    /// <summary>
    /// Cancelling and handling the event suppresses the scheduler's built-in context menu entirely.
    /// </summary>
    private void Scheduler1_OnPopupMenuShowing(object? sender, PopupMenuShowingEventArgs e)
    {
        e.Cancel = true;
        e.Handled = true;
    }

    public void PageSwitchOccurs()
    {
    }

    /// <summary>
    /// Replaces the built-in appointment dialog: setting Handled and Cancel stops the default
    /// window, and AppointmentEditWindow receives the scheduler's dialog view model. Only a true
    /// result sends AppInfo to the view model; false or null discards the edits.
    /// </summary>
    private void Scheduler1_OnAppointmentWindowShowing(object? sender, AppointmentWindowShowingEventArgs e)
    {        
        try
        {
            e.Handled = true;
            e.Cancel = true;

            var appEdit = new AppointmentEditWindow(e.ViewModel);

            var result = appEdit.ShowDialog(this);
            if (result is true)
            {
                AppointmentInfo ai = appEdit.AppInfo;
                // Reads the DataContext at call time rather than the cached vm field, so this also
                // works before Loaded has run.
                if (this.DataContext is CalendarEditorViewModel vm)
                {
                    vm.Update(ai);
                }
            }
        }
        catch (Exception exception)
        {
            SimpleTrace.DebugError(exception.ToString());            
        }  
    }

    /// <summary>
    /// Only records that a drag happened. The view model is told later, in
    /// Scheduler1_OnAppointmentsUpdated.
    /// </summary>
    private void Scheduler1_OnAppointmentDrag(object? sender, AppointmentItemDragDropEventArgs e)
    {
        IsDragging = true;        
    }

    

    /// <summary>
    /// A drop is allowed only with the modify right and when the first dragged appointment is not
    /// read-only; with several dragged, ViewModels[0] alone decides. If the DataContext is not the
    /// view model, e.Allow is left as it is.
    /// </summary>
    private void Scheduler1_OnAppointmentDrop(object? sender, AppointmentItemDragDropEventArgs e)
    {
        if (this.DataContext is not CalendarEditorViewModel editorViewModel)
            return;

        if (editorViewModel.HasModifyableRight(editorViewModel.Rights))
        {
            if (IsReadOnly(e.ViewModels[0].Appointment))
            {
                e.Allow = false;
                return;
            }
        }

        else
        {
            e.Allow = false;
        }
    }
    private bool CanDelete(AppointmentItem appItem)
    {

        bool allit = true;
        if (appItem.CustomFields["SyncOutlook"] != null)
            if (appItem.CustomFields["SyncOutlook"].ToString().Equals("SimpleCalendarAppointment"))
                allit = true;
        if (!String.IsNullOrEmpty(appItem.CustomFields["SyncOutlook"].ToString()))
            allit = true;
        if (!string.IsNullOrEmpty(appItem.CustomFields["iCalImport"].ToString()))
            allit = true;
        return allit;
    }

    /// <summary>
    /// An appointment is read-only when its SyncOutlook field is non-null and its text equals
    /// "SimpleCalendarAppointment" exactly. The comparison is ordinal, so
    /// "simplecalendarappointment" is not read-only. The null check guards the ToString call.
    /// </summary>
    private bool IsReadOnly(AppointmentItem appItem)
    {
        bool readOnly = false;
        if (appItem.CustomFields["SyncOutlook"] != null
            && appItem.CustomFields["SyncOutlook"].ToString().Equals("SimpleCalendarAppointment"))
            readOnly = true;
        return readOnly;
    }
    private void Scheduler1_OnCustomAllowAppointmentCreate(object? sender, AppointmentItemOperationEventArgs e)
    {

    }
    /// <summary>
    /// Deletion is allowed here in every case. Rights are checked in
    /// Scheduler1_OnBeforeAppointmentItemDelete and mainGrid_PreviewKeyDown instead.
    /// </summary>
    private void Scheduler1_OnCustomAllowAppointmentDelete(object? sender, AppointmentItemOperationEventArgs e)
    {
        e.Allow = true;
    }
    private void Scheduler1_OnCustomAllowAppointmentEdit(object? sender, AppointmentItemOperationEventArgs e)
    {
        e.Allow = true;
    }

    /// <summary>
    /// Turns off in-place editing, so appointment edits go through the dialog opened in
    /// Scheduler1_OnAppointmentWindowShowing.
    /// </summary>
    private void Scheduler1_OnCustomAllowInplaceEditor(object? sender, AppointmentItemOperationEventArgs e)
    {
        e.Allow = false;
    }

    /// <summary>
    /// Read-only appointments are refused before any state is recorded. Otherwise the original
    /// Start and End are saved before the scheduler changes them, and the commit waits until
    /// mouse-up.
    /// </summary>
    private void Scheduler1_OnAppointmentResize(object? sender, AppointmentItemResizeEventArgs e)
    {
        if (IsReadOnly(e.ViewModel.Appointment))
        {
            e.Allow = false;
            return;
        }

        IsResizing = true;

        _ResizeData = new AppointmentResizeData()
        {
            Start = e.ViewModel.Appointment.Start,
            End = e.ViewModel.Appointment.End,
            ResizeEventArgs = e
        };        
        eResizeArgs = e;
    }

    /// <summary>
    /// Finishes a resize. With the modify right, a non-read-only appointment sends
    /// AppointmentResize; without the right, the view model gets the saved _ResizeData instead. If
    /// the DataContext is not the view model, the method returns before IsResizing is cleared.
    /// </summary>
    private void Scheduler1_OnMouseUp(object? sender, MouseButtonEventArgs args)
    {
        if (this.DataContext is not CalendarEditorViewModel editorViewModel)
            return;

        if (IsResizing)
        {
            if (editorViewModel.HasModifyableRight(
                    editorViewModel.Rights))
            {
                if (!IsReadOnly(eResizeArgs.ViewModel.Appointment))
                    editorViewModel.Update(UpdateAction.AppointmentResize);
            }
            else
            {
                editorViewModel.Update(_ResizeData);                
            }
            
            IsResizing = false;
        }
    }

    /// <summary>
    /// With several appointments selected, only the one at index 0 is opened. With none selected, a
    /// new-appointment window opens.
    /// </summary>
    private void OpenAppointmentWindow()
    {
        try 
        {
            if (scheduler1.SelectedAppointments.Count > 0)
            {
                scheduler1.ShowAppointmentWindow(scheduler1.SelectedAppointments[0]);
            }

            else
            {
                scheduler1.ShowNewAppointmentWindow();
            }                
        }
        catch (Exception exception)
        {
            
        }        
    }

    /// <summary>
    /// Runs only with a cached view model and the modify right. The loading adorner is shown, the
    /// Outlook calendar paths are listed, and an empty or null list returns at once while finally
    /// still hides the adorner. Only a true dialog result imports from the chosen path.
    /// </summary>
    private void BiOutlookImport_OnItemClick(object? sender, ItemClickEventArgs e)
    {
        if (vm == null)
            return;

        if (!vm.HasModifyableRight(vm.Rights))
            return;

        LoadingAdorner.IsAdornerVisible = true;

        try
        {
            var outlookCalendarPaths = OutlookExchangeHelper
                .GetOutlookCalendarPaths();
            if (outlookCalendarPaths == null || outlookCalendarPaths.Length == 0)
                return;

            OutlookExchangeOptionsForm form = new OutlookExchangeOptionsForm(outlookCalendarPaths);
            var result = form.ShowDialog();

            if (result != null)
            {
                if (result == true)
                {
                    string calPath = form.OutlookCalendarPath;                    

                    OutLookImport(calPath);
                }
            }
        }
        catch (Exception exception)
        {
            SimpleTrace.Error(exception.ToString());
        }
        finally
        {
            LoadingAdorner.IsAdornerVisible = false;
        }
    }

    /// <summary>
    /// Raised through the view model's OnTriggerOutlookImport. It imports from the OutlookCalPath
    /// property instead of a path picked in a dialog.
    /// </summary>
    private void TriggerOutlookImport()
    {
        try
        {
            var args = new OutlookImportCommandArgs()
            {
                scheduler = scheduler1,
                OutlookCalendarPath = OutlookCalPath
            };

            if (DataContext is CalendarEditorViewModel vm)
            {
                vm.AppointmentOutlookImportCommand.Execute(args);
            }
        }
        catch (Exception exception)
        {
            SimpleTrace.Error(exception.ToString());
        }
    }

    /// <summary>
    /// Packs the scheduler and path into OutlookImportCommandArgs and runs the view model's import
    /// command. Nothing happens when the DataContext is not a CalendarEditorViewModel.
    /// </summary>
    private void OutLookImport(string calPath)
    {
        try
        {
            var args = new OutlookImportCommandArgs()
            {
                scheduler = scheduler1,
                OutlookCalendarPath = calPath
            };

            if (DataContext is CalendarEditorViewModel vm)
            {
                vm.AppointmentOutlookImportCommand.Execute(args);
            }
        }
        catch (Exception exception)
        {
            SimpleTrace.Error(exception.ToString());
        }
    }

    private void BiICalImport_OnItemClick(object? sender, ItemClickEventArgs e)
    {
        try
        {
            if (vm == null)
                return;

            if (!vm.HasModifyableRight(vm.Rights))
                return;

            // The scheduler itself is the command parameter, so the view model works on the
            // control's scheduler directly.
            vm.AppointmentICalImportCommand.Execute(scheduler1);           
        }
        catch (Exception exception)
        {
            SimpleTrace.Error(exception.ToString());
        }
    }

    private void BiICalExport_OnItemClick(object? sender, ItemClickEventArgs e)
    {
        try
        {
            if (vm == null)
                return;

            if (!vm.HasModifyableRight(vm.Rights))
                return;

            vm.AppointmentICalExportCommand.Execute(scheduler1);
        }
        catch (Exception exception)
        {
            SimpleTrace.Error(exception.ToString());
        }
    }

    /// <summary>
    /// Asks for confirmation first, and only Yes runs the delete-all command with
    /// ImportExportFilter.All. The finally block hides the adorner on every path, including No and
    /// the early returns.
    /// </summary>
    private void BiDeleteAllAppointments_OnItemClick(object? sender, ItemClickEventArgs e)
    {
        try
        {
            if (vm == null)
                return;

            if (!vm.HasModifyableRight(vm.Rights))
                return;

            var messageBoxText = ResourceCache.Instance.GetString("CALENDAREDITORCONTROL", "DeleteMessageBoxText");
            var messageBoxTitle = ResourceCache.Instance.GetString("CALENDAREDITORCONTROL", "DeleteMessageBoxTitle");                     
            var result = DXMessageBox.Show(this,messageBoxText, messageBoxTitle, MessageBoxButton.YesNo);
            if (result == MessageBoxResult.Yes)
            {
                LoadingAdorner.IsAdornerVisible = true;
                vm.AppointmentDeleteAllCommand.Execute(ImportExportFilter.All);
            }                
        }
        catch (Exception exception)
        {
            SimpleTrace.Error(exception.ToString());
        }
        finally
        {
            LoadingAdorner.IsAdornerVisible = false;
        }
    }

        #endregion

    /// <summary>
    /// Caches the view model and subscribes with remove-then-add, so firing Loaded again does not
    /// double the handlers. If the DataContext changes after Loaded, vm keeps the earlier object.
    /// </summary>
    private void CalendarEditorUc_New_Loaded(object sender, RoutedEventArgs e)
    {
        try
        {
            vm = this.DataContext as CalendarEditorViewModel;
            if (vm is not null)
            {
                vm.TriggerTodayViewEvent -= vm_TriggerTodayViewEvent;
                vm.TriggerTodayViewEvent += vm_TriggerTodayViewEvent;
                vm.OnTriggerOutlookImport -= TriggerOutlookImport;
                vm.OnTriggerOutlookImport += TriggerOutlookImport;
                vm.Scheduler = this.scheduler1;
            }
        }
        catch (Exception exception)
        {
            SimpleTrace.DebugError(exception.ToString());
        }
    }

    

    private void vm_TriggerTodayViewEvent()
    {
        try
        {
            scheduler1.Commands.GoToTodayCommand.Execute(null);
        }
        catch (Exception exception)
        {
            SimpleTrace.Error(exception.ToString());
        }
    }

    /// <summary>
    /// The parameter is not used; the culture is read again from
    /// TranslatorDictionary.CurrentCultureCode.
    /// </summary>
    private void TranslatorDictionary_OnLanguageChanged(string CurrentCultureCode)
    {
        scheduler1.Language = System.Windows.Markup.XmlLanguage.GetLanguage(TranslatorDictionary.CurrentCultureCode);
    }
    
    public bool SuppressUpdate
    {
        get => (bool)GetValue(SuppressUpdateProperty);
        set => SetValue(SuppressUpdateProperty, value);
    }

    public static readonly DependencyProperty SuppressUpdateProperty = DependencyProperty.Register("SuppressUpdate",
        typeof(bool),
        typeof(CalendarEditorControlUc_New),
        new FrameworkPropertyMetadata(true)
    );

    public bool AllowConflicts
    {
        get => (bool)GetValue(AllowConflictsProperty);
        set => SetValue(AllowConflictsProperty, value);
    }

    /// <summary>
    /// Defaults to true. Its change callback copies each new value to
    /// scheduler1.AllowAppointmentConflicts.
    /// </summary>
    public static readonly DependencyProperty AllowConflictsProperty = DependencyProperty.Register("AllowConflicts",
        typeof(bool),
        typeof(CalendarEditorControlUc_New),
        new FrameworkPropertyMetadata(true, OnAllowConflictsChanged)
    );

    private static void OnAllowConflictsChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
    {
        try
        {
            if (source is not CalendarEditorControlUc_New calendarEditor)
                return;

            calendarEditor.scheduler1.AllowAppointmentConflicts=(bool)e.NewValue;
        }
        catch (Exception exception)
        {
            SimpleTrace.Error(exception.ToString());
        }
    }

    /// <summary>
    /// Cancels the deletion when a cached view model reports no modify right. With vm null, the
    /// deletion goes ahead.
    /// </summary>
    private void Scheduler1_OnBeforeAppointmentItemDelete(object? sender, AppointmentItemCancelEventArgs CancelEventArgs)
    {
        try
        {
            if (vm == null)
                return;

            if (!vm.HasModifyableRight(vm.Rights))
            {
                CancelEventArgs.Cancel = true;
            }
        }
        catch (Exception exception)
        {
            SimpleTrace.DebugError(exception.ToString());
        }
    }

    /// <summary>
    /// The work-time dialog is owned by the parent window. A new range is applied only after a true
    /// result and only if it is non-zero and valid.
    /// </summary>
    private void BarBtnItemSetWorkTime_OnItemClick(object? sender, ItemClickEventArgs itemClickEventArgs)
    {
        try
        {
            if (!vm.HasModifyableRight(vm.Rights))
                return;

            FrmSetWorkTime frmSetWorkTime = new FrmSetWorkTime(scheduler1.WorkTime);
            frmSetWorkTime.Owner = Sydefen.Utils.WpfUtils.VisualTreeHelpers.GetParentWindow(this);
            var result = frmSetWorkTime.ShowDialog();
            if (result != null)
            {
                if (result == true)
                {
                    var timeSpanRange = frmSetWorkTime.GetNewWorkTime();
                    if (!timeSpanRange.IsZero && timeSpanRange.IsValid)
                        scheduler1.WorkTime = frmSetWorkTime.GetNewWorkTime();
                }
            }



            
            
        }
        catch (Exception exception)
        {
            SimpleTrace.DebugError(exception.ToString());
        }
    }

    private void Scheduler1_OnPreviewMouseDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
    {
        try
        {
            if(scheduler1.SelectedAppointments.Count == 0)
                return;

            var appItem = scheduler1.SelectedAppointments[0];
        }
        catch (Exception exception)
        {
            SimpleTrace.DebugError(exception.ToString());
        }
    }

    private void biAppointmentDetails_OnItemClick(object sender, ItemClickEventArgs itemClickEventArgs)
    {
        try
        {
            if (!vm.HasUsableRight(vm.Rights))
                return;            
        }
        catch (Exception exception)
        {
            SimpleTrace.DebugError(exception.ToString());
        }
    }

    /// <summary>
    /// Pending drag and Delete flags are turned into view-model updates here. A drag sends
    /// TriggerExternUpdate and a Delete key press sends AppointmentDelete; both can happen in one
    /// call, and each flag is cleared after use.
    /// </summary>
    private void Scheduler1_OnAppointmentsUpdated(object sender, EventArgs eventArgs)
    {
        try
        {
            if (IsDragging)
            {
                vm.Update(UpdateAction.TriggerExternUpdate);
                IsDragging = false;
            }

            if (KeyDeleteDown)
            {
                vm?.Update(UpdateAction.AppointmentDelete);
                KeyDeleteDown = false;
            }
        }
        catch (Exception exception)
        {
            SimpleTrace.DebugError(exception.ToString());
        }
    }

    /// <summary>
    /// Undoes the subscriptions made in Init and in the Loaded handler. Without this, the static
    /// language event would keep the control referenced.
    /// </summary>
    public void Dispose()
    {
        try
        {
            TranslatorDictionary.OnLanguageChanged -= TranslatorDictionary_OnLanguageChanged;
            if (vm is not null)
            {
                vm.TriggerTodayViewEvent -= vm_TriggerTodayViewEvent;
                vm.OnTriggerOutlookImport -= TriggerOutlookImport;
            }
        }
        catch (Exception exception)
        {
            SimpleTrace.DebugError(exception.ToString());
        }
    }

    /// <summary>
    /// Only Cancel is set, which replaces the built-in recurrence dialog with RecurrenceWindow; the
    /// dialog's result is not used here.
    /// </summary>
    private void Scheduler1_RecurrenceWindowShowing(object? sender, RecurrenceWindowShowingEventArgs e)
    {
        try
        {
            e.Cancel = true;
            var appEdit = new RecurrenceWindow(e.Appointment, e.ViewModel);

            appEdit.ShowDialog(this);
        }

        catch (Exception exception)
        {
            SimpleTrace.DebugError(exception.ToString());
        }            
    }

    #region ExtraVisibility

    /// <summary>
    /// Defaults to Visible. A change to Visible makes the scheduler apply its language again.
    /// </summary>
    public static readonly DependencyProperty ExtraVisiblilityProperty = DependencyProperty.Register(
        nameof(ExtraVisiblility),
        typeof(Visibility),
        typeof(CalendarEditorControlUc_New),
        new FrameworkPropertyMetadata(Visibility.Visible, OnExtraVisiblilityChanged)
    );
    

    public Visibility ExtraVisiblility
    {
        get => (Visibility)GetValue(ExtraVisiblilityProperty);
        set => SetValue(ExtraVisiblilityProperty, value);
    }

    private static void OnExtraVisiblilityChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
    {
        try
        {
            //Sprache muss manuell umgestellt werden aus unbekannten Gründen.            
            if (source is CalendarEditorControlUc_New calendarEditor)
            {
                // WPF raises no change when a property is set to the value it already has, so
                // Language is first set to another culture and then back. For example, "fr-fr"
                // becomes de-de and then fr-fr, while "de-de" becomes en-us and then de-de.
                if ((Visibility) e.NewValue == Visibility.Visible)
                {
                    var language = TranslatorDictionary.CurrentCultureCode;
                    if (language != "de-de")
                    {
                        calendarEditor.scheduler1.Language =
                            System.Windows.Markup.XmlLanguage.GetLanguage("de-de");
                        calendarEditor.scheduler1.Language =
                            System.Windows.Markup.XmlLanguage.GetLanguage(language);
                    }
                    else
                    {
                        calendarEditor.scheduler1.Language =
                            System.Windows.Markup.XmlLanguage.GetLanguage("en-us");
                        calendarEditor.scheduler1.Language =
                            System.Windows.Markup.XmlLanguage.GetLanguage(language);
                    }
                                                            
                }
            }
        }
        catch (Exception exception)
        {
            SimpleTrace.DebugError(exception.ToString());
        }
    }
    
    #endregion

    #region Outlook Properties

    public static readonly DependencyProperty OutlookCalPathProperty = DependencyProperty.Register(
        nameof(OutlookCalPath),
        typeof(string),
        typeof(CalendarEditorControlUc_New),
        new FrameworkPropertyMetadata(string.Empty, OnOutlookCalPathChanged)
    );
    public string OutlookCalPath
    {
        get => (string)GetValue(OutlookCalPathProperty);
        set => SetValue(OutlookCalPathProperty, value);
    }
    private static void OnOutlookCalPathChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
    {
    }

    public static readonly DependencyProperty TriggerOutlookProperty = DependencyProperty.Register(
        nameof(TriggerOutlook),
        typeof(bool),
        typeof(CalendarEditorControlUc_New),
        new FrameworkPropertyMetadata(false, OnTriggerOutlookChanged)
    );
    /// <summary>
    /// Any change of TriggerOutlook, false to true or true to false, imports from OutlookCalPath,
    /// because the new value is never checked. Setting the same value again raises nothing. The
    /// import is skipped while the DataContext is null.
    /// </summary>
    private static void OnTriggerOutlookChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
    {
        try
        {
            if (source is not CalendarEditorControlUc_New calendarEditor)
                return;

            if(calendarEditor.DataContext == null)
                return;

            calendarEditor.LoadingAdorner.IsAdornerVisible = true;

            calendarEditor.OutLookImport(calendarEditor.OutlookCalPath);            

            calendarEditor.LoadingAdorner.IsAdornerVisible = false;
        }
        catch (Exception exception)
        {
            SimpleTrace.Error(exception.ToString());
        }
    }    

    /// <summary>
    /// Exposes the bool property as text: the getter returns "True" or "False", and the setter uses
    /// Convert.ToBoolean. So "true" and "True" both work, null gives false, and other text throws
    /// FormatException.
    /// </summary>
    public string TriggerOutlook
    {
        get => GetValue(TriggerOutlookProperty)?.ToString();
        set => SetValue(TriggerOutlookProperty, Convert.ToBoolean(value));
    }
    #endregion

    private void Scheduler1_CustomAllowAppointmentResize(object? sender, AppointmentItemOperationEventArgs e)
    {
    }

    /// <summary>
    /// Refuses a drag of a read-only appointment when it starts. Scheduler1_OnAppointmentDrop
    /// checks read-only again on drop.
    /// </summary>
    private void Scheduler1_CustomAllowAppointmentDrag(object? sender, AppointmentItemOperationEventArgs e)
    {
        if (IsReadOnly(e.Appointment))
            e.Allow = false;                    
    }

    /// <summary>
    /// If a cached view model reports no usable right, Delete is marked handled so the scheduler
    /// does not delete. Otherwise, including when vm is null, the flag is set so
    /// Scheduler1_OnAppointmentsUpdated reports the delete.
    /// </summary>
    private void mainGrid_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Delete)
        {
            if (vm != null && !vm.HasUsableRight(vm.Rights))
            {
                KeyDeleteDown = false;
                e.Handled = true;
                return;
            }

            KeyDeleteDown= true;
        }
    }

    /// <summary>
    /// Clearing the flag on key-up keeps a later, unrelated AppointmentsUpdated from being reported
    /// as a delete.
    /// </summary>
    private void mainGrid_PreviewKeyUp(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Delete)
        {
            KeyDeleteDown = false;
        }
    }
}//end class

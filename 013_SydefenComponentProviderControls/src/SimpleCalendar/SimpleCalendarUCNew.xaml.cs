/*
 * A WPF editor for one weekly recurring appointment: a subject, start and end times, seven weekday
 * toggles and an output channel picked from a combo box. The control's Appointment dependency
 * property is bound two-way to the view model's Appointment when the control loads, and each
 * change of that property refills the form unless the user is editing. Any user edit sets
 * bEditMode and shows the Undo and Save panels; while that flag is set, incoming appointment
 * changes leave the form alone. Save builds a new SydefenAppointment from the form and hands it to
 * the view model, and Undo reloads the form from the bound appointment. The bFromUser flag is
 * cleared while code fills the form, so that programmatic edits do not count as user changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.XtraScheduler;
using Sydefen.ComponentProvider.ViewModelVisible.CalendarEditor;
using Sydefen.ComponentProvider.ViewModelVisible.SimpleCalendar;
using Sydefen.Components.Resources;
using Sydefen.Definitions;
using Sydefen.Definitions.Calendar;
using System.Globalization;
using System.Windows.Data;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.SimpleCalendar
{
    using TextEdit = DevExpress.Xpf.Editors.TextEdit;

    //CalendarOutput aus Definitions

    /// <summary>
    /// Interaction logic for SimpleCalendarUCNew.xaml
    /// </summary>
    public partial class SimpleCalendarUCNew : System.Windows.Controls.UserControl, IDisposable
    {
        /// <summary>
        /// Bound to the view model in SetBindings; null by default, and every change runs
        /// OnAppointmentChanged.
        /// </summary>
        public static readonly DependencyProperty AppointmentProperty =
            DependencyProperty.Register("Appointment", typeof(SydefenAppointment), typeof(SimpleCalendarUCNew),
                new FrameworkPropertyMetadata(null, OnAppointmentChanged));

        /// <summary>
        /// Receives the previous appointment when a new one arrives during an edit. Undo does not
        /// read it; it reloads from Appointment.
        /// </summary>
        private SydefenAppointment _AppointmentBackup;

        /// <summary>
        /// The channel that CreateSydefenAppointment stores as ResourceId. SetFormValues sets it
        /// from the loaded appointment and user picks in the combo box replace it.
        /// </summary>
        private CalendarOutput SelectedOutput;

        /// <summary>
        /// The form is refreshed only outside edit mode, so a value pushed by the view model cannot
        /// overwrite the user's unsaved input. During an edit only the old value is kept.
        /// </summary>
        private static void OnAppointmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                SimpleCalendarUCNew s = d as SimpleCalendarUCNew;

                if (s != null)
                {
                    if (s.bEditMode == true)
                    {
                        s._AppointmentBackup = e.OldValue as SydefenAppointment;
                    }
                    else
                    {
                        s._AppointmentBackup = null;
                        s.SetFormValues();
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Snapshot of Appointment taken in SetFormValues. CreateSydefenAppointment uses it to
        /// decide between a new and an existing appointment and to keep the uniqueName.
        /// </summary>
        private SydefenAppointment _Appointment;

        /// <summary>
        /// True from the first user change until Save or Undo.
        /// </summary>
        private bool bEditMode;

        /// <summary>
        /// A day counts as selected only at opacity exactly 1.0, so both 0.3 (set by SetWeekDay)
        /// and 0.1 (set by a click) count as off. At least one day must be on.
        /// </summary>
        private bool IsDaySettingValid
        {
            get
            {
                bool bRet = (txtSo.Opacity == 1.0 || txtMo.Opacity == 1.0 || txtTue.Opacity == 1.0 ||
                             txtWed.Opacity == 1.0 || txtThu.Opacity == 1.0 || txtFr.Opacity == 1.0 ||
                             txtSa.Opacity == 1.0);
                return bRet;
            }
        }

        /// <summary>
        /// Only checks that both editors hold a value. An end time earlier than the start time is
        /// accepted and is handled as crossing midnight in CreateSydefenAppointment.
        /// </summary>
        private bool DateIsValid
        {
            get
            {
                return (this.dtDateFrom.EditValue != null) && (this.dtDateTo.EditValue != null);
            }
        }

        /// <summary>
        /// Controls whether the Save button is enabled (in Changed) and whether Save writes
        /// anything.
        /// </summary>
        private bool IsValid
        {
            get
            {
                return (IsDaySettingValid && DateIsValid);
            }
        }

        /// <summary>
        /// A private wrapper over the dependency property. Outside code reaches it only through the
        /// binding.
        /// </summary>
        private SydefenAppointment Appointment
        {
            get
            {
                return this.GetValue(AppointmentProperty) as SydefenAppointment;
            }
            set
            {
                SetValue(AppointmentProperty, value);
            }
        }

        /// <summary>
        /// Public so it can be called from outside, and also used by the property callback and
        /// Undo.
        /// </summary>
        public void SetFormValues()
        {
            try
            {
                // Stops the editor change handlers from calling Changed while the values below are
                // written. The finally block turns the flag back on, even when an exception is
                // thrown.
                bFromUser = false;
                FillComboBox();

                // Taken before the null check, so a null appointment also clears the snapshot and
                // the next save creates a new appointment.
                _Appointment = Appointment;

                if (Appointment == null) return;

                txtSubject.EditValue = Appointment.Subject;
                dtDateFrom.EditValue = Appointment.StartTime;
                dtDateTo.EditValue = Appointment.EndTime;

                // Empty recurrence XML leaves the day toggles as they were.
                SetDays(Appointment.RecurrenceInfoXml);

                SelectedOutput = null;
                // SelectedIndex is reset to 0 after each item that does not match. With no match
                // the selection ends on the placeholder and SelectedOutput stays null, which saves
                // as no resource.
                foreach (CalendarOutput item in cmbChannels.Items)
                {
                    if (item.ID.Equals(Appointment.ResourceId))
                    {
                        cmbChannels.SelectedItem = item;
                        SelectedOutput = item as CalendarOutput;
                        break;
                    }

                    cmbChannels.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            finally
            {
                bFromUser = true;
            }
                       
        }

        /// <summary>
        /// Turns the recurrence XML into toggle states. If the WeekDays value cannot be read,
        /// GetDaysFromReccurrenceXml returns -1 and every day is shown as on.
        /// </summary>
        private void SetDays(string recInfoXml)
        {
            try
            {
                int days = -1;

                if (string.IsNullOrEmpty(recInfoXml))
                    return;

                days = GetDaysFromReccurrenceXml(recInfoXml);

                if (days >= 0)
                {
                    SetWeekDay((WeekDays)days);
                }
                else
                {
                    SetWeekDay(WeekDays.EveryDay);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
          
        }

        /// <summary>
        /// Starts true so that edits made after construction count as user changes. SetFormValues
        /// and FillComboBox(true) clear it while they fill the form.
        /// </summary>
        private bool bFromUser = true;

        /// <summary>
        /// The thread culture is set before InitializeComponent, so the date editors built there
        /// use the translator's culture.
        /// </summary>
        public SimpleCalendarUCNew()
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo(TranslatorDictionary.CurrentCultureCode);
            System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo(TranslatorDictionary.CurrentCultureCode);
            // A subscription to a static event keeps this instance reachable until Dispose removes
            // it.
            TranslatorDictionary.OnLanguageChanged += TranslatorDictionary_OnLanguageChanged;

            InitializeComponent();

            // The seven weekday text boxes act as toggle buttons.
            txtSo.PreviewMouseLeftButtonDown += swc_PreviewMouseLeftButtonDown;
            txtMo.PreviewMouseLeftButtonDown += swc_PreviewMouseLeftButtonDown;
            txtTue.PreviewMouseLeftButtonDown += swc_PreviewMouseLeftButtonDown;
            txtWed.PreviewMouseLeftButtonDown += swc_PreviewMouseLeftButtonDown;
            txtThu.PreviewMouseLeftButtonDown += swc_PreviewMouseLeftButtonDown;
            txtFr.PreviewMouseLeftButtonDown += swc_PreviewMouseLeftButtonDown;
            txtSa.PreviewMouseLeftButtonDown += swc_PreviewMouseLeftButtonDown;

            // The binding and the channel list need the DataContext, so they are set up on Loaded
            // and not here.
            this.Loaded += new RoutedEventHandler(SimpleCalendarControl_Loaded);
        }

        /// <summary>
        /// Toggles a day between on (opacity 1.0) and off (opacity 0.1, struck through). Any value
        /// other than 1.0 becomes 1.0, so a day dimmed to 0.3 by SetWeekDay turns on with one
        /// click.
        /// </summary>
        private void swc_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {

                TextEdit tEdit = sender as TextEdit;

                if (tEdit == null)
                    return;

                tEdit.Opacity = tEdit.Opacity == 1.0 ? 0.1 : 1.0;

                if (tEdit.Opacity == 0.1)
                {
                    tEdit.TextDecorations = TextDecorations.Strikethrough;
                }
                else
                {
                    tEdit.TextDecorations = null;
                }
                    // Only user clicks enter edit mode. Clicks are counted while bFromUser is
                    // true.
                    if (bFromUser)
                {
                    Changed(tEdit);
                }

                // For editors with these names, the matching date editor is enabled only while the
                // toggle is on.
                if (tEdit.Name.Equals("swcSendStartValue"))
                {
                    dtDateFrom.IsEnabled = tEdit.Opacity == 1.0;
                }
                else if (tEdit.Name.Equals("swcSendEndValue"))
                {
                    dtDateTo.IsEnabled = tEdit.Opacity == 1.0;
                }



            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            
        }

        /// <summary>
        /// The parameter is not used. The culture is read again from TranslatorDictionary and
        /// applied to the thread and to both date masks.
        /// </summary>
        private void TranslatorDictionary_OnLanguageChanged(string CurrentCultureCode)
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo(TranslatorDictionary.CurrentCultureCode);
            System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo(TranslatorDictionary.CurrentCultureCode);
            dtDateFrom.MaskCulture = System.Globalization.CultureInfo.GetCultureInfo(TranslatorDictionary.CurrentCultureCode);
            dtDateTo.MaskCulture = System.Globalization.CultureInfo.GetCultureInfo(TranslatorDictionary.CurrentCultureCode);

        }

        /// <summary>
        /// Setting the binding may fire OnAppointmentChanged and fill the form. The combo box is
        /// then filled again with change tracking turned off.
        /// </summary>
        private void SimpleCalendarControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                SetBindings();
                FillComboBox(true);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Cache of channels sorted by name. It keeps its last contents when the view model returns
        /// null.
        /// </summary>
        private List<CalendarOutput> _Outputs = new List<CalendarOutput>();

        /// <summary>
        /// Rebuilds the combo box as the placeholder followed by the cached outputs, then selects
        /// the channel of the bound appointment. With bLoaded true, the selection events raised
        /// here do not count as user changes.
        /// </summary>
        private void FillComboBox(bool bLoaded = false)
        {
            if (DataContext is SimpleCalendarViewModel svm)
            {
                var outputs = svm.GetOutputs();

                if (outputs != null)
                {
                    _Outputs = outputs.OrderBy(x => x.Name).ToList();
                }
            }

            // When called from SetFormValues (bLoaded false), the caller has already cleared the
            // flag.
            if (bLoaded == true)
                bFromUser = false;

            try
            {
                cmbChannels.Items.Clear();
                // Index 0 is a placeholder with a transparent color. CreateSydefenAppointment
                // maps a transparent color to "no resource".
                cmbChannels.Items.Add(new CalendarOutput() { Name = Components.Resources.ResourceCache.Instance.GetString("SIMPLECALENDARCONTROL", "SIMPLECLAENDARCONTROL_CmbItem_NoOutput"), OutputColor = Colors.Transparent });

                foreach (CalendarOutput op in _Outputs)
                    cmbChannels.Items.Add(op);


                // With no appointment, the placeholder is selected and the flag is restored before
                // the early return.
                if (Appointment == null)
                {
                    cmbChannels.SelectedIndex = 0;

                    if (bLoaded == true)
                        bFromUser = true;

                    return;
                }

                // Uses the same scan as SetFormValues: with no matching ID, the selection ends on
                // the placeholder.
                foreach (object item in cmbChannels.Items)
                {
                    if (( item as CalendarOutput).ID.Equals(Appointment.ResourceId))
                    {
                        cmbChannels.SelectedItem = item;
                        break;
                    }

                    cmbChannels.SelectedIndex = 0;
                }
               

               
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

            // Runs even after a caught exception, so tracking of user changes is turned back on.
            if (bLoaded == true)
                bFromUser = true;
        }

        /// <summary>
        /// A two-way binding, so the dependency property follows the view model's Appointment and
        /// assignments to the property are written back to it.
        /// </summary>
        private void SetBindings()
        {
            try
            {
                var svm = this.DataContext as SimpleCalendarViewModel;
                if (svm != null)
                {
                    Binding b = new Binding();
                    b.Source = svm;
                    b.Path = new PropertyPath("Appointment");
                    b.Mode = BindingMode.TwoWay;
                    b.UpdateSourceTrigger = UpdateSourceTrigger.Default;
                    BindingOperations.SetBinding(this, AppointmentProperty, b);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Clears every binding on this control, not just the Appointment binding.
        /// </summary>
        private void RemoveBinding()
        {
            try
            {
                BindingOperations.ClearAllBindings(this);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Returns the integer WeekDays attribute of the first RecurrenceInfo element found
        /// anywhere in the XML. It returns -1 when the string is empty, the attribute is missing,
        /// or loading or parsing fails; failures are logged.
        /// </summary>
        private int GetDaysFromReccurrenceXml(string RecurrenceInfoXml)
        {
            int weekDays = -1;

            try
            {
                if (!String.IsNullOrEmpty(RecurrenceInfoXml))
                {
                    XmlDocument doc = new XmlDocument();

                    doc.LoadXml(RecurrenceInfoXml);

                    // current Node
                    XmlNode currNode = doc.SelectSingleNode("//RecurrenceInfo");

                    foreach (XmlAttribute xa in currNode.Attributes)
                    {

                        if (xa.Name == "WeekDays")
                        {
                            // If the attribute appears more than once, the last value wins.
                            weekDays = Convert.ToInt32(xa.Value);
                        }

                    }

                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return weekDays;
        }

        /// <summary>
        /// EveryDay is tested by equality and turns every toggle on. Otherwise each flag is tested
        /// on its own: for example Monday|Friday leaves only Mo and Fr at full opacity, and the
        /// other five are dimmed to 0.3 and struck through.
        /// </summary>
        private void SetWeekDay(WeekDays days)
        {
            if (days == (WeekDays.EveryDay))
            {
                txtSo.Opacity = 1.0;
                txtSo.TextDecorations = null;

                txtMo.Opacity = 1.0;
                txtMo.TextDecorations = null;

                txtTue.Opacity = 1.0;
                txtTue.TextDecorations = null;

                txtWed.Opacity = 1.0;
                txtWed.TextDecorations = null;

                txtThu.Opacity = 1.0;
                txtThu.TextDecorations = null;

                txtFr.Opacity = 1.0;
                txtFr.TextDecorations = null;

                txtSa.Opacity = 1.0;
                txtSa.TextDecorations = null;

                return;
            }

            if ((days & (WeekDays.Sunday)) == (WeekDays.Sunday))
            {
                txtSo.Opacity = 1.0;
                txtSo.TextDecorations = null;
            }
            else
            {
                txtSo.Opacity = 0.3;
                txtSo.TextDecorations = TextDecorations.Strikethrough;
            }

            if ((days & (WeekDays.Monday)) == (WeekDays.Monday))
            {
                txtMo.Opacity = 1.0;
                txtMo.TextDecorations = null;
            }
            else
            {
                txtMo.Opacity = 0.3;
                txtMo.TextDecorations = TextDecorations.Strikethrough;
            }

            if ((days & (WeekDays.Tuesday)) == (WeekDays.Tuesday))
            {
                txtTue.Opacity = 1.0;
                txtTue.TextDecorations = null;
            }
            else
            {
                txtTue.Opacity = 0.3;
                txtTue.TextDecorations = TextDecorations.Strikethrough;
            }

            if ((days & (WeekDays.Wednesday)) == (WeekDays.Wednesday))
            {
                txtWed.Opacity = 1.0;
                txtWed.TextDecorations = null;
            }
            else
            {
                txtWed.Opacity = 0.3;
                txtWed.TextDecorations = TextDecorations.Strikethrough;
            }

            if ((days & (WeekDays.Thursday)) == (WeekDays.Thursday))
            {
                txtThu.Opacity = 1.0;
                txtThu.TextDecorations = null;
            }
            else
            {
                txtThu.Opacity = 0.3;
                txtThu.TextDecorations = TextDecorations.Strikethrough;
            }

            if ((days & (WeekDays.Friday)) == (WeekDays.Friday))
            {
                txtFr.Opacity = 1.0;
                txtFr.TextDecorations = null;
            }
            else
            {
                txtFr.Opacity = 0.3;
                txtFr.TextDecorations = TextDecorations.Strikethrough;
            }

            if ((days & (WeekDays.Saturday)) == (WeekDays.Saturday))
            {
                txtSa.Opacity = 1.0;
                txtSa.TextDecorations = null;
            }
            else
            {
                txtSa.Opacity = 0.3;
                txtSa.TextDecorations = TextDecorations.Strikethrough;
            }
        }

        /// <summary>
        /// Builds the appointment to save from the form. Exceptions are logged and the partly
        /// filled object is still returned.
        /// </summary>
        private SydefenAppointment CreateSydefenAppointment()
        {

            // Appointment !
            SydefenAppointment app = new SydefenAppointment();

            try
            {
                // A new appointment gets a Guid here, but GetReccurenceInfoXml later replaces it
                // with the recurrence Id. An existing appointment keeps its name.
                if (_Appointment == null)
                {
                    app.uniqueName = Guid.NewGuid().ToString();
                }
                else
                {
                    app.uniqueName = _Appointment.uniqueName;
                }


                // Only the time of day is taken from the editors, and it is placed on today's
                // date.
                DateTime dtFrom = DateTime.Now.Date.Add(dtDateFrom.DateTime.TimeOfDay);
                DateTime dtTo = DateTime.Now.Date.Add(dtDateTo.DateTime.TimeOfDay);

                app.StartTime = dtFrom;
                // An end time before the start time is read as crossing midnight. From 22:00 and
                // to 02:00 give a start of today at 22:00 and an end of tomorrow at 02:00. Equal
                // times give an end equal to the start.
                if (dtFrom > dtTo)
                {
                    app.EndTime = dtTo.AddDays(1);
                }
                else
                {
                    app.EndTime = dtTo;
                }

                app.StartValue = true;
                app.EndValue = true;
                app.EventType = 1;
                app.Subject = txtSubject.Text;

                // For an existing appointment, its uniqueName is written into the recurrence XML
                // as the Id, so the identity stays the same across saves.
                if (_Appointment == null)
                {
                    GetReccurenceInfoXml(app);
                }
                else
                {
                    GetReccurenceInfoXml(app, _Appointment.uniqueName);
                }

                // Matches the transparent placeholder color added in FillComboBox.
                if ((SelectedOutput == null)
                    || (SelectedOutput.OutputColor.Equals(Colors.Transparent) == true))
                {
                    app.ResourceId = null;
                }
                else
                {
                    app.ResourceId = SelectedOutput.ID;
                }



            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return app;
        }

        /// <summary>
        /// Builds a weekly recurrence with no end date on the selected days. Its Start is the full
        /// value of the start editor, not the today-based time used for StartTime.
        /// </summary>
        private void GetReccurenceInfoXml(SydefenAppointment app, string recId = null)
        {
            string reccInfoXml = null;

            RecurrenceInfo rInfo = null;

            // Neue
            rInfo = new RecurrenceInfo();
            rInfo.Start = dtDateFrom.DateTime;
            rInfo.Type = RecurrenceType.Weekly;
            rInfo.Range = RecurrenceRange.NoEndDate;
            rInfo.WeekDays = GetWeekDaysSwc();

            app.RecurrenceInfo = rInfo;
            app.RecurrenceInfoXml = rInfo.ToXml();

            // With recId, the Id inside the XML is replaced by recId. Without it, the
            // appointment's name is taken from the new recurrence's Id, so the name and the XML Id
            // agree.
            if (recId != null)
            {
                app.RecurrenceInfoXml = SetReccurenceId(recId, rInfo.ToXml());
            }
            else
            {
                app.uniqueName = app.RecurrenceInfo.Id.ToString();
            }

        }

        /// <summary>
        /// Combines every day toggle at opacity 1.0 into one flag value; for example Mo and Fr on
        /// give Monday|Friday. Assigning when empty and OR-ing otherwise gives the same result as
        /// OR-ing every time.
        /// </summary>
        private WeekDays GetWeekDaysSwc()
        {
            WeekDays weekDays = 0;

            if (txtSo.Opacity == 1.0)
                weekDays = WeekDays.Sunday;

            if (txtMo.Opacity == 1.0)
            {
                if (weekDays == 0)
                    weekDays = WeekDays.Monday;
                else
                    weekDays |= WeekDays.Monday;
            }

            if (txtTue.Opacity == 1.0)
            {
                if (weekDays == 0)
                    weekDays = WeekDays.Tuesday;
                else
                    weekDays |= WeekDays.Tuesday;
            }
            if (txtWed.Opacity == 1.0)
            {
                if (weekDays == 0)
                    weekDays = WeekDays.Wednesday;
                else
                    weekDays |= WeekDays.Wednesday;
            }

            if (txtThu.Opacity == 1.0)
            {
                if (weekDays == 0)
                    weekDays = WeekDays.Thursday;
                else
                    weekDays |= WeekDays.Thursday;
            }

            if (txtFr.Opacity == 1.0)
            {
                if (weekDays == 0)
                    weekDays = WeekDays.Friday;
                else
                    weekDays |= WeekDays.Friday;
            }

            if (txtSa.Opacity == 1.0)
            {
                if (weekDays == 0)
                    weekDays = WeekDays.Saturday;
                else
                    weekDays |= WeekDays.Saturday;
            }


            // wenn noch immer alle deaktiviert, dann auf everyday setzen.
            if (weekDays == 0)
            {
                // Fallback for no selected day. IsValid does not let Save reach this point with
                // all days off.
                weekDays = WeekDays.EveryDay;
            }

            return weekDays;
        }

        /// <summary>
        /// Replaces the Id attribute of the root RecurrenceInfo element and returns the element's
        /// XML. If anything fails, the input XML is returned unchanged and the error is logged.
        /// </summary>
        private string SetReccurenceId(string Id, string recXml)
        {
            string RecurrenceInfoXml = recXml;
            try
            {
                XmlDocument doc = new XmlDocument();

                doc.LoadXml(recXml);

                // current Node
                XmlNode currNode = doc.SelectSingleNode("RecurrenceInfo");

                currNode.Attributes["Id"].Value = Id;

                RecurrenceInfoXml = currNode.OuterXml;

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return RecurrenceInfoXml;
        }

        private void Update()
        {
        }

        /// <summary>
        /// Removes the Appointment binding and the other bindings, then unsubscribes from the
        /// static language event so the control can be collected.
        /// </summary>
        public void Dispose()
        {
            BindingOperations.ClearBinding(this, AppointmentProperty);
            RemoveBinding();
            TranslatorDictionary.OnLanguageChanged -= TranslatorDictionary_OnLanguageChanged;
        }

        /// <summary>
        /// Programmatic refills are ignored. A user pick enters edit mode and becomes the channel
        /// that Save writes.
        /// </summary>
        private void CmbChannels_OnSelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            if (bFromUser == true)
            {
                Changed(sender as BaseEdit);
                SelectedOutput = cmbChannels.SelectedItem as CalendarOutput;
            }
        }

        private void TxtSubject_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            if (bFromUser == true)
            {
                Changed(sender as BaseEdit);
            }
        }


        private void DtDateFrom_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            if (bFromUser == true)
            {
                Changed(sender as BaseEdit);
            }
        }

        private void DtDateTo_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            if (bFromUser == true)
            {
                Changed(sender as BaseEdit);
            }
        }

        /// <summary>
        /// Called for every user change. The save button reflects validity after each edit, but the
        /// Undo and Save panels stay visible even when the form is invalid.
        /// </summary>
        private void Changed(BaseEdit elem)
        {
            this.grdEditStateUndo.Visibility = System.Windows.Visibility.Visible;
            this.grdEditStateSave.Visibility = System.Windows.Visibility.Visible;
            // From here on, OnAppointmentChanged keeps the form as it is and only stores the old
            // appointment.
            bEditMode = true;

            btnSave.IsEnabled = IsValid;
        }

        /// <summary>
        /// Hides the edit panels and ends edit mode in every case, but writes the appointment only
        /// when the form is valid.
        /// </summary>
        private void Save()
        {
            try
            {
                this.grdEditStateUndo.Visibility = System.Windows.Visibility.Collapsed;
                this.grdEditStateSave.Visibility = System.Windows.Visibility.Collapsed;

                if (IsValid)
                {
                    SetNewSydefenAppointment();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            finally
            {

                bEditMode = false;
            }

        }

        /// <summary>
        /// Drops the user's input by refilling from the bound appointment, which may have changed
        /// during the edit, or by clearing the form when there is none.
        /// </summary>
        private void Undo()
        {
            try
            {

                this.grdEditStateUndo.Visibility = System.Windows.Visibility.Collapsed;
                this.grdEditStateSave.Visibility = System.Windows.Visibility.Collapsed;
                bEditMode = false;

                if (Appointment != null)
                {
                    SetFormValues();
                }
                else
                {
                    SetEmpty();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            finally
            {

                bEditMode = false;
            }

        }

        /// <summary>
        /// Clears the dates and subject, turns every day on and selects the placeholder channel. It
        /// does not clear bFromUser first.
        /// </summary>
        private void SetEmpty()
        {
            try
            {
                dtDateFrom.EditValue = null;
                dtDateTo.EditValue = null;
                txtSubject.EditValue = null;

                txtSo.Opacity = 1.0;
                txtSo.TextDecorations = null;

                txtMo.Opacity = 1.0;
                txtMo.TextDecorations = null;

                txtTue.Opacity = 1.0;
                txtTue.TextDecorations = null;

                txtWed.Opacity = 1.0;
                txtWed.TextDecorations = null;

                txtThu.Opacity = 1.0;
                txtThu.TextDecorations = null;

                txtFr.Opacity = 1.0;
                txtFr.TextDecorations = null;

                txtSa.Opacity = 1.0;
                txtSa.TextDecorations = null;

                cmbChannels.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        private void BtnUndo_Click(object sender, RoutedEventArgs e)
        {
            this.Undo();
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Save();
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

        }

        /// <summary>
        /// Does nothing unless the DataContext is a SimpleCalendarViewModel whose rights allow
        /// changes. No message is shown in either case.
        /// </summary>
        private void SetNewSydefenAppointment()
        {
            try
            {
                if (!(this.DataContext is SimpleCalendarViewModel svm))
                {
                    return;
                }

                if (svm.HasModifyableRight(svm.Rights) == true)
                {
                    svm.SetSydefenAppointment(CreateSydefenAppointment());
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// In the editor, an empty channel cache is loaded again when the combo box is clicked.
        /// FillComboBox(true) then rebuilds the list without counting the rebuild as a user change.
        /// </summary>
        private void CmbChannels_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (AppFunctions.IsEditor() && _Outputs.Count == 0)
                {
                    var outputs = (this.DataContext as SimpleCalendarViewModel)?.GetOutputs();

                    _Outputs = outputs.OrderBy(x => x.Name).ToList(); ;

                    FillComboBox(true);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
    }
}

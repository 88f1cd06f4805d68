/*
 * Dialog window that edits one weekly recurring switching appointment held by a
 * SimpleCalendarViewModel found in its DataContext. On load it reads the stored appointment and
 * the available outputs from the view model. It then fills the channel list, the start and end
 * times, the two send-value switches and the seven weekday switches. Each switch is a text editor
 * whose on/off state is its opacity: 1 is on, 0.1 is off and struck through. OK validates the
 * input, builds an appointment with a weekly, open-ended DevExpress RecurrenceInfo and hands it
 * back through SetSydefenAppointment; Delete hands back null instead.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using DevExpress.XtraScheduler;
using Sydefen.Components.Resources;
using Sydefen.ComponentProvider.ViewModelVisible.CalendarEditor;
using Sydefen.ComponentProvider.ViewModelVisible.SimpleCalendar;
using Sydefen.Definitions;
using Sydefen.Definitions.Calendar;
using Sydefen.Utils.WpfUtils;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.SimpleCalendar;


public partial class AppointmentForm : ThemeAwareWindow, System.ComponentModel.INotifyPropertyChanged
{
    /// <summary>
    /// Tells the form's bindings that CultureSetting changed.
    /// </summary>
    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Raises PropertyChanged for the given name; within this class only the CultureSetting setter
    /// calls it.
    /// </summary>
    private void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Appointment read from the view model on load; null means the form creates a new one. It
    /// decides whether CreateSydefenAppointment keeps an existing uniqueName and whether Delete
    /// does anything.
    /// </summary>
    private SydefenAppointment _Appointment = null;
    /// <summary>
    /// Channel chosen in the combo box, kept in step by CmbChannels_OnSelectedIndexChanged. When
    /// saving, null and the Transparent placeholder both give no ResourceId.
    /// </summary>
    private CalendarOutput SelectedOutput = null;
    /// <summary>
    /// Outputs from the view model sorted by Name; they follow the placeholder in the combo box.
    /// </summary>
    private List<CalendarOutput> _Outputs = new List<CalendarOutput>();

    /// <summary>
    /// Culture named by TranslatorDictionary.CurrentCultureCode, looked up again on each read; the
    /// constructor uses it for the end date's mask culture.
    /// </summary>
    public CultureInfo CultureInfoSetting
    {
        get
        {
            return System.Globalization.CultureInfo.GetCultureInfo(Sydefen.Components.Resources.TranslatorDictionary.CurrentCultureCode);
        }
    }

    private XmlLanguage _CultureSetting = System.Windows.Markup.XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentUICulture.IetfLanguageTag);
    /// <summary>
    /// XML language given to both date editors; the setter raises PropertyChanged so bindings to it
    /// refresh.
    /// </summary>
    public XmlLanguage CultureSetting
    {
        get { return _CultureSetting; }
        set
        {
            _CultureSetting = value;
            OnPropertyChanged("CultureSetting");
        }
    }

    /// <summary>
    /// True when at least one weekday switch is on, meaning its opacity is exactly 1; OK refuses to
    /// save otherwise.
    /// </summary>
    private bool IsDaySettingValid
    {
        get
        {
            return swcSunday.Opacity == 1 || swcMonday.Opacity == 1 || swcTuesday.Opacity == 1 ||
                   swcWednesday.Opacity == 1 || swcThursday.Opacity == 1 || swcFriday.Opacity == 1 ||
                   swcSaturday.Opacity == 1;
        }
    }

    /// <summary>
    /// CultureSetting is set before InitializeComponent and then passed to both date editors. One
    /// handler serves all nine switches, and AppointmentForm_OnClosed removes each of them again.
    /// </summary>
    public AppointmentForm()
    {
        CultureSetting = System.Windows.Markup.XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentUICulture.IetfLanguageTag);
        InitializeComponent();
        dtDateFrom.Language = CultureSetting;
        dtDateTo.Language = CultureSetting;
        dtDateTo.MaskCulture = new CultureInfo(CultureInfoSetting.IetfLanguageTag);
        Loaded += AppointmentForm_Loaded;
        swcSunday.PreviewMouseLeftButtonDown += swc_PreviewMouseLeftButtonDown;
        swcMonday.PreviewMouseLeftButtonDown += swc_PreviewMouseLeftButtonDown;
        swcTuesday.PreviewMouseLeftButtonDown += swc_PreviewMouseLeftButtonDown;
        swcWednesday.PreviewMouseLeftButtonDown += swc_PreviewMouseLeftButtonDown;
        swcThursday.PreviewMouseLeftButtonDown += swc_PreviewMouseLeftButtonDown;
        swcFriday.PreviewMouseLeftButtonDown += swc_PreviewMouseLeftButtonDown;
        swcSaturday.PreviewMouseLeftButtonDown += swc_PreviewMouseLeftButtonDown;
        swcSendStartValue.PreviewMouseLeftButtonDown += swc_PreviewMouseLeftButtonDown;
        swcSendEndValue.PreviewMouseLeftButtonDown += swc_PreviewMouseLeftButtonDown;
    }

    /// <summary>
    /// Flips a switch between on (opacity 1, plain text) and off (0.1, struck through); any opacity
    /// other than exactly 1 counts as off and flips to 1. The send-start and send-end switches also
    /// enable or disable their date editor, so a time can be edited only while its value is sent.
    /// </summary>
    private void swc_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        try
        {
            if (sender is not DevExpress.Xpf.Editors.TextEdit txtEditor)
            {
                return;
            }

            txtEditor.Opacity = txtEditor.Opacity == 1 ? 0.1 : 1;
            txtEditor.TextDecorations = txtEditor.Opacity == 1 ? null : TextDecorations.Strikethrough;
            if (txtEditor.Name.Equals("swcSendStartValue"))
            {
                dtDateFrom.IsEnabled = txtEditor.Opacity == 1;
            }
            else if (txtEditor.Name.Equals("swcSendEndValue"))
            {
                dtDateTo.IsEnabled = txtEditor.Opacity == 1;
            }
        }
        catch (Exception ex)
        {
          SimpleTrace.Error(ex.ToString());
        }
    }

    /// <summary>
    /// Runs when the window is shown. The thread cultures are set to the translator's culture
    /// before the title is read from resources. Without a SimpleCalendarViewModel as DataContext
    /// the form stays unfilled.
    /// </summary>
    private void AppointmentForm_Loaded(object sender, RoutedEventArgs e)
    {
        try
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo(TranslatorDictionary.CurrentCultureCode);
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(TranslatorDictionary.CurrentCultureCode);
            Title = ResourceCache.Instance.GetString("SIMPLECALENDARCONTROL", "SIMPLECALENDARCONTROL_AppFrm_Title");
            if (DataContext is not SimpleCalendarViewModel vm)
            {
                return;
            }

            _Appointment = vm.GetSydefenAppointment();
            var outputs = vm.GetOutputs();
            // Sorting here fixes the combo order; SetFormValues later puts the placeholder before
            // these items at index 0.
            _Outputs = outputs.OrderBy(x => x.Name).ToList();
            SetFormValues(_Appointment,_Outputs);
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
        }    
    }

    /// <summary>
    /// Fills the controls from the appointment. With a null appointment only the channel list is
    /// filled and the placeholder selected; every other control keeps its XAML state.
    /// </summary>
    private void SetFormValues(SydefenAppointment appointment, List<CalendarOutput> outputs)
    {
        try
        {
            // Index 0 is a "no output" placeholder marked by a Transparent colour.
            // CreateSydefenAppointment maps that colour to a null ResourceId, so a real output
            // with a Transparent colour would also be saved without a channel.
            cmbChannels.Items.Add(new CalendarOutput()
            {
                Name =
                    ResourceCache.Instance.GetString("SIMPLECALENDARCONTROL",
                        "SIMPLECLAENDARCONTROL_CmbItem_NoOutput"),
                OutputColor = System.Windows.Media.Colors.Transparent
            });
            // Adds the _Outputs field rather than the outputs parameter; AppointmentForm_Loaded
            // passes that same list.
            foreach (var item in _Outputs)
            {
                cmbChannels.Items.Add(item);
            }

            if (appointment == null)
            {
                cmbChannels.SelectedIndex = 0;
                return;
            }

            // Selects the first item whose ID equals the stored ResourceId. Each non-matching item
            // resets the selection to the placeholder, so when nothing matches the placeholder
            // stays selected.
            foreach (var item in cmbChannels.Items)
            {
                if((item as CalendarOutput).ID.Equals(appointment.ResourceId))
                {
                    cmbChannels.SelectedItem = item;
                    break;
                }
                cmbChannels.SelectedIndex = 0;
            }

            dtDateFrom.DateTime = appointment.StartTime.AddTicks(1);
            dtDateTo.DateTime = appointment.EndTime.AddTicks(1);
            // Send switches are restored from the stored flags by opacity alone.
            swcSendStartValue.Opacity = appointment.StartValue ? 1 : .1;
            swcSendEndValue.Opacity = appointment.EndValue ? 1 : .1;
            txtSubject.Text = appointment.Subject;
            // -1 means no usable WeekDays attribute; the weekday switches then keep their XAML
            // state.
            var dayValue = GetDaysFromReccurrenceXml(appointment.RecurrenceInfoXml);
            if (dayValue != -1)
            {
                SetWeekDaySwc((WeekDays)dayValue);
            }
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
        }
    }    

    /// <summary>
    /// Checks run in a fixed order: view model, rights, at least one day, both dates, then send
    /// values. Each failed check returns and leaves the dialog open.
    /// </summary>
    private void BtnOk_OnClick(object sender, RoutedEventArgs e)
    {
        try
        {
            if (DataContext is not SimpleCalendarViewModel vm)
            {
                return;
            }

            if (!vm.HasModifyableRight(vm.Rights))
            {
                return;
            }

            if (!IsDaySettingValid)
            {
                MessageBox.Show(ResourceCache.Instance.GetString("SIMPLECALENDARCONTROL", "SIMPLECLAENDARCONTROL_MsgBoxText_NoWeekDay"),ResourceCache.Instance.GetString("SIMPLECALENDARCONTROL", "SIMPLECLAENDARCONTROL_MsgBoxTitle_NoWeekDay"));
                return;
            }

            if (dtDateFrom.EditValue == null || dtDateTo.EditValue == null)
            {
                MessageBox.Show(ResourceCache.Instance.GetString("SIMPLECALENDARCONTROL", "SIMPLECLAENDARCONTROL_MsgBoxText_NoDate"),ResourceCache.Instance.GetString("SIMPLECALENDARCONTROL", "SIMPLECLAENDARCONTROL_MsgBoxTitle_NoDate"));
                return;
            }

            // Only the time of day is kept; both values are moved onto today's date. Example: from
            // 22:00 to 06:00 gives today 22:00 and today 06:00, so the next step moves the end to
            // tomorrow 06:00. Equal times are not shifted and give a zero-length span. These
            // assignments happen before the send-value check, so they stay in the editors even
            // when that check fails.
            dtDateFrom.DateTime = DateTime.Now.Date.Add(dtDateFrom.DateTime.TimeOfDay);
            dtDateTo.DateTime = DateTime.Now.Date.Add(dtDateTo.DateTime.TimeOfDay);
            if (dtDateFrom.DateTime > dtDateTo.DateTime)
            {
                dtDateTo.DateTime = dtDateTo.DateTime.AddDays(1);
            }

            // At least one of the start and end values must be sent.
            if (swcSendStartValue.Opacity != 1 && swcSendEndValue.Opacity != 1)
            {
                MessageBox.Show(ResourceCache.Instance.GetString("SIMPLECALENDARCONTROL", "SIMPLECLAENDARCONTROL_MsgBoxText_NoStartEndValue"),ResourceCache.Instance.GetString("SIMPLECALENDARCONTROL", "SIMPLECLAENDARCONTROL_MsgBoxTitle_NoStartEndValue"));
                return;
            }

            // SetNewSydefenAppointment rethrows on failure. DialogResult is then never set and the
            // window stays open, and the error is logged there and again in the catch below.
            SetNewSydefenAppointment();
            DialogResult = true;
            Close();
        }
        catch (Exception ex)
        {
          SimpleTrace.Error(ex.Message);
        }
    }

    /// <summary>
    /// Lets code outside the window close it as a cancel, the same way the Cancel button does.
    /// </summary>
    public void CloseWithCancel()
    {
        this.DialogResult = false;
        Close();
    }
    private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
    {
        this.DialogResult = false;
        Close();
    }

    /// <summary>
    /// Passes the built appointment to the view model. Exceptions are logged and rethrown so that
    /// BtnOk_OnClick skips closing.
    /// </summary>
    private void SetNewSydefenAppointment()
    {
        try
        {
            if (this.DataContext is SimpleCalendarViewModel vm)
            {
                vm.SetSydefenAppointment(CreateSydefenAppointment());
            }
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
            throw;
        }    
    }    

    /// <summary>
    /// Builds the appointment from the controls. An existing appointment keeps its uniqueName,
    /// which also becomes the Id inside its recurrence XML. On error the message is logged and the
    /// partly filled object is still returned.
    /// </summary>
    private SydefenAppointment CreateSydefenAppointment()
    {
        SydefenAppointment retApp = new SydefenAppointment();
        try
        {
            if (_Appointment == null)
            {
                retApp.uniqueName = Guid.NewGuid().ToString();
            }
            else
            {
                retApp.uniqueName = _Appointment.uniqueName;
            }
            retApp.StartTime = dtDateFrom.DateTime;
            retApp.EndTime = dtDateTo.DateTime;
            retApp.StartValue = swcSendStartValue.Opacity == 1 ? true : false;
            retApp.EndValue = swcSendEndValue.Opacity == 1 ? true : false;
            retApp.EventType = 1;
            retApp.Subject = txtSubject.Text;
            if (_Appointment == null)
            {
                GetReccurenceInfoXml(retApp);
            }
            else
            {
                GetReccurenceInfoXml(retApp,_Appointment.uniqueName);
            }
            
            // A null SelectedOutput (nothing selected) and the placeholder both give no
            // ResourceId.
            if (SelectedOutput == null || SelectedOutput.OutputColor.Equals(System.Windows.Media.Colors.Transparent))
            {
                retApp.ResourceId = null;
            }
            else
            {
                retApp.ResourceId= SelectedOutput.ID;
            }
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
        }
        return retApp;
    }

    /// <summary>
    /// Builds a weekly recurrence with no end date, starting at the From date and using the days
    /// taken from the switches. It stores both the object and its XML on app. With recId, only the
    /// XML's Id attribute is replaced by recId; the RecurrenceInfo object keeps its own Id.
    /// </summary>
    private void GetReccurenceInfoXml(SydefenAppointment app,string recId = null)
    {
        RecurrenceInfo recurrenceInfo = null;

        recurrenceInfo = new RecurrenceInfo();
        recurrenceInfo.Start = dtDateFrom.DateTime;
        recurrenceInfo.Type = RecurrenceType.Weekly;
        recurrenceInfo.Range = RecurrenceRange.NoEndDate;
        recurrenceInfo.WeekDays = GetWeekDaysSwc();
        app.RecurrenceInfo = recurrenceInfo;
        app.RecurrenceInfoXml = recurrenceInfo.ToXml();
        if (recId != null)
        {
            app.RecurrenceInfoXml = SetReccurenceId(recId, recurrenceInfo.ToXml());
        }
        else
        {
            // This overwrites the Guid set earlier in CreateSydefenAppointment, so a new switch's
            // uniqueName matches the Id in its XML.
            app.uniqueName = app.RecurrenceInfo.Id.ToString();
        }
    }

    /// <summary>
    /// Parses recXml, sets the Id attribute of the root RecurrenceInfo element and returns that
    /// element's XML. If parsing fails or the element or attribute is missing, the error is logged
    /// and recXml comes back unchanged.
    /// </summary>
    private string SetReccurenceId(string Id, string recXml)
    {
        var retXml = recXml;
        try
        {
            System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
            xml.LoadXml(recXml);
            var node = xml.SelectSingleNode("RecurrenceInfo");
            node.Attributes["Id"].Value = Id;
            retXml = node.OuterXml;
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
        }
        return retXml;     
    }    

    /// <summary>
    /// Sets each weekday switch from the flags in days: a set flag turns the switch on (opacity 1,
    /// no strikethrough) and a cleared flag turns it off.
    /// </summary>
    private void SetWeekDaySwc(WeekDays days)
    {
        swcSunday.Opacity = ((days & WeekDays.Sunday) == WeekDays.Sunday) ? 1 : .1;
        swcSunday.TextDecorations = swcSunday.Opacity == 1 ? null : TextDecorations.Strikethrough;
        swcMonday.Opacity = ((days & WeekDays.Monday) == WeekDays.Monday) ? 1 : .1;
        swcMonday.TextDecorations = swcMonday.Opacity == 1 ? null : TextDecorations.Strikethrough;
        swcTuesday.Opacity = ((days & WeekDays.Tuesday) == WeekDays.Tuesday) ? 1 : .1;
        swcTuesday.TextDecorations = swcTuesday.Opacity == 1 ? null : TextDecorations.Strikethrough;
        swcWednesday.Opacity = ((days & WeekDays.Wednesday) == WeekDays.Wednesday) ? 1 : .1;
        swcWednesday.TextDecorations = swcWednesday.Opacity == 1 ? null : TextDecorations.Strikethrough;
        swcThursday.Opacity = ((days & WeekDays.Thursday) == WeekDays.Thursday) ? 1 : .1;
        swcThursday.TextDecorations = swcThursday.Opacity == 1 ? null : TextDecorations.Strikethrough;
        swcFriday.Opacity = ((days & WeekDays.Friday) == WeekDays.Friday) ? 1 : .1;
        swcFriday.TextDecorations = swcFriday.Opacity == 1 ? null : TextDecorations.Strikethrough;
        swcSaturday.Opacity = ((days & WeekDays.Saturday) == WeekDays.Saturday) ? 1 : .1;
        swcSaturday.TextDecorations = swcSaturday.Opacity == 1 ? null : TextDecorations.Strikethrough;
    }

    /// <summary>
    /// Combines the days whose switch is on into one WeekDays value by OR; for example, Monday and
    /// Friday on gives Monday | Friday. With no day on it returns EveryDay, but through the OK
    /// button that case is not reached, since IsDaySettingValid must pass first.
    /// </summary>
    private WeekDays GetWeekDaysSwc()
    {
        var result = WeekDays.None;
        if(swcSunday.Opacity == 1)
        {
            result = WeekDays.Sunday;
        }

        if (swcMonday.Opacity == 1)
        {
            if (result == WeekDays.None)
            {
                result = (WeekDays.Monday);
            }
            else
            {
                result |= (WeekDays.Monday);
            }
        }

        if (swcTuesday.Opacity == 1)
        {
            if (result == WeekDays.None)
            {
                result = (WeekDays.Tuesday);
            }
            else
            {
                result |= (WeekDays.Tuesday);
            }
        }

        if (swcWednesday.Opacity == 1)
        {
            if (result == WeekDays.None)
            {
                result = (WeekDays.Wednesday);
            }
            else
            {
                result |= (WeekDays.Wednesday);
            }
        }

        if (swcThursday.Opacity == 1)
        {
            if (result == WeekDays.None)
            {
                result = (WeekDays.Thursday);
            }
            else
            {
                result |= (WeekDays.Thursday);
            }
        }

        if (swcFriday.Opacity == 1)
        {
            if (result == WeekDays.None)
            {
                result = (WeekDays.Friday);
            }
            else
            {
                result |= (WeekDays.Friday);
            }
        }

        if (swcSaturday.Opacity == 1)
        {
            if (result == WeekDays.None)
            {
                result = (WeekDays.Saturday);
            }
            else
            {
                result |= (WeekDays.Saturday);
            }
        }

        if (swcSaturday.Opacity == 1)
        {
            if (result == WeekDays.None)
            {
                result = (WeekDays.Saturday);
            }
            else
            {
                result |= (WeekDays.Saturday);
            }
        }

        if (result == WeekDays.None)
        {
            result = WeekDays.EveryDay;
        }
        return result;
    }    

    /// <summary>
    /// Reads the WeekDays attribute of the first RecurrenceInfo element anywhere in the XML as an
    /// integer. It returns -1 for null or empty XML, a missing attribute, or a parse or conversion
    /// error, which is logged.
    /// </summary>
    private int GetDaysFromReccurrenceXml(string RecurrenceInfoXml)
    {
        int daysValue = -1;
        try
        {
            if (!string.IsNullOrEmpty(RecurrenceInfoXml))
            {
                System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
                xml.LoadXml(RecurrenceInfoXml);
                var node = xml.SelectSingleNode("//RecurrenceInfo");
                foreach (System.Xml.XmlAttribute att in node.Attributes)
                {
                    if (att.Name == "WeekDays")
                    {
                        daysValue = Convert.ToInt32(att.Value);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());

        }

        return daysValue;
    }

    /// <summary>
    /// Does nothing for a new appointment. After a Yes answer it passes null to the view model and
    /// closes without setting DialogResult, so the deletion reaches the caller only through that
    /// null.
    /// </summary>
    private void BtnDelete_OnClick(object sender, RoutedEventArgs e)
    {
        try
        {
            if (DataContext is not SimpleCalendarViewModel vm || _Appointment == null)
            {
                return;
            }

            string caption = ResourceCache.Instance.GetString("SIMPLECALENDARCONTROL", "SIMPLECLAENDARCONTROL_MsgBoxTitle_Delete");
            string messageBoxText = ResourceCache.Instance.GetString("SIMPLECALENDARCONTROL", "SIMPLECLAENDARCONTROL_MsgBoxText_Delete");
            MessageBoxResult result = MessageBox.Show(messageBoxText, caption, MessageBoxButton.YesNo);
            if (result == MessageBoxResult.Yes)
            {
                vm.SetSydefenAppointment(null);
                Close(); 
            }    
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
        }
    }

    /// <summary>
    /// Keeps SelectedOutput in step with the combo box; a selection that is not a CalendarOutput
    /// gives null.
    /// </summary>
    private void CmbChannels_OnSelectedIndexChanged(object sender, RoutedEventArgs e)
    {
        try
        {
            SelectedOutput = cmbChannels.SelectedItem as CalendarOutput;
        }
        catch (Exception ex)
        {
           SimpleTrace.Error(ex.ToString());
        }
    }

    /// <summary>
    /// Opens the date editor's popup on a left click. A sender that is not a DateEdit throws, which
    /// is caught and logged.
    /// </summary>
    private void DtDate_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        try
        {
            (sender as DevExpress.Xpf.Editors.DateEdit).IsPopupOpen = true;
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.Message);
        }
    }    

    /// <summary>
    /// Removes the handlers that the constructor attached.
    /// </summary>
    private void AppointmentForm_OnClosed(object sender, EventArgs e)
    {
        Loaded -= AppointmentForm_Loaded;
        swcSunday.PreviewMouseLeftButtonDown -= swc_PreviewMouseLeftButtonDown;
        swcMonday.PreviewMouseLeftButtonDown -= swc_PreviewMouseLeftButtonDown;
        swcTuesday.PreviewMouseLeftButtonDown -= swc_PreviewMouseLeftButtonDown;
        swcWednesday.PreviewMouseLeftButtonDown -= swc_PreviewMouseLeftButtonDown;
        swcThursday.PreviewMouseLeftButtonDown -= swc_PreviewMouseLeftButtonDown;
        swcFriday.PreviewMouseLeftButtonDown -= swc_PreviewMouseLeftButtonDown;
        swcSaturday.PreviewMouseLeftButtonDown -= swc_PreviewMouseLeftButtonDown;
        swcSendStartValue.PreviewMouseLeftButtonDown -= swc_PreviewMouseLeftButtonDown;
        swcSendEndValue.PreviewMouseLeftButtonDown -= swc_PreviewMouseLeftButtonDown;
    }
}

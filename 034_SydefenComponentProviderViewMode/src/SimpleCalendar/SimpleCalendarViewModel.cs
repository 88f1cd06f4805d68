namespace Sydefen.ComponentProvider.ViewModelVisible.SimpleCalendar
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using DevExpress.XtraScheduler;
    using Sydefen.ComponentModel;
    using Sydefen.ComponentProvider.ViewModelVisible.CalendarEditor;
    using Sydefen.DataPackets;
    using Sydefen.DataPackets.Calendar;
    using Sydefen.Definitions;
    using Sydefen.Definitions.Calendar;
    using Sydefen.Definitions.Graphic;
    using Sydefen.Definitions.Info;
    using Sydefen.Definitions.Rights;
    using Sydefen.Layer.Communication.Facade;

    /// <summary>
    /// View model of the simple calendar: one weekly switching time of a linked calendar. The
    /// component sends the calendar's outputs and the one appointment it keeps (none before the
    /// first save); the control shows it (old style: read only, a click opens the appointment
    /// window; new style: edited in place) and hands a new or changed appointment, or null to
    /// delete it, to SetSydefenAppointment, which sends it to the component.
    /// </summary>
    public class SimpleCalendarViewModel : SydefenVisibleComponentViewModel
    {
        #region Attributes
        private readonly object _Lock = new object();
        private List<CalendarOutput> _Outputs = new List<CalendarOutput>();
        private SydefenAppointment _Appointment;
        private bool _IgnoreUserManagement;
        /// <summary>
        /// The border the designer set, kept while the channel's colour is shown instead.
        /// </summary>
        private GraphicInfo _DesignBorderBrush;
        private bool _ChannelBorderShown;
        #endregion Attributes

        #region Properties
        /// <summary>
        /// Shows the lock sign: the appointment can only be changed after unlocking.
        /// </summary>
        public bool LockOperation
        {
            get { return (bool)GetValue("LockOperation"); }
            set { SetValue("LockOperation", value); }
        }

        /// <summary>
        /// In the client the border takes the colour of the appointment's output.
        /// </summary>
        public bool SetBorderChannelColor
        {
            get { return (bool)GetValue("SetBorderChannelColor"); }
            set { SetValue("SetBorderChannelColor", value); }
        }

        /// <summary>
        /// The new layout (edited in place) instead of the old one (read only, edited in a window).
        /// </summary>
        public bool NewStyle
        {
            get { return (bool)GetValue("NewStyle"); }
            set { SetValue("NewStyle", value); OnPropertyChanged("NewStyle"); OnPropertyChanged("SimpleCalendarStyle"); }
        }

        /// <summary>
        /// The layout the control shows, as the name of a SimpleCalendarType.
        /// </summary>
        public string SimpleCalendarStyle
        {
            get { return (NewStyle ? SimpleCalendarType.DateRangeVMV : SimpleCalendarType.Appointment).ToString(); }
        }

        /// <summary>
        /// The appointment the component keeps; null when there is none yet or it was deleted.
        /// </summary>
        public SydefenAppointment Appointment
        {
            get { return _Appointment; }
            set
            {
                _Appointment = value;
                OnPropertyChanged("Appointment");
                ShowChannelBorder();
            }
        }
        #endregion Properties

        #region Properties of the view model
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            AddProperty("LockOperation", typeof(bool), 0, false);
            AddProperty("SetBorderChannelColor", typeof(bool), 0, false);
            AddProperty("NewStyle", typeof(bool), 0, false);
            Rights.ActivationFlags = (byte)(
                (byte)RightsActivationStates.Operation |
                (byte)RightsActivationStates.ProjectSettings |
                (byte)RightsActivationStates.DesignerSettings);
        }

        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            bool bReturn = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
            if (bReturn)
            {
                if (sInternalPropertyName == "BorderBrush")
                {
                    // A border set now is the designer's: the channel colour goes over it again.
                    _ChannelBorderShown = false;
                    ShowChannelBorder();
                }
                return true;
            }
            try
            {
                switch (sInternalPropertyName)
                {
                    case "LockOperation":
                        LockOperation = Convert.ToBoolean(Value);
                        ShowLock();
                        bReturn = true;
                        break;
                    case "SetBorderChannelColor":
                        SetBorderChannelColor = Convert.ToBoolean(Value);
                        ShowChannelBorder();
                        bReturn = true;
                        break;
                    case "NewStyle":
                        NewStyle = Convert.ToBoolean(Value);
                        bReturn = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                bReturn = false;
            }
            return bReturn;
        }

        public override void AfterLoad()
        {
            base.AfterLoad();
            ShowLock();
            OnPropertyChanged("SimpleCalendarStyle");
        }

        private void ShowLock()
        {
            IsLockedBySp = LockOperation ? Visibility.Visible : Visibility.Collapsed;
        }
        #endregion Properties of the view model

        #region For the controls
        /// <summary>
        /// The calendar's outputs the logged-in user may switch (all of them in the editor, when
        /// the calendar ignores the user management, and for an output that names no users).
        /// </summary>
        public List<CalendarOutput> GetOutputs()
        {
            lock (_Lock)
            {
                return _Outputs.Where(IsOutputOfLoggedInUser).ToList();
            }
        }

        public SydefenAppointment GetSydefenAppointment()
        {
            return Appointment;
        }

        /// <summary>
        /// The logged-in user may change the appointment: there is none yet, it switches no output,
        /// or the user may switch its output.
        /// </summary>
        public bool CheckAppointmentUserRight()
        {
            SydefenAppointment appointment = Appointment;
            if (appointment == null || appointment.ResourceId == null)
            {
                return true;
            }
            CalendarOutput output = FindOutput(appointment.ResourceId);
            return output == null ? AppFunctions.IsEditor() : IsOutputOfLoggedInUser(output);
        }

        /// <summary>
        /// Sends the new or changed appointment to the component (null: the appointment is deleted)
        /// and shows it at once.
        /// </summary>
        public void SetSydefenAppointment(SydefenAppointment appointment)
        {
            try
            {
                CalendarEditorTCDP packet = new CalendarEditorTCDP(ID);
                packet.Data.CalendarOutputs = new List<CalendarOutputPacket>();
                packet.Data.Appointments = new List<CalendarAppointmentPacket>();
                if (appointment != null)
                {
                    packet.Data.Appointments.Add(GetAppointmentPacket(appointment));
                }
                Appointment = appointment;
                LayerCommunicationFacade.Singleton.SendDataToModel(packet);
                LogUserAction(appointment == null ? "AppointmentDeleted" : "AppointmentChanged",
                    appointment == null ? string.Empty : appointment.Subject);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        #endregion For the controls

        #region From the component
        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);
            CalendarEditorTCDP data = value as CalendarEditorTCDP;
            if (data == null)
            {
                return;
            }
            try
            {
                SetVisibility(data.Visible);
                if (data.Data == null)
                {
                    return;
                }
                lock (_Lock)
                {
                    _IgnoreUserManagement = data.IgnoreUserManagement;
                    _Outputs = new List<CalendarOutput>();
                    if (data.Data.CalendarOutputs != null)
                    {
                        foreach (CalendarOutputPacket outputPacket in data.Data.CalendarOutputs)
                        {
                            _Outputs.Add(CalendarOutputConverter.GetCalendarOutput(outputPacket));
                        }
                    }
                }
                SydefenAppointment appointment = null;
                if (data.Data.Appointments != null && data.Data.Appointments.Count > 0)
                {
                    appointment = GetSydefenAppointment(data.Data.Appointments[0]);
                }
                Appointment = appointment;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        #endregion From the component

        #region Conversions
        private static SydefenAppointment GetSydefenAppointment(CalendarAppointmentPacket packet)
        {
            CalendarAppointment calendarAppointment = CalendarAppointmentConverter.GetCalendarAppointment(packet);
            ExtendedAppointment extended = calendarAppointment.Appointment;
            SydefenAppointment appointment = new SydefenAppointment();
            appointment.uniqueName = calendarAppointment.Name;
            appointment.StartTime = extended.DevXpressAppointment.Start;
            appointment.EndTime = extended.DevXpressAppointment.End;
            appointment.Subject = extended.DevXpressAppointment.Subject;
            appointment.Description = extended.DevXpressAppointment.Description;
            appointment.EventType = (int)extended.DevXpressAppointment.Type;
            appointment.Label = extended.DevXpressAppointment.LabelId;
            appointment.StartValue = extended.SendStartValue;
            appointment.EndValue = extended.SendEndValue;
            appointment.RecurrenceInfoXml = extended.ReccurrenceInfoXml;
            appointment.SyncOutlook = calendarAppointment.SyncOutlook;
            appointment.iCalImport = calendarAppointment.iCalImport;
            appointment.LocationField = calendarAppointment.LocationField;
            if (extended.OutputId != Guid.Empty)
            {
                appointment.ResourceId = extended.OutputId;
            }
            return appointment;
        }

        /// <summary>
        /// The calendar editor marks the simple calendar's appointments (SyncOutlook) and keeps
        /// them out of its Outlook synchronisation.
        /// </summary>
        private static CalendarAppointmentPacket GetAppointmentPacket(SydefenAppointment appointment)
        {
            CalendarAppointment calendarAppointment = new CalendarAppointment();
            calendarAppointment.Name = string.IsNullOrEmpty(appointment.uniqueName) ? Guid.NewGuid().ToString() : appointment.uniqueName;
            Appointment devXpressAppointment = DevExpress.XtraScheduler.Compatibility.StaticAppointmentFactory.CreateAppointment((AppointmentType)appointment.EventType);
            calendarAppointment.Appointment = new ExtendedAppointment(calendarAppointment.Name, devXpressAppointment);
            Guid outputId;
            if (appointment.ResourceId != null && Guid.TryParse(appointment.ResourceId.ToString(), out outputId))
            {
                calendarAppointment.Appointment.OutputId = outputId;
            }
            devXpressAppointment.Subject = appointment.Subject;
            devXpressAppointment.Start = appointment.StartTime;
            devXpressAppointment.End = appointment.EndTime;
            devXpressAppointment.Description = appointment.Description;
            calendarAppointment.Appointment.SendStartValue = appointment.StartValue;
            calendarAppointment.Appointment.SendEndValue = appointment.EndValue;
            calendarAppointment.Appointment.ReccurrenceInfoXml = appointment.RecurrenceInfoXml;
            calendarAppointment.SyncOutlook = "SimpleCalendarAppointment";
            calendarAppointment.Appointment.SyncOutlook = calendarAppointment.SyncOutlook;
            calendarAppointment.iCalImport = appointment.iCalImport;
            calendarAppointment.Appointment.iCalImport = appointment.iCalImport;
            calendarAppointment.LocationField = appointment.LocationField;
            calendarAppointment.Appointment.LocationField = appointment.LocationField;
            return CalendarAppointmentConverter.GetCalendarAppointmentPacket(calendarAppointment);
        }
        #endregion Conversions

        #region Helpers
        private CalendarOutput FindOutput(object resourceId)
        {
            Guid id;
            if (resourceId == null || !Guid.TryParse(resourceId.ToString(), out id))
            {
                return null;
            }
            lock (_Lock)
            {
                return _Outputs.FirstOrDefault(x => x.ID == id);
            }
        }

        private bool IsOutputOfLoggedInUser(CalendarOutput output)
        {
            if (AppFunctions.IsEditor() || _IgnoreUserManagement)
            {
                return true;
            }
            if (output.SelectedUsers == null || output.SelectedUsers.Count == 0)
            {
                return true;
            }
            UserInfo user = GetLoggedInUserInfo();
            return user != null && output.SelectedUsers.IsUserSelected(user.Name);
        }

        /// <summary>
        /// In the client, with SetBorderChannelColor, the border shows the colour of the
        /// appointment's output; otherwise (and in the editor) the designer's border.
        /// </summary>
        private void ShowChannelBorder()
        {
            try
            {
                if (AppFunctions.IsEditor())
                {
                    return;
                }
                CalendarOutput output = SetBorderChannelColor && Appointment != null ? FindOutput(Appointment.ResourceId) : null;
                if (output != null)
                {
                    if (!_ChannelBorderShown)
                    {
                        _DesignBorderBrush = BorderBrush;
                        _ChannelBorderShown = true;
                    }
                    SolidColorBrush brush = new SolidColorBrush(output.OutputColor);
                    brush.Freeze();
                    BorderBrush = new GraphicInfo(0, brush);
                }
                else if (_ChannelBorderShown)
                {
                    BorderBrush = _DesignBorderBrush;
                    _ChannelBorderShown = false;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        #endregion Helpers
    }
}

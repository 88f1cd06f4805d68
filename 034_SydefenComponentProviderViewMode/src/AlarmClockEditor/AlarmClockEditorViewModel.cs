/*
 * Keeps an alarm clock's time, on/off state, output list and ringing state for a view, and keeps
 * them in step with a component model through packets. User changes come in through the property
 * setters or the three commands and pass a rights check. They then go out via SendDataToModel,
 * which builds an AlarmClockEditorAppTcdp in PrepareDataPacket. Incoming packets are handled in
 * DataReceivedFromComponentModel, which writes the backing fields directly so that model updates
 * are not sent back. Times travel as "HH:mm" text using the translator's current culture, and the
 * language-change subscription made in the constructor is removed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Sydefen.ComponentModel;
using Sydefen.DataPackets;
using Sydefen.DataPackets.AlarmClockEditorPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.AlarmClock;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Components.Resources;
using System.Windows.Input;
using DevExpress.Xpf.Core.Commands;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.ViewModelVisible.AlarmClockEditor

{
    public class AlarmClockEditorViewModel : SydefenVisibleComponentViewModel
    {
        private bool _Active = false;
        private DelegateCommand<object> _DismissCommand;
        private DelegateCommand<object> _SnoozeCommand;
        private DelegateCommand<object> _TimeChangedCommand;
        /// <summary>
        /// Static, so every instance shares one dictionary, but the setter raises the change only
        /// on the instance it was called on.
        /// </summary>
        private static Dictionary<string, string> _LanguageDictionary;
        private Visibility _SnoozeButtonVisibility;
        private Visibility _DismissButtonVisibility;
        /// <summary>
        /// Only SetAlarmState sets this; until the model reports a state it holds the enum default,
        /// Visible.
        /// </summary>
        public Visibility SnoozeButtonVisibility { get => _SnoozeButtonVisibility;
            set
            {
                _SnoozeButtonVisibility = value;
                RaisePropertyChanged(nameof(SnoozeButtonVisibility));
            }
        }
        public Visibility DismissButtonVisibility
        {
            get => _DismissButtonVisibility;
            set
            {
                _DismissButtonVisibility = value;
                RaisePropertyChanged(nameof(DismissButtonVisibility));
            }
        }

        public Dictionary<string, string> LanguageDictionary
        {
            get => _LanguageDictionary;
            set
            {
                _LanguageDictionary = value;
                OnPropertyChanged(nameof(LanguageDictionary));
            }
        }

        #region Properties

        private AlarmClockOutputList _OutputList = new AlarmClockOutputList();
        /// <summary>
        /// Only the hour and minute of this value are ever sent, because DateTimeToString formats
        /// with "HH:mm".
        /// </summary>
        private DateTime _AlarmTime = new DateTime(1, 1, 1, 6, 00, 00);
        public AlarmClockEditorViewModel()
        {
            _DismissCommand = new DelegateCommand<object>(s => Dismiss(s));
            _SnoozeCommand = new DelegateCommand<object>(s => Snooze(s));
            _TimeChangedCommand = new DelegateCommand<object>(s => TimeChange(s));

            // While subscribed, the handler keeps this instance reachable from the event until
            // Dispose unsubscribes it.
            TranslatorDictionary.OnLanguageChanged += AlarmClockEditor_LanguageChanged;

        }

        /// <summary>
        /// Only re-announces IsMilitaryTimeFormat, whose getter reads the culture again on each
        /// call.
        /// </summary>
        private void AlarmClockEditor_LanguageChanged(string CurrentCultureCode)
        {
            RaisePropertyChanged(() => IsMilitaryTimeFormat);
        }

        public bool IsMilitaryTimeFormat
        {
            // True when the current culture's short time pattern contains the AM/PM designator
            // "tt", as in "h:mm tt". A pattern like "HH:mm" gives false, and an unknown culture
            // code makes GetCultureInfo throw.
            get => CultureInfo.GetCultureInfo(TranslatorDictionary.CurrentCultureCode).DateTimeFormat.ShortTimePattern.Contains("tt");
        }

        public DateTime AlarmTime
        {
            get => _AlarmTime;
            set
            {
                // Does not notify the model. TimeChange sends ChangeTime after setting this, and
                // incoming packets bypass it.
                _AlarmTime = value;
                RaisePropertyChanged(() => AlarmTime);
            }
        }

        public bool Active
        {
            get => _Active;
            set
            {
                // Without a usable right the assignment is dropped silently: the field keeps its
                // old value and no change is raised.
                if (HasUsableRight(Rights))
                {
                    _Active = value;
                    if (_Active == true)
                    {
                        // The field is updated first because PrepareDataPacket reads Active and
                        // AlarmTime through their getters.
                        SendDataToModel(AlarmClockEditorActionRequests.SetActive);
                    }
                    else
                    {
                        SendDataToModel(AlarmClockEditorActionRequests.SetUnactive);
                    }
                    RaisePropertyChanged(() => Active);
                }
            }
        }

        public AlarmClockOutputList OutputList
        {
            get => _OutputList;
            set
            {
                _OutputList = value;
                // No rights check guards this setter, unlike Active. The list is stored first so
                // that PrepareDataPacket packs the new one.
                SendDataToModel(AlarmClockEditorActionRequests.SetAlarmClockOutputList);
                RaisePropertyChanged(() => OutputList);
            }
        }
        public ICommand DismissCommand
        {
            get => _DismissCommand;
        }
        public ICommand SnoozeCommand
        {
            get => _SnoozeCommand;
        }
        public ICommand TimeChangedCommand
        {
            get => _TimeChangedCommand;
        }

        #endregion

        #region BaseMethods

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            // The same flag value is applied here and again in AfterLoad.
            SetRightsActivationFlags();
        }

        public override void AfterLoad()
        {
            base.AfterLoad();
            SetRightsActivationFlags();
        }

        public override void Dispose()
        {
            base.Dispose();
            TranslatorDictionary.OnLanguageChanged -= AlarmClockEditor_LanguageChanged;
        }

        #endregion

        #region Methods

        private void SetRightsActivationFlags()
        {
            Rights.ActivationFlags = 7;
        }

        #endregion

        #region DataReceivedFromComponentModel
        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            // The base handler sees every packet first; only AlarmClockEditorAppTcdp packets are
            // handled below.
            base.DataReceivedFromComponentModel(value);
            try
            {
                if (value is AlarmClockEditorAppTcdp)
                {
                    var value_ = (AlarmClockEditorAppTcdp)value;
                    switch (value_.Actions)
                    {
                        case AlarmClockEditorActionRequests.ChangeTime:
                            // Fields are set directly rather than through the setters, which would
                            // send the value straight back to the model.
                            _AlarmTime = StringToDateTime(value_.AlarmTime);
                            RaisePropertyChanged(()=>AlarmTime);
                            break;
                        case AlarmClockEditorActionRequests.SetActive:
                        case AlarmClockEditorActionRequests.SetUnactive:
                            _Active = value_.Active;
                            RaisePropertyChanged(()=>Active);
                            break;
                        case AlarmClockEditorActionRequests.SetAlarmClockOutputList:
                            _OutputList = value_.GetAlarmClockOutputList();
                            RaisePropertyChanged(()=>OutputList);
                            break;
                        case AlarmClockEditorActionRequests.SetAlarmState:
                            // Only toggles button visibility; no model-facing field changes.
                            SetAlarmState(value_.AlarmState);
                            break;
                        case AlarmClockEditorActionRequests.SetAlarmClockOptions:
                            // A null or empty time keeps the current alarm time, while Active, the
                            // output list and the alarm state are always overwritten.
                            _AlarmTime = String.IsNullOrEmpty(value_.AlarmTime) ? _AlarmTime : StringToDateTime(value_.AlarmTime);
                            _Active = value_.Active;
                            _OutputList = value_.GetAlarmClockOutputList();
                            SetAlarmState(value_.AlarmState);

                            // Notifications follow all the assignments, so listeners see the
                            // complete set of options at once.
                            RaisePropertyChanged(() => AlarmTime);
                            RaisePropertyChanged(() => Active);
                            RaisePropertyChanged(() => OutputList);
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception while applying the packet is logged by message only. Fields
                // assigned before it keep their new values, and later notifications are skipped.
                SimpleTrace.Error(e.Message);
            }
        }
        
        private void SetAlarmState(bool AlarmState)
        {
            // Dismiss and snooze show only while the alarm state is true; Hidden keeps their
            // layout space when they disappear.
            if (AlarmState) 
            {
                DismissButtonVisibility = Visibility.Visible;
                SnoozeButtonVisibility = Visibility.Visible;
            }                
            else
            {
                DismissButtonVisibility = Visibility.Hidden;
                SnoozeButtonVisibility = Visibility.Hidden;
            }
        }

        #endregion

        #region DataSendToComponentModel

        /// <summary>
        /// Errors from building or sending the packet are logged with a fixed message and not
        /// rethrown, so callers such as the Active setter still raise their change.
        /// </summary>
        private void SendDataToModel(AlarmClockEditorActionRequests action)
        {
            try
            {
                SydefenDataPacket dataPacket = PrepareDataPacket(action);
                ((ILayerCommunication)LayerCommunicationFacade.Singleton).SendDataToModel(dataPacket);
            }
            catch
            {
                SimpleTrace.Error("Failed to send data to model");
            }
        }
        private SydefenDataPacket PrepareDataPacket(AlarmClockEditorActionRequests action)
        {
            // Every packet carries this component's ID and the action; the switch adds only the
            // data that action needs.
            AlarmClockEditorAppTcdp appTcdp = new AlarmClockEditorAppTcdp(ID);
            appTcdp.Actions = action;
            switch (action)
            {
                case AlarmClockEditorActionRequests.ChangeTime:
                    appTcdp.AlarmTime = DateTimeToString(AlarmTime);
                    break;
                // SetUnactive and SetActive send the same fields: the new Active value plus the
                // current alarm time as "HH:mm".
                case AlarmClockEditorActionRequests.SetUnactive:
                    appTcdp.Active = Active;
                    appTcdp.AlarmTime = DateTimeToString(AlarmTime);
                    break;
                case AlarmClockEditorActionRequests.SetAlarmClockOutputList:
                    appTcdp.SetAlarmClockOutputPacketList(_OutputList);
                    break;
                case AlarmClockEditorActionRequests.SetActive:
                    appTcdp.Active = Active;
                    appTcdp.AlarmTime = DateTimeToString(AlarmTime);
                    break;
                // DismissAlarm, SnoozeAlarm and any other action go out with ID and action only.
                default: 
                    break;
            }
            return appTcdp;
        }
        /// <summary>
        /// Parses with the translator's current culture. On failure it logs and returns
        /// DateTime.MaxValue, which callers then store as the alarm time.
        /// </summary>
        private DateTime StringToDateTime(string dateTimeString)
        {
            DateTime dateTime = DateTime.MaxValue;
            try
            {
                dateTime = DateTime.Parse(dateTimeString, CultureInfo.GetCultureInfo(TranslatorDictionary.CurrentCultureCode));
            }
            catch
            {
                SimpleTrace.Error("AlarmClock: Error parsing time string");
            }            
            return dateTime;
        }
        private string DateTimeToString(DateTime date)
        {
            string dateString = "";
            try
            {
                // Formats hour as 24h, e.g. 18:30 gives "18:30"; empty string on failure.
                dateString = date.ToString("HH:mm", CultureInfo.GetCultureInfo(TranslatorDictionary.CurrentCultureCode));
            }
            catch
            {
                SimpleTrace.Error("AlarmClock: Error parsing time string");
            }
            return dateString;
        }
        #endregion

        #region Commands
        /// <summary>
        /// The command was built with only an execute action, so the rights check happens here and
        /// a press without rights sends nothing.
        /// </summary>
        private void Dismiss(Object parameter)
        {
            if (HasUsableRight(Rights))
            {
                SendDataToModel(AlarmClockEditorActionRequests.DismissAlarm);
            }
        }
        private void Snooze(Object parameter)
        {
            if (HasUsableRight(Rights))
            {
                SendDataToModel(AlarmClockEditorActionRequests.SnoozeAlarm);
            }
        }
        /// <summary>
        /// Acts only when the parameter is a DateTime; other types are ignored, and any exception
        /// is logged in full.
        /// </summary>
        private void TimeChange(Object parameter)
        {
            try
            {
                if (HasUsableRight(Rights))
                {
                    object o = parameter;
                    Type e = o.GetType();
                    if (parameter is DateTime)
                    {
                        DateTime dateTime = (DateTime)parameter;
                        // AlarmTime is set before sending because PrepareDataPacket reads it for
                        // the ChangeTime packet; the setter also notifies the view.
                        AlarmTime = dateTime;
                        SendDataToModel(AlarmClockEditorActionRequests.ChangeTime);
                    }
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        #endregion

    }

}

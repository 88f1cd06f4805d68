using DevExpress.Xpf.Core.Commands;
using Sydefen.ComponentModel;
using Sydefen.Components.Resources;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.MaximumMonitor;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Resources;
using Sydefen.Utils.WpfUtils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Resources;
using System.Text;
using System.Timers;
using System.Windows;
using System.Windows.Input;

namespace Sydefen.ComponentProvider.ViewModelVisible.MaximumMonitorEditor
{
    /// <summary>
    /// Inherits ID, Rights, SetVisibility and LogUserAction from SydefenVisibleComponentViewModel.
    /// Each override here (InitStaticProperties, AfterLoad, TurnOn, TurnOff, data and command
    /// receipt, TriggerValue, Dispose) calls the base method first and then adds this editor's own
    /// work.
    /// </summary>
    public class MaximumMonitorEditorViewModel : SydefenVisibleComponentViewModel
    {
        /// <summary>
        /// Written by the alarm branches of MaxWaechterDataReceived, by the NewLogMessage branch
        /// and by SetAlarmState. It is emptied when an alarm packet reports no alarm.
        /// </summary>
        private string _Message;
        private double _CurrentPower;
        private double _TrendPower;
        private double _PeriodPower;
        private double _AvailablePeriodPower;
        private uint _Restzeit;
        /// <summary>
        /// _Max1 starts true and the other three set-point flags start false, so the first
        /// set-point shows as selected before any packet arrives. ChangeOptimizeSettings and
        /// SetMaxSource each leave at most one of the four true when they change them.
        /// </summary>
        private bool _Max1 = true;
        private bool _Max2 = false;
        private bool _Max3 = false;
        private bool _Max4 = false;
        private bool _Emergency = false;
        private bool _Trend = false;
        private bool _Warning = false;
        private bool _Alarm = false;
        private bool _SynchronicImpuls = false;
        private bool _CounterImpuls = false;
        private bool _EnergyValues;
        private bool _PowerValues = false;
        private bool _CounterValues = false;
        /// <summary>
        /// Starts as a view model list built from null, so bindings have a non-null list before the
        /// first LineData or UpdateAllData packet replaces it through
        /// UpdateUiOutputListFromComponent.
        /// </summary>
        private OutputLineViewModelList _OutputLineViewModelList = new OutputLineViewModelList(null);
        /// <summary>
        /// The model-side list that SetOutputManual searches by name. SetOutputLines assigns it
        /// straight from the packet, so it can become null, which SetOutputManual checks for.
        /// </summary>
        private OutputLineList _OutputLineList = new OutputLineList();
        private OutputLine _SelectedOutputLine;

        private string _Max1Value;
        private string _Max2Value;
        private string _Max3Value;
        private string _Max4Value;

        private bool _LoggingActive = true;

        private DelegateCommand<object> _MessageMemoryCommand;
        private DelegateCommand<object> _SettingsCommand;
        private DelegateCommand<object> _OutputLinesCommand;
        private DelegateCommand<object> _OptimizeSettingsCommand;
        private DelegateCommand<object> _SwitchOffChannelCommand;
        private DelegateCommand<object> _ToggleAutoButtonCommand;

        /// <summary>
        /// Static, so all instances share one dictionary. Assigning LanguageDictionary on any
        /// instance replaces it for every instance, but only the assigning instance raises the
        /// notification.
        /// </summary>
        private static Dictionary<string, string> _LanguageDictionary;

        /// <summary>
        /// Created and wired in InitStaticProperties and started by each SynchronImpulse packet;
        /// when it elapses it clears SynchronicImpuls. It is null until InitStaticProperties has
        /// run.
        /// </summary>
        private Timer _SynchronLED;

        private int _EventId;

        /// <summary>
        /// The setter raises the change notification on every assignment, even when the text is
        /// unchanged, so repeated alarm packets notify bindings again each time. The other
        /// properties below follow the same pattern.
        /// </summary>
        public string Message
        {
            get => _Message;
            private set
            {
                _Message = value;
                RaisePropertyChanged(() => Message);
            }
        }

        /// <summary>
        /// Read-only for bindings. SetValues fills it, together with the three other power
        /// properties, from the display fields of a Refresh_Display or UpdateAllData packet.
        /// </summary>
        public double CurrentPower
        {
            get => _CurrentPower;

            private set
            {
                _CurrentPower = value;
                RaisePropertyChanged(() => CurrentPower);

            }
        }

        public double TrendPower
        {
            get => _TrendPower;
            private set
            {
                _TrendPower = value;
                RaisePropertyChanged(() => TrendPower);
            }
        }

        public double PeriodPower
        {
            get => _PeriodPower;
            private set
            {
                _PeriodPower = value;
                RaisePropertyChanged(() => PeriodPower);
            }
        }

        public double AvailablePeriodPower
        {
            get => _AvailablePeriodPower;
            private set
            {
                _AvailablePeriodPower = value;
                RaisePropertyChanged(() => AvailablePeriodPower);
            }
        }

        /// <summary>
        /// Set only by CommandReceivedFromComponentModel, which copies the packet's RestZeit value
        /// unchanged.
        /// </summary>
        public uint Restzeit
        {
            get => _Restzeit;
            private set
            {
                _Restzeit = value;
                RaisePropertyChanged(() => Restzeit);
            }
        }

        /// <summary>
        /// Has a public setter, unlike the read-only status flags, so code outside the class can
        /// change it too. Max_Source_Setting and UpdateAllData packets overwrite it through
        /// SetMaxSource, and ChangeOptimizeSettings sets it directly.
        /// </summary>
        public bool Max1
        {
            get => _Max1;
            set
            {
                _Max1 = value;
                RaisePropertyChanged(() => Max1);
            }
        }

        public bool Max2
        {
            get => _Max2;
            set
            {
                _Max2 = value;
                RaisePropertyChanged(() => Max2);
            }
        }

        public bool Max3
        {
            get => _Max3;
            set
            {
                _Max3 = value;
                RaisePropertyChanged(() => Max3);
            }
        }

        public bool Max4
        {
            get => _Max4;
            set
            {
                _Max4 = value;
                RaisePropertyChanged(() => Max4);
            }
        }

        /// <summary>
        /// Set true by NotBetriebAktiviert and false by NotBetriebDeaktiviert. It is copied from
        /// NotBetrieb on UpdateAllData, and ChangeOptimizeSettings sets it when the emergency
        /// source is chosen.
        /// </summary>
        public bool Emergency
        {
            get => _Emergency;
            set
            {
                _Emergency = value;
                RaisePropertyChanged(() => Emergency);
            }
        }

        /// <summary>
        /// Mirrors data.Trend from Trendueberschreitung packets and changes nowhere else.
        /// </summary>
        public bool Trend
        {
            get => _Trend;
            private set
            {
                _Trend = value;
                RaisePropertyChanged(() => Trend);
            }
        }

        /// <summary>
        /// Switched on and off only by the Warnung_Sollwert_aktiv and Warnung_Sollwert_nichtaktiv
        /// packets.
        /// </summary>
        public bool Warning
        {
            get => _Warning;
            private set
            {
                _Warning = value;
                RaisePropertyChanged(() => Warning);
            }
        }

        /// <summary>
        /// Copied from data.Alarm by every alarm command branch and by SetAlarmState. It therefore
        /// follows the latest alarm-related packet, whichever alarm kind that packet names.
        /// </summary>
        public bool Alarm
        {
            get => _Alarm;
            private set
            {
                _Alarm = value;
                RaisePropertyChanged(() => Alarm);
            }
        }

        /// <summary>
        /// Set from data.EVU_Syncron by a SynchronImpulse packet and reset to false when
        /// _SynchronLED elapses. A true value therefore lasts one timer interval.
        /// </summary>
        public bool SynchronicImpuls
        {
            get => _SynchronicImpuls;
            private set
            {
                _SynchronicImpuls = value;
                RaisePropertyChanged(() => SynchronicImpuls);
            }
        }

        /// <summary>
        /// Set by a Counter_Impuls packet and cleared by the next
        /// MaximumMonitorRestZeitCommandPacket, so it spans the time between a counter pulse and
        /// the following rest-time update.
        /// </summary>
        public bool CounterImpuls
        {
            get => _CounterImpuls;
            private set
            {
                _CounterImpuls = value;
                RaisePropertyChanged(() => CounterImpuls);
            }
        }

        public bool EnergyValues
        {
            get => _EnergyValues;
            private set
            {
                _EnergyValues = value;
                RaisePropertyChanged(() => EnergyValues);
            }
        }

        public bool PowerValues
        {
            get => _PowerValues;
            private set
            {
                _PowerValues = value;
                RaisePropertyChanged(() => PowerValues);
            }
        }

        public bool CounterValues
        {
            get => _CounterValues;
            private set
            {
                _CounterValues = value;
                RaisePropertyChanged(() => CounterValues);
            }
        }

        /// <summary>
        /// Null assignments are ignored, so the list stays non-null.
        /// UpdateUiOutputListFromComponent replaces the whole list rather than editing its items.
        /// </summary>
        public OutputLineViewModelList OutputLineViewModelList
        {
            get => _OutputLineViewModelList;
            set
            {
                if (value != null)
                {
                    _OutputLineViewModelList = value;
                    RaisePropertyChanged(() => this.OutputLineViewModelList);
                }
            }
        }

        public OutputLine SelectedOutputLine
        {
            get => _SelectedOutputLine;
            set
            {
                _SelectedOutputLine = value;
                RaisePropertyChanged(() => SelectedOutputLine);
            }
        }

        public OutputLineList OutputLineList
        {
            get
            {
                return _OutputLineList;
            }
            set
            {
                if (value != null)
                {
                    // The new value is cloned before the old list is cleared, so assigning the
                    // current instance back still leaves a filled copy. Any other holder of the
                    // old list sees it emptied.
                    var oldList = _OutputLineList;
                    _OutputLineList = (OutputLineList)value.Clone();
                    oldList.Clear();
                    oldList = null;
                    RaisePropertyChanged(() => OutputLineList);
                }
            }
        }

        /// <summary>
        /// Text form of settings.sollwert_max_1, written by SetSettings. Max2Value to Max4Value
        /// follow the same pattern for their own set-points.
        /// </summary>
        public string Max1Value
        {
            get
            {
                return _Max1Value;
            }
            set
            {
                _Max1Value = value;
                RaisePropertyChanged(() => Max1Value);
            }
        }

        public string Max2Value
        {
            get
            {
                return _Max2Value;
            }
            set
            {
                _Max2Value = value;
                RaisePropertyChanged(() => Max2Value);
            }
        }

        public string Max3Value
        {
            get
            {
                return _Max3Value;
            }
            set
            {
                _Max3Value = value;
                RaisePropertyChanged(() => Max3Value);
            }
        }

        public string Max4Value
        {
            get
            {
                return _Max4Value;
            }
            set
            {
                _Max4Value = value;
                RaisePropertyChanged(() => Max4Value);
            }
        }

        /// <summary>
        /// These getters return the fields that InitializeCommands sets. The constructor skips
        /// InitializeCommands in design mode, so there all six return null.
        /// </summary>
        public ICommand ToggleAutoButtonCommand
        {
            get { return _ToggleAutoButtonCommand; }
        }

        public ICommand SwitchOffChannelCommand
        {
            get { return _SwitchOffChannelCommand; }
        }

        public ICommand OptimizeSettingsCommand
        {
            get { return _OptimizeSettingsCommand; }
        }

        public ICommand MessageMemoryCommand
        {
            get { return _MessageMemoryCommand; }
        }

        public ICommand SettingsCommand
        {
            get { return _SettingsCommand; }
        }

        public ICommand OutputLinesCommand
        {
            get { return _OutputLinesCommand; }
        }


        /// <summary>
        /// Raises the notification with the property name as a string literal, not the expression
        /// form used by the other properties, so renaming the property means changing this string
        /// as well.
        /// </summary>
        public Dictionary<string, string> LanguageDictionary
        {
            get => _LanguageDictionary;
            set
            {
                _LanguageDictionary = value;
                OnPropertyChanged("LanguageDictionary");
            }
        }

        /// <summary>
        /// The dictionary is loaded before the design-mode check, so it is available in the
        /// designer too. In design mode the constructor returns before it subscribes to language
        /// changes and before it creates the commands.
        /// </summary>
        public MaximumMonitorEditorViewModel()
        {
            LanguageDictionary = ResourceCache.Instance.GetTranslationDictionary("MaximumMonitorEditor");

            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                return;
            }

            // The subscription to a static event keeps this instance reachable until Dispose
            // removes the handler.
            TranslatorDictionary.OnLanguageChanged += MaximumMonitorEditorViewModel_LanguageChanged;

            InitializeCommands();
        }

        /// <summary>
        /// Each DelegateCommand only forwards its parameter to a private handler. None is given a
        /// can-execute condition.
        /// </summary>
        private void InitializeCommands()
        {
            _MessageMemoryCommand = new DelegateCommand<object>((param) =>
            {
                ShowMessageMemory(param);
            });

            _SettingsCommand = new DelegateCommand<object>((param) =>
            {
                ShowSettings(param);
            });

            _OutputLinesCommand = new DelegateCommand<object>((param) =>
            {
                ShowOutputLines(param);
            });

            _OptimizeSettingsCommand = new DelegateCommand<object>((param) =>
            {
                ChangeOptimizeSettings(param);
            });

            _SwitchOffChannelCommand = new DelegateCommand<object>((param) =>
            {
                SwitchOffChannelCommandHandler(param);
            });
            _ToggleAutoButtonCommand = new DelegateCommand<object>((param) =>
            {
                ToggleAutoButtonCommandHandler(param);
            });
        }

        /// <summary>
        /// Expects an object[] whose first element is the line name and whose second is a bool auto
        /// flag. For {"Pump 1", true}, the first view model named "Pump 1" gets Auto = true and
        /// SetBlockOutput sends state false; {"Pump 1", false} sends true. If a Blockoutput_Switch
        /// packet returns that value, MaxWaechterDataReceived sets Auto = !spValue, which gives the
        /// same Auto value again.
        /// </summary>
        private void ToggleAutoButtonCommandHandler(object param)
        {
            try
            {
                var p = param as object[]; // Parameter an Command unwandeln

                // Arrays with fewer than two elements are ignored. A parameter that is not an
                // object[] leaves p null, and the catch logs the exception thrown by p.Length.
                if (p.Length > 1)
                {
                    // Matching is by exact Name against p[0].ToString(), and only the first match
                    // is changed. A null first element throws, and the catch logs it.
                    var line = OutputLineViewModelList.FirstOrDefault(x => x.Name == p[0].ToString()); // von der Oberfläche kommende Werte

                    if (line != null)
                    {
                        line.Auto = (bool)p[1]; // Oberfläche umstellen

                        // The block state sent is the inverse of the new Auto value, and the view
                        // model is updated before the send.
                        SetBlockOutput(line.SPID, line.Name, !(bool)p[1]); // Auch den Status aktualisieren
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Any parameter other than an OutputLineViewModel is ignored. The view model's current
        /// SwitchedOff value is passed as the state for SetOutputManual, and the catch logs
        /// exceptions from anywhere on the send path.
        /// </summary>
        private void SwitchOffChannelCommandHandler(object param)
        {
            try
            {
                var outputLineViewModel = param as OutputLineViewModel;

                if (outputLineViewModel != null)
                {
                    SetOutputManual(outputLineViewModel.Name, outputLineViewModel.SwitchedOff);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

        }

        private void ShowMessageMemory(object parameter)
        {
        }

        private void ShowSettings(object parameter)
        {
        }

        private void ShowOutputLines(object parameter)
        {
        }

        /// <summary>
        /// Maps a view parameter to one selected source. "SwcMax3" sets Max3 true and the other
        /// four flags false, then sends MAX_Source "Max3". "SwcEmergeny" clears all four set-point
        /// flags, sets Emergency, and sends that same string as the source. The packet carries only
        /// MAX_Source and the Max_Source_Setting command.
        /// </summary>
        private void ChangeOptimizeSettings(object parameter)
        {
            try
            {
                string s = parameter as string;
                string source = string.Empty;
                // A null or non-string parameter sends nothing. A string that matches no case
                // changes no flag but still sends a packet whose source is the empty string.
                if (s != null)
                {
                    switch (s)
                    {
                        case @"SwcMax1":
                            this.Max1 = true;
                            this.Max2 = false;
                            this.Max3 = false;
                            this.Max4 = false;
                            this.Emergency = false;
                            source = @"Max1";
                            break;
                        case @"SwcMax2":
                            this.Max1 = false;
                            this.Max2 = true;
                            this.Max3 = false;
                            this.Max4 = false;
                            this.Emergency = false;
                            source = @"Max2";
                            break;
                        case @"SwcMax3":
                            this.Max1 = false;
                            this.Max2 = false;
                            this.Max3 = true;
                            this.Max4 = false;
                            this.Emergency = false;
                            source = @"Max3";
                            break;
                        case @"SwcMax4":
                            this.Max1 = false;
                            this.Max2 = false;
                            this.Max3 = false;
                            this.Max4 = true;
                            this.Emergency = false;
                            source = @"Max4";
                            break;
                        case @"SwcEmergeny":
                            this.Max1 = false;
                            this.Max2 = false;
                            this.Max3 = false;
                            this.Max4 = false;
                            this.Emergency = true;
                            source = @"SwcEmergeny";
                            break;
                    }

                    // SendMaxWaechterDataToComponent has no branch that fills MAX_Source, so the
                    // source is set here and the packet goes straight to SendDataToComponent.
                    MaxWaechterData data = new MaxWaechterData();
                    data.MAX_Source = source;
                    data.Command = MaxWaechterDataCommandType.Max_Source_Setting;
                    SendDataToComponent(data);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Assigning null first and then the reloaded dictionary raises two notifications, first
        /// with null and then with the new dictionary. The lookup uses the same key as the
        /// constructor.
        /// </summary>
        private void MaximumMonitorEditorViewModel_LanguageChanged(string CurrentCultureCode)
        {
            LanguageDictionary = null;
            LanguageDictionary = ResourceCache.Instance.GetTranslationDictionary("MaximumMonitorEditor");
        }

        /// <summary>
        /// InitStrings replaces the default message texts with resource strings. The timer created
        /// here is configured only by TurnOn and started only by the SynchronImpulse branch.
        /// TurnOn, TurnOff, Dispose and that branch would all hit a null timer if this method had
        /// not run.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            InitStrings();

            SetRightsActivationFlags();
            _SynchronLED = new Timer();
            _SynchronLED.Elapsed += SynchronLEDTimer_Event;

        }

        /// <summary>
        /// Rights.ActivationFlags is applied again after base.AfterLoad, so the value from
        /// SetRightsActivationFlags is also in place after loading.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            SetRightsActivationFlags();
        }

        /// <summary>
        /// Called from both InitStaticProperties and AfterLoad, so the same fixed flag value is
        /// applied at each of those points.
        /// </summary>
        private void SetRightsActivationFlags()
        {
            Rights.ActivationFlags = (3);
        }
        /// <summary>
        /// With AutoReset false the timer fires once per Start, so each SynchronImpulse packet
        /// causes one reset of SynchronicImpuls after the interval. Before TurnOn, the timer keeps
        /// the System.Timers.Timer default of AutoReset true.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            this._SynchronLED.AutoReset = false;
        }

        /// <summary>
        /// Stopping cancels a pending reset. If TurnOff comes while SynchronicImpuls is true, the
        /// flag stays true until another SynchronImpulse packet starts the timer.
        /// </summary>
        public override void TurnOff()
        {
            base.TurnOff();
            this._SynchronLED.Stop();
        }

        /// <summary>
        /// Adds nothing to the base. The base result, and any ErrorMessage the base writes, pass
        /// straight back to the caller.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            bool bRetVal = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
            return bRetVal;
        }

        /// <summary>
        /// Every outgoing packet in this class ends here. It is wrapped in a MaximumMonitorTCDP
        /// built with this component's ID, handed to the communication facade singleton, and then
        /// logged as the user action "MaxUsed", so each send logs one entry. A null packet is
        /// neither sent nor logged.
        /// </summary>
        private void SendDataToComponent(MaxWaechterData data)
        {
            if (data != null)
            {
                MaximumMonitorTCDP c = new MaximumMonitorTCDP(ID);
                c.MaxWaechterData = data;
                ((ILayerCommunication)LayerCommunicationFacade.Singleton).SendDataToModel(c);
                LogUserAction("MaxUsed", "");
            }
        }

        /// <summary>
        /// Only MaximumMonitorTCDP packets are handled here; others get only the base handling. A
        /// packet without MaxWaechterData still updates visibility from its Visible value. The
        /// catch logs any exception from the whole dispatch, including the setters called by
        /// MaxWaechterDataReceived, and that ends handling of the packet.
        /// </summary>
        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);
            try
            {
                if ((value != null) && (value is MaximumMonitorTCDP))
                {
                    MaximumMonitorTCDP vi = (MaximumMonitorTCDP)value;
                    if (vi != null)
                    {
                        if (vi.MaxWaechterData != null)
                        {
                            MaxWaechterDataReceived(vi.MaxWaechterData);
                        }
                    }

                    // Visibility is applied after the data dispatch, so when the dispatch throws,
                    // this packet's visibility is not applied.
                    base.SetVisibility(vi.Visible);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        /// <summary>
        /// Runs when _SynchronLED elapses and ends the on-period that began with the last
        /// SynchronImpulse packet.
        /// </summary>
        private void SynchronLEDTimer_Event(object source, ElapsedEventArgs e)
        {
            SynchronicImpuls = false;
        }

        public override void CommandReceivedFromComponentModel(SydefenCommandPacket value)
        {
            base.CommandReceivedFromComponentModel(value);
            try
            {
                // The as cast yields null for any other command packet type, so only a
                // MaximumMonitorRestZeitCommandPacket enters the branch; other types get only the
                // base handling.
                MaximumMonitorRestZeitCommandPacket maximumMonitorRestZeitCommandPacket = value as MaximumMonitorRestZeitCommandPacket;
                if (maximumMonitorRestZeitCommandPacket != null)
                {
                    Restzeit = maximumMonitorRestZeitCommandPacket.RestZeit;
                    // Clearing CounterImpuls here pairs with the Counter_Impuls branch of
                    // MaxWaechterDataReceived, which sets it.
                    CounterImpuls = false;
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        /// <summary>
        /// Packs the shared-property id, line name and state into a MaximumMonitorSpSwitchData and
        /// sends it with Blockoutput_Switch. SendMaxWaechterDataToComponent then copies the three
        /// values into SPID, SPName and spValue.
        /// </summary>
        private void SetBlockOutput(SharedPropertyID SPID, string SpName, bool state)
        {
            MaximumMonitorSpSwitchData data = new MaximumMonitorSpSwitchData();
            data.SPID = SPID;
            data.SpName = SpName;
            data.value = state;
            SendMaxWaechterDataToComponent(MaxWaechterDataCommandType.Blockoutput_Switch, data);
        }

        /// <summary>
        /// Changes only the first line in _OutputLineList.Values whose Name equals name; with no
        /// match or a null list, nothing is changed or sent. BlockOutput is set true in both
        /// directions. State true sets SwitchedOff false and CutIn true, and state false does the
        /// reverse.
        /// </summary>
        private void SetOutputManual(string name, bool state)
        {
            if (_OutputLineList != null)
            {
                foreach (OutputLine outputLine in _OutputLineList.Values)
                {
                    if (outputLine.Name == name)
                    {
                        outputLine.BlockOutput = true;
                        if (state)
                        {
                            outputLine.SwitchedOff = false;
                            outputLine.CutIn = true;
                        }
                        else
                        {
                            outputLine.SwitchedOff = true;
                            outputLine.CutIn = false;
                        }
                        // The model line is changed before the send, so _OutputLineList keeps the
                        // new values even if sending throws.
                        SendOutputStateToComponent(outputLine, state);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The spValue sent is state inverted when SwitchOffImpulsIs equals "True". State true with
        /// "True" sends false, state true otherwise sends true, state false with "True" sends true,
        /// and state false otherwise sends false.
        /// </summary>
        private void SendOutputStateToComponent(OutputLine ao, bool state)
        {
            if (state == true)
            {
                if (ao.SwitchOffImpulsIs.Equals("True"))
                {
                    MaximumMonitorSpSwitchData data1 = new MaximumMonitorSpSwitchData();
                    // The id comes from the model line's GetSPID, whereas SetBlockOutput takes the
                    // SPID property of the view model.
                    data1.SPID = ao.GetSPID();
                    data1.SpName = ao.Name;
                    data1.value = false;

                    SendMaxWaechterDataToComponent(MaxWaechterDataCommandType.SP_Switch, data1);
                }
                else
                {
                    MaximumMonitorSpSwitchData data2 = new MaximumMonitorSpSwitchData();
                    data2.SPID = ao.GetSPID();
                    data2.SpName = ao.Name;
                    data2.value = true;

                    SendMaxWaechterDataToComponent(MaxWaechterDataCommandType.SP_Switch, data2);
                }
            }
            else
            {
                if (ao.SwitchOffImpulsIs.Equals("True"))
                {
                    MaximumMonitorSpSwitchData data1 = new MaximumMonitorSpSwitchData();
                    data1.SPID = ao.GetSPID();
                    data1.SpName = ao.Name;
                    data1.value = true;

                    SendMaxWaechterDataToComponent(MaxWaechterDataCommandType.SP_Switch, data1);
                }
                else
                {
                    MaximumMonitorSpSwitchData data2 = new MaximumMonitorSpSwitchData();
                    data2.SPID = ao.GetSPID();
                    data2.SpName = ao.Name;
                    data2.value = false;

                    SendMaxWaechterDataToComponent(MaxWaechterDataCommandType.SP_Switch, data2);
                }
            }
        }

        /// <summary>
        /// The command decides which MaxWaechterData field receives data: settings, outputlist,
        /// EventOutputList, LogString, or the SPID, SPName and spValue trio for SP_Switch and
        /// Blockoutput_Switch. A data object of the wrong type for its command throws
        /// InvalidCastException before anything is sent. A command with no branch here sends only
        /// the Command value.
        /// </summary>
        private void SendMaxWaechterDataToComponent(MaxWaechterDataCommandType command, object data)
        {
            MaxWaechterData maxWaechterData = new MaxWaechterData();
            maxWaechterData.Command = command;

            if (command == MaxWaechterDataCommandType.Settings_Data_Request)
            {
                maxWaechterData.settings = (GeraeteparameterEditorDaten)data;
            }

            if (command == MaxWaechterDataCommandType.LineData)
            {
                maxWaechterData.outputlist = (OutputLineList)data;
            }

            if (command == MaxWaechterDataCommandType.EventOutputeSend)
            {
                maxWaechterData.EventOutputList = (EventOutputList)data;
            }

            if (command == MaxWaechterDataCommandType.NewMessage)
            {
                maxWaechterData.LogString = (string)data;
            }

            // SP_Switch and Blockoutput_Switch fill the same three fields, so only Command tells
            // the receiver which switch is meant.
            if (command == MaxWaechterDataCommandType.SP_Switch)
            {
                maxWaechterData.SPID = ((MaximumMonitorSpSwitchData)data).SPID;
                maxWaechterData.SPName = ((MaximumMonitorSpSwitchData)data).SpName;
                maxWaechterData.spValue = ((MaximumMonitorSpSwitchData)data).value;
            }

            if (command == MaxWaechterDataCommandType.Blockoutput_Switch)
            {
                maxWaechterData.SPID = ((MaximumMonitorSpSwitchData)data).SPID;
                maxWaechterData.SPName = ((MaximumMonitorSpSwitchData)data).SpName;
                maxWaechterData.spValue = ((MaximumMonitorSpSwitchData)data).value;
            }

            SendDataToComponent(maxWaechterData);


        }

        /// <summary>
        /// Handles received data from Model
        /// </summary>
        /// <param name="data"></param>
        public void MaxWaechterDataReceived(MaxWaechterData data)
        {
            // A null packet is ignored. The branches are separate if statements, each comparing
            // data.Command with one command value, and they are tested in the order written.
            if (data != null)
            {

                // LineData replaces both the model list and the view model list with new ones
                // built from data.outputlist.
                if (data.Command == MaxWaechterDataCommandType.LineData)
                {
                    SetOutputLines(data);
                }

                //Settings Data
                if (MaxWaechterDataCommandType.Settings_Data_Request == data.Command)
                {
                    // SettingsData should be current before a SynchronImpulse packet arrives,
                    // because that branch reads SettingsData.messpause for the timer interval.
                    SetSettings(data);
                }

                // Alarm Counter Impuls
                if (MaxWaechterDataCommandType.Alarm_Zaehlerimpuls == data.Command)
                {
                    // Every alarm branch follows the same pattern. Alarm copies data.Alarm, and
                    // the branch's own text is shown when it is true; when it is false, Message is
                    // emptied. A cleared alarm of one kind therefore also wipes a message set by
                    // another kind.
                    SimpleTrace.Info(@"MaxWaechterDateCommandType.Alarm_Zaehlerimpuls");
                    this.Alarm = data.Alarm;
                    if (data.Alarm == true)
                    {
                        Message = EDITOR_ZAEHLERIMPULS;
                    }
                    else
                    {
                        Message = string.Empty;
                    }
                }

                //SYNCHRONIMPULS
                if (MaxWaechterDataCommandType.Alarm_Syncronimpuls == data.Command)
                {
                    SimpleTrace.Info(@"MaxWaechterDateCommandType.Alarm_Syncronimpuls");
                    this.Alarm = data.Alarm;
                    if (data.Alarm == true)
                    {
                        Message = EDITOR_SYNCHRONIMPULS;
                    }
                    else
                    {
                        Message = string.Empty;
                    }
                }

                //TARIFBRUECKE
                if (MaxWaechterDataCommandType.Alarm_Tarifbruecke == data.Command)
                {
                    this.Alarm = data.Alarm;
                    if (data.Alarm == true)
                    {
                        Message = EDITOR_TARIFBRUECKE;
                    }
                    else
                    {
                        Message = string.Empty;
                    }
                }

                //EXTERN_NOTBETRIEB
                if (MaxWaechterDataCommandType.Alarm_Extern == data.Command)
                {
                    this.Alarm = data.Alarm;
                    if (data.Alarm == true)
                    {
                        Message = EDITOR_EXTERN_NOTBETRIEB;
                    }
                    else
                    {
                        Message = string.Empty;
                    }
                }

                //SOLLWERTÜBERSCHREITUNG
                if (MaxWaechterDataCommandType.Alarm_Sollwertueberschreitung == data.Command)
                {
                    this.Alarm = data.Alarm;
                    if (data.Alarm == true)
                    {
                        Message = EDITOR_SOLLWERTÜBERSCHREITUNG;
                    }
                    else
                    {
                        Message = string.Empty;
                    }
                }

                //Counter Impuls
                if (MaxWaechterDataCommandType.Counter_Impuls == data.Command)
                {
                    // Set only here; the next rest-time command packet clears it.
                    CounterImpuls = true;
                }

                //Trend
                if (MaxWaechterDataCommandType.Trendueberschreitung == data.Command)
                {
                    this.Trend = data.Trend;
                }


                //Values
                if (MaxWaechterDataCommandType.Refresh_Display == data.Command)
                {
                    // Refresh_Display updates only the four power values. UpdateAllData does the
                    // same through SetMaximumMonitorState, together with everything else.
                    SetValues(data);

                }
                //Synchronimpule
                if (MaxWaechterDataCommandType.SynchronImpulse == data.Command)
                {
                    // The timer is started whatever EVU_Syncron holds, so SynchronicImpuls is set
                    // false when the timer elapses in either case.
                    SynchronicImpuls = data.EVU_Syncron;
                    // messpause is treated as seconds: messpause 3 gives an interval of 3000 ms. A
                    // value of 0 or less falls back to 5000 ms.
                    if (SettingsData.messpause > 0)
                    {
                        _SynchronLED.Interval = SettingsData.messpause * 1000;
                    }
                    else
                    {
                        _SynchronLED.Interval = 5 * 1000;

                    }

                    _SynchronLED.Start();
                }

                //MaxSource
                if (MaxWaechterDataCommandType.Max_Source_Setting == data.Command)
                {
                    // SetMaxSource recognizes only "Max 1" to "Max 4". Any other MAX_Source leaves
                    // all four flags as they were.
                    SetMaxSource(data);
                }

                //Event List
                if (MaxWaechterDataCommandType.EventOutputeReceived == data.Command)
                {
                    // SetEventList goes through the EventOutputList setter, which ignores null and
                    // stores a clone.
                    SetEventList(data);
                }

                //Notbetrieb
                if (MaxWaechterDataCommandType.NotBetriebAktiviert == data.Command)
                {
                    Emergency = true;
                }

                //Notbetrieb Auto
                if (MaxWaechterDataCommandType.NotBetriebDeaktiviert == data.Command)
                {
                    Emergency = false;
                }

                // Every view model with the matching name gets SwitchedOff from spValue. The
                // Blockoutput_Switch branch below differs: it changes only the first match.
                if (MaxWaechterDataCommandType.SP_Switch == data.Command)
                {
                    foreach (OutputLineViewModel outputLine in OutputLineViewModelList)
                    {
                        if (outputLine.Name == data.SPName)
                        {
                            outputLine.SwitchedOff = (bool)data.spValue;
                        }
                    }
                }

                //Log Mailung
                if (MaxWaechterDataCommandType.NewLogMessage == data.Command)
                {
                    // A log message replaces whatever alarm text Message held.
                    Message = data.LogString;
                }

                if (MaxWaechterDataCommandType.Blockoutput_Switch == data.Command)
                {
                    OutputLineViewModel Outputline = _OutputLineViewModelList.FirstOrDefault(x => x.Name == data.SPName);
                    if (Outputline != null)
                    {
                        // spValue true gives Auto false, and false gives Auto true. This is the
                        // same inversion ToggleAutoButtonCommandHandler applies when it sends.
                        Outputline.Auto = !(bool)data.spValue;
                    }
                }

                //Sollwertüberschreitung akitv
                if (MaxWaechterDataCommandType.Warnung_Sollwert_aktiv == data.Command)
                {
                    Warning = true;
                }

                if (MaxWaechterDataCommandType.Warnung_Sollwert_nichtaktiv == data.Command)
                {
                    Warning = false;
                }

                //Final update
                if (MaxWaechterDataCommandType.UpdateAllData == data.Command) 
                {
                    // Rebuilds the whole visible state from this one packet.
                    SetMaximumMonitorState(data);
                }
            }
        }


        /// <summary>
        /// Runs the setters the single-command branches use, plus SetEmergencyMode and
        /// SetAlarmState, in a fixed order with SetAlarmState last. Only SetSettings has its own
        /// catch. If any later setter throws, the setters after it are skipped and
        /// DataReceivedFromComponentModel logs the exception.
        /// </summary>
        private void SetMaximumMonitorState(MaxWaechterData data)
        {
            SetSettings(data);
            SetOutputLines(data);
            SetValues(data);
            SetMaxSource(data);
            SetEventList(data);
            SetEmergencyMode(data);
            SetAlarmState(data);
        }

        /// <summary>
        /// Ignores a packet without settings. SettingsData stores a clone through its setter, while
        /// the four MaxNValue strings are read from the packet's own settings object. This method
        /// logs its own exceptions, so a failure here does not stop SetMaximumMonitorState.
        /// </summary>
        private void SetSettings(MaxWaechterData data)
        {
            try
            {
                if (data != null && data.settings != null)
                {
                    // SettingsData is assigned before the four texts, so the new settings stay
                    // stored even if a later ToString call throws.
                    SettingsData = data.settings;

                    Max1Value = data.settings.sollwert_max_1.ToString();
                    Max2Value = data.settings.sollwert_max_2.ToString();
                    Max3Value = data.settings.sollwert_max_3.ToString();
                    Max4Value = data.settings.sollwert_max_4.ToString();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Later matches overwrite Message, so with several alarms set, the last matching check
        /// wins. This method is reached only from SetMaximumMonitorState, i.e. with Command
        /// UpdateAllData, so every check below tests the packet's alarm flags. The
        /// message is cleared only when none of the seven alarm flags is set.
        /// </summary>
        private void SetAlarmState(MaxWaechterData data)
        {
            // Alarm follows data.Alarm whatever flags are set. If flags are set but data.Alarm is
            // false, none of the five texts is assigned and the clearing step is skipped, so
            // Message keeps its earlier value. With Alarm true and both Alarm_Zaehlerimpuls and
            // Alarm_Tarifbruecke set, the Tarifbruecke text ends up shown.
            this.Alarm = data.Alarm;

            if (data.Alarm_Zaehlerimpuls == true && data.Alarm == true)
            {
                Message = EDITOR_ZAEHLERIMPULS;
            }

            if (data.Alarm_Syncronimpuls == true && data.Alarm == true)
            {
                Message = EDITOR_SYNCHRONIMPULS;
            }

            if (data.Alarm_Tarifbruecke == true && data.Alarm == true)
            {
                Message = EDITOR_TARIFBRUECKE;
            }

            if (data.Alarm_Extern == true && data.Alarm == true)
            {
                Message = EDITOR_EXTERN_NOTBETRIEB;
            }

            if (data.AlarmSollwertueberschreitung == true && data.Alarm == true)
            {
                Message = EDITOR_SOLLWERTÜBERSCHREITUNG;
            }
            if (!(
                data.AlarmSollwertueberschreitung ||
                data.Alarm_Arbeitimpuls ||
                data.Alarm_Extern ||
                data.Alarm_Leistungsimpuls ||
                data.Alarm_Syncronimpuls ||
                data.Alarm_Tarifbruecke ||
                data.Alarm_Zaehlerimpuls)
            )
            {
                Message = string.Empty;
            }
        }

        /// <summary>
        /// Takes the packet's list by reference, without the clone and notification the
        /// OutputLineList setter would add, then rebuilds the view models from it. A null
        /// outputlist leaves _OutputLineList null.
        /// </summary>
        private void SetOutputLines(MaxWaechterData data)
        {
            _OutputLineList = (data).outputlist;
            UpdateUiOutputListFromComponent(_OutputLineList);
        }

        /// <summary>
        /// Copies the four display values from the packet into the bound power properties.
        /// </summary>
        private void SetValues(MaxWaechterData data)
        {
            CurrentPower = (data).display_mom;
            TrendPower = (data).display_trend;
            PeriodPower = (data).display_kum;
            AvailablePeriodPower = data.display_VerfPeriode;

            StringBuilder sb = new StringBuilder();
            sb.Append(@"ML " + SkaliereLeistungswert(data.display_mom));

            sb.Append(";");
            sb.Append(@"TL " + SkaliereLeistungswert(data.display_trend));
            sb.Append(";");
            sb.Append(@"VL " + SkaliereLeistungswert(data.display_kum));
            sb.Append(";");
            sb.Append(@"PL " + SkaliereLeistungswert(data.display_VerfPeriode));
        }

        /// <summary>
        /// The comparison is exact and includes the space before the digit. Emergency is not
        /// changed here.
        /// </summary>
        private void SetMaxSource(MaxWaechterData data)
        {
            if (data.MAX_Source == @"Max 1")
            {
                Max1 = true;
                Max2 = false;
                Max3 = false;
                Max4 = false;
            }
            else if (data.MAX_Source == @"Max 2")
            {
                Max1 = false;
                Max2 = true;
                Max3 = false;
                Max4 = false;
            }
            else if (data.MAX_Source == @"Max 3")
            {
                Max1 = false;
                Max2 = false;
                Max3 = true;
                Max4 = false;
            }
            else if (data.MAX_Source == @"Max 4")
            {
                Max1 = false;
                Max2 = false;
                Max3 = false;
                Max4 = true;
            }
        }

        private void SetEventList(MaxWaechterData data)
        {
            EventOutputList = data.EventOutputList;
        }

        /// <summary>
        /// Overwrites Emergency from the packet, so an UpdateAllData packet undoes an emergency
        /// selection made by ChangeOptimizeSettings unless NotBetrieb is true.
        /// </summary>
        private void SetEmergencyMode(MaxWaechterData data)
        {
            Emergency = (bool)data.NotBetrieb;
        }

        /// <summary>
        /// Update UI output listView with new OutputAction List
        /// </summary>
        /// <param name="list"></param>
        private void UpdateUiOutputListFromComponent(OutputLineList list)
        {
            // The setter raises one notification for the new list while it is still unsorted.
            OutputLineViewModelList = new OutputLineViewModelList(list);
            // string.Compare is culture-sensitive and places a null Name before any other name.
            OutputLineViewModelList.Sort((x, y) => string.Compare(x.Name, y.Name));
            // This second notification makes bindings read the list again, now in sorted order.
            RaisePropertyChanged(() => this.OutputLineViewModelList);
        }

        /// <summary>
        /// Formats a power value with kW or MW unit
        /// </summary>
        /// <param name="wert"></param>
        private string SkaliereLeistungswert(Double wert)
        {
            string retVal;
            try
            {
                // The custom format "#.0" keeps one decimal place and drops a leading zero: 12.34
                // gives "12.3", 0.5 gives ".5" and 0 gives ".0". The decimal separator comes from
                // the current culture.
                retVal = wert.ToString("#.0");
            }
            catch (FormatException)
            {
                retVal = wert.ToString();
            }

            // Values below 1000 get " kW" and values of 1000 or more get " MW", with digits from
            // the format above in both cases. NaN fails both comparisons and is returned without a
            // unit.
            if (wert < 1000)
            {
                retVal = retVal + " kW";
            }
            else if (wert >= 1000)
            {
                retVal = retVal + " MW";
            }

            return retVal;
        }

        /// <summary>
        /// Setting a list clears the previous one before storing a clone of the new value, so any
        /// holder of the previous list sees it emptied. Null is ignored.
        /// </summary>
        private EventOutputList _EventOutputList = new EventOutputList();
        public EventOutputList EventOutputList
        {
            get
            {
                return _EventOutputList;
            }
            set
            {
                if (value != null)
                {
                    _EventOutputList.clear();
                    _EventOutputList = (EventOutputList)value.Clone();
                }
            }
        }

        /// <summary>
        /// Starts as a default GeraeteparameterEditorDaten, so messpause can be read before any
        /// settings arrive. Null is ignored, and any other value is stored as a clone.
        /// </summary>
        private GeraeteparameterEditorDaten _SettingsData = new GeraeteparameterEditorDaten();
        public GeraeteparameterEditorDaten SettingsData
        {
            get
            {
                return _SettingsData;
            }
            set
            {
                if (value != null)
                {
                    _SettingsData = (GeraeteparameterEditorDaten)value.Clone();
                }
            }
        }

        /// <summary>
        /// Disposes all resources that were used during runtime.
        /// </summary>
        public override void Dispose()
        {
            // Requires InitStaticProperties to have created _SynchronLED. The two handlers removed
            // here are the ones this class adds: one on the static language event and one on the
            // timer.
            base.Dispose();
            TranslatorDictionary.OnLanguageChanged -= MaximumMonitorEditorViewModel_LanguageChanged;
            _SynchronLED.Elapsed -= SynchronLEDTimer_Event;
        }

        /// <summary>
        /// The initializers are the texts in place before InitStrings runs. The EDITOR_ alarm texts
        /// are what Message shows in the alarm branches and in SetAlarmState.
        /// </summary>
        private string EDITOR_AUSGANG_NAME = @"MaximumWächter";
        private string EDITOR_AUSGANG_BESCHEIBUNG = @"MaximumWächter";
        private string EDITOR_ARBEITSIMPULS = @"+++++++++++++++++++++++++++++++++++Arbeitimpuls Ausfall Übergang in den Notbetrieb+++++++++++++++++++++++++++++++++++";
        private string EDITOR_ZAEHLERIMPULS = @"+++++++++++++++++++++++++++++++++++Zählerimpuls Ausfall Übergang in den Notbetrieb+++++++++++++++++++++++++++++++++++";
        private string EDITOR_LEISTUNGSIMPULS = @"+++++++++++++++++++++++++++++++++++Leistungsimpuls Ausfall Übergang in den Notbetrieb+++++++++++++++++++++++++++++++++++";
        private string EDITOR_SYNCHRONIMPULS = @"+++++++++++++++++++++++++++++++++++Synchronimpuls Ausfall Übergang in den Notbetrieb++++++++++++++++++++++++++++++++++";
        private string EDITOR_TARIFBRUECKE = @"+++++++++++++++++++++++++++++++++++Doppelte Tarifbrücke Übergang in den Notbetrieb+++++++++++++++++++++++++++++++++++";
        private string EDITOR_EXTERN_NOTBETRIEB = @"+++++++++++++++++++++++++++++++++++Externes Ereignis Übergang in den Notbetrieb++++++++++++++++++++++++++++++++++++++";
        private string EDITOR_SOLLWERTÜBERSCHREITUNG = @"+++++++++++++++++++++++++++++++++++Sollwertüberschreitung Spitzenlastüberschreitung++++++++++++++++++++++++++++++++++";

        private string EDITOR_MELDUNG_AUSGANG = @"Ausgang";
        private string EDITOR_MELDUNG_AUTOMATIK = @"in Automatikbetrieb";
        private string EDITOR_MELDUNG_HAND = @"in Handbetrieb";
        private string EDITOR_MELDUNG_ZUGESCHALTET = @"zugeschaltet";
        private string EDITOR_MELDUNG_ABGESCHALTET = @"abgeschaltet";
        private string EDITOR_MELDUNG_AUSFALL_ARBEITIMPULSE = @"Ausfall Arbeitsimpulse";
        private string EDITOR_MELDUNG_AUSFALL_ZAEHLERIMPULSE = @"Ausfall Zählerimpulse";
        private string EDITOR_MELDUNG_AUSFALL_LEISTUNGSIMPULSE = @"Ausfall Leistungsimpulse";
        private string EDITOR_MELDUNG_AUSFALL_SYNCHRONIMPULS = @"Ausfall Synchronimpuls";
        private string EDITOR_MELDUNG_DOPPELTE_TARIFBRÜCKE = @"Doppelte Tarifbrücke";
        private string EDITOR_MELDUNG_EXTERNES_EREIGNIS = @"Externes Ereignis";
        private string EDITOR_MELDUNG_SOLLWERTÜBERSCHREITUNG = @"Sollwertüberschreitung";
        private string EDITOR_MELDUNG_SOLLWERTQUELLE = @"Sollwertquelle";
        private string EDITOR_MELDUNG_ZÄHLERUEBERWACHUNG_AN = @"Zählerüberwachung an";
        private string EDITOR_MELDUNG_ZÄHLERUEBERWACHUNG_AUS = @"Zählerüberwachung aus";
        private string EDITOR_MELDUNG_MAXIMUMVORWARNUNG_AK = @"MaximumVorwarnung aktiviert";
        private string EDITOR_MELDUNG_MAXIMUMVORWARNUNG_DAK = @"MaximumVorwarnung deaktiviert";
        private string EDITOR_MELDUNG_DER_AUSGANG = @"Der Ausgang";
        private string EDITOR_MELDUNG_WURDE_DER_LISTE_HINZUGEFÜGT = @"wurde der Liste hinzugefügt";
        private string EDITOR_MELDUNG_WURDE_AUS_DER_LISTE_ENTFERNT = @"wurde aus der Liste entfernt";
        private string EDITOR_MELDUNG_MESSPERIODE_START = @"Messperiode start";
        private string EDITOR_MELDUNG_MESSPERIODE_STOP = @"Messperiode stop";
        private string EDITOR_MELDUNG_DER_AUSGANGSNAME_WURDE_GEÄNDERT_VON = @"Der Ausgangsname wurde geänder von";
        private string EDITOR_MELDUNG_ZU = @"zu";
        private string EDITOR_MELDUNG_AUF = @"auf";
        private string EDITOR_MELDUNG_DER_ABWURFIMPULS_BEIM_AUSGANG = @"Der Abwurfimpuls beim Ausgang";
        private string EDITOR_MELDUNG_WURDE_GEAENDERT_AUF = @"wurde geändert auf";
        private string EDITOR_MELDUNG_DIE_SCHALTLEISTUNG_BEIM_AUSGANG = @"Die Schaltleistung beim Ausgang";
        private string EDITOR_MELDUNG_WURDE_GEAENDERT_VON = @"wurde geändert von";
        private string EDITOR_MELDUNG_DIE_NUTZUNG_BEIM_AUSGANG = @"Die Nutzung beim Ausgang";
        private string EDITOR_MELDUNG_DIE_PRIORITAET_BEIM_AUSGANG = @"Die Priorität beim Ausgang";
        private string EDITOR_MELDUNG_DIE_PERIODEN_SPERRZEIT_BEIM_AUSGANG = @"Die Perioden Sperrzeit beim Ausgang";
        private string EDITOR_MELDUNG_DIE_MINDEST_EINSCHALTDAUER_BEIM_AUSGANG = @"Die Mindest Einschaltdauer beim Ausgang";
        private string EDITOR_MELDUNG_DIE_MINDEST_AUSSCHALTZEIT_BEIM_AUSGANG = @"Die Mindest Ausschaltzeit beim Ausgang";
        private string EDITOR_MELDUNG_DIE_MAXIMALE_AUSSCHALTZEIT_BEIM_AUSGANG = @"Die Maximale Ausschaltzeit beim Ausgang";
        private string EDITOR_MELDUNG_BEI_DEM_AUSGANG = @"Bei dem Ausgang";
        private string EDITOR_MELDUNG_IST_DIE_NOTABSCHALTUNG_AKTIVIERT = @"ist die Notabschaltung aktiviert";
        private string EDITOR_MELDUNG_IST_DIE_NOTABSCHALTUNG_DEAKTIVIERT = @"ist die Notabschaltung deaktiviert";
        private string EDITOR_MELDUNG_IST_IN_DEN_HANDBETRIEB_GEWECHSELT = @"ist in den Handbetrieb gewechselt";
        private string EDITOR_MELDUNGM_IST_IN_DEN_AUTOMATIKBETRIEB_GEWECHSELT = @"ist in den Automatikbetrieb gewechselt";
        private string EDITOR_MELDUNG_MAXIMUMWAECHTER_AUF_ARBEITSWERTE_UMGESTELLT = @"MaximumWächter auf Arbeitswerte umgestellt";
        private string EDITOR_MELDUNG_MAXIMUWAECHTER_AUF_EVU_SYNCHRONISATION_UMGESTELLT = @"MaximumWächter auf EVU Synchronisation umgestellt";
        private string EDITOR_MELDUNG_MAXIMUMWAECHTER_AUF_INTERNE_SYNCHRONISATION_UMGESTELLT = @"MaximumWächter auf Interne Synchronisation umgestellt";
        private string EDITOR_MELDUNG_SOLLWERT_MAX1_WURDE_GEAENDERT_VON = @"Sollwert Max 1 wurde geändert von";
        private string EDITOR_MELDUNG_KW_AUF = @"kW auf";
        private string EDITOR_MELDUNG_KW = @"kW";
        private string EDITOR_MELDUNG_SOLLWERT_MAX2_WURDE_GEAENDERT_VON = @"Sollwert Max 2 wurde geändert von";
        private string EDITOR_MELDUNG_SOLLWERT_MAX3_WURDE_GEAENDERT_VON = @"Sollwert Max 3 wurde geändert von";
        private string EDITOR_MELDUNG_SOLLWERT_MAX4_WURDE_GEAENDERT_VON = @"Sollwert Max 4 wurde geändert von";
        private string EDITOR_MELDUNG_DIE_PERIODENDAUER_WURDE_GEÄNDERT_VON = @"Die Periodendauer wurde geändert von";
        private string EDITOR_MELDUNG_MIN_AUF = @"Min auf";
        private string EDITOR_MELDUNG_MIN = @"Min";
        private string EDITOR_MELDUNG_DIE_MESSPAUSE_WURDE_GEÄNDERT_VON = @"Die Messpause wurde geändert von";
        private string EDITOR_MELDUNG_SEK_AUF = @"Sek auf";
        private string EDITOR_MELDUNG_SEK = @"Sek";
        private string EDITOR_MELDUNG_KEINE_ALARMMELDUNG_BEI_SOLLWERTUEBERSCHREITUNG_WURDE_AKTIVIERT = @"Keine Alarmmeldung bei Sollwertüberschreitung wurde aktiviert";
        private string EDITOR_MELDUNG_KEINE_ALARMMELDUNG_BEI_SOLLWERTUEBERSCHREITUNG_WURDE_DEAKTIVIERT = @"Keine Alarmmeldung bei Sollwertüberschreitung wurde deaktiviert";
        private string EDITOR_MELDUNG_NIEDERTARIFUMSCHALTUNG_VON_ZEIT_WURDE_GEAENDERT_VON = @"Niedertarifumschaltung von Zeit wurde geändert von";
        private string EDITOR_MELDUNG_NIEDERTARIFUMSCHALTUNG_BIS_ZEIT_WURDE_GEAENDERT_VON = @"Niedertarifumschaltung bis Zeit wurde geändert von";
        private string EDITOR_MELDUNG_DIE_ZAEHLERANGABE_WURDE_GEAENDERT_VON = @"Die Zählerangabe wurde geändert von";
        private string EDITOR_MELDUNG_IMP_KWH_AUF = @"Imp/kWh auf";
        private string EDITOR_MELDUNG_IMP_KWH = @"Imp/kWh";
        private string EDITOR_MELDUNG_DAS_BERECHNUNGSINTERVALL_WURDE_GEAENDERT_VON = @"Das Berechnungsintervall wurde geändert von";
        private string EDITOR_MELDUNG_DIE_IMPULSWERTIGKEIT_WURDE_GEAENDERT_VON = @"Die Impulswertigkeit wurde geändert von";
        private string EDITOR_MELDUNG_DAS_ZAEHLERUEBERWACHUNGSINTERVALL_WURDE_GEAENDERT_VON = @"Das Zählerüberwachungsintervall wurde geändert von";
        private string EDITOR_MELDUNG_DIE_ZAEHLERUEBERWACHUNG_WURDE_AKTIVIERT = @"Die Zählerüberwachung wurde aktiviert";
        private string EDITOR_MELDUNG_DIE_ZAEHLERUEBERWACHUNG_WURDE_DEAKTIVIERT = @"Die Zählerüberwachung wurde deaktiviert";
        private string EDITOR_MELDUNG_DIE_ZAEHLERUEBERWACHUNG_VON_ZEIT_WURDE_GEAENDERT_VON = @"Die Zählerüberwachung von Zeit wurde geändert von";
        private string EDITOR_MELDUNG_DIE_ZAEHLERUEBERWACHUNG_BIS_ZEIT_WURDE_GEAENDERT_VON = @"Die Zählerüberwachung bis Zeit wurde geändert von";
        private string EDITOR_MELDUNG_DIE_MAXIMUMVORWARNUNG_WURDE_DEAKTIVIERT = @"Die Maximumvorwarnung wurde deaktiviert";
        private string EDITOR_MELDUNG_DIE_MAXIMUMVORWARNUNG_WURDE_AKTIVIERT = @"Die Maximumvorwarnung wurde aktiviert";
        private string EDITOR_MELDUNG_DIE_MAXIMUMVORWARNUNG_ORIENTIERT_SICH_AN_DER_TRENDLEISTUNG = @"Die Maximumvorwarnung orientiert sich an der Trendleistung";
        private string EDITOR_MELDUNG_DIE_MAXIMUMVORWARNUNG_ORIENTIERT_SICH_AN_DER_kUMULIERTENLEISTUNG = @"Die Maximumvorwarnung orientiert sich an der Kumuliertenleistung";
        private string EDITOR_MELDUNG_MAXIMUMVORWARNKONTAKT_BEI_ABWURF_WURDE_GEAENDERT_AUF = @"Maximumvorwarnkontakt bei Abwurf wurde geändert auf";
        private string EDITOR_MELDUNG_SYNCHRONISATIONSIMPULS_WURDE_GEAENDERT_AUF = @"Synchronisationsimpuls wurde geändert auf";
        private string EDITOR_MELDUNG_DIE_FREIE_LEISTUNG_DER_MAXIMUMVORWARNUNG = @"Die freie Leistung der Maximumvorwarnung wurde geändert von";
        private string EDITOR_MELDUNG_DIE_PROZENT_DER_MAXIMUMVORWARNUNG = @"Die Prozent der Maximumvorwarnung wurde geändert von";
        private string EDITOR_MELDUNG_PROZENT_AUF = @"% auf";
        private string EDITOR_MELDUNG_DIE_PERIODENSPERRZEIT_DER_MAXIMUMVORWARNUNG = @"Die Periodensperrzeit der Maximumvorwarnung wurde geändert von";
        private string EDITOR_MELDUNG_DIE_EINSCHALTDAUER_DER_MAXIMUMVORWARNUNG = @"Die Einschaltdauer der Maximumvorwarnung wurde geändert von";
        private string EDITOR_MELDUNG_SCHALTABSTAND = @"Der Schaltabstand wurde geändert von";
        private string EDITOR_MELDUNG_NIEDERTARIFUMSCHALTUNG_EXTERN = @"Niedertarifumschaltung auf Externen Kontakt umgestellt";
        private string EDITOR_MELDUNG_NIEDERTARIFUMSCHALTUNG_ZEITSPANNE = @"Niedertarifumschaltung auf Zeitspanne umgestellt";
        private string EDITOR_MELDUNG_ARBEITSIMPULSE = @"MaximumWächter auf Arbeitsimpulse umgestellt";
        private string EDITOR_MELDUNG_LEISTUNGSWERTE = @"MaximumWächter auf Leistungswerte umgestellt";
        private string EDITOR_MELDUNG_STROMWANDLER_WERT = @"Der Stromwandlerfaktor für Werte wurde geändert von";
        private string EDITOR_MELDUNG_STROMWANDLER_IMPULS = @"Der Stromwandlerfaktor für Impulse wurde geändert von";
        private string EDITOR_MELDUNG_SPANNUNGSWANDLER_WERT = @"Der Spannungswandlerfaktor für Werte wurde geändert von";
        private string EDITOR_MELDUNG_SPANNUNGSWANDLER_IMPULS = @"Der Spannungswandlerfaktor für Impulse wurde geändert von";
        private string EDITOR_MELDUNG_ERWEITERTES_LOGGEN_AKTIVIERT = @"Erweitertes Loggen wurde aktiviert";
        private string EDITOR_MELDUNG_ERWEITERTES_LOGGEN_DEAKTIVIERT = @"Erweitertes Loggen wurde deaktiviert";
        private string MOM_LEISTUNGS_AUSGANG_NAME = @"Momentanleistung";
        private string TREND_LEISTUNG_AUSGANG_NAME = @"Trendleistung";
        private string VER_LEISTUNG_AUSGANG_NAME = @"Verfügbare Leistung";
        private string PERIODEN_LEISTUNG_AUSGANG_NAME = @"Perioden Leistung";

        private string EDITOR_MELDUNG_TRENDLEISTUNGSUEBERSCHREITUNG = @"Trendleistungsüberschreitung";

        private void InitStrings()
        {
            // Each call passes a field by ref, using that field's own name from nameof as the
            // resource key, so renaming a field changes which resource entry it reads.
            ResourceManager rm = new ResourceManager(@"Sydefen.Resources.Sydefen.Components.MaximumWaechter", ResUtil.GetAssembly());

            ResXHelper.GetString(rm, nameof(EDITOR_AUSGANG_NAME), ref EDITOR_AUSGANG_NAME);
            ResXHelper.GetString(rm, nameof(EDITOR_AUSGANG_BESCHEIBUNG), ref EDITOR_AUSGANG_BESCHEIBUNG);
            ResXHelper.GetString(rm, nameof(EDITOR_ARBEITSIMPULS), ref EDITOR_ARBEITSIMPULS);
            ResXHelper.GetString(rm, nameof(EDITOR_ZAEHLERIMPULS), ref EDITOR_ZAEHLERIMPULS);
            ResXHelper.GetString(rm, nameof(EDITOR_LEISTUNGSIMPULS), ref EDITOR_LEISTUNGSIMPULS);
            ResXHelper.GetString(rm, nameof(EDITOR_SYNCHRONIMPULS), ref EDITOR_SYNCHRONIMPULS);
            // This key is a string literal, so it differs from the field name EDITOR_TARIFBRUECKE
            // and does not change if that field is renamed.
            ResXHelper.GetString(rm, @"EDITOR_TARIFBRÜCKE", ref EDITOR_TARIFBRUECKE);
            ResXHelper.GetString(rm, nameof(EDITOR_EXTERN_NOTBETRIEB), ref EDITOR_EXTERN_NOTBETRIEB);
            ResXHelper.GetString(rm, nameof(EDITOR_SOLLWERTÜBERSCHREITUNG), ref EDITOR_SOLLWERTÜBERSCHREITUNG);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_AUSGANG), ref EDITOR_MELDUNG_AUSGANG);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_AUTOMATIK), ref EDITOR_MELDUNG_AUTOMATIK);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_HAND), ref EDITOR_MELDUNG_HAND);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_ZUGESCHALTET), ref EDITOR_MELDUNG_ZUGESCHALTET);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_ABGESCHALTET), ref EDITOR_MELDUNG_ABGESCHALTET);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_AUSFALL_ARBEITIMPULSE), ref EDITOR_MELDUNG_AUSFALL_ARBEITIMPULSE);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_AUSFALL_ZAEHLERIMPULSE), ref EDITOR_MELDUNG_AUSFALL_ZAEHLERIMPULSE);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_AUSFALL_LEISTUNGSIMPULSE), ref EDITOR_MELDUNG_AUSFALL_LEISTUNGSIMPULSE);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_AUSFALL_SYNCHRONIMPULS), ref EDITOR_MELDUNG_AUSFALL_SYNCHRONIMPULS);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_DOPPELTE_TARIFBRÜCKE), ref EDITOR_MELDUNG_DOPPELTE_TARIFBRÜCKE);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_EXTERNES_EREIGNIS), ref EDITOR_MELDUNG_EXTERNES_EREIGNIS);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_SOLLWERTÜBERSCHREITUNG), ref EDITOR_MELDUNG_SOLLWERTÜBERSCHREITUNG);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_SOLLWERTQUELLE), ref EDITOR_MELDUNG_SOLLWERTQUELLE);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_ZÄHLERUEBERWACHUNG_AN), ref EDITOR_MELDUNG_ZÄHLERUEBERWACHUNG_AN);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_ZÄHLERUEBERWACHUNG_AUS), ref EDITOR_MELDUNG_ZÄHLERUEBERWACHUNG_AUS);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_MAXIMUMVORWARNUNG_AK), ref EDITOR_MELDUNG_MAXIMUMVORWARNUNG_AK);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_MAXIMUMVORWARNUNG_DAK), ref EDITOR_MELDUNG_MAXIMUMVORWARNUNG_DAK);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_DER_AUSGANG), ref EDITOR_MELDUNG_DER_AUSGANG);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_WURDE_DER_LISTE_HINZUGEFÜGT), ref EDITOR_MELDUNG_WURDE_DER_LISTE_HINZUGEFÜGT);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_WURDE_AUS_DER_LISTE_ENTFERNT), ref EDITOR_MELDUNG_WURDE_AUS_DER_LISTE_ENTFERNT);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_MESSPERIODE_START), ref EDITOR_MELDUNG_MESSPERIODE_START);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_MESSPERIODE_STOP), ref EDITOR_MELDUNG_MESSPERIODE_STOP);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_DER_AUSGANGSNAME_WURDE_GEÄNDERT_VON), ref EDITOR_MELDUNG_DER_AUSGANGSNAME_WURDE_GEÄNDERT_VON);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_ZU), ref EDITOR_MELDUNG_ZU);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_AUF), ref EDITOR_MELDUNG_AUF);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_DER_ABWURFIMPULS_BEIM_AUSGANG), ref EDITOR_MELDUNG_DER_ABWURFIMPULS_BEIM_AUSGANG);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_WURDE_GEAENDERT_AUF), ref EDITOR_MELDUNG_WURDE_GEAENDERT_AUF);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_DIE_SCHALTLEISTUNG_BEIM_AUSGANG), ref EDITOR_MELDUNG_DIE_SCHALTLEISTUNG_BEIM_AUSGANG);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_WURDE_GEAENDERT_VON), ref EDITOR_MELDUNG_WURDE_GEAENDERT_VON);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_DIE_NUTZUNG_BEIM_AUSGANG), ref EDITOR_MELDUNG_DIE_NUTZUNG_BEIM_AUSGANG);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_DIE_PRIORITAET_BEIM_AUSGANG), ref EDITOR_MELDUNG_DIE_PRIORITAET_BEIM_AUSGANG);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_DIE_PERIODEN_SPERRZEIT_BEIM_AUSGANG), ref EDITOR_MELDUNG_DIE_PERIODEN_SPERRZEIT_BEIM_AUSGANG);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_DIE_MINDEST_EINSCHALTDAUER_BEIM_AUSGANG), ref EDITOR_MELDUNG_DIE_MINDEST_EINSCHALTDAUER_BEIM_AUSGANG);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_DIE_MINDEST_AUSSCHALTZEIT_BEIM_AUSGANG), ref EDITOR_MELDUNG_DIE_MINDEST_AUSSCHALTZEIT_BEIM_AUSGANG);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_DIE_MAXIMALE_AUSSCHALTZEIT_BEIM_AUSGANG), ref EDITOR_MELDUNG_DIE_MAXIMALE_AUSSCHALTZEIT_BEIM_AUSGANG);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_BEI_DEM_AUSGANG), ref EDITOR_MELDUNG_BEI_DEM_AUSGANG);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_IST_DIE_NOTABSCHALTUNG_AKTIVIERT), ref EDITOR_MELDUNG_IST_DIE_NOTABSCHALTUNG_AKTIVIERT);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_IST_DIE_NOTABSCHALTUNG_DEAKTIVIERT), ref EDITOR_MELDUNG_IST_DIE_NOTABSCHALTUNG_DEAKTIVIERT);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_IST_IN_DEN_HANDBETRIEB_GEWECHSELT), ref EDITOR_MELDUNG_IST_IN_DEN_HANDBETRIEB_GEWECHSELT);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNGM_IST_IN_DEN_AUTOMATIKBETRIEB_GEWECHSELT), ref EDITOR_MELDUNGM_IST_IN_DEN_AUTOMATIKBETRIEB_GEWECHSELT);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_MAXIMUMWAECHTER_AUF_ARBEITSWERTE_UMGESTELLT), ref EDITOR_MELDUNG_MAXIMUMWAECHTER_AUF_ARBEITSWERTE_UMGESTELLT);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_MAXIMUWAECHTER_AUF_EVU_SYNCHRONISATION_UMGESTELLT), ref EDITOR_MELDUNG_MAXIMUWAECHTER_AUF_EVU_SYNCHRONISATION_UMGESTELLT);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_MAXIMUMWAECHTER_AUF_INTERNE_SYNCHRONISATION_UMGESTELLT), ref EDITOR_MELDUNG_MAXIMUMWAECHTER_AUF_INTERNE_SYNCHRONISATION_UMGESTELLT);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_SOLLWERT_MAX1_WURDE_GEAENDERT_VON), ref EDITOR_MELDUNG_SOLLWERT_MAX1_WURDE_GEAENDERT_VON);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_KW_AUF), ref EDITOR_MELDUNG_KW_AUF);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_KW), ref EDITOR_MELDUNG_KW);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_SOLLWERT_MAX2_WURDE_GEAENDERT_VON), ref EDITOR_MELDUNG_SOLLWERT_MAX2_WURDE_GEAENDERT_VON);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_SOLLWERT_MAX3_WURDE_GEAENDERT_VON), ref EDITOR_MELDUNG_SOLLWERT_MAX3_WURDE_GEAENDERT_VON);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_SOLLWERT_MAX4_WURDE_GEAENDERT_VON), ref EDITOR_MELDUNG_SOLLWERT_MAX4_WURDE_GEAENDERT_VON);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_DIE_PERIODENDAUER_WURDE_GEÄNDERT_VON), ref EDITOR_MELDUNG_DIE_PERIODENDAUER_WURDE_GEÄNDERT_VON);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_MIN_AUF), ref EDITOR_MELDUNG_MIN_AUF);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_MIN), ref EDITOR_MELDUNG_MIN);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_DIE_MESSPAUSE_WURDE_GEÄNDERT_VON), ref EDITOR_MELDUNG_DIE_MESSPAUSE_WURDE_GEÄNDERT_VON);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_SEK_AUF), ref EDITOR_MELDUNG_SEK_AUF);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_SEK), ref EDITOR_MELDUNG_SEK);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_KEINE_ALARMMELDUNG_BEI_SOLLWERTUEBERSCHREITUNG_WURDE_AKTIVIERT), ref EDITOR_MELDUNG_KEINE_ALARMMELDUNG_BEI_SOLLWERTUEBERSCHREITUNG_WURDE_AKTIVIERT);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_KEINE_ALARMMELDUNG_BEI_SOLLWERTUEBERSCHREITUNG_WURDE_DEAKTIVIERT), ref EDITOR_MELDUNG_KEINE_ALARMMELDUNG_BEI_SOLLWERTUEBERSCHREITUNG_WURDE_DEAKTIVIERT);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_NIEDERTARIFUMSCHALTUNG_VON_ZEIT_WURDE_GEAENDERT_VON), ref EDITOR_MELDUNG_NIEDERTARIFUMSCHALTUNG_VON_ZEIT_WURDE_GEAENDERT_VON);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_NIEDERTARIFUMSCHALTUNG_BIS_ZEIT_WURDE_GEAENDERT_VON), ref EDITOR_MELDUNG_NIEDERTARIFUMSCHALTUNG_BIS_ZEIT_WURDE_GEAENDERT_VON);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_DIE_ZAEHLERANGABE_WURDE_GEAENDERT_VON), ref EDITOR_MELDUNG_DIE_ZAEHLERANGABE_WURDE_GEAENDERT_VON);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_IMP_KWH_AUF), ref EDITOR_MELDUNG_IMP_KWH_AUF);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_IMP_KWH), ref EDITOR_MELDUNG_IMP_KWH);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_DAS_BERECHNUNGSINTERVALL_WURDE_GEAENDERT_VON), ref EDITOR_MELDUNG_DAS_BERECHNUNGSINTERVALL_WURDE_GEAENDERT_VON);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_DIE_IMPULSWERTIGKEIT_WURDE_GEAENDERT_VON), ref EDITOR_MELDUNG_DIE_IMPULSWERTIGKEIT_WURDE_GEAENDERT_VON);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_DAS_ZAEHLERUEBERWACHUNGSINTERVALL_WURDE_GEAENDERT_VON), ref EDITOR_MELDUNG_DAS_ZAEHLERUEBERWACHUNGSINTERVALL_WURDE_GEAENDERT_VON);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_DIE_ZAEHLERUEBERWACHUNG_WURDE_AKTIVIERT), ref EDITOR_MELDUNG_DIE_ZAEHLERUEBERWACHUNG_WURDE_AKTIVIERT);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_DIE_ZAEHLERUEBERWACHUNG_WURDE_DEAKTIVIERT), ref EDITOR_MELDUNG_DIE_ZAEHLERUEBERWACHUNG_WURDE_DEAKTIVIERT);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_DIE_ZAEHLERUEBERWACHUNG_VON_ZEIT_WURDE_GEAENDERT_VON), ref EDITOR_MELDUNG_DIE_ZAEHLERUEBERWACHUNG_VON_ZEIT_WURDE_GEAENDERT_VON);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_DIE_ZAEHLERUEBERWACHUNG_BIS_ZEIT_WURDE_GEAENDERT_VON), ref EDITOR_MELDUNG_DIE_ZAEHLERUEBERWACHUNG_BIS_ZEIT_WURDE_GEAENDERT_VON);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_DIE_MAXIMUMVORWARNUNG_WURDE_DEAKTIVIERT), ref EDITOR_MELDUNG_DIE_MAXIMUMVORWARNUNG_WURDE_DEAKTIVIERT);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_DIE_MAXIMUMVORWARNUNG_WURDE_AKTIVIERT), ref EDITOR_MELDUNG_DIE_MAXIMUMVORWARNUNG_WURDE_AKTIVIERT);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_DIE_MAXIMUMVORWARNUNG_ORIENTIERT_SICH_AN_DER_TRENDLEISTUNG), ref EDITOR_MELDUNG_DIE_MAXIMUMVORWARNUNG_ORIENTIERT_SICH_AN_DER_TRENDLEISTUNG);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_DIE_MAXIMUMVORWARNUNG_ORIENTIERT_SICH_AN_DER_kUMULIERTENLEISTUNG), ref EDITOR_MELDUNG_DIE_MAXIMUMVORWARNUNG_ORIENTIERT_SICH_AN_DER_kUMULIERTENLEISTUNG);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_MAXIMUMVORWARNKONTAKT_BEI_ABWURF_WURDE_GEAENDERT_AUF), ref EDITOR_MELDUNG_MAXIMUMVORWARNKONTAKT_BEI_ABWURF_WURDE_GEAENDERT_AUF);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_SYNCHRONISATIONSIMPULS_WURDE_GEAENDERT_AUF), ref EDITOR_MELDUNG_SYNCHRONISATIONSIMPULS_WURDE_GEAENDERT_AUF);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_DIE_FREIE_LEISTUNG_DER_MAXIMUMVORWARNUNG), ref EDITOR_MELDUNG_DIE_FREIE_LEISTUNG_DER_MAXIMUMVORWARNUNG);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_DIE_PROZENT_DER_MAXIMUMVORWARNUNG), ref EDITOR_MELDUNG_DIE_PROZENT_DER_MAXIMUMVORWARNUNG);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_PROZENT_AUF), ref EDITOR_MELDUNG_PROZENT_AUF);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_DIE_PERIODENSPERRZEIT_DER_MAXIMUMVORWARNUNG), ref EDITOR_MELDUNG_DIE_PERIODENSPERRZEIT_DER_MAXIMUMVORWARNUNG);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_DIE_EINSCHALTDAUER_DER_MAXIMUMVORWARNUNG), ref EDITOR_MELDUNG_DIE_EINSCHALTDAUER_DER_MAXIMUMVORWARNUNG);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_SCHALTABSTAND), ref EDITOR_MELDUNG_SCHALTABSTAND);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_NIEDERTARIFUMSCHALTUNG_EXTERN), ref EDITOR_MELDUNG_NIEDERTARIFUMSCHALTUNG_EXTERN);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_NIEDERTARIFUMSCHALTUNG_ZEITSPANNE), ref EDITOR_MELDUNG_NIEDERTARIFUMSCHALTUNG_ZEITSPANNE);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_ARBEITSIMPULSE), ref EDITOR_MELDUNG_ARBEITSIMPULSE);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_LEISTUNGSWERTE), ref EDITOR_MELDUNG_LEISTUNGSWERTE);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_STROMWANDLER_WERT), ref EDITOR_MELDUNG_STROMWANDLER_WERT);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_STROMWANDLER_IMPULS), ref EDITOR_MELDUNG_STROMWANDLER_IMPULS);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_SPANNUNGSWANDLER_WERT), ref EDITOR_MELDUNG_SPANNUNGSWANDLER_WERT);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_SPANNUNGSWANDLER_IMPULS), ref EDITOR_MELDUNG_SPANNUNGSWANDLER_IMPULS);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_ERWEITERTES_LOGGEN_AKTIVIERT), ref EDITOR_MELDUNG_ERWEITERTES_LOGGEN_AKTIVIERT);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_ERWEITERTES_LOGGEN_DEAKTIVIERT), ref EDITOR_MELDUNG_ERWEITERTES_LOGGEN_DEAKTIVIERT);
            ResXHelper.GetString(rm, nameof(MOM_LEISTUNGS_AUSGANG_NAME), ref MOM_LEISTUNGS_AUSGANG_NAME);
            ResXHelper.GetString(rm, nameof(TREND_LEISTUNG_AUSGANG_NAME), ref TREND_LEISTUNG_AUSGANG_NAME);
            ResXHelper.GetString(rm, nameof(VER_LEISTUNG_AUSGANG_NAME), ref VER_LEISTUNG_AUSGANG_NAME);
            ResXHelper.GetString(rm, nameof(PERIODEN_LEISTUNG_AUSGANG_NAME), ref PERIODEN_LEISTUNG_AUSGANG_NAME);
            ResXHelper.GetString(rm, nameof(EDITOR_MELDUNG_TRENDLEISTUNGSUEBERSCHREITUNG), ref EDITOR_MELDUNG_TRENDLEISTUNGSUEBERSCHREITUNG);
        }
    }
}

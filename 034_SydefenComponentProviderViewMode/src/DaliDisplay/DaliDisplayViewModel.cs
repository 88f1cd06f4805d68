/*
 * Serves as the view model for a display of one DALI emergency-lighting device. It exposes
 * bindable properties and commands, and translates between them and packets exchanged with the
 * component model. Incoming DaliDeviceTcdp data packets flow through
 * DataReceivedFromComponentModel into SetState, which copies device details, channel groups,
 * running-test flags and the latest function, duration and battery results into properties.
 * Operation-time command packets update OperationTime separately. In the other direction, each
 * command handler builds a DaliCommandPacket through SendCommandToComponent and hands it to
 * LayerCommunicationFacade.Singleton. DaliChannelOfThisDevice links both directions: only SetState
 * assigns it, and outgoing packets read its DeviceId, so commands need a data packet to have
 * arrived first.
 */
using DevExpress.Utils.CommonDialogs.Internal;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Commands;
using Sydefen.ComponentModel;
using Sydefen.DataPackets;
using Sydefen.DataPackets.DaliEmergency;
using Sydefen.Definitions;
using Sydefen.Definitions.Dali;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;


namespace Sydefen.ComponentProvider.ViewModelVisible.DaliDisplay
{
    /// <summary>
    /// Bound to by a view. Every public property setter stores the value and raises
    /// OnPropertyChanged each time it is called, even when the value has not changed.
    /// </summary>
    public class DaliDisplayViewModel : SydefenVisibleComponentViewModel
    {
        /// <summary>
        /// The constructor creates each command backing field once, and the ICommand properties
        /// below expose them read-only.
        /// </summary>
        private readonly DelegateCommand<object> _StoppCommand;
        private readonly DelegateCommand<object> _FunctionTestCommand;
        private readonly DelegateCommand<object> _DurationTestCommand;
        private readonly DelegateCommand<object> _BatteryTestCommand;
        private readonly DelegateCommand<object> _ChannelGroupChangedCommand;
        private readonly DelegateCommand<object> _ReportCommand;   
        private DaliDeviceType _DeviceTypeEnum;
        /// <summary>
        /// These nullable flags are tri-state for the view: null means no result is known, true
        /// means pass or no failure, and false means failure.
        /// </summary>
        private bool? _TestResultProperty;
        private bool? _FunctionTestProperty;
        private bool? _FunctionTestNotStartedProperty;
        private bool? _FtLampProperty;
        private bool? _FtBallastProperty;
        private bool? _FtBatteryProperty;
        private bool? _DurationTestProperty;
        private bool? _DurationTestNotStartedProperty;
        private bool? _DurLampProperty;
        private bool? _DurBallastProperty;
        private bool? _DurBatteryProperty;
        private string _FtBatteryStatusProperty = string.Empty;
        public string _LastFunctionTest = string.Empty;
        private string _DurBatteryTimeProperty = string.Empty;
        public string _LastDurationTest = string.Empty;
        private bool _IsRunningTest;
        private string _Description = string.Empty;
        private string _Floor = string.Empty;
        private string _Position = string.Empty;
        private string _DaliAddress = string.Empty;
        private string _DeviceType = string.Empty;
        public string _OperationTime = string.Empty;
        private byte _SelectedChannelGroup;
        private ObservableCollection<byte> _ChannelGroups = new ObservableCollection<byte>();
        /// <summary>
        /// Both test-progress indicators start Hidden. Only SetState makes one Visible, while the
        /// device reports the matching test as running.
        /// </summary>
        private Visibility _DurationTestVisibility = Visibility.Hidden;
        private Visibility _FunctionTestVisibility = Visibility.Hidden;
        private string _LastTestProperty = string.Empty;

        public ICommand StoppCommand
        {
            get
            {
                return _StoppCommand;
            }
        }
        public ICommand FunctionTestCommand
        {
            get
            {
                return _FunctionTestCommand;
            }
        }
        public ICommand DurationTestCommand
        {
            get
            {
                return _DurationTestCommand;
            }
        }
        public ICommand BatteryTestCommand
        {
            get
            {
                return _BatteryTestCommand;
            }
        }
        public ICommand ChannelGroupChangedCommand
        {
            get
            {
                return _ChannelGroupChangedCommand;
            }
        }
        public ICommand ReportCommand
        {
            get
            {
                return _ReportCommand;
            }
        }
        public DaliDeviceType DeviceTypeEnum
        {
            get { return _DeviceTypeEnum; }
            set
            {
                _DeviceTypeEnum = value;
                OnPropertyChanged(nameof(DeviceTypeEnum));
            }
        }
        /// <summary>
        /// Combined pass state. SetState derives it from whichever of the latest function and
        /// duration test records exist.
        /// </summary>
        public bool? TestResultProperty
        {
            get { return _TestResultProperty; }
            set
            {
                _TestResultProperty = value;
                OnPropertyChanged(nameof(TestResultProperty));
            }
        }
        public bool? FunctionTestProperty
        {
            get { return _FunctionTestProperty; }
            set
            {
                _FunctionTestProperty = value;
                OnPropertyChanged(nameof(FunctionTestProperty));
            }
        }
        /// <summary>
        /// True when the function test did start, because SetFtResult stores the negation of
        /// FailureFunctionTestNotStarted.
        /// </summary>
        public bool? FunctionTestNotStartedProperty
        {
            get { return _FunctionTestNotStartedProperty; }
            set
            {
                _FunctionTestNotStartedProperty = value;
                OnPropertyChanged(nameof(FunctionTestNotStartedProperty));
            }
        }
        public bool? FtLampProperty
        {
            get { return _FtLampProperty; }
            set
            {
                _FtLampProperty = value;
                OnPropertyChanged(nameof(FtLampProperty));
            }
        }
        public bool? FtBallastProperty
        {
            get { return _FtBallastProperty; }
            set
            {
                _FtBallastProperty = value;
                OnPropertyChanged(nameof(FtBallastProperty));
            }
        }
        public bool? FtBatteryProperty
        {
            get { return _FtBatteryProperty; }
            set
            {
                _FtBatteryProperty = value;
                OnPropertyChanged(nameof(FtBatteryProperty));
            }
        }
        /// <summary>
        /// Battery level text such as "80 %", or "n.d" when the record reports 255. It is only set
        /// when the data packet carries a battery request record.
        /// </summary>
        public string FtBatteryStatusProperty
        {
            get { return _FtBatteryStatusProperty; }
            set
            {
                _FtBatteryStatusProperty = value;
                OnPropertyChanged(nameof(FtBatteryStatusProperty));
            }
        }
        public string LastFunctionTest
        {
            get { return _LastFunctionTest; }
            set
            {
                _LastFunctionTest = value;
                OnPropertyChanged(nameof(LastFunctionTest));
            }
        }
        public bool? DurationTestProperty
        {
            get { return _DurationTestProperty; }
            set
            {
                _DurationTestProperty = value;
                OnPropertyChanged(nameof(DurationTestProperty));
            }
        }
        /// <summary>
        /// True when the duration test did start, because SetDurResult stores the negation of
        /// FailureDurationTestNotStarted.
        /// </summary>
        public bool? DurationTestNotStartedProperty
        {
            get { return _DurationTestNotStartedProperty; }
            set
            {
                _DurationTestNotStartedProperty = value;
                OnPropertyChanged(nameof(DurationTestNotStartedProperty));
            }
        }
        public bool? DurLampProperty
        {
            get { return _DurLampProperty; }
            set
            {
                _DurLampProperty = value;
                OnPropertyChanged(nameof(DurLampProperty));
            }
        }
        public bool? DurBallastProperty
        {
            get { return _DurBallastProperty; }
            set
            {
                _DurBallastProperty = value;
                OnPropertyChanged(nameof(DurBallastProperty));
            }
        }
        public bool? DurBatteryProperty
        {
            get { return _DurBatteryProperty; }
            set
            {
                _DurBatteryProperty = value;
                OnPropertyChanged(nameof(DurBatteryProperty));
            }
        }
        /// <summary>
        /// Battery duration text such as "90 min". It is empty when the duration test did not start
        /// or no duration record exists.
        /// </summary>
        public string DurBatteryTimeProperty
        {
            get { return _DurBatteryTimeProperty; }
            set
            {
                _DurBatteryTimeProperty = value;
                OnPropertyChanged(nameof(DurBatteryTimeProperty));
            }
        }
        public string LastDurationTest
        {
            get { return _LastDurationTest; }
            set
            {
                _LastDurationTest = value;
                OnPropertyChanged(nameof(LastDurationTest));
            }
        }
        public bool IsRunningTest
        {
            get { return _IsRunningTest; }
            set
            {
                _IsRunningTest = value;
                OnPropertyChanged(nameof(IsRunningTest));
            }
        }
        public string Description
        {
            get { return _Description; }
            private set
            {
                _Description = value;
                OnPropertyChanged(nameof(Description));
            }
        }
        public string Floor
        {
            get { return _Floor; }
            private set
            {
                _Floor = value;
                OnPropertyChanged(nameof(Floor));
            }
        }
        public string Position
        {
            get { return _Position; }
            private set
            {
                _Position = value;
                OnPropertyChanged(nameof(Position));
            }
        }
        /// <summary>
        /// Text form of the device address. Like Description, Floor and Position it has a private
        /// setter, and only SetState writes it.
        /// </summary>
        public string DaliAddress
        {
            get { return _DaliAddress; }
            private set
            {
                _DaliAddress = value;
                OnPropertyChanged(nameof(DaliAddress));
            }
        }
        public string DeviceType
        {
            get { return _DeviceType; }
            set
            {
                _DeviceType = value;
                OnPropertyChanged(nameof(DeviceType));
            }
        }
        /// <summary>
        /// Hours text built from operation-time command packets, for example "2.08 h".
        /// </summary>
        public string OperationTime
        {
            get { return _OperationTime; }
            set
            {
                _OperationTime = value;
                OnPropertyChanged(nameof(OperationTime));
            }
        }
        /// <summary>
        /// AddGroupsToCollection clears and refills this same instance. Views bound to it therefore
        /// see item changes rather than a replaced collection.
        /// </summary>
        public ObservableCollection<byte> ChannelGroups
        {
            get { return _ChannelGroups; }
            private set
            {
                _ChannelGroups = value;
                OnPropertyChanged(nameof(ChannelGroups));
            }
        }
        /// <summary>
        /// Set from the device's TestGroup on every data packet. Assigning it sends nothing to the
        /// device; a group change is only sent through ChannelGroupChangedCommand.
        /// </summary>
        public byte SelectedChannelGroup
        {
            get { return _SelectedChannelGroup; }
            set
            {
                _SelectedChannelGroup = value;
                OnPropertyChanged(nameof(SelectedChannelGroup));
            }
        }
        public Visibility DurationTestVisibility
        {
            get { return _DurationTestVisibility; }
            set
            {
                _DurationTestVisibility = value;
                OnPropertyChanged(nameof(DurationTestVisibility));
            }
        }
        public Visibility FunctionTestVisibility
        {
            get { return _FunctionTestVisibility; }
            set
            {
                _FunctionTestVisibility = value;
                OnPropertyChanged(nameof(FunctionTestVisibility));
            }
        }
        public string LastTestProperty
        {
            get { return _LastTestProperty; }
            set
            {
                _LastTestProperty = value;
                OnPropertyChanged(nameof(LastTestProperty));
            }
        }
        /// <summary>
        /// Device record from the most recent data packet, null until the first one arrives.
        /// SendCommandToComponent and HandleGroupChangedCommand read its DeviceId.
        /// </summary>
        public DaliChannel DaliChannelOfThisDevice { get; set; }
        /// <summary>
        /// Kept in the base class's named property store rather than in a field. The name must
        /// match the one registered in InitStaticProperties and checked in TriggerValue.
        /// </summary>
        public int InfoOpenDuration
        {
            get
            {
                // The cast unboxes, so the stored value must be a boxed int. TriggerValue converts
                // its input with Convert.ToInt32 before assigning.
                return (int)GetValue("InfoOpenDuration");
            }
            set
            {
                SetValue("InfoOpenDuration", value);
                OnPropertyChanged("InfoOpenDuration");
            }
        }
        /// <summary>
        /// Binds each command to its handler. No can-execute delegate is passed to any of them.
        /// </summary>
        public DaliDisplayViewModel()
        {
            _StoppCommand = new DelegateCommand<object>(HandleStoppCommand);
            _FunctionTestCommand = new DelegateCommand<object>(HandleFunctionTestCommand);
            _DurationTestCommand = new DelegateCommand<object>(HandleDurationTestCommand);
            _BatteryTestCommand = new DelegateCommand<object>(HandleBatteryTestCommand);
            _ChannelGroupChangedCommand = new DelegateCommand<object>(HandleGroupChangedCommand);
            _ReportCommand = new DelegateCommand<object>(HandleReportCommand);
        }


        /// <summary>
        /// Registers InfoOpenDuration with the base property store so GetValue and SetValue can
        /// find it, then applies the rights flags.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            AddProperty("InfoOpenDuration", typeof(int), 0, 0);
            SetRightsActivationFlags();
        }

        /// <summary>
        /// Runs SetRightsActivationFlags again after the base load step, so the flags are set both
        /// at static initialisation and after load.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            SetRightsActivationFlags();

        }

        /// <summary>
        /// Handles an externally triggered value. For InfoOpenDuration the value is converted to
        /// int and applied only when it is zero or greater, so -5 is ignored. Any run without an
        /// exception returns true, replacing the base class's result; a conversion failure, such as
        /// a non-numeric string, is logged and returns false.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            bool bRet = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);

            try
            {
                // Other property names are left untouched but still produce a true result.
                if (sInternalPropertyName.Equals("InfoOpenDuration"))
                {
                    int duration = Convert.ToInt32(Value);

                    if (duration >= 0)
                    {
                        InfoOpenDuration = duration;
                    }
                }

                bRet = true;
            }
            catch (Exception ex)
            {
                bRet = false;

                SimpleTrace.Error(ex.ToString());
            }

            return bRet;
        }

        /// <summary>
        /// Sets the rights activation flags to a fixed value. Both InitStaticProperties and
        /// AfterLoad call it.
        /// </summary>
        private void SetRightsActivationFlags()
        {
            Rights.ActivationFlags = 3;
        }
        /// <summary>
        /// Asks the component to refresh the device. The packet carries only the command type and
        /// the current device's DeviceId.
        /// </summary>
        private void HandleReportCommand(object param)
        {
            try
            {
                SendCommandToComponent(DaliCommandType.CTCRefreshDevice);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// The command parameter is the chosen group as a boxed byte. A null parameter is ignored.
        /// Any other boxed type makes the cast throw, and the catch logs it.
        /// </summary>
        private void HandleGroupChangedCommand(object param)
        {
            if (param == null)
                return;

            try
            {
                SendCommandToComponent(DaliCommandType.CTCChangeGroup, (byte)param, DaliChannelOfThisDevice.DeviceId);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Requests that the running test stop. Like the other handlers it logs exceptions instead
        /// of letting them reach the command source, including the one thrown when no data packet
        /// has set DaliChannelOfThisDevice yet.
        /// </summary>
        private void HandleStoppCommand(object param)
        {
            try
            {
                SendCommandToComponent(DaliCommandType.CTCStopTest);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Starts a function test on the device of the last data packet.
        /// </summary>
        private void HandleFunctionTestCommand(object param)
        {
            try
            {
                SendCommandToComponent(DaliCommandType.CTCStartFunctionTest);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Starts a duration test on the device of the last data packet.
        /// </summary>
        private void HandleDurationTestCommand(object param)
        {
            try
            {
                SendCommandToComponent(DaliCommandType.CTCStartDurationTest);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Requests the battery state, whose result later arrives as LastBatteryRequestRecord in a
        /// data packet.
        /// </summary>
        private void HandleBatteryTestCommand(object param)
        {
            try
            {
                SendCommandToComponent(DaliCommandType.CTCSendBatteryRequest);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Builds a command packet addressed with this view model's ID, copies in the command type
        /// and the optional group, and sends it through the communication facade singleton. The
        /// device ID always ends up as DaliChannelOfThisDevice.DeviceId, because that assignment
        /// comes after the optional parameter. A null DaliChannelOfThisDevice therefore throws
        /// before anything is sent.
        /// </summary>
        private void SendCommandToComponent(DaliCommandType commandType, byte? Group = null, uint? ChannelDeviceId = null)
        {
            DaliCommandPacket Package = new DaliCommandPacket(ID);
            Package.CommandType = commandType;
            // ChannelGroup is only set when a group is supplied, so other commands leave the
            // packet's ChannelGroup at its constructed value.
            if (Group != null)
                Package.ChannelGroup = Group;
            if (ChannelDeviceId != null)
                Package.ChannelDeviceID = (uint)ChannelDeviceId;

            Package.ChannelDeviceID = DaliChannelOfThisDevice.DeviceId;
            LayerCommunicationFacade.Singleton.SendCommandToModel(Package);

        }

        /// <summary>
        /// Only operation-time packets are handled here. Other command packets are left to the base
        /// implementation, which runs first.
        /// </summary>
        public override void CommandReceivedFromComponentModel(SydefenCommandPacket value)
        {
            base.CommandReceivedFromComponentModel(value);

            try
            {
                if (value is DaliOperationTimeCommandPacket)
                {
                    DaliOperationTimeCommandPacket packet = value as DaliOperationTimeCommandPacket;
                    // Divides the packet value by 60 and rounds to two decimals: for example, 125
                    // gives 2.0833 and shows as "2.08 h", using the current culture's decimal
                    // separator.
                    OperationTime = $"{Math.Round(Convert.ToDouble(packet.OperationTime) / 60, 2)} h";
                }



            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Ignores any data packet that is not a DaliDeviceTcdp. For one that is, it applies the
        /// packet's visibility flag first and then the device state, and logs any exception with
        /// this class's name.
        /// </summary>
        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);

            DaliDeviceTcdp Data = value as DaliDeviceTcdp;
            if (Data == null)
                return;

            try
            {
                SetVisibility(Data.Visible);
                SetState(Data);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("DaliDisplayViewModel: Data Received " + ex);
            }
        }

        /// <summary>
        /// Copies one device snapshot into the bindable properties in a fixed order: identity and
        /// type text, channel groups and selected group, running-test state, battery level, then
        /// test results. DaliChannelOfThisDevice is assigned first because the following lines read
        /// it.
        /// </summary>
        private void SetState(DaliDeviceTcdp Data)
        {
            DaliChannelOfThisDevice = Data.DaliDevice;
            Description = DaliChannelOfThisDevice.Description;
            Floor = DaliChannelOfThisDevice.Floor;
            Position = DaliChannelOfThisDevice.Position;

            DeviceType = GetDaliDeviceTypeStringValue(DaliChannelOfThisDevice.DeviceType);
            DaliAddress = DaliChannelOfThisDevice.Address.ToString();
            DeviceTypeEnum = DaliChannelOfThisDevice.DeviceType;
            // Groups are loaded before the selection is set, so the selected value can match an
            // item in the refreshed list.
            AddGroupsToCollection(Data.ChannelGroups);
            SelectedChannelGroup = Data.DaliDevice.TestGroup;


            // While a test runs, only the indicator for the reported test kind is made visible.
            // When no test runs, both indicators are hidden, and each setter is only called if its
            // indicator is currently visible.
            if (Data.DaliDevice.IsRunningTest)
            {
                IsRunningTest = true;
                if (Data.DaliDevice.CurrentTestRunning == DaliTestCommands.FunctionTest)
                {
                    FunctionTestVisibility = Visibility.Visible;
                }
                if (Data.DaliDevice.CurrentTestRunning == DaliTestCommands.DurationTest)
                {
                    DurationTestVisibility = Visibility.Visible;
                }

            }
            else
            {
                IsRunningTest = false;
                if (FunctionTestVisibility == Visibility.Visible)
                {
                    FunctionTestVisibility = Visibility.Hidden;
                }
                if (DurationTestVisibility == Visibility.Visible)
                {
                    DurationTestVisibility = Visibility.Hidden;
                }
            }

            // When the packet has no battery request record, the battery text keeps its previous
            // value.
            if (Data.LastBatteryRequestRecord != null)
            {
                // A value of 255 is shown as "n.d" instead of a percentage; any other value, for
                // example 80, becomes "80 %".
                if (Data.LastBatteryRequestRecord.Result.BatteryPer == 255)
                {
                    FtBatteryStatusProperty = "n.d";
                }
                else
                {
                    FtBatteryStatusProperty = $"{Data.LastBatteryRequestRecord.Result.BatteryPer} %";
                }
            }




            // The four branches cover every combination of the two latest records. With both
            // present, the overall result is the AND of both passes, so a passed duration test and
            // a failed function test give false. With only one present, that record's pass is used
            // and the other side's properties are cleared.
            if (Data.LastDurTestRecord == null && Data.LastFtTestRecord == null)
            {

                TestResultProperty = null;
                SetTestFtResultToNull();
                SetTestDurResultToNull();
            }
            else if (Data.LastDurTestRecord == null && Data.LastFtTestRecord != null)
            {

                TestResultProperty = Data.LastFtTestRecord.Result.Pass;
                SetTestDurResultToNull();
                SetFtResult(Data.LastFtTestRecord.Result);
            }
            else if (Data.LastDurTestRecord != null && Data.LastFtTestRecord == null)
            {

                TestResultProperty = Data.LastDurTestRecord.Result.Pass;
                SetDurResult(Data.LastDurTestRecord.Result);
                SetTestFtResultToNull();

            }
            else if (Data.LastDurTestRecord != null && Data.LastFtTestRecord != null)
            {

                TestResultProperty = Data.LastDurTestRecord.Result.Pass && Data.LastFtTestRecord.Result.Pass;
                SetDurResult(Data.LastDurTestRecord.Result);
                SetFtResult(Data.LastFtTestRecord.Result);
            }

        }
        /// <summary>
        /// Maps a duration result to the duration properties; a null result changes nothing. When
        /// the test did not start, the lamp, ballast and battery flags become null and the battery
        /// time becomes empty. Otherwise each flag is the negation of its failure bit.
        /// </summary>
        private void SetDurResult(DaliTestResultInfo DurResultInfo)
        {
            if (DurResultInfo == null)
                return;

            DurationTestProperty = DurResultInfo.Pass;
            DurationTestNotStartedProperty = !DurResultInfo.FailureDurationTestNotStarted;



            if (DurResultInfo.FailureDurationTestNotStarted)
            {
                DurBallastProperty = null;
                DurBatteryProperty = null;
                DurLampProperty = null;
                DurBatteryTimeProperty = string.Empty;

            }
            else
            {
                DurBallastProperty = !DurResultInfo.FailureCircuitError;
                DurBatteryProperty = !DurResultInfo.FailureBatteryError;
                DurLampProperty = !DurResultInfo.FailureEmergencyLightingError;
                // For example, a BatteryDuration of 90 is shown as "90 min".
                DurBatteryTimeProperty = $"{DurResultInfo.BatteryDuration} min";
            }

            // A default timestamp leaves LastDurationTest unchanged, so the previous text stays.
            // Otherwise the date and time are shown in the current culture's short formats.
            if (DurResultInfo.FinishedTimeStamp > DateTime.MinValue)
            {

                LastDurationTest = $"{DurResultInfo.FinishedTimeStamp.ToShortDateString()} {DurResultInfo.FinishedTimeStamp.ToShortTimeString()}";
            }
        }

        /// <summary>
        /// Function-test counterpart of SetDurResult, without a battery time; a null result changes
        /// nothing. A test that did not start clears the lamp, ballast and battery flags to null.
        /// Otherwise each flag is true when its failure bit is clear.
        /// </summary>
        private void SetFtResult(DaliTestResultInfo FtResultInfo)
        {
            if (FtResultInfo == null)
                return;

            FunctionTestProperty = FtResultInfo.Pass;
            FunctionTestNotStartedProperty = !FtResultInfo.FailureFunctionTestNotStarted;

            if (FtResultInfo.FailureFunctionTestNotStarted)
            {
                FtBallastProperty = null;
                FtBatteryProperty = null;
                FtLampProperty = null;

            }
            else
            {
                FtBallastProperty = !FtResultInfo.FailureCircuitError ;
                FtBatteryProperty = !FtResultInfo.FailureBatteryError;
                FtLampProperty = !FtResultInfo.FailureEmergencyLightingError;
            }
            // LastFunctionTest is only replaced when a finished timestamp is present; otherwise
            // the earlier text remains.
            if (FtResultInfo.FinishedTimeStamp != DateTime.MinValue)
            {
                LastFunctionTest = $"{FtResultInfo.FinishedTimeStamp.ToShortDateString()} {FtResultInfo.FinishedTimeStamp.ToShortTimeString()}";
            }
        }
        /// <summary>
        /// Resets the duration-test result flags to null and the battery time and last-test texts
        /// to empty, so the view shows no duration result.
        /// </summary>
        private void SetTestDurResultToNull()
        {
            DurationTestProperty = null;
            DurBallastProperty = null;
            DurBatteryProperty = null;
            DurLampProperty = null;
            DurBatteryTimeProperty = string.Empty;
            LastDurationTest = string.Empty;

        }

        /// <summary>
        /// Resets the function-test result flags to null and the last-test text to empty, so the
        /// view shows no function result.
        /// </summary>
        private void SetTestFtResultToNull()
        {
            FunctionTestProperty = null;
            FtBallastProperty = null;
            FtBatteryProperty = null;
            FtLampProperty = null;
            LastFunctionTest = string.Empty;
        }
        /// <summary>
        /// Maps a test kind to a fixed English label. Kinds without a case give an empty string.
        /// </summary>
        private string GetTestTypeAsString(DaliTestCommands TestType)
        {

            string TestTypeString = string.Empty;

            switch (TestType)
            {
                case DaliTestCommands.BatteryStateRequest:
                    TestTypeString = "Batterie State Request";
                    break;
                case DaliTestCommands.DurationTest:
                    TestTypeString = "DurationTest";
                    break;
                case DaliTestCommands.FunctionTest:
                    TestTypeString = "Function Test";
                    break;
                case DaliTestCommands.PartialDurationTest:
                    TestTypeString = "Partial Duration Test";
                    break;
                default:
                    break;
            }

            return TestTypeString;
        }

        /// <summary>
        /// Maps a device type to its localized resource text. Unlisted types give an empty string,
        /// which SetState then shows as DeviceType.
        /// </summary>
        private string GetDaliDeviceTypeStringValue(DaliDeviceType deviceType)
        {
            string deviceTypeString = string.Empty;

            switch (deviceType)
            {
                case DaliDeviceType.EmergencyLuminaire:
                    deviceTypeString = InvisibleRes.ENUM_DALI_DEVICE_TYPE_EMERGENCYLUMINAIRE;
                    break;
                case DaliDeviceType.ExitSign:
                    deviceTypeString = InvisibleRes.ENUM_DALI_DEVICE_TYPE_EXITSIGN;
                    break;
                case DaliDeviceType.EmergencyLightConverter:
                    deviceTypeString = InvisibleRes.ENUM_DALI_DEVICE_TYPE_EMERGENCYLIGHTCONVERTER;
                    break;
                case DaliDeviceType.DaliLight:
                    deviceTypeString = InvisibleRes.ENUM_DALI_DEVICE_TYPE_DALILIGHT;
                    break;
                default:
                    break;
            }
            return deviceTypeString;
        }

        /// <summary>
        /// Replaces the contents of ChannelGroups with the given list, keeping its order and any
        /// duplicates; each Add raises a collection change notification. A null list throws, and
        /// DataReceivedFromComponentModel catches and logs it.
        /// </summary>
        private void AddGroupsToCollection(List<byte> GroupList)
        {
            ChannelGroups.Clear();
            foreach (byte group in GroupList)
            {
                ChannelGroups.Add(group);
            }
        }





    }
}

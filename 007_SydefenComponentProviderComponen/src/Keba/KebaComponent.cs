/*
 * Runs a charging station through a KebaWrapper and exposes it as a component with shared-property
 * inputs and outputs. Configuration properties and in/out shared properties fill working fields:
 * addresses, report intervals and the history file path. InitKeba builds and starts the wrapper
 * from those fields, and CleanUp detaches its events and closes it; address changes and the on/off
 * input run this pair again. Input handlers check values and send text commands such as curr, ena,
 * start or report. Wrapper events turn replies into outputs, update one DLM data object, fill 31
 * history slots and append finished sessions to a semicolon-separated file.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Sydefen.Utils;
using Sydefen.Utils.Keba;
using Sydefen.Definitions.Common;
using Common = Sydefen.Definitions.Common;
using Sydefen.Definitions;
using Sydefen.Definitions.ConfigProperty.ValueList;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using System.Threading.Tasks;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentProvider.Components.Keba
{
    /// <summary>
    /// Every handler that sends to the station, or stores a parameter for a later command, first
    /// returns when the driver flag is off or no wrapper exists. Inputs that arrive before InitKeba
    /// has run or after CleanUp are therefore dropped, not queued.
    /// </summary>
    public  class KebaComponent : SydefenComponent
    {        
        /// <summary>
        /// The live connection. It is null before the first InitKeba and after CleanUp, and
        /// InitKeba replaces it on each init. Handlers test it before starting work, and several
        /// background tasks test it again, because CleanUp can set it to null from another thread
        /// in between.
        /// </summary>
        Sydefen.Utils.Keba.KebaWrapper _Keba;

        /// <summary>
        /// Whether the driver should run. AfterLoad and TurnOn overwrite this initial true with the
        /// DriverOnOff property; at runtime the SpDriverOnOff input and TriggerDriverOnOff change
        /// it.
        /// </summary>
        private bool _DriverActivated = true;

        /// <summary>
        /// Working copies of the addresses and the export path.
        /// SendValuesAfterAllComponentsAreTurnedOn fills them from the persisted properties, and
        /// the matching shared-property inputs replace them at runtime. InitKeba reads the two
        /// address copies, and the history export reads _HistoryFile.
        /// </summary>
        private string _LocalIp = "";
        private string _RemoteIp = "";
        private string _HistoryFile = "";
        
        private bool _StopRequested;
        private volatile bool _StopRequestedConnectionTimer;
        /// <summary>
        /// Result of the last InitKeba that was not a connection check. It is volatile, so a write
        /// from one of the thread-pool tasks that run InitKeba is visible to other threads.
        /// </summary>
        private volatile bool _Connected;

        /// <summary>
        /// Report polling intervals. They go to the wrapper constructor in InitKeba and to
        /// SetReportUpdateTimer when an interval input changes. The shared-property handlers accept
        /// only 0 to 3600, while the configuration path accepts any value Convert.ToUInt16 takes.
        /// </summary>
        private int _ReportUpdateIntervalReport1;
        private int _ReportUpdateIntervalReport2;
        private int _ReportUpdateIntervalReport3;
        

        /// <summary>
        /// Handles to the shared properties created in InitStaticProperties. _spIn fields receive
        /// values through their SPHandler_ callbacks, _spOut fields are only sent to, and _spInOut
        /// fields do both: they echo the configured value and accept changes.
        /// </summary>
        SharedProperty _spInDebugVerbose;
        SharedProperty _spOutDebug;
        SharedProperty _spOutDriverState;

        SharedProperty _spInOutDriverOnOff;
        SharedProperty _spInOutRemoteIp;
        SharedProperty _spInOutLocalIp;
        SharedProperty _spInOutUpdateIntervalReport1;
        SharedProperty _spInOutUpdateIntervalReport2;
        SharedProperty _spInOutUpdateIntervalReport3;
        SharedProperty _spInOutHistoryFile;

        SharedProperty _spOutHistoryFileExportError;

        SharedProperty _spInOutDlm;

        SharedProperty _spInUpdateReports;
        SharedProperty _spInUpdateReportHistory;
        SharedProperty _spInSetCurrentDirect;        
        SharedProperty _spInSetCurrentDelayed_Current;
        SharedProperty _spInSetCurrentDelayed_Delay;
        SharedProperty _spInSetCurrentDelayed_Trigger;
        SharedProperty _spInSetEnergy;
        SharedProperty _spInSetRelayTerminalX2Output;

        SharedProperty _spInStart_Id;
        SharedProperty _spInStart_Class;
        SharedProperty _spInStart_Trigger;        
        SharedProperty _spInStop;
        SharedProperty _spInUnlock;
        SharedProperty _spInEnable;

        //Report 1 outputs
        SharedProperty _spOutReport1Product;
        SharedProperty _spOutReport1Serial;
        SharedProperty _spOutReport1Firmware;
        SharedProperty _spOutReport1ComModulePresent;
        SharedProperty _spOutReport1BacendPresent;
        SharedProperty _spOutReport1TimeSyncQuality;
        SharedProperty _spOutReport1UptimeSeconds;

        //Report 2 outputs
        SharedProperty _spOutReport2State;
        SharedProperty _spOutReport2StateStartup;
        SharedProperty _spOutReport2StateNotReadyForCharging;
        SharedProperty _spOutReport2StateReadyForCharging;
        SharedProperty _spOutReport2StateCharging;
        SharedProperty _spOutReport2StateError;
        SharedProperty _spOutReport2StateChargingInterrupted;

        SharedProperty _spOutReport2Error1;
        SharedProperty _spOutReport2Error2;

        SharedProperty _spOutReport2PlugState;        
        SharedProperty _spOutReport2PlugStateUnpluged;
        SharedProperty _spOutReport2PlugStateCablePlugedToStation;
        SharedProperty _spOutReport2PlugStateCablePlugedToStationAndLocked;
        SharedProperty _spOutReport2PlugStateCablePlugedToStationAndVehickelNotLocked;
        SharedProperty _spOutReport2PlugStateCablePlugedToStationAndVehickleLocked;
        
        SharedProperty _spOutReport2AuthorizationFunctionActivated;
        SharedProperty _spOutReport2AuthorizationRequired;
        SharedProperty _spOutReport2EnableSys;
        SharedProperty _spOutReport2EnableUser;

        SharedProperty _spOutReport2MaxCurrent;
        SharedProperty _spOutReport2MaxCurrentPercentage;
        SharedProperty _spOutReport2MaxCurrentDefinedByHardware;
        SharedProperty _spOutReport2CurrentDefinedByUser;
        SharedProperty _spOutReport2MaxCurrentDefineddByFailsafe;        

        SharedProperty _spOutReport2FailsafeTimeout;
        SharedProperty _spOutReport2CurrentDefinedByUserAfterDelay;
        SharedProperty _spOutReport2CurrentDelay;

        SharedProperty _spOutReport2SetEnergy;
        SharedProperty _spOutReport2Output;
        SharedProperty _spOutReport2Input;

        //Report 3 outputs
        SharedProperty _spOutReport3PhaseVoltage1;
        SharedProperty _spOutReport3PhaseVoltage2;
        SharedProperty _spOutReport3PhaseVoltage3;

        SharedProperty _spOutReport3PhaseCurrent1;
        SharedProperty _spOutReport3PhaseCurrent2;
        SharedProperty _spOutReport3PhaseCurrent3;

        SharedProperty _spOutReport3Power;
        SharedProperty _spOutReport3CosPhi;

        SharedProperty _spOutReport3TransferedEnergyInSession;
        SharedProperty _spOutReport3TransferedEnergyTotal;



        /// <summary>
        /// Set by the DebugVerbose input. When true, every raw message from the station is echoed
        /// to the Debug output through _Keba_OnMessageReceived.
        /// </summary>
        private bool Verbose = false;

        /// <summary>
        /// Kept from the SpStart_Id and SpStart_Class inputs until SpStart_Trigger sends them. They
        /// are only ever assigned values that passed the hex and length checks, so each is either
        /// empty or exactly 16 (tag) or 20 (class) characters long.
        /// </summary>
        private string RfidTag = "";
        private string RfidClass = "";

        /// <summary>
        /// Parameters for the currtime command. Their own inputs store them, and
        /// SpSetCurrentDelayed_Trigger sends both together. Both start at 0, so a trigger before
        /// any value is stored sends "currtime 0 0".
        /// </summary>
        private int CurrentDelayed_Current;
        private int CurrentDelayed_Delay;

        /// <summary>
        /// Hourly timer that reads the history again. StartReportHistoryUpdateTimer creates it
        /// after a successful init, and StopReportHistoryUpdateTimer disposes it during CleanUp.
        /// </summary>
        private System.Timers.Timer _ReportHistoryUpdateTimer;

        /// <summary>
        /// Charging state taken from the previous report 2. It is compared with the new state to
        /// find the moment charging ends, when the history is fetched.
        /// </summary>
        private bool isCharging;

        /// <summary>
        /// One object that reports 2 and 3 update field by field and send again on SpDLM. It is
        /// built with the VisualizationSetupData sender, which SPHandler_Dlm ignores, so this
        /// component does not act on its own data if that data arrives back on the same shared
        /// property.
        /// </summary>
        private Common.DLMStationData DlmData = new Common.DLMStationData(Common.DLMStationData.DlmDataSender.VisualizationSetupData, "", 1);

        #region Property

        /// <summary>
        /// Typed accessors over the persisted configuration values registered in
        /// InitStaticProperties. The getters unbox with a cast, which throws InvalidCastException
        /// if the stored object has another type. The key strings, such as HistoryExortFile and
        /// ConnectioncheckInterval, must match AddProperty and TriggerValue character for
        /// character.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get { return (bool)GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }

        public string _Property_LocalIp
        {
            get { return (string)GetValue("LocalIpAddress"); }
            set { SetValue("LocalIpAddress", value); }
        }

        public string _Property_RemoteIp
        {
            get { return (string)GetValue("RemoteIpAddress"); }
            set { SetValue("RemoteIpAddress", value); }
        }

        /// <summary>
        /// Only InitKeba reads the two ports, the reply timeout and the connection check interval.
        /// A change to any of them takes effect when the wrapper is next built.
        /// </summary>
        public int _Property_LocalPort
        {
            get { return (int)GetValue("LocalPort"); }
            set { SetValue("LocalPort", value); }
        }

        public int _Property_RemotePort
        {
            get { return (int)GetValue("RemotePort"); }
            set { SetValue("RemotePort", value); }
        }

        public string _Property_HistoryExportFile
        {
            get { return (string)GetValue("HistoryExortFile"); }
            set { SetValue("HistoryExortFile", value); }
        }

        public int _Property_ReportUpdateIntervalReport1
        {
            get { return (int)GetValue("ReportUpdateIntervalReport1"); }
            set { SetValue("ReportUpdateIntervalReport1", value); }
        }

        public int _Property_ReportUpdateIntervalReport2
        {
            get { return (int)GetValue("ReportUpdateIntervalReport2"); }
            set { SetValue("ReportUpdateIntervalReport2", value); }
        }

        public int _Property_ReportUpdateIntervalReport3
        {
            get { return (int)GetValue("ReportUpdateIntervalReport3"); }
            set { SetValue("ReportUpdateIntervalReport3", value); }
        }

        public int _Property_ReportConnectionCheckInterval
        {
            get { return (int)GetValue("ConnectioncheckInterval"); }
            set { SetValue("ConnectioncheckInterval", value); }
        }

        public int _Property_ReplyTimeout
        {
            get { return (int)GetValue("ReplyTimeout"); }
            set { SetValue("ReplyTimeout", value); }
        }

        /// <summary>
        /// Registers the persisted configuration values with their defaults and creates every
        /// shared property. Each SPHandler_ method passed here becomes the callback for values
        /// arriving on that input.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // Defaults: both ports 7090, report intervals 3600, 10 and 5, connection check 30,
            // reply timeout 2, driver off. Addresses and the history file stay empty until
            // configured, and an empty history file makes the export report an error.
            AddProperty("LocalIpAddress", typeof(string), 0, "");
            AddProperty("RemoteIpAddress", typeof(string), 0, "");
            AddProperty("LocalPort", typeof(int), 0, 7090);
            AddProperty("RemotePort", typeof(int), 0, 7090);
            AddProperty("ReportUpdateIntervalReport1", typeof(int), 0, 3600);
            AddProperty("ReportUpdateIntervalReport2", typeof(int), 0, 10);
            AddProperty("ReportUpdateIntervalReport3", typeof(int), 0, 5);
            AddProperty("ConnectioncheckInterval", typeof(int), 0, 30);
            AddProperty("ReplyTimeout", typeof(int), 0, 2);
            AddProperty("HistoryExortFile", typeof(string), 0, "");
            AddProperty("DriverOnOff", typeof(bool), 0, false);

            // SpDLM works in both directions. SPHandler_Dlm receives load-management commands on
            // it, and the report 2 and report 3 handlers send the component's DlmData out on it.
            _spInOutDlm = SharedProperties.AddSharedProperty(GetID, "SpDLM", typeof(Definitions.Common.DLMStationData), new System.Type[]
            {
                    typeof(Definitions.Common.DLMStationData),
            }, SPHandler_Dlm, null, true, false);
            
            // Accepts a plain bool or a DataPointBooleanValue, and is echoed as a
            // DataPointBooleanValue in SendValuesAfterAllComponentsAreTurnedOn.
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(Definitions.DataPoint.DataPointBooleanValue), new System.Type[]
{
                    typeof(bool),
                    typeof(Definitions.DataPoint.DataPointBooleanValue),

}, SPHandler_DriverOnOff, null, true, false);

            // Connection state output. InitKeba sends the init result, connection events send
            // deviceConnected, and CleanUp sends null.
            _spOutDriverState = SharedProperties.AddSharedProperty(GetID, "DriverState", typeof(Definitions.DataPoint.DataPointBooleanValue), null, true);

            // Receives every status and error line written through PrintMessageToDebugSp.
            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);

            // Input only; SPHandler_DebugVerbose copies it into Verbose.
            _spInDebugVerbose = SharedProperties.AddSharedProperty(GetID, "DebugVerbose", new System.Type[]
{
                    typeof(bool),
                    typeof(Definitions.DataPoint.DataPointBooleanValue),
}, SPHandler_DebugVerbose, null, true, false);


            // The address inputs echo the configured values at start. When a new value arrives
            // while the driver is on, the connection is rebuilt.
            _spInOutLocalIp = SharedProperties.AddSharedProperty(GetID, "SpLocalIpAddress", typeof(string), new System.Type[]
{
                    typeof(string),
}, SPHandler_LocalIp, null, true, false);

            _spInOutRemoteIp = SharedProperties.AddSharedProperty(GetID, "SpRemoteIpAddress", typeof(string), new System.Type[]
{
                    typeof(string),
}, SPHandler_RemoteIp, null, true, false);

            // Interval inputs for the three reports. Their handlers range-check the value and pass
            // all three intervals to the running wrapper together.
            _spInOutUpdateIntervalReport1 = SharedProperties.AddSharedProperty(GetID, "SpReportUpdateIntervalReport1", typeof(int), new System.Type[]
{
                    typeof(int),
}, SPHandler_UpdateIntervalReport1, null, true, false);

            _spInOutUpdateIntervalReport2 = SharedProperties.AddSharedProperty(GetID, "SpReportUpdateIntervalReport2", typeof(int), new System.Type[]
{
                    typeof(int),
}, SPHandler_UpdateIntervalReport2, null, true, false);

            _spInOutUpdateIntervalReport3 = SharedProperties.AddSharedProperty(GetID, "SpReportUpdateIntervalReport3", typeof(int), new System.Type[]
{
                    typeof(int),
}, SPHandler_UpdateIntervalReport3, null, true, false);

            // Changes only the path used by the running export, not the persisted HistoryExortFile
            // property.
            _spInOutHistoryFile = SharedProperties.AddSharedProperty(GetID, "SpHistoryExortFile", typeof(int), new System.Type[]
{
                    typeof(string),
}, SPHandler_HistoryFile, null, true, false);

            // Set by the history export after a session has been handled; see
            // _Keba_OnReportHistoryReceived for when it is sent.
            _spOutHistoryFileExportError = SharedProperties.AddSharedProperty(GetID, "HistoryExportError", typeof(bool), null, true);

            // Action inputs typed object. Any incoming value starts the request, and the value
            // itself is not read.
            _spInUpdateReportHistory = SharedProperties.AddSharedProperty(GetID, "SpUpdateReportHistory", new System.Type[]
{
                    typeof(object),
}, SPHandler_UpdateReportHistory, null, true, false);


            _spInUpdateReports = SharedProperties.AddSharedProperty(GetID, "SpUpdateReports", new System.Type[]
{
                    typeof(object),
}, SPHandler_UpdateReports, null, true, false);

            // Current inputs are given in amperes. The direct one is sent at once, while the
            // delayed current and delay are only stored until SetCurrentDelayed_Trigger fires.
            _spInSetCurrentDirect = SharedProperties.AddSharedProperty(GetID, "SpSetCurrentDirect", new System.Type[]
{
                    typeof(float),
}, SPHandler_SetCurrentDirect, null, true, false);


            _spInSetCurrentDelayed_Current = SharedProperties.AddSharedProperty(GetID, "SpSetCurrentDelayed_Current", new System.Type[]
{
                    typeof(float),
}, SPHandler_SetCurrentDelayed_Current, null, true, false);


            _spInSetCurrentDelayed_Delay = SharedProperties.AddSharedProperty(GetID, "SetCurrentDelayed_Delay", new System.Type[]
{
                    typeof(float),
}, SPHandler_SetCurrentDelayed_Delay, null, true, false);


            _spInSetCurrentDelayed_Trigger = SharedProperties.AddSharedProperty(GetID, "SetCurrentDelayed_Trigger", new System.Type[]
{
                    typeof(bool),
}, SPHandler_SetCurrentDelayed_Trigger, null, true, false);

            // Energy limit in kWh, converted to the setenergy command by SPHandler_SetEnergy.
            _spInSetEnergy = SharedProperties.AddSharedProperty(GetID, "SpSetEnergy", new System.Type[]
{
                    typeof(float),
}, SPHandler_SetEnergy, null, true, false);

            // Value for the output command; SPHandler_SetRelayTerminalX2Output allows only 0, 1 or
            // 10 to 150.
            _spInSetRelayTerminalX2Output = SharedProperties.AddSharedProperty(GetID, "SpSetRelayTerminalX2Output", new System.Type[]
{
                    typeof(byte),
}, SPHandler_SetRelayTerminalX2Output, null, true, false);


            // Tag and class are stored here and used by the next SpStart_Trigger; these inputs
            // send nothing themselves.
            _spInStart_Id = SharedProperties.AddSharedProperty(GetID, "SpStart_Id", new System.Type[]
{
                    typeof(string),
}, SPHandler_Start_Id, null, true, false);

            _spInStart_Class = SharedProperties.AddSharedProperty(GetID, "SpStart_Class", new System.Type[]
{
                    typeof(string),
}, SPHandler_Start_Class, null, true, false);

            _spInStart_Trigger = SharedProperties.AddSharedProperty(GetID, "SpStart_Trigger", new System.Type[]
{
                    typeof(object),
}, SPHandler_Start_Trigger, null, true, false);

            // Any value triggers stop. A valid 16-character hex string is also appended as the
            // tag.
            _spInStop = SharedProperties.AddSharedProperty(GetID, "SpStop", new System.Type[]
{
                    typeof(object),
}, SPHandler_Stop, null, true, false);

            _spInUnlock = SharedProperties.AddSharedProperty(GetID, "SpUnlock", new System.Type[]
{
                    typeof(object),
}, SPHandler_Unlock, null, true, false);

            // True sends ena 1 and false sends ena 0, the same commands the DLM ChargingEnabled
            // command produces.
            _spInEnable = SharedProperties.AddSharedProperty(GetID, "SpEnable", new System.Type[]
{
                    typeof(bool),
}, SPHandler_Enable, null, true, false);



            // Report 1 outputs are filled unchanged from the report fields in
            // _Keba_OnReport1Received.
            _spOutReport1Product = SharedProperties.AddSharedProperty(GetID, "Report1Product", typeof(string), null, true);
            _spOutReport1Serial = SharedProperties.AddSharedProperty(GetID, "Report1Serial", typeof(string), null, true);
            _spOutReport1Firmware = SharedProperties.AddSharedProperty(GetID, "Report1Firmware", typeof(string), null, true);
            _spOutReport1ComModulePresent = SharedProperties.AddSharedProperty(GetID, "Report1ComModulePresent", typeof(bool), null, true);
            _spOutReport1BacendPresent = SharedProperties.AddSharedProperty(GetID, "Report1BacendPresent", typeof(bool), null, true);
            _spOutReport1TimeSyncQuality = SharedProperties.AddSharedProperty(GetID, "Report1TimeSyncQuality", typeof(byte), null, true);
            _spOutReport1UptimeSeconds = SharedProperties.AddSharedProperty(GetID, "Report1UptimeSeconds", typeof(UInt32), null, true);

            // State and plug state are each published twice: as the raw byte, and as one boolean
            // per known value, computed in _Keba_OnReport2Received.
            _spOutReport2State = SharedProperties.AddSharedProperty(GetID, "Report2State", typeof(byte), null, true);
            _spOutReport2StateStartup = SharedProperties.AddSharedProperty(GetID, "Report2StateStartup", typeof(Boolean), null, true);
            _spOutReport2StateNotReadyForCharging = SharedProperties.AddSharedProperty(GetID, "Report2StateNotReadyForCharging", typeof(Boolean), null, true);
            _spOutReport2StateReadyForCharging = SharedProperties.AddSharedProperty(GetID, "Report2StateReadyForCharging", typeof(Boolean), null, true);
            _spOutReport2StateCharging = SharedProperties.AddSharedProperty(GetID, "Report2Charging", typeof(Boolean), null, true);
            _spOutReport2StateError = SharedProperties.AddSharedProperty(GetID, "Report2Error", typeof(Boolean), null, true);
            _spOutReport2StateChargingInterrupted = SharedProperties.AddSharedProperty(GetID, "Report2ChargingInterrupted", typeof(Boolean), null, true);

            _spOutReport2Error1 = SharedProperties.AddSharedProperty(GetID, "Report2Error1", typeof(UInt16), null, true);
            _spOutReport2Error2 = SharedProperties.AddSharedProperty(GetID, "Report2Error2", typeof(UInt16), null, true);

            _spOutReport2PlugState = SharedProperties.AddSharedProperty(GetID, "Report2PlugState", typeof(Byte), null, true);            
            _spOutReport2PlugStateUnpluged = SharedProperties.AddSharedProperty(GetID, "Report2PlugStateUnpluged", typeof(Boolean), null, true);
            _spOutReport2PlugStateCablePlugedToStation = SharedProperties.AddSharedProperty(GetID, "Report2PlugStateCablePlugedToStation", typeof(Boolean), null, true);
            _spOutReport2PlugStateCablePlugedToStationAndLocked = SharedProperties.AddSharedProperty(GetID, "Report2PlugStateCablePlugedToStationAndLocked", typeof(Boolean), null, true);
            _spOutReport2PlugStateCablePlugedToStationAndVehickelNotLocked = SharedProperties.AddSharedProperty(GetID, "Report2PlugStateCablePlugedToStationAndVehickelNotLocked", typeof(Boolean), null, true);
            _spOutReport2PlugStateCablePlugedToStationAndVehickleLocked = SharedProperties.AddSharedProperty(GetID, "Report2PlugStateCablePlugedToStationAndVehickleLocked", typeof(Boolean), null, true);
            
            _spOutReport2AuthorizationFunctionActivated = SharedProperties.AddSharedProperty(GetID, "Report2AuthorizationFunctionActivated", typeof(Boolean), null, true);
            _spOutReport2AuthorizationRequired = SharedProperties.AddSharedProperty(GetID, "Report2AuthorizationRequired", typeof(Boolean), null, true);
            _spOutReport2EnableSys = SharedProperties.AddSharedProperty(GetID, "Report2EnableSys", typeof(Boolean), null, true);
            _spOutReport2EnableUser = SharedProperties.AddSharedProperty(GetID, "Report2EnableUser", typeof(Boolean), null, true);

            // Current, percentage and energy outputs are floats, because the report handler scales
            // the raw integers and rounds them to three decimals.
            _spOutReport2MaxCurrent = SharedProperties.AddSharedProperty(GetID, "Report2MaxCurrent", typeof(float), null, true);
            _spOutReport2MaxCurrentPercentage = SharedProperties.AddSharedProperty(GetID, "Report2MaxCurrentPercentage", typeof(float), null, true);
            _spOutReport2MaxCurrentDefinedByHardware = SharedProperties.AddSharedProperty(GetID, "Report2MaxCurrentDefinedByHardware", typeof(float), null, true);
            _spOutReport2CurrentDefinedByUser = SharedProperties.AddSharedProperty(GetID, "Report2CurrentDefinedByUser", typeof(float), null, true);
            _spOutReport2MaxCurrentDefineddByFailsafe = SharedProperties.AddSharedProperty(GetID, "Report2MaxCurrentDefineddByFailsafe", typeof(float), null, true);
            

            _spOutReport2FailsafeTimeout = SharedProperties.AddSharedProperty(GetID, "Report2FailsafeTimeout", typeof(float), null, true);
            _spOutReport2CurrentDefinedByUserAfterDelay = SharedProperties.AddSharedProperty(GetID, "Report2CurrentDefinedByUserAfterDelay", typeof(float), null, true);
            _spOutReport2CurrentDelay = SharedProperties.AddSharedProperty(GetID, "Report2CurrentDelay", typeof(float), null, true);            

            _spOutReport2SetEnergy = SharedProperties.AddSharedProperty(GetID, "Report2SetEnergy", typeof(float), null, true);
            _spOutReport2Output = SharedProperties.AddSharedProperty(GetID, "Report2Output", typeof(byte), null, true);
            _spOutReport2Input = SharedProperties.AddSharedProperty(GetID, "Report2Input", typeof(Boolean), null, true);

            // Report 3 outputs: phase voltages, phase currents, power, power factor and both
            // energy counters, all scaled in _Keba_OnReport3Received.
            _spOutReport3PhaseVoltage1 = SharedProperties.AddSharedProperty(GetID, "Report3PhaseVoltage1", typeof(float), null, true);
            _spOutReport3PhaseVoltage2 = SharedProperties.AddSharedProperty(GetID, "Report3PhaseVoltage2", typeof(float), null, true);
            _spOutReport3PhaseVoltage3 = SharedProperties.AddSharedProperty(GetID, "Report3PhaseVoltage3", typeof(float), null, true);

            _spOutReport3PhaseCurrent1 = SharedProperties.AddSharedProperty(GetID, "Report3PhaseCurrent1", typeof(float), null, true);
            _spOutReport3PhaseCurrent2 = SharedProperties.AddSharedProperty(GetID, "Report3PhaseCurrent2", typeof(float), null, true);
            _spOutReport3PhaseCurrent3 = SharedProperties.AddSharedProperty(GetID, "Report3PhaseCurrent3", typeof(float), null, true);

            _spOutReport3Power = SharedProperties.AddSharedProperty(GetID, "Report3Power", typeof(float), null, true);
            _spOutReport3CosPhi = SharedProperties.AddSharedProperty(GetID, "Report3CosPhi", typeof(float), null, true);

            _spOutReport3TransferedEnergyInSession = SharedProperties.AddSharedProperty(GetID, "Report3TransferedEnergyInSession", typeof(float), null, true);
            _spOutReport3TransferedEnergyTotal = SharedProperties.AddSharedProperty(GetID, "Report3TransferedEnergyTotal", typeof(float), null, true);



            // Creates 31 history slots, 0 through 30, each with 11 outputs named "History#History
            // <i>#<field>". _Keba_OnReportHistoryReceived finds them by this exact name after
            // subtracting 100 from the report id, and GetAdditionalInfo translates the field part
            // for display.
            for (int i = 0; i <= 30; i++)
            {
                SharedProperties.AddSharedProperty(GetID, "History#History " + i.ToString() + "#ReportHistorySessionId", typeof(UInt32), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, "History#History " + i.ToString() + "#ReportHistoryCurrentHardware", typeof(float), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, "History#History " + i.ToString() + "#ReportHistoryEnergyStart", typeof(float), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, "History#History " + i.ToString() + "#ReportHistoryEnergyTransferedInSession", typeof(float), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, "History#History " + i.ToString() + "#ReportHistoryReason", typeof(Byte), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, "History#History " + i.ToString() + "#ReportHistoryRfidClass", typeof(String), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, "History#History " + i.ToString() + "#ReportHistoryRfidTag", typeof(String), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, "History#History " + i.ToString() + "#ReportHistorySessionEndTimestamp", typeof(DateTime), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, "History#History " + i.ToString() + "#ReportHistorySessionEndTimestampSecondsFromSystemstart", typeof(UInt32), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, "History#History " + i.ToString() + "#ReportHistorySessionStartTimestamp", typeof(DateTime), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, "History#History " + i.ToString() + "#ReportHistorySessionStartTimestampSecondsFromSystemstart", typeof(UInt32), null, null, null, true, false);                
            }
        }


        /// <summary>
        /// Called once the component set is running. It starts the connection in the background
        /// when the driver is on, copies the persisted configuration into the working fields, and
        /// echoes those values and the on/off state on the in/out shared properties.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            if (_DriverActivated)
            {

                // InitKeba runs on a thread-pool task, so this method returns without waiting for
                // the wrapper to initialise.
                Task.Factory.StartNew(() =>
                {
                    InitKeba(false);
                });
            }

            // From here on the working fields, not the properties, are what handlers and later
            // InitKeba calls use. Values changed at runtime through inputs are replaced by the
            // persisted ones whenever this method runs.
            _ReportUpdateIntervalReport1 = _Property_ReportUpdateIntervalReport1;
            _ReportUpdateIntervalReport2 = _Property_ReportUpdateIntervalReport2;
            _ReportUpdateIntervalReport3 = _Property_ReportUpdateIntervalReport3;
            _LocalIp = _Property_LocalIp;
            _RemoteIp = _Property_RemoteIp;
            _HistoryFile = _Property_HistoryExportFile;          

            _spInOutUpdateIntervalReport1.SendValue(_ReportUpdateIntervalReport1);
            _spInOutUpdateIntervalReport2.SendValue(_ReportUpdateIntervalReport2);
            _spInOutUpdateIntervalReport3.SendValue(_ReportUpdateIntervalReport3);
            _spInOutLocalIp.SendValue(_LocalIp);
            _spInOutRemoteIp.SendValue(_RemoteIp);
            _spInOutHistoryFile.SendValue(_HistoryFile);

            // Sent wrapped in DataPointBooleanValue, the declared type of this output.
            _spInOutDriverOnOff.SendValue(new Definitions.DataPoint.DataPointBooleanValue(_DriverActivated));
        }



        /// <summary>
        /// Supplies display names for the history outputs. Each history field name found in spName
        /// is replaced by its translated resource string, and the result is also stored on the
        /// shared property itself.
        /// </summary>
        public override void GetAdditionalInfo(string spName, Definitions.Info.SharedPropertyInfo spinf)
        {
            // Without a name or an info object there is nothing to translate or store.
            if (String.IsNullOrEmpty(spName) || spinf == null)
                return;

            // May be null for names this component does not own; the final step tests for that.
            var sp = SharedProperties.GetSharedPropertyByInternalName(spName);

            #region History

            // The checks are not exclusive and use Contains. A name such as "History#History
            // 3#ReportHistorySessionEndTimestampSecondsFromSystemstart" first matches the shorter
            // SessionEndTimestamp check, which gives a half-translated name. The longer check
            // placed after it then runs on the unchanged spName and overwrites DisplayName with
            // the full translation. Longer names must stay below their prefixes.
            if (spName.Contains("ReportHistoryCurrentHardware"))
            {
                spinf.DisplayName = spName.Replace("ReportHistoryCurrentHardware", PDRes.GetString("Keba.ReportHistoryCurrentHardware"));

            }
            if (spName.Contains("ReportHistoryEnergyStart"))
            {
                spinf.DisplayName = spName.Replace("ReportHistoryEnergyStart", PDRes.GetString("Keba.ReportHistoryEnergyStart"));
            }
            if (spName.Contains("ReportHistoryEnergyTransferedInSession"))
            {
                spinf.DisplayName = spName.Replace("ReportHistoryEnergyTransferedInSession", PDRes.GetString("Keba.ReportHistoryEnergyTransferedInSession"));
            }

            if (spName.Contains("ReportHistoryReason"))
            {
                spinf.DisplayName = spName.Replace("ReportHistoryReason", PDRes.GetString("Keba.ReportHistoryReason"));
            }
            if (spName.Contains("ReportHistoryRfidClass"))
            {
                spinf.DisplayName = spName.Replace("ReportHistoryRfidClass", PDRes.GetString("Keba.ReportHistoryRfidClass"));
            }
            if (spName.Contains("ReportHistoryRfidTag"))
            {
                spinf.DisplayName = spName.Replace("ReportHistoryRfidTag", PDRes.GetString("Keba.ReportHistoryRfidTag"));
            }
            if (spName.Contains("ReportHistorySessionEndTimestamp"))
            {
                spinf.DisplayName = spName.Replace("ReportHistorySessionEndTimestamp", PDRes.GetString("Keba.ReportHistorySessionEndTimestamp"));
            }
            if (spName.Contains("ReportHistorySessionEndTimestampSecondsFromSystemstart"))
            {
                spinf.DisplayName = spName.Replace("ReportHistorySessionEndTimestampSecondsFromSystemstart", PDRes.GetString("Keba.ReportHistorySessionEndTimestampSecondsFromSystemstart"));
            }
            if (spName.Contains("ReportHistorySessionId"))
            {
                spinf.DisplayName = spName.Replace("ReportHistorySessionId", PDRes.GetString("Keba.ReportHistorySessionId"));
            }
            if (spName.Contains("ReportHistorySessionStartTimestamp"))
            {
                spinf.DisplayName = spName.Replace("ReportHistorySessionStartTimestamp", PDRes.GetString("Keba.ReportHistorySessionStartTimestamp"));
            }
            if (spName.Contains("ReportHistorySessionStartTimestampSecondsFromSystemstart"))
            {
                spinf.DisplayName = spName.Replace("ReportHistorySessionStartTimestampSecondsFromSystemstart", PDRes.GetString("Keba.ReportHistorySessionStartTimestampSecondsFromSystemstart"));
            }

            #endregion

            // Names that contain none of the history fields leave DisplayName as it came in. It is
            // copied onto the shared property only when it is non-empty.
            if (sp != null && !String.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }

            
        }

        /// <summary>
        /// Keeps everything up to and including the last '#' and appends the translated text for
        /// resKey. For example, "History#History 3#ReportHistoryReason" becomes "History#History
        /// 3#" followed by the translation.
        /// </summary>
        static string TranslateDynSpName(string spName, string resKey)
        {
            string displayName;
            try
            {
                // A name without '#' makes LastIndexOf return -1 and Substring throw, as does a
                // null name. The catch then logs the error and returns spName unchanged.
                int posHash = spName.LastIndexOf("#", StringComparison.Ordinal);
                displayName = spName.Substring(0, posHash) + "#";
                displayName += PDRes.GetString(resKey);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                displayName = spName;
            }

            return displayName;
        }

        /// <summary>
        /// CleanUp runs on a background task, so the base call can return before the connection is
        /// closed.
        /// </summary>
        public override void SimulationOff()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });

            base.SimulationOff();
        }



        /// <summary>
        /// Stops the hourly history timer, clears the driver state output, detaches the wrapper
        /// events and closes the wrapper. It then drops the reference, so handlers see _Keba as
        /// null. A second call with _Keba already null only repeats the timer stop and the null
        /// state. Exceptions are traced and swallowed, so callers carry on.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            int startTick = Environment.TickCount;
            try
            {

                // InitKeba sets this back to false when it starts.
                _StopRequested = true;

                // Stopped first, so the hourly read cannot start on a wrapper that is being torn
                // down.
                StopReportHistoryUpdateTimer();

                // Null-conditional: nothing is sent if the output was never created.
                _spOutDriverState?.SendValue(null);

                if (_Keba != null)
                {
                    // Detaching before Close means events raised during or after Close no longer
                    // reach this component's handlers.
                    _Keba.OnMessageReceived -= _Keba_OnMessageReceived;
                    _Keba.OnReport1Received -= _Keba_OnReport1Received;
                    _Keba.OnReport2Received -= _Keba_OnReport2Received;
                    _Keba.OnReport3Received -= _Keba_OnReport3Received;
                    _Keba.OnReportHistoryReceived -= _Keba_OnReportHistoryReceived;
                    _Keba.OnConnection -= _Keba_OnConnection;

                    _Keba.Close();
                    // Handlers and background tasks test for null before each send, so clearing
                    // the field is what stops further commands.
                    _Keba = null;
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }

            // Environment.TickCount difference, giving the cleanup duration in milliseconds.
            SimpleTrace.Info(String.Format("Component CleanUp done: {0} -> {1}ms", Name, Environment.TickCount - startTick));

            PrintMessageToDebugSp("Clean up done.", false);
        }

        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();            
        }

        /// <summary>
        /// Restores the on/off flag from the persisted DriverOnOff property once the configuration
        /// is loaded.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            _DriverActivated = _Property_DriverOnOff;            
        }

        /// <summary>
        /// As in SimulationOff, the cleanup runs on a task and the base Dispose does not wait for
        /// it.
        /// </summary>
        public override void Dispose()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });

            base.Dispose();
        }

        /// <summary>
        /// Only records the on/off flag. The connection is opened by
        /// SendValuesAfterAllComponentsAreTurnedOn, which tests this flag.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();

            _DriverActivated = _Property_DriverOnOff;
        }

        /// <summary>
        /// Closes the connection in the background, then turns the component off through the base
        /// class without waiting.
        /// </summary>
        public override void TurnOff()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });

            base.TurnOff();
        }

        /// <summary>
        /// Applies a configuration change by property name. The base class gets the first chance,
        /// and the name is matched here only when it returns false. Each Trigger method returns
        /// false and fills errorMessage when conversion throws. An unknown name keeps the base
        /// result of false.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool ret = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!ret)
            {

                // Case labels must equal the keys used in AddProperty, including their spellings.
                switch (sInternalPropertyName)
                {
                    case "LocalIpAddress":
                        ret = TriggerLocalIp(value, ref errorMessage);
                        break;

                    case "LocalPort":
                        ret = TriggerLocalPort(value, ref errorMessage);
                        break;

                    case "RemoteIpAddress":
                        ret = TriggerRemoteIp(value, ref errorMessage);
                        break;

                    case "RemotePort":
                        ret = TriggerRemotePort(value, ref errorMessage);
                        break;

                    case "DriverOnOff":
                        ret = TriggerDriverOnOff(value, ref errorMessage);
                        break;

                    case "ReportUpdateIntervalReport1":
                        ret = TriggerReport1UpdateInterval(value, ref errorMessage);
                        break;

                    case "ReportUpdateIntervalReport2":
                        ret = TriggerReport2UpdateInterval(value, ref errorMessage);
                        break;

                    case "ReportUpdateIntervalReport3":
                        ret = TriggerReport3UpdateInterval(value, ref errorMessage);
                        break;

                    case "ConnectioncheckInterval":
                        ret = TriggerConnectionCheckInterval(value, ref errorMessage);
                        break;

                    case "ReplyTimeout":
                        ret = TriggerReplyTimeout(value, ref errorMessage);
                        break;

                    case "HistoryExortFile":
                        ret = TriggerHistoryExportFile(value, ref errorMessage);
                        break;

                }
            }

            return ret;
        }

        /// <summary>
        /// Stores the path in the persisted property only. The running export uses _HistoryFile,
        /// which follows the SpHistoryExortFile input or the next
        /// SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        private bool TriggerHistoryExportFile(object Value, ref string ErrorMessage)
        {
            bool ret = false;

            try
            {
                _Property_HistoryExportFile = Convert.ToString(Value);

                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                ErrorMessage = ex.Message;
            }

            return ret;
        }

        /// <summary>
        /// Convert.ToUInt16 accepts 0 to 65535. It throws OverflowException for values such as -1
        /// or 70000 and FormatException for non-numeric text, and either way the exception message
        /// is returned. The value only reaches the persisted property, not the running wrapper.
        /// </summary>
        private bool TriggerReport1UpdateInterval(object Value, ref string ErrorMessage)
        {
            bool ret = false;

            try
            {
                _Property_ReportUpdateIntervalReport1 = Convert.ToUInt16(Value);

                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                ErrorMessage = ex.Message;
            }

            return ret;
        }

        /// <summary>
        /// Same conversion rules as report 1. The running wrapper keeps its interval until the
        /// working field is refreshed.
        /// </summary>
        private bool TriggerReport2UpdateInterval(object Value, ref string ErrorMessage)
        {
            bool ret = false;

            try
            {
                _Property_ReportUpdateIntervalReport2 = Convert.ToUInt16(Value);

                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                ErrorMessage = ex.Message;
            }

            return ret;
        }

        /// <summary>
        /// Same conversion rules as report 1; the 0 to 3600 limit of the shared-property input is
        /// not applied here.
        /// </summary>
        private bool TriggerReport3UpdateInterval(object Value, ref string ErrorMessage)
        {
            bool ret = false;

            try
            {
                _Property_ReportUpdateIntervalReport3 = Convert.ToUInt16(Value);

                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                ErrorMessage = ex.Message;
            }

            return ret;
        }

        /// <summary>
        /// Read only by InitKeba, so a new check interval applies when the wrapper is next built.
        /// </summary>
        private bool TriggerConnectionCheckInterval(object Value, ref string ErrorMessage)
        {
            bool ret = false;

            try
            {
                _Property_ReportConnectionCheckInterval = Convert.ToUInt16(Value);

                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                ErrorMessage = ex.Message;
            }

            return ret;
        }

        /// <summary>
        /// Read only by InitKeba, so a new reply timeout applies when the wrapper is next built.
        /// </summary>
        private bool TriggerReplyTimeout(object Value, ref string ErrorMessage)
        {
            bool ret = false;

            try
            {
                _Property_ReplyTimeout = Convert.ToUInt16(Value);

                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                ErrorMessage = ex.Message;
            }

            return ret;
        }

        /// <summary>
        /// Convert.ToString turns null into an empty string and accepts any object, so this path
        /// does not reject a value in practice. No address format is checked, and the running
        /// connection is not rebuilt.
        /// </summary>
        private bool TriggerLocalIp(object Value, ref string ErrorMessage)
        {
            bool ret = false;

            try
            {
                _Property_LocalIp = Convert.ToString(Value);

                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                ErrorMessage = ex.Message;
            }

            return ret;
        }

        /// <summary>
        /// Same behaviour as the local address: the value is stored as text, and the connection is
        /// not rebuilt here.
        /// </summary>
        private bool TriggerRemoteIp(object Value, ref string ErrorMessage)
        {
            bool ret = false;

            try
            {
                _Property_RemoteIp = Convert.ToString(Value);

                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                ErrorMessage = ex.Message;
            }

            return ret;
        }

        /// <summary>
        /// Convert.ToUInt16 limits the port to 0 to 65535; values outside that range throw and
        /// return the exception message.
        /// </summary>
        private bool TriggerLocalPort(object Value, ref string ErrorMessage)
        {
            bool ret = false;

            try
            {
                _Property_LocalPort = Convert.ToUInt16(Value);

                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                ErrorMessage = ex.Message;
            }

            return ret;
        }

        /// <summary>
        /// Same range as the local port, and also only used at the next InitKeba.
        /// </summary>
        private bool TriggerRemotePort(object Value, ref string ErrorMessage)
        {
            bool ret = false;

            try
            {
                _Property_RemotePort = Convert.ToUInt16(Value);

                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                ErrorMessage = ex.Message;
            }

            return ret;
        }

        /// <summary>
        /// Updates both the persisted flag and the working flag, but neither starts nor stops the
        /// connection; SPHandler_DriverOnOff does that.
        /// </summary>
        private bool TriggerDriverOnOff(Object Value, ref string ErrorMessage)
        {
            bool ret = false;

            try
            {
                // Convert.ToBoolean accepts bools, the strings "True"/"False" in any case, and
                // numbers, where any non-zero value gives true.
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                _DriverActivated = _Property_DriverOnOff;

                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                ErrorMessage = ex.Message;
            }

            return ret;
        }

        #endregion

        #region Shared Properties

        #region Info Output

        /// <summary>
        /// Non-boolean values are ignored, and Verbose keeps its previous value.
        /// </summary>
        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        #endregion

        #region In / In / Out


        /// <summary>
        /// Any string, empty included, becomes the new local address. With the driver off it is
        /// only stored for the next InitKeba.
        /// </summary>
        private void SPHandler_LocalIp(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                string ip = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                _LocalIp = ip;

                // CleanUp runs synchronously on the calling thread before the new InitKeba is
                // scheduled, so the old wrapper is closed before a new one is built with the
                // changed address.
                if (_DriverActivated)
                {
                    CleanUp();
                    Task.Factory.StartNew(() =>
                    {
                        InitKeba(false);
                    });
                }
            }
        }

        /// <summary>
        /// Same flow as the local address: store the value, then, with the driver on, close the
        /// connection and build a new one.
        /// </summary>
        private void SPHandler_RemoteIp(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                string ip = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                _RemoteIp = ip;

                if (_DriverActivated)
                {
                    CleanUp();
                    Task.Factory.StartNew(() =>
                    {
                        InitKeba(false);
                    });
                }
            }
        }

        /// <summary>
        /// Values from 0 to 3600 are stored and pushed to the running wrapper together with the
        /// other two intervals. Values outside that range keep the previous interval and write a
        /// Debug line without a trace entry. Non-numeric values are ignored silently.
        /// </summary>
        private void SPHandler_UpdateIntervalReport1(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                int interval = (int)SydefenValueConverter.ConvertToInt32(value);
                if (interval >= 0 && interval <= 3600)
                {
                    _ReportUpdateIntervalReport1 = interval;
                    // Null-conditional: with no wrapper the value is only stored and used at the
                    // next InitKeba.
                    _Keba?.SetReportUpdateTimer(_ReportUpdateIntervalReport1, _ReportUpdateIntervalReport2, _ReportUpdateIntervalReport3);
                }
                else
                {
                    PrintMessageToDebugSp($"Invaliud value given for update interval. Should be between {0} and {3600}", false);
                }
            }
        }

        /// <summary>
        /// Same range and behaviour as the report 1 interval input.
        /// </summary>
        private void SPHandler_UpdateIntervalReport2(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                int interval = (int)SydefenValueConverter.ConvertToInt32(value);
                if (interval >= 0 && interval <= 3600)
                {
                    _ReportUpdateIntervalReport2 = interval;
                    _Keba?.SetReportUpdateTimer(_ReportUpdateIntervalReport1, _ReportUpdateIntervalReport2, _ReportUpdateIntervalReport3);
                }
                else
                {
                    PrintMessageToDebugSp($"Invaliud value given for update interval. Should be between {0} and {3600}", false);
                }
            }
        }

        /// <summary>
        /// Same range and behaviour as the report 1 interval input.
        /// </summary>
        private void SPHandler_UpdateIntervalReport3(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                int interval = (int)SydefenValueConverter.ConvertToInt32(value);
                if (interval >= 0 && interval <= 3600)
                {
                    _ReportUpdateIntervalReport3 = interval;
                    _Keba?.SetReportUpdateTimer(_ReportUpdateIntervalReport1, _ReportUpdateIntervalReport2, _ReportUpdateIntervalReport3);
                }
                else
                {
                    PrintMessageToDebugSp($"Invaliud value given for update interval. Should be between {0} and {3600}", false);
                }
            }
        }

        /// <summary>
        /// Changes only where the next history export writes. The persisted property is untouched,
        /// so the next SendValuesAfterAllComponentsAreTurnedOn restores the configured path.
        /// </summary>
        private void SPHandler_HistoryFile(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                string path = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                _HistoryFile = path;
            }        
        }

        /// <summary>
        /// Acts only on a change. Going from off to on starts InitKeba on a task, going from on to
        /// off runs CleanUp on a task, and receiving the current value does nothing. The persisted
        /// DriverOnOff property is not changed, so AfterLoad and TurnOn later restore the
        /// configured state.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool driverOnOff = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (driverOnOff && !_DriverActivated)
                {
                    Task.Factory.StartNew(() =>
                    {
                        InitKeba(false);
                    });
                }
                else if(!driverOnOff && _DriverActivated)
                {
                    Task.Factory.StartNew(() =>
                    {
                        CleanUp();
                    });
                }
                // Stored after the background work has been scheduled. InitKeba and CleanUp do not
                // read this flag, so the order does not change what they do.
                _DriverActivated = driverOnOff;

            }
        }

        /// <summary>
        /// Receives load-management commands from other components. SetCurrentLimit goes through
        /// SetCurrentDirect with its range check, and ChargingEnabled becomes ena 1 or ena 0. Other
        /// commands are ignored.
        /// </summary>
        private void SPHandler_Dlm(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            if (_Keba == null)
                return;

            // A value that is not DLMStationData fails the cast. The failure is traced, dlmData
            // stays null and nothing is sent.
            Common.DLMStationData dlmData = null;
            try
            {
                dlmData = (Common.DLMStationData)value;
            }
            catch
            {
                SimpleTrace.Error("KEBA - Error converting Shared Property <DLM>");
            }

            if(dlmData != null)
            {
                try
                {
                    // Data carrying this component's own sender type, like the DlmData it
                    // publishes, is not treated as a command.
                    if (dlmData.Sender == Common.DLMStationData.DlmDataSender.VisualizationSetupData)
                        return;

                    if (dlmData.Command == Common.DLMStationData.DlmDataCommand.SetCurrentLimit)
                    {
                        // The parameter is read as amperes, e.g. 16 becomes "curr 16000" in
                        // SetCurrentDirect. A parameter that cannot be converted throws into the
                        // catch below.
                        double currentToSet = Convert.ToDouble(dlmData.Parameter);                        
                        SetCurrentDirect(currentToSet);
                    }
                    else if(dlmData.Command == Common.DLMStationData.DlmDataCommand.ChargingEnabled)
                    {
                        // Convert.ToBoolean of the parameter; a true value switches the default
                        // "ena 0" to "ena 1".
                        bool enable = Convert.ToBoolean(dlmData.Parameter);
                        string cmd = "ena 0";
                        if (enable)
                            cmd = "ena 1";

                        string error;
                        // SendMessage returns false with a description in error when the command
                        // could not be sent; both outcomes are reported on Debug.
                        if (_Keba.SendMessage(cmd, out error))
                            PrintMessageToDebugSp($"Sucessfully send command <{cmd}>", false);
                        else
                            PrintMessageToDebugSp($"Error sending command <{cmd}>: {error}", true);
                    }                   
                }
                catch
                {
                    // Traces the command and parameter when conversion or sending throws, so the
                    // DLM handler itself never throws.
                    SimpleTrace.Error("KEBA - Error executing DLM command: " + dlmData.Command.ToString() + "(" + dlmData.Parameter + ")");                    
                }
            }
        }

        /// <summary>
        /// Accepts 0 or 6 to 63 amperes and sends curr in milliamperes, truncating toward zero. For
        /// example, 16.5 gives "curr 16500" and 6.0004 gives "curr 6000", while 5 or 64 are
        /// rejected with a traced message. It runs on the caller's thread, which is a task for the
        /// shared-property input and the DLM handler thread for SpDLM.
        /// </summary>
        private void SetCurrentDirect(double currentToSet)
        {
            if (!_DriverActivated)
                return;

            if (_Keba == null)
                return;

            // && binds tighter than ||, so the test reads as 0 OR (6 to 63).
            if (currentToSet == 0 || currentToSet >= 6 && currentToSet <= 63)
            { 
                String cmd = "curr " + ((int)(currentToSet * 1000.0)).ToString();
                string error;
                if (_Keba.SendMessage(cmd, out error))
                    PrintMessageToDebugSp($"Sucessfully send command <{cmd}>", false);
                else
                    PrintMessageToDebugSp($"Error sending report1 command <{cmd}>: {error}", true);
            }
            else
                PrintMessageToDebugSp("Invalid current value given. Allowed values are between 6000mA and 63000 mA (or 0 mA)", true);
        }


        #endregion

        #region Out



        /// <summary>
        /// Starts a full history read on a task; the input value is not used.
        /// </summary>
        private void SPHandler_UpdateReportHistory(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            if (_Keba == null)
                return;

            Task.Factory.StartNew(() =>
            {
                ReadReportHistory();
            });
        }

        /// <summary>
        /// Requests all 31 history slots, from "report 130" down to "report 100". The index is
        /// formatted with two digits, so slot 5 becomes "report 105". Replies come back through
        /// OnReportHistoryReceived, which maps the id back to its slot. This is called from the
        /// input, the hourly timer and the end of a charge.
        /// </summary>
        private void ReadReportHistory()
        {

            for (int index = 30; index >= 0; index--)
            {

                // Checked on every round, because CleanUp can clear _Keba while the loop runs; the
                // remaining requests are then skipped.
                if (_Keba != null)
                {
                    string error;
                    // A failed request is traced and the loop carries on with the next slot.
                    if (!_Keba.SendMessage("report 1" + index.ToString("D2"), out error))
                        PrintMessageToDebugSp("Error sending report history command " + index.ToString() + ": " + error, true);
                }

            }
        }

        /// <summary>
        /// Requests reports 1, 2 and 3 on one task. Each send is independent, so one failure does
        /// not stop the others. Replies update the outputs through the report events.
        /// </summary>
        private void SPHandler_UpdateReports(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            if (_Keba == null)
                return;

            Task.Factory.StartNew(() =>
            {
                // Checked before each request, because CleanUp can clear the wrapper between the
                // three sends.
                if (_Keba != null)
                {
                    string error;
                    if (!_Keba.SendMessage("report 1", out error))
                        PrintMessageToDebugSp("Error sending report1 command: "+error, true);
                }

                if (_Keba != null)
                {
                    string error;
                    if (!_Keba.SendMessage("report 2", out error))
                        PrintMessageToDebugSp("Error sending report2 command: " + error, true);
                }

                if (_Keba != null)
                {
                    string error;
                    if (!_Keba.SendMessage("report 3", out error))
                        PrintMessageToDebugSp("Error sending report3 command: " + error, true);
                }
            });
        }

        /// <summary>
        /// Numeric input goes through SetCurrentDirect on a task. Anything else only produces the
        /// Debug and trace message.
        /// </summary>
        private void SPHandler_SetCurrentDirect(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            if (_Keba == null)
                return;

            Task.Factory.StartNew(() =>
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    double currentToSet = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));                    
                    SetCurrentDirect(currentToSet);
                }
                else
                    PrintMessageToDebugSp("Invalid current value given. Allowed values are between 6000 mA and 63000 mA (or 0 mA)", true);
            });
        }

        /// <summary>
        /// Checks the current like SetCurrentDirect but only stores it in milliamperes, e.g. 10 is
        /// stored as 10000. Nothing is sent until the trigger, and an invalid value keeps the
        /// previously stored current.
        /// </summary>
        private void SPHandler_SetCurrentDelayed_Current(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            if (_Keba == null)
                return;

            if (SydefenValueChecker.IsNumeric(value))
            {
                double currentToSet = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
                if (currentToSet == 0 || (currentToSet >= 6 && currentToSet <= 63))
                {
                    // Truncating cast, so 6.0009 is stored as 6000.
                    CurrentDelayed_Current = (int)(currentToSet * 1000.0);
                    PrintMessageToDebugSp("Stored current value for delayed current command.", false);

                }
                else
                    PrintMessageToDebugSp("Invalid current value given. Allowed values are between 6000mA and 63000 mA (or 0 mA)", true);                
            }
            else
                PrintMessageToDebugSp("Invalid current value given. Allowed values are between 6000 mA and 63000 mA (or 0 mA)", true);
        }

        /// <summary>
        /// Stores the delay in seconds for the delayed current command.
        /// </summary>
        private void SPHandler_SetCurrentDelayed_Delay(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            if (_Keba == null)
                return;

            if (SydefenValueChecker.IsNumeric(value))
            {
                int delaySeconds = (int)SydefenValueConverter.ConvertToInt32(value);
                // Values up to 860400 are stored. Larger values keep the previous delay and
                // produce a traced message.
                if (delaySeconds <= 860400)
                {
                    CurrentDelayed_Delay = delaySeconds;
                    PrintMessageToDebugSp("Stored delay value for delayed current command.", false);

                }
                else
                    PrintMessageToDebugSp("Invalid delay value given. Allowed values are between 0s and 860400s", true);
            }
            else
                PrintMessageToDebugSp("Invalid current value given. Allowed values are between 0s and 860400s", true);
        }

        /// <summary>
        /// Sends the stored current and delay as one command; the value of the trigger input itself
        /// is not read.
        /// </summary>
        private void SPHandler_SetCurrentDelayed_Trigger(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            if (_Keba == null)
                return;

            Task.Factory.StartNew(() =>
            {
                // With current 10 and delay 600 stored, this builds "currtime 10000 600".
                string cmd = @"currtime " + CurrentDelayed_Current.ToString() + " " + CurrentDelayed_Delay.ToString();
                string error;
                if (_Keba.SendMessage(cmd, out error))
                    PrintMessageToDebugSp($"Sucessfully send command <{cmd}>", false);
                else
                    PrintMessageToDebugSp($"Error sending command <{cmd}>: {error}", true);
            });
        }

        /// <summary>
        /// Takes an energy limit in kWh, checks the upper bound and sends it as setenergy in tenths
        /// of a watt-hour on a task.
        /// </summary>
        private void SPHandler_SetEnergy(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            if (_Keba == null)
                return;

            Task.Factory.StartNew(() =>
            {
                if (SydefenValueChecker.IsNumeric(value))
                {

                    double energyToSet = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    // The upper bound keeps the scaled value within int range: 99999.9999 times
                    // 10000 is 999999999.
                    if (energyToSet <= 99999.9999)
                    {
                        // kWh times 10 times 1000, truncated. For example, 12.5 gives "setenergy
                        // 125000", and report 2 divides by the same factors to show 12.5 again.
                        string cmd = @"setenergy " + ((int)(energyToSet * 10.0 * 1000.0)).ToString();
                        string error;
                        if (_Keba.SendMessage(cmd, out error))
                            PrintMessageToDebugSp($"Sucessfully send command <{cmd}>", false);
                        else
                            PrintMessageToDebugSp($"Error sending command <{cmd}>: {error}", true);
                    }
                    else
                        PrintMessageToDebugSp("Invalid energy value given. Allowed values are between 0 Wh and 99999.9999 kWh", true);
                }
                else
                    PrintMessageToDebugSp("Invalid energy value given. Allowed values are between  0 Wh and 99999.9999 kWh", true);

            });
        }

        /// <summary>
        /// Sends "output &lt;n&gt;" for an allowed value. The value is converted to Int16 first, so
        /// only whole numbers reach the range test.
        /// </summary>
        private void SPHandler_SetRelayTerminalX2Output(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            if (_Keba == null)
                return;

            Task.Factory.StartNew(() =>
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    Int16 val = Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));                    
                    // Allowed values are 0, 1, or 10 to 150 inclusive. For example, 5 or 151 are
                    // rejected with a traced message, and nothing is sent.
                    if(val == 0 || val == 1 || (val >= 10 && val <= 150))
                    {
                        string cmd = @"output " + val.ToString();
                        string error;
                        if (_Keba.SendMessage(cmd, out error))
                            PrintMessageToDebugSp($"Sucessfully send command <{cmd}>", false);
                        else
                            PrintMessageToDebugSp($"Error sending command <{cmd}>: {error}", true);
                    }
                    else
                        PrintMessageToDebugSp("Invalid value given. Allowed values are 0, 1 or 10-150", true);
                }
                else
                    PrintMessageToDebugSp("Invalid value given. Allowed values are 0, 1 or 10-150", true);
            });
        }

        /// <summary>
        /// Stores an RFID tag for the next start command. Rejected input leaves the previously
        /// stored tag in place.
        /// </summary>
        private void SPHandler_Start_Id(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            if (_Keba == null)
                return;

            if (SydefenValueChecker.IsString(value))
            {
                string tag = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                // The pattern accepts a single run of hex digits and nothing else around it. An
                // empty string fails, because + needs at least one digit.
                if (Regex.IsMatch(tag, @"\A\b[0-9a-fA-F]+\b\Z"))
                {
                    // Exactly 16 hex characters are required; shorter or longer runs are reported
                    // and not stored.
                    if (tag.Length == 16)
                    {
                        RfidTag = tag;
                    }
                    else
                        PrintMessageToDebugSp("Invalid RFID TAG length. Should be 16 characters (8 Byte Hex Encoded)", true);
                }
                else
                    PrintMessageToDebugSp("Invalid RFID TAG. Only HEX characters are allowed", true);
            }
            else
                PrintMessageToDebugSp($"Invalid value given. Hex String expected.", true);
        }

        /// <summary>
        /// Stores an RFID class for the next start command, using the same hex check as the tag but
        /// requiring 20 characters.
        /// </summary>
        private void SPHandler_Start_Class(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            if (_Keba == null)
                return;

            if (SydefenValueChecker.IsString(value))
            {
                string tag = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                // Same hex-only pattern as the tag input. Non-hex text is reported and not stored.
                if (Regex.IsMatch(tag, @"\A\b[0-9a-fA-F]+\b\Z"))
                {
                    if (tag.Length == 20)
                    {
                        RfidClass = tag;
                    }
                    else
                        PrintMessageToDebugSp("Invalid RFID CLASS length. Should be 20 characters (10 Byte Hex Encoded)", true);
                }
                else
                    PrintMessageToDebugSp("Invalid RFID CLASS. Only HEX characters are allowed", true);

            }
            else
                PrintMessageToDebugSp($"Invalid value given. Hex String expected.", true);
        }

        /// <summary>
        /// Builds "start", "start &lt;tag&gt;" or "start &lt;tag&gt; &lt;class&gt;" and sends it on
        /// a task. Tag and class are not cleared after sending, so later triggers reuse them.
        /// </summary>
        private void SPHandler_Start_Trigger(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            if (_Keba == null)
                return;

            Task.Factory.StartNew(() =>
            {

                // The warning appears whenever either value is missing, including when a tag alone
                // will still be sent.
                if (RfidTag.Length != 16 || RfidClass.Length != 20)
                    PrintMessageToDebugSp("RFID TAG and/or RFID CLASS are not set yet - ignoring them", true);

                string cmd = @"start";
                // The class is only appended inside the tag branch, so a stored class without a
                // tag is never sent.
                if (!String.IsNullOrEmpty(RfidTag))
                {
                    cmd = cmd + " " + RfidTag;
                    if (!String.IsNullOrEmpty(RfidClass))
                        cmd = cmd + " " + RfidClass;
                }

                string error;
                if (_Keba.SendMessage(cmd, out error))
                    PrintMessageToDebugSp($"Sucessfully send command <{cmd}>", false);
                else
                    PrintMessageToDebugSp($"Error sending command <{cmd}>: {error}", true);
            });
        }

        /// <summary>
        /// Sends "stop &lt;tag&gt;" when the input value is a valid 16-character hex string.
        /// Otherwise it sends plain "stop" after a traced warning. Any input value triggers the
        /// command.
        /// </summary>
        private void SPHandler_Stop(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            if (_Keba == null)
                return;

            Task.Factory.StartNew(() =>
            {

                string tag = "";
                // Non-string values skip validation and leave tag empty, which leads to plain
                // stop.
                if (SydefenValueChecker.IsString(value))
                {
                    tag = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                    if (Regex.IsMatch(tag, @"\A\b[0-9a-fA-F]+\b\Z"))
                    {
                        // A hex string of the wrong length is reported and discarded, but the stop
                        // is still sent without it.
                        if (tag.Length != 16)
                        {
                            PrintMessageToDebugSp("Invalid RFID TAG length. Should be 16 characters (8 Byte Hex Encoded)", true);
                            tag = "";
                        }
                    }
                    else
                    {
                        PrintMessageToDebugSp("Invalid RFID TAG. Only HEX characters are allowed", true);
                        tag = "";
                    }
                }
              
                // The command is sent in every case; a missing or invalid tag only shortens it.
                string cmd = @"stop";
                if (!String.IsNullOrEmpty(tag))
                {
                    cmd = cmd + " " + tag;
                }
                else
                    PrintMessageToDebugSp("No/Invalid RFID-Tag given. Sending command without tag-string.", true);

                string error;
                if (_Keba.SendMessage(cmd, out error))
                    PrintMessageToDebugSp($"Sucessfully send command <{cmd}>", false);
                else
                    PrintMessageToDebugSp($"Error sending command <{cmd}>: {error}", true);
            });
        }

        /// <summary>
        /// Sends "unlock" on a task; the input value is not read.
        /// </summary>
        private void SPHandler_Unlock(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            if (_Keba == null)
                return;

            Task.Factory.StartNew(() =>
            {
                string cmd = @"unlock";
                string error;
                if (_Keba.SendMessage(cmd, out error))
                    PrintMessageToDebugSp($"Sucessfully send command <{cmd}>", false);
                else
                    PrintMessageToDebugSp($"Error sending report1 command <{cmd}>: {error}", true);
            });
        }

        /// <summary>
        /// Sends ena 1 for true and ena 0 for false on a task.
        /// </summary>
        private void SPHandler_Enable(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            if (_Keba == null)
                return;

            Task.Factory.StartNew(() =>
            {

                // Non-boolean values send nothing and produce no message.
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool enable = Convert.ToBoolean(SydefenValueConverter.ConvertToBooleanDotNetType(value));
                    string cmd = @"ena 0";
                    if (enable)
                        cmd = @"ena 1";

                    string error;
                    if (_Keba.SendMessage(cmd, out error))
                        PrintMessageToDebugSp($"Sucessfully send command <{cmd}>", false);
                    else
                        PrintMessageToDebugSp($"Error sending command <{cmd}>: {error}", true);
                }
            });
        }

        #endregion

        #endregion

        #region Intern

        /// <summary>
        /// Builds a new wrapper from the working addresses, the ports, the three report intervals,
        /// the reply timeout and the connection check interval, then initialises it. An existing
        /// _Keba is overwritten without Close; the address handlers run CleanUp before scheduling
        /// this method.
        /// </summary>
        private void InitKeba(bool calledByConnectioncheck)
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int startTick = Environment.TickCount;
            // Reset here, so a stop flag raised by an earlier CleanUp does not carry over into the
            // new session.
            _StopRequested = false;
            bool ret = false;
            string Error = "";

            try
            {
                _Keba = new Sydefen.Utils.Keba.KebaWrapper(_LocalIp, _Property_LocalPort, _RemoteIp, _Property_RemotePort, _ReportUpdateIntervalReport1, _ReportUpdateIntervalReport2, _ReportUpdateIntervalReport3, _Property_ReplyTimeout, _Property_ReportConnectionCheckInterval);
                // Handlers are attached before Init, so events raised during Init already reach
                // the outputs.
                _Keba.OnConnection += _Keba_OnConnection;
                _Keba.OnMessageReceived += _Keba_OnMessageReceived;
                _Keba.OnReport1Received += _Keba_OnReport1Received;
                _Keba.OnReport2Received += _Keba_OnReport2Received;
                _Keba.OnReport3Received += _Keba_OnReport3Received;
                _Keba.OnReportHistoryReceived += _Keba_OnReportHistoryReceived;

                _Keba.OnDebugMessage += _Keba_OnDebugMessage;                

                // Init reports success and fills Error with a description on failure.
                ret = _Keba.Init(ref Error);

                #region Timer

                // The hourly history timer only runs for a wrapper that initialised successfully.
                if (ret)
                {
                    StartReportHistoryUpdateTimer();
                    PrintMessageToDebugSp("Init done.", false);                    
                }
                else
                    PrintMessageToDebugSp($"Error initializing the driver: {Error}", true);

                #endregion

            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp($"Error initializing the driver: {Error}", false);
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);
            }
            // When this is not a connection check, the init result becomes the connection state
            // and is published. An exception leaves ret false, so DriverState then goes false.
            if (!calledByConnectioncheck)
            {
                _Connected = ret;
                _spOutDriverState.SendValue(_Connected);
            }
            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, Environment.TickCount - startTick));
        }

        /// <summary>
        /// Starts the hourly history read. Any existing timer is stopped and disposed first, so
        /// repeated inits do not stack timers.
        /// </summary>
        private void StartReportHistoryUpdateTimer()
        {
            if(_ReportHistoryUpdateTimer != null)
            {
                StopReportHistoryUpdateTimer();
            }

            _ReportHistoryUpdateTimer = new System.Timers.Timer();
            // 1000 * 60 * 60 = 3,600,000 ms. System.Timers.Timer repeats by default, so Elapsed
            // fires every hour until stopped.
            _ReportHistoryUpdateTimer.Interval = 1000 * 60 * 60; // Every hour
            _ReportHistoryUpdateTimer.Elapsed += _ReportHistoryUpdateTimer_Elapsed;
            _ReportHistoryUpdateTimer.Start();
        }

        /// <summary>
        /// Detaches the handler, stops and disposes the timer, and clears the field, so a later
        /// Start creates a fresh one.
        /// </summary>
        private void StopReportHistoryUpdateTimer()
        {
            if (_ReportHistoryUpdateTimer != null)
            {

                _ReportHistoryUpdateTimer.Elapsed -= _ReportHistoryUpdateTimer_Elapsed;
                _ReportHistoryUpdateTimer.Stop();
                _ReportHistoryUpdateTimer.Dispose();
                _ReportHistoryUpdateTimer = null;
            }
        }

        /// <summary>
        /// System.Timers raises Elapsed on a thread-pool thread, so the 31 history requests run off
        /// the caller's thread.
        /// </summary>
        private void _ReportHistoryUpdateTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            ReadReportHistory();
        }

        /// <summary>
        /// Handles one history entry. The id is mapped to a slot whose outputs receive the values,
        /// then the session is appended to the history file when it is newer than the last exported
        /// one. A non-numeric id skips both steps. An id outside 100 to 130 finds no shared
        /// properties, so only the export step runs.
        /// </summary>
        private void _Keba_OnReportHistoryReceived(KebaReportHistoryReceivedEventArgs Args)
        {
            int i;

            bool exported = false;
            bool allEntriesExported = true;
            if (int.TryParse(Args.report.ID, out i))
            {
                // Report ids 100 to 130 map to slots 0 to 30; for example, id 107 fills
                // "History#History 7#...".
                i = i - 100;

                #region SharedProperties

                // Any exception while publishing is swallowed, so a bad entry does not prevent the
                // file export below.
                try
                {
                    var sp = SharedProperties.GetSharedPropertyByInternalName("History#History " + i.ToString() + "#ReportHistorySessionId");
                    if (sp != null)
                        sp.SendValue(Args.report.SessionId);

                    sp = SharedProperties.GetSharedPropertyByInternalName("History#History " + i.ToString() + "#ReportHistoryCurrentHardware");
                    // Milliamperes to amperes with three decimals, e.g. 32000 becomes 32.0.
                    if (sp != null)
                        sp.SendValue(Math.Round((float)Args.report.CurrHW / 1000f, 3));

                    sp = SharedProperties.GetSharedPropertyByInternalName("History#History " + i.ToString() + "#ReportHistoryEnergyStart");
                    // Raw energy divided by 10 and 1000, the inverse of the setenergy scaling:
                    // 123456 becomes 12.346.
                    if (sp != null)
                        sp.SendValue(Math.Round((float)Args.report.EnergyTotalAtStart / 10f / 1000f, 3));

                    sp = SharedProperties.GetSharedPropertyByInternalName("History#History " + i.ToString() + "#ReportHistoryEnergyTransferedInSession");
                    if (sp != null)
                        sp.SendValue(Math.Round((float)Args.report.EnergyTransferedInSession / 10f / 1000f, 3));

                    sp = SharedProperties.GetSharedPropertyByInternalName("History#History " + i.ToString() + "#ReportHistoryReason");
                    if (sp != null)
                        sp.SendValue(Args.report.Reason);

                    sp = SharedProperties.GetSharedPropertyByInternalName("History#History " + i.ToString() + "#ReportHistoryRfidClass");
                    if (sp != null)
                        sp.SendValue(Args.report.RfidClass);

                    sp = SharedProperties.GetSharedPropertyByInternalName("History#History " + i.ToString() + "#ReportHistoryRfidTag");
                    if (sp != null)
                        sp.SendValue(Args.report.RfidTag);

                    sp = SharedProperties.GetSharedPropertyByInternalName("History#History " + i.ToString() + "#ReportHistorySessionStartTimestamp");
                    DateTime dtSyncStarted;
                    // Parsed with the current culture. A parseable value is sent as a DateTime,
                    // and otherwise the raw text is sent as it came.
                    if (DateTime.TryParse(Args.report.Started, out dtSyncStarted))
                    {
                        if (sp != null)
                            sp.SendValue(dtSyncStarted);
                    }
                    else
                    {
                        if (sp != null)
                            sp.SendValue(Args.report.Started);
                    }

                    sp = SharedProperties.GetSharedPropertyByInternalName("History#History " + i.ToString() + "#ReportHistorySessionEndTimestamp");
                    DateTime dtSyncEnded;
                    if (DateTime.TryParse(Args.report.Ended, out dtSyncEnded))
                    {
                        if (sp != null)
                            sp.SendValue(dtSyncEnded);
                    }
                    else
                    {
                        if (sp != null)
                            sp.SendValue(Args.report.Ended);
                    }

                    sp = SharedProperties.GetSharedPropertyByInternalName("History#History " + i.ToString() + "#ReportHistorySessionStartTimestampSecondsFromSystemstart");
                    if (sp != null)
                        sp.SendValue(Args.report.StartedS);

                    sp = SharedProperties.GetSharedPropertyByInternalName("History#History " + i.ToString() + "#ReportHistorySessionEndTimestampSecondsFromSystemstart");
                    if (sp != null)
                        sp.SendValue(Args.report.EndedS);
                }
                catch (Exception)
                {
                }
                #endregion

                #region Export to file

                // Only sessions whose Reason is neither 0 nor 5 are written to the file.
                if (Args.report.Reason != 0 && Args.report.Reason != 5)
                {

                    if (!String.IsNullOrEmpty(_HistoryFile))
                    {
                        // Stays -1 when the file is missing, unreadable, or its last line does not
                        // start with a number, so any session id of 0 or more is then written.
                        int lastExportedSessionID = -1;
                        string kebaLastExportedSessionId = "";
                        try
                        {
                            if (System.IO.File.Exists(_HistoryFile))
                            {
                                try
                                {
                                    string lastEntry;
                                    // Reads the whole file only to keep its last line. An empty
                                    // file leaves the string empty, Split yields one empty field,
                                    // TryParse fails and the Debug warning is shown.
                                    using (System.IO.StreamReader sr = new System.IO.StreamReader(_HistoryFile))
                                    {
                                        while (!sr.EndOfStream)
                                        {
                                            kebaLastExportedSessionId = sr.ReadLine();
                                        }
                                    }
                                    // The first ';'-separated field of the last row is its session
                                    // id, e.g. "42;..." gives 42.
                                    lastEntry = kebaLastExportedSessionId.Split(';')[0];
                                    if (!Int32.TryParse(lastEntry, out lastExportedSessionID))
                                        PrintMessageToDebugSp("Error reading last session from history file " + _HistoryFile + ". Export all received sessions.", true);
                                    
                                }
                                catch (Exception ex)
                                {
                                    PrintMessageToDebugSp("Error reading history file " + _HistoryFile + ": " + ex.Message, true);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            PrintMessageToDebugSp("Error checking history file " + _HistoryFile + ": " + ex.Message, true);
                        }

                        // Only sessions newer than the file's last row are appended. Rereading all
                        // 31 slots every hour therefore does not repeat rows, and a repeated
                        // session takes the else branch.
                        if (Args.report.SessionId > lastExportedSessionID)
                        {
                            try
                            {
                                // Each row joins the raw report fields with ';' as received, with
                                // no unit conversion except the final column.
                                string header = "SessionId;RfidTag;RfidClass;Started;Ended;StartedS;EndedS;Sec;EnergyTotalAtStart;EnergyTransferedInSession;Reason;CurrHW;Serial;TimeQualityEnergyTransferedInSession_kWh" + Environment.NewLine;
                                string exportValues = Args.report.SessionId.ToString() + ";";
                                exportValues += Args.report.RfidTag + ";";
                                exportValues += Args.report.RfidClass + ";";
                                exportValues += Args.report.Started + ";";
                                exportValues += Args.report.Ended + ";";
                                exportValues += Args.report.StartedS.ToString() + ";";
                                exportValues += Args.report.EndedS.ToString() + ";";
                                exportValues += Args.report.Sec.ToString() + ";";
                                exportValues += Args.report.EnergyTotalAtStart.ToString() + ";";
                                exportValues += Args.report.EnergyTransferedInSession.ToString() + ";";
                                exportValues += Args.report.Reason.ToString() + ";";
                                exportValues += Args.report.CurrHW.ToString() + ";";
                                exportValues += Args.report.Serial + ";";
                                exportValues += Args.report.TimeQuality.ToString() + ";";
                                // Final column: the session energy divided by 10 and 1000 and
                                // rounded to three decimals, e.g. 123456 gives 12.346, followed by
                                // a newline.
                                exportValues += (Math.Round((float)Args.report.EnergyTransferedInSession / 10f / 1000f, 3)).ToString() + Environment.NewLine;

                                // A new file starts with the header. An existing file whose first
                                // line is not the header gets it prepended by rewriting the whole
                                // file, so the header sits once at the top.
                                if (!System.IO.File.Exists(_HistoryFile))
                                { 
                                    exportValues = header + exportValues;
                                }
                                else
                                {
                                    var firstLine = System.IO.File.ReadLines(_HistoryFile).First();
                                    // The header string ends with a newline and the line read does
                                    // not, so the newline is added before comparing.
                                    if(!(firstLine + Environment.NewLine).Equals(header))
                                    {
                                        string text = System.IO.File.ReadAllText(_HistoryFile);
                                        System.IO.File.WriteAllText(_HistoryFile, header + text);
                                    }                                    
                                }
                                
                                // AppendAllText creates the file when it does not exist. exported
                                // becomes true only once this write has succeeded.
                                System.IO.File.AppendAllText(_HistoryFile, exportValues);
                                exported = true;

                            }
                            catch (Exception ex)
                            {
                                PrintMessageToDebugSp($"Error saving session {Args.report.SessionId} to history: {ex.Message}", true);
                            }
                        }
                        else
                        {
                            allEntriesExported = false;
                        }
                    }
                    else
                    {
                        PrintMessageToDebugSp($"Error saving history - History file is not defined.", true);
                        // Without a history file nothing is exported, and the export-error output
                        // is left as it is.
                        allEntriesExported = false;
                    }
                }
                else
                {
                    // A session left out by its reason is no failed export, so it leaves the
                    // export-error output as it is, like a skipped session.
                    allEntriesExported = false;
                }
                #endregion
            }

            // exported is false when a write failure stopped the export. The output named
            // HistoryExportError then gets true, and false after a written session.
            if(allEntriesExported && _spOutHistoryFileExportError != null)
            {
                _spOutHistoryFileExportError.SendValue(!exported);
            }
        }

        /// <summary>
        /// Publishes deviceConnected from the wrapper's connection events, so DriverState can
        /// change between inits. The full state, including receiverRunning, goes to Debug without a
        /// trace entry.
        /// </summary>
        private void _Keba_OnConnection(KebaConnectionStateReceivedEventArgs Args)
        {
            _spOutDriverState.SendValue(Args.deviceConnected);

            String msg = "Received Connection Event: deviceConnected=" +
                Args.deviceConnected.ToString() +
                " / receiverRunning=" +
                Args.receiverRunning.ToString();

            PrintMessageToDebugSp(msg, false);
        }

        /// <summary>
        /// Report 1 values are passed through unchanged, with no scaling.
        /// </summary>
        private void _Keba_OnReport1Received(KebaReport1ReceivedEventArgs Args)
        {
            _spOutReport1BacendPresent.SendValue(Args.report.BackendPresent);
            _spOutReport1ComModulePresent.SendValue(Args.report.CommunicationModulePresent);
            _spOutReport1Firmware.SendValue(Args.report.Firmware);
            _spOutReport1Product.SendValue(Args.report.Product);
            _spOutReport1Serial.SendValue(Args.report.Serial);
            _spOutReport1TimeSyncQuality.SendValue(Args.report.TimeSyncQuiality);
            _spOutReport1UptimeSeconds.SendValue(Args.report.UptimeSeconds);
        }

        /// <summary>
        /// Publishes report 2. Flags equal to 1 become true, currents are converted from
        /// milliamperes, and state and plug state are broken into booleans. The DLM object is then
        /// updated and sent.
        /// </summary>
        private void _Keba_OnReport2Received(KebaReport2ReceivedEventArgs Args)
        {
            // Only the value 1 counts as true; 0 or any other value gives false.
            _spOutReport2AuthorizationFunctionActivated.SendValue(Args.report.AuthorizationEnabled == 1);
            _spOutReport2AuthorizationRequired.SendValue(Args.report.AuthorizationRequired == 1);
            // Milliamperes to amperes with three decimals, e.g. 16000 becomes 16.0.
            _spOutReport2CurrentDefinedByUser.SendValue(Math.Round((float)Args.report.ChargingCurrentDefinedByUSer / 1000f, 3));
            _spOutReport2CurrentDefinedByUserAfterDelay.SendValue(Math.Round((float)Args.report.NextTimedCurrent / 1000f, 3));            
            _spOutReport2MaxCurrent.SendValue(Math.Round((float)Args.report.MaxCurrentByPilotSignal / 1000f, 3));
            _spOutReport2MaxCurrentDefinedByHardware.SendValue(Math.Round((float)Args.report.MaxCurrentByHardware / 1000f, 3));            
            _spOutReport2MaxCurrentDefineddByFailsafe.SendValue(Math.Round((float)Args.report.MaxChargingCurrentInFailsafe / 1000f, 3));
            // Delay and failsafe timeout are sent unscaled; the rounding only changes the float
            // form.
            _spOutReport2CurrentDelay.SendValue(Math.Round((float)Args.report.NextCurrentDelay, 3));

            _spOutReport2EnableSys.SendValue(Args.report.SystemEnabled == 1);
            _spOutReport2EnableUser.SendValue(Args.report.DeviceEnabled == 1);

            _spOutReport2Error1.SendValue(Args.report.Error1);
            _spOutReport2Error2.SendValue(Args.report.Error2);

            _spOutReport2FailsafeTimeout.SendValue(Math.Round((float)Args.report.FailsafeTimeout, 3));
            _spOutReport2Input.SendValue(Args.report.Input);
            // Divided by 10, so a raw 1000 is published as 100.0.
            _spOutReport2MaxCurrentPercentage.SendValue(Math.Round((float)Args.report.PilotSignalPwmDutyCyclePercentage / 10f, 3));
            _spOutReport2Output.SendValue(Args.report.Output);
            // Same scaling the setenergy command used in reverse: 125000 becomes 12.5.
            _spOutReport2SetEnergy.SendValue(Math.Round((float)Args.report.Setenergy / 10f / 1000f, 3));

            // Known plug states are 0, 1, 3, 5 and 7; any other value sets all five booleans
            // false.
            _spOutReport2PlugState.SendValue(Args.report.PlugState);
            _spOutReport2PlugStateUnpluged.SendValue(Args.report.PlugState == 0);
            _spOutReport2PlugStateCablePlugedToStation.SendValue(Args.report.PlugState == 1);
            _spOutReport2PlugStateCablePlugedToStationAndLocked.SendValue(Args.report.PlugState == 3);
            _spOutReport2PlugStateCablePlugedToStationAndVehickelNotLocked.SendValue(Args.report.PlugState == 5);
            _spOutReport2PlugStateCablePlugedToStationAndVehickleLocked.SendValue(Args.report.PlugState == 7);

            // Known states are 0 to 5; any other value sets all six booleans false.
            _spOutReport2State.SendValue(Args.report.State);
            _spOutReport2StateStartup.SendValue(Args.report.State == 0);
            _spOutReport2StateNotReadyForCharging.SendValue(Args.report.State == 1);
            _spOutReport2StateReadyForCharging.SendValue(Args.report.State == 2);
            _spOutReport2StateCharging.SendValue(Args.report.State == 3);
            _spOutReport2StateError.SendValue(Args.report.State == 4);
            _spOutReport2StateChargingInterrupted.SendValue(Args.report.State == 5);

            // DlmData.IsCharging is true only in state 3. When the previous report was charging
            // and this one is not, e.g. state 3 followed by 2, the history is read on a task so
            // the ended session can be exported.
            DlmData.IsCharging = Args.report.State == 3;
            
            // Without isCharging from the last report, this step could not tell the end of a
            // charge from a report that was never charging.
            if(isCharging && !DlmData.IsCharging)
            {
                Task.Factory.StartNew(() =>
                {
                    ReadReportHistory();
                }); 
            }
            isCharging = DlmData.IsCharging;

            // Sent after every report 2, whether or not the charging state changed.
            _spInOutDlm.SendValue(DlmData);
        }

        /// <summary>
        /// Publishes report 3 scaled and rounded, then copies the phase currents and session energy
        /// into the DLM object and sends it again.
        /// </summary>
        private void _Keba_OnReport3Received(KebaReport3ReceivedEventArgs Args)
        {
            // Power factor divided by 10, e.g. 985 becomes 98.5.
            _spOutReport3CosPhi.SendValue(Math.Round((float)Args.report.PowerFactor / 10f, 3));

            _spOutReport3PhaseCurrent1.SendValue(Math.Round((float)Args.report.I1 / 1000f, 3));
            _spOutReport3PhaseCurrent2.SendValue(Math.Round((float)Args.report.I2 / 1000f, 3));
            _spOutReport3PhaseCurrent3.SendValue(Math.Round((float)Args.report.I3 / 1000f, 3));

            // Voltages are published unscaled.
            _spOutReport3PhaseVoltage1.SendValue(Math.Round((float)Args.report.U1, 3));
            _spOutReport3PhaseVoltage2.SendValue(Math.Round((float)Args.report.U2, 3));
            _spOutReport3PhaseVoltage3.SendValue(Math.Round((float)Args.report.U3, 3));

            _spOutReport3Power.SendValue(Math.Round((float)Args.report.Power / 1000f, 3));

            // Both energy counters use the divide-by-10-and-1000 scaling, e.g. 123456 becomes
            // 12.346.
            _spOutReport3TransferedEnergyInSession.SendValue(Math.Round((float)Args.report.EnergyInSession / 10f / 1000f, 3));
            _spOutReport3TransferedEnergyTotal.SendValue(Math.Round((float)Args.report.EnergyTotal / 10f / 1000f, 3));

            // The DLM object gets the same values unrounded. SpDLM therefore carries report 2's
            // IsCharging together with report 3's currents and energy.
            DlmData.CurrentPhase1 = (float)Args.report.I1 / 1000f;
            DlmData.CurrentPhase2 = (float)Args.report.I2 / 1000f;
            DlmData.CurrentPhase3 = (float)Args.report.I3 / 1000f;
            DlmData.TransferedEnergySession = (float)Args.report.EnergyInSession / 10f / 1000f;
            _spInOutDlm.SendValue(DlmData);
        }

        /// <summary>
        /// Raw station messages go to Debug only while Verbose is on, and never to the trace.
        /// </summary>
        private void _Keba_OnMessageReceived(KebaMessageReceivedEventArgs Args)
        {
            if(Verbose)
            PrintMessageToDebugSp($"Message received: {Args.message}", false);            
        }

        /// <summary>
        /// Wrapper debug messages go to Debug and are also traced as errors.
        /// </summary>
        private void _Keba_OnDebugMessage(KebaDebugMessageReceivedEventArgs Args)
        {            
            PrintMessageToDebugSp($"Debug Message received: {Args.message}", true);
        }

        /// <summary>
        /// Überprüft, ob die Komponente im Components Tool angezeigt wird
        /// </summary>
        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        /// <summary>
        /// Liefert die angezeigten Eingängen und Ausgängen der Komponente.
        /// </summary>
        public override Definitions.Info.ConnectionComponentInfo GetConnectionDatapoints(Lazy<Definitions.Info.SharedPropertyInfoList> lst)
        {
            // Delegates to KebaConnectionComponentInfoCreator, passing this component and the list
            // that is created only when it is first used.
            return KebaConnectionComponentInfoCreator.Create(this, lst);
        }

        void RuntimeValuesStore()
        {
        }

        void RuntimeValuesLoad()
        {
        }

        /// <summary>
        /// Sends the message to the Debug output when it exists. Many handlers call this from
        /// thread-pool tasks.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog)
        {
            string outputMessage = message;

            if (_spOutDebug != null)
            {
                _spOutDebug.SendValue(outputMessage);
            }

            // True writes the message to the error trace with a "Keba: " prefix; false leaves it
            // on the Debug output only.
            if (traceLog)
            {
                SimpleTrace.Error($"Keba: {message}");
            }
        }

        public override bool IsConnection()
        {
            return true;
        }

        public override int GetComponentLicenseValue()
        {
            return 150;
        }
        #endregion
    }


}

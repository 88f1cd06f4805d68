/*
 * Polls an energy site controller over Modbus, TCP or serial, for every configured channel,
 * publishes each register value as a shared property, and sends writes on control shared
 * properties back to the device. At static init the fixed register table is grouped into blocks,
 * so that one holding-register read covers each block. Per-channel read-only and writable shared
 * properties are registered from the channel list. The initialization method builds the write map,
 * opens the connection and starts a lowest-priority thread that reads every block of every
 * channel, decodes the big-endian words and publishes changed values. Turn-off, dispose,
 * simulation-off and driver-off schedule a cleanup that stops the thread and closes the
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.Modbus;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Modbus;
using Sydefen.Definitions.TeslaEnergy;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentProvider.Components.TeslaEnergy
{
    /// <summary>
    /// The Tesla Energy Site Controller is an embedded modbus TCP or RTU server.
    /// </summary>
    public class TeslaEnergyComponent : SydefenComponent
    {
        #region Properties

        /// <summary>
        /// Configured channel list, one entry per device, stored under the "Channels" key that
        /// InitStaticProperties registers with an empty list as default. The polling loop, the
        /// per-channel shared properties and the write map are all built by walking its Values. The
        /// getter casts, so anything other than a channel list stored under this key makes every
        /// read of this property throw InvalidCastException.
        /// </summary>
        public TeslaEnergyChannelList _Property_Channels
        {
            get
            {
                return (TeslaEnergyChannelList)GetValue("Channels");
            }
            set
            {
                SetValue("Channels", value);
            }
        }

        /// <summary>
        /// Persisted on/off switch for the driver, registered with default false. AfterLoad, TurnOn
        /// and TriggerDriverOnOff copy it into _DriverOn. That runtime flag decides whether
        /// SendValuesAfterAllComponentsAreTurnedOn starts the driver and whether the shared
        /// property handlers act at all.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get
            {
                return (bool)GetValue("DriverOnOff");
            }
            set
            {
                SetValue("DriverOnOff", value);
            }
        }

        /// <summary>
        /// Pause between read cycles in seconds, stored under the key "UpdateInterval" rather than
        /// a key matching the property name, with default 1. Every setter path also copies it into
        /// the volatile _UpdateDelay field, because the update thread reads only that field.
        /// </summary>
        public int _Property_UpdateDelay
        {
            get
            {
                return (int)GetValue("UpdateInterval");
            }
            set
            {
                SetValue("UpdateInterval", value);
            }
        }

        /// <summary>
        /// Connection settings handed to the Modbus wrapper constructor in ModbusOpen. Its
        /// ConnectionType is read on every pass of the update thread to choose between the Ethernet
        /// reconnect rule and the serial port presence check in CheckAndReenableConnection.
        /// </summary>
        public Connection _Property_Connection
        {
            get
            {
                return (Connection)GetValue("Connection");
            }
            set
            {
                SetValue("Connection", value);
            }
        }

        /// <summary>
        /// Passed only to the wrapper constructor in ModbusOpen, so a change takes effect at the
        /// next time the connection is opened, not on a live connection.
        /// </summary>
        public bool _Property_UseLegacy
        {
            get
            {
                return (bool)GetValue("UseLegacy");
            }
            set
            {
                SetValue("UseLegacy", value);
            }
        }

        /// <summary>
        /// Read once in SendValuesAfterAllComponentsAreTurnedOn to seed _CyclicUpdate. With the
        /// default true, cyclic polling runs from startup without any CyclicRequest input. Changing
        /// it later does not touch the running flag.
        /// </summary>
        public bool _Property_Autostart
        {
            get
            {
                return (bool)GetValue("Autostart");
            }
            set
            {
                SetValue("Autostart", value);
            }
        }
        #endregion

        private bool  _DEBUGMODE;

        /// <summary>
        /// Held by UpdateDeviceValues for a whole read cycle and by SetDynamicSharedProperties
        /// while the channel shared properties are trimmed. A channel list change therefore waits
        /// for the current cycle to end, and a new cycle waits for the trimming to finish.
        /// </summary>
        private object lockOutputList = new object();

        /// <summary>
        /// Modbus client shared by the update thread and the write handler. ModbusOpen replaces it
        /// on every open, ModbusClose leaves the object in place, and only CleanUp disposes it and
        /// sets it to null.
        /// </summary>
        private ComponentUtils.Modbus.ModbusMasterWrapper _Modbus;
        /// <summary>
        /// Connection state. It is set from the result of Open, updated by connection events and
        /// cleared by ModbusClose. CheckAndReenableConnection returns it to decide whether a read
        /// cycle may run.
        /// </summary>
        private bool _Connected;

        /// <summary>
        /// Runtime driver switch; starts true, but AfterLoad and TurnOn overwrite it from the
        /// DriverOnOff property before startup. The read-request, cyclic and write handlers return
        /// at once while it is false.
        /// </summary>
        private bool _DriverOn = true;
        /// <summary>
        /// A non-null value means a polling thread already exists. The initialization method starts
        /// a new thread only when this is null, and CleanUp sets it back to null after stopping or
        /// aborting the thread.
        /// </summary>
        private Thread _UpdateThread;
        /// <summary>
        /// Set by CleanUp and reset by the initialization method just before a new thread starts.
        /// The loop checks it at the top of each pass and inside the delay wait, so a waiting
        /// thread leaves within about 100 ms.
        /// </summary>
        private volatile bool _StopRequested;
        /// <summary>
        /// Enables continuous cycles. It is seeded from Autostart at startup and changed afterwards
        /// by the CyclicRequest shared property.
        /// </summary>
        private volatile bool _CyclicUpdate;
        /// <summary>
        /// One-shot read request set by the SingeRequest handler. The update thread clears it after
        /// the next cycle, and setting it also ends a running delay wait early.
        /// </summary>
        private volatile bool _ManualChannelReadRequested;
        /// <summary>
        /// Seconds to wait after each cycle. The wait loop re-reads it every 100 ms, so a new value
        /// also changes a wait that is already running.
        /// </summary>
        private volatile int _UpdateDelay;
        /// <summary>
        /// True while a loop pass of the update thread is running. CleanUp polls it for up to 3000
        /// ms before it aborts the thread.
        /// </summary>
        private volatile bool _UpdateThreadWorking;

        /// <summary>
        /// Handles to the component-level shared properties created in InitStaticProperties. They
        /// are kept so that the lifecycle and handler methods can push values such as Connected,
        /// DebugOutput and the startup echoes of the driver, cyclic and delay settings.
        /// </summary>
        private SharedProperty _SPInSingleRequest;
        private SharedProperty _SPInOutCyclicRequest;
        private SharedProperty _SPInOutDelay;
        private SharedProperty _SPOutConnected;
        private SharedProperty _SPOutDebug;
        private SharedProperty _SPInOutDriverOnOff;
        private SharedProperty _spInVerbose;

        /// <summary>
        /// Toggled through the DebugVerbose shared property. When false, PrintMessageToDebugSp
        /// drops messages that are marked verbose-only, such as the success message after each
        /// register write.
        /// </summary>
        private bool Verbose;

        //define the maximum number of values to be read at once
        int _maxBlockSize = 48;

        //contains blocks of registers that can be read at once
        //the value DatapointData.Offset is set to the offset based on the first value of each block
        List<List<DatapointData>> _blocks = new List<List<DatapointData>>();

        /// <summary>
        /// Register table shared by all channels. Each entry gives the suffix appended to a channel
        /// name to form its shared property name, the .NET type that selects decoding in
        /// UpdateBlock and encoding in the write handler, the number of 16-bit registers, and the
        /// start register. Order in the list does not matter, because PrepareBlocks sorts by
        /// register and stores each entry's block Offset on the entry itself. Multi-word values are
        /// handled high word first, and a 16-word string holds up to 32 single-byte characters.
        /// </summary>
        List<DatapointData> _datapoints = new List<DatapointData>
        {
            new DatapointData {SpNameSuffix = "#_Config_ProtocolVersion", Type = typeof(ushort), WordCount = 1, RegisterNumber = 100},
            new DatapointData {SpNameSuffix = "#_Config_NumBlocks", Type = typeof(ushort), WordCount = 1, RegisterNumber = 101},
            new DatapointData {SpNameSuffix = "#_Config_FirmwareVersion", Type = typeof(string), WordCount = 16, RegisterNumber = 102},
            new DatapointData {SpNameSuffix = "#_Config_Serial", Type = typeof(string), WordCount = 16, RegisterNumber = 118},
            new DatapointData {SpNameSuffix = "#_Config_NumBatMeters", Type = typeof(ushort), WordCount = 1, RegisterNumber = 134},
            new DatapointData {SpNameSuffix = "#_Config_NumSiteMeters", Type = typeof(ushort), WordCount = 1, RegisterNumber = 135},
            new DatapointData {SpNameSuffix = "#_Config_NumGenMeters", Type = typeof(ushort), WordCount = 1, RegisterNumber = 136},
            new DatapointData {SpNameSuffix = "#_Config_NumLoadMeters", Type = typeof(ushort), WordCount = 1, RegisterNumber = 137},
            new DatapointData {SpNameSuffix = "#_Config_NumBusMeters", Type = typeof(ushort), WordCount = 1, RegisterNumber = 138},
            new DatapointData {SpNameSuffix = "#_Config_MaxChargePower", Type = typeof(uint), WordCount = 2, RegisterNumber = 139},
            new DatapointData {SpNameSuffix = "#_Config_MaxDischargePower", Type = typeof(uint), WordCount = 2, RegisterNumber = 141},
            new DatapointData {SpNameSuffix = "#_Config_MaxApparentPower", Type = typeof(uint), WordCount = 2, RegisterNumber = 143},
            new DatapointData {SpNameSuffix = "#_Config_Energs", Type = typeof(uint), WordCount = 2, RegisterNumber = 145},

            new DatapointData {SpNameSuffix = "#_Status_CommandSource", Type = typeof(ushort), WordCount = 1, RegisterNumber = 200},
            new DatapointData {SpNameSuffix = "#_Status_BatteryTargetP", Type = typeof(int), WordCount = 2, RegisterNumber = 201},
            new DatapointData {SpNameSuffix = "#_Status_BatteryTargetQ", Type = typeof(int), WordCount = 2, RegisterNumber = 203},
            new DatapointData {SpNameSuffix = "#_Status_FullChargeEnergy", Type = typeof(int), WordCount = 2, RegisterNumber = 205},
            new DatapointData {SpNameSuffix = "#_Status_NominalEnergy", Type = typeof(int), WordCount = 2, RegisterNumber = 207},
            new DatapointData {SpNameSuffix = "#_Status_EnergyRemainingAtFullPower", Type = typeof(int), WordCount = 2, RegisterNumber = 209},
            new DatapointData {SpNameSuffix = "#_Status_MaxChargePower", Type = typeof(int), WordCount = 2, RegisterNumber = 211},
            new DatapointData {SpNameSuffix = "#_Status_MaxDischargePower", Type = typeof(int), WordCount = 2, RegisterNumber = 213},
            new DatapointData {SpNameSuffix = "#_Status_MaxApparentPower", Type = typeof(int), WordCount = 2, RegisterNumber = 215},
            new DatapointData {SpNameSuffix = "#_Status_Island", Type = typeof(ushort), WordCount = 1, RegisterNumber = 217},
            new DatapointData {SpNameSuffix = "#_Status_AvailableBlocks", Type = typeof(ushort), WordCount = 1, RegisterNumber = 218},
            new DatapointData {SpNameSuffix = "#_Status_SmartInverterPdelta", Type = typeof(int), WordCount = 2, RegisterNumber = 229},
            new DatapointData {SpNameSuffix = "#_Status_SmartInverterQdelta", Type = typeof(int), WordCount = 2, RegisterNumber = 231},
            new DatapointData {SpNameSuffix = "#_Status_EnergyToBeChargedAtFullPower", Type = typeof(int), WordCount = 2, RegisterNumber = 233},

            new DatapointData {SpNameSuffix = "#_BatteryMeter_Power3PH", Type = typeof(int), WordCount = 2, RegisterNumber = 300},
            new DatapointData {SpNameSuffix = "#_BatteryMeter_ReactivePower3Ph", Type = typeof(int), WordCount = 2, RegisterNumber = 302},
            new DatapointData {SpNameSuffix = "#_BatteryMeter_ApparentPower3Ph", Type = typeof(int), WordCount = 2, RegisterNumber = 304},
            new DatapointData {SpNameSuffix = "#_BatteryMeter_AcVoltage", Type = typeof(int), WordCount = 2, RegisterNumber = 306},
            new DatapointData {SpNameSuffix = "#_BatteryMeter_AcCurrent", Type = typeof(int), WordCount = 2, RegisterNumber = 308},
            new DatapointData {SpNameSuffix = "#_BatteryMeter_AcFrequency", Type = typeof(ushort), WordCount = 1, RegisterNumber = 310},
            new DatapointData {SpNameSuffix = "#_BatteryMeter_RealEnergyExported", Type = typeof(ulong), WordCount = 4, RegisterNumber = 311},
            new DatapointData {SpNameSuffix = "#_BatteryMeter_RealEnergyImported", Type = typeof(ulong), WordCount = 4, RegisterNumber = 315},

            new DatapointData {SpNameSuffix = "#_SiteMeter_Power3PH", Type = typeof(int), WordCount = 2, RegisterNumber = 400},
            new DatapointData {SpNameSuffix = "#_SiteMeter_ReactivePower3Ph", Type = typeof(int), WordCount = 2, RegisterNumber = 402},
            new DatapointData {SpNameSuffix = "#_SiteMeter_ApparentPower3Ph", Type = typeof(int), WordCount = 2, RegisterNumber = 404},
            new DatapointData {SpNameSuffix = "#_SiteMeter_AcVoltage", Type = typeof(int), WordCount = 2, RegisterNumber = 406},
            new DatapointData {SpNameSuffix = "#_SiteMeter_AcCurrent", Type = typeof(int), WordCount = 2, RegisterNumber = 408},
            new DatapointData {SpNameSuffix = "#_SiteMeter_AcFrequency", Type = typeof(ushort), WordCount = 1, RegisterNumber = 410},
            new DatapointData {SpNameSuffix = "#_SiteMeter_RealEnergyExported", Type = typeof(ulong), WordCount = 4, RegisterNumber = 411},
            new DatapointData {SpNameSuffix = "#_SiteMeter_RealEnergyImported", Type = typeof(ulong), WordCount = 4, RegisterNumber = 415},

            new DatapointData {SpNameSuffix = "#_LoadMeter_Power", Type = typeof(int), WordCount = 2, RegisterNumber = 500},
            new DatapointData {SpNameSuffix = "#_LoadMeter_ReactivePower", Type = typeof(int), WordCount = 2, RegisterNumber = 502},
            new DatapointData {SpNameSuffix = "#_LoadMeter_ApparentPower", Type = typeof(int), WordCount = 2, RegisterNumber = 504},
            new DatapointData {SpNameSuffix = "#_LoadMeter_AcVoltage", Type = typeof(int), WordCount = 2, RegisterNumber = 506},
            new DatapointData {SpNameSuffix = "#_LoadMeter_AcCurrent", Type = typeof(int), WordCount = 2, RegisterNumber = 508},
            new DatapointData {SpNameSuffix = "#_LoadMeter_AcFrequency", Type = typeof(ushort), WordCount = 1, RegisterNumber = 510},
            new DatapointData {SpNameSuffix = "#_LoadMeter_RealEnergyExported", Type = typeof(ulong), WordCount = 4, RegisterNumber = 511},
            new DatapointData {SpNameSuffix = "#_LoadMeter_RealEnergyImported", Type = typeof(ulong), WordCount = 4, RegisterNumber = 515},

            new DatapointData {SpNameSuffix = "#_SolarMeter_Power", Type = typeof(int), WordCount = 2, RegisterNumber = 600},
            new DatapointData {SpNameSuffix = "#_SolarMeter_ReactivePower", Type = typeof(int), WordCount = 2, RegisterNumber = 602},
            new DatapointData {SpNameSuffix = "#_SolarMeter_ApparentPower", Type = typeof(int), WordCount = 2, RegisterNumber = 604},
            new DatapointData {SpNameSuffix = "#_SolarMeter_AcVoltage", Type = typeof(int), WordCount = 2, RegisterNumber = 606},
            new DatapointData {SpNameSuffix = "#_SolarMeter_AcCurrent", Type = typeof(int), WordCount = 2, RegisterNumber = 608},
            new DatapointData {SpNameSuffix = "#_SolarMeter_AcFrequency", Type = typeof(ushort), WordCount = 1, RegisterNumber = 610},
            new DatapointData {SpNameSuffix = "#_SolarMeter_RealEnergyExported", Type = typeof(ulong), WordCount = 4, RegisterNumber = 611},
            new DatapointData {SpNameSuffix = "#_SolarMeter_RealEnergyImported", Type = typeof(ulong), WordCount = 4, RegisterNumber = 615},


            new DatapointData {SpNameSuffix = "#_BusMeter_Power", Type = typeof(int), WordCount = 2, RegisterNumber = 700},
            new DatapointData {SpNameSuffix = "#_BusMeter_ReactivePower", Type = typeof(int), WordCount = 2, RegisterNumber = 702},
            new DatapointData {SpNameSuffix = "#_BusMeter_ApparentPower", Type = typeof(int), WordCount = 2, RegisterNumber = 704},
            new DatapointData {SpNameSuffix = "#_BusMeter_AcVoltage", Type = typeof(int), WordCount = 2, RegisterNumber = 706},
            new DatapointData {SpNameSuffix = "#_BusMeter_AcCurrent", Type = typeof(int), WordCount = 2, RegisterNumber = 708},
            new DatapointData {SpNameSuffix = "#_BusMeter_AcFrequency", Type = typeof(ushort), WordCount = 1, RegisterNumber = 710},
            new DatapointData {SpNameSuffix = "#_BusMeter_RealEnergyExported", Type = typeof(ulong), WordCount = 4, RegisterNumber = 711},
            new DatapointData {SpNameSuffix = "#_BusMeter_RealEnergyImported", Type = typeof(ulong), WordCount = 4, RegisterNumber = 715},

            new DatapointData {SpNameSuffix = "#_GeneratorMeter_Power", Type = typeof(int), WordCount = 2, RegisterNumber = 800},
            new DatapointData {SpNameSuffix = "#_GeneratorMeter_ReactivePower", Type = typeof(int), WordCount = 2, RegisterNumber = 802},
            new DatapointData {SpNameSuffix = "#_GeneratorMeter_ApparentPower", Type = typeof(int), WordCount = 2, RegisterNumber = 804},
            new DatapointData {SpNameSuffix = "#_GeneratorMeter_AcVoltage", Type = typeof(int), WordCount = 2, RegisterNumber = 806},
            new DatapointData {SpNameSuffix = "#_GeneratorMeter_AcCurrent", Type = typeof(int), WordCount = 2, RegisterNumber = 808},
            new DatapointData {SpNameSuffix = "#_GeneratorMeter_AcFrequency", Type = typeof(ushort), WordCount = 1, RegisterNumber = 810},
            new DatapointData {SpNameSuffix = "#_GeneratorMeter_RealEnergyExported", Type = typeof(ulong), WordCount = 4, RegisterNumber = 811},
            new DatapointData {SpNameSuffix = "#_GeneratorMeter_RealEnergyImported", Type = typeof(ulong), WordCount = 4, RegisterNumber = 815},

            new DatapointData {SpNameSuffix = "#_Real_Mode", Type = typeof(ushort), WordCount = 1, RegisterNumber = 1000},
            new DatapointData {SpNameSuffix = "#_Real_AlwaysActive", Type = typeof(ushort), WordCount = 1, RegisterNumber = 1001},
            new DatapointData {SpNameSuffix = "#_Real_PeakPowerMode", Type = typeof(ushort), WordCount = 1, RegisterNumber = 1002},
            new DatapointData {SpNameSuffix = "#_DirectReal_Power", Type = typeof(int), WordCount = 2, RegisterNumber = 1020},
            new DatapointData {SpNameSuffix = "#_DirectReal_Heartbeat", Type = typeof(ushort), WordCount = 1, RegisterNumber = 1022},
            new DatapointData {SpNameSuffix = "#_DirectReal_Timeout", Type = typeof(ushort), WordCount = 1, RegisterNumber = 1023},
            new DatapointData {SpNameSuffix = "#_RealPower_RampUp", Type = typeof(int), WordCount = 2, RegisterNumber = 1024},
            new DatapointData {SpNameSuffix = "#_RealPower_RampDown", Type = typeof(int), WordCount = 2, RegisterNumber = 1026},
            new DatapointData {SpNameSuffix = "#_SiteControl_MinPower", Type = typeof(int), WordCount = 2, RegisterNumber = 1040},
            new DatapointData {SpNameSuffix = "#_SiteControl_MaxPower", Type = typeof(int), WordCount = 2, RegisterNumber = 1042},
            new DatapointData {SpNameSuffix = "#_SiteControl_EnergyTarget", Type = typeof(int), WordCount = 2, RegisterNumber = 1044},
            new DatapointData {SpNameSuffix = "#_SiteControl_ChargePower", Type = typeof(int), WordCount = 2, RegisterNumber = 1046},
            new DatapointData {SpNameSuffix = "#_SiteControl_DischargePower", Type = typeof(int), WordCount = 2, RegisterNumber = 1048},
            new DatapointData {SpNameSuffix = "#_SiteControl_MaxRampRate", Type = typeof(int), WordCount = 2, RegisterNumber = 1050},
            new DatapointData {SpNameSuffix = "#_GoToEnergy_EnergyTarget", Type = typeof(uint), WordCount = 2, RegisterNumber = 1060},
            new DatapointData {SpNameSuffix = "#_GoToEnergy_ChargePower", Type = typeof(uint), WordCount = 2, RegisterNumber = 1062},
            new DatapointData {SpNameSuffix = "#_GoToEnergy_DischargePower", Type = typeof(uint), WordCount = 2, RegisterNumber = 1064},

            new DatapointData {SpNameSuffix = "#_Reactive_Mode", Type = typeof(ushort), WordCount = 1, RegisterNumber = 1200},
            new DatapointData {SpNameSuffix = "#_DirectReactive_Q", Type = typeof(int), WordCount = 2, RegisterNumber = 1220},
            new DatapointData {SpNameSuffix = "#_DirectReactive_Heartbet", Type = typeof(ushort), WordCount = 1, RegisterNumber = 1222},
            new DatapointData {SpNameSuffix = "#_DirectReactive_Timeout", Type = typeof(ushort), WordCount = 1, RegisterNumber = 1223},
            new DatapointData {SpNameSuffix = "#_ReactivePower_RampUp", Type = typeof(int), WordCount = 2, RegisterNumber = 1224},
            new DatapointData {SpNameSuffix = "#_ReactivePower_RampDown", Type = typeof(int), WordCount = 2, RegisterNumber = 1226},
            new DatapointData {SpNameSuffix = "#_PFMode_PfCharge", Type = typeof(int), WordCount = 2, RegisterNumber = 1230},
            new DatapointData {SpNameSuffix = "#_PFMode_PfChargeLEead", Type = typeof(ushort), WordCount = 1, RegisterNumber = 1232},
            new DatapointData {SpNameSuffix = "#_PFMode_PfDischarge", Type = typeof(int), WordCount = 2, RegisterNumber = 1233},
            new DatapointData {SpNameSuffix = "#_PFMode_PfDischargeLead", Type = typeof(ushort), WordCount = 1, RegisterNumber = 1235},
            new DatapointData {SpNameSuffix = "#_VoltageControl_VRef", Type = typeof(uint), WordCount = 2, RegisterNumber = 1240},
            new DatapointData {SpNameSuffix = "#_VoltageSupport_Active", Type = typeof(ushort), WordCount = 1, RegisterNumber = 1300},
            new DatapointData {SpNameSuffix = "#_VoltVar_V1", Type = typeof(ushort), WordCount = 1, RegisterNumber = 1301},
            new DatapointData {SpNameSuffix = "#_VoltVar_Q1", Type = typeof(short), WordCount = 1, RegisterNumber = 1302},
            new DatapointData {SpNameSuffix = "#_VoltVar_V2", Type = typeof(ushort), WordCount = 1, RegisterNumber = 1303},
            new DatapointData {SpNameSuffix = "#_VoltVar_Q2", Type = typeof(short), WordCount = 1, RegisterNumber = 1304},
            new DatapointData {SpNameSuffix = "#_VoltVar_V3", Type = typeof(ushort), WordCount = 1, RegisterNumber = 1305},
            new DatapointData {SpNameSuffix = "#_VoltVar_Q3", Type = typeof(short), WordCount = 1, RegisterNumber = 1306},
            new DatapointData {SpNameSuffix = "#_VoltVar_V4", Type = typeof(ushort), WordCount = 1, RegisterNumber = 1307},
            new DatapointData {SpNameSuffix = "#_VoltVar_Q4", Type = typeof(short), WordCount = 1, RegisterNumber = 1308},
            new DatapointData {SpNameSuffix = "#_FreqSupport_Active", Type = typeof(ushort), WordCount = 1, RegisterNumber = 1400},
            new DatapointData {SpNameSuffix = "#_FreqSupport_FreqLow", Type = typeof(ushort), WordCount = 1, RegisterNumber = 1401},
            new DatapointData {SpNameSuffix = "#_FreqSupport_FreqHigh", Type = typeof(ushort), WordCount = 1, RegisterNumber = 1402},
            new DatapointData {SpNameSuffix = "#_FreqSupport_FreqLowDelta", Type = typeof(ushort), WordCount = 1, RegisterNumber = 1403},
            new DatapointData {SpNameSuffix = "#_FreqSupport_FreqHighDelta", Type = typeof(ushort), WordCount = 1, RegisterNumber = 1404},
            new DatapointData {SpNameSuffix = "#_FreqSupport_FreqHysteresis", Type = typeof(ushort), WordCount = 1, RegisterNumber = 1405},
            new DatapointData {SpNameSuffix = "#_FreqSupport_PowerLowDelta", Type = typeof(int), WordCount = 2, RegisterNumber = 1406},
            new DatapointData {SpNameSuffix = "#_FreqSupport_PowerHighDelta", Type = typeof(int), WordCount = 2, RegisterNumber = 1408},
            new DatapointData {SpNameSuffix = "#_Shutdown", Type = typeof(ushort), WordCount = 1, RegisterNumber = 1500},

            new DatapointData {SpNameSuffix = "#_HeatMode_HeatForEnergy", Type = typeof(ushort), WordCount = 1, RegisterNumber = 1700},
            new DatapointData {SpNameSuffix = "#_HeatMode_MinChargePower", Type = typeof(int), WordCount = 2, RegisterNumber = 1701},
            new DatapointData {SpNameSuffix = "#_HeatMode_MinDischargePower", Type = typeof(int), WordCount = 2, RegisterNumber = 1703},

            new DatapointData {SpNameSuffix = "#_Island_Mode", Type = typeof(ushort), WordCount = 1, RegisterNumber = 1800},
            new DatapointData {SpNameSuffix = "#_Island_Frequency", Type = typeof(ushort), WordCount = 1, RegisterNumber = 1801},
            new DatapointData {SpNameSuffix = "#_Island_FreqSlope", Type = typeof(short), WordCount = 1, RegisterNumber = 1802},
            new DatapointData {SpNameSuffix = "#_Island_Voltage", Type = typeof(short), WordCount = 1, RegisterNumber = 1803},
            new DatapointData {SpNameSuffix = "#_Island_VoltageSlope", Type = typeof(short), WordCount = 1, RegisterNumber = 1804},

            new DatapointData {SpNameSuffix = "#_Alert_MeterComm", Type = typeof(ushort), WordCount = 1, RegisterNumber = 2500},
            new DatapointData {SpNameSuffix = "#_Alert_Battery", Type = typeof(ushort), WordCount = 1, RegisterNumber = 2501},
            new DatapointData {SpNameSuffix = "#_Alert_Limits", Type = typeof(ushort), WordCount = 1, RegisterNumber = 2502},
            new DatapointData {SpNameSuffix = "#_Alert_Commandtimeout", Type = typeof(ushort), WordCount = 1, RegisterNumber = 2503}
        };

        //maps shared properties that allow to write values to devices
        Dictionary<string, TeslaEnergyChannel> spNameToChannelMap = new Dictionary<string, TeslaEnergyChannel>();

        /// <summary>
        /// Registers the persisted properties with their defaults and the component-level shared
        /// properties, then builds the read blocks. The blocks depend only on the fixed register
        /// table, so later channel list changes do not require rebuilding them.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // Defaults: empty channel list, new connection settings, 1 second delay, legacy off,
            // autostart on, driver off.
            AddProperty("Channels", typeof(TeslaEnergyChannelList), (ushort)SydefenComponent.PropertyType.DefinitionTableType, new TeslaEnergyChannelList());
            AddProperty("Connection", typeof(Connection), (ushort)SydefenComponent.PropertyType.StandardType, new Connection());
            AddProperty("UpdateInterval", typeof(int), (ushort)SydefenComponent.PropertyType.StandardType, 1);
            AddProperty("UseLegacy", typeof(bool), (ushort)SydefenComponent.PropertyType.StandardType, false);
            AddProperty("Autostart", typeof(bool), (ushort)SydefenComponent.PropertyType.StandardType, true);
            AddProperty("DriverOnOff", typeof(bool), (ushort)SydefenComponent.PropertyType.StandardType, false);

            //communication
            _SPInSingleRequest = SharedProperties.AddSharedProperty(GetID, "SingeRequest", new[] { typeof(bool), typeof(DataPointBooleanValue) },
                SPHandler_PerformSingleRequest, null);
            // Input and output for cyclic polling, accepting a bool or a boolean data point. Its
            // handler writes _CyclicUpdate, and startup echoes the Autostart value on it.
            _SPInOutCyclicRequest = SharedProperties.AddSharedProperty(GetID, "CyclicRequest", typeof(bool), new[] { typeof(bool), typeof(DataPointBooleanValue) },
                SPHandler_PerformCyclicRequest, null);
            // Delay in seconds between cycles; incoming numbers go through SPHandler_ReadDelay
            // into both the persisted property and the thread's field.
            _SPInOutDelay = SharedProperties.AddSharedProperty(GetID, "ReadDelay", typeof(ushort), new[] { typeof(ushort), typeof(DataPointValue) },
                SPHandler_ReadDelay, null);
            // Output-only text channel that carries init results, write results, read exceptions
            // and non-zero read results.
            _SPOutDebug = SharedProperties.AddSharedProperty(GetID, "DebugOutput", typeof(string), null);
            // Output-only connection flag, published by ModbusOpen, by connection events on a
            // change and by ModbusClose.
            _SPOutConnected = SharedProperties.AddSharedProperty(GetID, "Connected", typeof(bool), null);
            // Runtime driver switch. Its handler starts initialization or cleanup only when the
            // requested state differs from _DriverOn.
            _SPInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(DataPointBooleanValue), new[] { typeof(bool), typeof(DataPointBooleanValue) },
                SPHandler_DriverOnOff, null);
            // Turns verbose debug output on or off. This handler is not gated by _DriverOn, so
            // verbosity can be changed while the driver is off.
            _spInVerbose = SharedProperties.AddSharedProperty(GetID, "DebugVerbose", new[] { typeof(bool), typeof(DataPointBooleanValue) },
                SPHandler_DebugVerbose, null);


            // Runs once per instance here. Because PrepareBlocks appends to _blocks without
            // clearing it, a second call would make every block be read twice per cycle.
            PrepareBlocks();
        }

        /// <summary>
        /// Groups the register table into read blocks. Registers are sorted, and a new block starts
        /// when a register lies 48 (_maxBlockSize) or more past the first register of the current
        /// block. Example: registers 100 to 145 form one block because 145 &lt; 148, and 200 starts
        /// the next. Registers 1000 to 1046 form a block, while 1048 equals 1000 + 48 and opens a
        /// new block with Offset 0. The full table yields 17 blocks.
        /// </summary>
        void PrepareBlocks()
        {
            //order datapoints by their Modbus register number
            Dictionary<int, DatapointData> entries = new Dictionary<int, DatapointData>();
            // Deduplicates by register number. The first table entry for a register wins, and any
            // later entry with the same number never gets into a block, so it is never polled.
            foreach (DatapointData data in _datapoints)
            {
                if (!entries.ContainsKey(data.RegisterNumber))
                {
                    entries.Add(data.RegisterNumber, data);
                }
            }

            List<int> sortedList = new List<int>(entries.Keys);
            // Ascending order is required so that each block is one contiguous address range. The
            // read then spans from the first register to the end of the last, including registers
            // in between that no entry uses.
            sortedList.Sort();

            //create data blocks that can be read at once with one modbus request
            //these blocks contain sorted datapoints without gaps
            List<DatapointData> block = new List<DatapointData>();
            int blockOffset = 0;
            foreach (int registerNumber in sortedList)
            {
                DatapointData item = entries[registerNumber];

                // Only start registers are compared with the limit, so the length of a read can
                // exceed 48 registers. The largest Offset allowed in a block is 47, and adding a
                // 16-word entry there would give a 63-register read.
                if ((item.RegisterNumber >= (blockOffset + _maxBlockSize)) && (block.Count != 0))
                {
                    _blocks.Add(block);
                    block = new List<DatapointData>();
                }

                // The first entry of each block defines the base address that all Offsets in that
                // block are measured from.
                if (block.Count == 0)
                {
                    blockOffset = item.RegisterNumber;
                }


                // Offset is written onto the shared table entry itself. UpdateBlock uses it to
                // index the read buffer for every channel, while writes use RegisterNumber
                // instead.
                item.Offset = (item.RegisterNumber - blockOffset);
                block.Add(item);
            }

            // Flushes the last open block, because the loop only closes a block when the next
            // register falls outside it.
            if (block.Count != 0)
            {
                _blocks.Add(block);
            }
        }

        /// <summary>
        /// Startup hook that runs once all components are on. It starts the driver if enabled, then
        /// publishes the current driver, cyclic and delay settings so that connected components see
        /// the initial state.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            if (_DriverOn)
            {
#pragma warning disable 4014
                // The initialization runs on a thread-pool task, so this method returns before the
                // Modbus connection attempt finishes.
                Task.Factory.StartNew(() => { InitTeslaEnergy(); });
#pragma warning restore 4014
            }
            _SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverOn));
            // Assigned after the init task was started. Because the field is volatile, the update
            // thread sees the value on its next pass, even if the thread started first.
            _CyclicUpdate = _Property_Autostart;
            _SPInOutCyclicRequest.SendValue(_CyclicUpdate);
            _SPInOutDelay.SendValue(_Property_UpdateDelay);
        }

        /// <summary>
        /// Cleanup is scheduled on a task and the base call runs immediately. It does not wait for
        /// the thread stop (up to 3 s) or the 500 ms pause that follows closing the connection.
        /// </summary>
        public override void SimulationOff()
        {
#pragma warning disable 4014
            Task.Factory.StartNew(CleanUp);
#pragma warning restore 4014
            base.SimulationOff();
        }

        /// <summary>
        /// Init method, called when the component starts
        /// </summary>
        public override void InitDynamicProperties()
        {
            // Registers one shared property per register table suffix for each channel, named
            // GetName() plus the suffix. Read-only values pass null for input types and handler,
            // while control values accept exactly one input type and route to
            // SpHandler_writeValue. The suffixes must match the table exactly, because UpdateBlock
            // and the write handler locate these properties by the suffix.
            base.InitDynamicProperties();

            foreach (TeslaEnergyChannel channel in _Property_Channels.Values)
            {
                // Configuration group, read-only. The two 16-register string entries are published
                // as text that GetString builds.
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Config_ProtocolVersion", typeof (ushort), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Config_NumBlocks", typeof(ushort), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Config_FirmwareVersion", typeof(string), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Config_Serial", typeof(string), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Config_NumBatMeters", typeof(ushort), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Config_NumSiteMeters", typeof(ushort), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Config_NumGenMeters", typeof(ushort), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Config_NumLoadMeters", typeof(ushort), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Config_NumBusMeters", typeof(ushort), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Config_MaxChargePower", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Config_MaxDischargePower", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Config_MaxApparentPower", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Config_Energs", typeof(int), null, null, null,
                    false, false);

                // Status group, read-only; the 32-bit values are decoded high word first in
                // UpdateBlock.
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Status_CommandSource", typeof(ushort), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Status_BatteryTargetP", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Status_BatteryTargetQ", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Status_FullChargeEnergy", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Status_NominalEnergy", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Status_EnergyRemainingAtFullPower", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Status_MaxChargePower", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Status_MaxDischargePower", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Status_MaxApparentPower", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Status_Island", typeof(ushort), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Status_AvailableBlocks", typeof(ushort), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Status_SmartInverterPdelta", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Status_SmartInverterQdelta", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Status_EnergyToBeChargedAtFullPower", typeof(int), null,
                    null, null, false, false);

                // Battery meter group. Every meter group repeats the same eight quantities, and
                // the two energy counters span four registers each and are published as 64-bit
                // unsigned values.
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_BatteryMeter_Power3PH", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_BatteryMeter_ReactivePower3Ph", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_BatteryMeter_ApparentPower3Ph", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_BatteryMeter_AcVoltage", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_BatteryMeter_AcCurrent", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_BatteryMeter_AcFrequency", typeof(ushort), null, null,
                    null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_BatteryMeter_RealEnergyExported", typeof(ulong), null, null,
                    null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_BatteryMeter_RealEnergyImported", typeof(ulong), null, null,
                    null, false, false);

                // Site meter group, laid out the same way as the battery meter with registers
                // starting at 400.
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_SiteMeter_Power3PH", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_SiteMeter_ReactivePower3Ph", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_SiteMeter_ApparentPower3Ph", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_SiteMeter_AcVoltage", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_SiteMeter_AcCurrent", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_SiteMeter_AcFrequency", typeof(ushort), null, null,
                    null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_SiteMeter_RealEnergyExported", typeof(ulong), null, null,
                    null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_SiteMeter_RealEnergyImported", typeof(ulong), null, null,
                    null, false, false);

                // Load meter group, registers 500 to 518.
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_LoadMeter_Power", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_LoadMeter_ReactivePower", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_LoadMeter_ApparentPower", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_LoadMeter_AcVoltage", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_LoadMeter_AcCurrent", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_LoadMeter_AcFrequency", typeof(ushort), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_LoadMeter_RealEnergyExported", typeof(ulong), null, null,
                    null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_LoadMeter_RealEnergyImported", typeof(ulong), null, null,
                    null, false, false);

                // Solar meter group, registers 600 to 618.
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_SolarMeter_Power", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_SolarMeter_ReactivePower", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_SolarMeter_ApparentPower", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_SolarMeter_AcVoltage", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_SolarMeter_AcCurrent", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_SolarMeter_AcFrequency", typeof(ushort), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_SolarMeter_RealEnergyExported", typeof(ulong), null, null,
                    null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_SolarMeter_RealEnergyImported", typeof(ulong), null, null,
                    null, false, false);


                // Bus meter group, registers 700 to 718.
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_BusMeter_Power", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_BusMeter_ReactivePower", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_BusMeter_ApparentPower", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_BusMeter_AcVoltage", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_BusMeter_AcCurrent", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_BusMeter_AcFrequency", typeof(ushort), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_BusMeter_RealEnergyExported", typeof(ulong), null, null,
                    null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_BusMeter_RealEnergyImported", typeof(ulong), null, null,
                    null, false, false);

                // Generator meter group, registers 800 to 818.
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_GeneratorMeter_Power", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_GeneratorMeter_ReactivePower", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_GeneratorMeter_ApparentPower", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_GeneratorMeter_AcVoltage", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_GeneratorMeter_AcCurrent", typeof(int), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_GeneratorMeter_AcFrequency", typeof(ushort), null, null,
                    null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_GeneratorMeter_RealEnergyExported",
                    typeof(ulong), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_GeneratorMeter_RealEnergyImported",
                    typeof(ulong), null, null, null, false, false);

                // Writable control values start here. Each suffix in this section also appears in
                // FillChannelMap, and that map is how the write handler finds the channel owning
                // an incoming value.
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Real_Mode", typeof(ushort), new[] { typeof(ushort) },
                    SpHandler_writeValue, null, false, false);
                // Declared as bool although its table entry is a one-register ushort. The write
                // handler's boolean branch writes 1 for true and 0 for false to such registers,
                // and the same holds for the other bool-typed control values below.
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Real_AlwaysActive", typeof(bool), new[] { typeof(bool) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Real_PeakPowerMode", typeof(ushort), new[] { typeof(ushort) },
                    SpHandler_writeValue, null, false, false);
                // Signed 32-bit setpoint. The write handler splits it into two words, high word
                // first, so -1000 becomes 0xFFFF, 0xFC18.
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_DirectReal_Power", typeof(int), new[] { typeof(int) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_DirectReal_Heartbeat", typeof(ushort), new[] { typeof(ushort) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_DirectReal_Timeout", typeof(ushort), new[] { typeof(ushort) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_RealPower_RampUp", typeof(int), new[] { typeof(int) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_RealPower_RampDown", typeof(int), new[] { typeof(int) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_SiteControl_MinPower", typeof(int), new[] { typeof(int) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_SiteControl_MaxPower", typeof(int), new[] { typeof(int) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_SiteControl_EnergyTarget", typeof(int), new[] { typeof(int) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_SiteControl_ChargePower", typeof(int), new[] { typeof(int) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_SiteControl_DischargePower", typeof(int), new[] { typeof(int) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_SiteControl_MaxRampRate", typeof(int), new[] { typeof(int) },
                    SpHandler_writeValue, null, false, false);
                // Unsigned 32-bit values; the conversion to uint in the write handler throws for
                // negative inputs, and then nothing is written.
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_GoToEnergy_EnergyTarget", typeof(uint), new[] { typeof(uint) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_GoToEnergy_ChargePower", typeof(uint), new[] { typeof(uint) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_GoToEnergy_DischargePower", typeof(uint), new[] { typeof(uint) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Reactive_Mode", typeof(ushort), new[] { typeof(ushort) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_DirectReactive_Q", typeof(int), new[] { typeof(int) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_DirectReactive_Heartbet", typeof(ushort), new[] { typeof(ushort) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_DirectReactive_Timeout", typeof(ushort), new[] { typeof(ushort) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_ReactivePower_RampUp", typeof(int), new[] { typeof(int) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_ReactivePower_RampDown", typeof(int), new[] { typeof(int) },
                    SpHandler_writeValue, null, false, false);
                // Unsigned 32-bit reference sent as two registers starting at 1240.
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_VoltageControl_VRef", typeof(uint), new[] { typeof(uint) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_PFMode_PfCharge", typeof(int), new[] { typeof(int) },
                    SpHandler_writeValue, null, false, false);
                // Bool-typed flag backed by the one-register ushort entry at 1232, written as 0 or
                // 1.
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_PFMode_PfChargeLEead", typeof(bool), new[] { typeof(bool) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_PFMode_PfDischarge", typeof(int), new[] { typeof(int) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_PFMode_PfDischargeLead", typeof(bool), new[] { typeof(bool) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_VoltageSupport_Active", typeof(bool), new[] { typeof(bool) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_VoltVar_V1", typeof(ushort), new[] { typeof(ushort) },
                    SpHandler_writeValue, null, false, false);
                // Signed 16-bit point. A negative value such as -50 goes out as the
                // two's-complement word 0xFFCE, and UpdateBlock reads it back as -50.
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_VoltVar_Q1", typeof(short), new[] { typeof(short) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_VoltVar_V2", typeof(ushort), new[] { typeof(ushort) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_VoltVar_Q2", typeof(short), new[] { typeof(short) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_VoltVar_V3", typeof(ushort), new[] { typeof(ushort) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_VoltVar_Q3", typeof(short), new[] { typeof(short) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_VoltVar_V4", typeof(ushort), new[] { typeof(ushort) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_VoltVar_Q4", typeof(short), new[] { typeof(short) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_FreqSupport_Active", typeof(bool), new[] { typeof(bool) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_FreqSupport_FreqLow", typeof(ushort), new[] { typeof(ushort) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_FreqSupport_FreqHigh", typeof(ushort), new[] { typeof(ushort) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_FreqSupport_FreqLowDelta", typeof(ushort), new[] { typeof(ushort) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_FreqSupport_FreqHighDelta", typeof(ushort), new[] { typeof(ushort) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_FreqSupport_FreqHysteresis", typeof(ushort), new[] { typeof(ushort) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_FreqSupport_PowerLowDelta", typeof(int), new[] { typeof(int) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_FreqSupport_PowerHighDelta", typeof(int), new[] { typeof(int) },
                    SpHandler_writeValue, null, false, false);
                // Bool-typed; the handler sends 1 for true or 0 for false to register 1500.
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Shutdown", typeof(bool), new[] { typeof(bool) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_HeatMode_HeatForEnergy", typeof(bool), new[] { typeof(bool) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_HeatMode_MinChargePower", typeof(int), new[] { typeof(int) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_HeatMode_MinDischargePower", typeof(int), new[] { typeof(int) },
                    SpHandler_writeValue, null, false, false);
                // Island group: the mode and frequency are unsigned words, while the slope and
                // voltage entries are signed words.
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Island_Mode", typeof(ushort), new[] { typeof(ushort) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Island_Frequency", typeof(ushort), new[] { typeof(ushort) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Island_FreqSlope", typeof(short), new[] { typeof(short) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Island_Voltage", typeof(short), new[] { typeof(short) },
                    SpHandler_writeValue, null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Island_VoltageSlope", typeof(short), new[] { typeof(short) },
                    SpHandler_writeValue, null, false, false);

                // Alert group, read-only, one register each.
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Alert_MeterComm", typeof(ushort), null, null,
                    null, false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Alert_Battery", typeof(ushort), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Alert_Limits", typeof(ushort), null, null, null,
                    false, false);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + "#_Alert_Commandtimeout", typeof(ushort), null, null,
                    null, false, false);
            }
        }

        /// <summary>
        /// Maps each writable shared property name to its channel. The map is cleared first, so
        /// that a rerun on initialization reflects the current channel list. Only control suffixes
        /// are added, so writes aimed at any other name are ignored by the handler. If two channels
        /// yield the same GetName(), Dictionary.Add throws ArgumentException, and the caller's
        /// catch then skips opening the connection and starting the thread.
        /// </summary>
        void FillChannelMap()
        {
            spNameToChannelMap.Clear();
            foreach(TeslaEnergyChannel item in this._Property_Channels.Values)
            {

                spNameToChannelMap.Add(item.GetName() + "#_Real_Mode", item);
                spNameToChannelMap.Add(item.GetName() + "#_Real_AlwaysActive", item);
                spNameToChannelMap.Add(item.GetName() + "#_Real_PeakPowerMode", item);
                spNameToChannelMap.Add(item.GetName() + "#_DirectReal_Power", item);
                spNameToChannelMap.Add(item.GetName() + "#_DirectReal_Heartbeat", item);
                spNameToChannelMap.Add(item.GetName() + "#_DirectReal_Timeout", item);
                spNameToChannelMap.Add(item.GetName() + "#_RealPower_RampUp", item);
                spNameToChannelMap.Add(item.GetName() + "#_RealPower_RampDown", item);
                spNameToChannelMap.Add(item.GetName() + "#_SiteControl_MinPower", item);
                spNameToChannelMap.Add(item.GetName() + "#_SiteControl_MaxPower", item);
                spNameToChannelMap.Add(item.GetName() + "#_SiteControl_EnergyTarget", item);
                spNameToChannelMap.Add(item.GetName() + "#_SiteControl_ChargePower", item);
                spNameToChannelMap.Add(item.GetName() + "#_SiteControl_DischargePower", item);
                spNameToChannelMap.Add(item.GetName() + "#_SiteControl_MaxRampRate", item);
                spNameToChannelMap.Add(item.GetName() + "#_GoToEnergy_EnergyTarget", item);
                spNameToChannelMap.Add(item.GetName() + "#_GoToEnergy_ChargePower", item);
                spNameToChannelMap.Add(item.GetName() + "#_GoToEnergy_DischargePower", item);
                spNameToChannelMap.Add(item.GetName() + "#_Reactive_Mode", item);
                spNameToChannelMap.Add(item.GetName() + "#_DirectReactive_Q", item);
                spNameToChannelMap.Add(item.GetName() + "#_DirectReactive_Heartbet", item);
                spNameToChannelMap.Add(item.GetName() + "#_DirectReactive_Timeout", item);
                spNameToChannelMap.Add(item.GetName() + "#_ReactivePower_RampUp", item);
                spNameToChannelMap.Add(item.GetName() + "#_ReactivePower_RampDown", item);
                spNameToChannelMap.Add(item.GetName() + "#_VoltageControl_VRef", item);
                spNameToChannelMap.Add(item.GetName() + "#_PFMode_PfCharge", item);
                spNameToChannelMap.Add(item.GetName() + "#_PFMode_PfChargeLEead", item);
                spNameToChannelMap.Add(item.GetName() + "#_PFMode_PfDischarge", item);
                spNameToChannelMap.Add(item.GetName() + "#_PFMode_PfDischargeLead", item);
                spNameToChannelMap.Add(item.GetName() + "#_VoltageSupport_Active", item);
                spNameToChannelMap.Add(item.GetName() + "#_VoltVar_V1", item);
                spNameToChannelMap.Add(item.GetName() + "#_VoltVar_Q1", item);
                spNameToChannelMap.Add(item.GetName() + "#_VoltVar_V2", item);
                spNameToChannelMap.Add(item.GetName() + "#_VoltVar_Q2", item);
                spNameToChannelMap.Add(item.GetName() + "#_VoltVar_V3", item);
                spNameToChannelMap.Add(item.GetName() + "#_VoltVar_Q3", item);
                spNameToChannelMap.Add(item.GetName() + "#_VoltVar_V4", item);
                spNameToChannelMap.Add(item.GetName() + "#_VoltVar_Q4", item);
                spNameToChannelMap.Add(item.GetName() + "#_FreqSupport_Active", item);
                spNameToChannelMap.Add(item.GetName() + "#_FreqSupport_FreqLow", item);
                spNameToChannelMap.Add(item.GetName() + "#_FreqSupport_FreqHigh", item);
                spNameToChannelMap.Add(item.GetName() + "#_FreqSupport_FreqLowDelta", item);
                spNameToChannelMap.Add(item.GetName() + "#_FreqSupport_FreqHighDelta", item);
                spNameToChannelMap.Add(item.GetName() + "#_FreqSupport_FreqHysteresis", item);
                spNameToChannelMap.Add(item.GetName() + "#_FreqSupport_PowerLowDelta", item);
                spNameToChannelMap.Add(item.GetName() + "#_FreqSupport_PowerHighDelta", item);
                spNameToChannelMap.Add(item.GetName() + "#_Shutdown", item);
                spNameToChannelMap.Add(item.GetName() + "#_HeatMode_HeatForEnergy", item);
                spNameToChannelMap.Add(item.GetName() + "#_HeatMode_MinChargePower", item);
                spNameToChannelMap.Add(item.GetName() + "#_HeatMode_MinDischargePower", item);
                spNameToChannelMap.Add(item.GetName() + "#_Island_Mode", item);
                spNameToChannelMap.Add(item.GetName() + "#_Island_Frequency", item);
                spNameToChannelMap.Add(item.GetName() + "#_Island_FreqSlope", item);
                spNameToChannelMap.Add(item.GetName() + "#_Island_Voltage", item);
                spNameToChannelMap.Add(item.GetName() + "#_Island_VoltageSlope", item);
            }
        }

        //gets a shared property name string like "teslaenergyserver#_Real_Mode"
        //replacs the attribute with the value from the resource
        static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string transName;
            try
            {
                // Keeps everything up to and including the last '#' and appends the localized text
                // for the resource key. Example: "Battery1#_Real_Mode" yields "Battery1#" followed
                // by the text for the key. If the resource lookup returns null, the concatenation
                // adds nothing and only the prefix remains.
                int idx = spName.LastIndexOf("#", StringComparison.Ordinal);
                transName = spName.Substring(0, idx) + "#";
                String suff = PDRes.GetString(resKeySuffix);
                transName += suff;
            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                // Reached when the name contains no '#': LastIndexOf returns -1, Substring throws
                // ArgumentOutOfRangeException, and the internal name is returned unchanged.
                transName = spName;
            }
            return transName;
        }

        /// <summary>
        /// Gets additional informations about a output shared property for displaying properties  in the visualization window
        /// </summary>
        /// <param name="spName"></param>
        /// <param name="spinf"></param>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // Nothing can be filled without a name and a target info object, so both are required.
            if (string.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }

            // The shared property is looked up before matching, so that a translated display name
            // can be copied onto it at the end. The value may be null for names this component
            // does not own.
            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);

            // Every suffix starts with "#_", and none contains "#_" further in, so at most one
            // branch can match a name and the order of the chain does not matter. The resource key
            // in each branch is the suffix without its leading "#_", behind a fixed prefix.
            if (spName.EndsWith("#_Config_ProtocolVersion"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Config_ProtocolVersion",

                    "TeslaEnergy.Config_ProtocolVersion");
            }
            else if (spName.EndsWith("#_Config_NumBlocks"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Config_NumBlocks",

                    "TeslaEnergy.Config_NumBlocks");
            }
            else if (spName.EndsWith("#_Config_FirmwareVersion"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Config_FirmwareVersion",

                    "TeslaEnergy.Config_FirmwareVersion");
            }
            else if (spName.EndsWith("#_Config_Serial"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Config_Serial",

                    "TeslaEnergy.Config_Serial");
            }
            else if (spName.EndsWith("#_Config_NumBatMeters"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Config_NumBatMeters",

                    "TeslaEnergy.Config_NumBatMeters");
            }
            else if (spName.EndsWith("#_Config_NumSiteMeters"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Config_NumSiteMeters",

                    "TeslaEnergy.Config_NumSiteMeters");
            }
            else if (spName.EndsWith("#_Config_NumGenMeters"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Config_NumGenMeters",

                    "TeslaEnergy.Config_NumGenMeters");
            }
            else if (spName.EndsWith("#_Config_NumLoadMeters"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Config_NumLoadMeters",

                    "TeslaEnergy.Config_NumLoadMeters");
            }
            else if (spName.EndsWith("#_Config_NumBusMeters"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Config_NumBusMeters",

                    "TeslaEnergy.Config_NumBusMeters");
            }
            else if (spName.EndsWith("#_Config_MaxChargePower"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Config_MaxChargePower",

                    "TeslaEnergy.Config_MaxChargePower");
            }
            else if (spName.EndsWith("#_Config_MaxDischargePower"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Config_MaxDischargePower",

                    "TeslaEnergy.Config_MaxDischargePower");
            }
            else if (spName.EndsWith("#_Config_MaxApparentPower"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Config_MaxApparentPower",

                    "TeslaEnergy.Config_MaxApparentPower");
            }
            else if (spName.EndsWith("#_Config_Energs"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Config_Energs",

                    "TeslaEnergy.Config_Energs");
            }
            else if (spName.EndsWith("#_Status_CommandSource"))
            {
                // Status suffixes: "#_Status_MaxChargePower" and "#_Config_MaxChargePower" differ
                // in the group part, so EndsWith keeps them apart.
                spinf.DisplayName = TranslateDynSpName(spName, "#_Status_CommandSource",

                    "TeslaEnergy.Status_CommandSource");
            }
            else if (spName.EndsWith("#_Status_BatteryTargetP"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Status_BatteryTargetP",

                    "TeslaEnergy.Status_BatteryTargetP");
            }
            else if (spName.EndsWith("#_Status_BatteryTargetQ"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Status_BatteryTargetQ",

                    "TeslaEnergy.Status_BatteryTargetQ");
            }
            else if (spName.EndsWith("#_Status_FullChargeEnergy"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Status_FullChargeEnergy",

                    "TeslaEnergy.Status_FullChargeEnergy");
            }
            else if (spName.EndsWith("#_Status_NominalEnergy"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Status_NominalEnergy",

                    "TeslaEnergy.Status_NominalEnergy");
            }
            else if (spName.EndsWith("#_Status_EnergyRemainingAtFullPower"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Status_EnergyRemainingAtFullPower",

                    "TeslaEnergy.Status_EnergyRemainingAtFullPower");
            }
            else if (spName.EndsWith("#_Status_MaxChargePower"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Status_MaxChargePower",

                    "TeslaEnergy.Status_MaxChargePower");
            }
            else if (spName.EndsWith("#_Status_MaxDischargePower"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Status_MaxDischargePower",

                    "TeslaEnergy.Status_MaxDischargePower");
            }
            else if (spName.EndsWith("#_Status_MaxApparentPower"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Status_MaxApparentPower",

                    "TeslaEnergy.Status_MaxApparentPower");
            }
            else if (spName.EndsWith("#_Status_Island"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Status_Island",

                    "TeslaEnergy.Status_Island");
            }
            else if (spName.EndsWith("#_Status_AvailableBlocks"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Status_AvailableBlocks",

                    "TeslaEnergy.Status_AvailableBlocks");
            }
            else if (spName.EndsWith("#_Status_SmartInverterPdelta"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Status_SmartInverterPdelta",

                    "TeslaEnergy.Status_SmartInverterPdelta");
            }
            else if (spName.EndsWith("#_Status_SmartInverterQdelta"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Status_SmartInverterQdelta",

                    "TeslaEnergy.Status_SmartInverterQdelta");
            }
            else if (spName.EndsWith("#_Status_EnergyToBeChargedAtFullPower"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Status_EnergyToBeChargedAtFullPower",

                    "TeslaEnergy.Status_EnergyToBeChargedAtFullPower");
            }
            else if (spName.EndsWith("#_BatteryMeter_Power3PH"))
            {
                // Meter suffixes: "#_BatteryMeter_Power3PH" and the two other three-phase names
                // are tested before the plainer names of the later meter groups. Because the group
                // name is part of each suffix, none of them can match another group's suffix.
                spinf.DisplayName = TranslateDynSpName(spName, "#_BatteryMeter_Power3PH",

                    "TeslaEnergy.BatteryMeter_Power3PH");
            }
            else if (spName.EndsWith("#_BatteryMeter_ReactivePower3Ph"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_BatteryMeter_ReactivePower3Ph",

                    "TeslaEnergy.BatteryMeter_ReactivePower3Ph");
            }
            else if (spName.EndsWith("#_BatteryMeter_ApparentPower3Ph"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_BatteryMeter_ApparentPower3Ph",

                    "TeslaEnergy.BatteryMeter_ApparentPower3Ph");
            }
            else if (spName.EndsWith("#_BatteryMeter_AcVoltage"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_BatteryMeter_AcVoltage",

                    "TeslaEnergy.BatteryMeter_AcVoltage");
            }
            else if (spName.EndsWith("#_BatteryMeter_AcCurrent"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_BatteryMeter_AcCurrent",

                    "TeslaEnergy.BatteryMeter_AcCurrent");
            }
            else if (spName.EndsWith("#_BatteryMeter_AcFrequency"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_BatteryMeter_AcFrequency",

                    "TeslaEnergy.BatteryMeter_AcFrequency");
            }
            else if (spName.EndsWith("#_BatteryMeter_RealEnergyExported"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_BatteryMeter_RealEnergyExported",

                    "TeslaEnergy.BatteryMeter_RealEnergyExported");
            }
            else if (spName.EndsWith("#_BatteryMeter_RealEnergyImported"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_BatteryMeter_RealEnergyImported",

                    "TeslaEnergy.BatteryMeter_RealEnergyImported");
            }
            else if (spName.EndsWith("#_SiteMeter_Power3PH"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_SiteMeter_Power3PH",

                    "TeslaEnergy.SiteMeter_Power3PH");
            }
            else if (spName.EndsWith("#_SiteMeter_ReactivePower3Ph"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_SiteMeter_ReactivePower3Ph",

                    "TeslaEnergy.SiteMeter_ReactivePower3Ph");
            }
            else if (spName.EndsWith("#_SiteMeter_ApparentPower3Ph"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_SiteMeter_ApparentPower3Ph",

                    "TeslaEnergy.SiteMeter_ApparentPower3Ph");
            }
            else if (spName.EndsWith("#_SiteMeter_AcVoltage"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_SiteMeter_AcVoltage",

                    "TeslaEnergy.SiteMeter_AcVoltage");
            }
            else if (spName.EndsWith("#_SiteMeter_AcCurrent"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_SiteMeter_AcCurrent",

                    "TeslaEnergy.SiteMeter_AcCurrent");
            }
            else if (spName.EndsWith("#_SiteMeter_AcFrequency"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_SiteMeter_AcFrequency",

                    "TeslaEnergy.SiteMeter_AcFrequency");
            }
            else if (spName.EndsWith("#_SiteMeter_RealEnergyExported"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_SiteMeter_RealEnergyExported",

                    "TeslaEnergy.SiteMeter_RealEnergyExported");
            }
            else if (spName.EndsWith("#_SiteMeter_RealEnergyImported"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_SiteMeter_RealEnergyImported",

                    "TeslaEnergy.SiteMeter_RealEnergyImported");
            }
            else if (spName.EndsWith("#_LoadMeter_Power"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_LoadMeter_Power",

                    "TeslaEnergy.LoadMeter_Power");
            }
            else if (spName.EndsWith("#_LoadMeter_ReactivePower"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_LoadMeter_ReactivePower",

                    "TeslaEnergy.LoadMeter_ReactivePower");
            }
            else if (spName.EndsWith("#_LoadMeter_ApparentPower"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_LoadMeter_ApparentPower",

                    "TeslaEnergy.LoadMeter_ApparentPower");
            }
            else if (spName.EndsWith("#_LoadMeter_AcVoltage"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_LoadMeter_AcVoltage",

                    "TeslaEnergy.LoadMeter_AcVoltage");
            }
            else if (spName.EndsWith("#_LoadMeter_AcCurrent"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_LoadMeter_AcCurrent",

                    "TeslaEnergy.LoadMeter_AcCurrent");
            }
            else if (spName.EndsWith("#_LoadMeter_AcFrequency"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_LoadMeter_AcFrequency",

                    "TeslaEnergy.LoadMeter_AcFrequency");
            }
            else if (spName.EndsWith("#_LoadMeter_RealEnergyExported"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_LoadMeter_RealEnergyExported",

                    "TeslaEnergy.LoadMeter_RealEnergyExported");
            }
            else if (spName.EndsWith("#_LoadMeter_RealEnergyImported"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_LoadMeter_RealEnergyImported",

                    "TeslaEnergy.LoadMeter_RealEnergyImported");
            }
            else if (spName.EndsWith("#_SolarMeter_Power"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_SolarMeter_Power",

                    "TeslaEnergy.SolarMeter_Power");
            }
            else if (spName.EndsWith("#_SolarMeter_ReactivePower"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_SolarMeter_ReactivePower",

                    "TeslaEnergy.SolarMeter_ReactivePower");
            }
            else if (spName.EndsWith("#_SolarMeter_ApparentPower"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_SolarMeter_ApparentPower",

                    "TeslaEnergy.SolarMeter_ApparentPower");
            }
            else if (spName.EndsWith("#_SolarMeter_AcVoltage"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_SolarMeter_AcVoltage",

                    "TeslaEnergy.SolarMeter_AcVoltage");
            }
            else if (spName.EndsWith("#_SolarMeter_AcCurrent"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_SolarMeter_AcCurrent",

                    "TeslaEnergy.SolarMeter_AcCurrent");
            }
            else if (spName.EndsWith("#_SolarMeter_AcFrequency"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_SolarMeter_AcFrequency",

                    "TeslaEnergy.SolarMeter_AcFrequency");
            }
            else if (spName.EndsWith("#_SolarMeter_RealEnergyExported"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_SolarMeter_RealEnergyExported",

                    "TeslaEnergy.SolarMeter_RealEnergyExported");
            }
            else if (spName.EndsWith("#_SolarMeter_RealEnergyImported"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_SolarMeter_RealEnergyImported",

                    "TeslaEnergy.SolarMeter_RealEnergyImported");
            }
            else if (spName.EndsWith("#_BusMeter_Power"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_BusMeter_Power",

                    "TeslaEnergy.BusMeter_Power");
            }
            else if (spName.EndsWith("#_BusMeter_ReactivePower"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_BusMeter_ReactivePower",

                    "TeslaEnergy.BusMeter_ReactivePower");
            }
            else if (spName.EndsWith("#_BusMeter_ApparentPower"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_BusMeter_ApparentPower",

                    "TeslaEnergy.BusMeter_ApparentPower");
            }
            else if (spName.EndsWith("#_BusMeter_AcVoltage"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_BusMeter_AcVoltage",

                    "TeslaEnergy.BusMeter_AcVoltage");
            }
            else if (spName.EndsWith("#_BusMeter_AcCurrent"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_BusMeter_AcCurrent",

                    "TeslaEnergy.BusMeter_AcCurrent");
            }
            else if (spName.EndsWith("#_BusMeter_AcFrequency"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_BusMeter_AcFrequency",

                    "TeslaEnergy.BusMeter_AcFrequency");
            }
            else if (spName.EndsWith("#_BusMeter_RealEnergyExported"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_BusMeter_RealEnergyExported",

                    "TeslaEnergy.BusMeter_RealEnergyExported");
            }
            else if (spName.EndsWith("#_BusMeter_RealEnergyImported"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_BusMeter_RealEnergyImported",

                    "TeslaEnergy.BusMeter_RealEnergyImported");
            }
            else if (spName.EndsWith("#_GeneratorMeter_Power"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_GeneratorMeter_Power",

                    "TeslaEnergy.GeneratorMeter_Power");
            }
            else if (spName.EndsWith("#_GeneratorMeter_ReactivePower"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_GeneratorMeter_ReactivePower",

                    "TeslaEnergy.GeneratorMeter_ReactivePower");
            }
            else if (spName.EndsWith("#_GeneratorMeter_ApparentPower"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_GeneratorMeter_ApparentPower",

                    "TeslaEnergy.GeneratorMeter_ApparentPower");
            }
            else if (spName.EndsWith("#_GeneratorMeter_AcVoltage"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_GeneratorMeter_AcVoltage",

                    "TeslaEnergy.GeneratorMeter_AcVoltage");
            }
            else if (spName.EndsWith("#_GeneratorMeter_AcCurrent"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_GeneratorMeter_AcCurrent",

                    "TeslaEnergy.GeneratorMeter_AcCurrent");
            }
            else if (spName.EndsWith("#_GeneratorMeter_AcFrequency"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_GeneratorMeter_AcFrequency",

                    "TeslaEnergy.GeneratorMeter_AcFrequency");
            }
            else if (spName.EndsWith("#_GeneratorMeter_RealEnergyExported"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_GeneratorMeter_RealEnergyExported",

                    "TeslaEnergy.GeneratorMeter_RealEnergyExported");
            }
            else if (spName.EndsWith("#_GeneratorMeter_RealEnergyImported"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_GeneratorMeter_RealEnergyImported",

                    "TeslaEnergy.GeneratorMeter_RealEnergyImported");
            }
            else if (spName.EndsWith("#_Real_Mode"))
            {
                // Control group: these names are also the keys of the write map, so a display name
                // change here does not affect how writes are routed.
                spinf.DisplayName = TranslateDynSpName(spName, "#_Real_Mode",

                    "TeslaEnergy.Real_Mode");
            }
            else if (spName.EndsWith("#_Real_AlwaysActive"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Real_AlwaysActive",

                    "TeslaEnergy.Real_AlwaysActive");
            }
            else if (spName.EndsWith("#_Real_PeakPowerMode"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Real_PeakPowerMode",

                    "TeslaEnergy.Real_PeakPowerMode");
            }
            else if (spName.EndsWith("#_DirectReal_Power"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_DirectReal_Power",

                    "TeslaEnergy.DirectReal_Power");
            }
            else if (spName.EndsWith("#_DirectReal_Heartbeat"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_DirectReal_Heartbeat",

                    "TeslaEnergy.DirectReal_Heartbeat");
            }
            else if (spName.EndsWith("#_DirectReal_Timeout"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_DirectReal_Timeout",

                    "TeslaEnergy.DirectReal_Timeout");
            }
            else if (spName.EndsWith("#_RealPower_RampUp"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_RealPower_RampUp",

                    "TeslaEnergy.RealPower_RampUp");
            }
            else if (spName.EndsWith("#_RealPower_RampDown"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_RealPower_RampDown",

                    "TeslaEnergy.RealPower_RampDown");
            }
            else if (spName.EndsWith("#_SiteControl_MinPower"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_SiteControl_MinPower",

                    "TeslaEnergy.SiteControl_MinPower");
            }
            else if (spName.EndsWith("#_SiteControl_MaxPower"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_SiteControl_MaxPower",

                    "TeslaEnergy.SiteControl_MaxPower");
            }
            else if (spName.EndsWith("#_SiteControl_EnergyTarget"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_SiteControl_EnergyTarget",

                    "TeslaEnergy.SiteControl_EnergyTarget");
            }
            else if (spName.EndsWith("#_SiteControl_ChargePower"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_SiteControl_ChargePower",

                    "TeslaEnergy.SiteControl_ChargePower");
            }
            else if (spName.EndsWith("#_SiteControl_DischargePower"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_SiteControl_DischargePower",

                    "TeslaEnergy.SiteControl_DischargePower");
            }
            else if (spName.EndsWith("#_SiteControl_MaxRampRate"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_SiteControl_MaxRampRate",

                    "TeslaEnergy.SiteControl_MaxRampRate");
            }
            else if (spName.EndsWith("#_GoToEnergy_EnergyTarget"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_GoToEnergy_EnergyTarget",

                    "TeslaEnergy.GoToEnergy_EnergyTarget");
            }
            else if (spName.EndsWith("#_GoToEnergy_ChargePower"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_GoToEnergy_ChargePower",

                    "TeslaEnergy.GoToEnergy_ChargePower");
            }
            else if (spName.EndsWith("#_GoToEnergy_DischargePower"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_GoToEnergy_DischargePower",

                    "TeslaEnergy.GoToEnergy_DischargePower");
            }
            else if (spName.EndsWith("#_Reactive_Mode"))
            {
                // Reactive control group, including the spelling "Heartbet", which must stay
                // identical here, in the register table, in the registration and in the write map
                // for the lookups to work.
                spinf.DisplayName = TranslateDynSpName(spName, "#_Reactive_Mode",

                    "TeslaEnergy.Reactive_Mode");
            }
            else if (spName.EndsWith("#_DirectReactive_Q"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_DirectReactive_Q",

                    "TeslaEnergy.DirectReactive_Q");
            }
            else if (spName.EndsWith("#_DirectReactive_Heartbet"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_DirectReactive_Heartbet",

                    "TeslaEnergy.DirectReactive_Heartbet");
            }
            else if (spName.EndsWith("#_DirectReactive_Timeout"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_DirectReactive_Timeout",

                    "TeslaEnergy.DirectReactive_Timeout");
            }
            else if (spName.EndsWith("#_ReactivePower_RampUp"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_ReactivePower_RampUp",

                    "TeslaEnergy.ReactivePower_RampUp");
            }
            else if (spName.EndsWith("#_ReactivePower_RampDown"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_ReactivePower_RampDown",

                    "TeslaEnergy.ReactivePower_RampDown");
            }
            else if (spName.EndsWith("#_VoltageControl_VRef"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_VoltageControl_VRef",

                    "TeslaEnergy.VoltageControl_VRef");
            }
            else if (spName.EndsWith("#_PFMode_PfCharge"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_PFMode_PfCharge",

                    "TeslaEnergy.PFMode_PfCharge");
            }
            else if (spName.EndsWith("#_PFMode_PfChargeLEead"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_PFMode_PfChargeLEead",

                    "TeslaEnergy.PFMode_PfChargeLEead");
            }
            else if (spName.EndsWith("#_PFMode_PfDischarge"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_PFMode_PfDischarge",

                    "TeslaEnergy.PFMode_PfDischarge");
            }
            else if (spName.EndsWith("#_PFMode_PfDischargeLead"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_PFMode_PfDischargeLead",

                    "TeslaEnergy.PFMode_PfDischargeLead");
            }
            else if (spName.EndsWith("#_VoltageSupport_Active"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_VoltageSupport_Active",

                    "TeslaEnergy.VoltageSupport_Active");
            }
            else if (spName.EndsWith("#_VoltVar_V1"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_VoltVar_V1",

                    "TeslaEnergy.VoltVar_V1");
            }
            else if (spName.EndsWith("#_VoltVar_Q1"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_VoltVar_Q1",

                    "TeslaEnergy.VoltVar_Q1");
            }
            else if (spName.EndsWith("#_VoltVar_V2"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_VoltVar_V2",

                    "TeslaEnergy.VoltVar_V2");
            }
            else if (spName.EndsWith("#_VoltVar_Q2"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_VoltVar_Q2",

                    "TeslaEnergy.VoltVar_Q2");
            }
            else if (spName.EndsWith("#_VoltVar_V3"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_VoltVar_V3",

                    "TeslaEnergy.VoltVar_V3");
            }
            else if (spName.EndsWith("#_VoltVar_Q3"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_VoltVar_Q3",

                    "TeslaEnergy.VoltVar_Q3");
            }
            else if (spName.EndsWith("#_VoltVar_V4"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_VoltVar_V4",

                    "TeslaEnergy.VoltVar_V4");
            }
            else if (spName.EndsWith("#_VoltVar_Q4"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_VoltVar_Q4",

                    "TeslaEnergy.VoltVar_Q4");
            }
            else if (spName.EndsWith("#_FreqSupport_Active"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_FreqSupport_Active",

                    "TeslaEnergy.FreqSupport_Active");
            }
            else if (spName.EndsWith("#_FreqSupport_FreqLow"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_FreqSupport_FreqLow",

                    "TeslaEnergy.FreqSupport_FreqLow");
            }
            else if (spName.EndsWith("#_FreqSupport_FreqHigh"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_FreqSupport_FreqHigh",

                    "TeslaEnergy.FreqSupport_FreqHigh");
            }
            else if (spName.EndsWith("#_FreqSupport_FreqLowDelta"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_FreqSupport_FreqLowDelta",

                    "TeslaEnergy.FreqSupport_FreqLowDelta");
            }
            else if (spName.EndsWith("#_FreqSupport_FreqHighDelta"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_FreqSupport_FreqHighDelta",

                    "TeslaEnergy.FreqSupport_FreqHighDelta");
            }
            else if (spName.EndsWith("#_FreqSupport_FreqHysteresis"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_FreqSupport_FreqHysteresis",

                    "TeslaEnergy.FreqSupport_FreqHysteresis");
            }
            else if (spName.EndsWith("#_FreqSupport_PowerLowDelta"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_FreqSupport_PowerLowDelta",

                    "TeslaEnergy.FreqSupport_PowerLowDelta");
            }
            else if (spName.EndsWith("#_FreqSupport_PowerHighDelta"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_FreqSupport_PowerHighDelta",

                    "TeslaEnergy.FreqSupport_PowerHighDelta");
            }
            else if (spName.EndsWith("#_Shutdown"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Shutdown",

                    "TeslaEnergy.Shutdown");
            }
            else if (spName.EndsWith("#_HeatMode_HeatForEnergy"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_HeatMode_HeatForEnergy",

                    "TeslaEnergy.HeatMode_HeatForEnergy");
            }
            else if (spName.EndsWith("#_HeatMode_MinChargePower"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_HeatMode_MinChargePower",

                    "TeslaEnergy.HeatMode_MinChargePower");
            }
            else if (spName.EndsWith("#_HeatMode_MinDischargePower"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_HeatMode_MinDischargePower",

                    "TeslaEnergy.HeatMode_MinDischargePower");
            }
            else if (spName.EndsWith("#_Island_Mode"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Island_Mode",

                    "TeslaEnergy.Island_Mode");
            }
            else if (spName.EndsWith("#_Island_Frequency"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Island_Frequency",

                    "TeslaEnergy.Island_Frequency");
            }
            else if (spName.EndsWith("#_Island_FreqSlope"))
            {
                // "#_Island_FreqSlope" and "#_Island_VoltageSlope" do not end with
                // "#_Island_Frequency" or "#_Island_Voltage", so the shorter names cannot take
                // their branches.
                spinf.DisplayName = TranslateDynSpName(spName, "#_Island_FreqSlope",

                    "TeslaEnergy.Island_FreqSlope");
            }
            else if (spName.EndsWith("#_Island_Voltage"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Island_Voltage",

                    "TeslaEnergy.Island_Voltage");
            }
            else if (spName.EndsWith("#_Island_VoltageSlope"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Island_VoltageSlope",

                    "TeslaEnergy.Island_VoltageSlope");
            }
            else if (spName.EndsWith("#_Alert_MeterComm"))
            {
                // Alert group, the last in the chain; any other name leaves DisplayName as the
                // caller supplied it.
                spinf.DisplayName = TranslateDynSpName(spName, "#_Alert_MeterComm",

                    "TeslaEnergy.Alert_MeterComm");
            }
            else if (spName.EndsWith("#_Alert_Battery"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Alert_Battery",

                    "TeslaEnergy.Alert_Battery");
            }
            else if (spName.EndsWith("#_Alert_Limits"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Alert_Limits",

                    "TeslaEnergy.Alert_Limits");
            }
            else if (spName.EndsWith("#_Alert_Commandtimeout"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "#_Alert_Commandtimeout",

                    "TeslaEnergy.Alert_Commandtimeout");
            }

            // Copies the display name onto the live shared property. When no branch matched but
            // the caller had already put a non-empty name into spinf, that name is copied as well.
            if ((sp != null) && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Runs after the saved configuration is loaded. It mirrors the delay into the thread
        /// field, resolves channel ids and reloads the driver switch.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            _UpdateDelay = _Property_UpdateDelay;

            // Each channel gets the SPID of the shared property whose internal name equals the
            // channel's Name. A channel without such a property keeps the SPID it already had.
            foreach (TeslaEnergyChannel item in _Property_Channels.Values)
            {
                SharedProperty prop = SharedProperties.GetSharedPropertyByInternalName(item.Name);
                if (prop != null)
                {
                    item.SPID = prop.SPID;
                }
            }

            _DriverOn = _Property_DriverOnOff;
        }

        /// <summary>
        /// Cleanup runs on a task and base disposal runs immediately, so disposal does not wait for
        /// the thread to stop.
        /// </summary>
        public override void Dispose()
        {
#pragma warning disable 4014
            Task.Factory.StartNew(CleanUp);
#pragma warning restore 4014
            base.Dispose();
        }

        /// <summary>
        /// Stops the update thread and closes the Modbus connection.
        /// </summary>
        void CleanUp()
        {
            // Stops polling and releases the connection. It is scheduled from TurnOff, Dispose,
            // SimulationOff and the driver-off handler. It sets the stop flag, waits for the loop
            // to finish its pass, aborts the thread only if the pass is still running, then closes
            // and disposes the Modbus client.
            SimpleTrace.Info("Component CleanUp started: " + Name);
            int startTime = Environment.TickCount;

            //stop update thread
            _StopRequested = true;

            try
            {
                int waitStartTime = Environment.TickCount;

                // The wait uses 100 ms polls for up to 3000 ms. A thread inside its delay wait
                // notices the stop flag within about 100 ms, while a thread in the middle of a
                // read finishes that read first.
                while (_UpdateThreadWorking && !TimeFunctions.IsTimeoutEllapsed(waitStartTime, 3000))
                {
                    Thread.Sleep(100);
                }

                if (_UpdateThreadWorking)
                {
                    _UpdateThread?.Abort();
                }
                // Clearing the reference lets the next initialization start a fresh thread,
                // because it checks for null.
                _UpdateThread = null;

                // Unsubscribes from events, closes the connection, pauses 500 ms and publishes
                // Connected as false before the client is disposed.
                ModbusClose();

              
                _Modbus?.Dispose();
                _Modbus = null;
            }
            catch (Exception ex)
            {
                // Any exception skips the remaining steps and is logged at info level. The stop
                // flag stays set either way.
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }

            // Logs the elapsed milliseconds, measured with Environment.TickCount, the same clock
            // used for the start time.
            SimpleTrace.Info($"Component CleanUp done: {Name} -> {Environment.TickCount - startTime}ms");
        }

        /// <summary>
        /// Only reloads the driver switch; the connection and thread are started later, in
        /// SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            _DriverOn = _Property_DriverOnOff;
        }

        /// <summary>
        /// Schedules cleanup on a task before the base turn-off, which then runs without waiting
        /// for it.
        /// </summary>
        public override void TurnOff()
        {
#pragma warning disable 4014
            Task.Factory.StartNew(CleanUp);
#pragma warning restore 4014
            base.TurnOff();
        }

        /// <summary>
        /// triggers a value (e.g. from visualization)
        /// </summary>
        /// <param name="sInternalPropertyName"></param>
        /// <param name="value"></param>
        /// <param name="errorMessage"></param>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The base class gets the first chance. Only when it reports the name as not handled
            // are this component's own property names dispatched, and unknown names return false.
            bool ret = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!ret)
            {
                if (sInternalPropertyName == "DriverOnOff")
                {
                    ret = TriggerDriverOnOff(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Channels")
                {
                    ret = TriggerChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "UseLegacy")
                {
                    ret = TriggerUseLegacy(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "UpdateInterval")
                {
                    ret = TriggerUpdateIntervalChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Autostart")
                {
                    ret = TriggerAutostartChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Connection")
                {
                    ret = TriggerConnection(value, ref errorMessage);
                }
            }

            return ret;
        }

        /// <summary>
        /// Convert.ToBoolean accepts bools, numbers (non-zero means true) and the strings "True" or
        /// "False". Any other string throws FormatException, which is reported through
        /// ErrorMessage. The new value is used at the next ModbusOpen.
        /// </summary>
        bool TriggerUseLegacy(object Value, ref string ErrorMessage)
        {
            bool bResult = false;

            try
            {
                _Property_UseLegacy = Convert.ToBoolean(Value);
                bResult = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bResult;
        }


        /// <summary>
        /// Direct cast, so a value of another type throws InvalidCastException.
        /// CheckAndReenableConnection reads ConnectionType from the new settings on its next pass,
        /// and the wrapper gets them at the next open.
        /// </summary>
        bool TriggerConnection(object Value, ref string ErrorMessage)
        {
            bool bResult = false;

            try
            {
                _Property_Connection = (Connection)Value;
                bResult = true;

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bResult;
        }

        /// <summary>
        /// Stores the value only; the running cyclic flag stays as it is until the next startup.
        /// </summary>
        bool TriggerAutostartChanged(object Value, ref string ErrorMessage)
        {
            bool bResult = false;

            try
            {
                _Property_Autostart = Convert.ToBoolean(Value);
                bResult = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bResult;
        }

        /// <summary>
        /// Unboxing cast, so only a boxed bool succeeds. It updates the stored and runtime switches
        /// but does not start or stop the driver, which happens at startup or through
        /// SPHandler_DriverOnOff.
        /// </summary>
        public bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool bResult = false;

            try
            {
                _Property_DriverOnOff = (bool)Value;
                _DriverOn = _Property_DriverOnOff;

                bResult = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bResult;
        }

        /// <summary>
        /// Convert.ToInt16 limits the value to -32768..32767, so 40000 throws OverflowException and
        /// is reported. A valid value reaches the thread's wait loop within 100 ms: shrinking the
        /// delay from 60 to 1 during a wait ends it once 1 s has passed.
        /// </summary>
        bool TriggerUpdateIntervalChanged(object Value, ref string ErrorMessage)
        {
            bool bResult = false;

            try
            {
                _Property_UpdateDelay = Convert.ToInt16(Value);
                _UpdateDelay = _Property_UpdateDelay;
                bResult = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bResult;
        }

        /// <summary>
        /// The cast fails for anything but a channel list. On success, the result of the shared
        /// property update becomes the trigger result.
        /// </summary>
        bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            bool bResult = false;

            try
            {
                TeslaEnergyChannelList newList = (TeslaEnergyChannelList) Value;
                bResult = SetDynamicSharedProperties(newList);

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bResult;
        }

        /// <summary>
        /// Hands the new and the current channel list to the trimmer under the same lock that the
        /// read cycle holds. Any exception turns into false. The write map is not rebuilt here;
        /// that happens only when the driver initializes.
        /// </summary>
        bool SetDynamicSharedProperties(TeslaEnergyChannelList newList)
        {
            bool result = true;

            try
            {
                lock (lockOutputList)
                {
                    TeslaEnergyChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, null,
                        newList, _Property_Channels, ComponentCommunicationFacade.Singleton);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Handles the single read request. While the driver is off the request is dropped, not
        /// stored, so turning the driver on later does not replay it.
        /// </summary>
        private void SPHandler_PerformSingleRequest(object value, DateTime timestamp,
            Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }

            try
            {
                // Only true raises the flag; false and non-boolean inputs are ignored. The update
                // thread clears the flag after the next cycle.
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool boolVal = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    if (boolVal)
                    {
                        _ManualChannelReadRequested = true;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Switches continuous polling. This is ignored while the driver is off, so the flag keeps
        /// its previous value.
        /// </summary>
        private void SPHandler_PerformCyclicRequest(object value, DateTime timestamp,
            Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }

            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    _CyclicUpdate = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Encodes one incoming control value into registers and writes it with a single
        /// multiple-register write. The sequence is: resolve the channel from the write map, find
        /// the table entry by the name suffix, fill a word buffer, then write. Names missing from
        /// the map, such as writes that arrive before the driver has initialized, are ignored
        /// without a message.
        /// </summary>
        private void SpHandler_writeValue(object value, DateTime timestamp,
            Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }

            try
            {
                if (spNameToChannelMap.ContainsKey(sharedProperty.Name))
                {
                    TeslaEnergyChannel channel = spNameToChannelMap[sharedProperty.Name];

                    // Takes the suffix from the last '#' to the end. Example:
                    // "Battery1#_Real_Mode" yields "#_Real_Mode", which is compared against
                    // SpNameSuffix.
                    int index = sharedProperty.Name.LastIndexOf('#');
                    int len = sharedProperty.Name.Length;
                    string datapointName = sharedProperty.Name.Substring(index,len-index) ;

                    DatapointData data = null;
                    // Linear search over the table; the first entry with that suffix is used.
                    foreach(DatapointData item in _datapoints)
                    {
                        if(item.SpNameSuffix.Equals(datapointName))
                        {
                            data = item;
                            break;
                        }
                    }

                    if((channel != null) && (data != null))
                    {
                        // One short per register, all zero at first, so words not filled below are
                        // written as 0.
                        short[] values = new short[data.WordCount];
                        if(SydefenValueChecker.IsNumeric(value))
                        {
                            object convValue = SydefenValueConverter.ConvertToNumericDotNetType(value);
                            if(data.Type == typeof(ushort))
                            {
                                // Convert.ToUInt16 throws OverflowException for negative values or
                                // values above 65535, and the catch at the end swallows it without
                                // writing. 65535 becomes the word 0xFFFF, stored as short -1 with
                                // the same bits.
                                values[0] = (short)Convert.ToUInt16(convValue);
                            }
                            else if (data.Type == typeof(short))
                            {
                                // Range -32768..32767. For example -50 is stored as 0xFFCE.
                                values[0] = Convert.ToInt16(convValue);
                            }
                            else if (data.Type == typeof(uint))
                            {
                                // High word first. Example: 100000 = 0x000186A0 gives 0x0001, then
                                // 0x86A0 (34464, stored as short -31072).
                                uint tmp = Convert.ToUInt32(convValue);

                                ushort high = (ushort)((tmp & 0xFFFF0000) >> 16);
                                ushort low = (ushort) (tmp & (ushort)0xFFFF);

                                values[0] = (short)high;
                                values[1] = (short)low;
                            }
                            else if (data.Type == typeof(int))
                            {
                                // Mixing int with the uint mask widens to long, so the high word
                                // keeps its sign bits. Example: -1000 gives 0xFFFF, then 0xFC18.
                                int tmp = Convert.ToInt32(convValue);

                                ushort high = (ushort)((tmp & 0xFFFF0000) >> 16);
                                ushort low = (ushort)(tmp & 0xFFFF);

                                values[0] = (short)high;
                                values[1] = (short)low;
                            }
                            else if(data.Type == typeof(ulong))
                            {
                                // Four words, most significant first. Example: 0x0000000100000002
                                // gives 0x0000, 0x0001, 0x0000, 0x0002, matching the order in
                                // which UpdateBlock rebuilds 64-bit values.
                                UInt64 tmp =Convert.ToUInt64(convValue);

                                ushort w0 = (ushort) ((tmp & 0xFFFF000000000000) >> 48);
                                ushort w1 =(ushort)( (tmp & (UInt64)0x0000FFFF00000000) >> 32);
                                ushort w2 = (ushort)((tmp & (UInt64)0x00000000FFFF0000) >> 16);
                                ushort w3 = (ushort)((tmp & (UInt64)0x000000000000ffff));

                                values[0] = (short)w0;
                                values[1] = (short)w1;
                                values[2] = (short)w2;
                                values[3] = (short)w3;
                            }
                        }
                        else if(SydefenValueChecker.IsBoolean(value))
                        {
                            // Booleans are encoded only for one-register ushort entries, as 1 for
                            // true and 0 for false. Other types leave the buffer at zero.
                            bool tmp = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                            if(data.Type == typeof(ushort))
                            {
                                values[0] = tmp ? (short) 1 : (short) 0;
                            }
                        }
                        else if(SydefenValueChecker.IsString(value))
                        {
                            // Packs two characters per register, first character in the high byte.
                            // Example: "ABC" in a 16-word entry gives 0x4142, 0x4300 and then
                            // zeros. Characters past 2 × WordCount are dropped, and each character
                            // is cut to its low byte.
                            string tmp = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));

                            if(data.Type == typeof(string))
                            {
                                bool low = true;
                                int idx = 0;

                                foreach (char item in tmp)
                                {
                                    if (idx < values.Length)
                                    {
                                        byte b = (byte)item;
                                        if (low)
                                        {
                                            values[idx] = (short)(b << 8);
                                            low = false;
                                        }
                                        else
                                        {
                                            values[idx] |= b;
                                            low = true;
                                            ++idx;
                                        }
                                    }
                                }
                            }
                        }

                        // The channel's DeviceID addresses the device, and the whole value goes
                        // out in one request starting at the entry's register. If _Modbus is null
                        // the call throws, and the catch at the end logs it.
                        Result result = _Modbus.WriteMultipleRegisters(channel.DeviceID, data.RegisterNumber, data.WordCount, values);
                        if(result == Result.Success)
                        {
                            // Success is reported only in verbose mode and is not traced.
                            PrintMessageToDebugSp(
                                $"Sucessfully send value {value} to register {data.RegisterNumber} of device {channel.Name}",
                                false, true);
                        }
                        else
                        {
                            // Failures always reach DebugOutput and are also logged to the trace.
                            PrintMessageToDebugSp($"Error sending value {value} to register {data.RegisterNumber} of device {channel.Name}: {result}", true, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Conversion and communication exceptions end here. They are logged at debug-error
                // level, and nothing is reported on DebugOutput.
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Not gated by the driver switch. Any numeric input updates both the persisted delay and
        /// the thread's field, and the thread picks it up on its next 100 ms check.
        /// </summary>
        private void SPHandler_ReadDelay(object value, DateTime timestamp,
            Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    _Property_UpdateDelay = Convert.ToInt32(SydefenValueConverter.ConvertToInt32(value));
                    _UpdateDelay = _Property_UpdateDelay;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Acts only on transitions. Turning on while off starts initialization, turning off while
        /// on starts cleanup, and a repeat of the current state only stores it.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool bTurnOn = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    if ((bTurnOn) && (!_DriverOn))
                    {
#pragma warning disable 4014
                        Task.Factory.StartNew(InitTeslaEnergy);
#pragma warning restore 4014
                    }
                    else if ((!bTurnOn) && (_DriverOn))
                    {
#pragma warning disable 4014
                        Task.Factory.StartNew(CleanUp);
#pragma warning restore 4014
                    }

                    // Stored after the task is scheduled. The initialization task does not read
                    // this flag, so the order does not affect it.
                    _DriverOn = bTurnOn;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("TeslaEnergy SPHandler_DriverOnOff() Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Closes any previous client first, so that its event subscription is removed and
        /// Connected is published as false. It then creates a new client from the current
        /// Connection and UseLegacy settings and tries to open it.
        /// </summary>
        void ModbusOpen()
        {
            ModbusClose();

            try
            {
                string error;
                int timeout;
                _Modbus = new ModbusMasterWrapper(_Property_Connection, 1000, out timeout, _Property_UseLegacy, "");
                // Subscribed before Open is called, so connection events raised during the open
                // attempt already reach the handler.
                _Modbus.OnConnection += _Modbus_OnConnection;
                // Open's result becomes the connection state that CheckAndReenableConnection
                // returns, and the error text is only shown on DebugOutput.
                _Connected = _Modbus.Open(out error, true);
                if (_Connected)
                {
                    PrintMessageToDebugSp("Init succeed." ,false, false);
                }
                else
                {
                    PrintMessageToDebugSp("Init failed -> " + error ,false, false);
                }
                _SPOutConnected.SendValue(_Connected);
            }
            catch (Exception ex)
            {
                // When the exception comes before Open returns, _Connected stays false as set by
                // ModbusClose, so the next pass of the update thread tries again.
                PrintMessageToDebugSp("Init failed -> " + ex.Message  ,false, false);
            }
        }

        /// <summary>
        /// A null Connected value carries no state and is ignored. Connected is published only when
        /// the reported state differs from the stored one, which avoids repeated identical outputs.
        /// </summary>
        void _Modbus_OnConnection(ConnectionEventArgs Args)
        {
            if (Args.Connected != null)
            {
                if (_Connected != Args.Connected)
                {
                    _SPOutConnected.SendValue(Args.Connected);
                }
                _Connected = Args.Connected.Value;
            }
        }

        /// <summary>
        /// Unsubscribes before closing, so events raised by Close no longer reach the handler.
        /// Close errors are ignored, and a 500 ms pause follows. The client object is kept rather
        /// than set to null, which lets the serial reconnect branch still query port names.
        /// </summary>
        void ModbusClose()
        {
            if (_Modbus != null)
            {
                try
                {
                    _Modbus.OnConnection -= _Modbus_OnConnection;

                    _Modbus.Close(true);
                    Thread.Sleep(500);
                }
                catch (Exception)
                {

                }
                _SPOutConnected?.SendValue(false);
            }
            // Cleared even when there was no client, so callers can rely on a disconnected state
            // after this call.
            _Connected = false;
        }

        /// <summary>
        /// Initializes the channel map, opens the Modbus connection and starts the update thread.
        /// </summary>
        void InitTeslaEnergy()
        {
            // Runs on a pool task. It rebuilds the write map, clears the cached values of each
            // channel, opens the connection and starts the polling thread when none exists. An
            // exception in any step skips the rest and is logged.
            SimpleTrace.Info("Component Init started: " + Name);
            int startTime = Environment.TickCount;

            try
            {
                FillChannelMap();
                foreach (TeslaEnergyChannel item in _Property_Channels.Values)
                {
                    // The per-channel value cache is emptied before the first read of a new
                    // session.
                    item.LastValues.Clear();
                }

                // Failure to connect does not stop the thread from being started; the thread keeps
                // retrying through CheckAndReenableConnection.
                ModbusOpen();

                if (_UpdateThread == null)
                {
                    _StopRequested = false;
                    _UpdateThread = new Thread(UpdateThreadFunction);
                    // Lowest priority keeps polling from competing with other threads of the
                    // process.
                    _UpdateThread.Priority = ThreadPriority.Lowest;
                    _UpdateThread.Start();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);
            }

            SimpleTrace.Info($"Component Init done: {Name} -> {Environment.TickCount - startTime}ms");
        }


        //#method   UpdateDeviceValues, called by the update thread
        //Update all tesla energy device of the channels
        void UpdateDeviceValues()
        {
            // One pass over all channels and blocks under the output-list lock. With the 17 blocks
            // built from the table, two channels mean 34 holding-register reads per cycle.
            if (_Property_Channels != null)
            {
                lock (lockOutputList)
                {
                    foreach(TeslaEnergyChannel device in _Property_Channels.Values)
                    {
                        foreach(List<DatapointData> block in _blocks)
                        {
                            UpdateBlock(device, block);
                        }
                    }
                }
            } 
        }

        /// <summary>
        /// Reads one block from one channel and publishes each entry of it. The read length is the
        /// last entry's Offset plus its WordCount, starting at the first entry's register. Example:
        /// the block at 300 ends with 315 (Offset 15, 4 words), so 19 registers are read from 300.
        /// The block at 100 reads 47 registers.
        /// </summary>
        void UpdateBlock(TeslaEnergyChannel channel, List<DatapointData> block)
        {
            int idx = block[block.Count - 1].Offset;
            int size = block[block.Count - 1].WordCount;

            ushort rem = (ushort)(idx + size);

            ushort start = block[0].RegisterNumber;

            short[] values = new short[rem];

            SharedProperty dynSp;

            object returnValue = 0;
            try
            {
                // An exception closes the connection and abandons the block. _Connected becomes
                // false, so the next pass of the update thread reopens the connection (Ethernet)
                // or checks the port (serial).
                returnValue = _Modbus.ReadHoldingRegisters(channel.DeviceID, start, rem, values);
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp($"Modbus Exception reading {rem} values starting at address {start}: " + ex.Message ,false, false);
                ModbusClose();
                return;
            }

            // A non-zero result is sent as text to DebugOutput and the block is skipped, with the
            // connection left open.
            if ((int)returnValue != 0 )
            {
                _SPOutDebug.SendValue(returnValue.ToString());
                return;
            }

            foreach(DatapointData datapointData in block)
            {
                // Exceptions while decoding or publishing a single entry are swallowed, so the
                // remaining entries of the block are still processed.
                try
                {
                    int index = datapointData.Offset;
                    // One-register values. The raw word is taken as ushort; for short entries the
                    // same bits are published signed, so 0xFFCE goes out as 65486 or as -50.
                    if (datapointData.Type == typeof(ushort) || datapointData.Type == typeof(short))
                    {
                        // Guards against an Offset outside the buffer; this reports an error
                        // instead of throwing.
                        if (index < values.Length)
                        {
                            ushort val = (ushort)values[index];
                            if (channel.ValueChanged(datapointData.SpNameSuffix, val))
                            {
                                dynSp = SharedProperties.GetSharedPropertyByInternalName(channel.Name + datapointData.SpNameSuffix);
                                if (dynSp != null)
                                {
                                    if (datapointData.Type == typeof(ushort))
                                    {
                                        dynSp.SendValue(val);
                                    }
                                    else if (datapointData.Type == typeof(short))
                                    {
                                        dynSp.SendValue((short)val);
                                    }
                                }
                            }
                        }
                        else
                        {
                            PrintMessageToDebugSp($"Error extracting value for register {datapointData.RegisterNumber} from block (remaining data within block to small)", true, false);
                        }
                    }
                    else if (datapointData.Type == typeof(uint) || datapointData.Type == typeof(int))
                    {
                        // Two registers, high word first. Example: 0x0001, 0x86A0 gives 100000.
                        // For int entries the cast keeps the bits, so 0xFFFF, 0xFC18 gives -1000.
                        if (index + 1 < values.Length)
                        {
                            uint val = ((uint)((ushort)values[index])) << 16;
                            val |= (ushort)values[index + 1];

                            if (channel.ValueChanged(datapointData.SpNameSuffix, val))
                            {
                                dynSp = SharedProperties.GetSharedPropertyByInternalName(channel.Name + datapointData.SpNameSuffix);
                                if (dynSp != null)
                                {
                                    if (datapointData.Type == typeof(uint))
                                    {
                                        dynSp.SendValue(val);
                                    }
                                    else if (datapointData.Type == typeof(int))
                                    {
                                        dynSp.SendValue((int)val);
                                    }
                                }
                            }
                        }
                        else
                        {
                            PrintMessageToDebugSp($"Error extracting value for register {datapointData.RegisterNumber} from block (remaining data within block to small)", true, false);
                        }
                    }
                    else if (datapointData.Type == typeof(UInt64))
                    {
                        // Four registers, most significant word first, published as an unsigned
                        // 64-bit value.
                        if (index + 3 < values.Length)
                        {
                            UInt64 val = ((UInt64)((ushort)values[index])) << 48;
                            val |= ((UInt64)((ushort)values[index + 1])) << 32;
                            val |= ((UInt64)((ushort)values[index + 2])) << 16;
                            val |= (ushort)values[index + 3];

                            if (channel.ValueChanged(datapointData.SpNameSuffix, val))
                            {
                                dynSp = SharedProperties.GetSharedPropertyByInternalName(channel.Name + datapointData.SpNameSuffix);
                                if (dynSp != null)
                                {
                                    dynSp.SendValue(val);
                                }
                            }
                        }
                        else
                        {
                            PrintMessageToDebugSp($"Error extracting value for register {datapointData.RegisterNumber} from block (remaining data within block to small)", true, false);
                        }
                    }
                    else if (datapointData.Type == typeof(string))
                    {
                        // Strings require index + WordCount to be strictly less than the buffer
                        // length. Example: the serial entry at Offset 18 with 16 words gives 34 <
                        // 47 in the block at 100.
                        if (index + datapointData.WordCount < values.Length)
                        {
                            string val = GetString(values, index, datapointData.WordCount);

                            if (channel.ValueChanged(datapointData.SpNameSuffix, val))
                            {
                                dynSp = SharedProperties.GetSharedPropertyByInternalName(channel.Name + datapointData.SpNameSuffix);
                                if (dynSp != null)
                                {
                                    dynSp.SendValue(val);
                                }
                            }
                        }
                        else
                        {
                            PrintMessageToDebugSp($"Error extracting value for register {datapointData.RegisterNumber} from block (remaining data within block to small)", true, false);
                        }
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Builds text from registers, high byte first, and skips zero bytes wherever they occur.
        /// Example: 0x4142, 0x4300, 0x0000 gives "ABC". Each byte becomes the character with the
        /// same code, so 0xE9 maps to 'é'. Indexes past the end of the buffer are skipped.
        /// </summary>
        string GetString(short[] values, int index, byte wordCount)
        {
            string rc = "";

            for (int i = index; i < index + wordCount; i++)
            {
                if (values.Length > i)
                {
                    ushort w = (ushort)values[i];
                    byte low = (byte)((w & 0xff00) >> 8);
                    byte hi = (byte)(w & 0x00ff);
                    if (low > 0)
                    {
                        rc += ((char)low).ToString();
                    }
                    if (hi > 0)
                    {
                        rc += ((char)hi).ToString();
                    }
                }
            }

            return rc;
        }

        //#method   PrintMessageToDebugSp, prints a message to the debug output shared property and/ or the trace log
        //message is the message to print
        //traceLog if true, the method also forwards the message to the SimpleTrace logger
        //verboseOnly if true, the method only prints the message if verbose mode is active
        void PrintMessageToDebugSp(string message, bool traceLog, bool verboseOnly)
        {
            // A verbose-only message is dropped unless verbose mode is on. Other messages always
            // go to DebugOutput, when that shared property exists, and traced messages are always
            // logged at error level.
            if (!verboseOnly || Verbose)
            {
                string _message = message;
                _SPOutDebug?.SendValue(_message);
                if (traceLog)
                {
                    SimpleTrace.Error("TeslaEnergy: " + message);
                }
            }
        }

        //#method   SPHandler_DebugVerbose, this method receives commands from shared property "DebugVerbose" and toggles verbose mode
        private void SPHandler_DebugVerbose(object value, DateTime timestamp,
            Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            // Non-boolean inputs leave the verbose flag unchanged.
            if (SydefenValueChecker.IsBoolean(value))
            {
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }
 
        #region Update Thread

        /// <summary>
        /// This method is executed as a thread. Reads the device values.
        /// </summary>
        public void UpdateThreadFunction()
        {
            // Main loop of the polling thread. Each pass makes sure a connection exists, runs a
            // cycle when cyclic polling or a single request asks for one, and then waits the
            // configured delay. Exceptions in a pass are swallowed and the loop continues.
            while (!_StopRequested)
            {
                // Marks the pass as busy so that CleanUp can wait for it; the flag is cleared at
                // the end of every pass.
                _UpdateThreadWorking = true;

                try
                {
                    if (CheckAndReenableConnection())
                    {
                        // With neither flag set, no registers are read. The pass only checks the
                        // connection and sleeps 1 ms, so the loop keeps polling the flags.
                        if (_CyclicUpdate || _ManualChannelReadRequested)
                        {
                            UpdateDeviceValues();
                            // The one-shot request is consumed only after the cycle completes.
                            _ManualChannelReadRequested = false;

                            DateTime lastTime = DateTime.Now;
                            // Waits in 100 ms steps until the delay has passed. Example: with a 5
                            // s delay a cycle starts about every 5 s plus its read time. The wait
                            // ends early on a stop or a new single request, and a delay of 0 skips
                            // it.
                            while ((DateTime.Now < lastTime.AddSeconds(_UpdateDelay)) && (!_StopRequested && !_ManualChannelReadRequested))
                            {
                                Thread.Sleep(100);
                            }
                            Thread.Sleep(1);
                        }
                    }

                    // A 1 ms pause yields the CPU between passes.
                    Thread.Sleep(1);
                }
                catch
                {
                    // ignored
                }
                _UpdateThreadWorking = false;
            }
        }

        /// <summary>
        /// Check and re-enable Connection.
        /// </summary>
        /// <returns>
        /// If the Connection is enabled <value>true</value> will be returned.
        /// </returns>
        private bool CheckAndReenableConnection()
        {

            // Ethernet connections are reopened whenever they are down. Because ModbusOpen closes
            // the previous client first, each retry after the first includes the 500 ms close
            // pause.
            if (_Property_Connection.ConnectionType == ConnectionTypes.Ethernet)
            {
                if (!_Connected)
                {
                    ModbusOpen();
                }
            }
            else
            {
                // Serial connections are judged by whether the configured COM port is currently
                // listed. That check needs an existing client, so the first open happens in the
                // else branch below.
                if (_Modbus != null)
                {
                    bool bPortAvailable = false;
                    try
                    {
                        // If listing the ports throws, the port counts as unavailable.
                        bPortAvailable = _Modbus.GetPortNames().Contains(_Property_Connection.Serial_ComPort);
                    }
                    catch (Exception)
                    {

                    }

                    if (_Connected)
                    {
                        // A connected serial link whose port has vanished is closed, and the next
                        // passes wait for the port to come back.
                        if (!bPortAvailable)
                        {
                            // Connection lost
                            ModbusClose();
                        }
                    }
                    else
                    {
                        // The port is back, so the connection is reopened. Otherwise the thread
                        // sleeps 1 s to slow down the checks while the port is missing.
                        if (bPortAvailable)
                        {
                            // Reconnect
                            ModbusOpen();
                        }
                        else
                        {
                            Thread.Sleep(1000);
                        }
                    }
                }
                else
                {
                    // No client exists yet, so one is created and opened regardless of whether the
                    // port is present.
                    ModbusOpen();
                }
            }
            // The caller runs a read cycle only when this is true.
            return _Connected;
        }
        #endregion

        /// <summary>
        /// Indicates if component design time representation
        /// can be shown in DataPointListWindow
        /// </summary>
        /// <returns></returns>
        public override bool ShowInDataPointListWindow()
        {
            // Always shows this component in the data point list window.
            return true;

        }

        /// <summary>
        /// Gets a list object who contains all <c>DataPoints</c> a connection framework component has.
        /// </summary>
        /// <returns>A list object who contains all <c>DataPoints</c> of a connection framework component.</returns>
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            // The data point list is produced by a separate creator, which gets this component and
            // the lazily built shared property info list.
            return TeslaEnergyConnectionComponentInfoCreator.Create(this, lst);
        }

        /// <summary>
        /// Shows if component is used as a connection in the designer / component library
        /// </summary>
        /// <returns></returns>
        public override bool IsConnection()
        {
            // Always reports this component as a connection in the designer and component library.
            return true;
        }

    }
}

/*
 * Polls Modbus devices over a configured TCP or serial connection and publishes each 32-bit
 * register value as a shared property for each configured channel. InitStaticProperties registers
 * the stored settings and the fixed control and status properties, then groups the register table
 * into read blocks; InitDynamicProperties creates one set of value properties per channel.
 * SendValuesAfterAllComponentsAreTurnedOn or the driver switch runs InitM2M, which opens the
 * connection and starts a low-priority thread; that thread reconnects when needed, reads every
 * block for every channel and sends the values that changed. Handlers and setters reach the thread
 * only through volatile fields, and lockOutputList keeps a read pass and a channel-list change
 * from overlapping. CleanUp stops the thread and closes the connection, and TurnOff, SimulationOff
 * and Dispose start it on a task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.M2M;
using Sydefen.Definitions.Modbus;
using Sydefen.Definitions.StateChange;
using Sydefen.Component.Definitions.Settings;
using Sydefen.ComponentUtils.Modbus;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Factory.Definitions;
using Sydefen.Utils.Settings;
using Sydefen.Utils.UnitSystemNet;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.M2M
{

    /// <summary>
    /// Each channel is one device, addressed by channel.DeviceID. All channels share one connection
    /// and the same register blocks, so a full pass reads every block once per channel.
    /// </summary>
    public class M2MComponent : SydefenComponent
    {
        private bool _DEBUGMODE = false;

        /// <summary>
        /// Created by ModbusOpen and replaced on every reopen. ModbusClose only closes it, so after
        /// a close it stays non-null until CleanUp disposes it and sets it to null; the serial
        /// branch of CheckAndReenableConnection opens a new one only when it is null.
        /// </summary>
        private ModbusMasterWrapper _Modbus;
        /// <summary>
        /// Written by ModbusOpen, ModbusClose and the connection event handler, and read by the
        /// update thread through CheckAndReenableConnection; while false the thread skips reading
        /// and tries to reconnect.
        /// </summary>
        private bool _Connected = false;
        /// <summary>
        /// Non-null while a worker thread exists. InitM2M starts a new thread only when this is
        /// null, so CleanUp must clear it before a later InitM2M can start polling again.
        /// </summary>
        private Thread _UpdateThread;
        /// <summary>
        /// Milliseconds slept after each value sent during the first read pass only, spacing out
        /// the initial burst of values. It is 20 unless editor or server config supplies a value in
        /// InitStaticProperties.
        /// </summary>
        private int _spUpdateDelayOnInit = 20;

        // Communication-Thread
        private volatile bool _StopRequested;
        /// <summary>
        /// Set from Autostart at startup and by the cyclic-request handler; while true the thread
        /// runs pass after pass with _UpdateDelay seconds between them.
        /// </summary>
        private volatile bool _CyclicUpdate;
        /// <summary>
        /// Runtime gate for the driver: the single and cyclic request handlers ignore input while
        /// false, and startup only runs InitM2M when true. AfterLoad and TurnOn load it from the
        /// stored DriverOnOff property.
        /// </summary>
        private Boolean _DriverOn = true;
        /// <summary>
        /// One-shot request set by the single-request handler. The thread clears it after a pass,
        /// and setting it during the wait between passes ends that wait early.
        /// </summary>
        private volatile bool _ManualChannelReadRequested = false;
        /// <summary>
        /// Pause between passes in seconds. The thread reads this copy rather than the property, so
        /// every place that changes the property also refreshes this field.
        /// </summary>
        private volatile int _UpdateDelay;
        /// <summary>
        /// True from the start to the end of UpdateThreadFunction; CleanUp polls it to wait for the
        /// thread to leave its loop.
        /// </summary>
        private volatile bool _UpdateThreadWorking = false;

        // Definitions for shared properties
        private SharedProperty _SPInSingleRequest;
        /// <summary>
        /// Cyclic-request handle: incoming values go to SPHandler_PerformCyclicRequest and the
        /// current state is sent out at startup.
        /// </summary>
        private SharedProperty _SPInOutCyclicRequest;
        /// <summary>
        /// Read-delay handle: incoming numbers go to SPHandler_ReadDelay, and the stored interval
        /// is sent out at startup.
        /// </summary>
        private SharedProperty _SPInOutDelay;
        private SharedProperty _SPOutConnected;
        /// <summary>
        /// Receives diagnostic text: the message from each Open call, read exceptions and non-zero
        /// read result codes.
        /// </summary>
        private SharedProperty _SPOutDebug;
        /// <summary>
        /// Driver switch handle: incoming values go to SPHandler_DriverOnOff, and startup sends the
        /// current _DriverOn.
        /// </summary>
        private SharedProperty _SPInOutDriverOnOff;

        // Member properties
        public bool _Property_DriverOnOff
        {
            // These wrappers read and write the component's property store by key and cast the
            // stored object to the declared type; each key has to name a property registered in
            // InitStaticProperties.
            get => (bool)GetValue("DriverOnOff");
            set => SetValue("DriverOnOff", value);
        }

        public int _Property_UpdateDelay
        {
            // Seconds between cyclic passes; registered with a default of 1.
            get => (int)GetValue("UpdateInterval");
            set => SetValue("UpdateInterval", value);
        }

        public Connection _Property_Connection
        {
            // Read on every ModbusOpen and every CheckAndReenableConnection call, so a new
            // connection setting takes effect at the next open.
            get => (Connection)GetValue("Connection");
            set => SetValue("Connection", value);
        }

        public Boolean _Property_UseLegacy
        {
            // Passed unchanged to the ModbusMasterWrapper constructor in ModbusOpen.
            get => (Boolean)GetValue("UseLegacy");
            set => SetValue("UseLegacy", value);
        }

        public Boolean _Property_Autostart
        {
            // Only read in SendValuesAfterAllComponentsAreTurnedOn, where it seeds _CyclicUpdate.
            get => (Boolean)GetValue("Autostart");
            set => SetValue("Autostart", value);
        }

        public M2MChannelList _Property_Channels
        {
            // Configured channels; startup, property creation, display names and every read pass
            // walk its Values.
            get => (M2MChannelList)GetValue("Channels");
            set => SetValue("Channels", value);
        }

        /// <summary>
        /// Reads the optional start-up delay from config, registers the stored properties with
        /// defaults and the fixed shared properties with their handlers, then groups the register
        /// table into read blocks. UpdateBlock depends on the blocks and offsets built here, so
        /// this has to run before the update thread starts.
        /// </summary>
        public override void InitStaticProperties()
        {

            base.InitStaticProperties();

            // When neither branch applies the value stays null and the default of 20 ms remains.
            object valueDelay = null;
            // Allow selected Drivers to start their init process later to balance network overall load
            if (AppFunctions.IsEditor())
            {
                valueDelay = EditorConfigSettingsManager.Singleton.GetInitDelayForMassDpDrivers();
            }
            else if (AppFunctions.IsServer())
            {
                valueDelay = ServerConfigSettingsManager.Singleton.GetInitDelayForMassDpDrivers();
            }
            if (valueDelay != null)
            {
                // Convert.ToInt32 turns whatever object the config manager returns into
                // milliseconds; a value it cannot convert throws out of this method.
                _spUpdateDelayOnInit = System.Convert.ToInt32(valueDelay);
            }

            // Defaults: an empty channel list flagged OWNEROBJECT, legacy off, a new Connection, a
            // 1 s interval, autostart on and the driver switch off.
            AddProperty(PropertyID.CHANNELS, typeof(M2MChannelList), (ushort)PropertyAttribute.OWNEROBJECT, new M2MChannelList());
            AddProperty(PropertyID.USE_LEGACY, typeof(bool), (ushort)0, false);
            AddProperty(PropertyID.CONNECTION, typeof(Connection), (ushort)0, new Connection());
            // The interval is registered as Int32, which is the type the _Property_UpdateDelay
            // getter casts to.
            AddProperty(PropertyID.UPDATE_INTERVAL, typeof(Int32), (ushort)0, (int)1);
            AddProperty(PropertyID.AUTOSTART, typeof(bool), (ushort)0, true);
            // The stored switch starts off, while the _DriverOn field starts true; AfterLoad and
            // TurnOn replace the field with the stored value.
            AddProperty(PropertyID.DriverOnOff, typeof(bool), (ushort)0, false);

            // The single-request property only accepts input (bool or DataPointBooleanValue) and
            // declares no output type, unlike the cyclic and delay properties, which are also sent
            // out.
            _SPInSingleRequest = SharedProperties.AddSharedProperty(GetID, SPInternalNames.SINGLE_REQUEST, new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_PerformSingleRequest, null);
            // Accepts bool or DataPointBooleanValue and is also sent out as bool, so the current
            // cyclic state can be shown back.
            _SPInOutCyclicRequest = SharedProperties.AddSharedProperty(GetID, SPInternalNames.CYCLIC_REQUEST, typeof(bool), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_PerformCyclicRequest, null);
            // Published as ushort, but SPHandler_ReadDelay accepts any numeric value and converts
            // it itself.
            _SPInOutDelay = SharedProperties.AddSharedProperty(GetID, SPInternalNames.READ_DELAY, typeof(ushort), new Type[] { typeof(ushort), typeof(DataPointValue) }, SPHandler_ReadDelay, null);
            // Debug text and connected flag are output only: no accepted input types and no
            // handler.
            _SPOutDebug = SharedProperties.AddSharedProperty(GetID, SPInternalNames.DO_DEBUG_OUTPUT, typeof(string), null, null);
            _SPOutConnected = SharedProperties.AddSharedProperty(GetID, SPInternalNames.CONNECTED, typeof(bool), null, null);
            // Unlike the cyclic property, this one is sent out as DataPointBooleanValue, which is
            // what startup sends.
            _SPInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, SPInternalNames.DriverOnOff, typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null);

            // Blocks are built from the fixed table, so they are the same for every channel and do
            // not depend on the loaded settings.
            PrepareBlocks();
        }

        /// <summary>
        /// Limit on the register span a block may cover: a register joins the current block only if
        /// it is below the block's first register plus this value.
        /// </summary>
        private int _maxBlockSize = 48;

        /// <summary>
        /// Data-point groups, one ReadHoldingRegisters call each, in ascending register order;
        /// filled by PrepareBlocks.
        /// </summary>
        private List<List<DatapointData>> _blocks = new List<List<DatapointData>>();

        /// <summary>
        /// Sorts the data points by register and cuts them into blocks whose registers stay below
        /// the first register plus _maxBlockSize, storing each point's Offset from its block start.
        /// With the table below: 4096..4142 form block 1 (4144 reaches 4096 + 48), 4144..4166 block
        /// 2, 4192..4238 block 3, 4240..4286 block 4, 4288..4292 block 5 and 4512..4516 block 6, so
        /// six reads per channel.
        /// </summary>
        private void PrepareBlocks()
        {
            Dictionary<Int32, DatapointData> map = new Dictionary<Int32, DatapointData>();

            foreach (var dp in _datapoints)
            {
                // Only the first data point per register number is kept; a later duplicate gets no
                // Offset and is never read.
                if (!map.ContainsKey(dp.RegisterNumber))
                {
                    map.Add(dp.RegisterNumber, dp);
                }
            }

            List<Int32> lstRegisters = new List<Int32>(map.Keys);
            // Ascending order is what lets a single start register and span check decide each cut.
            lstRegisters.Sort();
            List<DatapointData> currentBlock = new List<DatapointData>();
            Int32 regStart = 0;

            foreach (Int32 i in lstRegisters)
            {
                DatapointData dp = map[i];
                // Crossing the limit closes the current block. Gaps inside the limit, such as
                // 4162..4164 in block 2, are still covered by the read and simply ignored.
                if (dp.RegisterNumber >= regStart + _maxBlockSize)
                {
                    // The check on Count keeps an empty block from being stored on the first
                    // register.
                    if (currentBlock.Count > 0)
                    {
                        _blocks.Add(currentBlock);
                        currentBlock = new List<DatapointData>();
                    }
                }

                // A new block starts at the register that opened it.
                if (currentBlock.Count == 0)
                {
                    regStart = dp.RegisterNumber;
                }

                // Offset is the index of the value's first register in the block's read buffer:
                // register 4100 in block 1 gets Offset 4.
                dp.Offset = dp.RegisterNumber - regStart;
                currentBlock.Add(dp);
            }

            // The last open block is stored after the loop, since no further register closes it.
            if (currentBlock.Count > 0)
            {
                _blocks.Add(currentBlock);
            }
        }

        /// <summary>
        /// Runs once all components are on: starts InitM2M on a task when the driver is on, then
        /// sends the driver state, the cyclic flag taken from Autostart, the interval and each
        /// channel's info text. None of these sends waits for InitM2M, so the connection may still
        /// be opening when they go out.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            if (_DriverOn)
            {
                // On a task, so the caller does not wait for the connection to open or the thread
                // to start.
                Task.Factory.StartNew(() =>
                {
                    InitM2M();
                });
            }
            _SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverOn));
            // Autostart decides whether the thread begins reading on its own; with it off, reading
            // waits for a cyclic or single request.
            _CyclicUpdate = _Property_Autostart;
            _SPInOutCyclicRequest.SendValue(_CyclicUpdate);
            _SPInOutDelay.SendValue(_Property_UpdateDelay);

            // Sends each channel's "name (ID:n)" text; each channel needs its info property
            // registered by InitDynamicProperties, since SendChannelInfo does not check for a
            // missing one.
            foreach (M2MChannel channel in _Property_Channels.Values)
            {
                SendChannelInfo(channel);
            }
        }

        /// <summary>
        /// Stops polling without blocking the caller: CleanUp, which can wait seconds for the
        /// thread, runs on a task while base.SimulationOff proceeds at once.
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
        /// Registers, for every channel, a text property for its info and one value property per
        /// register-table entry, each named from the channel name plus a suffix constant.
        /// UpdateBlock later looks them up by channel.Name + SpNameSuffix, so a value is only sent
        /// when both ways of building the name give the same string.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            foreach (M2MChannel channel in _Property_Channels.Values)
            {
                // The info property is typed string and is filled by SendChannelInfo.
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_INFO, typeof(string));

                // The first value property takes its type from the channel itself; every other one
                // takes a fixed M2MSPTypeSending constant.
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_1_3PHASE_SYSTEM_VOLTAGE, channel.GetTypeSending());

                // From here on each constant pair is numbered in the same order as the register
                // table, from register 4098 upward.
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_2_PHASE_VOLTAGE_L1_N, M2MSPTypeSending.CHANNEL_2_PHASE_VOLTAGE_L1_N);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_3_PHASE_VOLTAGE_L2_N, M2MSPTypeSending.CHANNEL_3_PHASE_VOLTAGE_L2_N);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_4_PHASE_VOLTAGE_L3_N, M2MSPTypeSending.CHANNEL_4_PHASE_VOLTAGE_L3_N);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_5_LINE_VOLTAGE_L1_L2, M2MSPTypeSending.CHANNEL_5_LINE_VOLTAGE_L1_L2);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_6_LINE_VOLTAGE_L2_L3, M2MSPTypeSending.CHANNEL_6_LINE_VOLTAGE_L2_L3);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_7_LINE_VOLTAGE_L3_L1, M2MSPTypeSending.CHANNEL_7_LINE_VOLTAGE_L3_L1);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_8_3PHASE_SYSTEM_CURRENT, M2MSPTypeSending.CHANNEL_8_3PHASE_SYSTEM_CURRENT);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_9_LINE_CURRENT_L1, M2MSPTypeSending.CHANNEL_9_LINE_CURRENT_L1);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_10_LINE_CURRENT_L2, M2MSPTypeSending.CHANNEL_10_LINE_CURRENT_L2);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_11_LINE_CURRENT_L3, M2MSPTypeSending.CHANNEL_11_LINE_CURRENT_L3);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_12_3PHASE_SYSTEM_POWER_FACTOR, M2MSPTypeSending.CHANNEL_12_3PHASE_SYSTEM_POWER_FACTOR);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_13_POWER_FACTOR_L1, M2MSPTypeSending.CHANNEL_13_POWER_FACTOR_L1);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_14_POWER_FACTOR_L2, M2MSPTypeSending.CHANNEL_14_POWER_FACTOR_L2);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_15_POWER_FACTOR_L3, M2MSPTypeSending.CHANNEL_15_POWER_FACTOR_L3);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_16_3PHASE_SYSTEM_COS_PHI, M2MSPTypeSending.CHANNEL_16_3PHASE_SYSTEM_COS_PHI);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_17_PHASE_COS_PHI1, M2MSPTypeSending.CHANNEL_17_PHASE_COS_PHI1);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_18_PHASE_COS_PHI2, M2MSPTypeSending.CHANNEL_18_PHASE_COS_PHI2);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_19_PHASE_COS_PHI3, M2MSPTypeSending.CHANNEL_19_PHASE_COS_PHI3);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_20_3PHASE_SYSTEM_APPARENT_POWER, M2MSPTypeSending.CHANNEL_20_3PHASE_SYSTEM_APPARENT_POWER);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_21_APPARENT_POWER_L1, M2MSPTypeSending.CHANNEL_21_APPARENT_POWER_L1);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_22_APPARENT_POWER_L2, M2MSPTypeSending.CHANNEL_22_APPARENT_POWER_L2);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_23_APPARENT_POWER_L3, M2MSPTypeSending.CHANNEL_23_APPARENT_POWER_L3);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_24_3PHASE_SYSTEM_ACTIVE_POWER, M2MSPTypeSending.CHANNEL_24_3PHASE_SYSTEM_ACTIVE_POWER);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_25_ACTIVE_POWER_L1, M2MSPTypeSending.CHANNEL_25_ACTIVE_POWER_L1);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_26_ACTIVE_POWER_L2, M2MSPTypeSending.CHANNEL_26_ACTIVE_POWER_L2);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_27_ACTIVE_POWER_L3, M2MSPTypeSending.CHANNEL_27_ACTIVE_POWER_L3);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_28_3PHASE_SYSTEM_REACTIVE_POWER, M2MSPTypeSending.CHANNEL_28_3PHASE_SYSTEM_REACTIVE_POWER);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_29_REACTIVE_POWER_L1, M2MSPTypeSending.CHANNEL_29_REACTIVE_POWER_L1);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_30_REACTIVE_POWER_L2, M2MSPTypeSending.CHANNEL_30_REACTIVE_POWER_L2);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_31_REACTIVE_POWER_L3, M2MSPTypeSending.CHANNEL_31_REACTIVE_POWER_L3);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_32_3PHASE_SYSTEM_ACTIVE_ENERGY, M2MSPTypeSending.CHANNEL_32_3PHASE_SYSTEM_ACTIVE_ENERGY);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_33_3PHASE_SYSTEM_REACTIVE_ENERGY, M2MSPTypeSending.CHANNEL_33_3PHASE_SYSTEM_REACTIVE_ENERGY);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_34_FREQUENCY, M2MSPTypeSending.CHANNEL_34_FREQUENCY);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_35_MAX_LINE_CURRENT_L1, M2MSPTypeSending.CHANNEL_35_MAX_LINE_CURRENT_L1);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_36_MAX_LINE_CURRENT_L2, M2MSPTypeSending.CHANNEL_36_MAX_LINE_CURRENT_L2);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_37_MAX_LINE_CURRENT_L3, M2MSPTypeSending.CHANNEL_37_MAX_LINE_CURRENT_L3);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_38_3PHASE_SYSTEM_MAX_ACTIVE_POWER, M2MSPTypeSending.CHANNEL_38_3PHASE_SYSTEM_MAX_ACTIVE_POWER);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_39_3PHASE_SYSTEM_MAX_APPARENT_POWER, M2MSPTypeSending.CHANNEL_39_3PHASE_SYSTEM_MAX_APPARENT_POWER);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_40_3PHASE_SYSTEM_ACTIVE_POWER_15_AVER, M2MSPTypeSending.CHANNEL_40_3PHASE_SYSTEM_ACTIVE_POWER_15_AVER);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_41_3PHASE_SYSTEM_APPRENT_POWER_15_AVER, M2MSPTypeSending.CHANNEL_41_3PHASE_SYSTEM_APPRENT_POWER_15_AVER);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_42_ACTIVE_ENERGY_L1, M2MSPTypeSending.CHANNEL_42_ACTIVE_ENERGY_L1);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_43_ACTIVE_ENERGY_L2, M2MSPTypeSending.CHANNEL_43_ACTIVE_ENERGY_L2);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_44_ACTIVE_ENERGY_L3, M2MSPTypeSending.CHANNEL_44_ACTIVE_ENERGY_L3);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_45_REACTIVE_ENERGY_L1, M2MSPTypeSending.CHANNEL_45_REACTIVE_ENERGY_L1);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_46_REACTIVE_ENERGY_L2, M2MSPTypeSending.CHANNEL_46_REACTIVE_ENERGY_L2);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_47_REACTIVE_ENERGY_L3, M2MSPTypeSending.CHANNEL_47_REACTIVE_ENERGY_L3);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_48_3PHASE_SYSTEM_MAX_ACTIVE_POWER_15_AVER, M2MSPTypeSending.CHANNEL_48_3PHASE_SYSTEM_MAX_ACTIVE_POWER_15_AVER);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_49_VOLTAGE_THDF_L1, M2MSPTypeSending.CHANNEL_49_VOLTAGE_THDF_L1);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_50_VOLTAGE_THDF_L2, M2MSPTypeSending.CHANNEL_50_VOLTAGE_THDF_L2);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_51_VOLTAGE_THDF_L3, M2MSPTypeSending.CHANNEL_51_VOLTAGE_THDF_L3);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_52_CURRENT_THDF_L1, M2MSPTypeSending.CHANNEL_52_CURRENT_THDF_L1);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_53_CURRENT_THDF_L2, M2MSPTypeSending.CHANNEL_53_CURRENT_THDF_L2);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_54_CURRENT_THDF_L3, M2MSPTypeSending.CHANNEL_54_CURRENT_THDF_L3);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_55_MAX_ACTIVE_POWER_15_AVER_L1, M2MSPTypeSending.CHANNEL_55_MAX_ACTIVE_POWER_15_AVER_L1);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_56_MAX_ACTIVE_POWER_15_AVER_L2, M2MSPTypeSending.CHANNEL_56_MAX_ACTIVE_POWER_15_AVER_L2);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_57_MAX_ACTIVE_POWER_15_AVER_L3, M2MSPTypeSending.CHANNEL_57_MAX_ACTIVE_POWER_15_AVER_L3);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_58_3PHASE_SYSTEM_MAX_APPARENT_POWER_15AVER, M2MSPTypeSending.CHANNEL_58_3PHASE_SYSTEM_MAX_APPARENT_POWER_15AVER);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_59_MAX_APPARENT_POWER_15AVER_L1, M2MSPTypeSending.CHANNEL_59_MAX_APPARENT_POWER_15AVER_L1);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_60_MAX_APPARENT_POWER_15AVER_L2, M2MSPTypeSending.CHANNEL_60_MAX_APPARENT_POWER_15AVER_L2);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_61_MAX_APPARENT_POWER_15AVER_L3, M2MSPTypeSending.CHANNEL_61_MAX_APPARENT_POWER_15AVER_L3);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_62_AVER_ACTIVE_POWER_FROM_PULSE_INPUT_CH1, M2MSPTypeSending.CHANNEL_62_AVER_ACTIVE_POWER_FROM_PULSE_INPUT_CH1);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_63_AVER_REACTIVE_POWER_FROM_PULSE_INPUT_CH2, M2MSPTypeSending.CHANNEL_63_AVER_REACTIVE_POWER_FROM_PULSE_INPUT_CH2);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_64_ACTIVE_ENERGY_FROM_PULSE_INPUT_CH1, M2MSPTypeSending.CHANNEL_64_ACTIVE_ENERGY_FROM_PULSE_INPUT_CH1);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_65_REACTIVE_ENERGY_FROM_PULSE_INPUT_CH2, M2MSPTypeSending.CHANNEL_65_REACTIVE_ENERGY_FROM_PULSE_INPUT_CH2);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_66_CURRENT_TH_FOR_TIMER2_ACTIVATION, M2MSPTypeSending.CHANNEL_66_CURRENT_TH_FOR_TIMER2_ACTIVATION);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_67_3PHASE_SYSTEM_APPARENT_ENERGY, M2MSPTypeSending.CHANNEL_67_3PHASE_SYSTEM_APPARENT_ENERGY);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_68_APPARENT_ENERGY_L1, M2MSPTypeSending.CHANNEL_68_APPARENT_ENERGY_L1);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_69_APPARENT_ENERGY_L2, M2MSPTypeSending.CHANNEL_69_APPARENT_ENERGY_L2);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_70_APPARENT_ENERGY_L3, M2MSPTypeSending.CHANNEL_70_APPARENT_ENERGY_L3);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_71_3PHASE_SYSTEM_GENERATED_ACTIVE_ENERGY, M2MSPTypeSending.CHANNEL_71_3PHASE_SYSTEM_GENERATED_ACTIVE_ENERGY);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_72_GENERATED_ACTIVE_ENERGY_L1, M2MSPTypeSending.CHANNEL_72_GENERATED_ACTIVE_ENERGY_L1);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_73_GENERATED_ACTIVE_ENERGY_L2, M2MSPTypeSending.CHANNEL_73_GENERATED_ACTIVE_ENERGY_L2);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_74_GENERATED_ACTIVE_ENERGY_L3, M2MSPTypeSending.CHANNEL_74_GENERATED_ACTIVE_ENERGY_L3);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_75_3PHASE_SYSTEM_GENERATED_REACTIVE_ENERGY, M2MSPTypeSending.CHANNEL_75_3PHASE_SYSTEM_GENERATED_REACTIVE_ENERGY);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_76_GENERATED_REACTIVE_ENERGY_L1, M2MSPTypeSending.CHANNEL_76_GENERATED_REACTIVE_ENERGY_L1);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_77_GENERATED_REACTIVE_ENERGY_L2, M2MSPTypeSending.CHANNEL_77_GENERATED_REACTIVE_ENERGY_L2);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_78_GENERATED_REACTIVE_ENERGY_L3, M2MSPTypeSending.CHANNEL_78_GENERATED_REACTIVE_ENERGY_L3);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_79_3PHASE_SYSTEM_GENERATED_APPARENT_ENERGY, M2MSPTypeSending.CHANNEL_79_3PHASE_SYSTEM_GENERATED_APPARENT_ENERGY);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_80_GENERATED_APPARENT_ENERGY_L1, M2MSPTypeSending.CHANNEL_80_GENERATED_APPARENT_ENERGY_L1);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_81_GENERATED_APPARENT_ENERGY_L2, M2MSPTypeSending.CHANNEL_81_GENERATED_APPARENT_ENERGY_L2);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_82_GENERATED_APPARENT_ENERGY_L3, M2MSPTypeSending.CHANNEL_82_GENERATED_APPARENT_ENERGY_L3);

                // These last three entries sit at registers 4512..4516 in the table and form their
                // own read block.
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_83_CURRENT_TRANSFORM_RATIO, M2MSPTypeSending.CHANNEL_83_CURRENT_TRANSFORM_RATIO);
                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_84_VOLTAGE_TRANSFORM_RATIO, M2MSPTypeSending.CHANNEL_84_VOLTAGE_TRANSFORM_RATIO);

                SharedProperties.AddSharedProperty(GetID, channel.GetName() + M2MNamesEntry.CHANNEL_85_PULSE_ENERGY_WEIGHT, M2MSPTypeSending.CHANNEL_85_PULSE_ENERGY_WEIGHT);
            }
        }

        /// <summary>
        /// Builds a display name by keeping everything before the last underscore and appending the
        /// localized text for ResKey. Example: "Meter1#_Frequency [mHz]" keeps "Meter1#" and
        /// appends the text for M2M.CHANNEL_34_FREQUENCY. None of the table suffixes holds a second
        /// underscore, so the cut lands at their "#_".
        /// </summary>
        private string TranslateDynSPName(string SPName, string ResKey)
        {
            string NewDisplayName = string.Empty;
            try
            {
                // With no underscore LastIndexOf returns -1, Substring throws, and the catch falls
                // back to the raw name.
                int lastIndex = SPName.LastIndexOf("_");
                NewDisplayName = SPName.Substring(0, lastIndex);
                NewDisplayName += PDRes.GetString(ResKey);
            }
            catch (Exception ex)
            {
                // Any lookup or substring failure is traced and the original name is shown
                // instead.
                SimpleTrace.Error(ex.ToString());
                // Fallback: show the original name
                NewDisplayName = SPName;
            }
            return NewDisplayName;
        }

        /// <summary>
        /// Fills in display names for the per-channel properties: a name carrying one of the
        /// register-table suffixes gets the channel part plus a translated label, and the result is
        /// copied to the shared property itself when one is registered under spName. Names that
        /// match no suffix keep whatever display name spinf already holds.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // Returns without change on an empty name or a missing info object.
            if (string.IsNullOrEmpty(spName) || (spinf == null))
            {
                return;
            }

            //normal shared properties
            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);

            //dynamic shared properties

            if (spName.Contains("#_ChannelInfo"))
            {
                // This test stands apart from the chain below, so it is checked for every name.
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_INFO");
            }
       
            // The first matching suffix wins. Each pattern starts with "#_", which keeps
            // "#_GeneratedActiveEnergy L1 [Wh*100]" from matching "#_ActiveEnergy L1 [Wh*100]".
            // The pattern text has to stay identical to the SpNameSuffix strings in the table.
            if (spName.Contains("#_3PhaseSystemVoltage [V]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_1_3PHASE_SYSTEM_VOLTAGE");
            }
            else if (spName.Contains("#_PhaseVoltage L1N [V]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_2_PHASE_VOLTAGE_L1_N");
            }
            else if (spName.Contains("#_PhaseVoltage L2N [V]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_3_PHASE_VOLTAGE_L2_N");
            }
            else if (spName.Contains("#_PhaseVoltage L3N [V]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_4_PHASE_VOLTAGE_L3_N");
            }
            else if (spName.Contains("#_LineVoltage L1L2 [V]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_5_LINE_VOLTAGE_L1_L2");
            }
            else if (spName.Contains("#_LineVoltage L2L3 [V]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_6_LINE_VOLTAGE_L2_L3");
            }
            else if (spName.Contains("#_LineVoltage L3L1 [V]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_7_LINE_VOLTAGE_L3_L1");
            }
            else if (spName.Contains("#_3PhaseSystemCurrent [mA]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_8_3PHASE_SYSTEM_CURRENT");
            }
            else if (spName.Contains("#_LineCurrent L1 [mA]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_9_LINE_CURRENT_L1");
            }
            else if (spName.Contains("#_LineCurrent L2 [mA]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_10_LINE_CURRENT_L2");
            }
            else if (spName.Contains("#_LineCurrent L3 [mA]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_11_LINE_CURRENT_L3");
            }
            else if (spName.Contains("#_3PhaseSystemPowerFactor [*1000]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_12_3PHASE_SYSTEM_POWER_FACTOR");
            }
            else if (spName.Contains("#_PowerFactor L1 [*1000]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_13_POWER_FACTOR_L1");
            }
            else if (spName.Contains("#_PowerFactor L2 [*1000]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_14_POWER_FACTOR_L2");
            }
            else if (spName.Contains("#_PowerFactor L3 [*1000]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_15_POWER_FACTOR_L3");
            }
            else if (spName.Contains("#_3PhaseSystemCosPhi [*1000]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_16_3PHASE_SYSTEM_COS_PHI");
            }
            else if (spName.Contains("#_PhaseCosPhi1 [*1000]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_17_PHASE_COS_PHI1");
            }
            else if (spName.Contains("#_PhaseCosPhi2 [*1000]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_18_PHASE_COS_PHI2");
            }
            else if (spName.Contains("#_PhaseCosPhi3 [*1000]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_19_PHASE_COS_PHI3");
            }
            else if (spName.Contains("#_3PhaseSystemApparentPower [VA]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_20_3PHASE_SYSTEM_APPARENT_POWER");
            }
            else if (spName.Contains("#_ApparentPower L1 [VA]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_21_APPARENT_POWER_L1");
            }
            else if (spName.Contains("#_ApparentPower L2 [VA]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_22_APPARENT_POWER_L2");
            }
            else if (spName.Contains("#_ApparentPower L3 [VA]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_23_APPARENT_POWER_L3");
            }
            else if (spName.Contains("#_3PhaseSystemActivePower [W]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_24_3PHASE_SYSTEM_ACTIVE_POWER");
            }
            else if (spName.Contains("#_ActivePower L1 [W]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_25_ACTIVE_POWER_L1");
            }
            else if (spName.Contains("#_ActivePower L2 [W]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_26_ACTIVE_POWER_L2");
            }
            else if (spName.Contains("#_ActivePower L3 [W]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_27_ACTIVE_POWER_L3");
            }
            else if (spName.Contains("#_3PhaseSystemReactivePower [VAr]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_28_3PHASE_SYSTEM_REACTIVE_POWER");
            }
            else if (spName.Contains("#_ReactivePower L1 [VAr]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_29_REACTIVE_POWER_L1");
            }
            else if (spName.Contains("#_ReactivePower L2 [VAr]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_30_REACTIVE_POWER_L2");
            }
            else if (spName.Contains("#_ReactivePower L3 [VAr]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_31_REACTIVE_POWER_L3");
            }
            else if (spName.Contains("#_3PhaseSystemActiveEnergy [Wh*100]"))
            {
                // The *100 and *1000 scales appear only in the names; values are sent as read,
                // with no scaling in this class.
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_32_3PHASE_SYSTEM_ACTIVE_ENERGY");
            }
            else if (spName.Contains("#_3PhaseSystemReactiveEnergy [VArh*100]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_33_3PHASE_SYSTEM_REACTIVE_ENERGY");
            }
            else if (spName.Contains("#_Frequency [mHz]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_34_FREQUENCY");
            }
            else if (spName.Contains("#_MaxLineCurrent L1 [mA]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_35_MAX_LINE_CURRENT_L1");
            }
            else if (spName.Contains("#_MaxLineCurrent L2 [mA]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_36_MAX_LINE_CURRENT_L2");
            }
            else if (spName.Contains("#_MaxLineCurrent L3 [mA]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_37_MAX_LINE_CURRENT_L3");
            }
            else if (spName.Contains("#_3PhaseSystemMaxActivePower [W]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_38_3PHASE_SYSTEM_MAX_ACTIVE_POWER");
            }
            else if (spName.Contains("#_3PhaseSystemMaxApparentPower [VA]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_39_3PHASE_SYSTEM_MAX_APPARENT_POWER");
            }
            else if (spName.Contains("#_3PhaseSystemActivePower15AVER [W]"))
            {
                // "15AVER" names differ from the plain ones by that token, so
                // "#_3PhaseSystemActivePower [W]" and "#_3PhaseSystemActivePower15AVER [W]" cannot
                // match each other.
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_40_3PHASE_SYSTEM_ACTIVE_POWER_15_AVER");
            }
            else if (spName.Contains("#_3PhaseSystemApparentPower15AVER [VA]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_41_3PHASE_SYSTEM_APPRENT_POWER_15_AVER");
            }
            else if (spName.Contains("#_ActiveEnergy L1 [Wh*100]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_42_ACTIVE_ENERGY_L1");
            }
            else if (spName.Contains("#_ActiveEnergy L2 [Wh*100]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_43_ACTIVE_ENERGY_L2");
            }
            else if (spName.Contains("#_ActiveEnergy L3 [Wh*100]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_44_ACTIVE_ENERGY_L3");
            }
            else if (spName.Contains("#_ReactiveEnergy L1 [VArh*100]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_45_REACTIVE_ENERGY_L1");
            }
            else if (spName.Contains("#_ReactiveEnergy L2 [VArh*100]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_46_REACTIVE_ENERGY_L2");
            }
            else if (spName.Contains("#_ReactiveEnergy L3 [VArh*100]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_47_REACTIVE_ENERGY_L3");
            }
            else if (spName.Contains("#_3PhaseSystemMaxActivePower15AVER [W]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_48_3PHASE_SYSTEM_MAX_ACTIVE_POWER_15_AVER");
            }
            else if (spName.Contains("#_VoltageThdF L1 [*100]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_49_VOLTAGE_THDF_L1");
            }
            else if (spName.Contains("#_VoltageThdF L2 [*100]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_50_VOLTAGE_THDF_L2");
            }
            else if (spName.Contains("#_VoltageThdF L3 [*100]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_51_VOLTAGE_THDF_L3");
            }
            else if (spName.Contains("#_CurrentThdF L1 [*100]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_52_CURRENT_THDF_L1");
            }
            else if (spName.Contains("#_CurrentThdF L2 [*100]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_53_CURRENT_THDF_L2");
            }
            else if (spName.Contains("#_CurrentThdF L3 [*100]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_54_CURRENT_THDF_L3");
            }
            else if (spName.Contains("#_MaxActivePower15AVER L1 [W]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_55_MAX_ACTIVE_POWER_15_AVER_L1");
            }
            else if (spName.Contains("#_MaxActivePower15AVER L2 [W]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_56_MAX_ACTIVE_POWER_15_AVER_L2");
            }
            else if (spName.Contains("#_MaxActivePower15AVER L3 [W]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_57_MAX_ACTIVE_POWER_15_AVER_L3");
            }
            else if (spName.Contains("#_3PhaseSystemMaxApparentPower15AVER [VA]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_58_3PHASE_SYSTEM_MAX_APPARENT_POWER_15AVER");
            }
            else if (spName.Contains("#_MaxApparentPower15AVER L1 [VA]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_59_MAX_APPARENT_POWER_15AVER_L1");
            }
            else if (spName.Contains("#_MaxApparentPower15AVER L2 [VA]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_60_MAX_APPARENT_POWER_15AVER_L2");
            }
            else if (spName.Contains("#_MaxApparentPower15AVER L3 [VA]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_61_MAX_APPARENT_POWER_15AVER_L3");
            }
            else if (spName.Contains("#_AVERActivePowerFromPulseInputCh1 [W]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_62_AVER_ACTIVE_POWER_FROM_PULSE_INPUT_CH1");
            }
            else if (spName.Contains("#_AVERReactivePowerFromPulseInputCh2 [Var]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_63_AVER_REACTIVE_POWER_FROM_PULSE_INPUT_CH2");
            }
            else if (spName.Contains("#_ActiveEnergyFromPulseInputCh1 [Wh*100]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_64_ACTIVE_ENERGY_FROM_PULSE_INPUT_CH1");
            }
            else if (spName.Contains("#_ReactiveEnergyFromPulseInputCh2 [Varh*100]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_65_REACTIVE_ENERGY_FROM_PULSE_INPUT_CH2");
            }
            else if (spName.Contains("#_CurrentThForTimer2Activation [mA]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_66_CURRENT_TH_FOR_TIMER2_ACTIVATION");
            }
            else if (spName.Contains("#_3PhaseSystemApparentEnergy [VAh*100]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_67_3PHASE_SYSTEM_APPARENT_ENERGY");
            }
            else if (spName.Contains("#_ApparentEnergy L1 [VAh*100]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_68_APPARENT_ENERGY_L1");
            }
            else if (spName.Contains("#_ApparentEnergy L2 [VAh*100]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_69_APPARENT_ENERGY_L2");
            }
            else if (spName.Contains("#_ApparentEnergy L3 [VAh*100]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_70_APPARENT_ENERGY_L3");
            }
            else if (spName.Contains("#_3PhaseSystemGeneratedActiveEnergy [Wh*100]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_71_3PHASE_SYSTEM_GENERATED_ACTIVE_ENERGY");
            }
            else if (spName.Contains("#_GeneratedActiveEnergy L1 [Wh*100]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_72_GENERATED_ACTIVE_ENERGY_L1");
            }
            else if (spName.Contains("#_GeneratedActiveEnergy L2 [Wh*100]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_73_GENERATED_ACTIVE_ENERGY_L2");
            }
            else if (spName.Contains("#_GeneratedActiveEnergy L3 [Wh*100]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_74_GENERATED_ACTIVE_ENERGY_L3");
            }
            else if (spName.Contains("#_3PhaseSystemGeneratedReactiveEnergy [VArh*100]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_75_3PHASE_SYSTEM_GENERATED_REACTIVE_ENERGY");
            }
            else if (spName.Contains("#_GeneratedReactiveEnergy L1 [VArh*100]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_76_GENERATED_REACTIVE_ENERGY_L1");
            }
            else if (spName.Contains("#_GeneratedReactiveEnergy L2 [VArh*100]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_77_GENERATED_REACTIVE_ENERGY_L2");
            }
            else if (spName.Contains("#_GeneratedReactiveEnergy L3 [VArh*100]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_78_GENERATED_REACTIVE_ENERGY_L3");
            }
            else if (spName.Contains("#_3PhaseSystemGeneratedApparentEnergy [VAh*100]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_79_3PHASE_SYSTEM_GENERATED_APPARENT_ENERGY");
            }
            else if (spName.Contains("#_GeneratedApparentEnergy L1 [VAh*100]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_80_GENERATED_APPARENT_ENERGY_L1");
            }
            else if (spName.Contains("#_GeneratedApparentEnergy L2 [VAh*100]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_81_GENERATED_APPARENT_ENERGY_L2");
            }
            else if (spName.Contains("#_GeneratedApparentEnergy L3 [VAh*100]"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_82_GENERATED_APPARENT_ENERGY_L3");
            }
            else if (spName.Contains("#_CurrentTransformRatio (CT)"))
            {
                // These last three suffixes carry no unit in brackets but still have to match the
                // table text exactly.
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_83_CURRENT_TRANSFORM_RATIO");
            }
            else if (spName.Contains("#_VoltageTransformRatio (VT)"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_84_VOLTAGE_TRANSFORM_RATIO");
            }
            else if (spName.Contains("#_PulseEnergyWeight"))
            {
                spinf.DisplayName = this.TranslateDynSPName(spName, "M2M.CHANNEL_85_PULSE_ENERGY_WEIGHT");
            }

            //change display name of shared properties too

            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                // The registered property takes the new display name only when one was set.
                sp.DisplayName = spinf.DisplayName;
            }
        }



        /// <summary>
        /// After stored properties are loaded, copies the interval and driver switch into their
        /// runtime fields and stores each channel's shared property ID on the channel.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            // Runs before the update thread starts, so its first wait already uses the stored
            // interval.
            _UpdateDelay = _Property_UpdateDelay;

            foreach (M2MChannel channel in _Property_Channels.Values)
            {
                // Looks for a shared property named exactly after the channel; a channel without
                // one keeps its previous SPID.
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                if (sp != null)
                {
                    channel.SPID = sp.SPID;
                }
            }

            // The runtime gate now follows the stored switch, which decides whether startup opens
            // the connection.
            _DriverOn = _Property_DriverOnOff;
        }

        /// <summary>
        /// CleanUp runs on a task, so base.Dispose proceeds without waiting for the thread to stop.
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
        /// Stops the update thread and releases the connection: sets _StopRequested, waits up to
        /// 3000 ms in 100 ms steps for UpdateThreadFunction to clear _UpdateThreadWorking, aborts
        /// the thread if it still runs, then closes and disposes the wrapper. A second call finds
        /// no thread and no wrapper and only resets the flags. The elapsed milliseconds are traced.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            int tick = Environment.TickCount;
            // Set first, since every wait loop in the thread checks it; a read pass in progress is
            // not interrupted and runs to its end.
            _StopRequested = true;
            try
            {
                int spin = Environment.TickCount;
                // Example: a thread that leaves its loop 250 ms after the stop is seen after three
                // 100 ms sleeps, and no abort happens.
                while (_UpdateThreadWorking && !TimeFunctions.IsTimeoutEllapsed(spin, 3000))
                {
                    Thread.Sleep(100);
                }

                if (_UpdateThreadWorking)
                {
                    // Only reached when the thread has not finished within the 3 s.
                    _UpdateThread?.Abort();
                }
                // Cleared so a later InitM2M starts a fresh thread.
                _UpdateThread = null;

                // ModbusClose sends false on the connected property; the wrapper is then disposed
                // and the field cleared.
                ModbusClose();
                _Modbus?.Dispose();
                _Modbus = null;
                
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }

            // The trace reports the total time including the wait and the 500 ms close pause.
            SimpleTrace.Info($"Component CleanUp done: {Name} -> {Environment.TickCount - tick}ms");
        }


        /// <summary>
        /// Only reloads _DriverOn from the stored switch; reading itself is started by
        /// SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            _DriverOn = _Property_DriverOnOff;
        }

        /// <summary>
        /// CleanUp runs on a task so base.TurnOff is not held up by the thread wait.
        /// </summary>
        public override void TurnOff()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });

            base.TurnOff();
        }


        #region Property setter handler functions

        /// <summary>
        /// Lets the base class handle the value first; only when it returns false is the ID
        /// dispatched to the handlers below, and an ID no case matches returns false. Each handler
        /// stores the converted value and reports failure through errorMessage.
        /// </summary>
        public override Boolean TriggerValue(String sInternalPropertyName, Object value, ref String errorMessage)
        {
            Boolean rVal = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!rVal)
            {
                // If base could not handle value do common stuff
                switch (sInternalPropertyName)
                {
                    case PropertyID.DriverOnOff:
                        rVal = TriggerDriverOnOff(value, ref errorMessage);
                        break;
                    case PropertyID.CHANNELS:
                        rVal = TriggerChannelsChanged(value, ref errorMessage);
                        break;
                    case PropertyID.USE_LEGACY:
                        rVal = TriggerUseLegacy(value, ref errorMessage);
                        break;
                    case PropertyID.UPDATE_INTERVAL:
                        rVal = TriggerUpdateIntervalChanged(value, ref errorMessage);
                        break;
                    case PropertyID.AUTOSTART:
                        rVal = TriggerAutostartChanged(value, ref errorMessage);
                        break;
                    case PropertyID.CONNECTION:
                        rVal = TriggerConnection(value, ref errorMessage);
                        break;
                }
            }
            return rVal;
        }

        /// <summary>
        /// Convert.ToBoolean accepts booleans and strings such as "true"; other input throws and is
        /// reported as a failure. The new flag is used at the next ModbusOpen.
        /// </summary>
        private Boolean TriggerUseLegacy(Object Value, ref String ErrorMessage)
        {
            Boolean rVal = false;
            try
            {
                _Property_UseLegacy = Convert.ToBoolean(Value);
                rVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return rVal;
        }

        /// <summary>
        /// An object of another type fails the cast and is rejected; the open connection stays as
        /// it is until the next ModbusOpen reads the new settings.
        /// </summary>
        private Boolean TriggerConnection(Object Value, ref String ErrorMessage)
        {
            Boolean rVal = false;
            try
            {
                _Property_Connection = (Connection)Value;
                rVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return rVal;
        }

        /// <summary>
        /// Only stored; it takes effect through _CyclicUpdate at the next startup.
        /// </summary>
        private Boolean TriggerAutostartChanged(Object Value, ref String ErrorMessage)
        {
            Boolean rVal = false;
            try
            {
                _Property_Autostart = Convert.ToBoolean(Value);
                rVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return rVal;
        }

        /// <summary>
        /// Unboxes with a direct cast, so only a boxed bool is accepted: a string such as "true"
        /// throws InvalidCastException and the call returns false. It updates the stored switch and
        /// _DriverOn but neither starts nor stops reading.
        /// </summary>
        public Boolean TriggerDriverOnOff(Object Value, ref String ErrorMessage)
        {
            Boolean rVal = false;
            try
            {
                _Property_DriverOnOff = (Boolean)Value;
                _DriverOn = _Property_DriverOnOff;
                rVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return rVal;
        }

        /// <summary>
        /// Convert.ToInt16 limits the interval to -32768..32767 seconds: "30" is stored as 30,
        /// while 40000 throws OverflowException and is rejected with the old interval kept.
        /// </summary>
        private Boolean TriggerUpdateIntervalChanged(Object Value, ref String ErrorMessage)
        {
            Boolean rVal = false;
            try
            {
                _Property_UpdateDelay = Convert.ToInt16(Value);
                // Refreshing the volatile copy lets the thread's current wait use the new
                // interval, since the wait rereads it on every check.
                _UpdateDelay = _Property_UpdateDelay;
                rVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return rVal;
        }

        /// <summary>
        /// A value that is not an M2MChannelList fails the cast and is rejected; otherwise the
        /// result of SetDynamicSharedProperties is returned.
        /// </summary>
        private Boolean TriggerChannelsChanged(Object Value, ref String ErrorMessage)
        {
            Boolean rVal = false;
            try
            {
                M2MChannelList chanList = (M2MChannelList)Value;
                rVal = SetDynamicSharedProperties(chanList);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return rVal;
        }

        /// <summary>
        /// Hands the component ID, the shared-property registry, the new list, the current list and
        /// the communication facade to M2MChannelSharedPropertyCandidateListTrimmer. Returns false
        /// only when Trim throws.
        /// </summary>
        private Boolean SetDynamicSharedProperties(M2MChannelList newList)
        {
            Boolean rVal = true;

            try
            {
                // lockOutputList is held by UpdateDeviceValues for a whole read pass, so channel
                // properties are not changed while a pass is running, and a pass waits for a
                // running trim.
                lock (lockOutputList)
                {
                    M2MChannelSharedPropertyCandidateListTrimmer.Trim(
                        GetID,
                        SharedProperties,
                        null,
                        newList,
                        _Property_Channels,
                        ComponentCommunicationFacade.Singleton);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                rVal = false;
            }
            return rVal;
        }

        #endregion Property setter handler functions

        /// <summary>
        /// Guards the channel properties: taken by UpdateDeviceValues for a full pass and by
        /// SetDynamicSharedProperties around the trim.
        /// </summary>
        private object lockOutputList = new object();

        /// <summary>
        /// Keeps the init and cleanup started by the driver switch in the order they were
        /// requested.
        /// </summary>
        private readonly object _driverOnOffLock = new object();
        /// <summary>
        /// Starts as a completed task, so the first queued init or cleanup runs at once; each later
        /// one is chained onto the previous task.
        /// </summary>
        private Task _driverOnOffTask = Task.FromResult(true);

        #region Event Triggers and Handlers

        /// <summary>
        /// Ignored while the driver is off. A true value, as bool or boolean data point, requests
        /// one read pass even when cyclic reading is off; false is ignored.
        /// </summary>
        private void SPHandler_PerformSingleRequest(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn) { return; }
            try
            {
                // The type check comes first, so numbers or text never set the request.
                if (SydefenValueChecker.IsBoolean(value) && SydefenValueConverter.ConvertToBooleanDotNetType(value) == true)
                {
                    _ManualChannelReadRequested = true;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Ignored while the driver is off; any boolean value switches cyclic reading. The thread
        /// sees the change only when its current wait ends, which can take up to 10 s while it is
        /// idle.
        /// </summary>
        private void SPHandler_PerformCyclicRequest(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn) { return; }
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
        /// Unlike the other request handlers this one also works while the driver is off. Numeric
        /// input becomes the interval in seconds, stored and copied to the volatile field;
        /// non-numeric input is ignored.
        /// </summary>
        private void SPHandler_ReadDelay(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    // Stored in the property as Int32, not via Convert.ToInt16 as in
                    // TriggerUpdateIntervalChanged, so this path takes the full Int32 range.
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
        /// Queues InitM2M on an off-to-on change and CleanUp on an on-to-off change; repeating the
        /// current state queues nothing. Because each action is chained to _driverOnOffTask, an
        /// init and a cleanup requested in quick succession run one after the other in request
        /// order. Only _DriverOn changes here; the stored DriverOnOff property is not written.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    Boolean turnOn = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    if (turnOn && !_DriverOn)
                    {
                        // The lock keeps two handler calls from chaining onto the same task and
                        // losing one of the continuations.
                        lock (_driverOnOffLock)
                        {
                            // ContinueWith with default options runs even when the previous step
                            // faulted, so one failed step does not block later ones.
                            _driverOnOffTask = _driverOnOffTask.ContinueWith(t =>
                            {
                                InitM2M();
                            });
                        }
                    }
                    else if (!turnOn && _DriverOn)
                    {
                        lock (_driverOnOffLock)
                        {
                            _driverOnOffTask = _driverOnOffTask.ContinueWith(t =>
                            {
                                CleanUp();
                            });
                        }
                    }
                    // Updated for every boolean input, so the next call compares against the
                    // newest request even before the queued work has run.
                    _DriverOn = turnOn;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("M2M SPHandler_DriverOnOff() Exception: " + ex.Message);
            }
        }

        #endregion Event Triggers and Handlers

        #region Private Functions

        /// <summary>
        /// Opens a new connection: closes any current one, builds a ModbusMasterWrapper from the
        /// stored connection and legacy flag, subscribes to its connection events and records the
        /// result of Open in _Connected. The Open message and connected state are sent out. Called
        /// from InitM2M and from CheckAndReenableConnection on the update thread.
        /// </summary>
        private void ModbusOpen()
        {
            // Closing first detaches the handler from the old wrapper and leaves _Connected false
            // if anything below throws.
            ModbusClose();

            try
            {
                string errMsg;
                int deviceNumber;
                // The device number returned through the out parameter is not used further.
                _Modbus = new ModbusMasterWrapper(_Property_Connection, 1000, out deviceNumber, _Property_UseLegacy, "");
                _Modbus.OnConnection += _Modbus_OnConnection;
                _Connected = _Modbus.Open(out errMsg, true);

                // The Open message is sent on success as well as on failure.
                _SPOutDebug.SendValue("Open() -> " + errMsg);
                _SPOutConnected.SendValue(_Connected);
            }
            catch (Exception ex)
            {
                // Only debug text is sent here; _Connected keeps the false left by ModbusClose, so
                // CheckAndReenableConnection may try again on a later loop.
                _SPOutDebug.SendValue("Open() Exception -> " + ex.Message);
            }
        }

        /// <summary>
        /// Mirrors connection events into _Connected. A null Connected is ignored, and the
        /// connected property is only sent when the state changes, e.g. false to true, not on a
        /// repeated true.
        /// </summary>
        private void _Modbus_OnConnection(ConnectionEventArgs Args)
        {
            if(Args.Connected != null)
            {
                if (_Connected != Args.Connected)
                {
                    _SPOutConnected.SendValue(Args.Connected);
                }
                _Connected = (bool)Args.Connected;
            }
        }

        /// <summary>
        /// Closes the wrapper if there is one, ignoring close errors, and always ends with
        /// _Connected false. The wrapper object is kept; only CleanUp disposes and clears it.
        /// </summary>
        private void ModbusClose()
        {
            if (_Modbus != null)
            {
                try
                {
                    // Detaching before Close means events raised during or after the close no
                    // longer reach _Modbus_OnConnection.
                    _Modbus.OnConnection -= _Modbus_OnConnection;
                    _Modbus.Close(true);
                    // The calling thread waits 500 ms after each close, which includes every
                    // reopen of an existing wrapper through ModbusOpen.
                    Thread.Sleep(500);
                }
                catch (Exception)
                {

                }

                // Sent even if Close threw, so listeners always see the disconnect.
                _SPOutConnected?.SendValue(false);
            }
            _Connected = false;
        }

        /// <summary>
        /// Clears each channel's Values, opens the connection and starts the update thread if none
        /// exists. Runs on a task from startup or the driver switch; exceptions are only traced. A
        /// thread that is still running is kept and simply sees the new connection.
        /// </summary>
        private void InitM2M()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int tick = Environment.TickCount;
            try
            {
                foreach (M2MChannel channel in _Property_Channels.Values)
                {
                    channel.Values.Clear();
                }
                // Opening here, before the thread starts, lets the thread's first
                // CheckAndReenableConnection find an open TCP connection and read at once.
                ModbusOpen();
                if (_UpdateThread == null)
                {
                    // Reset before the thread starts, so the stop left by an earlier CleanUp does
                    // not end the new thread at once.
                    _StopRequested = false;
                    _UpdateThread = new Thread(UpdateThreadFunction);
                    // Lowest priority keeps the polling loop from competing with the rest of the
                    // process for CPU time.
                    _UpdateThread.Priority = ThreadPriority.Lowest;
                    _UpdateThread.Start();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);
            }

            SimpleTrace.Info($"Component Init done: {Name} -> {Environment.TickCount - tick}ms");
        }

        /// <summary>
        /// One read pass: every block is read for every channel while lockOutputList is held. On
        /// the first pass each sent value is followed by a _spUpdateDelayOnInit pause, so with 20
        /// ms and 85 changed values one channel's pass lasts at least 1.7 s.
        /// </summary>
        private void UpdateDeviceValues(bool firstUpdate)
        {
            if (_Property_Channels != null)
            {
                lock (lockOutputList)
                {
                    foreach (M2MChannel channel in _Property_Channels.Values)
                    {
                        foreach (var block in _blocks)
                        {
                            // Later passes use a delay of 0, so values go out without pauses.
                            UpdateBlock(channel, block, firstUpdate ? _spUpdateDelayOnInit : 0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads one block from one device and sends each contained value that changed. The read
        /// runs from the first register through the last value's second register; a non-zero result
        /// code is sent as debug text and the block skipped, while an exception closes the
        /// connection.
        /// </summary>
        private void UpdateBlock(M2MChannel channel, List<DatapointData> block, int delay)
        {
            int regAdd = block[block.Count - 1].Offset;
            // Two more than the last Offset, because each value spans two registers: block 1 of
            // the table starts at 4096 with last Offset 46, so 48 registers are read.
            ushort regCnt = (ushort)(regAdd + 2);
            // The block's first register has Offset 0 in the buffer.
            ushort startRegister = block[0].RegisterNumber;

            // One short per register, filled by ReadHoldingRegisters.
            short[] temp = new short[regCnt];
            uint val = 0;
            var sp = 0;

            try
            {
                sp = (int)_Modbus.ReadHoldingRegisters(channel.DeviceID, startRegister, regCnt, temp);
            }
            catch (Exception ex)
            {
                _SPOutDebug.SendValue($"Modbus Exception reading {regCnt} values starting at address {startRegister}: " + ex.Message);
                // Closing sets _Connected false, so CheckAndReenableConnection tries to reopen
                // before the next pass.
                ModbusClose();
                return;
            }
            
            // Any result other than 0 is treated as a failed read of this block only; the
            // remaining blocks are still read.
            if (sp != 0)
            {
                // Device not available or communication error
                _SPOutDebug.SendValue(sp.ToString());
                return;
            }

            foreach (var dp in block)
            {
                try
                {
                    // convert from low(first) and high(second) register to 
                    // real 4-byte data-type
                    Int32 j = dp.Offset;
                    // Offsets past the buffer, and any index error on the second register, end in
                    // the catch below and that value is skipped.
                    if (j < temp.Length)
                    {
                        // The first register becomes the upper 16 bits and the second the lower.
                        // Each short is cast to ushort first so a negative register does not
                        // sign-extend: temp[j] = 0x0001 and temp[j + 1] = 0x86A0 (negative as
                        // short) give 0x000186A0 = 100000.
                        val = (uint)((ushort)temp[j]) << 16 | (ushort)temp[j + 1];

                        // Only values that ValueChanged reports as changed for this suffix are
                        // sent.
                        if (channel.ValueChanged(dp.SpNameSuffix, val))
                        {
                            // The name has to match the one registered in InitDynamicProperties; a
                            // missing property means the value is skipped and no pause follows.
                            SharedProperty sp2 = SharedProperties.GetSharedPropertyByInternalName(channel.Name + dp.SpNameSuffix);
                            if (sp2 != null)
                            {
                                // UInt32 and uint are the same type, so table entries typed UInt32
                                // take this branch and send the raw value, e.g. 4294967295.
                                if (dp.Type == typeof(uint))
                                {
                                    sp2.SendValue(val);
                                }
                                else if (dp.Type == typeof(int))
                                {
                                    // Int32 points reinterpret the same 32 bits, so 0xFFFFFFFF is
                                    // sent as -1. A point of any other type is never sent.
                                    sp2.SendValue((int)val);
                                }

                                // The start-up pause only follows values actually sent.
                                if (delay > 0)
                                {
                                    Thread.Sleep(delay);
                                }
                            }
                        }
                    }
                    else
                    {
                        throw new Exception();
                    }
                }
                catch(Exception)
                {
                    // value not available
                }
            }
        }

        /// <summary>
        /// Sends the text "name (ID:n)" to the channel's info property, e.g. "Meter1 (ID:5)" for
        /// DeviceID 5. The lookup joins channel.Name with the literal "#_ChannelInfo", so it finds
        /// the property only when that equals the name InitDynamicProperties registered for the
        /// channel.
        /// </summary>
        private void SendChannelInfo(M2MChannel channel)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(channel.Name);
            sb.Append(" (ID:");
            sb.Append(channel.DeviceID.ToString());
            sb.Append(")");

            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#_ChannelInfo");
            sp.SendValue(sb.ToString());       
        }

        /// <summary>
        /// Body of the update thread. Each loop checks or restores the connection; when connected
        /// and cyclic reading or a single request is active it runs a pass and then waits
        /// _UpdateDelay seconds in 100 ms steps, leaving early on a new single request or a stop.
        /// Otherwise it idles up to 10 s in 100 ms steps, ended early only by a stop. With an
        /// interval of 0 the wait is skipped and passes follow each other directly.
        /// </summary>
        public void UpdateThreadFunction()
        {
            // Set on entry so CleanUp can tell a running loop from a finished one.
            _UpdateThreadWorking = true;
            DateTime lastResult = DateTime.Now;
            // Keeps the start-up pause for the first pass that actually runs; it stays true
            // through any loops spent disconnected or idle.
            Boolean first = true;

            while (!_StopRequested)
            {
                // The catch-all around each loop keeps the thread alive after any exception; the
                // next loop starts at once.
                try
                {
                    // Reconnection is attempted on every loop, before any reading, so an open
                    // connection is required for a pass.
                    if (CheckAndReenableConnection())
                    {
                        if (_CyclicUpdate || _ManualChannelReadRequested)
                        {
                            // _StopRequested is only checked between passes and in the waits, so a
                            // stop has to wait for the running pass to end.
                            UpdateDeviceValues(first);
                            first = false;
                            // Cleared after the pass, so a single request that arrives during the
                            // pass is cleared here without a further pass, while one that arrives
                            // during the wait ends it.
                            _ManualChannelReadRequested = false;
                            lastResult = DateTime.Now;
                            // _UpdateDelay is reread on each check, so a new interval applies to
                            // the wait already running. Example: with 5 s the next pass starts
                            // about 5 s after the previous one finished.
                            while (DateTime.Now < lastResult.AddSeconds((int)_UpdateDelay) && !_StopRequested)
                            {
                                if (!_ManualChannelReadRequested)
                                {
                                    Thread.Sleep(100);
                                }
                                else
                                {
                                    // A new single request ends the wait at once and the next loop
                                    // reads again.
                                    break;
                                }
                            }
                            // Skips the idle wait below after a pass.
                            continue;
                        }
                    }
                    // Reached when disconnected or when neither cyclic nor single reading is
                    // active; a request made during this wait is only seen after it ends.
                    int spin = Environment.TickCount;
                    while (!_StopRequested && !TimeFunctions.IsTimeoutEllapsed(spin, 10000))
                    {
                        Thread.Sleep(100);
                    }
                }
                catch
                {

                }
            }

            // Reached only when the loop ends by _StopRequested.
            _UpdateThreadWorking = false;
        }

        /// <summary>
        /// Tries to bring the connection up when needed and returns _Connected. TCP reopens on
        /// every call while disconnected. Serial opens a wrapper when none exists; otherwise it
        /// compares against the system's port names: connected with the port gone closes,
        /// disconnected with the port present reopens, and neither present waits 1 s. Connected
        /// with the port present changes nothing.
        /// </summary>
        private bool CheckAndReenableConnection()
        {
            // The stored connection is read on every call, so switching between TCP and serial
            // changes the branch at the next loop.
            if (_Property_Connection.ConnectionType == ConnectionTypes.Tcp)
            {
                if (!_Connected)
                {
                    // Retry Connection on failed connections
                    ModbusOpen();
                }
            }
            else
            {
                if (_Modbus != null)
                {
                    Boolean portExists = false;
                    try
                    {
                        // If listing the ports throws, portExists stays false and the port is
                        // treated as gone.
                        portExists = _Modbus.GetPortNames().Contains(_Property_Connection.Serial_ComPort);
                    }
                    catch (Exception)
                    {

                    }
                    if (_Connected && !portExists)
                    {
                        ModbusClose();
                    }
                    else if (!_Connected && portExists)
                    {
                        ModbusOpen();
                    }
                    else if (!_Connected && !portExists)
                    {
                        // The 1 s wait here is followed by the thread's 10 s idle wait, so a
                        // missing port is checked about every 11 s.
                        Thread.Sleep(1000);
                    }
                }
                else
                {
                    // No wrapper exists yet, so the port list cannot be queried through it;
                    // opening creates one.
                    ModbusOpen();
                }
            }

            // The TCP and serial branches alike report the state after any open or close done
            // here.
            return _Connected;
        }

        #endregion Private Functions

        public override bool ShowInDataPointListWindow()
        {
            return true;
        }
        #region Static Datapoints used for command gateway and connection component

        /// <summary>
        /// Register table shared by every channel: each entry is a 32-bit value at RegisterNumber
        /// and the next register, the suffix of its shared property name and the type it is sent
        /// as. Field initializers run before any constructor, so the list exists when
        /// InitStaticProperties calls PrepareBlocks, which later sets each entry's Offset. A new
        /// entry also needs a matching property in InitDynamicProperties and, for a display name, a
        /// branch in GetAdditionalInfo.
        /// </summary>
        private List<DatapointData> _datapoints = new List<DatapointData>()
        {
            // {Name, Type, Address}
            new DatapointData{SpNameSuffix="#_3PhaseSystemVoltage [V]",           Type=typeof(UInt32),    RegisterNumber=4096},

            new DatapointData{SpNameSuffix="#_PhaseVoltage L1N [V]",              Type=typeof(UInt32),    RegisterNumber=4098},
            new DatapointData{SpNameSuffix="#_PhaseVoltage L2N [V]",              Type=typeof(UInt32),    RegisterNumber=4100},
            new DatapointData{SpNameSuffix="#_PhaseVoltage L3N [V]",              Type=typeof(UInt32),    RegisterNumber=4102},

            new DatapointData{SpNameSuffix="#_LineVoltage L1L2 [V]",              Type=typeof(UInt32),    RegisterNumber=4104},
            new DatapointData{SpNameSuffix="#_LineVoltage L2L3 [V]",              Type=typeof(UInt32),    RegisterNumber=4106},
            new DatapointData{SpNameSuffix="#_LineVoltage L3L1 [V]",              Type=typeof(UInt32),    RegisterNumber=4108},

            new DatapointData{SpNameSuffix="#_3PhaseSystemCurrent [mA]",          Type=typeof(UInt32),    RegisterNumber=4110},

            new DatapointData{SpNameSuffix="#_LineCurrent L1 [mA]",               Type=typeof(UInt32),    RegisterNumber=4112},
            new DatapointData{SpNameSuffix="#_LineCurrent L2 [mA]",               Type=typeof(UInt32),    RegisterNumber=4114},
            new DatapointData{SpNameSuffix="#_LineCurrent L3 [mA]",               Type=typeof(UInt32),    RegisterNumber=4116},

            new DatapointData{SpNameSuffix="#_3PhaseSystemPowerFactor [*1000]",   Type=typeof(Int32),     RegisterNumber=4118},

            new DatapointData{SpNameSuffix="#_PowerFactor L1 [*1000]",            Type=typeof(Int32),     RegisterNumber=4120},
            new DatapointData{SpNameSuffix="#_PowerFactor L2 [*1000]",            Type=typeof(Int32),     RegisterNumber=4122},
            new DatapointData{SpNameSuffix="#_PowerFactor L3 [*1000]",            Type=typeof(Int32),     RegisterNumber=4124},

            new DatapointData{SpNameSuffix="#_3PhaseSystemCosPhi [*1000]",        Type=typeof(UInt32),    RegisterNumber=4126},

            new DatapointData{SpNameSuffix="#_PhaseCosPhi1 [*1000]",              Type=typeof(UInt32),    RegisterNumber=4128},
            new DatapointData{SpNameSuffix="#_PhaseCosPhi2 [*1000]",              Type=typeof(UInt32),    RegisterNumber=4130},
            new DatapointData{SpNameSuffix="#_PhaseCosPhi3 [*1000]",              Type=typeof(UInt32),    RegisterNumber=4132},

            new DatapointData{SpNameSuffix="#_3PhaseSystemApparentPower [VA]",    Type=typeof(UInt32),    RegisterNumber=4134},

            new DatapointData{SpNameSuffix="#_ApparentPower L1 [VA]",             Type=typeof(UInt32),    RegisterNumber=4136},
            new DatapointData{SpNameSuffix="#_ApparentPower L2 [VA]",             Type=typeof(UInt32),    RegisterNumber=4138},
            new DatapointData{SpNameSuffix="#_ApparentPower L3 [VA]",             Type=typeof(UInt32),    RegisterNumber=4140},

            new DatapointData{SpNameSuffix="#_3PhaseSystemActivePower [W]",       Type=typeof(Int32),     RegisterNumber=4142},

            new DatapointData{SpNameSuffix="#_ActivePower L1 [W]",                Type=typeof(Int32),     RegisterNumber=4144},
            new DatapointData{SpNameSuffix="#_ActivePower L2 [W]",                Type=typeof(Int32),     RegisterNumber=4146},
            new DatapointData{SpNameSuffix="#_ActivePower L3 [W]",                Type=typeof(Int32),     RegisterNumber=4148},

            new DatapointData{SpNameSuffix="#_3PhaseSystemReactivePower [VAr]",   Type=typeof(Int32),     RegisterNumber=4150},

            new DatapointData{SpNameSuffix="#_ReactivePower L1 [VAr]",            Type=typeof(Int32),     RegisterNumber=4152},
            new DatapointData{SpNameSuffix="#_ReactivePower L2 [VAr]",            Type=typeof(Int32),     RegisterNumber=4154},
            new DatapointData{SpNameSuffix="#_ReactivePower L3 [VAr]",            Type=typeof(Int32),     RegisterNumber=4156},

            new DatapointData{SpNameSuffix="#_3PhaseSystemActiveEnergy [Wh*100]",     Type=typeof(UInt32),    RegisterNumber=4158},
            new DatapointData{SpNameSuffix="#_3PhaseSystemReactiveEnergy [VArh*100]", Type=typeof(UInt32),    RegisterNumber=4160},

            new DatapointData{SpNameSuffix="#_Frequency [mHz]",                   Type=typeof(UInt32),    RegisterNumber=4166},

            new DatapointData{SpNameSuffix="#_MaxLineCurrent L1 [mA]",            Type=typeof(UInt32),    RegisterNumber=4192},
            new DatapointData{SpNameSuffix="#_MaxLineCurrent L2 [mA]",            Type=typeof(UInt32),    RegisterNumber=4194},
            new DatapointData{SpNameSuffix="#_MaxLineCurrent L3 [mA]",            Type=typeof(UInt32),    RegisterNumber=4196},

            new DatapointData{SpNameSuffix="#_3PhaseSystemMaxActivePower [W]",    Type=typeof(Int32),     RegisterNumber=4198},
            new DatapointData{SpNameSuffix="#_3PhaseSystemMaxApparentPower [VA]", Type=typeof(UInt32),    RegisterNumber=4200},

            new DatapointData{SpNameSuffix="#_3PhaseSystemActivePower15AVER [W]",     Type=typeof(Int32),     RegisterNumber=4208},
            new DatapointData{SpNameSuffix="#_3PhaseSystemApparentPower15AVER [VA]",  Type=typeof(UInt32),    RegisterNumber=4210},

            new DatapointData{SpNameSuffix="#_ActiveEnergy L1 [Wh*100]",          Type=typeof(UInt32),    RegisterNumber=4212},
            new DatapointData{SpNameSuffix="#_ActiveEnergy L2 [Wh*100]",          Type=typeof(UInt32),    RegisterNumber=4214},
            new DatapointData{SpNameSuffix="#_ActiveEnergy L3 [Wh*100]",          Type=typeof(UInt32),    RegisterNumber=4216},

            new DatapointData{SpNameSuffix="#_ReactiveEnergy L1 [VArh*100]",      Type=typeof(UInt32),    RegisterNumber=4218},
            new DatapointData{SpNameSuffix="#_ReactiveEnergy L2 [VArh*100]",      Type=typeof(UInt32),    RegisterNumber=4220},
            new DatapointData{SpNameSuffix="#_ReactiveEnergy L3 [VArh*100]",      Type=typeof(UInt32),    RegisterNumber=4222},

            new DatapointData{SpNameSuffix="#_3PhaseSystemMaxActivePower15AVER [W]",  Type=typeof(Int32),     RegisterNumber=4224},

            new DatapointData{SpNameSuffix="#_VoltageThdF L1 [*100]",             Type=typeof(UInt32),    RegisterNumber=4226},
            new DatapointData{SpNameSuffix="#_VoltageThdF L2 [*100]",             Type=typeof(UInt32),    RegisterNumber=4228},
            new DatapointData{SpNameSuffix="#_VoltageThdF L3 [*100]",             Type=typeof(UInt32),    RegisterNumber=4230},

            new DatapointData{SpNameSuffix="#_CurrentThdF L1 [*100]",             Type=typeof(UInt32),    RegisterNumber=4232},
            new DatapointData{SpNameSuffix="#_CurrentThdF L2 [*100]",             Type=typeof(UInt32),    RegisterNumber=4234},
            new DatapointData{SpNameSuffix="#_CurrentThdF L3 [*100]",             Type=typeof(UInt32),    RegisterNumber=4236},

            new DatapointData{SpNameSuffix="#_MaxActivePower15AVER L1 [W]",       Type=typeof(Int32),     RegisterNumber=4238},
            new DatapointData{SpNameSuffix="#_MaxActivePower15AVER L2 [W]",       Type=typeof(Int32),     RegisterNumber=4240},
            new DatapointData{SpNameSuffix="#_MaxActivePower15AVER L3 [W]",       Type=typeof(Int32),     RegisterNumber=4242},

            new DatapointData{SpNameSuffix="#_3PhaseSystemMaxApparentPower15AVER [VA]",   Type=typeof(UInt32),    RegisterNumber=4244},

            new DatapointData{SpNameSuffix="#_MaxApparentPower15AVER L1 [VA]",    Type=typeof(UInt32),    RegisterNumber=4246},
            new DatapointData{SpNameSuffix="#_MaxApparentPower15AVER L2 [VA]",    Type=typeof(UInt32),    RegisterNumber=4248},
            new DatapointData{SpNameSuffix="#_MaxApparentPower15AVER L3 [VA]",    Type=typeof(UInt32),    RegisterNumber=4250},

            new DatapointData{SpNameSuffix="#_AVERActivePowerFromPulseInputCh1 [W]",      Type=typeof(UInt32),    RegisterNumber=4252},
            new DatapointData{SpNameSuffix="#_AVERReactivePowerFromPulseInputCh2 [Var]",  Type=typeof(UInt32),    RegisterNumber=4254},

            new DatapointData{SpNameSuffix="#_ActiveEnergyFromPulseInputCh1 [Wh*100]",    Type=typeof(UInt32),    RegisterNumber=4256},
            new DatapointData{SpNameSuffix="#_ReactiveEnergyFromPulseInputCh2 [Varh*100]", Type=typeof(UInt32),   RegisterNumber=4258},

            new DatapointData{SpNameSuffix="#_CurrentThForTimer2Activation [mA]",         Type=typeof(UInt32),    RegisterNumber=4260},

            new DatapointData{SpNameSuffix="#_3PhaseSystemApparentEnergy [VAh*100]",  Type=typeof(UInt32),    RegisterNumber=4262},
            new DatapointData{SpNameSuffix="#_ApparentEnergy L1 [VAh*100]",       Type=typeof(UInt32),    RegisterNumber=4264},
            new DatapointData{SpNameSuffix="#_ApparentEnergy L2 [VAh*100]",       Type=typeof(UInt32),    RegisterNumber=4266},
            new DatapointData{SpNameSuffix="#_ApparentEnergy L3 [VAh*100]",       Type=typeof(UInt32),    RegisterNumber=4268},

            new DatapointData{SpNameSuffix="#_3PhaseSystemGeneratedActiveEnergy [Wh*100]",    Type=typeof(UInt32),    RegisterNumber=4270},
            new DatapointData{SpNameSuffix="#_GeneratedActiveEnergy L1 [Wh*100]", Type=typeof(UInt32),    RegisterNumber=4272},
            new DatapointData{SpNameSuffix="#_GeneratedActiveEnergy L2 [Wh*100]", Type=typeof(UInt32),    RegisterNumber=4274},
            new DatapointData{SpNameSuffix="#_GeneratedActiveEnergy L3 [Wh*100]", Type=typeof(UInt32),    RegisterNumber=4276},

            new DatapointData{SpNameSuffix="#_3PhaseSystemGeneratedReactiveEnergy [VArh*100]",    Type=typeof(UInt32),    RegisterNumber=4278},
            new DatapointData{SpNameSuffix="#_GeneratedReactiveEnergy L1 [VArh*100]", Type=typeof(UInt32),    RegisterNumber=4280},
            new DatapointData{SpNameSuffix="#_GeneratedReactiveEnergy L2 [VArh*100]", Type=typeof(UInt32),    RegisterNumber=4282},
            new DatapointData{SpNameSuffix="#_GeneratedReactiveEnergy L3 [VArh*100]", Type=typeof(UInt32),    RegisterNumber=4284},

            new DatapointData{SpNameSuffix="#_3PhaseSystemGeneratedApparentEnergy [VAh*100]",     Type=typeof(UInt32),    RegisterNumber=4286},
            new DatapointData{SpNameSuffix="#_GeneratedApparentEnergy L1 [VAh*100]",  Type=typeof(UInt32),    RegisterNumber=4288},
            new DatapointData{SpNameSuffix="#_GeneratedApparentEnergy L2 [VAh*100]",  Type=typeof(UInt32),    RegisterNumber=4290},
            new DatapointData{SpNameSuffix="#_GeneratedApparentEnergy L3 [VAh*100]",  Type=typeof(UInt32),    RegisterNumber=4292},

            new DatapointData{SpNameSuffix="#_CurrentTransformRatio (CT)",        Type=typeof(UInt32),    RegisterNumber=4512},
            new DatapointData{SpNameSuffix="#_VoltageTransformRatio (VT)",        Type=typeof(UInt32),    RegisterNumber=4514},
            new DatapointData{SpNameSuffix="#_PulseEnergyWeight",                 Type=typeof(UInt32),    RegisterNumber=4516}
        };

        #endregion Static Datapoints used for command gateway and connection component

        /// <summary>
        /// Delegates to M2MConnectionComponentInfoCreator with this component and the lazily built
        /// property list.
        /// </summary>
        public override Sydefen.Definitions.Info.ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return M2MConnectionComponentInfoCreator.Create(this, lst);
        }

        public override bool IsConnection()
        {
            return true;
        }
    }
}

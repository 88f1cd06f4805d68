/*
 * Configures a Modbus-based M4M driver component. Typed wrapper properties read and write its
 * stored settings by string key. InitStaticProperties registers those settings with defaults,
 * along with the shared properties other components use to control the driver. PrepareBlocks
 * groups datapoints into contiguous register blocks that can each be read together. Once every
 * component is on, the driver may start its connection setup in the background and then publishes
 * its on/off state, cyclic flag, delay and channel info; switching simulation off queues cleanup
 * on a background task.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.M4M;
using Sydefen.Definitions.Modbus;
using Sydefen.Utils.Settings;
using System;
using System.IO.Ports;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Sydefen.ComponentUtils.Modbus;

namespace Sydefen.ComponentProvider.Components.M4M
{
    public partial class M4MComponent : SydefenComponent
    {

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
        /// Backed by the UpdateInterval key rather than a key named UpdateDelay;
        /// InitStaticProperties gives it a default of 1.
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

        public bool _Property_ReadScalarRegisters { get { return (bool)GetValue("ReadScalarRegisters"); } set { SetValue("ReadScalarRegisters", value); } }

        public Connection _Property_Connection { get { return (Connection)GetValue("Connection"); } set { SetValue("Connection", value); } }

        public bool _Property_UseLegacy { get { return (bool)GetValue("UseLegacy"); } set { SetValue("UseLegacy", value); } }

        public bool _Property_SendNullOnError { get { return (bool)GetValue("SendNullOnError"); } set { SetValue("SendNullOnError", value); } }

        public bool _Property_Autostart { get { return (bool)GetValue("Autostart"); } set { SetValue("Autostart", value); } }

        public M4MChannelList _Property_Channels { get { return (M4MChannelList)GetValue("Channels"); } set { SetValue("Channels", value); } }

        #region FIELDS

        private bool _DEBUGMODE = false;

        private ModbusMasterWrapper _Modbus = null;

        private bool _Connected;

        private Thread _UpdateThread;

        /// <summary>
        /// Volatile, like the flags below, so a write made on one thread is seen by a read on
        /// another without a lock; this gives visibility only, not atomic read-modify-write.
        /// </summary>
        private volatile bool _StopRequested = false;

        private volatile bool _CyclicUpdate = false;

        private volatile bool _ManualChannelReadRequested = false;

        private volatile int _UpdateDelay = 0;

        private volatile bool _UpdateThreadWorking = false;

        private SharedProperty _SPInSingleRequest;
        private SharedProperty _SPInOutCyclicRequest;
        private SharedProperty _SPInOutDelay;
        private SharedProperty _SPOutConnected;
        private SharedProperty _SPOutDebug;
        private SharedProperty _SPInOutDriverOnOff;
        private SharedProperty _spInVerbose;
        private bool Verbose;

        #endregion

        #region Initialize Component

        /// <summary>
        /// Runs base registration first, then loads the initial delay for mass datapoint drivers
        /// from the editor or server config, depending on which process this is, and registers each
        /// setting and shared property.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            object delay = null;
            if (AppFunctions.IsEditor())
            {
                delay = EditorConfigSettingsManager.Singleton.GetInitDelayForMassDpDrivers();
            }
            else if (AppFunctions.IsServer())
            {
                delay = ServerConfigSettingsManager.Singleton.GetInitDelayForMassDpDrivers();
            }

            // If the process is neither editor nor server, or the config returns null,
            // _spUpdateDelayOnInit keeps its existing value; Convert.ToInt32 throws if the value
            // cannot be converted.
            if (delay != null)
            {
                _spUpdateDelayOnInit = Convert.ToInt32(delay);
            }

            // Each setting gets a name, a type, an integer argument and a default; for example
            // UpdateInterval starts at 1, Autostart at true and DriverOnOff at false.
            AddProperty("Channels", typeof(M4MChannelList), 8, new M4MChannelList());
            AddProperty("Connection", typeof(Connection), 0, new Connection());
            AddProperty("UpdateInterval", typeof(int), 0, 1);
            AddProperty("Autostart", typeof(bool), 0, true);
            AddProperty("ReadScalarRegisters", typeof(bool), 0, false);
            AddProperty("UseLegacy", typeof(bool), 0, false);
            AddProperty("SendNullOnError", typeof(bool), 0, true);
            AddProperty("DriverOnOff", typeof(bool), 0, false);

            // Each of these inputs accepts either a raw bool or a DataPointBooleanValue and calls
            // the given SPHandler method when a value arrives.
            _SPInSingleRequest = SharedProperties.AddSharedProperty(GetID, "SingeRequest", new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
                                                   SPHandler_PerformSingleRequest, null, true);

            _SPInOutCyclicRequest = SharedProperties.AddSharedProperty(GetID, "CyclicRequest", typeof(bool), new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
                                                   SPHandler_PerformCyclicRequest, null, true);
            // ReadDelay accepts a ushort or a DataPointValue rather than a bool.
            _SPInOutDelay = SharedProperties.AddSharedProperty(GetID, "ReadDelay", typeof(ushort), new Type[] { typeof(ushort), typeof(DataPointValue) },
                                    SPHandler_ReadDelay, null, true);

            _SPOutDebug = SharedProperties.AddSharedProperty(GetID, "DebugOutput", typeof(string), null, true);
            _SPOutConnected = SharedProperties.AddSharedProperty(GetID, "Connected", typeof(bool), null, true);
            _SPInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
                                    SPHandler_DriverOnOff, null, true);

            _spInVerbose = SharedProperties.AddSharedProperty(GetID, "DebugVerbose", new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
                        SPHandler_DebugVerbose, null, true);
        }

        /// <summary>
        /// Fills _blocks with lists of datapoints whose registers fit within _maxBlockSize from the
        /// block's first address, and sets each datapoint's Offset relative to that first address.
        /// </summary>
        private void PrepareBlocks()
        {
            // Keyed by RegisterAddress, so only the first datapoint per address is kept; later
            // duplicates get no block and no Offset here.
            System.Collections.Generic.Dictionary<int, DatapointData> dictionary = new System.Collections.Generic.Dictionary<int, DatapointData>();
            foreach (var item in _datapoints)
            {
                if (!dictionary.ContainsKey(item.RegisterAddress)) dictionary.Add(item.RegisterAddress, item);
            }

            // Sorting the addresses lets blocks be built in one ascending pass.
            var sortedList = new System.Collections.Generic.List<int>(dictionary.Keys);
            sortedList.Sort();

            _blocks.Clear();
            System.Collections.Generic.List<DatapointData> currentBlock = new System.Collections.Generic.List<DatapointData>();
            int blockBase = 0;

            foreach (var key in sortedList)
            {
                var dp = dictionary[key];

                //Do not add the specified register to reading block, since it requires a different format.
                if (dp.RequiresFwVersionGT1_3_10 && !_Property_ReadScalarRegisters)
                {
                    // Skipped before the size check, so a skipped register neither starts nor
                    // closes a block.
                    continue;
                }

                //Check if this register would exceed the block size
                // tell to start a new block in that case
                if (dp.RegisterAddress + dp.RegisterCount > blockBase + _maxBlockSize &&
                    currentBlock.Count != 0)
                {
                    // Example with _maxBlockSize 10: addresses 0 and 4, two registers each, share
                    // a block based at 0; address 9 with two registers ends at 11, beyond 10, so
                    // the block is closed and 9 starts a new one with Offset 0. A single datapoint
                    // wider than the limit still gets its own block, because a block must be
                    // non-empty before it can be closed.
                    _blocks.Add(currentBlock);
                    currentBlock = new System.Collections.Generic.List<DatapointData>();
                }

                //set blockBase for new block
                if (currentBlock.Count == 0) blockBase = dp.RegisterAddress;

                //set offset to blockBase
                dp.Offset = dp.RegisterAddress - blockBase;

                currentBlock.Add(dp);
            }
            // Adds the last open block; with no eligible datapoints _blocks stays empty.
            if (currentBlock.Count != 0) _blocks.Add(currentBlock);
        }

        /// <summary>
        /// Starts InitM4M on the thread pool when _DriverOn is set, so this method returns without
        /// waiting for the connection, then publishes the current state to the shared properties.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            //Initialize M4M
            if (_DriverOn)
            {
                Task.Factory.StartNew(() => InitM4M());
            }

            // Sent whether or not the driver is on, so listeners also receive false.
            _SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverOn));

            // Autostart decides whether cyclic updating begins enabled.
            _CyclicUpdate = _Property_Autostart;
            _SPInOutCyclicRequest.SendValue(_CyclicUpdate);
            _SPInOutDelay.SendValue(_Property_UpdateDelay);

            // Publishes info for each configured channel.
            foreach (var channel in _Property_Channels.Values)
            {
                SendChannelInfo(channel);
            }
        }

        /// <summary>
        /// CleanUp is queued before base.SimulationOff runs, and the base call does not wait for
        /// it, so the two can overlap.
        /// </summary>
        public override void SimulationOff()
        {
            Task.Factory.StartNew(() => CleanUp());
            base.SimulationOff();
        }
        #endregion
    }
}

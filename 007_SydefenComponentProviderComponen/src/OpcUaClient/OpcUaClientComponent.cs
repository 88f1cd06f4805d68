/*
 * Connects the component to an OPC UA server through OpcClientWrapper and mirrors each configured
 * node as a set of shared properties: a value channel, status, quality and timestamp channels, and
 * one boolean channel per bit for bit-coded unsigned nodes. InitDynamicProperties creates those
 * properties, and AfterLoad and TriggerNodelistChanged rebuild _nodeIdMap, which leads a write
 * from a channel name back to its node. InitOpcUaClient connects and starts a worker thread. The
 * client's change events are queued by _opcUaClient_OnItemChanged and drained by that thread
 * through HandleObjectChange, which filters with IgnoreEvent and sends only to properties bound on
 * the network (NETID above 0). Writes come in through SPHandler_NodeWriteRequest under
 * _lockOutputList, and the SpDriverOnOff switch chains InitOpcUaClient and CleanUp on one task so
 * they run in request order.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;

using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Collections.Concurrent;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.ComponentProperties;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.OpcUaClient;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Settings;
using Sydefen.ComponentUtils.OPC;
using Sydefen.Component.Definitions;
using Sydefen.ComponentUtils.OPC.Client;

namespace Sydefen.ComponentProvider.Components.OpcUaClient
{
    public class OpcUaClientComponent : Sydefen.Component.Definitions.SydefenComponent
    {
        #region property wrapper
        /// <summary>
        /// Each wrapper below reads or writes one stored component property by its string key
        /// through GetValue and SetValue and casts the stored object; the keys are the ones
        /// registered in InitStaticProperties, so renaming a key means changing both places.
        /// </summary>
        public bool _PropertyPerformSubscriptionPerObject
        {
            get { return (bool)GetValue("PerformSubscriptionPerObject"); }
            set { SetValue("PerformSubscriptionPerObject", value); }
        }

        /// <summary>
        /// When true, InitOpcUaClient subscribes every configured node; when false, only nodes for
        /// which CheckIsNodeUsed finds at least one shared property bound on the network.
        /// </summary>
        public bool _PropertySubscribeAllObject
        {
            get { return (bool)GetValue("SubscribeAllObjects"); }
            set { SetValue("SubscribeAllObjects", value); }
        }

        /// <summary>
        /// Stored on/off setting; AfterLoad, TurnOn and TriggerDriverOnOff copy it into the runtime
        /// flag _DriverOn, which the SpDriverOnOff switch then changes without writing back here.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get { return (bool)GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }

        /// <summary>
        /// Stored under the key "ServerEndpoint"; AfterLoad and TriggerServerEndpointChanged also
        /// hand it to the node list, and InitOpcUaClient builds the client from it.
        /// </summary>
        public ServerConnection _PropertyServerConnection
        {
            get { return (ServerConnection)GetValue("ServerEndpoint"); }
            set { SetValue("ServerEndpoint", value); }
        }

        /// <summary>
        /// Configured nodes; SPHandler_NodeWriteRequest indexes it with the node ID string taken
        /// from _nodeIdMap, and every loop in this class walks its Values.
        /// </summary>
        public OpcUaClientNodeList _PropertyNodes
        {
            get { return (OpcUaClientNodeList)GetValue("Nodes"); }
            set { SetValue("Nodes", value); }
        }

        /// <summary>
        /// When false, IgnoreEvent stops after its status checks and lets every event through, so
        /// node deadband settings only take effect while this is true.
        /// </summary>
        public bool _Property_UseInternalDeadbandCheck
        {
            get { return (bool)GetValue("UseInternalDeadbandCheck"); }
            set { SetValue("UseInternalDeadbandCheck", value); }
        }

        /// <summary>
        /// Copied into OpcClientSettings.ConnectionCheckIntervalS when the client is created, so a
        /// change applies from the next InitOpcUaClient run; default 30.
        /// </summary>
        public int _PropertyConnectionCheckInterval
        {
            get { return (int)GetValue("ConnectionCheckInterval"); }
            set { SetValue("ConnectionCheckInterval", value); }
        }

        /// <summary>
        /// Copied into OpcClientSettings.TimeoutS when the client is created; default 60.
        /// </summary>
        public int _PropertySessionTimeout
        {
            get { return (int)GetValue("SessionTimeout"); }
            set { SetValue("SessionTimeout", value); }
        }

        /// <summary>
        /// Copied into OpcClientSettings.RetryIntervalS when the client is created; default 10.
        /// </summary>
        public int _PropertyRetryInterval
        {
            get { return (int)GetValue("RetryInterval"); }
            set { SetValue("RetryInterval", value); }
        }

        /// <summary>
        /// Passed as the last argument of OpcClientWrapper.Init; default false.
        /// </summary>
        public bool _Property_ReadOnInit
        {
            get { return (bool)GetValue("ReadOnInit"); }
            set { SetValue("ReadOnInit", value); }
        }

        #endregion

        /// <summary>
        /// determines whether the driver is on or off
        /// </summary>
        private bool _DriverOn = true;
        /// <summary>
        /// Maps a channel name to the string form of its node's ID. FillNodeIdMap fills it with
        /// each node Name and, for bit-coded unsigned nodes, one Name&lt;i&gt; entry per bit, all
        /// pointing at the same ID; a node whose Name is already present is skipped, so the first
        /// node with that name wins.
        /// </summary>
        private Dictionary<string, string> _nodeIdMap = new Dictionary<string, string>();

        /// <summary>
        /// Created anew on each InitOpcUaClient run and closed, not set to null, by CleanUp;
        /// SPHandler_NodeWriteRequest returns early only while it is still null.
        /// </summary>
        private OpcClientWrapper _opcUaClient;

        /// <summary>
        /// Recreated on each init. Cancelling it in CleanUp ends the worker thread's loop and makes
        /// _opcUaClient_OnItemChanged drop new events; the token is also handed to
        /// OpcClientWrapper.
        /// </summary>
        private CancellationTokenSource CTS;
        /// <summary>
        /// Held while the node list is trimmed and _nodeIdMap rebuilt, and for the whole of a write
        /// request, so a write never looks up a node while the map is being cleared and refilled.
        /// </summary>
        private object _lockOutputList = new object();

        /// <summary>
        /// Driver start and stop work from the driver switch runs one after another, in the order
        /// it was requested.
        /// </summary>
        private readonly object _lockDriverSwitch = new object();
        /// <summary>
        /// Starts as an already completed task so the first queued switch action runs at once.
        /// </summary>
        private Task _driverSwitchTask = Task.FromResult(true);

        /// <summary>
        /// Chains the action after the switch action queued before it, under a lock so two callers
        /// cannot both continue from the same task. ContinueWith without options runs after the
        /// previous task ends in any state, so one failed step does not block the next. For
        /// requests on, off, on, InitOpcUaClient, CleanUp and InitOpcUaClient run one after another
        /// on the thread pool.
        /// </summary>
        private void RunDriverSwitch(Action action)
        {
            lock (_lockDriverSwitch)
            {
                _driverSwitchTask = _driverSwitchTask.ContinueWith(t => action(), TaskScheduler.Default);
            }
        }

        /// <summary>
        /// Set true by the worker thread when its loop starts and false when the loop ends; CleanUp
        /// polls it to wait for the thread.
        /// </summary>
        bool _monitoredItemsChangedHandleThreadWorking = false;
        Thread _monitoredItemsChangedHandleThread;
        /// <summary>
        /// One queued change event plus the pause the worker thread takes after handling it; delay
        /// stays 0 unless the event arrived during the startup phase.
        /// </summary>
        private class ChangedObjectData
        {
            public MonitoredItemChangedEventArgs data;
            public int delay;

            public ChangedObjectData(MonitoredItemChangedEventArgs d)
            {
                data = d;
            }
        }

        /// <summary>
        /// True from construction and again after each successful connect, until
        /// deactivateStartupPhaseTimer fires 60 seconds later; while true, each queued event
        /// carries _spUpdateDelayOnInit as its delay.
        /// </summary>
        private bool _startupPhase = true;
        /// <summary>
        /// Filled by _opcUaClient_OnItemChanged and drained by the worker thread. InitOpcUaClient
        /// replaces it with an empty queue, so events left over from an earlier session are
        /// discarded.
        /// </summary>
        private ConcurrentQueue<ChangedObjectData> _eventsToHandle = new ConcurrentQueue<ChangedObjectData>();
        /// <summary>
        /// One-shot timer created only on a successful connect; CleanUp detaches its handler,
        /// disables it and drops the reference.
        /// </summary>
        private System.Timers.Timer deactivateStartupPhaseTimer;
        /// <summary>
        /// Events counted since the last init; incremented for each event accepted by
        /// _opcUaClient_OnItemChanged, including events IgnoreEvent later drops, and sent on
        /// MessageCount.
        /// </summary>
        private long _messageCount;

        #region shared properties to set
        /// <summary>
        /// Incoming switch for verbose debugging; SPHandler_DebugVerbose copies its boolean value
        /// into _DebugVerbose.
        /// </summary>
        private SharedProperty _spInDebugVerbose;

        /// <summary>
        /// shared property to send debug messages to clients
        /// </summary>
        private SharedProperty _spOutDebug;

        /// <summary>
        /// sends the current state of the opc client connection
        /// </summary>
        private SharedProperty _spOutConnectionState;

        /// <summary>
        /// used when all components are turned off
        /// </summary>
        private SharedProperty _SPInOutDriverOnOff;

        /// <summary>
        /// counts received messages(change events)
        /// </summary>
        private SharedProperty _spOutMessageCount;

        /// <summary>
        /// Set while CleanUp runs so a cleanup requested in the meantime returns at once instead of
        /// closing the client a second time.
        /// </summary>
        private volatile bool cleanUpRunning = false;
        /// <summary>
        /// Adds full exception chains to error messages and lets verbose-only client debug messages
        /// through to the Debug property.
        /// </summary>
        private bool _DebugVerbose = false;
        /// <summary>
        /// Pause in milliseconds the worker thread takes after each startup-phase event that sent
        /// something; 20 unless the editor or server configuration supplies a value in
        /// InitStaticProperties.
        /// </summary>
        private int _spUpdateDelayOnInit = 20;

        #endregion

        #region set properties
        /// <summary>
        /// Reads the init delay from the editor or server configuration, keeping 20 when neither
        /// applies or the setting is null, then registers the stored properties with their defaults
        /// and the five fixed shared properties: DebugVerbose in, MessageCount, Debug and
        /// ConnectionState out, and SpDriverOnOff both ways.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            object value = null;
            if (AppFunctions.IsEditor())
            {
                value = EditorConfigSettingsManager.Singleton.GetInitDelayForMassDpDrivers();
            }
            else
            {
                if (AppFunctions.IsServer())
                {
                    value = ServerConfigSettingsManager.Singleton.GetInitDelayForMassDpDrivers();
                }
            }
            if (value != null)
            {
                // Convert.ToInt32 accepts any convertible setting value, such as a numeric string;
                // a value it cannot convert throws here.
                _spUpdateDelayOnInit = Convert.ToInt32(value);
            }
            // Defaults: empty node list, deadband check off, default server connection, driver
            // off, no read on init, intervals 30, 60 and 10, per-object subscription off and
            // subscribe-all off.
            AddProperty("Nodes", typeof(OpcUaClientNodeList), (ushort)0, new OpcUaClientNodeList());
            AddProperty("UseInternalDeadbandCheck", typeof(bool), (ushort)0, false);
            AddProperty("ServerEndpoint", typeof(ServerConnection), (ushort)0, new ServerConnection());
            AddProperty("DriverOnOff", typeof(bool), (ushort)0, false);
            AddProperty("ReadOnInit", typeof(bool), (ushort)0, false);
            AddProperty("ConnectionCheckInterval", typeof(int), (ushort)0, 30);
            AddProperty("SessionTimeout", typeof(int), (ushort)0, 60);
            AddProperty("RetryInterval", typeof(int), (ushort)0, 10);
            AddProperty("PerformSubscriptionPerObject", typeof(bool), (ushort)0, false);
            AddProperty("SubscribeAllObjects", typeof(bool), (ushort)0, false);


            // DebugVerbose accepts a plain bool or a DataPointBooleanValue; SPHandler_DebugVerbose
            // checks the value with SydefenValueChecker before converting it.
            _spInDebugVerbose = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "DebugVerbose", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_DebugVerbose), null, true);
            _spOutMessageCount = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "MessageCount", typeof(string), null, true);
            _spOutDebug = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "Debug", typeof(string), null, true);
            _spOutConnectionState = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "ConnectionState", typeof(bool), null, true);
            // SpDriverOnOff sends a DataPointBooleanValue and accepts either type; incoming values
            // go to SPHandler_DriverOnOff, which queues a connect or a cleanup.
            _SPInOutDriverOnOff = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "SpDriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_DriverOnOff), null, true);

        }
        #endregion

        #region component and communication functions 
        /// <summary>
        /// Starts the connection on a thread-pool task when the driver is on, so this call returns
        /// before the connect finishes; otherwise it only reports the connection as down. Either
        /// way the current driver state is published so clients see it.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            if (_DriverOn)
            {
                // This start is not queued on _driverSwitchTask, so a switch request arriving now
                // can run alongside it.
                Task.Factory.StartNew(() => InitOpcUaClient());
            }
            else
            {
                _spOutConnectionState.SendValue(new DataPointBooleanValue(false));
            }

            _SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverOn));
        }

        /// <summary>
        /// Turns a shared property's internal name into a display name: dots become '#', a known
        /// trailing suffix is replaced by its localized text from PDRes, and a bit index in angle
        /// brackets is kept at the end. The result is stored on spinf and copied to the shared
        /// property when one with that name exists.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (string.IsNullOrEmpty(spName) || spinf == null)
                return;

            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
            // '#' is replaced first so characters that were already '#' become '_' and only former
            // dots end up as '#'; for example "A#B.C" becomes "A_B#C". The suffix constants are
            // compared with their dots removed for the same reason.
            string channelName = spName.Replace("#", "_").Replace(".", "#");
            string channelSuffix = "";

            // Bit channels end in '>' with the index after the value suffix. bitSuffix runs from
            // the last '<' to the end, for example "<3>"; the name is cut at the last value suffix
            // and the localized value text plus "<3>" is appended.
            if (channelName.EndsWith(">"))
            {
                channelSuffix = PDRes.GetString("OpcUaClient.CHANNEL_SUFFIX_VALUE");
                string bitSuffix = channelName.Substring(channelName.LastIndexOf("<"), channelName.Length - channelName.LastIndexOf("<"));
                channelName = channelName.Substring(0, channelName.LastIndexOf(OpcUaClientNode.SUFFIX_VALUE.Replace(".", ""))) + channelSuffix + bitSuffix;
            }
            // Plain value channel: everything from the last occurrence of the value suffix on is
            // dropped and the localized value text appended.
            if (channelName.EndsWith(OpcUaClientNode.SUFFIX_VALUE.Replace(".", "")))
            {
                channelSuffix = PDRes.GetString("OpcUaClient.CHANNEL_SUFFIX_VALUE");
                channelName = channelName.Substring(0, channelName.LastIndexOf(OpcUaClientNode.SUFFIX_VALUE.Replace(".", ""))) + channelSuffix;
            }

            // Only the first matching suffix in this chain is replaced; a name matching none keeps
            // its '#'-converted form.
            if (channelName.EndsWith(OpcUaClientNode.SUFFIX_STATUS_BAD.Replace(".", "")))
            {
                channelSuffix = PDRes.GetString("OpcUaClient.CHANNEL_SUFFIX_BAD");
                channelName = channelName.Substring(0, channelName.LastIndexOf(OpcUaClientNode.SUFFIX_STATUS_BAD.Replace(".", ""))) + channelSuffix;
            }
            else if (channelName.EndsWith(OpcUaClientNode.SUFFIX_STATUS_GOOD.Replace(".", "")))
            {
                channelSuffix = PDRes.GetString("OpcUaClient.CHANNEL_SUFFIX_GOOD");
                channelName = channelName.Substring(0, channelName.LastIndexOf(OpcUaClientNode.SUFFIX_STATUS_GOOD.Replace(".", ""))) + channelSuffix;
            }
            else if (channelName.EndsWith(OpcUaClientNode.SUFFIX_SERVER_TIMESTAMP.Replace(".", "")))
            {
                channelSuffix = PDRes.GetString("OpcUaClient.CHANNEL_SUFFIX_SERVER_TIMESTAMP");
                channelName = channelName.Substring(0, channelName.LastIndexOf(OpcUaClientNode.SUFFIX_SERVER_TIMESTAMP.Replace(".", ""))) + channelSuffix;
            }
            else if (channelName.EndsWith(OpcUaClientNode.SUFFIX_SOURCE_TIMESTAMP.Replace(".", "")))
            {
                channelSuffix = PDRes.GetString("OpcUaClient.CHANNEL_SUFFIX_SOURCE_TIMESTAMP");
                channelName = channelName.Substring(0, channelName.LastIndexOf(OpcUaClientNode.SUFFIX_SOURCE_TIMESTAMP.Replace(".", ""))) + channelSuffix;
            }
            else if (channelName.EndsWith(OpcUaClientNode.SUFFIX_STATUS_INFO.Replace(".", "")))
            {
                channelSuffix = PDRes.GetString("OpcUaClient.CHANNEL_SUFFIX_STATUS_INFO");
                channelName = channelName.Substring(0, channelName.LastIndexOf(OpcUaClientNode.SUFFIX_STATUS_INFO.Replace(".", ""))) + channelSuffix;
            }
            else if (channelName.EndsWith(OpcUaClientNode.SUFFIX_STATUS_STRING.Replace(".", "")))
            {
                channelSuffix = PDRes.GetString("OpcUaClient.CHANNEL_SUFFIX_STATUS_STRING");
                channelName = channelName.Substring(0, channelName.LastIndexOf(OpcUaClientNode.SUFFIX_STATUS_STRING.Replace(".", ""))) + channelSuffix;
            }
            else if (channelName.EndsWith(OpcUaClientNode.SUFFIX_UNCERTAIN.Replace(".", "")))
            {
                channelSuffix = PDRes.GetString("OpcUaClient.CHANNEL_SUFFIX_UNCERTAIN");
                channelName = channelName.Substring(0, channelName.LastIndexOf(OpcUaClientNode.SUFFIX_UNCERTAIN.Replace(".", ""))) + channelSuffix;
            }
            spinf.DisplayName = channelName;

            // spinf receives the name in every case; the shared property is renamed only when it
            // exists and the name is not empty.
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }

        }

        public override bool ShowInDataPointListWindow() {
            return true;
        }

        /// <summary>
        /// Delegates the description of this connection's data points to
        /// OpcUaConnectionComponentInfoCreator, passing this component and the lazily built list.
        /// </summary>
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return OpcUaConnectionComponentInfoCreator.Create(this, lst);
        }


        #endregion

        #region init Functions
        /// <summary>
        /// For every configured node registers eight shared properties: Value, the only one with a
        /// receiving type and the write handler SPHandler_NodeWriteRequest, and send-only Bad,
        /// Good, StatusInfo, StatusString, Uncertain, ServerTimestamp and SourceTimestamp. A
        /// failure for one node is logged and the loop continues with the next node.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            foreach (OpcUaClientNode n in _PropertyNodes.Values)
            {
                try
                {
                    // The Value property's sending and receiving types come from the node, so they
                    // follow its configured data type.
                    SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), n.Name + ".Value", n.GetTypeSending(), n.GetTypeReceiving(), new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_NodeWriteRequest), null, false);
                    SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), n.Name + ".Bad", typeof(bool), null, null, null, false);
                    SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), n.Name + ".Good", typeof(bool), null, null, null, false);
                    SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), n.Name + ".StatusInfo", typeof(byte), null, null, null, false);
                    SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), n.Name + ".StatusString", typeof(string), null, null, null, false);
                    SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), n.Name + ".Uncertain", typeof(bool), null, null, null, false);
                    SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), n.Name + ".ServerTimestamp", typeof(DateTime), null, null, null, false);
                    SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), n.Name + ".SourceTimestamp", typeof(DateTime), null, null, null, false);


                    // auto create bit decomposer
                    if (n.BitCoding)
                    {
                        // Only the four unsigned types get bit channels: Byte 8, UInt16 16, UInt32
                        // 32, UInt64 64; any other type leaves length 0 and creates none even with
                        // BitCoding set. A UInt16 node gets sixteen properties ending "Value<0>"
                        // to "Value<15>", each with the Value property's types and write handler.
                        int length = 0;

                        if (n.DataType == OpcUaNodeDataTypes.Byte) length = 8;
                        if (n.DataType == OpcUaNodeDataTypes.UInt16) length = 16;
                        if (n.DataType == OpcUaNodeDataTypes.UInt32) length = 32;
                        if (n.DataType == OpcUaNodeDataTypes.UInt64) length = 64;

                        for (int i = 0; i < length; i++)
                        {
                            SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), n.GetName() + ".Value<" + i.ToString() + ">", n.GetTypeSending(), n.GetTypeReceiving(), new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_NodeWriteRequest), null, false);
                        }
                    }

                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("OPC-UA - Error creating shared properties for object " + n.Name + " (" + n.ExpandedNodeIdString + "): " + ex.Message);
                }
            }

        }

        /// <summary>
        /// Links each node to the SPID of a shared property whose internal name equals the node's
        /// name, copies the stored driver switch into _DriverOn, rebuilds _nodeIdMap and hands the
        /// server endpoint to the node list.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            // Need that to to write values by node
            foreach (OpcUaClientNode n in _PropertyNodes.Values)
            {
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(n.Name);
                // Nodes without such a property keep their current SPID.
                if (sp != null)
                {
                    n.SPID = sp.SPID;
                }
            }

            _DriverOn = _Property_DriverOnOff;

            FillNodeIdMap();
            _PropertyNodes.ServerEndpoint = _PropertyServerConnection;
        }
        #endregion

        #region on off functions

        /// <summary>
        /// Stops the running session: cancels the token, waits briefly for the worker thread, stops
        /// the startup timer, detaches the client events and closes the client, then reports the
        /// connection as down. Exceptions are logged, and since the catch does not rethrow, the
        /// guard flag is reset afterwards in every case.
        /// </summary>
        private void CleanUp(OpcUaClientNodeList nodeList)
        {
            if (cleanUpRunning)
                return;

            cleanUpRunning = true;
            SimpleTrace.Info("Component CleanUp started: " + Name);

            // Start tick in milliseconds, used only for the duration logged at the end.
            int currentTime = Environment.TickCount;
            try
            {
                PrintDebugMessage("Cleanup started.");

                // Cancelling first stops the worker loop and makes _opcUaClient_OnItemChanged drop
                // events before the client is closed; CTS is null when no init has run yet, hence
                // the null check.
                CTS?.Cancel();

                //stop handleEventQueue
                var currentTimeout = Environment.TickCount;


                // Waits at most about 500 ms, checking every 100 ms. The worker notices
                // cancellation only after draining the queue and taking its 50 ms pause, so a
                // backlog of startup-phase events with their delays can outlast this wait.
                while (_monitoredItemsChangedHandleThreadWorking && !TimeFunctions.IsTimeoutEllapsed(currentTimeout, 500)) {
                    Thread.Sleep(100);
                }
                if (_monitoredItemsChangedHandleThreadWorking) {
                    _monitoredItemsChangedHandleThread?.Abort();
                }
              
                if (deactivateStartupPhaseTimer != null)
                {
                    deactivateStartupPhaseTimer.Elapsed -= new ElapsedEventHandler(DeactivateStartupPhaseTimer_Elapsed);
                    deactivateStartupPhaseTimer.Enabled = false;
                    deactivateStartupPhaseTimer = null;
                }
                // Handlers are detached before Close so notifications raised while closing no
                // longer reach this component.
                if (_opcUaClient != null)
                {
                    _opcUaClient.OnDebug -= _opcUaClient_OnDebug;
                    _opcUaClient.OnItemChanged -= _opcUaClient_OnItemChanged;
                    _opcUaClient.OnConnection -= _opcUaClient_OnConnection;
                    _opcUaClient.Close();
                }

                // Reports the connection as down even when no client was ever created.
                _spOutConnectionState?.SendValue(false);
                PrintDebugMessage("Cleanup done.");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }


            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", Name, Environment.TickCount - currentTime));
            // Reset after the catch so the next cleanup can run even when this one threw.
            cleanUpRunning = false;

        }

        /// <summary>
        /// Only refreshes the runtime flag from the stored setting; the connection itself is
        /// started later in SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();

            _DriverOn = _Property_DriverOnOff;
        }

        /// <summary>
        /// Hands a clone of the node list to CleanUp on a background task and calls base.TurnOff
        /// without waiting for the cleanup to finish.
        /// </summary>
        public override void TurnOff()
        {
            OpcUaClientNodeList nodeList = (OpcUaClientNodeList)_PropertyNodes.Clone();

            Task.Factory.StartNew(() => CleanUp(nodeList));

            base.TurnOff();
        }

        /// <summary>
        /// As in TurnOff, cleanup runs in the background while the base simulation stop proceeds.
        /// </summary>
        public override void SimulationOff()
        {
            OpcUaClientNodeList nodeList = (OpcUaClientNodeList)_PropertyNodes.Clone();

            Task.Factory.StartNew(() => CleanUp(nodeList));

            base.SimulationOff();
        }

        #endregion

        #region setproperty functions
        /// <summary>
        /// Lets the base class handle the property first; only when it returns false is the name
        /// matched against this component's properties. An unknown name keeps the base result and
        /// its error message.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool result = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!result)
            {
                if (sInternalPropertyName == "DriverOnOff") result = TriggerDriverOnOff(value, ref errorMessage);

                else if (sInternalPropertyName == "Nodes") result = TriggerNodelistChanged(value, ref errorMessage);
                else if (sInternalPropertyName == "ServerEndpoint") result = TriggerServerEndpointChanged(value, ref errorMessage);
                else if (sInternalPropertyName == "ConnectionCheckInterval") result = TriggerConnectioncheckInterval(value, ref errorMessage);
                else if (sInternalPropertyName == "SessionTimeout") result = TriggerSessionTimeout(value, ref errorMessage);
                else if (sInternalPropertyName == "RetryInterval") result = TriggerRetryInterval(value, ref errorMessage);
                else if (sInternalPropertyName == "PerformSubscriptionPerObject") result = TriggerPerformSubscriptionPerObject(value, ref errorMessage);
                else if (sInternalPropertyName == "SubscribeAllObjects") result = TriggerSubscribeAllObject(value, ref errorMessage);
                else if (sInternalPropertyName == "UseInternalDeadbandCheck") result = TriggerUseInternalDeadbandCheck(value, ref errorMessage);
                else if (sInternalPropertyName == "ReadOnInit") result = TriggerReadOnInit(value, ref errorMessage);
            }

            return result;
        }


        /// <summary>
        /// Convert.ToBoolean also accepts strings such as "True" and numbers, where non-zero is
        /// true; a value it cannot convert throws, which is logged, copied to ErrorMessage and
        /// reported as false.
        /// </summary>
        public bool TriggerUseInternalDeadbandCheck(object Value, ref string ErrorMessage)
        {
            bool result = false;

            try
            {
                _Property_UseInternalDeadbandCheck = Convert.ToBoolean(Value);
                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return result;
        }


        /// <summary>
        /// Same conversion rules as TriggerUseInternalDeadbandCheck; the new value is used at the
        /// next InitOpcUaClient run when the nodes to subscribe are chosen.
        /// </summary>
        public bool TriggerSubscribeAllObject(object Value, ref string ErrorMessage)
        {
            bool result = false;

            try
            {
                _PropertySubscribeAllObject = Convert.ToBoolean(Value);
                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return result;
        }



        /// <summary>
        /// Takes effect when the next client is created, through
        /// OpcClientSettings.PerformSubscriptionPerObject.
        /// </summary>
        public bool TriggerPerformSubscriptionPerObject(object Value, ref string ErrorMessage)
        {
            bool result = false;

            try
            {
                _PropertyPerformSubscriptionPerObject = Convert.ToBoolean(Value);
                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return result;
        }


        /// <summary>
        /// Unboxing with (int) needs a boxed int exactly: a boxed long, double or string throws
        /// InvalidCastException, so the property is left unchanged and the method returns false
        /// with the message. The two interval setters below behave the same way.
        /// </summary>
        public bool TriggerSessionTimeout(object Value, ref string ErrorMessage)
        {
            bool result = false;

            try
            {
                _PropertySessionTimeout = (int)Value;
                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return result;
        }

        public bool TriggerRetryInterval(object Value, ref string ErrorMessage)
        {
            bool result = false;

            try
            {
                _PropertyRetryInterval = (int)Value;
                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return result;
        }


        public bool TriggerConnectioncheckInterval(object Value, ref string ErrorMessage)
        {
            bool result = false;

            try
            {
                _PropertyConnectionCheckInterval = (int)Value;
                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// (bool) requires a boxed bool; any other type fails the same way as the int setters.
        /// </summary>
        public bool TriggerReadOnInit(object Value, ref string ErrorMessage)
        {
            bool result = false;

            try
            {
                _Property_ReadOnInit = (bool)Value;
                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Updates the stored setting and the runtime flag only; this method neither connects nor
        /// runs a cleanup. While _DriverOn is false, write requests are dropped.
        /// </summary>
        public bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool result = false;

            try
            {
                _Property_DriverOnOff = (bool)Value;
                _DriverOn = _Property_DriverOnOff;
                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Stores the new endpoint and copies it into the node list; a running client was created
        /// from the earlier value in InitOpcUaClient.
        /// </summary>
        private bool TriggerServerEndpointChanged(object value, ref string errorMessage)
        {
            bool result = false;

            try
            {
                _PropertyServerConnection = (ServerConnection)value;

                _PropertyNodes.ServerEndpoint = _PropertyServerConnection;

                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Under _lockOutputList, lets OpcUaClientNodeSharedPropertyCandidateListTrimmer reconcile
        /// the shared properties with the new and current node lists and rebuilds _nodeIdMap from
        /// _PropertyNodes; a failure there is swallowed, so the change is still reported as
        /// successful. The endpoint stored in the new list is then copied onto the current list.
        /// </summary>
        private bool TriggerNodelistChanged(object value, ref string errorMessage)
        {
            bool result = false;

            try
            {
                OpcUaClientNodeList newNodeList = (OpcUaClientNodeList)value;

                //// cleanup stale properties
                lock(_lockOutputList) {
                    try
                    {
                        OpcUaClientNodeSharedPropertyCandidateListTrimmer.Trim(GetID,
                            base.SharedProperties,
                            SPHandler_NodeWriteRequest,
                            newNodeList, _PropertyNodes,
                            ComponentCommunicationFacade.Singleton);
                        FillNodeIdMap();
                    } 
                    catch (Exception)
                    { 
                    }
                }

                //copy the server endpoint configuration from the nodelist to the serverendpoint-property to update node settings in runtime
                _PropertyNodes.ServerEndpoint = newNodeList.ServerEndpoint;

                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.Message;
            }

            return result;
        }


        /// <summary>
        /// Rebuilds the channel-to-node map from scratch. Example: a bit-coded Byte node named
        /// "Valve" with ID 7 yields "Valve" plus "Valve&lt;0&gt;" through "Valve&lt;7&gt;", all
        /// mapped to "7"; nodes of other types get only their plain name.
        /// </summary>
        void FillNodeIdMap()
        {
            _nodeIdMap.Clear();
            foreach (OpcUaClientNode n in _PropertyNodes.Values)
            {
                if (!_nodeIdMap.ContainsKey(n.Name))
                {
                    _nodeIdMap.Add(n.Name, n.ID.ToString());

                    // add mapping for bit decomposing
                    if (n.BitCoding)
                    {
                        int length = 0;

                        if (n.DataType == OpcUaNodeDataTypes.Byte) length = 8;
                        if (n.DataType == OpcUaNodeDataTypes.UInt16) length = 16;
                        if (n.DataType == OpcUaNodeDataTypes.UInt32) length = 32;
                        if (n.DataType == OpcUaNodeDataTypes.UInt64) length = 64;

                        for (int i = 0; i < length; i++)
                        {
                            _nodeIdMap.Add(n.Name + "<" + i.ToString() + ">", n.ID.ToString());
                        }
                    }

                }
            }
        }
        #endregion

        #region spHandler functions
        /// <summary>
        /// Values that are not boolean are ignored; conversion errors are only logged.
        /// </summary>
        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    _DebugVerbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error("OPCUA SPHandler_DebugVerbose() Exception: " + e.Message);
            }
        }

        /// <summary>
        /// Acts only on a change of state: on while off queues InitOpcUaClient, off while on queues
        /// CleanUp with a clone of the node list, and a repeated value does nothing. _DriverOn is
        /// updated at once, before the queued work runs, so write requests are refused as soon as
        /// the off request arrives.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool OnOff = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                    if (OnOff && !_DriverOn)
                    {
                        RunDriverSwitch(() => InitOpcUaClient());
                    }
                    else if (!OnOff && _DriverOn)
                    {
                        OpcUaClientNodeList nodeList = (OpcUaClientNodeList)_PropertyNodes.Clone();
                        RunDriverSwitch(() => CleanUp(nodeList));
                        PrintDebugMessage("Cleanup initiated.");
                    }

                    _DriverOn = OnOff;
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error("OPCUA SPHandler_DriverOnOff() Exception: " + e.Message);
            }
        }

        /// <summary>
        /// Handles a write from the network to a Value channel. The node is found by cutting the
        /// property name at the last value suffix and looking the rest up in _nodeIdMap, and only
        /// nodes set to Write or ReadWrite are written. A plain channel converts the value to the
        /// node's data type and writes it; a bit channel reads the current value, changes one bit
        /// and writes the whole value back. Errors go to the Debug property and the trace.
        /// </summary>
        private void SPHandler_NodeWriteRequest(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Writes are dropped while the driver is off, for null values, and before the first
            // client exists.
            if (!_DriverOn || value == null || _opcUaClient==null)
                return;

            lock(_lockOutputList) {
                try
                {
                    string channelName = "";
                    bool handleBitAccess = false;

                    try
                    {
                        // If the name lacks the value suffix, LastIndexOf gives -1 and Substring
                        // throws; the catch logs it, channelName stays empty and the method
                        // returns below. Bit access is recognized when the text from the suffix on
                        // contains both '<' and '>'.
                        int suffixPos = sharedProperty.Name.LastIndexOf(OpcUaClientNode.SUFFIX_VALUE);
                        channelName = sharedProperty.Name.Substring(0, suffixPos);
                        string suffix = sharedProperty.Name.Substring(suffixPos, sharedProperty.Name.Length - suffixPos);
                        handleBitAccess = suffix.Contains("<") && suffix.Contains(">");
                    }
                    catch (Exception ex)
                    {
                        string msg = "SPHandler_NodeWriteRequest Exception getting channel name: ";
                        if (_DebugVerbose)
                        {
                            msg += ExceptionHelper.GetaAllMessages(ex);
                        }
                        else
                        {
                            msg += ex.Message;
                        }
                        PrintDebugMessage(msg);
                        SimpleTrace.Error("OPC-UA-Client: " + msg);
                    }

                    if (channelName == "") return;

                    if (_nodeIdMap.ContainsKey(channelName))
                    {
                        // The map stores the node ID as a string, which is the key used with this
                        // indexer.
                        OpcUaClientNode opcNode = _PropertyNodes[_nodeIdMap[channelName]];

                        if (opcNode.DataDirection == OpcNodeDataDirection.Write || opcNode.DataDirection == OpcNodeDataDirection.ReadWrite)
                        {
                            if (!handleBitAccess)
                            {
                                // A null result from Helper.ConvertValue means the value could not
                                // be converted, and nothing is written.
                                object sendValue = Helper.ConvertValue(value, opcNode.DataType);

                                if (sendValue != null)
                                {
                                    _opcUaClient.WriteValue(opcNode.ExpandedNodeIdString, sendValue);
                                }
                                else
                                {
                                    string msg = "NodeWriteRequest - Can not Convert value to send (only bool/numeric/string supported)";
                                    PrintDebugMessage(msg);
                                    SimpleTrace.Error("OPC-UA-Client: " + msg);
                                }
                            }
                            else
                            {
                                // Bit channels accept only boolean values; anything else is
                                // ignored without a message.
                                if (SydefenValueChecker.IsBoolean(value))
                                {
                                    bool BitValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                                    object CurrentAndNewValue = null;

                                    try
                                    {
                                        // Reads the node's current value from the server first so
                                        // the other bits are written back unchanged; a failed read
                                        // leaves CurrentAndNewValue null and nothing is written.
                                        CurrentAndNewValue = Helper.ConvertValue(_opcUaClient.ReadValue(opcNode.ExpandedNodeIdString), opcNode.DataType);
                                    }
                                    catch (Exception ex)
                                    {
                                        string msg = "SPHandler_NodeWriteRequest Exception handling bit access value (reading current value): ";
                                        if (_DebugVerbose)
                                        {
                                            msg += ExceptionHelper.GetaAllMessages(ex);
                                        }
                                        else
                                        {
                                            msg += ex.Message;
                                        }
                                        PrintDebugMessage(msg);
                                        SimpleTrace.Error("OPC-UA-Client: " + msg);
                                    }

                                    if (CurrentAndNewValue != null)
                                    {
                                        try
                                        {
                                            string channel = sharedProperty.Name;
                                            // Takes the text between the last '<' and the last
                                            // '>', so a name ending "Value<12>" gives bit index
                                            // 12; a non-numeric or out-of-range index makes
                                            // Convert.ToByte throw, which is logged below.
                                            string suffix = channel.Substring(channel.LastIndexOf('<') + 1, channel.LastIndexOf('>') - channel.LastIndexOf('<') - 1);
                                            byte suffixValue = Convert.ToByte(suffix);

                                            switch (opcNode.DataType)
                                            {
                                                case OpcUaNodeDataTypes.Byte:
                                                    Byte currentByteValueBool = (byte)CurrentAndNewValue;

                                                    // Clears the bit, then sets it if BitValue is true.
                                                    // Example: current 165 (1010 0101), bit 1, true: 165
                                                    // & ~2 = 165, then 165 | 2 = 167; with bit 0 and
                                                    // false, 165 & ~1 = 164.
                                                    currentByteValueBool = (byte)(currentByteValueBool & ~(1 << suffixValue));

                                                    if (BitValue)
                                                        currentByteValueBool = (byte)(currentByteValueBool | (1 << suffixValue));

                                                    _opcUaClient.WriteValue(opcNode.ExpandedNodeIdString, currentByteValueBool);
                                                    break;
                                                case OpcUaNodeDataTypes.UInt16:
                                                    // Unboxing expects ConvertValue to have returned
                                                    // exactly the node's type; a different boxed type
                                                    // throws and is logged below.
                                                    UInt16 currentWordValue = (UInt16)CurrentAndNewValue;
                                                    currentWordValue = (UInt16)(currentWordValue & ~(1 << suffixValue));

                                                    if (BitValue)
                                                        currentWordValue = (UInt16)(currentWordValue | (1 << suffixValue));

                                                    _opcUaClient.WriteValue(opcNode.ExpandedNodeIdString, currentWordValue);
                                                    break;
                                                case OpcUaNodeDataTypes.UInt32:
                                                    UInt32 currentInt32Value = (UInt32)CurrentAndNewValue;

                                                    currentInt32Value = (UInt32)(currentInt32Value & ~(1 << suffixValue));

                                                    if (BitValue)
                                                        currentInt32Value = (UInt32)(currentInt32Value | (1 << suffixValue));

                                                    _opcUaClient.WriteValue(opcNode.ExpandedNodeIdString, currentInt32Value);
                                                    break;
                                                case OpcUaNodeDataTypes.UInt64:
                                                    UInt64 currentInt64Value = (UInt64)CurrentAndNewValue;

                                                    // 1UL is used so that bit indices 32 to 63 shift a
                                                    // 64-bit value; the smaller types use an int shift.
                                                    currentInt64Value = (UInt64)(currentInt64Value & ~(1UL << suffixValue));

                                                    if (BitValue)
                                                        currentInt64Value = (UInt64)(currentInt64Value | (1UL << suffixValue));

                                                    _opcUaClient.WriteValue(opcNode.ExpandedNodeIdString, currentInt64Value);
                                                    break;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            string msg = string.Format("SPHandler_NodeWriteRequest Exception handling bit access value ({0}): ", CurrentAndNewValue);
                                            if (_DebugVerbose)
                                            {
                                                msg += ExceptionHelper.GetaAllMessages(ex);
                                            }
                                            else
                                            {
                                                msg += ex.Message;
                                            }
                                            PrintDebugMessage(msg);
                                            SimpleTrace.Error("OPC-UA-Client: " + msg);
                                        }
                                    }
                                }
                            }
                        }


                    }
                    else
                    {
                        SimpleTrace.Error("OPC UA Client: can not find SP channel " + sharedProperty.Name);
                    }
                }
                catch (Exception ex)
                {
                    string msg = "SPHandler_NodeWriteRequest Exception: ";
                    if (_DebugVerbose)
                    {
                        msg += ExceptionHelper.GetaAllMessages(ex);
                    }
                    else
                    {
                        msg += ex.Message;
                    }
                    PrintDebugMessage(msg);
                    SimpleTrace.Error("OPC-UA-Client: " + msg);
                }
            }
        }
        #endregion

        #region internal functions
        /// <summary>
        /// Chooses the nodes to subscribe to: all of them, or only those with at least one shared
        /// property bound on the network. It then creates a fresh queue, token and client and
        /// connects. The startup timer is started only when the initial connect succeeds; the
        /// handler thread is always started.
        /// </summary>
        private void InitOpcUaClient()
        {   
            SimpleTrace.Info("Component Init started: " + Name);
            int currentTime = Environment.TickCount;
            try
            {
                PrintDebugMessage("Init OPC component.");

                // The counter restarts with each session and the reset is published at once.
                _messageCount = 0;
                _spOutMessageCount.SendValue(0);

                try
                {
                    // Keyed by node ID. Add throws on a duplicate ID, which skips the rest of this
                    // setup, including the client and the worker thread, and is only logged.
                    Dictionary<int, Definitions.OPC.OpcNode> nodesToConnect = new Dictionary<int, Definitions.OPC.OpcNode>();

                    foreach (OpcUaClientNode n in _PropertyNodes.Values)
                    {
                        if (_PropertySubscribeAllObject)
                        {
                            nodesToConnect.Add(n.ID, n);
                        }
                        else
                        {
                            if (CheckIsNodeUsed(n))
                            {
                                nodesToConnect.Add(n.ID, n);
                            }
                        }
                    }


                    // A new queue and token are created before the client so its first events land
                    // in the new queue and a token cancelled by an earlier CleanUp does not stop
                    // the new worker.
                    _eventsToHandle = new ConcurrentQueue<ChangedObjectData>();
                    CTS = new CancellationTokenSource();
                    _opcUaClient = new OpcClientWrapper(OpcClientWrapper.OpcType.Client, OpcClientWrapper.OpcImplementation.OpcUa, _PropertyServerConnection, CTS.Token);

                    _opcUaClient.OnDebug += _opcUaClient_OnDebug;
                    _opcUaClient.OnItemChanged += _opcUaClient_OnItemChanged;
                    _opcUaClient.OnConnection += _opcUaClient_OnConnection;


                    // The current property values are read here, so changes to the intervals or
                    // the subscription mode take effect on the next init.
                    var connectionSettings = new Sydefen.ComponentUtils.OPC.Client.OpcClientSettings() { ConnectionCheckIntervalS = _PropertyConnectionCheckInterval, PerformSubscriptionPerObject=_PropertyPerformSubscriptionPerObject, RetryIntervalS = _PropertyRetryInterval, TimeoutS = _PropertySessionTimeout };


                    // Init returns whether the connection came up; the result goes straight to
                    // ConnectionState, and later changes arrive through _opcUaClient_OnConnection.
                    var isConnected = _opcUaClient.Init(nodesToConnect, connectionSettings, _Property_ReadOnInit);

                    _spOutConnectionState.SendValue(isConnected);

                    if (isConnected)
                    {
                        PrintDebugMessage("Connected.");

                        _startupPhase = true;
                        // One-shot timer (AutoReset false): after 60 s it clears _startupPhase,
                        // ending the per-event delay.
                        deactivateStartupPhaseTimer = new System.Timers.Timer();
                        deactivateStartupPhaseTimer.AutoReset = false;
                        deactivateStartupPhaseTimer.Enabled = true;
                        deactivateStartupPhaseTimer.Interval = 60 * 1000;
                        deactivateStartupPhaseTimer.Elapsed += new ElapsedEventHandler(DeactivateStartupPhaseTimer_Elapsed);
                    }
                    else
                    {
                        PrintDebugMessage("Not connected.");
                    }

                    // The worker thread starts whether or not the connect succeeded, so it is
                    // ready for events whenever the client reports them; it runs at the lowest
                    // priority.
                    _monitoredItemsChangedHandleThread = new Thread(() => monitoredItemsChangedHandleThreadFunction(CTS.Token));
                    _monitoredItemsChangedHandleThread.Priority = ThreadPriority.Lowest;
                    _monitoredItemsChangedHandleThread.Start();
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);
                }

                PrintDebugMessage("Init done.");
                SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, Environment.TickCount - currentTime));
            }
            catch { }
        }

        /// <summary>
        /// Relays each connection change from the client to ConnectionState and to the Debug
        /// property.
        /// </summary>
        private void _opcUaClient_OnConnection(ConnectionEventArgs Args)
        {
            _spOutConnectionState.SendValue(Args.Connected);
            PrintDebugMessage($"Connection state changed to <{Args.Connected}>: {Args.Info}");
        }

        /// <summary>
        /// Fires once, 60 s after a successful connect; events queued afterwards carry no delay.
        /// </summary>
        private void DeactivateStartupPhaseTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _startupPhase = false;
        }

        /// <summary>
        /// Sends to the Debug property; messages marked verboseOnly pass only while _DebugVerbose
        /// is set.
        /// </summary>
        private void PrintDebugMessage(string message, bool verboseOnly=false)
        {
            if(!verboseOnly || _DebugVerbose)
            {
                if (_spOutDebug != null)
                {
                    _spOutDebug.SendValue(message);
                }
            }
        }

        /// <summary>
        /// Runs for each change the client reports: drops it once the token is cancelled, counts
        /// it, gives it the startup delay while the startup phase lasts, and queues it for the
        /// worker thread, so no handling happens inside the client's callback.
        /// </summary>
        private void _opcUaClient_OnItemChanged(MonitoredItemChangedEventArgs Args)
        {
            if (CTS.IsCancellationRequested)
                return;

            if (_spOutMessageCount != null)
            {
                _spOutMessageCount.SendValue(++_messageCount);
            }

            ChangedObjectData data = new ChangedObjectData(Args);

            if(_startupPhase) { 
                data.delay = _spUpdateDelayOnInit;
            }

            _eventsToHandle.Enqueue(data);
        }

        private void _opcUaClient_OnDebug(DebugEventArgs Args)
        {
            PrintDebugMessage(Args.Message, Args.VerboseOnly);
        }

        /// <summary>
        /// Worker loop: drains the queue completely, then pauses 50 ms and checks the token again.
        /// After an event that sent at least one value it sleeps for that event's delay, which
        /// paces output during startup: 100 such events at the default 20 ms take at least 2 s.
        /// Exceptions are swallowed so one bad event does not end the loop.
        /// </summary>
        void monitoredItemsChangedHandleThreadFunction(CancellationToken token)
        {
           
            _monitoredItemsChangedHandleThreadWorking = true;
            while (!token.IsCancellationRequested)
            {
                try
                {
                    while (_eventsToHandle.Count > 0)
                    {
                        ChangedObjectData data;
                        if (_eventsToHandle.TryDequeue(out data))
                        {
                            bool objectChanged = HandleObjectChange(data.data);

                            if (objectChanged && data.delay > 0)
                            {
                                Thread.Sleep(data.delay);
                            }
                        }
                        else
                        {
                            // TryDequeue fails only if the queue emptied between the count check
                            // and the call; the short pause avoids spinning.
                            Thread.Sleep(20);
                        }
                    }
                }
                catch { }
                Thread.Sleep(50);
            }
            _monitoredItemsChangedHandleThreadWorking = false;
        }


        /// <summary>
        /// Publishes one change to the node's shared properties and returns whether anything was
        /// sent, which the worker uses to decide whether to pause. Only properties bound on the
        /// network (NETID above 0) receive values. An event IgnoreEvent drops sends nothing, and an
        /// unsuccessful notification sends only StatusInfo.
        /// </summary>
        bool HandleObjectChange(MonitoredItemChangedEventArgs e)
        {
            bool objectChanged = false;

            if (e.Node is OpcUaClientNode)
            {
                OpcUaClientNode opcUaNode = (OpcUaClientNode)e.Node;

                if (!IgnoreEvent(e))
                {

                    // StatusInfo is sent before the success check so clients see the status even
                    // when no usable value came with it.
                    SharedProperty prop = GetSharedPropertyByInternalName(opcUaNode.Name + OpcUaClientNode.SUFFIX_STATUS_INFO);

                    if (prop != null && prop.NETID > 0)
                    {
                        objectChanged = true;
                        prop.SendValue((byte)(int)e.StatusInfo);
                    }

                	if (!e.Succeeded)
                	{
                        PrintDebugMessage("Got unsuccessfull data change notification for node " + opcUaNode.Name + ": " + e.Info);
                		return false; // e.g. no internet connection, cnc not connected..., no need to transfer disturbing bad values
                	}

                    // get values for communication over the interface and perform update actions

                    prop = GetSharedPropertyByInternalName(opcUaNode.Name + OpcUaClientNode.SUFFIX_VALUE);
                    if(_DebugVerbose)
                        PrintDebugMessage($"New Value received for node {opcUaNode.Name}: {e.Value}");

                    if (prop != null && prop.NETID > 0)
                    {
                        objectChanged = true;
                        prop.SendValue(e.Value);
                    }
                    // A missing Value property is logged for every event of that node, but the
                    // status properties below are still sent.
                    if (prop == null)
                    {
                        string msg = "OpcUaClient_MonitoredItemChanged Error - can not find SP for node " + opcUaNode.ExpandedNodeIdString;
                        PrintDebugMessage(msg);
                        SimpleTrace.Error("OPC-UA-Client: " + msg);
                    }


                    bool opcActive = e.HasGoodStatus;
                    bool opcFault = e.HasBadStatus;
                    bool opcInvalid = e.HasUncertainStatus;
                    DateTime serverTimestamp = e.ServerTimestamp;
                    DateTime sourceTimestamp = e.SourceTimeStamp;
                    string opcStatus = e.StatusCode.ToString();

                    prop = GetSharedPropertyByInternalName(opcUaNode.Name + OpcUaClientNode.SUFFIX_STATUS_BAD);
                    if (prop != null && prop.NETID > 0)
                    {
                        objectChanged = true;
                        prop.SendValue(opcFault);
                    }

                    prop = GetSharedPropertyByInternalName(opcUaNode.Name + OpcUaClientNode.SUFFIX_STATUS_GOOD);
                    if (prop != null && prop.NETID > 0)
                    {
                        objectChanged = true;
                        prop.SendValue(opcActive);
                    }

                    prop = GetSharedPropertyByInternalName(opcUaNode.Name + OpcUaClientNode.SUFFIX_SERVER_TIMESTAMP);
                    if (prop != null && prop.NETID > 0)
                    {
                        objectChanged = true;
                        // Timestamps are converted to local time before sending;
                        // DateTime.ToLocalTime treats a value of unspecified kind as UTC.
                        prop.SendValue(serverTimestamp.ToLocalTime());
                    }

                    prop = GetSharedPropertyByInternalName(opcUaNode.Name + OpcUaClientNode.SUFFIX_SOURCE_TIMESTAMP);
                    if (prop != null && prop.NETID > 0)
                    {
                        objectChanged = true;
                        prop.SendValue(sourceTimestamp.ToLocalTime());
                    }

                    prop = GetSharedPropertyByInternalName(opcUaNode.Name + OpcUaClientNode.SUFFIX_STATUS_STRING);
                    if (prop != null && prop.NETID > 0)
                    {
                        objectChanged = true;
                        prop.SendValue(opcStatus);
                    }

                    prop = GetSharedPropertyByInternalName(opcUaNode.Name + OpcUaClientNode.SUFFIX_UNCERTAIN);
                    if (prop != null && prop.NETID > 0)
                    {
                        objectChanged = true;
                        prop.SendValue(opcInvalid);
                    }

                    // Send bit decomposer value
                    if (opcUaNode.BitCoding)
                    {
                        // Bit channels send only bits that differ from the last value kept on the
                        // node, or every bit when none was kept yet. Example: last 5 (0101), new 6
                        // (0110): bit 0 sends false, bit 1 sends true, and bits 2 and 3 send
                        // nothing.
                        int length = 0;

                        if (opcUaNode.DataType == OpcUaNodeDataTypes.Byte) length = 8;
                        if (opcUaNode.DataType == OpcUaNodeDataTypes.UInt16) length = 16;
                        if (opcUaNode.DataType == OpcUaNodeDataTypes.UInt32) length = 32;
                        if (opcUaNode.DataType == OpcUaNodeDataTypes.UInt64) length = 64;

                        UInt64 currentValue = 0;
                        UInt64 lastValue = 0;

                        try
                        {
                            currentValue = Convert.ToUInt64(e.Value);
                            // Convert.ToUInt64 of a null value gives 0; a negative or non-numeric
                            // value throws, and the bit channels are skipped for this event.
                            lastValue = Convert.ToUInt64(opcUaNode.Value);

                            for (int i = 0; i < length; i++)
                            {
                                bool lastBitValue = false;
                                bool currentBitValue = false;

                                if ((lastValue & (1UL << i)) > 0) lastBitValue = true;
                                if ((currentValue & (1UL << i)) > 0) currentBitValue = true;

                                if (opcUaNode.Value == null || lastBitValue != currentBitValue)
                                {
                                    prop = SharedProperties.GetSharedPropertyByInternalName(opcUaNode.Name + OpcUaClientNode.SUFFIX_VALUE + "<" + i.ToString() + ">");

                                    if (prop != null && prop.NETID > 0)
                                    {
                                        objectChanged = true;
                                        prop.SendValue(currentBitValue);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            string msg = "OpcUaClient_MonitoredItemChanged Error converting value for bit decomposer";
                            PrintDebugMessage(msg);
                            SimpleTrace.Error("OPC-UA-Client: " + msg);
                        }

                        // The node's last value is updated even after a conversion error, so the
                        // next event compares against this one.
                        opcUaNode.Value = e.Value;
                    }
                }
            }

            return objectChanged;
        }


        /// <summary>
        /// Decides whether a value change is too small to forward. Changes of the status or status
        /// code always pass, and so does everything while the internal deadband check is off.
        /// Otherwise only numeric values on nodes with a deadband type are tested: an unchanged
        /// value is dropped, and a changed one is compared with the last forwarded value kept on
        /// the node. Any exception lets the event through.
        /// </summary>
        private bool IgnoreEvent(MonitoredItemChangedEventArgs e)
        {
            bool ignore = false;

            try
            {
                OpcUaClientNode node = (OpcUaClientNode)e.Node;

                if (node != null)
                {
                    // status changes are never ignored
                    if (node.ValueChanged("Status", e.StatusInfo, true))
                        return false;

                    if (node.ValueChanged("StatusCode", e.StatusCode, true))
                        return false;


                    if (!_Property_UseInternalDeadbandCheck)
                    {
                        return false;
                    }

                    // if value is numeric and deadband is active
                    if (SydefenValueChecker.IsNumeric(e.Value) && node.DeadbandType != UADeadbandType.None)
                    {
                        // oldValue is the last forwarded value; SaveValue below replaces it only
                        // when an event passes.
                        object oldValue = node.GetValue("Value");
                        object newValue = e.Value;

                        // value remains the same, with deadband always or only if value remains inside deadband the event can be igored
                        ignore = !node.ValueChanged("Value", newValue);

                        // tmp is old minus new and diff the change relative to the old value.
                        // Absolute: old 200, new 203, deadband 5 gives |−3| < 5, dropped; a
                        // following 206 is compared with 200 again, |−6| is not below 5, so it
                        // passes and 206 becomes the new base. Percent compares diff, 0.015 for
                        // 200 to 203, with DeadbandValue / 100.
                        if (!ignore && oldValue != null)
                        {
                            double tmp = 0;
                            double diff = 0;

                            switch (node.DataType)
                            {
                                case OpcUaNodeDataTypes.Byte:
                                case OpcUaNodeDataTypes.UInt16:
                                case OpcUaNodeDataTypes.UInt32:
                                case OpcUaNodeDataTypes.UInt64:
                                    // The cast to double makes the subtraction signed, so a
                                    // falling unsigned value gives a negative tmp instead of
                                    // wrapping.
                                    tmp = (double)Convert.ToUInt64(oldValue) - Convert.ToUInt64(newValue);
                                    diff = Math.Abs(tmp / Convert.ToUInt64(oldValue));
                                    break;
                                case OpcUaNodeDataTypes.SByte:
                                case OpcUaNodeDataTypes.Int16:
                                case OpcUaNodeDataTypes.Int32:
                                case OpcUaNodeDataTypes.Int64:
                                    tmp = Convert.ToInt64(oldValue) - Convert.ToInt64(newValue);
                                    diff = Math.Abs(tmp / Convert.ToInt64(oldValue));
                                    break;
                                case OpcUaNodeDataTypes.Double:
                                case OpcUaNodeDataTypes.Float:
                                    tmp = Convert.ToDouble(oldValue) - Convert.ToDouble(newValue);
                                    diff = Math.Abs(tmp / Convert.ToDouble(oldValue));
                                    break;
                                case OpcUaNodeDataTypes.Number:
                                    // Number values are subtracted as decimal, and only the
                                    // results are converted to double.
                                    tmp = Convert.ToDouble(Convert.ToDecimal(oldValue) - Convert.ToDecimal(newValue));
                                    decimal tmpd = Convert.ToDecimal(oldValue) - Convert.ToDecimal(newValue);
                                    diff = Convert.ToDouble(Math.Abs(tmpd / Convert.ToDecimal(oldValue)));
                                    break;
                            }

                            // Absolute threshold
                            if (node.DeadbandType == UADeadbandType.Absolute)
                            {
                                ignore = Math.Abs(tmp) < node.DeadbandValue;
                            }
                            // Percent threshold
                            else if (node.DeadbandType == UADeadbandType.Percent)
                            {
                                ignore = diff < node.DeadbandValue / 100;
                            }
                        }

                        if (!ignore)
                        {
                            // save new value as base value for subsequent calculations
                            node.SaveValue("Value", newValue);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ignore = false;
                SimpleTrace.Error("OPC UA IgnoreEvent() Exception: " + ex.Message);
            }
            return ignore;
        }

        /// <summary>
        /// checks all sharedProperties and returns true if node is used somewhere
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private bool CheckIsNodeUsed(OpcUaClientNode node)
        {
            // Returns at the first bound property found. The status properties are looked up with
            // the node name plus each suffix constant, and bit channels with GetName() plus the
            // value suffix and the index, only for the four unsigned types.
            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(node.Name + OpcUaClientNode.SUFFIX_VALUE);

            if (sp != null && sp.NETID > 0) return true;

            sp = SharedProperties.GetSharedPropertyByInternalName(node.Name + OpcUaClientNode.SUFFIX_STATUS_BAD);
            if (sp != null && sp.NETID > 0) return true;

            sp = SharedProperties.GetSharedPropertyByInternalName(node.Name + OpcUaClientNode.SUFFIX_STATUS_GOOD);
            if (sp != null && sp.NETID > 0) return true;

            sp = SharedProperties.GetSharedPropertyByInternalName(node.Name + OpcUaClientNode.SUFFIX_SERVER_TIMESTAMP);
            if (sp != null && sp.NETID > 0) return true;

            sp = SharedProperties.GetSharedPropertyByInternalName(node.Name + OpcUaClientNode.SUFFIX_SOURCE_TIMESTAMP);
            if (sp != null && sp.NETID > 0) return true;

            sp = SharedProperties.GetSharedPropertyByInternalName(node.Name + OpcUaClientNode.SUFFIX_STATUS_INFO);
            if (sp != null && sp.NETID > 0) return true;

            sp = SharedProperties.GetSharedPropertyByInternalName(node.Name + OpcUaClientNode.SUFFIX_STATUS_STRING);
            if (sp != null && sp.NETID > 0) return true;

            sp = SharedProperties.GetSharedPropertyByInternalName(node.Name + OpcUaClientNode.SUFFIX_UNCERTAIN);
            if (sp != null && sp.NETID > 0) return true;

            

            if (node.BitCoding)
            {
                int bitdecomposerLength = 0;

                if (node.DataType == OpcUaNodeDataTypes.Byte) bitdecomposerLength = 8;
                if (node.DataType == OpcUaNodeDataTypes.UInt16) bitdecomposerLength = 16;
                if (node.DataType == OpcUaNodeDataTypes.UInt32) bitdecomposerLength = 32;
                if (node.DataType == OpcUaNodeDataTypes.UInt64) bitdecomposerLength = 64;

                for (int i = 0; i < bitdecomposerLength; i++)
                {
                    sp = SharedProperties.GetSharedPropertyByInternalName(node.GetName() + OpcUaClientNode.SUFFIX_VALUE + "<" + i.ToString() + ">");
                    if (sp != null && sp.NETID > 0) return true;
                }
            }


            return false;
        }
        #endregion

        // Runtime Order Wrapper
        private void RuntimeValues_Load()
        {
        }

        // Runtime Order Wrapper
        private void RuntimeValues_Save()
        {
        }

        public override bool IsConnection()
        {
            return true;
        }
    }
}

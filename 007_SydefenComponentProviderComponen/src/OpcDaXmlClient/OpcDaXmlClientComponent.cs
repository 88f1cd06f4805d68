/*
 * Links the component framework to an OPC DA XML server through OpcClientWrapper. For each
 * configured node it publishes a value datapoint plus quality, status and timestamp datapoints,
 * with per-bit datapoints for bit-coded BYTE, WORD and DWORD nodes, and it writes values received
 * on writable datapoints back to the server. At load the node name-to-ID map is built, and
 * SendValuesAfterAllComponentsAreTurnedOn starts the client on a pool task. Change events from the
 * client are queued by a callback and drained on a dedicated thread that fans them out in
 * HandleObjectChange, throttled during the first minute. The SpDriverOnOff datapoint starts and
 * stops the client through a serialized task chain, and _lockOutputList guards the node list and
 * map shared by write requests and node list edits.
 */
using Sydefen.ComponentUtils.OPC;
using Sydefen.ComponentUtils.OPC.Client;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.OPC;
using Sydefen.Definitions.OpcDaXmlClient;
using OpcNodeDataDirection = Sydefen.Definitions.OpcUaClient.OpcNodeDataDirection;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Settings;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

namespace Sydefen.ComponentProvider.Components.OpcDaXmlClient
{
    public class OpcDaXmlClientComponent : SydefenComponent
    {
        /// <summary>
        /// Pairs one change event from the OPC client with the pause, in milliseconds, that the
        /// handler thread takes after publishing it. The delay stays 0 unless the event arrives
        /// during the startup phase.
        /// </summary>
        private class ChangedObjectData
        {
            public ChangedObjectData(MonitoredItemChangedEventArgs d)
            {
                data = d;
            }
            public MonitoredItemChangedEventArgs data;
            public int delay = 0;
        }
        #region member variables
        /// <summary>
        /// Created by InitOpcDaXmlClient and set back to null by CleanUp.
        /// </summary>
        private OpcClientWrapper _OpcDaXmlClient;
        /// <summary>
        /// Runtime switch taken from the DriverOnOff property in AfterLoad and TurnOn and changed
        /// by the SpDriverOnOff handler. Write requests are dropped while it is false.
        /// </summary>
        private bool _DriverOn = true;

        /// <summary>
        /// Maps a node name to the node's ID as a string, which is the key used to index
        /// PropertyNodes. For bit-coded nodes each "Name&lt;i&gt;" form maps to the same ID.
        /// FillNodeIdMap rebuilds it.
        /// </summary>
        private Dictionary<string, string> _nodeIdMap = new Dictionary<string, string>();
        /// <summary>
        /// Shared by the write handler and node list trimming, so a write never sees the map and
        /// node list in the middle of an update.
        /// </summary>
        private object _lockOutputList = new object();
        /// <summary>
        /// Filled by the OnItemChanged callback and drained by the handler thread. Every init
        /// replaces it with a fresh queue.
        /// </summary>
        private ConcurrentQueue<ChangedObjectData> _eventsToHandle = new ConcurrentQueue<ChangedObjectData>();
        /// <summary>
        /// Pause in milliseconds after each published change during the startup phase. It is 20
        /// unless the settings read in InitStaticProperties provide another value.
        /// </summary>
        private int _spUpdateDelayOnInit = 20;
        /// <summary>
        /// Set at init and cleared by a one-shot timer 60 s later. While it is true, queued changes
        /// carry the startup delay.
        /// </summary>
        private bool _startupPhase = true;

        #region  Output Shared Properties
        private SharedProperty _spOutDebug;
        private SharedProperty _spOutConnectionState;
        #endregion

        #region Input Shared Properties
        private SharedProperty _SPInOutDriverOnOff;
        #endregion

        #endregion

        #region Properties
        /// <summary>
        /// Backed by the base property store under "DriverOnOff". The cast relies on the Boolean
        /// default registered in InitStaticProperties.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get { return (bool)base.GetValue("DriverOnOff"); }
            set { base.SetValue("DriverOnOff", value); }
        }

        /// <summary>
        /// Connection settings handed to the client wrapper at init and copied into the node list
        /// whenever they change.
        /// </summary>
        public OpcDaXmlServerConnection PropertyServerConnection
        {
            get { return (OpcDaXmlServerConnection)base.GetValue("ServerConnection"); }
            set { base.SetValue("ServerConnection", value); }
        }

        /// <summary>
        /// When true, the client's Init is called with readAtLoad set.
        /// </summary>
        public bool _Property_ReadOnInit
        {
            get { return (bool)base.GetValue("ReadOnInit"); }
            set { base.SetValue("ReadOnInit", value); }
        }

        /// <summary>
        /// Configured nodes keyed by ID string. Each entry gets the datapoints created in
        /// InitDynamicProperties.
        /// </summary>
        public OpcDaXmlClientNodeList PropertyNodes
        {
            get { return (OpcDaXmlClientNodeList)base.GetValue("Nodes"); }
            set
            {
                base.SetValue("Nodes", value);
            }
        }
        #endregion

        #region Component methods
        /// <summary>
        /// This method is used to init all static Properties, respectively SharedProperties and Datapoints, of the component.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            object prop = null;

            // The startup delay comes from the editor or the server settings, depending on which
            // application hosts the component. If neither applies, or the setting is null, the 20
            // ms default remains. A non-numeric setting makes Convert.ToInt32 throw.
            if (AppFunctions.IsEditor())
            {
                prop = EditorConfigSettingsManager.Singleton.GetInitDelayForMassDpDrivers();
            }
            else
            {
                if (AppFunctions.IsServer())
                {
                    prop = ServerConfigSettingsManager.Singleton.GetInitDelayForMassDpDrivers();
                }
            }
            if (prop != null)
            {
                _spUpdateDelayOnInit = Convert.ToInt32(prop);
            }

            // The four properties are registered with defaults of an empty node list, an empty
            // connection, driver off and no read at load, so the property getters' casts succeed
            // before any configuration is loaded.
            AddProperty("Nodes", typeof(OpcDaXmlClientNodeList), (ushort)0, new OpcDaXmlClientNodeList());
            AddProperty("ServerConnection", typeof(OpcDaXmlServerConnection), (ushort)0, new OpcDaXmlServerConnection());
            AddProperty("DriverOnOff", typeof(System.Boolean), (ushort)0, false);
            AddProperty("ReadOnInit", typeof(System.Boolean), (ushort)0, false);
			// Debug and ConnectionState are outputs without a receive handler. SpDriverOnOff
			// accepts a bool or a DataPointBooleanValue and routes it to SPHandler_DriverOnOff.
			_spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);
			_spOutConnectionState = SharedProperties.AddSharedProperty(GetID, "ConnectionState", typeof(bool), null, true);
			_SPInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, this.SPHandler_DriverOnOff, null, true, !true);
        }

        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // Builds the display name of one datapoint from its internal name. Null or empty input
            // leaves spinf untouched.
            if (string.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }

            SharedProperty dp = SharedProperties.GetSharedPropertyByInternalName(spName);

            // Existing "#" characters become "_" so that "#" can then stand for each "."
            // separator. For example, "Tank.Level.Value" becomes "Tank#Level#Value".
            string sp_name_new = spName.Replace("#", "_").Replace(".", "#");
            string sp_name_postpart = "";

            // Per-bit name, e.g. "Tank#Word#Value<3>": bitNumbering is "<3>", the text from the
            // last "Value" onwards is replaced by the localized value suffix, and "<3>" is
            // appended again. The result ends in ">", so the plain Value check below does not
            // match it again.
            if (sp_name_new.EndsWith(">"))    //it has bits, respect this and build channel name
            {
                sp_name_postpart = PDRes.GetString("OpcDaXmlClient.CHANNEL_SUFFIX_VALUE");
                string bitNumbering = sp_name_new.Substring(sp_name_new.LastIndexOf("<"), sp_name_new.Length - sp_name_new.LastIndexOf("<"));
                sp_name_new = sp_name_new.Substring(0, sp_name_new.LastIndexOf(("Value").Replace(".", ""))) + sp_name_postpart + bitNumbering;
            }

            // This is a separate if, not part of the chain below, so "Tank#Level#Value" becomes
            // "Tank#Level#" plus the localized value suffix. The status suffixes that follow form
            // one else-if chain, so at most one of them applies.
            if (sp_name_new.EndsWith(("Value").Replace(".", "")))
            {
                sp_name_postpart = PDRes.GetString("OpcDaXmlClient.CHANNEL_SUFFIX_VALUE");
                sp_name_new = sp_name_new.Substring(0, sp_name_new.LastIndexOf(("Value").Replace(".", ""))) + sp_name_postpart;
            }

            if (sp_name_new.EndsWith(("Bad").Replace(".", "")))
            {
                sp_name_postpart = PDRes.GetString("OpcDaXmlClient.CHANNEL_SUFFIX_BAD");
                sp_name_new = sp_name_new.Substring(0, sp_name_new.LastIndexOf(("Bad").Replace(".", ""))) + sp_name_postpart;
            }
            else if (sp_name_new.EndsWith(("Good").Replace(".", "")))
            {
                sp_name_postpart = PDRes.GetString("OpcDaXmlClient.CHANNEL_SUFFIX_GOOD");
                sp_name_new = sp_name_new.Substring(0, sp_name_new.LastIndexOf(("Good").Replace(".", ""))) + sp_name_postpart;
            }
            else if (sp_name_new.EndsWith(("StatusInfo").Replace(".", "")))
            {
                sp_name_postpart = PDRes.GetString("OpcDaXmlClient.CHANNEL_SUFFIX_STATUS_INFO");
                sp_name_new = sp_name_new.Substring(0, sp_name_new.LastIndexOf(("StatusInfo").Replace(".", ""))) + sp_name_postpart;
            }
            else if (sp_name_new.EndsWith(("StatusString").Replace(".", "")))
            {
                sp_name_postpart = PDRes.GetString("OpcDaXmlClient.CHANNEL_SUFFIX_STATUS_STRING");
                sp_name_new = sp_name_new.Substring(0, sp_name_new.LastIndexOf(("StatusString").Replace(".", ""))) + sp_name_postpart;
            }
            else if (sp_name_new.EndsWith(("Timestamp").Replace(".", "")))
            {
                sp_name_postpart = PDRes.GetString("OpcDaXmlClient.CHANNEL_SUFFIX_TIMESTAMP");
                sp_name_new = sp_name_new.Substring(0, sp_name_new.LastIndexOf(("Timestamp").Replace(".", ""))) + sp_name_postpart;
            }
            else if (sp_name_new.EndsWith(("Uncertain").Replace(".", "")))
            {
                sp_name_postpart = PDRes.GetString("OpcDaXmlClient.CHANNEL_SUFFIX_UNCERTAIN");
                sp_name_new = sp_name_new.Substring(0, sp_name_new.LastIndexOf(("Uncertain").Replace(".", ""))) + sp_name_postpart;
            }

            // The built name returns to the caller through spinf. When the datapoint exists and
            // the name is not empty, it is also set on the datapoint itself.
            spinf.DisplayName = sp_name_new;

            if (dp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                dp.DisplayName = spinf.DisplayName;
            }

        }

        /// <summary>Specifies if the datapoints should be shown in the datapoint list window. Datapoints that are not shown cannot be used for tracking or for changing of their current value.
        /// </summary>
        /// <returns></returns>
        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            // Building the connection description is left entirely to
            // OpcDaXmlConnectionComponentInfoCreator.
            return OpcDaXmlConnectionComponentInfoCreator.Create(this, lst);
        }

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            // The client start runs on a pool task so that connecting to the server does not hold
            // up the turn-on sequence. With the driver off, the connection state is published as
            // false instead. Either way, the current driver state is echoed on SpDriverOnOff.
            if (_DriverOn)
            {
                Task.Factory.StartNew(() => InitOpcDaXmlClient());
            }
            else
            {
                _spOutConnectionState.SendValue(new DataPointBooleanValue(false));
            }
            _SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverOn));
        }

        /// <summary>
        /// This method is used to init all dynamic Properties, respectively SharedProperties and Datapoints, of the component.
        /// </summary>
        public override void InitDynamicProperties()
        {
            // Every configured node gets seven datapoints. Value is the only one with a receive
            // handler (SPHandler_NodeWriteRequest); Bad, Good, StatusInfo, StatusString, Timestamp
            // and Uncertain have none. These "Node.Suffix" names are what GetAdditionalInfo,
            // CheckIsNodeUsed and HandleObjectChange look up later.
            base.InitDynamicProperties();
            foreach (OpcDaXmlClientNode node in this.PropertyNodes.Values)
            {
                SharedProperties.AddSharedProperty(
                    GetID,
                    node.Name + ".Value",
                    node.GetTypeSending(),
                    node.GetTypeReceiving(),
                    this.SPHandler_NodeWriteRequest,
                    null,
                    false,
                    false);

                SharedProperties.AddSharedProperty(
                    GetID,
                    node.Name + ".Bad",
                    typeof(System.Boolean),
                    null,
                    null,
                    null,
                    false,
                    false);

                SharedProperties.AddSharedProperty(
                    GetID,
                    node.Name + ".Good",
                    typeof(System.Boolean),
                    null,
                    null,
                    null,
                    false,
                    false);

                SharedProperties.AddSharedProperty(
                    GetID,
                    node.Name + ".StatusInfo",
                    typeof(System.Byte),
                    null,
                    null,
                    null,
                    false,
                    false);

                SharedProperties.AddSharedProperty(
                    GetID,
                    node.Name + ".StatusString",
                    typeof(System.String),
                    null,
                    null,
                    null,
                    false,
                    false);

                SharedProperties.AddSharedProperty(
                    GetID,
                    node.Name + ".Timestamp",
                    typeof(System.DateTime),
                    null,
                    null,
                    null,
                    false,
                    false);

                SharedProperties.AddSharedProperty(
                    GetID,
                    node.Name + ".Uncertain",
                    typeof(System.Boolean),
                    null,
                    null,
                    null,
                    false,
                    false);

                // Bit-coded BYTE, WORD and DWORD nodes get 8, 16 or 32 extra writable datapoints
                // named "Name.Value<i>". Bit coding on any other data type leaves numBits at 0 and
                // creates none.
                if (node.BitCoding)
                {
                    int numBits = 0;
                    if (node.DataType == OpcDaXmlNodeDataTypes.BYTE)
                    {
                        numBits = 8;
                    }
                    else if (node.DataType == OpcDaXmlNodeDataTypes.WORD)
                    {
                        numBits = 16;
                    }
                    else if (node.DataType == OpcDaXmlNodeDataTypes.DWORD)
                    {
                        numBits = 32;
                    }

                    for (int i = 0; i < numBits; i++)
                    {
                        SharedProperties.AddSharedProperty(
                            GetID,
                            node.GetName() + ".Value<" + i.ToString() + ">",
                            node.GetTypeSending(),
                            node.GetTypeReceiving(),
                            this.SPHandler_NodeWriteRequest,
                            null,
                            false,
                            false);
                    }
                }
            }
        }

        /// <summary>
        /// This method is called after the component has been loaded from file.
        /// </summary>
        public override void AfterLoad()
        {
            // SPID is copied only where a datapoint named exactly node.Name exists. Afterwards the
            // runtime switch, the name-to-ID map and the node list's connection are rebuilt from
            // the loaded properties, so write requests can be resolved before the client starts.
            base.AfterLoad();
            foreach (OpcDaXmlClientNode node in this.PropertyNodes.Values)
            {
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(node.Name);
                if (sp != null)
                {
                    node.SPID = sp.SPID;
                }

            }
            _DriverOn = this._Property_DriverOnOff;
            FillNodeIdMap();
            PropertyNodes.ServerConnection = PropertyServerConnection;
        }

        // Run CleanUp in a new task so it does not block the calling thread
        public override void Dispose()
        {
            // CleanUp can wait about half a second for the handler thread, so it runs on a pool
            // task and base.Dispose proceeds without waiting for it.
            Task.Factory.StartNew(() => CleanUp());
            base.Dispose();
        }

        /// <summary>
        /// Created anew by every InitOpcDaXmlClient and also handed to the client wrapper.
        /// Cancelling it in CleanUp stops the handler thread's outer loop and makes OnItemChanged
        /// drop further events.
        /// </summary>
        private CancellationTokenSource CTS;
        private readonly object _driverSwitchLock = new object();
        /// <summary>
        /// Tail of the chain of driver start and stop work. It begins as an already completed task,
        /// so the first queued action runs at once.
        /// </summary>
        private Task _driverSwitchTask = Task.FromResult(true);

        // Runs driver start and stop work one after another, in the order it was requested.
        private void RunDriverSwitch(Action action)
        {
            // Each action becomes a continuation of the previous tail, which ContinueWith runs
            // whether that action finished normally or threw. The lock keeps two callers from
            // attaching to the same tail. For example, switching a running driver off, on and off
            // quickly runs CleanUp, InitOpcDaXmlClient and CleanUp strictly one after another.
            lock (_driverSwitchLock)
            {
                _driverSwitchTask = _driverSwitchTask.ContinueWith(t => action(), TaskScheduler.Default);
            }
        }

        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + this.Name);
            int beginTime = Environment.TickCount;
            // Cancelling first stops the handler thread's outer loop and makes new change events
            // be dropped before the client is detached. CTS is null if the client was never
            // initialized.
            CTS?.Cancel();
            try
            {
                if (_OpcDaXmlClient != null)
                {
                    // Handlers are detached before Close so that events raised while closing no
                    // longer reach this component.
                    _OpcDaXmlClient.OnDebug -= _opcDaXmlClient_OnDebug;
                    _OpcDaXmlClient.OnItemChanged -= _opcDaXmlClient_OnItemChanged;
                    _OpcDaXmlClient.OnConnection -= _opcDaXmlClient_OnConnection;
                    _OpcDaXmlClient.Close();
                    _OpcDaXmlClient = null;
                }
                // Unsubscribing and disabling the timer keeps a timer from an earlier init from
                // ending a later init's startup phase.
                if (deactivateStartupPhaseTimer != null)
                {
                    deactivateStartupPhaseTimer.Elapsed -= DeactivateStartupPhaseTimer_Elapsed;
                    deactivateStartupPhaseTimer.Enabled = false;
                    deactivateStartupPhaseTimer = null;
                }

                // The handler thread clears its working flag only after its current queue drain
                // ends, because its inner loop does not check the token. This wait polls every 100
                // ms and gives up after 500 ms, after which a thread that is still working is
                // aborted.
                int startTimeout = Environment.TickCount;
                while (_monitoredItemsChangedHandleThreadWorking)
                {
                    if (TimeFunctions.IsTimeoutEllapsed(startTimeout, 500))
                    {
                        break;
                    }
                    Thread.Sleep(100);
                }
                if (_monitoredItemsChangedHandleThreadWorking)
                {
                    _monitoredItemsChangedHandleThread?.Abort();
                }
            }
            catch (Exception e)
            {
                // A failure during cleanup is only traced. The elapsed time is logged in either
                // case.
                SimpleTrace.Error("Component CleanUp Exception: " + this.Name +  " -> " + e.Message);
            }
            SimpleTrace.Info($"Component CleanUp done: {this.Name} -> {Environment.TickCount - beginTime}ms");
        }

        public override void TurnOn()
        {
            // Only the switch is restored from the property here. The client itself starts in
            // SendValuesAfterAllComponentsAreTurnedOn.
            base.TurnOn();
            _DriverOn = _Property_DriverOnOff;
        }

        public override void TurnOff()
        {
            // Like Dispose, turning off starts CleanUp on a pool task without waiting for it.
            Task.Factory.StartNew(() => CleanUp());
            base.TurnOff();
        }

        public override void SimulationOff()
        {
            // Leaving simulation also starts CleanUp on a pool task without waiting for it.
            Task.Factory.StartNew(() => CleanUp());
            base.SimulationOff();
        }

        /// <summary>
        /// This method is called by the editor to trigger a new value on a Property of the component.
        /// </summary>
        /// <param name="sInternalPropertyName">Name of the property.</param>
        /// <param name="value">Value of the property.</param>
        /// <param name="errorMessage">Error message.</param>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The base class gets the first chance. Only properties it does not handle are
            // dispatched here by name, and a name matching none of the four leaves the result
            // false.
            bool result = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!result)
            {
                if (sInternalPropertyName == "DriverOnOff")
                {
                    result = this.TriggerDriverOnOff(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Nodes")
                {
                    result = this.TriggerNodelistChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ServerConnection")
                {
                    result = this.TriggerServerConnection(value, ref errorMessage);
                }
                else if(sInternalPropertyName == "ReadOnInit")
                {
                    result = this.TriggerReadOnInit(value, ref errorMessage);
                }
  
            }

            return result;
        }

        public bool TriggerReadOnInit(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                // A value that is not a boxed bool makes the cast throw. The exception is traced,
                // its message is returned through ErrorMessage, and the result stays false.
                _Property_ReadOnInit = (bool)Value;
                result = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return result;
        }
        public bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                // The new state is stored and mirrored into _DriverOn, but the client is neither
                // started nor stopped here. That only happens through SPHandler_DriverOnOff or
                // SendValuesAfterAllComponentsAreTurnedOn.
                _Property_DriverOnOff = (bool)Value;
                _DriverOn = _Property_DriverOnOff;
                result = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return result;
        }

        private bool TriggerServerConnection(object value, ref string errorMessage)
        {
            bool ret = false;
            try
            {
                // The connection is set on both the property and the node list so the two stay in
                // step. A value of the wrong type makes the cast throw, and the exception is
                // reported through errorMessage.
                this.PropertyServerConnection = (OpcDaXmlServerConnection)value;
                PropertyNodes.ServerConnection = this.PropertyServerConnection;
                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.Message;
            }
            return ret;
        }

        private bool TriggerNodelistChanged(object value, ref string errorMessage)
        {
            bool ret = false;
            try
            {
                // Trimming runs under the same lock as SPHandler_NodeWriteRequest, so a write
                // never resolves a node against a half-updated list or map. A trimmer exception is
                // swallowed, FillNodeIdMap is then skipped, and the method still returns true.
                OpcDaXmlClientNodeList nodeListNew = (OpcDaXmlClientNodeList)value;
                lock (_lockOutputList)
                {
                    try
                    {
                        OpcDaXmlClientNodeSharedPropertyCandidateListTrimmer.Trim(
                            GetID,
                            SharedProperties,
                            SPHandler_NodeWriteRequest,
                            nodeListNew,
                            PropertyNodes,
                            ComponentCommunicationFacade.Singleton
                            );
                        FillNodeIdMap();
                    }
                    catch
                    {
                        // ignore
                    }
                }
                // The node list takes its connection from the new list received here.
                PropertyNodes.ServerConnection = nodeListNew.ServerConnection;
                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.Message;
            }
            return ret;
        }

        private void FillNodeIdMap()
        {
            // Example: a bit-coded WORD node "Pump" with ID 5 gives the keys "Pump" and "Pump<0>"
            // to "Pump<15>", all mapped to "5". If a node name repeats, the first node's ID and
            // its bit entries are kept.
            _nodeIdMap.Clear();
            foreach (var node in PropertyNodes.Values)
            {
                if (_nodeIdMap.ContainsKey(node.Name) == false)
                {
                    _nodeIdMap.Add(node.Name, node.ID.ToString());
                    if (node.BitCoding)
                    {
                        int numBits = 0;
                        if (node.DataType == OpcDaXmlNodeDataTypes.BYTE)
                        {
                            numBits = 8;
                        }
                        else if (node.DataType == OpcDaXmlNodeDataTypes.WORD)
                        {
                            numBits = 16;
                        }
                        else if (node.DataType == OpcDaXmlNodeDataTypes.DWORD)
                        {
                            numBits = 32;
                        }

                        for (int i = 0; i < numBits; i++)
                        {
                            _nodeIdMap.Add(node.Name + "<" + i.ToString() + ">", node.ID.ToString());
                        }
                    }
                }
            }
        }
        #endregion

        #region ReceiveValueFromCommunicationFrameworkDelegateMethods

        /// <summary>
        /// Sharedproperty to En/Disable the OPC DA/XML connection.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Non-boolean values are ignored, and only a real transition does any work. Off to
                // on queues InitOpcDaXmlClient. On to off publishes a false connection state at
                // once and queues CleanUp. Both go through RunDriverSwitch, so they run in request
                // order.
                if (SydefenValueChecker.IsBoolean(value) == true)
                {
                    bool DriverOn = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                    if (DriverOn == true)
                    {
                        if (_DriverOn == false)
                        {
                            RunDriverSwitch(() => InitOpcDaXmlClient());
                        }

                    }
                    else
                    {
                        if (_DriverOn == true)
                        {
                            _spOutConnectionState.SendValue(new DataPointBooleanValue(false));
                            RunDriverSwitch(() => CleanUp());
                        }
                    }
                    // _DriverOn changes at once, before the queued work has run, so write requests
                    // are dropped as soon as the driver is switched off.
                    _DriverOn = DriverOn;
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error("OPCDAXML SPHandler_DriverOnOff() Exception: " + e.Message);
            }
        }

        /// <summary>
        /// Writes a value received on a node's value datapoint to the OPC server.
        /// </summary>
        private void SPHandler_NodeWriteRequest(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Writes are ignored while the driver is switched off.
            if (_DriverOn == false)
            {
                return;
            }

            lock (_lockOutputList)
            {
                try
                {
                    // For "Pump.Value<3>", ".Value" starts at index 4, so noValuePostfixString is
                    // "Pump" and valuestring is ".Value<3>", which marks a bit write. For
                    // "Pump.Value", valuestring is just ".Value". A name without ".Value" makes
                    // Substring throw, and the catch below reports it.
                    int indexOfValueExtension = sharedProperty.Name.LastIndexOf(".Value");

                    string noValuePostfixString = sharedProperty.Name.Substring(0, indexOfValueExtension);
                    string valuestring = sharedProperty.Name.Substring(indexOfValueExtension, sharedProperty.Name.Length - indexOfValueExtension);
                    bool valueContainsBitcoding = valuestring.Contains("<") && valuestring.Contains(">");

                    // The lookup uses the name without the bit suffix, so a node's plain and
                    // per-bit datapoints resolve to the same ID and node.
                    if (_nodeIdMap.ContainsKey(noValuePostfixString))
                    {
                        string nodeId = _nodeIdMap[noValuePostfixString];

                        OpcDaXmlClientNode node = PropertyNodes[nodeId];

                        // Nodes configured only for input are never written.
                        if (node.DataDirection == OpcNodeDataDirection.Out || node.DataDirection == OpcNodeDataDirection.InOut)
                        {
                            if (!valueContainsBitcoding)
                            {
                                // A whole-value write converts the value to the node's declared
                                // OPC type first. A null result means the value kind and the type
                                // did not fit, and nothing is sent.
                                object toSend = ConvertValue(value, node.DataType);
                                if(toSend != null)
                                {
                                    _OpcDaXmlClient.WriteValue(node.NodeIdString, toSend);
                                }
                                else
                                {
                                    string sText4 = "Can not Convert value to send (only bool/numeric/string supported)";
                                    this.PrintDebugMessage(sText4);
                                    SimpleTrace.Error("OPC-DA/XML-Client: " + sText4);
                                }
                            }
                            else
                            {
                                // A bit write is a read-modify-write of the whole item, and
                                // non-boolean values are ignored. The current value is read from
                                // the server and converted to the node's type. If the read or the
                                // conversion yields null, nothing is written.
                                if (SydefenValueChecker.IsBoolean(value) == true)
                                {
                                    bool bitValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                                    var valueInDB = _OpcDaXmlClient.ReadValue(node.NodeIdString);
                                    object oldData = null;
                                    if(valueInDB != null)
                                    {
                                        oldData = ConvertValue(valueInDB, node.DataType);
                                    }
                                    
                                    if (oldData != null)
                                    {
                                        // The bit index is the text between the last "<" and ">"
                                        // of the datapoint name, e.g. "3" in "Pump.Value<3>".
                                        int indBegin = sharedProperty.Name.LastIndexOf('<');
                                        int indEnd = sharedProperty.Name.LastIndexOf('>');
                                        string bitString = sharedProperty.Name.Substring(indBegin + 1, indEnd - indBegin - 1);
                                        byte bitIndex = Convert.ToByte(bitString);

                                        switch (node.DataType)
                                        {
                                            case OpcDaXmlNodeDataTypes.BYTE:
                                                byte b = (byte)oldData;
                                                // The bit is first cleared and then set only for
                                                // true. For example, WORD 0x0005 with bit 1 true
                                                // becomes 0x0007, and with bit 0 false it becomes
                                                // 0x0004. The whole value is written back, so the
                                                // other bits keep the values just read.
                                                b &= (byte)~(1 << bitIndex);
                                                if (bitValue == true)
                                                {
                                                    b |= (byte)((1) << bitIndex);
                                                }
                                                _OpcDaXmlClient.WriteValue(node.NodeIdString, b);
                                                break;
                                            case OpcDaXmlNodeDataTypes.WORD:
                                                ushort w = (ushort)oldData;
                                                w &= (ushort)~(1 << bitIndex);
                                                if (bitValue == true)
                                                {
                                                    w |= (ushort)((1) << bitIndex);
                                                }
                                                _OpcDaXmlClient.WriteValue(node.NodeIdString, w);
                                                break;
                                            case OpcDaXmlNodeDataTypes.DWORD:
                                                uint dw = (uint)oldData;
                                                dw &= ~(1u << bitIndex);
                                                if (bitValue == true)
                                                {
                                                    dw |= (1u << bitIndex);
                                                }
                                                _OpcDaXmlClient.WriteValue(node.NodeIdString, dw);
                                                break;
                                            default:
                                                break;
                                        }

                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        SimpleTrace.Error("OPC DA Client: can not find SP channel " + sharedProperty.Name);
                    }
                }
                catch (Exception e)
                {
                    string sText = "NodeWriteRequest Error: " + e.Message;
                    this.PrintDebugMessage(sText);
                    SimpleTrace.Error("OPC-DA/XML-Client: " + sText);
                }
            }
        }
        #endregion

        #region OpcClientCallbacksAndMethods
        private void InitOpcDaXmlClient()
        {
            SimpleTrace.Info("Component Init started: " + this.Name);
            int beginTime = Environment.TickCount;
            try
            { 
                // Only nodes with at least one connected datapoint, as decided by CheckIsNodeUsed,
                // are handed to the client, keyed by node ID. Nodes with no connected datapoint
                // are not monitored at all.
                var monitoredItemsList = new Dictionary<int, OpcNode>();
                foreach (OpcDaXmlClientNode node in this.PropertyNodes.Values)
                {
                    if (this.CheckIsNodeUsed(node))
                    {
                        monitoredItemsList.Add(node.ID, node);
                    }
                }                
                // A fresh queue and token for each init keep the events and handler thread of an
                // earlier run apart from this one.
                _eventsToHandle = new ConcurrentQueue<ChangedObjectData>();
                
                CTS = new CancellationTokenSource();

                _OpcDaXmlClient = new OpcClientWrapper(OpcClientWrapper.OpcType.DA_XML, OpcClientWrapper.OpcImplementation.Fasheep, PropertyServerConnection, CTS.Token);
                // Handlers are attached before Init, so changes reported while Init runs are
                // already queued. They wait in the queue until the handler thread below starts.
                _OpcDaXmlClient.OnDebug += _opcDaXmlClient_OnDebug;
                _OpcDaXmlClient.OnItemChanged += _opcDaXmlClient_OnItemChanged;
                _OpcDaXmlClient.OnConnection += _opcDaXmlClient_OnConnection;
                var settings = new OpcClientSettings
                {
                    ConnectionCheckIntervalS = 10,
                };
                // Init's result is published as the first connection state, and later changes
                // arrive through OnConnection. The client is configured to check the connection
                // every 10 s.
                bool result = _OpcDaXmlClient.Init(monitoredItemsList, settings, readAtLoad: this._Property_ReadOnInit);
                _spOutConnectionState.SendValue(result);

                // The startup phase lasts 60 s from here. The one-shot timer (AutoReset false)
                // clears it once.
                _startupPhase = true;
                deactivateStartupPhaseTimer = new System.Timers.Timer() { AutoReset = false, Enabled = true, Interval = 60000 };
                deactivateStartupPhaseTimer.Elapsed += DeactivateStartupPhaseTimer_Elapsed;

                // A dedicated lowest-priority thread drains the change queue. It receives this
                // init's token, so the cancel in CleanUp ends its loop.
                _monitoredItemsChangedHandleThread = new Thread(() => monitoredItemsChangedHandleThreadFunction(CTS.Token));
                _monitoredItemsChangedHandleThread.Priority = ThreadPriority.Lowest;
                _monitoredItemsChangedHandleThread.Start();
            }
            catch (Exception e)
            {
                // Exceptions are only traced. The elapsed time is logged either way.
                SimpleTrace.Error($"Component Init exception: {this.Name} -> {e.Message}");
            }
            
            SimpleTrace.Info($"Component Init done: {this.Name} -> {Environment.TickCount - beginTime}ms");
        }

        private void _opcDaXmlClient_OnConnection(ConnectionEventArgs Args)
        {
            // Connection state changes reported by the client are published and also written to
            // the Debug datapoint.
            _spOutConnectionState.SendValue(Args.Connected);
            PrintDebugMessage($"Connection state changed to <{Args.Connected}>: {Args.Info}");
        }

        private void _opcDaXmlClient_OnItemChanged(MonitoredItemChangedEventArgs Args)
        {

            // Events that arrive after CleanUp has cancelled are dropped. During the startup phase
            // each queued change carries the configured delay. For example, 500 changes at 20 ms
            // add up to 10 s of pauses, which spreads out the initial load.
            if (CTS.IsCancellationRequested)
            {
                return;
            }

            ChangedObjectData data = new ChangedObjectData(Args);
            if (_startupPhase)
            {
                data.delay = _spUpdateDelayOnInit;
            }

            _eventsToHandle.Enqueue(data);
        }

        private void _opcDaXmlClient_OnDebug(DebugEventArgs Args)
        {
            PrintDebugMessage(Args.Message);
        }

        private bool CheckIsNodeUsed(OpcDaXmlClientNode node)
        {
            // A node counts as used as soon as any of its datapoints has a NETID above 0, and the
            // checks stop at the first match. Per-bit datapoints are checked only for bit-coded
            // BYTE, WORD or DWORD nodes.
            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(node.Name + ".Value");
            if (sp != null && sp.NETID > 0)
            {
                return true;
            }
            sp = SharedProperties.GetSharedPropertyByInternalName(node.Name + ".Bad");
            if (sp != null && sp.NETID > 0)
            {
                return true;
            }
            sp = SharedProperties.GetSharedPropertyByInternalName(node.Name + ".Good");
            if (sp != null && sp.NETID > 0)
            {
                return true;
            }
            sp = SharedProperties.GetSharedPropertyByInternalName(node.Name + ".Timestamp");
            if (sp != null && sp.NETID > 0)
            {
                return true;
            }
            sp = SharedProperties.GetSharedPropertyByInternalName(node.Name + ".StatusInfo");
            if (sp != null && sp.NETID > 0)
            {
                return true;
            }
            sp = SharedProperties.GetSharedPropertyByInternalName(node.Name + ".StatusString");
            if (sp != null && sp.NETID > 0)
            {
                return true;
            }
            sp = SharedProperties.GetSharedPropertyByInternalName(node.Name + ".Uncertain");
            if (sp != null && sp.NETID > 0)
            {
                return true;
            }

            if (node.BitCoding)
            {
                int numBits = 0;
                if (node.DataType == OpcDaXmlNodeDataTypes.BYTE)
                {
                    numBits = 8;
                }
                else if (node.DataType == OpcDaXmlNodeDataTypes.WORD)
                {
                    numBits = 16;
                }
                else if (node.DataType == OpcDaXmlNodeDataTypes.DWORD)
                {
                    numBits = 32;
                }

                for (int i = 0; i < numBits; i++)
                {
                    sp = SharedProperties.GetSharedPropertyByInternalName(node.GetName() + ".Value<" + i.ToString() + ">");
                    if (sp != null && sp.NETID > 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// Set by the handler thread while its loop runs. CleanUp polls it to decide whether to
        /// wait or abort.
        /// </summary>
        private bool _monitoredItemsChangedHandleThreadWorking;

        private Thread _monitoredItemsChangedHandleThread;
        private System.Timers.Timer deactivateStartupPhaseTimer;

        private void monitoredItemsChangedHandleThreadFunction(CancellationToken token)
        {
            // Each round drains the whole queue without checking the token. After a change that
            // published something and carries a delay, the thread pauses for that long. A failed
            // dequeue waits 20 ms. Any exception silently ends the drain for that round, and a 50
            // ms pause separates rounds.
            _monitoredItemsChangedHandleThreadWorking = true;
            while (!token.IsCancellationRequested)
            {
                try
                {
                    while (_eventsToHandle.Count > 0)
                    {
                        if (_eventsToHandle.TryDequeue(out var data))
                        {
                            if (this.HandleObjectChange(data.data))
                            {
                                if (data.delay > 0)
                                {
                                    Thread.Sleep(data.delay);
                                }
                            }
                        }
                        else
                        {
                            Thread.Sleep(20);
                        }
                    }
                }
                catch
                {
                }
                Thread.Sleep(50);
            }
            _monitoredItemsChangedHandleThreadWorking = false;
        }

        private void DeactivateStartupPhaseTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Runs once, on a timer thread.
            _startupPhase = false;
        }

        private void PrintDebugMessage(string message)
        {
            // Each debug text is prefixed with the local date and time in long formats before it
            // is published on Debug.
            _spOutDebug.SendValue(DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString() + ": " + message);
        }

        private object ConvertValue(object value, OpcDaXmlNodeDataTypes type)
        {
            // Returns a value of the .NET type that matches the node's OPC type, or null when they
            // do not fit. A bool goes to a BOOLEAN node and a string to a STRING node. Other
            // combinations fall to the numeric branch, which requires IsNumeric and also maps
            // numbers to BOOLEAN. Convert throws OverflowException for out-of-range numbers, e.g.
            // 300 for a BYTE node, and rounds a fractional double source to the nearest even, e.g.
            // 2.5 becomes 2 for LONG.
            object toSend = null;
            if (SydefenValueChecker.IsBoolean(value) && type == OpcDaXmlNodeDataTypes.BOOLEAN)
            {
                toSend = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
            else if (SydefenValueChecker.IsString(value) && type == OpcDaXmlNodeDataTypes.STRING)
            {
                toSend = SydefenValueConverter.ConvertToStringDotNetType(value);
            }
            else if (SydefenValueChecker.IsNumeric(value))
            {
                switch (type)
                {
                    case OpcDaXmlNodeDataTypes.SHORT:
                        toSend = Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        break;
                    case OpcDaXmlNodeDataTypes.LONG:
                        toSend = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        break;
                    case OpcDaXmlNodeDataTypes.FLOAT:
                        toSend = Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        break;
                    case OpcDaXmlNodeDataTypes.DOUBLE:
                        toSend = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        break;
                    default:
                        if (type == OpcDaXmlNodeDataTypes.BOOLEAN)
                        {
                            toSend = Convert.ToBoolean(SydefenValueConverter.ConvertToBooleanDotNetType(value));
                        }
                        else
                        {
                            switch (type)
                            {
                                case OpcDaXmlNodeDataTypes.BYTE:
                                    toSend = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                                    break;
                                case OpcDaXmlNodeDataTypes.WORD:
                                    toSend = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                                    break;
                                case OpcDaXmlNodeDataTypes.DWORD:
                                    toSend = Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
                                    break;
                                default:
                                    toSend = null;
                                    break;
                            }
                        }
                        break;
                }
            }
        

            return toSend;
        }

        private bool HandleObjectChange(MonitoredItemChangedEventArgs e)
        {
            // Returns true when at least one connected datapoint got a value, and the handler
            // thread uses this to decide whether to pause. Only datapoints with a NETID above 0
            // are sent. Events whose node is not an OpcDaXmlClientNode are ignored.
            bool valueChanged = false;
            try
            {
                if (e.Node != null && e.Node is OpcDaXmlClientNode)
                {
                    OpcDaXmlClientNode node = (OpcDaXmlClientNode)e.Node;

                    SharedProperty sp = null;

                    var statusInfo = e.StatusInfo;

                    sp = GetSharedPropertyByInternalName(node.Name + ".StatusInfo");
                    if (sp != null && sp.NETID > 0)
                    {
                        valueChanged = true;
                        sp.SendValue((byte)statusInfo);
                    }

                    //VALUE
                    sp = GetSharedPropertyByInternalName(node.Name + ".Value");
                    if (sp != null && sp.NETID > 0)
                    {
                        valueChanged = true;
                        // The value is passed on unconverted, exactly as the client delivered it.
                        sp.SendValue(e.Value);
                    }

                    bool statusGood = e.HasGoodStatus;
                    bool statusBad = e.HasBadStatus;
                    bool statusUncertain = e.HasUncertainStatus;
                    string statusString = e.QualityString;

                    sp = GetSharedPropertyByInternalName(node.Name + ".Bad");
                    if (sp != null && sp.NETID > 0)
                    {
                        valueChanged = true;
                        sp.SendValue(statusBad);
                    }

                    sp = GetSharedPropertyByInternalName(node.Name + ".Good");
                    if (sp != null && sp.NETID > 0)
                    {
                        valueChanged = true;
                        sp.SendValue(statusGood);
                    }
                    sp = GetSharedPropertyByInternalName(node.Name + ".Uncertain");
                    if (sp != null && sp.NETID > 0)
                    {
                        valueChanged = true;
                        sp.SendValue(statusUncertain);
                    }

                    sp = GetSharedPropertyByInternalName(node.Name + ".StatusString");
                    if (sp != null && sp.NETID > 0)
                    {
                        valueChanged = true;
                        sp.SendValue(statusString);
                    }

                    DateTime timestamp = e.ServerTimestamp;

                    //TIMESTAMP
                    sp = SharedProperties.GetSharedPropertyByInternalName(node.Name + ".Timestamp");
                    if (sp != null && sp.NETID > 0)
                    {
                        valueChanged = true;
                        sp.SendValue(e.ServerTimestamp);
                    }

                    // node.Value still holds the previous value, so only bits that differ are
                    // sent, or every bit while node.Value is still null. For example, old 0x05 and
                    // new 0x06 send bit 0 false and bit 1 true, and bit 2 is not sent. Values that
                    // Convert.ToUInt64 cannot convert, such as negatives, skip the bits and
                    // produce a debug message.
                    if (node.BitCoding)
                    {
                        int numBits = 0;

                        if (node.DataType == OpcDaXmlNodeDataTypes.BYTE)
                        {
                            numBits = 8;
                        }
                        else if (node.DataType == OpcDaXmlNodeDataTypes.WORD)
                        {
                            numBits = 16;
                        }
                        else if (node.DataType == OpcDaXmlNodeDataTypes.DWORD)
                        {
                            numBits = 32;
                        }

                        ulong valueNew = 0;
                        ulong valueOld = 0;

                        try
                        {
                            valueNew = Convert.ToUInt64(e.Value);
                            valueOld = Convert.ToUInt64(node.Value);

                            for (int i = 0; i < numBits; i++)
                            {
                                bool oldBit = false;
                                bool newBit = false;

                                if ((valueOld & ((ulong)1 << i)) > 0)
                                {
                                    oldBit = true;
                                }
                                if ((valueNew & ((ulong)1 << i)) > 0)
                                {
                                    newBit = true;
                                }

                                if (node.Value == null || oldBit != newBit)
                                {
                                    //Only send bits that have changed (or all bits if the node value gets initialized)
                                    SharedProperty bitProp = SharedProperties.GetSharedPropertyByInternalName(node.Name + ".Value<" + i.ToString() + ">");
                                    if (bitProp != null && bitProp.NETID > 0)
                                    {
                                        valueChanged = true;
                                        bitProp.SendValue(newBit);
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                            string text2 = "Error converting value for bit decomposer";
                            PrintDebugMessage(text2);
                        }
                    }

                    // The new value is stored even after a bit conversion failure and becomes the
                    // baseline for the next comparison.
                    node.Value = e.Value;
                }
            }
            catch (Exception e1)
            {
                string text = "ItemChanged Event: " + e1.Message;
                PrintDebugMessage(text);
            }
            return valueChanged;
        }
        #endregion

        private void RuntimeValues_Load()
        {
        }
        private void RuntimeValues_Save()
        {
        }

        /// <summary>
        /// Always returns true, whatever the driver or connection state.
        /// </summary>
        public override bool IsConnection()
        {
            return true;
        }
    }
}

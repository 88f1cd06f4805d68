/*
 * Connects the component framework to one SNMP agent through an SnmpManagerWrapper. Configuration
 * is held in named component properties, changed through TriggerValue, and read by InitSnmp when
 * it builds the wrapper on a background task, either after all components are on or when the
 * driver is switched on. Each selected scalar MIB node becomes one dynamic shared property named
 * by its Fqn, and each selected table becomes one per entry, named Fqn#i. Values received on those
 * properties are written to the agent. Wrapper events push read values, connection state, timing
 * info and debug text back out through shared properties. The runtime flag _DriverOn gates writes
 * and manual reads, and CleanUp closes the wrapper on turn-off, simulation-off and dispose.
 */
using System;
using System.Collections.Generic;
using Sydefen.Layer.Communication.Definitions.XMLConfiguration;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Info;
using Sydefen.Component.Definitions;
using Sydefen.ComponentModel;
using Sydefen.Definitions.ContextMenuStripHandler;
using Sydefen.ComponentUtils.Snmp;
using Sydefen.Utils.Conversion;
using System.Threading;
using Sydefen.Definitions.DataPoint;
using System.Threading.Tasks;
using Dart.Snmp;
using Sydefen.Utils.Security;
using Sydefen.Definitions;
using Sydefen.Definitions.Snmp;
using System.IO;
using NLua;




namespace Sydefen.ComponentProvider.Components.SnmpManager
{
    /// <summary>
    /// handles SnmpManatger communication
    /// </summary>
    public class SnmpManagerComponent : SydefenComponent
    {
        /// <summary>
        /// Wrapper created anew by each InitSnmp run; it stays null until the first init, so the
        /// handlers that use it check for null or catch the exception.
        /// </summary>
        private SnmpManagerWrapper _snmp;
        private IPEndPoint _LocalEndpoint;
        /// <summary>
        /// Runtime driver state, separate from the persisted DriverOnOff property; it is
        /// overwritten from that property once all components are on, and later only by
        /// SPHandler_DriverOnOff.
        /// </summary>
        private bool _DriverOn = true;
        /// <summary>
        /// Maps a node ObjectId to that node's ID as a string; it is rebuilt in place by
        /// FillChannelMap and handed to the wrapper in InitSnmp.
        /// </summary>
        private Dictionary<string, string> _ChannelMap = new Dictionary<string, string>();

        #region Shared Properties
        /// <summary>
        /// Output that receives every message passed through PrintMessageToDebugSp, unless the
        /// message is verbose-only and Verbose is off.
        /// </summary>
        private SharedProperty _SPOutDebug;

        /// <summary>
        /// enables sending verbose debug messages
        /// </summary>
        private SharedProperty _spInVerbose;

        /// <summary>
        /// Input whose value content is ignored: any received value asks the wrapper for a manual
        /// read of all channels.
        /// </summary>
        private SharedProperty _SPInReadTrigger;

        /// <summary>
        /// enable/disables cyclic updates
        /// </summary>
        private SharedProperty _SPInOutCyclicUpdate;

        private SharedProperty _SPInOutCyclicUpdateDelay;

        /// <summary>
        /// Carries the driver state as a DataPointBooleanValue; incoming values go to
        /// SPHandler_DriverOnOff.
        /// </summary>
        private SharedProperty _SPInOutDriverOnOff;

        /// <summary>
        /// Fed from InfoEventArgs.UpdateTime in _snmp_OnInfo.
        /// </summary>
        private SharedProperty _SPOutUpdateTime;

        /// <summary>
        /// Fed from InfoEventArgs.InProgress in _snmp_OnInfo.
        /// </summary>
        private SharedProperty _SPOutUpdateInProgress;

        /// <summary>
        /// Fed from InfoEventArgs.NextUpdate in _snmp_OnInfo.
        /// </summary>
        private SharedProperty _SPOutNextUpdate;

        /// <summary>
        /// Sends null while the driver is starting or after CleanUp, and the wrapper's Connected
        /// flag on each connection change.
        /// </summary>
        private SharedProperty _SpOutConnectionState;

        #endregion


        #region Properties

        /// <summary>
        /// Each property below wraps GetValue/SetValue with a fixed key, and the key can differ
        /// from the property name (AgentIP uses "AgentIp", LocalPort "ManagerPort",
        /// SequentialUpdate "SequentialRequests", ReadOnlyUsedObjects "OnlyReadUsedNodes");
        /// TriggerValue switches on the keys. The getters unbox, so a stored value of another type
        /// throws InvalidCastException.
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
        /// The configured MIB node tree; its Values feed the dynamic shared properties, the channel
        /// map and the wrapper.
        /// </summary>
        public SnmpMibNodeList _Property_Channels
        {
            get
            {
                return (SnmpMibNodeList)GetValue("Channels");
            }
            set
            {
                SetValue("Channels", value);
            }
        }

        public int _Property_AgentPort
        {
            get
            {
                return (int)GetValue("AgentPort");
            }
            set
            {
                SetValue("AgentPort", value);
            }
        }

        public string _Property_AgentIP
        {
            get
            {
                return (string)GetValue("AgentIp");
            }
            set
            {
                SetValue("AgentIp", value);
            }
        }

        public SnmpVersionAndSecurityInfo _Property_VersionandSecurity
        {
            get
            {
                return (SnmpVersionAndSecurityInfo)GetValue("SnmpVersionAndSecurity");
            }
            set
            {
                SetValue("SnmpVersionAndSecurity", value);
            }
        }

        public int _Property_LocalPort
        {
            get
            {
                return (int)GetValue("ManagerPort");
            }
            set
            {
                SetValue("ManagerPort", value);
            }
        }

        public string _Property_LocalIP
        {
            get
            {
                return (string)GetValue("ManagerIp");
            }
            set
            {
                SetValue("ManagerIp", value);
            }
        }

        public int _Property_Retries
        {
            get
            {
                return (int)GetValue("Retries");
            }
            set
            {
                SetValue("Retries", value);
            }
        }

        public int _Property_Timeout
        {
            get
            {
                return (int)GetValue("Timeout");
            }
            set
            {
                SetValue("Timeout", value);
            }
        }

        public int _Property_TimeoutGetTableRequest
        {
            get
            {
                return (int)GetValue("TimeoutGetTableRequest");
            }
            set
            {
                SetValue("TimeoutGetTableRequest", value);
            }
        }

        public int _Property_FirstTableIndex
        {
            get
            {
                return (int)GetValue("FirstTableIndex");
            }
            set
            {
                SetValue("FirstTableIndex", value);
            }
        }

        public bool _Property_SequentialUpdate
        {
            get
            {
                return (bool)GetValue("SequentialRequests");
            }
            set
            {
                SetValue("SequentialRequests", value);
            }
        }

        public bool _Property_CyclicUpdate
        {
            get
            {
                return (bool)GetValue("CyclicUpdate");
            }
            set
            {
                SetValue("CyclicUpdate", value);
            }
        }

        public int _Property_CyclicUpdateDelay
        {
            get
            {
                return (int)GetValue("CyclicUpdateDelay");
            }
            set
            {
                SetValue("CyclicUpdateDelay", value);
            }
        }

        public string _Property_ReadCommunity
        {
            get
            {
                return (string)GetValue("ReadCommunity");
            }
            set
            {
                SetValue("ReadCommunity", value);
            }
        }

        public string _Property_WriteCommunity
        {
            get
            {
                return (string)GetValue("WriteCommunity");
            }
            set
            {
                SetValue("WriteCommunity", value);
            }
        }

        public bool _Property_ReadOnlyUsedObjects
        {
            get
            {
                return (bool)GetValue("OnlyReadUsedNodes");
            }
            set
            {
                SetValue("OnlyReadUsedNodes", value);
            }
        }

        public bool _Property_LegacyImplementation
        {
            get
            {
                return (bool)GetValue("LegacyImplementation");
            }
            set
            {
                SetValue("LegacyImplementation", value);
            }
        }

        #endregion


        #region static init
        /// <summary>
        /// registers the static properties
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            // Registers the persisted configuration keys with their defaults, for example agent
            // port 161, Timeout 1000, one retry and a cyclic delay of 60; the keys must match the
            // strings used by the property wrappers and by TriggerValue.
            AddProperty("Channels", typeof(SnmpMibNodeList), 0x0008, new SnmpMibNodeList());
            AddProperty("AgentIp", typeof(string), 0x0000, "");
            AddProperty("AgentPort", typeof(int), 0x0000, 161);
            AddProperty("SnmpVersionAndSecurity", typeof(SnmpVersionAndSecurityInfo), 0x0000, new SnmpVersionAndSecurityInfo());
            AddProperty("ManagerIp", typeof(string), 0x0000, "");
            AddProperty("CyclicUpdateDelay", typeof(int), 0x0000, 60);
            AddProperty("Retries", typeof(int), 0x0000, 1);
            AddProperty("Timeout", typeof(int), 0x0000, 1000);
            AddProperty("FirstTableIndex", typeof(int), 0x0000, 1);
            AddProperty("TimeoutGetTableRequest", typeof(int), 0x0000, 1000);
            AddProperty("LegacyImplementation", typeof(bool), 0x0000, false);
            AddProperty("SequentialRequests", typeof(bool), 0x0000, true);
            AddProperty("ReadCommunity", typeof(string), 0x0000, "public");
            AddProperty("WriteCommunity", typeof(string), 0x0000, "private");
            AddProperty("OnlyReadUsedNodes", typeof(bool), 0x0000, true);
            AddProperty("CyclicUpdate", typeof(bool), 0x0000, true);
            AddProperty("DriverOnOff", typeof(bool), 0x0000, true);

            // Registers the fixed shared properties. Inputs get a handler delegate and list the
            // value types they accept; pure outputs pass a null handler.
            _spInVerbose = SharedProperties.AddSharedProperty(GetID, "DebugVerbose", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DebugVerbose, null, true, false);
            _SPOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);
            // Any object type is accepted here because the handler only reacts to a value
            // arriving, not to its content.
            _SPInReadTrigger = SharedProperties.AddSharedProperty(GetID, "ReadTrigger", new Type[] { typeof(Object) }, SPHandler_PerformSingleRequestAllChannels, null, true, false);
            _SPInOutCyclicUpdate = SharedProperties.AddSharedProperty(GetID, "SpCyclicUpdate", typeof(bool), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_CyclicUpdate, null, true, false);
            _SPInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true, false);

            _SPOutUpdateTime = SharedProperties.AddSharedProperty(GetID, "LastReadTime", typeof(UInt32), null, true);
            _SPOutUpdateInProgress = SharedProperties.AddSharedProperty(GetID, "UpdateInProgress", typeof(bool), null, true);
            _SPOutNextUpdate = SharedProperties.AddSharedProperty(GetID, "NextUpdate", typeof(int), null, true);
            _SpOutConnectionState = SharedProperties.AddSharedProperty(GetID, "ConnectionState", typeof(bool), null, true);
         
        }
        #endregion


        #region properties

        /// <summary>
        /// called whenever a configuration value changes,
        /// do not set the properties here, instead use sharedProperty to set them persistent
        /// </summary>
        public override bool TriggerValue(String sInternalPropertyName, Object Value, ref String ErrorMessage)
        {
            // The base class gets the first chance; the switch below runs only when the base did
            // not handle the key.
            bool bResult = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
            if (!bResult)
            {
                // Keys not listed below leave bResult false, which reports the change as not
                // handled.
                switch (sInternalPropertyName)
                {
                    case "DriverOnOff":
                        bResult = TriggerDriverOnOff(Value, ref ErrorMessage);
                        break;

                    case "Channels":
                        bResult = TriggerChannels(Value, ref ErrorMessage);
                        break;

                    case "ManagerIp":
                        bResult = TriggerManagerIp(Value, ref ErrorMessage);
                        break;

                    case "ManagerPort":
                        bResult = TriggerManagerPort(Value, ref ErrorMessage);
                        break;

                    case "AgentIp":
                        bResult = TriggerAgentIp(Value, ref ErrorMessage);
                        break;

                    case "AgentPort":
                        bResult = TriggerAgentPort(Value, ref ErrorMessage);
                        break;

                    case "SequentialRequests":
                        bResult = TriggerSequentialUpdate(Value, ref ErrorMessage);
                        break;

                    case "CyclicUpdateDelay":
                        bResult = TriggerUpdateDelay(Value, ref ErrorMessage);
                        break;

                    case "CyclicUpdate":
                        bResult = TriggerAutoUpdateAutoStartChanged(Value, ref ErrorMessage);
                        break;

                    case "SnmpVersionAndSecurity":
                        bResult = TriggerSnmpVersion(Value, ref ErrorMessage);
                        break;

                    case "ReadCommunity":
                        bResult = TriggerReadCommunity(Value, ref ErrorMessage);
                        break;

                    case "WriteCommunity":
                        bResult = TriggerWriteCommunity(Value, ref ErrorMessage);
                        break;

                    case "OnlyReadUsedNodes":
                        bResult = TriggerOnlyReadUsedNodes(Value, ref ErrorMessage);
                        break;

                    case "FirstTableIndex":
                        bResult = TriggerFirstTableIndex(Value, ref ErrorMessage);
                        break;

                    case "Retries":
                        bResult = TriggerRetries(Value, ref ErrorMessage);
                        break;

                    case "Timeout":
                        bResult = TriggerTimeout(Value, ref ErrorMessage);
                        break;

                    case "TimeoutGetTableRequest":
                        bResult = TriggerTimeoutGetTableRequest(Value, ref ErrorMessage);
                        break;

                    case "LegacyImplementation":
                        bResult = TriggerImplementation(Value, ref ErrorMessage);
                        break;
                }
            }
            return bResult;
        }

      
        /// <summary>
        /// Like the other Trigger methods: casts or converts Value, stores it, and returns false
        /// with the exception message in ErrorMessage when the conversion or store throws.
        /// </summary>
        public bool TriggerImplementation(object Value, ref string ErrorMessage)
        {
            bool bResult = false;

            try
            {
                // A direct (bool) cast needs a boxed bool; a string such as "true" throws here and
                // the method returns false.
                _Property_LegacyImplementation= (bool)Value;
                bResult = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bResult;
        }

        public bool TriggerOnlyReadUsedNodes(object Value, ref string ErrorMessage)
        {
            bool bResult = false;

            try
            {
                _Property_ReadOnlyUsedObjects = (bool)Value;
                bResult = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bResult;
        }

        public bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool bResult = false;

            try
            {
                _Property_DriverOnOff = (bool)Value;
                bResult = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bResult;
        }



        public bool TriggerSnmpVersion(object Value, ref string ErrorMessage)
        {
            bool bResult = false;

            try
            {
                _Property_VersionandSecurity = (SnmpVersionAndSecurityInfo)Value;
                // Copies the new SNMP version into the channel list as well, so the node list uses
                // the same version as the security settings.
                _Property_Channels.Version = _Property_VersionandSecurity.Version;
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
        /// Applies a new channel list in three steps: trims and creates the dynamic shared
        /// properties, then copies the MIB dictionary, then rebuilds the ObjectId map.
        /// </summary>
        public bool TriggerChannels(object Value, ref string ErrorMessage)
        {
            bool bResult = false;

            try
            {
                SnmpMibNodeList lst = (SnmpMibNodeList)Value;
                Dictionary<string, string> mibList = lst.Mibs;

                // The result of the trim becomes the return value; a failed trim still lets the
                // Mibs copy and the map rebuild run, but the method reports false.
                bResult = SetDynamicSharedProperties(lst);

                _Property_Channels.Mibs = mibList; //duerfen erst am schluss gesetzt werden, sonst kann es passieren, dass die DynamicSpellipses nicht geloescht werden.

                // Rebuilds the ObjectId map so later reads can be resolved to node IDs in the new
                // list.
                FillChannelMap();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bResult;
        }

        /// <summary>
        /// Rebuilds _ChannelMap from the current nodes. The same dictionary instance is cleared and
        /// refilled, not replaced.
        /// </summary>
        private void FillChannelMap()
        {
            _ChannelMap.Clear();
            foreach (SnmpMibNode node in _Property_Channels.Values)
            {
                // When several nodes share an ObjectId, the first one met in Values keeps the
                // entry and the others are skipped, so Add never throws on a duplicate key.
                if (!_ChannelMap.ContainsKey(node.ObjectId))
                {
                    _ChannelMap.Add(node.ObjectId, node.ID.ToString());
                }
            }
        }


        public bool TriggerManagerPort(object Value, ref string ErrorMessage)
        {
            bool bResult = false;

            try
            {
                // Convert.ToInt16 accepts only -32768..32767, so a port such as 40000 throws
                // OverflowException and the change is rejected with that message.
                _Property_LocalPort = Convert.ToInt16(Value);
                bResult = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bResult;
        }
        public bool TriggerManagerIp(object Value, ref string ErrorMessage)
        {
            bool bResult = false;

            try
            {
                _Property_LocalIP = (string)Value;
                bResult = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bResult;
        }
        public bool TriggerAgentPort(object Value, ref string ErrorMessage)
        {
            bool bResult = false;

            try
            {
                // Convert.ToUInt16 covers 0..65535, so any valid UDP port is accepted, while a
                // negative value throws and is rejected.
                _Property_AgentPort = Convert.ToUInt16(Value);
                bResult = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bResult;
        }

        public bool TriggerUpdateDelay(object Value, ref string ErrorMessage)
        {
            bool bResult = false;

            try
            {
                // Goes through Int16 like the other numeric triggers, so values above 32767 are
                // rejected instead of stored.
                _Property_CyclicUpdateDelay = Convert.ToInt16(Value);
                bResult = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bResult;
        }

        public bool TriggerFirstTableIndex(object Value, ref string ErrorMessage)
        {
            bool bResult = false;

            try
            {
                _Property_FirstTableIndex = Convert.ToInt16(Value);
                bResult = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bResult;
        }

        public bool TriggerRetries(object Value, ref string ErrorMessage)
        {
            bool bResult = false;

            try
            {
                _Property_Retries = Convert.ToInt16(Value);
                bResult = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bResult;
        }
        public bool TriggerTimeout(object Value, ref string ErrorMessage)
        {
            bool bResult = false;

            try
            {
                _Property_Timeout = Convert.ToInt16(Value);
                bResult = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bResult;
        }
        public bool TriggerTimeoutGetTableRequest(object Value, ref string ErrorMessage)
        {
            bool bResult = false;

            try
            {
                _Property_TimeoutGetTableRequest = Convert.ToInt16(Value);
                bResult = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bResult;
        }
        public bool TriggerReadCommunity(object Value, ref string ErrorMessage)
        {
            bool bResult = false;

            try
            {
                _Property_ReadCommunity = (string)Value;
                bResult = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bResult;
        }
        public bool TriggerWriteCommunity(object Value, ref string ErrorMessage)
        {
            bool bResult = false;

            try
            {
                _Property_WriteCommunity = (string)Value;
                bResult = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bResult;
        }
        public bool TriggerAgentIp(object Value, ref string ErrorMessage)
        {
            bool bResult = false;

            try
            {
                _Property_AgentIP = (string)Value;
                bResult = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bResult;
        }

        private bool TriggerSequentialUpdate(object Value, ref string ErrorMessage)
        {
            bool bResult = false;

            try
            {
                // Convert.ToBoolean also accepts strings "True"/"False" and numbers (nonzero is
                // true), unlike the direct bool casts in the other triggers.
                _Property_SequentialUpdate = Convert.ToBoolean(Value);
                bResult = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bResult;
        }


        private bool TriggerAutoUpdateAutoStartChanged(object Value, ref string ErrorMessage)
        {
            bool bResult = false;

            try
            {
                _Property_CyclicUpdate = Convert.ToBoolean(Value);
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
        /// Hands the old list (_Property_Channels) and the new one to the trimmer, which also gets
        /// SPHandler_UpdateNodeContent as the handler for any shared property it creates. Any
        /// exception is logged and turned into a false result.
        /// </summary>
        private bool SetDynamicSharedProperties(SnmpMibNodeList newList)
        {
            bool bResult = true;

            try
            {
                SnmpManagerNodeSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, SPHandler_UpdateNodeContent, newList, _Property_Channels, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                bResult = false;
            }

            return bResult;
        }

        #endregion


        #region AfterInit

        /// <summary>
        /// Runs after the persisted configuration is loaded and fills in node data that is not
        /// stored with each node.
        /// </summary>
        public override void  AfterLoad()
        {
            base.AfterLoad();
            //fill the spids of each value
            foreach (SnmpMibNode node in _Property_Channels.Values)
            {
                // The shared property is looked up by node.Name here, while the dynamic properties
                // are registered under node.Fqn; a node whose name finds no property keeps its old
                // SPID.
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(node.Name);
                if (sp != null)
                {
                    node.SPID = sp.SPID;
                }
            }

            // Only nodes without an Fqn get one computed from name, parent and the whole list, so
            // stored Fqns are kept.
            foreach (SnmpMibNode node in _Property_Channels.Values)
            {
                if (string.IsNullOrEmpty(node.Fqn))
                {
                    node.Fqn = HelperFunctions.GetFullQuallifiedName(node.Name, node.ParentId, _Property_Channels);
                }
            }

            // Builds the ObjectId map once the load is done, so it exists before InitSnmp passes
            // it to the wrapper.
            FillChannelMap();
        }

        #endregion


        #region Turn on - off

        /// <summary>
        /// Runs once all components are on: it takes the persisted driver state and starts SNMP if
        /// enabled. It then announces the driver and cyclic-update states so connected peers see
        /// the current values.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            // From here on _DriverOn, not the property, decides whether writes and manual reads
            // are processed.
            _DriverOn = _Property_DriverOnOff;
            // Sends null to show the connection state as unknown until the wrapper reports a
            // connection change.
            _SpOutConnectionState?.SendValue(null);

            if (_DriverOn)
            {
                // InitSnmp runs on a background task so this startup callback returns without
                // waiting for the agent.
                Task.Factory.StartNew(() => {
                    InitSnmp();
                   });
            }
           

            // This sends the driver state wrapped as a DataPointBooleanValue, while the cyclic
            // flag below goes out as a plain bool, matching the send types registered in
            // InitStaticProperties.
            _SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverOn));
           
            _SPInOutCyclicUpdate.SendValue(_Property_CyclicUpdate);
          
        }

        /// <summary>
        /// Creates the per-node shared properties from the configured channels. Rows, traps,
        /// notifications and actions get none, and unselected nodes are skipped.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
            foreach (SnmpMibNode node in _Property_Channels.Values)
            {
                // Each node is handled inside its own try block, so one node whose registration
                // throws is skipped silently while the rest are still registered.
                try
                {
                    if (node.Selected)
                    {
                        if (node.ObjectType != SnmpObjectType.ROW)
                        {
                            if (node.ObjectType == SnmpObjectType.TABLE)
                            {
                                // A table gets one property per entry, with a zero-based index
                                // after '#'; NoOfEntries 3 gives Fqn#0, Fqn#1 and Fqn#2, and zero
                                // entries give none.
                                for (int i = 0; i < node.NoOfEntries; i++)
                                {
                                    this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), node.Fqn + "#" + i, node.GetTypeSending(), node.GetTypeReceiving(), new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_UpdateNodeContent), null, false, false);
                                }
                            }
                            else if (SnmpObjectType.TRAP != node.ObjectType && SnmpObjectType.NOTIFICATION != node.ObjectType && SnmpObjectType.ACTION != node.ObjectType && node.ObjectType == SnmpObjectType.SCALAR)
                            {
                                // The condition above reduces to ObjectType == SCALAR, so each
                                // scalar node gets exactly one property named by its Fqn.
                                this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), node.Fqn, node.GetTypeSending(), node.GetTypeReceiving(), new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_UpdateNodeContent), null, false, false);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Receives values written to a dynamic property and forwards them to the wrapper for the
        /// first node whose Fqn matches the property name. Values are dropped while the driver is
        /// off.
        /// </summary>
        private void SPHandler_UpdateNodeContent(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }

            foreach (SnmpMibNode node in _Property_Channels.Values)
            {
                // The name is parsed again for each node because the '#index' suffix is only
                // stripped when the node being compared is a table.
                string fqn = sharedProperty.Name;
                int index = -1;

                if (node.ObjectType == SnmpObjectType.TABLE)
                {
                    //its a table with an addon (index)
                    int pos = sharedProperty.Name.LastIndexOf("#");
                    if (pos >= 0)
                    {
                        // "ifTable#2" gives fqn "ifTable" and index 2 for a table node. A suffix
                        // that fails to parse leaves index at 0 because int.TryParse sets its out
                        // value to 0 on failure; a name with no '#' keeps index at -1.
                        fqn = sharedProperty.Name.Substring(0, pos);
                        string indexstring = sharedProperty.Name.Substring(pos + 1, sharedProperty.Name.Length - pos - 1);
                        int.TryParse(indexstring, out index);
                    }
                }

                // Scalars are matched on the full name with index -1, and tables on the name
                // before the last '#'.
                if (fqn == node.Fqn)
                {
                        //there is a match, now send it to the corresponding SnmpMananger
                        try
                        {
                            // The search ends after the first match, whether the write succeeds or
                            // not. An exception, including one raised when _snmp was never
                            // created, is logged and not rethrown.
                            _snmp.WriteNode(node, value, index);
                            return;
                        }
                        catch (Exception ex)
                        {
                            SimpleTrace.Error(ex.ToString());
                            return;
                        }
                }
            }


        }

        public override void TurnOn()
        {
            base.TurnOn();
        }


        public override void TurnOff()
        {
            // CleanUp runs on a background task, so base.TurnOff is called without waiting for the
            // wrapper to close.
            Task.Factory.StartNew(() => {
                CleanUp();
            });
            base.TurnOff();
        }


        public override void SimulationOff()
        {
            Task.Factory.StartNew(() => {
                CleanUp();
            });
            base.SimulationOff();
        }



        public override void Dispose()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.Dispose();
        }

        #endregion


        #region UI

        /// <summary>
        /// allow showing in list
        /// </summary>
        /// <returns></returns>
        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        /// <summary>
        /// creates the properties for connections
        /// </summary>
        /// <returns>connection component definitions</returns>
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            // The connection data points are built by SnmpManagerConnectionComponentInfoCreator
            // from this component and the given list.
            return SnmpManagerConnectionComponentInfoCreator.Create(this, lst);
        }


        #endregion


        #region close init

        /// <summary>
        /// initializes the snmp protocoll support
        /// </summary>
        private void InitSnmp()
        {
            // Builds and starts a new wrapper from the current configuration. The _init flag makes
            // a second call that overlaps a running one return at once, and the elapsed time is
            // traced in milliseconds via Environment.TickCount.
            SimpleTrace.Info("Component Init started: " + Name);
            int start = Environment.TickCount;

            String ErrorMsg = "";
           
            if (_init)
            {
                PrintMessageToDebugSp("Init already running ... ", false);

                return; //init ist hier bereits am laufen
            }

            // Set before the try block and cleared after it, so the flag is reset even when
            // initialisation throws.
            _init = true;

            try
            {
                // Each node's IsUsed is recomputed from the shared property connections before the
                // wrapper is built, so the wrapper gets a current usage flag for every node.
                foreach (SnmpMibNode node in _Property_Channels.Values)
                {
                    node.IsUsed = this.IsChannelUsed(node);
                }

             
                // Copies the tuning values into a Settings object, so later property changes reach
                // the wrapper only through the next InitSnmp.
                Settings s = new Settings()
                {
                     CyclicUpdateDelay=this._Property_CyclicUpdateDelay,
                    ReadOnlyUsedObjects=this._Property_ReadOnlyUsedObjects,
                    Retries=this._Property_Retries,
                    SequentialUpdate=this._Property_SequentialUpdate,
                    Timeout=this._Property_Timeout,
                    TimeoutGetTableRequest=this._Property_TimeoutGetTableRequest,
                    FirstTableIndex=_Property_FirstTableIndex
                };

                this._snmp = new SnmpManagerWrapper(_Property_Channels, _ChannelMap, this._Property_VersionandSecurity, s);
                _snmp.CyclicUpdate = _Property_CyclicUpdate;

                // Handlers are attached before Init is called, so any event raised during Init
                // already reaches them.
                this._snmp.OnInfo += new InfoEventReceivedDelegate(_snmp_OnInfo);

                this._snmp.OnConnection += new ConnectionEventReceivedDelegate(_snmp_OnConnection);
                this._snmp.OnDebug += new DebugEventReceivedDelegate(_snmp_OnDebug);
                this._snmp.OnUpdateSp += new UpdateSpEventReceivedDelegate(_snmp_OnUpdateSp);

                // LegacyImplementation true selects NonAsyncLegacy, otherwise AsyncLowLevel is
                // used.
                Implementation imp=_Property_LegacyImplementation?Implementation.NonAsyncLegacy: Implementation.AsyncLowLevel;

                // Init reports problems through ErrorMsg, which is then sent to the debug output
                // even when it is empty.
                this._snmp.Init(imp, this._Property_AgentIP, this._Property_AgentPort, this._Property_ReadCommunity, this._Property_WriteCommunity, out ErrorMsg);
                PrintMessageToDebugSp(ErrorMsg, false);
                SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, (Environment.TickCount - start)));

            }
            catch
            {
            }
            // Any exception from the block above is swallowed without logging; only this reset
            // follows.
            _init = false;
        }

        /// <summary>
        /// Forwards a value from the wrapper to the shared property with the given internal name;
        /// names with no property are ignored through the null-conditional call.
        /// </summary>
        void _snmp_OnUpdateSp(UpdatespEventArgs Args)
        {
            SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(Args.SpName);
           
            this.SharedProperties.GetSharedPropertyByInternalName(Args.SpName)?.SendValue(Args.Value);
        }

        void _snmp_OnDebug(DebugEventArgs Args)
        {
            // Passes VerboseOnly through, so those messages are dropped unless DebugVerbose is on.
            PrintMessageToDebugSp(Args.Message, false, Args.VerboseOnly);
        }

        void _snmp_OnConnection(ConnectionEventArgs Args)
        {
            PrintMessageToDebugSp("Connection state changed to -> " + Args.Connected, false);
            // Publishes the wrapper's Connected flag, which replaces the null sent at startup or
            // by CleanUp.
            _SpOutConnectionState?.SendValue(Args.Connected);
        }

        /// <summary>
        /// Each InfoEventArgs field is forwarded only when it is not null, so an event carrying
        /// just NextUpdate leaves the in-progress and update-time outputs unchanged.
        /// </summary>
        void _snmp_OnInfo(InfoEventArgs Args)
        {
            if (Args.NextUpdate != null)
            {
                _SPOutNextUpdate?.SendValue(Args.NextUpdate);
            }
            if (Args.InProgress != null)
            {
                _SPOutUpdateInProgress?.SendValue(Args.InProgress);
            }
            if (Args.UpdateTime != null)
            {
                _SPOutUpdateTime?.SendValue(Args.UpdateTime);
            }
        }

        #endregion


        #region init

        /// <summary>
        /// Set while InitSnmp runs and checked at its start to drop overlapping init calls.
        /// </summary>
        private bool _init = false;


        /// <summary>
        /// Changes only the runtime flag _DriverOn. Off to on starts InitSnmp and on to off starts
        /// CleanUp, each on a background task; receiving the current state again starts nothing.
        /// Non-boolean values are ignored.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool On = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                    if (On && !_DriverOn)
                    {
                        Task.Factory.StartNew(() => {
                            InitSnmp();
                        });

                    }
                    else if (!On && _DriverOn)
                    {
                        // CleanUp closes the wrapper but keeps the _snmp reference, so the other
                        // handlers still see a non-null wrapper after the driver is switched off.
                        Task.Factory.StartNew(() => {
                            CleanUp();
                        });
                    }

                    // The flag is updated after the task is queued, so the background work may
                    // start before _DriverOn shows the new state.
                    _DriverOn = On;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("SnmpManager SPHandler_DriverOnOff() Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Set by SPHandler_DebugVerbose and read by PrintMessageToDebugSp to filter verbose-only
        /// messages.
        /// </summary>
        private bool Verbose = false;
        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }


        /// <summary>
        /// Applies the cyclic update flag to the running wrapper; before the first InitSnmp the
        /// value is ignored, and InitSnmp takes its flag from the CyclicUpdate property instead.
        /// </summary>
        private void SPHandler_CyclicUpdate(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value) && _snmp != null)
                {
                    _snmp.CyclicUpdate = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
            }
            catch (Exception ex) { SimpleTrace.Error(ex.ToString()); }
        }

        /// <summary>
        /// The value content is ignored; the request only sets the wrapper's
        /// ManualChannelReadRequested flag. It is ignored when the driver is off or no wrapper
        /// exists.
        /// </summary>
        private void SPHandler_PerformSingleRequestAllChannels(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }

            try
            {
                if (_snmp != null)
                {
                    _snmp.ManualChannelReadRequested = true;
                }
            }

            catch (Exception ex) { SimpleTrace.Error(ex.ToString()); }
        }

        /// <summary>
        /// Decides whether a node is in use from its shared properties: a scalar is used when its
        /// property has a nonzero NETID, and a table when any entry property does. Actions always
        /// count as used, while rows, traps, notifications, other types and nodes without a
        /// property count as unused.
        /// </summary>
        private bool IsChannelUsed(SnmpMibNode node)
        {
            bool used = false;
            SharedProperty sp = null;
            if (node.ObjectType != SnmpObjectType.ROW)
            {
                if (node.ObjectType == SnmpObjectType.TABLE)
                {
                    for (int i = 0; i < node.NoOfEntries; i++)
                    {
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(node.Fqn + "#" + i);
                        if (sp != null)
                        {
                            // Only a found property can change the result, and the loop stops at
                            // the first nonzero NETID, so a table with entries 0..4 and only entry
                            // 3 linked returns true after four lookups.
                            used = sp.NETID != 0;

                        }
                        if (used)
                        {
                            break;
                        }
                    }
                }
                else if (node.ObjectType != SnmpObjectType.TRAP && node.ObjectType != SnmpObjectType.NOTIFICATION)
                {
                    // Actions are treated as used without any shared property lookup, since
                    // InitDynamicProperties creates none for them.
                    if (node.ObjectType == SnmpObjectType.ACTION)
                    {
                        return true;
                    }
                    if (node.ObjectType == SnmpObjectType.SCALAR)
                    {

                         // Scalars are looked up by the plain Fqn, with no '#index' suffix,
                         // matching how InitDynamicProperties names them.
                         sp = this.SharedProperties.GetSharedPropertyByInternalName(node.Fqn);
                        if (sp != null)
                        {
                            used = sp.NETID != 0;
                        }
                    }
                }
            }
            return used;
        }

        /// <summary>
        /// Sends a message to the Debug output. verboseOnly messages are dropped unless Verbose is
        /// on, and traceLog also writes the message to the error trace, prefixed with the component
        /// ID.
        /// </summary>
        private void PrintMessageToDebugSp(String message, bool traceLog, bool verboseOnly = false)
        {
            if (verboseOnly && !Verbose)
            {
                return;
            }
            String tempStr = message;

            this._SPOutDebug?.SendValue(tempStr);

            if (traceLog)
            {
                SimpleTrace.Error(String.Format("SnmpManager ({0}): ", GetID()) + message);
            }
        }

        /// <summary>
        /// Closes the wrapper if one exists and resets the connection state to null. Exceptions are
        /// traced as info and not rethrown, and the elapsed time is traced even after a failure.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            int start = Environment.TickCount;
            try
            {
              
                // Closing a wrapper that was never created does nothing, because of the
                // null-conditional call.
                _snmp?.Close();
                this._SpOutConnectionState?.SendValue(null);
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " +ex.Message);
            }

            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", Name, (Environment.TickCount - start)));
        }

        /// <summary>
        /// Returning true marks this component as a connection.
        /// </summary>
        public override bool IsConnection()
        {
            return true;
        }

        #endregion


        #region LICENSE
        public override int GetComponentLicenseValue()
        {
            return 200;
        }
        #endregion


        
    }
}

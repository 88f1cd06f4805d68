/*
 * Serves a configured list of channels to an IEC 60870 master through IEC60870_SlaveWrapper and
 * mirrors the channels as shared properties of the component. InitStaticProperties registers the
 * control and status shared properties and InitDynamicProperties the per-channel ones.
 * FillChannelMap then links the SPIDs of the per-channel inputs to their channels so
 * SpHandler_ValueReceived can find them. Once all components are on, InitIEC60870Server runs on a
 * task: it groups channels by type and IOA in GroupedChannels, attaches the wrapper's events and
 * starts a cyclic timer, and CleanUp later detaches and closes the wrapper again. Values from
 * shared properties go out as spontaneous objects, while commands, reads and ASDUs from the master
 * are confirmed and then executed at once, at a given time or as pulses, with the results written
 * back to shared properties. Link frames are also turned into readable text for the RawData
 * property, and counter sequence numbers are kept as runtime values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Sydefen.Definitions;
using Sydefen.Definitions.IEC60870Server;
using Sydefen.Definitions.Info;
using Sydefen.Layer.Communication;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using Sydefen.Definitions.IDs;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.IEC60870;
using Sydefen.ComponentProvider.Components.IEC60870Server;
using lib60870.CS101;
using lib60870;
using Sydefen.Definitions.DataPoint;
using Sydefen.Serializer;
using Sydefen.ComponentTools;
using Sydefen.Component.Definitions.Info;
using System.Net.NetworkInformation;
using TypeID = lib60870.CS101.TypeID;

namespace Sydefen.ComponentProvider.Components.IEC60870Server
{
    /// <summary>
    /// Work reaches this class from framework calls, thread-pool tasks, wrapper events and cyclic
    /// timer ticks, and these share the channel objects and dictionaries below; the single lock
    /// object in the class guards only the sequence-number save flag.
    /// </summary>
    public class IEC60870ServerComponent : SydefenComponent
    {
        /// <summary>
        /// Gates the messages passed with verboseOnly in PrintMessageToDebugSp and the ACK and poll
        /// frames in _iec60870Slave_OnRawData; it starts false and changes only through the
        /// DebugVerbose shared property.
        /// </summary>
        private bool Verbose = false;
        /// <summary>
        /// When true, DecodeAsduInfos also decodes each information object of a variable frame
        /// rather than only its header; it is set only through the RawDataDecode shared property.
        /// </summary>
        private bool DecodeSetPointNormalizedValue = false;
        /// <summary>
        /// Starts true and is overwritten from the DriverOnOff property in AfterLoad, TurnOn and
        /// TriggerDriverOnOff. It decides whether the server starts once all components are on,
        /// whether SPHandler_DriverOnOff starts or stops it, and whether SpHandler_ValueReceived
        /// handles incoming values at all.
        /// </summary>
        private bool DriverActivated = true;
        /// <summary>
        /// Copies of ID and Name taken in SendValuesAfterAllComponentsAreTurnedOn;
        /// PrintMessageToDebugSp puts them in front of each debug line, so lines written before
        /// that call carry empty values.
        /// </summary>
        private string compId = "";
        private string compName = "";
        /// <summary>
        /// Null until InitIEC60870Server creates it, and set back to null by CleanUp; each start
        /// builds a new wrapper and does not reuse the old one.
        /// </summary>
        IEC60870_SlaveWrapper _iec60870Slave;
        /// <summary>
        /// Created together with the wrapper in InitIEC60870Server; CleanUp unregisters the timer
        /// whose id is kept in _cyclicTimerGuid, so the two fields belong together.
        /// </summary>
        Utils.TimeTools.CyclicTimerProvider _cyclicTimerProvider;
        private Guid _cyclicTimerGuid;
        /// <summary>
        /// Lookup from lib60870 type id to IOA to channel, used for read requests and incoming
        /// ASDUs. InitIEC60870Server replaces it with a new dictionary on each start, and when two
        /// channels share type and IOA only the first in channel order is kept.
        /// </summary>
        private Dictionary<TypeID, Dictionary<uint, Channel>> GroupedChannels = new Dictionary<TypeID, Dictionary<uint, Channel>>();
        /// <summary>
        /// Maps the SPID of each input shared property to the channel it belongs to; FillChannelMap
        /// clears and rebuilds it whenever the channel set or the dynamic shared properties change.
        /// </summary>
        private Dictionary<SharedPropertyID, Channel> _SpToChannelMap = new Dictionary<SharedPropertyID, Channel>();
        /// <summary>
        /// Outgoing shared properties carry decoded frames, debug text, connection state, reset
        /// requests and clock-sync date and time, while the inbound ones carry the verbose, decode
        /// and driver switches.
        /// </summary>
        SharedProperty _spOutRawData;
        SharedProperty _spOutDebug;
        SharedProperty _spInVerbose;
        SharedProperty _spInRawDataDecode;
        SharedProperty _spInOutDriverOnOff;
        SharedProperty _spOutConnectionInitialized;
        SharedProperty _spOutCommunicationOk;
        SharedProperty _spOutReset;
        SharedProperty _spOutSyncDate;
        SharedProperty _spOutSyncTime;

        /// <summary>
        /// Set while a delayed sequence-number save is pending, so that further SaveSequenceNumbers
        /// commands arriving in that window return at once.
        /// </summary>
        private bool processingSaveSequencNumbers;
        /// <summary>
        /// Serialises the test-and-set of processingSaveSequencNumbers in _iec60870Slave_OnCommand
        /// so that two commands arriving together cannot both start a save.
        /// </summary>
        private readonly object saveSequencNumbersLock = new object();

        public IEC60870ServerComponent()
        {
        }

        #region property

        /// <summary>
        /// Typed wrappers over the component's property store; each getter casts the stored object,
        /// so a value of another type in the store raises InvalidCastException on read.
        /// </summary>
        public ChannelList _Property_Channels { get { return (ChannelList)GetValue("Channels"); } set { SetValue("Channels", value); } }
        public Connection _Property_Connection { get { return (Connection)GetValue("Connection"); } set { SetValue("Connection", value); } }
        public int _Property_CyclicUpdateInterval { get { return (int)GetValue("CyclicUpdateInterval"); } set { SetValue("CyclicUpdateInterval", value); } }
        public bool _Property_DriverOnOff { get { return (bool)GetValue("DriverOnOff"); } set { SetValue("DriverOnOff", value); } }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // Registers the stored properties with their defaults: an empty channel list, a new
            // connection object and the driver switched off.
            AddProperty("Channels", typeof(ChannelList), 0, new ChannelList());
            AddProperty("Connection", typeof(Connection), 0, new Connection());
            AddProperty("DriverOnOff", typeof(bool), 0, false);

            // DriverOnOff is both an input and an output: incoming bool or boolean data-point
            // values reach SPHandler_DriverOnOff, and SendValuesAfterAllComponentsAreTurnedOn
            // sends the current state back out.
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "Sp_DriverOnOff", typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue), new Type[] { typeof(bool), typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true, false);
            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);
            // DebugVerbose and RawDataDecode are inputs only; their handlers ignore values that
            // are not boolean and keep the current setting.
            _spInVerbose = SharedProperties.AddSharedProperty(GetID, "DebugVerbose", new Type[] { typeof(bool), typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_DebugVerbose, null, true, false);
            _spInRawDataDecode = SharedProperties.AddSharedProperty(GetID, "RawDataDecode", new Type[] { typeof(bool) }, SPHandler_RawDataDecode, null, true, false);
            // RawData receives the text built in _iec60870Slave_OnRawData; ConnectionInitialized
            // and CommunicationOk follow the connection events, and CleanUp and InitIEC60870Server
            // set both back to null.
            _spOutRawData = SharedProperties.AddSharedProperty(GetID, "RawData", typeof(string), null, true);
            _spOutConnectionInitialized = SharedProperties.AddSharedProperty(GetID, "ConnectionInitialized", typeof(bool), null, true);
            _spOutCommunicationOk = SharedProperties.AddSharedProperty(GetID, "CommunicationOk", typeof(bool), null, true);
            // Reset carries the parameter of a reset-process command, and SyncDate and SyncTime
            // carry the time from a clock-sync command, all written in _iec60870Slave_OnCommand.
            _spOutReset = SharedProperties.AddSharedProperty(GetID, "Reset", typeof(byte), null, true);
            _spOutSyncDate = SharedProperties.AddSharedProperty(GetID, "SyncDate", typeof(DateTime), null, true);
            _spOutSyncTime = SharedProperties.AddSharedProperty(GetID, "SyncTime", typeof(DateTime), null, true);
        }

        #endregion

        #region "work in progress"

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            
            // ID and Name are read here, after all components are on, and are used from then on in
            // the debug prefix.
            this.compId = this.ID.ToString();
            this.compName = this.Name.ToString();

            // The server starts on a thread-pool task so this call returns without waiting for the
            // link to open; with the driver off nothing starts until SPHandler_DriverOnOff
            // receives true.
            if (DriverActivated == true)
            {
                System.Threading.Tasks.Task.Factory.StartNew(new Action(() => { InitIEC60870Server(); }));
            }

            // The current driver state is published even when the driver is off, so connected
            // components get false rather than no value.
            _spInOutDriverOnOff.SendValue(new Sydefen.Definitions.DataPoint.DataPointBooleanValue(DriverActivated));
            // The map is rebuilt here because the per-channel shared properties exist by now; it
            // does not depend on the wrapper, which may still be starting on its task.
            FillChannelMap();
        }

        /// <summary>
        /// Produces a localised display name for a per-channel shared property by swapping name
        /// tokens for resource texts, and stores it on the registered property as well. Null or
        /// empty input returns without any change.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (string.IsNullOrEmpty(spName) || spinf == null)
                return;
            // Looked up before the translation so the result can also be written to the registered
            // property at the end; it is null when no property has this internal name.
            var spOriginal = SharedProperties.GetSharedPropertyByInternalName(spName);
            try
            {
                // Only the first matching suffix of this chain is replaced, and that replacement
                // builds DisplayName from spName, dropping any display name the caller passed in.
                // If no suffix matches, the later replacements work on the DisplayName as given.
                if (spName.EndsWith("SpNameSuffixDoublePoint_Bit1"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixDoublePoint_Bit1", PDRes.GetString("IEC60870Server.SpNameSuffixDoublePoint_Bit1"));
                }
                else if (spName.EndsWith("SpNameSuffixDoublePoint_Bit2"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixDoublePoint_Bit2", PDRes.GetString("IEC60870Server.SpNameSuffixDoublePoint_Bit2"));
                }
                else if (spName.EndsWith("SpNameSuffixDoublePoint_State1"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixDoublePoint_State1", PDRes.GetString("IEC60870Server.SpNameSuffixDoublePoint_State1"));
                }
                else if (spName.EndsWith("SpNameSuffixDoublePoint_State2"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixDoublePoint_State2", PDRes.GetString("IEC60870Server.SpNameSuffixDoublePoint_State2"));
                }
                else if (spName.EndsWith("SpNameSuffixDoublePoint_State3"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixDoublePoint_State3", PDRes.GetString("IEC60870Server.SpNameSuffixDoublePoint_State3"));
                }
                else if (spName.EndsWith("SpNameSuffixDoublePoint_State4"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixDoublePoint_State4", PDRes.GetString("IEC60870Server.SpNameSuffixDoublePoint_State4"));
                }
                else if (spName.EndsWith("SpNameSuffixIntegratedTotal_CounterReset"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixIntegratedTotal_CounterReset", PDRes.GetString("IEC60870Server.SpNameSuffixIntegratedTotal_CounterReset"));
                }
                else if (spName.EndsWith("SpNameSuffixStepHigher"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixStepHigher", PDRes.GetString("IEC60870Server.SpNameSuffixStepHigher"));
                }
                else if (spName.EndsWith("SpNameSuffixStepLower"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixStepLower", PDRes.GetString("IEC60870Server.SpNameSuffixStepLower"));
                }
                else if (spName.EndsWith("SpNameSuffixParameter_Active"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixParameter_Active", PDRes.GetString("IEC60870Server.SpNameSuffixParameter_Active"));
                }
                else if (spName.EndsWith("SpNameSuffixTimestamp"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixTimestamp", PDRes.GetString("IEC60870Server.SpNameSuffixTimestamp"));
                }
                else if (spName.EndsWith("SpNameSuffixTermination"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixTermination", PDRes.GetString("IEC60870Server.SpNameSuffixTermination"));
                }
                else if (spName.EndsWith("SpNameSuffixQuality_Overflow"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixQuality_Overflow", PDRes.GetString("IEC60870Server.SpNameSuffixQuality_Overflow"));
                }
                else if (spName.EndsWith("SpNameSuffixQuality_Blocked"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixQuality_Blocked", PDRes.GetString("IEC60870Server.SpNameSuffixQuality_Blocked"));
                }
                else if (spName.EndsWith("SpNameSuffixQuality_Substituded"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixQuality_Substituded", PDRes.GetString("IEC60870Server.SpNameSuffixQuality_Substituded"));
                }
                else if (spName.EndsWith("SpNameSuffixQuality_NonTopical"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixQuality_NonTopical", PDRes.GetString("IEC60870Server.SpNameSuffixQuality_NonTopical"));
                }
                else if (spName.EndsWith("SpNameSuffixQuality_Invalid"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixQuality_Invalid", PDRes.GetString("IEC60870Server.SpNameSuffixQuality_Invalid"));
                }

                // From here each check tests the raw spName but replaces inside the already
                // translated DisplayName, so each Replace works on the output of the ones before
                // and reordering these blocks changes the result. A null DisplayName at this point
                // makes Replace throw, which the empty catch absorbs.
                if (spName.Contains("SpNameSuffixBinaryOutput"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixBinaryOutput", PDRes.GetString("IEC60870Server.SpNameSuffixBinaryOutput"));
                }

                // The generic Value token is translated before the direction, category,
                // object-type and value-type tokens that follow.
                if (spName.Contains("Value"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("Value", PDRes.GetString("IEC60870Server.SpNameSuffixValue"));
                }

                // Direction tokens use the folder direction texts; both checks can apply to the
                // same name.
                if (spName.Contains("FromMaster"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("FromMaster", PDRes.GetString("IEC60870Server.Folder_Direction_FromMaster"));
                }
                if (spName.Contains("ToMaster"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("ToMaster", PDRes.GetString("IEC60870Server.Folder_Direction_ToMaster"));
                }

                // Object category tokens come next, then object types and value types, each taking
                // its text from its own group of resource keys.
                if (spName.Contains("Normal"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("Normal", PDRes.GetString("IEC60870Server.Folder_ObjectCategory_Normal"));
                }
                if (spName.Contains("Parameter"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("Parameter", PDRes.GetString("IEC60870Server.Folder_ObjectCategory_Parameter"));
                }
                if (spName.Contains("Counter"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("Counter", PDRes.GetString("IEC60870Server.Folder_ObjectCategory_Counter"));
                }

                if (spName.Contains("SinglePoint"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SinglePoint", PDRes.GetString("IEC60870Server.Folder_ObjectType_SinglePoint"));
                }
                if (spName.Contains("DoublePoint"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("DoublePoint", PDRes.GetString("IEC60870Server.Folder_ObjectType_DoublePoint"));
                }
                if (spName.Contains("BitString"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("BitString", PDRes.GetString("IEC60870Server.Folder_ObjectType_Bitstring"));
                }
                if (spName.Contains("StepPosition"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("StepPosition", PDRes.GetString("IEC60870Server.Folder_ObjectType_StepPosition"));
                }
                if (spName.Contains("MeassuredValue"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("MeassuredValue", PDRes.GetString("IEC60870Server.Folder_ObjectType_MeassuredValue"));
                }
                if (spName.Contains("SetpointValue"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SetpointValue", PDRes.GetString("IEC60870Server.Folder_ObjectType_SetpointValue"));
                }

                if (spName.Contains("Normalized"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("Normalized", PDRes.GetString("IEC60870Server.Folder_ValueType_Normalized"));
                }
                if (spName.Contains("Scaled"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("Scaled", PDRes.GetString("IEC60870Server.Folder_ValueType_Scaled"));
                }
                if (spName.Contains("Absolute"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("Absolute", PDRes.GetString("IEC60870Server.Folder_ValueType_Absolute"));
                }
            }
            catch (Exception ex)
            {
            }

            // Any exception above is ignored, and whatever translation was reached is still copied
            // to the registered property, as long as it is not empty.
            if (spOriginal != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                spOriginal.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Keeps the part of spName before its last underscore, then adds '#' and the resource text
        /// for resKeySuffix; for 'Ch1_Bit' and a resource text 'Bit 1' the result is 'Ch1#Bit 1'.
        /// An empty resource text returns spName unchanged, and so does a name without an
        /// underscore, because LastIndexOf gives -1 and Substring throws into the catch.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string ret;
            try
            {
                int pos = spName.LastIndexOf("_", StringComparison.Ordinal);
                ret = spName.Substring(0, pos) + "#";

                string txt = PDRes.GetString(resKeySuffix);
                if (!string.IsNullOrEmpty(txt))
                {
                    ret += txt;
                }
                else
                {
                    ret = spName;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ret = spName;
            }
            return ret;
        }

        public override void SimulationOff()
        {
            // CleanUp is queued and the base call runs at once, so the wrapper may still be
            // closing after this method returns; TurnOff and Dispose follow the same pattern.
            Task.Factory.StartNew(new Action(() => { CleanUp(); }));
            base.SimulationOff();
        }

        /// <summary>
        /// Stops the server: it clears the connection outputs, stops the cyclic timer, detaches the
        /// listed wrapper handlers and closes the wrapper. It runs on a task from SimulationOff,
        /// Dispose, TurnOff and SPHandler_DriverOnOff, and the timer and wrapper steps are skipped
        /// when those were never created.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            int startTicks = Environment.TickCount;
            try
            {
                // Null is sent rather than false, so these outputs carry no state while the driver
                // is stopped.
                _spOutCommunicationOk.SendValue(null);
                _spOutConnectionInitialized.SendValue(null);
                _cyclicTimerProvider?.UnregisterRegisterTimer(_cyclicTimerGuid);

                // The handlers are removed before Close so that events raised while the wrapper
                // closes no longer reach this component.
                if (_iec60870Slave != null)
                {
                    _iec60870Slave.OnDebug -= _iec60870Slave_OnDebug;
                    _iec60870Slave.OnCommand -= _iec60870Slave_OnCommand;
                    _iec60870Slave.OnAsdu -= _iec60870Slave_OnAsdu;
                    _iec60870Slave.OnRead -= _iec60870Slave_OnRead;
                    _iec60870Slave.OnConnection -= _iec60870Slave_OnConnection;
                }

                _iec60870Slave?.Close();
                // Clearing the reference lets the next InitIEC60870Server start from a fresh
                // wrapper.
                _iec60870Slave = null;
            }
            catch (Exception ex)
            {
                // Errors are only logged; the duration line and the debug message below are
                // written either way.
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }
            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", Name, Environment.TickCount - startTicks));

            PrintMessageToDebugSp("Clean up done.");
        }

        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            // Each channel gets a set of shared properties that depends on its type id, named by
            // HelperFunctions.GetSpNameFromChannelName from the channel and a suffix. Properties
            // registered with SpHandler_ValueReceived are inputs from other components, and those
            // without a handler are outputs written by PerformTask or the command handlers.
            foreach (Sydefen.Definitions.IEC60870Server.Channel channel in _Property_Channels.Values)
            {
                // Step commands get only a lower and a higher output and no Value property;
                // PerformTask sends true to one of them for each executed command.
                if (channel.TypeId == Sydefen.Definitions.IEC60870Server.TypeID.C_RC_NA_1
                    || channel.TypeId == Sydefen.Definitions.IEC60870Server.TypeID.C_RC_TA_1
                    )
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixStepLower"), typeof(bool), null, null, null, false);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixStepHigher"), typeof(bool), null, null, null, false);
                }
                else if (channel.TypeId == Sydefen.Definitions.IEC60870Server.TypeID.M_DP_NA_1
                    || channel.TypeId == Sydefen.Definitions.IEC60870Server.TypeID.M_DP_TA_1
                    || channel.TypeId == Sydefen.Definitions.IEC60870Server.TypeID.M_DP_TB_1
                    )
                {
                    // Monitored double points accept the whole value and also two bit inputs and
                    // four state inputs, all routed to SpHandler_ValueReceived.
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, "Value"), channel.GetTypeSending(), channel.GetTypeReceiving(), SpHandler_ValueReceived, null, false);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixDoublePoint_Bit1"), null, new Type[] { typeof(bool) }, SpHandler_ValueReceived, null, false);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixDoublePoint_Bit2"), null, new Type[] { typeof(bool) }, SpHandler_ValueReceived, null, false);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixDoublePoint_State1"), null, new Type[] { typeof(object) }, SpHandler_ValueReceived, null, false);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixDoublePoint_State2"), null, new Type[] { typeof(object) }, SpHandler_ValueReceived, null, false);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixDoublePoint_State3"), null, new Type[] { typeof(object) }, SpHandler_ValueReceived, null, false);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixDoublePoint_State4"), null, new Type[] { typeof(object) }, SpHandler_ValueReceived, null, false);
                }
                else if (channel.TypeId == Sydefen.Definitions.IEC60870Server.TypeID.C_DC_NA_1
                    || channel.TypeId == Sydefen.Definitions.IEC60870Server.TypeID.C_DC_TA_1
                    )
                {
                    // Double commands get the same layout as outputs: PerformTask splits the
                    // received state into the two bits and the one state flag that is true.
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, "Value"), channel.GetTypeSending(), channel.GetTypeReceiving(), SpHandler_ValueReceived, null, false);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixDoublePoint_Bit1"), typeof(bool), null, null, null, false);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixDoublePoint_Bit2"), typeof(bool), null, null, null, false);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixDoublePoint_State1"), typeof(bool), null, null, null, false);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixDoublePoint_State2"), typeof(bool), null, null, null, false);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixDoublePoint_State3"), typeof(bool), null, null, null, false);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixDoublePoint_State4"), typeof(bool), null, null, null, false);
                }
                else if (channel.TypeId == Sydefen.Definitions.IEC60870Server.TypeID.M_IT_NA_1
                    || channel.TypeId == Sydefen.Definitions.IEC60870Server.TypeID.M_IT_TA_1
                    || channel.TypeId == Sydefen.Definitions.IEC60870Server.TypeID.M_IT_TB_1
                    )
                {
                    // Integrated totals get an output that _iec60870Slave_OnCommand sets true when
                    // a counter reset reaches the channel's group.
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, "Value"), channel.GetTypeSending(), channel.GetTypeReceiving(), SpHandler_ValueReceived, null, false);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixIntegratedTotal_CounterReset"), typeof(bool), null, null, null, false);
                }
                else if (channel.TypeId == Sydefen.Definitions.IEC60870Server.TypeID.M_BO_NA_1
                    || channel.TypeId == Sydefen.Definitions.IEC60870Server.TypeID.M_BO_TA_1
                    || channel.TypeId == Sydefen.Definitions.IEC60870Server.TypeID.M_BO_TB_1
                    )
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, "Value"), channel.GetTypeSending(), channel.GetTypeReceiving(), SpHandler_ValueReceived, null, false);
                    // One boolean input per bit of the 32-bit string, with the bit index 0 to 31
                    // passed into the name.
                    for (int i = 0; i < 32; i++)
                    {
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixBinaryOutput", i), null, new Type[] { typeof(bool) }, SpHandler_ValueReceived, null, false);
                    }
                }
                else if (channel.TypeId == Sydefen.Definitions.IEC60870Server.TypeID.C_BO_NA_1
                    || channel.TypeId == Sydefen.Definitions.IEC60870Server.TypeID.C_BO_TA_1
                    )
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, "Value"), channel.GetTypeSending(), channel.GetTypeReceiving(), SpHandler_ValueReceived, null, false);
                    // One boolean output per bit, written by PerformTask from the received 32-bit
                    // command value.
                    for (int i = 0; i < 32; i++)
                    {
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixBinaryOutput", i), typeof(bool), null, null, null, false);
                    }
                }
                else if (channel.TypeId == Sydefen.Definitions.IEC60870Server.TypeID.P_ME_NA_1
                    || channel.TypeId == Sydefen.Definitions.IEC60870Server.TypeID.P_ME_NB_1
                    || channel.TypeId == Sydefen.Definitions.IEC60870Server.TypeID.P_ME_NC_1
                    )
                {
                    // Parameter channels get an output showing whether a parameter activation ASDU
                    // activated or deactivated them.
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, "Value"), channel.GetTypeSending(), channel.GetTypeReceiving(), SpHandler_ValueReceived, null, false);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixParameter_Active"), typeof(bool), null, null, null, false);
                }
                else
                {
                    // Any other type gets only the Value property with the channel's sending and
                    // receiving types.
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, "Value"), channel.GetTypeSending(), channel.GetTypeReceiving(), SpHandler_ValueReceived, null, false);
                }

                // Channels with a sending type also get a timestamp output, which PerformTask sets
                // to the time a command is executed.
                if (channel.GetTypeSending() != null)
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixTimestamp"), typeof(DateTime), null, null, null, false);
                    // Without AutoTermination the activation termination waits for a value on this
                    // input, which SpHandler_ValueReceived handles.
                    if (channel.AutoTermination == false)
                    {
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixTermination"), null, new Type[] { typeof(bool) }, SpHandler_ValueReceived, null, false);
                    }
                }

                // Channels that receive values and for which SupportsQuality returns false get
                // five quality inputs; a change on any of them re-queues the channel's object
                // spontaneously.
                if (channel.GetTypeReceiving() != null && !channel.SupportsQuality())
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixQuality_Overflow"), null, new Type[] { typeof(bool) }, SpHandler_ValueReceived, null, false);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixQuality_Blocked"), null, new Type[] { typeof(bool) }, SpHandler_ValueReceived, null, false);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixQuality_Substituded"), null, new Type[] { typeof(bool) }, SpHandler_ValueReceived, null, false);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixQuality_NonTopical"), null, new Type[] { typeof(bool) }, SpHandler_ValueReceived, null, false);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixQuality_Invalid"), null, new Type[] { typeof(bool) }, SpHandler_ValueReceived, null, false);
                }
            }

            // Rebuilt after registration so that the newly created inputs already have their SPIDs
            // in the map.
            FillChannelMap();
        }

        public override void AfterLoad()
        {
            base.AfterLoad();
            // Copies the SPID of the shared property whose internal name equals the channel name
            // onto the channel; channels without such a property keep their current SPID.
            foreach (Sydefen.Definitions.IEC60870Server.Channel ch in _Property_Channels.Values)
            {
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(ch.Name);

                if (sp != null)
                {
                    ch.SPID = sp.SPID;
                }
            }

            // Once the component is loaded, the stored switch replaces the field's default of
            // true.
            DriverActivated = _Property_DriverOnOff;

            // Restores the counter sequence numbers saved earlier by RuntimeValuesStore.
            RuntimeValuesLoad();
        }

        public override void Dispose()
        {
            // As in TurnOff, cleanup runs on a task while base.Dispose continues without waiting
            // for it.
            Task.Factory.StartNew(new Action(() => { CleanUp(); }));

            base.Dispose();
        }

        public override void TurnOn()
        {
            base.TurnOn();
            // Only the flag is refreshed here; the server itself is started later from
            // SendValuesAfterAllComponentsAreTurnedOn.
            DriverActivated = _Property_DriverOnOff;
        }

        public override void TurnOff()
        {
            Task.Factory.StartNew(new Action(() => { CleanUp(); }));
            base.TurnOff();
        }

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The base class handles its own properties first; only names it rejects are tried
            // against the four properties of this component, and any other name leaves success
            // false.
            bool success = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!success)
            {
                switch (sInternalPropertyName)
                {
                    case "Channels":
                        success = TriggerChannelsChanged(value, ref errorMessage);
                        break;
                    case "Connection":
                        success = TriggerConnection(value, ref errorMessage);
                        break;
                    case "CyclicUpdateInterval":
                        success = TriggerCyclicUpdateInterval(value, ref errorMessage);
                        break;
                    case "DriverOnOff":
                        success = TriggerDriverOnOff(value, ref errorMessage);
                        break;
                }
            }
            return success;
        }

        /// <summary>
        /// Behandlung Wert der Eigenschaft "CyclicUpdateInterval"
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        private bool TriggerCyclicUpdateInterval(Object Value, ref string ErrorMessage)
        {
            // Reports false with the exception text in ErrorMessage when the value cannot be
            // converted.
            bool result = false;
            try
            {
                // Convert.ToInt16 limits the value to -32768..32767: 1500 or the string "1500" is
                // stored as 1500, while 40000 raises an OverflowException that is caught and
                // reported.
                _Property_CyclicUpdateInterval = Convert.ToInt16(Value);
                result = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return result;
        }

        /// <summary>
        /// Behandlung Wert der Eigenschaft <see cref="Connection"/>
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        private bool TriggerConnection(Object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                // A value of another type fails the cast and returns false with the exception
                // message.
                _Property_Connection = (Connection)Value;
                result = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return result;
        }

        /// <summary>
        /// Behandlung Wert der Eigenschaft <see cref="DriverOnOff"/>
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        private bool TriggerDriverOnOff(Object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                // Only the stored switch and the flag change here; unlike SPHandler_DriverOnOff,
                // this path neither starts nor stops the wrapper.
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                DriverActivated = _Property_DriverOnOff;
                result = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return result;
        }

        /// <summary>
        /// Behandlung Wert der Eigenschaft "Channels"
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        private bool TriggerChannelsChanged(Object Value, ref string ErrorMessage)
        {
            bool result = false;

            try
            {
                // A value that is not a ChannelList throws on the cast and returns false before
                // any shared property is touched.
                ChannelList NewList = (ChannelList)Value;
                // SetDynamicSharedProperties reconciles the shared properties with the new list,
                // and the SPID map is rebuilt afterwards even when that step returned false.
                result = SetDynamicSharedProperties(NewList);
                FillChannelMap();
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return result;
        }

        private bool SetDynamicSharedProperties(ChannelList newList)
        {
            var result = true;

            try
            {
                // The trimmer receives the new and the current channel lists together with the
                // value handler, so properties it registers route to SpHandler_ValueReceived; any
                // exception turns into false.
                ChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, SpHandler_ValueReceived, newList, this._Property_Channels, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                result = false;
            }

            return result;
        }

        private void SpHandler_ValueReceived(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Values are dropped while the driver is off, and also when the sending property has
            // no entry in _SpToChannelMap, which holds only the properties FillChannelMap
            // registered.
            if (DriverActivated == false) return;

            Channel channel = null;
            if (_SpToChannelMap.ContainsKey(sharedProperty.SPID)) channel = _SpToChannelMap[sharedProperty.SPID];
            if (channel == null) return;

            try
            {
                // The property's name suffix picks the branch: termination, one of five quality
                // flags, or, for all other names, the channel value.
                if (sharedProperty.Name.EndsWith("SpNameSuffixTermination"))
                {
                    channel.TerminationReceived = true;
                    // A boolean value becomes the termination result, and any value that is not
                    // boolean counts as true.
                    channel.TerminationResult = SydefenValueChecker.IsBoolean(value) ? SydefenValueConverter.ConvertToBooleanDotNetType(value) : true;
                    // If _iec60870Slave_OnAsdu left this channel waiting, the termination is sent
                    // now with the connection, ASDU and object stored on the channel; the last
                    // argument is the negated result.
                    if (channel.AwaitsTermination && channel.Connection is IMasterConnection && channel.Asdu is ASDU && channel.InformationObject is InformationObject)
                    {
                        // Cleared before sending, so a second termination value does not send
                        // again.
                        channel.AwaitsTermination = false;
                        _iec60870Slave.SendActivationTermination((IMasterConnection)channel.Connection, (ASDU)channel.Asdu, (InformationObject)channel.InformationObject, !channel.TerminationResult);
                    }
                }
                else if (sharedProperty.Name.EndsWith("SpNameSuffixQuality_Overflow"))
                {
                    bool modified = channel.Quality_Overflow;
                    // Null clears the flag, a boolean sets it to its value, and any other value
                    // sets it; the four flags below follow the same rule. Example: Overflow false
                    // and a string value give true, a change, so the object is queued.
                    channel.Quality_Overflow = value != null ? (SydefenValueChecker.IsBoolean(value) ? SydefenValueConverter.ConvertToBooleanDotNetType(value) : true) : false;
                    if (modified != channel.Quality_Overflow)
                    {
                        // Only a change queues the object, so writing the same flag again sends
                        // nothing to the master.
                        _iec60870Slave.EnqueueObject(channel, CauseOfTransmission.SPONTANEOUS);
                    }
                }
                else if (sharedProperty.Name.EndsWith("SpNameSuffixQuality_Blocked"))
                {
                    bool modified = channel.Quality_Blocked;
                    channel.Quality_Blocked = value != null ? (SydefenValueChecker.IsBoolean(value) ? SydefenValueConverter.ConvertToBooleanDotNetType(value) : true) : false;
                    if (modified != channel.Quality_Blocked)
                    {
                        _iec60870Slave.EnqueueObject(channel, CauseOfTransmission.SPONTANEOUS);
                    }
                }
                else if (sharedProperty.Name.EndsWith("SpNameSuffixQuality_Substituded"))
                {
                    bool modified = channel.Quality_Substituded;
                    channel.Quality_Substituded = value != null ? (SydefenValueChecker.IsBoolean(value) ? SydefenValueConverter.ConvertToBooleanDotNetType(value) : true) : false;
                    if (modified != channel.Quality_Substituded)
                    {
                        _iec60870Slave.EnqueueObject(channel, CauseOfTransmission.SPONTANEOUS);
                    }
                }
                else if (sharedProperty.Name.EndsWith("SpNameSuffixQuality_NonTopical"))
                {
                    bool modified = channel.Quality_NonTopical;
                    channel.Quality_NonTopical = value != null ? (SydefenValueChecker.IsBoolean(value) ? SydefenValueConverter.ConvertToBooleanDotNetType(value) : true) : false;
                    if (modified != channel.Quality_NonTopical)
                    {
                        _iec60870Slave.EnqueueObject(channel, CauseOfTransmission.SPONTANEOUS);
                    }
                }
                else if (sharedProperty.Name.EndsWith("SpNameSuffixQuality_Invalid"))
                {
                    bool modified = channel.Quality_Invalid;
                    channel.Quality_Invalid = value != null ? (SydefenValueChecker.IsBoolean(value) ? SydefenValueConverter.ConvertToBooleanDotNetType(value) : true) : false;
                    if (modified != channel.Quality_Invalid)
                    {
                        _iec60870Slave.EnqueueObject(channel, CauseOfTransmission.SPONTANEOUS);
                    }
                }
                else
                {
                    // Numeric values are divided by the channel factor before use, so with Factor
                    // 10 an input of 230 becomes 23.0, a double even for integer inputs;
                    // PerformTask multiplies by the same factor for values coming from the master.
                    if (SydefenValueChecker.IsNumeric(value) && channel.Factor != 1)
                    {
                        value = SydefenValueConverter.ConvertToDoubleDotNetType(value) / channel.Factor;
                    }

                    // While the wrapper reports frozen counters, counter values go to
                    // BufferedValue and are not sent; a FreezeCounters command later moves a newer
                    // buffered value into LastValue.
                    if (channel.IsCounterObject() && _iec60870Slave.FreezeCounters)
                    {
                        channel.BufferedValue = value;
                    }
                    else
                    {
                        channel.LastValue = value;
                        // LastValue is updated even when nothing is sent spontaneously, and
                        // _iec60870Slave_OnRead checks it before answering a read; spontaneous
                        // sending needs both the channel flag and MinDiffExceeded.
                        if (channel.SpontaneousSend && channel.MinDiffExceeded())
                        {
                            _iec60870Slave.EnqueueObject(channel, CauseOfTransmission.SPONTANEOUS);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions, including calls made while the wrapper is null, end up as a debug
                // message instead of reaching the caller.
                PrintMessageToDebugSp("Execption in the SpHandler_ValueReceived: " + ExceptionHelper.GetaAllMessages(e));
            }
        }

        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Values that are not boolean are ignored and the current setting stays.
            if (SydefenValueChecker.IsBoolean(value))
            {
                this.Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        private void SPHandler_RawDataDecode(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                this.DecodeSetPointNormalizedValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                var driverOn = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                // Only a change of state acts: false to true starts the server and true to false
                // runs CleanUp, each on a task, while repeating the current state does nothing.
                // The flag is updated after the task has been queued.
                if (driverOn && !DriverActivated)
                {
                    Task.Factory.StartNew(new Action(() => { InitIEC60870Server(); }));
                }
                else if (!driverOn && DriverActivated)
                {
                    Task.Factory.StartNew(new Action(() => { CleanUp(); }));
                }

                DriverActivated = driverOn;
            }
        }
        private void InitIEC60870Server()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int startTicks = Environment.TickCount;
            // The connection outputs are reset to null before the new connection reports its
            // state.
            _spOutCommunicationOk.SendValue(null);
            _spOutConnectionInitialized.SendValue(null);

            try
            {
                // A new dictionary replaces the old one instead of clearing it, so channels
                // removed since the last start drop out of the lookup.
                GroupedChannels = new Dictionary<TypeID, Dictionary<uint, Channel>>();
                foreach (Sydefen.Definitions.IEC60870Server.Channel channel in _Property_Channels.Values)
                {
                    // The configured type id is cast by its number to the lib60870 enum used as
                    // the key.
                    TypeID type = (TypeID)channel.TypeId;
                    if (!GroupedChannels.ContainsKey(type))
                    {
                        GroupedChannels.Add(type, new Dictionary<uint, Sydefen.Definitions.IEC60870Server.Channel>());
                    }
                    // A second channel with the same type and IOA is skipped, so the first one in
                    // channel order answers for both.
                    if (!GroupedChannels[type].ContainsKey(channel.IOA))
                    {
                        GroupedChannels[type].Add(channel.IOA, channel);
                    }
                }

                // The wrapper gets the full channel list and connection settings, not the grouped
                // lookup.
                _iec60870Slave = new IEC60870_SlaveWrapper(_Property_Connection, _Property_Channels);
                _iec60870Slave.OnDebug += new DebugEventDelegate(_iec60870Slave_OnDebug);
                _iec60870Slave.OnCommand += new CommandEventDelegate(_iec60870Slave_OnCommand);
                _iec60870Slave.OnAsdu += new AsduEventDelegate(_iec60870Slave_OnAsdu);
                _iec60870Slave.OnRead += new ReadEventDelegate(_iec60870Slave_OnRead);
                _iec60870Slave.OnConnection += new ConnectionEventDelegate(_iec60870Slave_OnConnection);
                _iec60870Slave.OnRawData += new RawDataEventDelegate(_iec60870Slave_OnRawData);
                _cyclicTimerProvider = new Utils.TimeTools.CyclicTimerProvider();
                // The timer is registered before Init, so scheduled executions and pulse ends are
                // processed even if Init fails; CleanUp needs _cyclicTimerGuid to stop it.
                _cyclicTimerGuid = _cyclicTimerProvider.RegisterTimer(1, _cyclicTimerCallback);

                string errorMessage;
                // A failed Init is reported on the debug property and, because traceLog is true,
                // in the error trace; exceptions are reported the same way.
                if (_iec60870Slave.Init(out errorMessage))
                {
                    PrintMessageToDebugSp("Init done");
                }
                else
                {
                    PrintMessageToDebugSp("Error initializing IEC60870Server: " + errorMessage, true);
                }
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp("Error initializing IEC60870Server: " + e.Message, true);
            }
            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, Environment.TickCount - startTicks));
        }


        private void _iec60870Slave_OnRawData(RawDataEventArgs Args)
        {
            // Null data becomes an empty array, which then falls through to the invalid-frame text
            // below.
            if (Args.data == null) Args.data = new byte[] { };
            // The prefix shows direction: received frames come from the master, all others go to
            // it.
            string raw = Args.recived ? "FROM MASTER ---> " : "TO MASTER       <--- ";
            // Each byte is printed as 0x and two hex digits, for example 0x68.
            string[] rawStrings = Array.ConvertAll(Args.data, b => string.Format("0x{0:X2}", b));
            raw += "[" + string.Join(" ", rawStrings) + "]";

            string decoded = "";
            bool isAck = false;
            bool isUserDataRequest = false;
            // The three frame kinds are told apart by length and first byte, and anything else is
            // labelled invalid.
            if (Args.data.Length == 1 && Args.data[0] == 0xE5) // ACK
            {
                isAck = true;
                decoded = "ACK";
            }
            else if (Args.data.Length == 5 && Args.data[0] == 0x10) // Fixed Header Request
            {
                // For a fixed frame, byte 1 is the control field and byte 2 the link address; only
                // this one byte is used as the address here.
                string ctrlInfo = DecodeControlField(Args.data[1], out isUserDataRequest);
                Int16 linkAdr = Args.data[2];
                decoded = string.Format("LinkAddress={0} CtrlInfo={1}", linkAdr, ctrlInfo);
            }
            else if (Args.data.Length > 1 && Args.data[0] == 0x68) // Variable Structure Request
            {
                string frameInfo;
                List<string> asduInfos;
                try
                {
                    // Field widths come from the connection settings, because link address, common
                    // address and IOA sizes differ between configurations.
                    frameInfo = DecodeAsduInfos(Args.data, (byte)_Property_Connection.st101_LinkLayerAddressLength, (byte)_Property_Connection.SizeOfCA, (byte)_Property_Connection.SizeOfIOA, _Property_Connection.CotHasOa, out asduInfos);
                }
                catch (Exception ex) when (ex is IndexOutOfRangeException || ex is ArgumentException)
                {
                    // Only index and argument errors become this text; other exceptions leave the
                    // handler unhandled.
                    frameInfo = "Invalid frame (truncated)";
                    asduInfos = new List<string>();
                }
                decoded = "\r\n" + frameInfo + "\r\n" + string.Join("\r\n", asduInfos);
            }
            else
            {
                decoded = "INVALID FRAME TYPE";
            }
            if (decoded != "")
            {
                raw += " " + decoded;
            }

            // ACK frames and fixed frames polling for class 1 or class 2 data are hidden unless
            // Verbose is set; all other frames are sent to RawData.
            bool hideFrame = isAck || isUserDataRequest;
            if (Verbose || !hideFrame)
            {
                if (_spOutRawData != null)
                {
                    _spOutRawData.SendValue(raw);
                }
            }
        }

        /// <summary>
        /// Decodes a variable-length frame: it returns a one-line header summary, or an error text
        /// when a check fails, and fills asduInfos with one line per decoded information object.
        /// Objects are decoded only when DecodeSetPointNormalizedValue is set.
        /// </summary>
        private string DecodeAsduInfos(byte[] frame, byte linkAddressLength, byte asduAddressLength, byte ioaLength, bool cotHasOa, out List<string> asduInfos)
        {
            asduInfos = new List<string>();
            // Frames below six bytes cannot hold both start bytes, the length bytes, checksum and
            // end byte.
            if (frame.Length < 6)
            {
                return "Invalid frame (too short)";
            }
            // Bytes 0 and 3 must both be the start byte of a variable frame.
            if (frame[0] != 0x68 || frame[3] != 0x68)
            {
                return "Invalid frame (missing second type id in byte 3)";
            }
            int length = frame[1];
            // The six extra bytes are the start byte, two length bytes and second start byte
            // before the L counted bytes, and the checksum and end byte after them; with L = 9 the
            // frame needs at least 15 bytes.
            if (length + 6 > frame.Length)
            {
                return "Invalid frame (invalid length)";
            }

            byte typeId;
            // Decoding starts after the control field at byte 4, and multi-byte fields are read
            // least significant byte first, so a two-byte link address of 0x05 0x01 gives 0x0105 =
            // 261.
            int index = 5;
            int linkAddress = 0;
            for (int i = 0; i < linkAddressLength; i++)
            {
                linkAddress |= (frame[index++] << (8 * i));
            }

            typeId = frame[index++];
            byte vsq = frame[index++];
            // The low seven bits of the variable structure qualifier give the number of objects,
            // and the top bit marks a sequence of consecutive IOAs.
            byte numberOfAsdus = (byte)(vsq & 0x7F);
            bool sequence = ((vsq & 0x80) != 0);

            byte cot = frame[index++];
            byte cotRaw = (byte)(cot & 0x2f);
            // Bit 0x40 of the cause byte marks a negative confirmation and bit 0x80 a test frame;
            // both are appended to the cause text.
            bool negative = ((cot & 0x40) > 0);
            bool test = ((cot & 0x80) > 0);
            string cotString = cot.ToString();
            try
            {
                cotString = string.Format("{0}", (CauseOfTransmission)cotRaw);
            }
            catch
            { }
            if (negative)
                cotString += ", Negative";
            if (test)
                cotString += ", Test";

            // -1 is printed when the connection has no originator address byte.
            int oa = -1;
            if (cotHasOa)
            {
                oa = frame[index++];
            }

            int commonAddress = 0;
            for (int i = 0; i < asduAddressLength; i++)
            {
                commonAddress |= (frame[index++] << (8 * i));
            }

            string typeIdStr = typeId.ToString();
            try
            {
                typeIdStr = string.Format("{0}", (TypeID)typeId);
            }
            catch
            { }

            // The control field is decoded again here only for its text, and the user-data-request
            // result is discarded.
            string asduInfo = string.Format("LinkAddress={0} | CtrlInfo={1} | TypeId={2} | VSQ=0x{3:X2} (cnt={4}, seq={5}) |" +
                    " COT=0x{6:X2} ({7}) | OA={8} | AsduAddress={9} (0x{10:X4})",
                    linkAddress, DecodeControlField(frame[4], out bool isUserDataRequest), typeIdStr, vsq, numberOfAsdus, sequence,
                    cot, cotString, oa, commonAddress, commonAddress);

            int objectInfoStartAt = 0;
            // Without this switch no object bytes are read, and after the header only the checksum
            // and end byte are checked.
            if (DecodeSetPointNormalizedValue)
            {
                for (int j = 0; j < numberOfAsdus; j++)
                {
                    int ioa = 0;

                    // Each object carries its own IOA unless the sequence bit is set; then only
                    // the first does and the rest count up from it, giving 100, 101 and 102 for
                    // three objects starting at 100.
                    if (j == 0 || !sequence)
                    {
                        for (int i = 0; i < ioaLength; i++)
                        {
                            ioa |= (frame[index++] << (8 * i));
                        }
                        objectInfoStartAt = ioa;
                    }
                    else
                    {
                        ioa = objectInfoStartAt + j;
                    }

                    string type = "";
                    string values = null;
                    // Stays true for known types; for an unknown type the object size is unknown,
                    // so decoding stops after a note rather than reading further bytes with the
                    // wrong layout.
                    bool breakLoop = true;
                    switch (typeId)
                    {
                        case (byte)TypeID.M_SP_NA_1:
                            type = "M_SP_NA_1 (single point info)";
                            // Each case reads its fields through the Decode helpers, which advance
                            // index by the bytes they consume; the masks keep the low bit, two
                            // bits or four bits of the value byte.
                            values = string.Format("{0}", frame[index++] & 0x01);
                            break;
                        case (byte)TypeID.M_SP_TA_1:
                            type = "M_SP_TA_1 (single point info tt)";
                            values = string.Format("{0} (TS={1})", frame[index++] & 0x01, DecodeTimestampShort(frame, ref index));
                            break;
                        case (byte)TypeID.M_SP_TB_1:
                            type = "M_SP_TB_1 (single point info tt2)";
                            values = string.Format("{0} (TS={1})", frame[index++] & 0x01, DecodeTimestamp(frame, ref index));
                            break;

                        case (byte)TypeID.M_DP_NA_1:
                            type = "M_DP_NA_1 (double point info)";
                            values = string.Format("{0} (QDS={1})", frame[index++] & 0x03, DecodeQds(frame, ref index));
                            break;
                        case (byte)TypeID.M_DP_TA_1:
                            type = "M_DP_TA_1 (double point info tt)";
                            values = string.Format("{0} (QDS={1} TS={2})", frame[index++] & 0x03, DecodeQds(frame, ref index), DecodeTimestampShort(frame, ref index));
                            break;
                        case (byte)TypeID.M_DP_TB_1:
                            type = "M_DP_TB_1 (double point info tt2)";
                            values = string.Format("{0} (QDS={1} TS={2})", frame[index++] & 0x03, DecodeQds(frame, ref index), DecodeTimestamp(frame, ref index));
                            break;

                        case (byte)TypeID.M_ST_NA_1:
                            type = "M_ST_NA_1 (step info)";
                            values = string.Format("{0} (QDS={1})", frame[index++] & 0x0F, DecodeQds(frame, ref index));
                            break;
                        case (byte)TypeID.M_ST_TA_1:
                            type = "M_ST_TA_1 (step info tt)";
                            values = string.Format("{0} (QDS={1} TS={2})", frame[index++] & 0x0F, DecodeQds(frame, ref index), DecodeTimestampShort(frame, ref index));
                            break;
                        case (byte)TypeID.M_ST_TB_1:
                            type = "M_ST_TB_1 (step info tt2)";
                            values = string.Format("{0} (QDS={1} TS={2})", frame[index++] & 0x0F, DecodeQds(frame, ref index), DecodeTimestamp(frame, ref index));
                            break;

                        case (byte)TypeID.M_BO_NA_1:
                            type = "M_BO_NA_1 (bitstring value)";
                            // Bitstring objects are read as four value bytes followed by one
                            // quality byte.
                            values = DecodeBitstring(frame, ref index) + " (QDS=" + DecodeQds(frame, ref index) + ")";
                            break;
                        case (byte)TypeID.M_BO_TA_1:
                            type = "M_BO_TA_1 (bitstring value tt)";
                            values = string.Format("{0} (QDS={1} TS={2})", DecodeBitstring(frame, ref index), DecodeQds(frame, ref index), DecodeTimestampShort(frame, ref index));
                            break;
                        case (byte)TypeID.M_BO_TB_1:
                            type = "M_BO_TB_1 (bitstring value tt2)";
                            values = DecodeBitstring(frame, ref index) + " (QDS=" + DecodeQds(frame, ref index) + " TS=" + DecodeTimestamp(frame, ref index) + ")";
                            break;

                        case (byte)TypeID.M_ME_NA_1:
                            type = "M_ME_NA_1 (normalized meassurement value)";
                            values = string.Format("{0} (QDS={1})", DecodeNormalizedValue(frame, ref index), DecodeQds(frame, ref index));
                            break;
                        case (byte)TypeID.M_ME_ND_1:
                            type = "M_ME_ND_1 (normalized meassurement value woq)";
                            values = string.Format("{0}", DecodeNormalizedValue(frame, ref index));
                            break;
                        case (byte)TypeID.M_ME_TA_1:
                            type = "M_ME_TA_1 (normalized meassurement value tt)";
                            values = string.Format("{0} (QDS={1} TS={2})", DecodeNormalizedValue(frame, ref index), DecodeQds(frame, ref index), DecodeTimestampShort(frame, ref index));
                            break;
                        case (byte)TypeID.M_ME_TD_1:
                            type = "M_ME_TD_1 (normalized meassurement value tt2)";
                            values = string.Format("{0} (QDS={1} TS={2})", DecodeNormalizedValue(frame, ref index), DecodeQds(frame, ref index), DecodeTimestamp(frame, ref index));
                            break;

                        case (byte)TypeID.M_ME_NB_1:
                            type = "M_ME_NA_1 (scaled meassurement value)";
                            values = string.Format("{0}", DecodeScaledValue(frame, ref index));
                            break;
                        case (byte)TypeID.M_ME_TB_1:
                            type = "M_ME_TB_1 (scaled meassurement value tt)";
                            values = string.Format("{0} (QDS={1} TS={2})", DecodeScaledValue(frame, ref index), DecodeQds(frame, ref index), DecodeTimestampShort(frame, ref index));
                            break;
                        case (byte)TypeID.M_ME_TE_1:
                            type = "M_ME_TE_1 (scaled meassurement value tt2)";
                            values = string.Format("{0} (QDS={1} TS={2})", DecodeScaledValue(frame, ref index), DecodeQds(frame, ref index), DecodeTimestamp(frame, ref index));
                            break;

                        case (byte)TypeID.M_ME_NC_1:
                            type = "M_ME_NC_1 (absolute meassurement value)";
                            values = string.Format("{0} (QDS={1})", DecodeFloatingValue(frame, ref index), DecodeQds(frame, ref index));
                            break;
                        case (byte)TypeID.M_ME_TC_1:
                            type = "M_ME_TC_1 (absolute meassurement value tt)";
                            values = string.Format("{0} (QDS={1} TS={2})", DecodeFloatingValue(frame, ref index), DecodeQds(frame, ref index), DecodeTimestampShort(frame, ref index));
                            break;
                        case (byte)TypeID.M_ME_TF_1:
                            type = "M_ME_TF_1 (absolute meassurement value tt2)";
                            values = string.Format("{0} (QDS={1} TS={2})", DecodeFloatingValue(frame, ref index), DecodeQds(frame, ref index), DecodeTimestamp(frame, ref index));
                            break;

                        case (byte)TypeID.M_IT_NA_1:
                            type = "M_IT_NA_1 (integrated counter value)";
                            values = string.Format("{0} (QDS={1})", DecodeCounterValue(frame, ref index), DecodeQds(frame, ref index));
                            break;
                        case (byte)TypeID.M_IT_TA_1:
                            type = "M_IT_TA_1 (integrated counter value tt)";
                            values = string.Format("{0} (QDS={1} TS={2})", DecodeCounterValue(frame, ref index), DecodeQds(frame, ref index), DecodeTimestampShort(frame, ref index));
                            break;
                        case (byte)TypeID.M_IT_TB_1:
                            type = "M_IT_TB_1 (integrated counter value tt2)";
                            values = string.Format("{0} (QDS={1} TS={2})", DecodeCounterValue(frame, ref index), DecodeQds(frame, ref index), DecodeTimestamp(frame, ref index));
                            break;


                        case (byte)TypeID.C_SC_NA_1:
                            type = "C_SC_NA_1 (single command)";
                            values = string.Format("{0}", frame[index++] & 0x01);
                            break;
                        case (byte)TypeID.C_SC_TA_1:
                            type = "C_SC_TA_1 (single command tt2)";
                            values = string.Format("{0} (TS={1})", frame[index++] & 0x01, DecodeTimestamp(frame, ref index));
                            break;

                        case (byte)TypeID.C_DC_NA_1:
                            type = "C_DC_NA_1 (double command)";
                            values = string.Format("{0}", frame[index++] & 0x03);
                            break;
                        case (byte)TypeID.C_DC_TA_1:
                            type = "C_DC_TA_1 (double command)";
                            values = string.Format("{0} (TS={1})", frame[index++] & 0x03, DecodeTimestamp(frame, ref index));
                            break;

                        case (byte)TypeID.C_RC_NA_1:
                            type = "C_RC_NA_1 (step command)";
                            values = string.Format("{0}", DecodeCounterValue(frame, ref index));
                            break;
                        case (byte)TypeID.C_RC_TA_1:
                            type = "C_RC_TA_1 (step command)";
                            values = string.Format("{0} (TS={1})", DecodeCounterValue(frame, ref index), DecodeTimestamp(frame, ref index));
                            break;

                        case (byte)TypeID.C_BO_NA_1:
                            type = "C_BO_NA_1 (bitstring command)";
                            values = (DecodeBitstring(frame, ref index) ?? "");
                            break;
                        case (byte)TypeID.C_BO_TA_1:
                            type = "C_BO_TA_1 (bitstring command)";
                            values = DecodeBitstring(frame, ref index) + " (TS=" + DecodeTimestamp(frame, ref index) + ")";
                            break;

                        case (byte)TypeID.C_SE_NA_1:
                            type = "C_SE_NA_1 (setpoint command)";
                            values = string.Format("{0} (QOC={1} TS={2})", DecodeNormalizedValue(frame, ref index), DecodeQualifier(frame, ref index), DecodeTimestamp(frame, ref index));
                            break;
                        case (byte)TypeID.C_SE_NB_1:
                            type = "C_SE_NB_1 (setpoint command)";
                            values = string.Format("{0} (QOC={1})", DecodeScaledValue(frame, ref index), DecodeQualifier(frame, ref index));
                            break;
                        case (byte)TypeID.C_SE_NC_1:
                            type = "C_SE_NC_1 (setpoint command)";
                            values = string.Format("{0} (QOC={1})", DecodeFloatingValue(frame, ref index), DecodeQualifier(frame, ref index));
                            break;
                        case (byte)TypeID.C_SE_TA_1:
                            type = "C_SE_TA_1 (setpoint command)";
                            values = string.Format("{0} (QOC={1} TS={2})", DecodeNormalizedValue(frame, ref index), DecodeQualifier(frame, ref index), DecodeTimestamp(frame, ref index));
                            break;
                        case (byte)TypeID.C_SE_TB_1:
                            type = "C_SE_TB_1 (setpoint command)";
                            values = string.Format("{0} (QOC={1} TS={2})", DecodeScaledValue(frame, ref index), DecodeQualifier(frame, ref index), DecodeTimestamp(frame, ref index));
                            break;
                        case (byte)TypeID.C_SE_TC_1:
                            type = "C_SE_TC_1 (setpoint command)";
                            values = string.Format("{0} (QOC={1} TS={2})", DecodeFloatingValue(frame, ref index), DecodeQualifier(frame, ref index), DecodeTimestamp(frame, ref index));
                            break;

                        case (byte)TypeID.M_EI_NA_1:
                            type = "M_EI_NA_1 (end of initialization)";
                            values = (DecodeEndOfInitialization(frame, ref index) ?? "");
                            break;
                        case (byte)TypeID.C_IC_NA_1:
                            type = "C_IC_NA_1 (Interrogation command)";
                            values = (DecodeInterrogationCommand(frame, ref index) ?? "");
                            break;
                        // A read command carries no value after its IOA, so values stays null and
                        // index does not move.
                        case (byte)TypeID.C_RD_NA_1:
                            type = "C_RD_NA_1 (Read command)";
                            break;
                        case (byte)TypeID.C_CS_NA_1:
                            type = "C_CS_NA_1 (ClockSync command)";
                            values = (DecodeTimestamp(frame, ref index) ?? "");
                            break;
                        case (byte)TypeID.C_TS_NA_1:
                            type = "C_TS_NA_1 (Test command)";
                            values = (DecodeTestCommand(frame, ref index, ioaLength) ?? "");
                            break;
                        case (byte)TypeID.C_TS_TA_1:
                            type = "C_TS_TA_1 (Test command tt2)";
                            values = DecodeTestCommand(frame, ref index, ioaLength) + " (TS=" + DecodeTimestamp(frame, ref index) + ")";
                            break;
                        case (byte)TypeID.C_RP_NA_1:
                            type = "C_RP_NA_1 (Reset Process command)";
                            values = (DecodeResetProcessCommand(frame, ref index) ?? "");
                            break;

                        // Any type without a case here ends the object loop after this element.
                        default:
                            breakLoop = false;
                            break;
                    }
                    // A line is added even for an unknown type, with empty type text and no value,
                    // before the loop stops.
                    asduInfos.Add(string.Format("ioa={0} (0x{1:X6}) | {2}={3}", ioa, ioa, type, values));
                    if (!breakLoop)
                    {
                        asduInfos.Add("type not supported - break loop");
                        break;
                    }
                }
            }
            // The checksum covers L bytes from offset 4, that is the control field up to the last
            // ASDU byte, and is compared with the array's second-to-last byte.
            byte checksum = CalculateChecksum(frame, 4, length);
            if (checksum != frame[frame.Length - 2])
            {
                return string.Format("Invalid frame (invalid CRC - should be {0:X2})", checksum);
            }
            // Checksum and end-byte errors are returned instead of the header summary, while
            // asduInfos keeps whatever was decoded.
            if (frame[frame.Length - 1] != 0x16)
            {
                return "Invalid frame (invalid end byte)";
            }

            return asduInfo;
        }
        
        private string DecodeResetProcessCommand(byte[] frame, ref int index)
        {
            byte qualifier = frame[index++];
            string txt = string.Format("0x{0:X2} ", qualifier);
            if (qualifier == 1)
            {
                txt += " (locale)";
            }
            else if (qualifier == 2)
            {
                txt += " (remote)";
            }
            txt += " (Unknown)";
            return txt;
        }

        private string DecodeTestCommand(byte[] frame, ref int index, int ioaLength)
        {
            int type = 0;
            for (int i = 0; i < ioaLength; i++)
            {
                type |= (frame[index++] << (8 * i));
            }
            return string.Format("IOA (Adresse): {0}", type);
        }

        private string DecodeReadCommand(byte[] frame, ref int index, int ioaLength)
        {
            int type = 0;
            for (int i = 0; i < ioaLength; i++)
            {
                type |= (frame[index++] << (8 * i));
            }
            return string.Format("IOA (Adresse): {0}", type);
        }

        private string DecodeInterrogationCommand(byte[] frame, ref int index)
        {
            byte qualifier = frame[index++];
            string txt = string.Format("0x{0:X2} ", qualifier);
            if (qualifier == 0x20)
            {
                txt += " (Common)";
            }
            else if (qualifier >= 0x21 && qualifier <= 0x28)
            {
                // Qualifiers 0x21 to 0x28 print as groups 1 to 8; 0x23, for example, prints
                // group3.
                txt += string.Format(" (group{0})", (qualifier - 0x20));
            }
            else
            {
                txt = " (unknown)";
            }
            return txt;
        }

        private string DecodeEndOfInitialization(byte[] frame, ref int index)
        {
            byte qualifier = frame[index++];

            if (qualifier == 0)
            {
                return "local finished";
            }
            else if (qualifier == 1)
            {
                return "local finished";
            }
            return "unknown";
        }

        private string DecodeQualifier(byte[] frame, ref int index)
        {
            byte qualifier = frame[index++];
            string txt = string.Format("0x{0:X2} ", qualifier);
            int range = (qualifier & 0x3F);
            bool selectBeforeExecute = ((qualifier & 0x40) != 0);
            txt += string.Format(" (range={0}, selectBeforeExecute={1})", range, selectBeforeExecute);
            return txt;
        }

        private string DecodeQds(byte[] frame, ref int index)
        {
            byte qds = frame[index++];
            string txt = string.Format("0x{0:X2} ", qds);

            if ((qds & 0x01) == 0)
            {
                txt += "valid";
            }
            else
            {
                txt += "invalid";
            }

            if ((qds & 0x02) == 0)
            {
                txt += ",realValue";
            }
            else
            {
                txt += ",substitudedValue";
            }

            if ((qds & 0x04) == 0)
            {
                txt += ",notBlocked";
            }
            else
            {
                txt += ",blocked";
            }

            if ((qds & 0x08) == 0)
            {
                txt += ",notReplaced";
            }
            else
            {
                txt += ",replaced";
            }
            return txt;
        }
        /// <summary>
        /// Reads seven bytes: two bytes combined least significant first and printed as the last
        /// time component, then minute, hour, day, month and year. Only the day is masked to its
        /// low five bits, the other bytes are used as received, and the year byte is added to 2000.
        /// </summary>
        private static string DecodeTimestamp(byte[] frame, ref int index)
        {
            int timestamp = frame[index++];
            timestamp |= (frame[index++] << 8);
            byte min = frame[index++];
            byte hour = frame[index++];
            byte day = (byte)(frame[index++] & 0x1F);
            byte month = frame[index++];
            byte year = frame[index++];
            return string.Format("{0:D2}.{1:D2}.{2:D4} {3:D2}:{4:D2}:{5:D3}", day, month, 2000 + year, hour, min, timestamp);
        }

        /// <summary>
        /// Two bytes, least significant first, returned as a plain number with no conversion to a
        /// time.
        /// </summary>
        private static UInt16 DecodeTimestampShort(byte[] frame, ref int index)
        {
            UInt16 timestamp = (UInt16)(frame[index++]);
            timestamp |= (UInt16)(frame[index++] << 8);
            return timestamp;
        }

        /// <summary>
        /// Four bytes as hex pairs joined by dashes, such as 01-00-00-80; index is advanced by four
        /// because BitConverter does not move it.
        /// </summary>
        private static string DecodeBitstring(byte[] frame, ref int index)
        {
            string txt = (BitConverter.ToString(frame, index, 4));
            index += 4;
            return txt;
        }

        /// <summary>
        /// Two bytes combined least significant first into an Int32 without sign extension, so 0xFF
        /// 0xFF gives 65535; the scaled decoder below does the same.
        /// </summary>
        private static Int32 DecodeNormalizedValue(byte[] frame, ref int index)
        {
            Int32 value = frame[index++];
            value |= (Int32)(frame[index++] << 8);
            return value;
        }

        private static Int32 DecodeScaledValue(byte[] frame, ref int index)
        {
            Int32 value = frame[index++];
            value |= (Int32)(frame[index++] << 8);
            return value;
        }

        /// <summary>
        /// BitConverter reads the four bytes in the platform's byte order, and index is advanced by
        /// hand afterwards; the counter decoder below works the same way.
        /// </summary>
        private static float DecodeFloatingValue(byte[] frame, ref int index)
        {
            float value = BitConverter.ToSingle(frame, index);
            index += 4;
            return value;
        }

        private static Int32 DecodeCounterValue(byte[] frame, ref int index)
        {
            Int32 value = BitConverter.ToInt32(frame, index);
            index += 4;
            return value;
        }

        private static byte DecodeControlCommand(byte[] frame, ref int index)
        {
            return frame[index++];
        }

        private byte CalculateChecksum(byte[] frame, int start, int length)
        {
            byte checksum = 0;
            int to = start + length;
            for (int i = start; i < (start + length); i++)
            {
                // The byte sum wraps modulo 256, so 0xF0 plus 0x20 gives 0x10.
                checksum += frame[i];
            }
            return checksum;
        }

        /// <summary>
        /// Describes one link control byte and reports whether it is a primary request for class 1
        /// or class 2 user data, which _iec60870Slave_OnRawData uses to hide poll frames. Example:
        /// 0x5B has function code 11 and bit 0x40 set, giving 'P-&gt;S FC=11 (Request user data
        /// class 2)' and true.
        /// </summary>
        private string DecodeControlField(byte controlByte, out bool isUserDataRequest)
        {
            string fc = "";
            // The function code is the low four bits, and bit 0x40 separates primary from
            // secondary messages; the function texts differ by direction.
            byte functionCode = (byte)(controlByte & 0x0f);
            bool isMasterMsg = (controlByte & 0x40) == 0x40;
            isUserDataRequest = (isMasterMsg && (functionCode == 0x0a || functionCode == 0x0b));

            // Primary message
            if (isMasterMsg)
            {
                // Primary function codes 10 and 11 are the class 1 and class 2 data requests that
                // set isUserDataRequest above.
                switch (functionCode)
                {
                    case 0: fc = "Reset of remote link"; break;
                    case 1: fc = "Reset of user process"; break;
                    case 2: fc = "Reserved (balanced)"; break;
                    case 3: fc = "Send User data (confirm)"; break;
                    case 4: fc = "Send User data (no confirm)"; break;
                    case 5: fc = "Reserved"; break;
                    case 6:
                    case 7: fc = "Reserved special"; break;
                    case 8: fc = "Expected response specifies access demand"; break;
                    case 9: fc = "Request status of link"; break;
                    case 10: fc = "Request user data class 1"; break;
                    case 11: fc = "Request user data class 2"; break;
                    case 12:
                    case 13: fc = "Reserved"; break;
                    case 14:
                    case 15: fc = "Reserved special"; break;
                }
            }
            else
            {
                // Secondary codes describe the station's replies, such as 0 for ACK and 8 for user
                // data.
                switch (functionCode)
                {
                    case 0: fc = "ACK"; break;
                    case 1: fc = "NACK (message not accepted, link is busy)"; break;
                    case 2:
                    case 3:
                    case 4:
                    case 5: fc = "Reserved"; break;
                    case 6:
                    case 7: fc = "Reserved special"; break;
                    case 8: fc = "User data"; break;
                    case 9: fc = "NACK (requested data not available)"; break;
                    case 10: fc = "Reserved"; break;
                    case 11: fc = "Status of link or access demand"; break;
                    case 12: fc = "Reserved"; break;
                    case 13: fc = "Reserved special"; break;
                    case 14: fc = "Link service not functioning"; break;
                    case 15: fc = "Link service not implemented"; break;
                }
            }

            // 'P->S' marks primary to secondary and 'S->P' the reverse.
            string direction = isMasterMsg ? "P->S" : "S->P";
            return string.Format("{0} FC={1} ({2})", direction, functionCode, fc);
        }
        private void _iec60870Slave_OnConnection(ConnectionEventArgs Args)
        {
            // Each part of the event is optional, and only the parts that are set are logged and
            // forwarded.
            if (Args.ConnectionInitialized != null)
            {
                PrintMessageToDebugSp(string.Format("Connection initialization result: {0} ", Args.ConnectionInitialized));
                _spOutConnectionInitialized.SendValue(Args.ConnectionInitialized);
            }

            if (Args.CommunicationOk != null)
            {
                PrintMessageToDebugSp(string.Format("Communication State: {0} ({1}) ", Args.CommunicationOk, Args.Reason));
                _spOutCommunicationOk.SendValue(Args.CommunicationOk);
            }
        }

        /// <summary>
        /// Answers a read request for a single IOA. A channel with a value is queued with cause
        /// REQUEST; otherwise a negative C_RD_NA_1 reply for that IOA goes back with unknown IOA
        /// when there is no channel or no value yet, or with unknown common address when the ASDU
        /// is for another station.
        /// </summary>
        private void _iec60870Slave_OnRead(ReadEventArgs Args)
        {
            bool objectFound = false;
            // The negative reply is built before the lookup and reused on each failure path.
            var respond = new InformationObjectInfo()
            {
                typeId = Sydefen.Definitions.IEC60870Server.TypeID.C_RD_NA_1,
                ioa = Args.ioa,
                isNegative = true,
            };
            try
            {
                // Only requests addressed to the configured common address are looked up.
                if (_Property_Connection.CommonAddress == Args.asdu.Ca)
                {
                    // Types are searched in dictionary order and the first one holding the IOA
                    // answers, so when channels of two types share an IOA only one of them
                    // replies.
                    foreach (TypeID type in GroupedChannels.Keys)
                    {
                        if (GroupedChannels[type].ContainsKey((uint)Args.ioa))
                        {
                            var channel = GroupedChannels[type][(uint)Args.ioa];
                            // A channel that has not received any value yet cannot be reported, so
                            // the request is answered negatively with unknown IOA.
                            if (channel.LastValue != null)
                            {
                                _iec60870Slave.EnqueueObject(channel, CauseOfTransmission.REQUEST);
                            }
                            else
                            {
                                PrintMessageToDebugSp(string.Format("OnRead() Requested object ha no valid value yet. IOA={0} (0x{1:X6})", Args.ioa, Args.ioa));
                                _iec60870Slave.EnqueueObject(respond, CauseOfTransmission.UNKNOWN_INFORMATION_OBJECT_ADDRESS);
                            }
                            objectFound = true;
                            break;
                        }

                    }
                    if (!objectFound)
                    {
                        PrintMessageToDebugSp(string.Format("OnRead() Requested object found. IOA={0} (0x{1:X6})", Args.ioa, Args.ioa));
                        _iec60870Slave.EnqueueObject(respond, CauseOfTransmission.UNKNOWN_INFORMATION_OBJECT_ADDRESS);
                    }
                }
                else
                {
                    PrintMessageToDebugSp(string.Format("OnRead() CA not for me. CA={0} | IOA={1} (0x{2:X6})", Args.asdu.Ca, Args.ioa, Args.ioa));
                    // Requests for another common address get the negative reply with the unknown
                    // common address cause.
                    _iec60870Slave.EnqueueObject(respond, CauseOfTransmission.UNKNOWN_COMMON_ADDRESS_OF_ASDU);
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and traced, but no reply is queued for them.
                PrintMessageToDebugSp(string.Format("_iec60870Slave_OnRead({0}) Exception: {1}", Args.ioa, ExceptionHelper.GetaAllMessages(e)), true);
            }
        }

        /// <summary>
        /// Handles ASDUs from the master for this common address: it executes or schedules commands
        /// per element, confirms the activation, and for activations sends or defers the
        /// termination. success records whether an element was left unhandled and is passed to
        /// SendActivationConfirmation unchanged.
        /// </summary>
        private void _iec60870Slave_OnAsdu(AsduEventArgs Args)
        {
            try
            {
                // success becomes true when an element is not handled, when handling in the typed
                // branch throws, or when the common address does not match; fully handled ASDUs
                // leave it false.
                bool success = false;
                CauseOfTransmission tmpCot;
                if (_Property_Connection.CommonAddress == Args.asdu.Ca)
                {
                    // For C_RD_NA_1 no element is processed here, but the confirmation and
                    // termination steps below still run.
                    if (Args.asdu.TypeId != TypeID.C_RD_NA_1)
                    {
                        // Parameter activation elements carry an IOA and no value type, so all
                        // three parameter types are checked for that IOA and each match is
                        // activated.
                        if (Args.asdu.TypeId == TypeID.P_AC_NA_1)
                        {
                            try
                            {
                                // Exceptions in this branch are swallowed without changing
                                // success.
                                for (int i = 0; i < Args.asdu.NumberOfElements; i++)
                                {
                                    bool allmessageSent = true;
                                    InformationObject io = Args.asdu.GetElement(i);
                                    ParameterActivation pac = (ParameterActivation)io;
                                    List<TypeID> pTypes = new List<TypeID>(new TypeID[] { TypeID.P_ME_NA_1, TypeID.P_ME_NB_1, TypeID.P_ME_NC_1 });

                                    foreach (TypeID type in pTypes)
                                    {
                                        // A parameter type with no configured channel is
                                        // skipped.
                                        if (GroupedChannels.ContainsKey(type) && GroupedChannels[type].ContainsKey((uint)io.ObjectAddress))
                                        {
                                            Channel channel = GroupedChannels[type][(uint)io.ObjectAddress];
                                            channel.ActivationReceived(Args.conenction, Args.asdu, io);
                                            allmessageSent = false;

                                            // Parameter_Active follows the cause: true on
                                            // activation, false on deactivation, and unchanged for
                                            // any other cause.
                                            if (Args.asdu.Cot == CauseOfTransmission.ACTIVATION || Args.asdu.Cot == CauseOfTransmission.DEACTIVATION)
                                            {
                                                SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixParameter_Active"))?.SendValue(Args.asdu.Cot == CauseOfTransmission.ACTIVATION);
                                            }
                                        }
                                    }

                                    // allmessageSent stays set only when no parameter channel has
                                    // the element's IOA, and then success is set to true.
                                    if (allmessageSent)
                                    {
                                        success = true;
                                    }
                                }
                            }
                            catch
                            { }
                        }
                        else if (GroupedChannels.ContainsKey(Args.asdu.TypeId))
                        {
                            // Other types are handled only when at least one channel has that
                            // type; for an unconfigured type nothing is done and success stays
                            // false.
                            try
                            {
                                for (int i = 0; i < Args.asdu.NumberOfElements; i++)
                                {
                                    bool allmessageSent = true;
                                    InformationObject io = Args.asdu.GetElement(i);
                                    // An element whose IOA has no channel of this type is logged
                                    // and counts as unhandled.
                                    if (GroupedChannels[Args.asdu.TypeId].ContainsKey((uint)io.ObjectAddress))
                                    {
                                        Channel channel = GroupedChannels[Args.asdu.TypeId][(uint)io.ObjectAddress];
                                        // ActivationReceived gets the connection, ASDU and element
                                        // before any PerformTask for this channel runs.
                                        channel.ActivationReceived(Args.conenction, Args.asdu, io);

                                        switch (Args.asdu.TypeId)
                                        {
                                            case TypeID.C_SC_NA_1:
                                                // Untimed commands with the select bit set count as
                                                // handled, but PerformTask is not called for them.
                                                if (!((SingleCommand)io).Select)
                                                {
                                                    PerformTask(channel);
                                                }
                                                allmessageSent = false;
                                                break;
                                            case TypeID.C_SC_TA_1:
                                                SingleCommandWithCP56Time2a scct56 = (SingleCommandWithCP56Time2a)io;
                                                // For time-tagged commands the select bit skips the
                                                // element, so it counts as unhandled; otherwise the
                                                // command is scheduled for the tagged time and runs
                                                // from _cyclicTimerCallback once that time has
                                                // passed.
                                                if (!((SingleCommand)scct56).Select)
                                                {
                                                    // A timestamp that cannot be read, or that reads as
                                                    // DateTime(0), leaves the element unhandled and is
                                                    // logged instead of scheduled.
                                                    if (GetDateTime(scct56.Timestamp, out DateTime scts))
                                                    {
                                                        allmessageSent = false;

                                                        // The same scheduling pattern repeats below for
                                                        // double, step, setpoint and bitstring commands with
                                                        // time tags.
                                                        channel.ExecutionTimeStamp = scts;
                                                        PrintMessageToDebugSp(string.Format("Execution (delayed to {0}) command received. ASDU element (IOA={1}) of type {2}: {3} -> {4} ({5})",
                                                            scts, io.ObjectAddress, Args.asdu.TypeId, channel.Name, ((SingleCommand)scct56).State, ((SingleCommand)scct56).QU), false, true);
                                                    }
                                                    else
                                                    {
                                                        PrintMessageToDebugSp(string.Format("Error parsing timestamp - ignore ASDU (IOA={0}) of type {1}: {2} -> {3} ({4})",
                                                            io.ObjectAddress, Args.asdu.TypeId, channel.Name, ((SingleCommand)scct56).State, ((SingleCommand)scct56).QU));
                                                    }
                                                }
                                                break;

                                            case TypeID.C_DC_NA_1:
                                                if (!((DoubleCommand)io).Select)
                                                {
                                                    PerformTask(channel);
                                                }
                                                allmessageSent = false;
                                                break;
                                            case TypeID.C_DC_TA_1:
                                                DoubleCommandWithCP56Time2a dcct56 = (DoubleCommandWithCP56Time2a)io;
                                                if (!((DoubleCommand)dcct56).Select)
                                                {
                                                    if (GetDateTime(dcct56.Timestamp, out DateTime dcts))
                                                    {
                                                        allmessageSent = false;

                                                        channel.ExecutionTimeStamp = dcts;
                                                        PrintMessageToDebugSp(string.Format("Execution (delayed to {0}) command received. ASDU element (IOA={1}) of type {2}: {3} -> {4} ({5})",
                                                            dcts, io.ObjectAddress, Args.asdu.TypeId, channel.Name, ((DoubleCommand)dcct56).State, ((DoubleCommand)dcct56).QU), false, true);
                                                    }
                                                    else
                                                    {
                                                        PrintMessageToDebugSp(string.Format("Error parsing timestamp - ignore ASDU (IOA={0}) of type {1}: {2} -> {3} ({4})",
                                                            io.ObjectAddress, Args.asdu.TypeId, channel.Name, ((DoubleCommand)dcct56).State, ((DoubleCommand)dcct56).QU));
                                                    }
                                                }
                                                break;

                                            case TypeID.C_RC_NA_1:
                                                if (!((StepCommand)io).Select)
                                                {
                                                    PerformTask(channel);
                                                }
                                                allmessageSent = false;
                                                break;
                                            case TypeID.C_RC_TA_1:
                                                StepCommandWithCP56Time2a rcct56 = (StepCommandWithCP56Time2a)io;
                                                if (!((DoubleCommand)rcct56).Select)
                                                {
                                                    if (GetDateTime(rcct56.Timestamp, out DateTime rcts))
                                                    {
                                                        allmessageSent = false;

                                                        channel.ExecutionTimeStamp = rcts;
                                                        PrintMessageToDebugSp(string.Format("Execution (delayed to {0}) command received. ASDU element (IOA={1}) of type {2}: {3} -> {4} ({5})",
                                                            rcts, io.ObjectAddress, Args.asdu.TypeId, channel.Name, ((StepCommand)rcct56).State, ((DoubleCommand)rcct56).QU), false, true);
                                                    }
                                                    else
                                                    {
                                                        PrintMessageToDebugSp(string.Format("Error parsing timestamp - ignore ASDU (IOA={0}) of type {1}: {2} -> {3} ({4})",
                                                            io.ObjectAddress, Args.asdu.TypeId, channel.Name, ((StepCommand)rcct56).State, ((DoubleCommand)rcct56).QU));
                                                    }
                                                }
                                                break;

                                            // Setpoint, bitstring and parameter commands without a
                                            // time tag execute at once, with no select check.
                                            case TypeID.C_SE_NA_1:
                                            case TypeID.C_SE_NB_1:
                                            case TypeID.C_SE_NC_1:
                                                PerformTask(channel);
                                                allmessageSent = false;
                                                break;
                                            case TypeID.C_SE_TA_1:
                                                // Time-tagged setpoint and bitstring commands have
                                                // no select check here and are scheduled like the
                                                // other time-tagged commands.
                                                SetpointCommandNormalizedWithCP56Time2a senaw56 = (SetpointCommandNormalizedWithCP56Time2a)io;
                                                if (GetDateTime(senaw56.Timestamp, out DateTime senawts))
                                                {
                                                    allmessageSent = false;

                                                    channel.ExecutionTimeStamp = senawts;
                                                    PrintMessageToDebugSp(string.Format("Execution (delayed to {0}) command received. ASDU element (IOA={1}) of type {2}: {3} -> {4}",
                                                        senawts, io.ObjectAddress, Args.asdu.TypeId, channel.Name, senaw56.NormalizedValue), false, true);
                                                }
                                                else
                                                {
                                                    PrintMessageToDebugSp(string.Format("Error parsing timestamp - ignore ASDU (IOA={0}) of type {1}: {2} -> {3}",
                                                    io.ObjectAddress, Args.asdu.TypeId, channel.Name, senaw56.NormalizedValue));
                                                }
                                                break;
                                            case TypeID.C_SE_TB_1:
                                                SetpointCommandScaledWithCP56Time2a sensw56 = (SetpointCommandScaledWithCP56Time2a)io;
                                                if (GetDateTime(sensw56.Timestamp, out DateTime senswts))
                                                {
                                                    allmessageSent = false;

                                                    channel.ExecutionTimeStamp = senswts;
                                                    PrintMessageToDebugSp(string.Format("Execution (delayed to {0}) command received. ASDU element (IOA={1}) of type {2}: {3} -> {4}",
                                                        senswts, io.ObjectAddress, Args.asdu.TypeId, channel.Name, sensw56.ScaledValue), false, true);
                                                }
                                                else
                                                {
                                                    PrintMessageToDebugSp(string.Format("Error parsing timestamp - ignore ASDU (IOA={0}) of type {1}: {2} -> {3}",
                                                    io.ObjectAddress, Args.asdu.TypeId, channel.Name, sensw56.ScaledValue));
                                                }
                                                break;
                                            case TypeID.C_SE_TC_1:
                                                SetpointCommandShortWithCP56Time2a sensc56 = (SetpointCommandShortWithCP56Time2a)io;
                                                if (GetDateTime(sensc56.Timestamp, out DateTime senscts))
                                                {
                                                    allmessageSent = false;

                                                    channel.ExecutionTimeStamp = senscts;
                                                    PrintMessageToDebugSp(string.Format("Execution (delayed to {0}) command received. ASDU element (IOA={1}) of type {2}: {3} -> {4}",
                                                        senscts, io.ObjectAddress, Args.asdu.TypeId, channel.Name, sensc56.Value), false, true);
                                                }
                                                else
                                                {
                                                    PrintMessageToDebugSp(string.Format("Error parsing timestamp - ignore ASDU (IOA={0}) of type {1}: {2} -> {3}",
                                                    io.ObjectAddress, Args.asdu.TypeId, channel.Name, sensc56.Value));
                                                }
                                                break;

                                            case TypeID.C_BO_NA_1:
                                                PerformTask(channel);
                                                allmessageSent = false;
                                                break;
                                            case TypeID.C_BO_TA_1:
                                                Bitstring32CommandWithCP56Time2a bstr56 = (Bitstring32CommandWithCP56Time2a)io;
                                                if (GetDateTime(bstr56.Timestamp, out DateTime bstrts))
                                                {
                                                    allmessageSent = false;

                                                    channel.ExecutionTimeStamp = bstrts;
                                                    PrintMessageToDebugSp(string.Format("Execution (delayed to {0}) command received. ASDU element (IOA={1}) of type {2}: {3} -> {4}",
                                                        bstrts, io.ObjectAddress, Args.asdu.TypeId, channel.Name, bstr56.Value), false, true);
                                                }
                                                else
                                                {
                                                    PrintMessageToDebugSp(string.Format("Error parsing timestamp - ignore ASDU (IOA={0}) of type {1}: {2} -> {3}",
                                                    io.ObjectAddress, Args.asdu.TypeId, channel.Name, bstr56.Value));
                                                }
                                                break;

                                            case TypeID.P_ME_NA_1:
                                            case TypeID.P_ME_NB_1:
                                            case TypeID.P_ME_NC_1:
                                                PerformTask(channel);
                                                allmessageSent = false;
                                                break;

                                            // Any other configured type is neither executed nor
                                            // marked handled.
                                            default:
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        // The missing channel is only logged here; allmessageSent
                                        // stays true, so success is set below.
                                        PrintMessageToDebugSp(string.Format("Object of type {0} with IOA={1} not found.", Args.asdu.TypeId, io.ObjectAddress));
                                    }

                                    if (allmessageSent)
                                    {
                                        success = true;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // An exception marks the ASDU as not fully handled, but the
                                // confirmation below is still sent.
                                PrintMessageToDebugSp("ADSU handling exception:" + ex.Message);
                                success = true;
                            }
                        }
                    }
                }
                else
                {
                    // A foreign common address skips element handling and sets success, and the
                    // confirmation and termination steps still run.
                    PrintMessageToDebugSp(string.Format("No object of type {0} found.", Args.asdu.TypeId));
                    success = true;
                }
                // The cause is read before the confirmation, so the termination check below sees
                // it as received even if the confirmation call changes the ASDU.
                tmpCot = Args.asdu.Cot;
                _iec60870Slave.SendActivationConfirmation(Args.conenction, Args.asdu, success);

                if (tmpCot == CauseOfTransmission.ACTIVATION)
                {
                    for (int i = 0; i < Args.asdu.NumberOfElements; i++)
                    {
                        try
                        {
                            InformationObject io = Args.asdu.GetElement(i);
                            // All types are searched, not only the ASDU's type, so each channel
                            // with this IOA goes through the termination step.
                            foreach (TypeID type in GroupedChannels.Keys)
                            {
                                if (GroupedChannels[type].ContainsKey((uint)io.ObjectAddress))
                                {
                                    Channel channel = GroupedChannels[type][(uint)io.ObjectAddress];

                                    // With AutoTermination, or when a termination value has
                                    // already arrived, the termination goes out now using the
                                    // channel's stored connection, ASDU and element; otherwise the
                                    // channel waits and SpHandler_ValueReceived sends it when the
                                    // termination input is written.
                                    if (channel.AutoTermination || channel.TerminationReceived)
                                    {
                                        if (channel.Connection is IMasterConnection && channel.Asdu is ASDU && channel.InformationObject is InformationObject)
                                        {
                                            // The result is negated here, as in the handler for a
                                            // late termination.
                                            _iec60870Slave.SendActivationTermination((IMasterConnection)channel.Connection, (ASDU)channel.Asdu, (InformationObject)channel.InformationObject, !channel.TerminationResult);
                                        }
                                    }
                                    else
                                    {
                                        channel.AwaitsTermination = true;
                                    }
                                }
                            }
                        }
                        catch
                        { }
                    }
                }
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp("Exception in _iec60870Slave_OnAsdu(" + Args.asdu + "): " + e.Message, true);
            }
        }

        /// <summary>
        /// Runs on each tick of the cyclic timer and looks for channels whose scheduled execution
        /// or pulse end time has passed; DateTime.MinValue in either field means nothing is
        /// scheduled.
        /// </summary>
        private void _cyclicTimerCallback(string obj)
        {
            DateTime actTime = DateTime.Now.AddMilliseconds(0);
            foreach (Channel channel in _Property_Channels.Values)
            {
                // PerformTask resets ExecutionTimeStamp first, so each scheduled execution runs
                // once.
                if (channel.ExecutionTimeStamp != DateTime.MinValue)
                {
                    if (channel.ExecutionTimeStamp < actTime)
                    {
                        PerformTask(channel);
                    }
                }

                if (channel.PulseEndTimestamp != DateTime.MinValue)
                {
                    if (channel.PulseEndTimestamp < actTime)
                    {
                        PerformPulseEndTask(channel);
                    }
                }
            }
        }

        /// <summary>
        /// Ends a pulse by restoring the channel's PreviousAsdu and PreviousInformationObject and
        /// running PerformTask with isPulseEnd, which sends that stored command's value out without
        /// arming another pulse.
        /// </summary>
        void PerformPulseEndTask(Channel channel)
        {
            // Cleared first so the timer does not call this again on the next tick.
            channel.PulseEndTimestamp = DateTime.MinValue;
            channel.Asdu = channel.PreviousAsdu;
            channel.InformationObject = channel.PreviousInformationObject;
            PerformTask(channel, true);
        }

        /// <summary>
        /// Executes the command stored on the channel: it derives the value for its type, writes
        /// any split outputs, logs the execution and sends the value and timestamp, with no
        /// shared-property writes for test ASDUs. It does nothing when the stored ASDU or element
        /// is missing or of another type.
        /// </summary>
        void PerformTask(Channel ch, bool isPulseEnd = false)
        {
            // Cleared before anything else, so a scheduled execution is not repeated even when the
            // checks below fail.
            ch.ExecutionTimeStamp = DateTime.MinValue;
            if (ch.InformationObject is InformationObject && ch.Asdu is ASDU)
            {
                InformationObject io = ch.InformationObject as InformationObject;
                ASDU a = ch.Asdu as ASDU;
                object value = null;
                string valueString = string.Empty;

                switch (a.TypeId)
                {
                    case TypeID.C_SC_NA_1:
                        {
                            SingleCommand sco = (SingleCommand)io as SingleCommand;
                            value = sco.State;
                            // QU 1 and 2 select a short or a long pulse using the channel's
                            // durations in seconds; any other QU is shown as a number and
                            // schedules no pulse end.
                            valueString = (sco.QU == 1 || sco.QU == 2) ? (sco.QU == 1 ? string.Format("ShortPulse={0}s)", ch.ShortPulseDuration) : string.Format("LongPulse={0}s", ch.LongPulseDuration)) : string.Format("QU={0}", sco.QU);
                            if (!isPulseEnd)
                            {
                                // Example: QU 1 with ShortPulseDuration 2 sets the pulse end two
                                // seconds from now, and the timer later calls PerformPulseEndTask;
                                // on the pulse end itself no new end is set.
                                ch.PulseEndTimestamp = (sco.QU == 1 || sco.QU == 2) ? DateTime.Now.AddSeconds(sco.QU == 1 ? ch.ShortPulseDuration : ch.LongPulseDuration) : DateTime.MinValue;
                            }
                        }
                        break;

                    case TypeID.C_SC_TA_1:
                        {
                            SingleCommandWithCP56Time2a sco = (SingleCommandWithCP56Time2a)io as SingleCommandWithCP56Time2a;
                            value = ((SingleCommand)sco).State;
                            valueString = (((SingleCommand)sco).QU == 1 || ((SingleCommand)sco).QU == 2) ? (((SingleCommand)sco).QU == 1 ? string.Format("ShortPulse={0}s)", ch.ShortPulseDuration) : string.Format("LongPulse={0}s", ch.LongPulseDuration)) : string.Format("QU={0}", ((SingleCommand)sco).QU);
                            if (!isPulseEnd)
                            {
                                ch.PulseEndTimestamp = (((SingleCommand)sco).QU == 1 || ((SingleCommand)sco).QU == 2) ? DateTime.Now.AddSeconds(((SingleCommand)sco).QU == 1 ? ch.ShortPulseDuration : ch.LongPulseDuration) : DateTime.MinValue;
                            }
                        }
                        break;

                    case TypeID.C_DC_NA_1:
                        {
                            DoubleCommand dco = (DoubleCommand)io as DoubleCommand;
                            value = dco.State;
                            valueString = (dco.QU == 1 || dco.QU == 2) ? (dco.QU == 1 ? string.Format("ShortPulse={0}s)", ch.ShortPulseDuration) : string.Format("LongPulse={0}s", ch.LongPulseDuration)) : string.Format("QU={0}", dco.QU);
                            if (!isPulseEnd)
                            {
                                ch.PulseEndTimestamp = (dco.QU == 1 || dco.QU == 2) ? DateTime.Now.AddSeconds(dco.QU == 1 ? ch.ShortPulseDuration : ch.LongPulseDuration) : DateTime.MinValue;
                            }

                            // The double-command state splits into two bit outputs and one-of-four
                            // state outputs, so state 2 gives Bit1 false, Bit2 true and only
                            // State3 true.
                            byte val = System.Convert.ToByte(dco.State);
                            if (!a.IsTest)
                            {
                                SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch, "SpNameSuffixDoublePoint_Bit1"))?.SendValue((val & 0x01) > 0);
                                SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch, "SpNameSuffixDoublePoint_Bit2"))?.SendValue((val & 0x02) > 0);
                                SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch, "SpNameSuffixDoublePoint_State1"))?.SendValue((val == 0));
                                SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch, "SpNameSuffixDoublePoint_State2"))?.SendValue((val == 1));
                                SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch, "SpNameSuffixDoublePoint_State3"))?.SendValue((val == 2));
                                SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch, "SpNameSuffixDoublePoint_State4"))?.SendValue((val == 3));
                            }
                        }
                        break;

                    case TypeID.C_DC_TA_1:
                        {
                            DoubleCommandWithCP56Time2a dco = (DoubleCommandWithCP56Time2a)io as DoubleCommandWithCP56Time2a;
                            value = ((DoubleCommand)dco).State;
                            valueString = (((DoubleCommand)dco).QU == 1 || ((DoubleCommand)dco).QU == 2) ? (((DoubleCommand)dco).QU == 1 ? string.Format("ShortPulse={0}s)", ch.ShortPulseDuration) : string.Format("LongPulse={0}s", ch.LongPulseDuration)) : string.Format("QU={0}", ((DoubleCommand)dco).QU);
                            if (!isPulseEnd)
                            {
                                ch.PulseEndTimestamp = (((DoubleCommand)dco).QU == 1 || ((DoubleCommand)dco).QU == 2) ? DateTime.Now.AddSeconds(((DoubleCommand)dco).QU == 1 ? ch.ShortPulseDuration : ch.LongPulseDuration) : DateTime.MinValue;
                            }

                            byte val = System.Convert.ToByte(((DoubleCommand)dco).State);
                            if (!a.IsTest)
                            {
                                SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch, "SpNameSuffixDoublePoint_Bit1"))?.SendValue((val & 0x01) > 0);
                                SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch, "SpNameSuffixDoublePoint_Bit2"))?.SendValue((val & 0x02) > 0);
                                SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch, "SpNameSuffixDoublePoint_State1"))?.SendValue((val == 0));
                                SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch, "SpNameSuffixDoublePoint_State2"))?.SendValue((val == 1));
                                SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch, "SpNameSuffixDoublePoint_State3"))?.SendValue((val == 2));
                                SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch, "SpNameSuffixDoublePoint_State4"))?.SendValue((val == 3));
                            }
                        }
                        break;

                    case TypeID.C_RC_NA_1:
                        {
                            StepCommand sco = (StepCommand)io as StepCommand;
                            value = sco.State;
                            valueString = (((DoubleCommand)sco).QU == 1 || ((DoubleCommand)sco).QU == 2) ? (((DoubleCommand)sco).QU == 1 ? string.Format("ShortPulse={0}s)", ch.ShortPulseDuration) : string.Format("LongPulse={0}s", ch.LongPulseDuration)) : string.Format("QU={0}", ((DoubleCommand)sco).QU);
                            if (!isPulseEnd)
                            {
                                ch.PulseEndTimestamp = (((DoubleCommand)sco).QU == 1 || ((DoubleCommand)sco).QU == 2) ? DateTime.Now.AddSeconds(((DoubleCommand)sco).QU == 1 ? ch.ShortPulseDuration : ch.LongPulseDuration) : DateTime.MinValue;
                            }

                            // Only true is sent on the step outputs here, on the lower or the
                            // higher one depending on the state.
                            if (!a.IsTest)
                            {
                                if (sco.State == StepCommandValue.LOWER)
                                    SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch, "SpNameSuffixStepLower"))?.SendValue(true);
                                if (sco.State == StepCommandValue.HIGHER)
                                    SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch, "SpNameSuffixStepHigher"))?.SendValue(true);
                            }
                        }
                        break;

                    case TypeID.C_RC_TA_1:
                        {
                            StepCommandWithCP56Time2a sco = (StepCommandWithCP56Time2a)io as StepCommandWithCP56Time2a;
                            value = ((StepCommand)sco).State;
                            valueString = (((DoubleCommand)sco).QU == 1 || ((DoubleCommand)sco).QU == 2) ? (((DoubleCommand)sco).QU == 1 ? string.Format("ShortPulse={0}s)", ch.ShortPulseDuration) : string.Format("LongPulse={0}s", ch.LongPulseDuration)) : string.Format("QU={0}", ((DoubleCommand)sco).QU);
                            if (!isPulseEnd)
                            {
                                ch.PulseEndTimestamp = (((DoubleCommand)sco).QU == 1 || ((DoubleCommand)sco).QU == 2) ? DateTime.Now.AddSeconds(((DoubleCommand)sco).QU == 1 ? ch.ShortPulseDuration : ch.LongPulseDuration) : DateTime.MinValue;
                            }

                            if (!a.IsTest)
                            {
                                if (((StepCommand)sco).State == StepCommandValue.LOWER)
                                    SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch, "SpNameSuffixStepLower"))?.SendValue(true);
                                if (((StepCommand)sco).State == StepCommandValue.HIGHER)
                                    SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch, "SpNameSuffixStepHigher"))?.SendValue(true);
                            }
                        }
                        break;

                    case TypeID.C_SE_NA_1:
                        {
                            SetpointCommandNormalized senan = (SetpointCommandNormalized)io as SetpointCommandNormalized;
                            // Setpoint values are multiplied by Factor, the reverse of the
                            // division applied to incoming values; a scaled setpoint of 23 with
                            // Factor 10 gives 230.
                            value = senan.NormalizedValue * ch.Factor;
                            valueString = senan.NormalizedValue.ToString();
                        }
                        break;

                    case TypeID.C_SE_NB_1:
                        {
                            SetpointCommandScaled sensc = (SetpointCommandScaled)io as SetpointCommandScaled;
                            value = sensc.ScaledValue.Value * ch.Factor;
                            valueString = sensc.ScaledValue.Value.ToString();
                        }
                        break;

                    case TypeID.C_SE_NC_1:
                        {
                            SetpointCommandShort sensc = (SetpointCommandShort)io as SetpointCommandShort;
                            value = sensc.Value * ch.Factor;
                            valueString = sensc.Value.ToString();
                        }
                        break;

                    case TypeID.C_SE_TA_1:
                        {
                            SetpointCommandNormalizedWithCP56Time2a senaw56 = (SetpointCommandNormalizedWithCP56Time2a)io as SetpointCommandNormalizedWithCP56Time2a;
                            value = ((SetpointCommandNormalized)senaw56).NormalizedValue * ch.Factor;
                            valueString = ((SetpointCommandNormalized)senaw56).NormalizedValue.ToString();
                        }
                        break;

                    case TypeID.C_SE_TB_1:
                        {
                            SetpointCommandScaledWithCP56Time2a sensw56 = (SetpointCommandScaledWithCP56Time2a)io as SetpointCommandScaledWithCP56Time2a;
                            value = ((SetpointCommandScaled)sensw56).ScaledValue.Value * ch.Factor;
                            valueString = ((SetpointCommandScaled)sensw56).ScaledValue.Value.ToString();
                        }
                        break;

                    case TypeID.C_SE_TC_1:
                        {
                            SetpointCommandShortWithCP56Time2a sensc56 = (SetpointCommandShortWithCP56Time2a)io as SetpointCommandShortWithCP56Time2a;
                            value = ((SetpointCommandShort)sensc56).Value * ch.Factor;
                            valueString = ((SetpointCommandShort)sensc56).Value.ToString();
                        }
                        break;

                    case TypeID.P_ME_NA_1:
                        {
                            ParameterNormalizedValue senan = (ParameterNormalizedValue)io as ParameterNormalizedValue;
                            // Parameter values are scaled by Factor in the same way.
                            value = (senan.NormalizedValue * ch.Factor);
                            valueString = senan.NormalizedValue.ToString();
                        }
                        break;
                    case TypeID.P_ME_NB_1:
                        {
                            ParameterScaledValue sensc = (ParameterScaledValue)io as ParameterScaledValue;
                            value = (sensc.ScaledValue.Value * ch.Factor);
                            valueString = sensc.ScaledValue.Value.ToString();
                        }
                        break;
                    case TypeID.P_ME_NC_1:
                        {
                            ParameterFloatValue sensc = (ParameterFloatValue)io as ParameterFloatValue;
                            value = (sensc.Value * ch.Factor);
                            valueString = sensc.Value.ToString();
                        }
                        break;

                    case TypeID.C_BO_NA_1:
                        {
                            Bitstring32Command bsc = (Bitstring32Command)io as Bitstring32Command;
                            uint val = bsc.Value;
                            value = val;
                            valueString = "";
                            if (!a.IsTest)
                            {
                                for (int i = 0; i < 32; i++)
                                {
                                    // Bit i of the command value drives output i; the long cast
                                    // keeps bit 31 positive, so a value of 5 sets outputs 0 and 2,
                                    // and 0x80000000 sets output 31.
                                    SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch, "SpNameSuffixBinaryOutput", i))?.SendValue((((long)val) & (1 << i)) > 0);
                                }
                            }
                        }
                        break;

                    case TypeID.C_BO_TA_1:
                        {
                            Bitstring32CommandWithCP56Time2a bsc = (Bitstring32CommandWithCP56Time2a)io as Bitstring32CommandWithCP56Time2a;
                            uint val = ((Bitstring32Command)bsc).Value;
                            value = val;
                            valueString = "";
                            if (!a.IsTest)
                            {
                                for (int i = 0; i < 32; i++)
                                {
                                    SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch, "SpNameSuffixBinaryOutput", i))?.SendValue((((long)val) & (1 << i)) > 0);
                                }
                            }
                        }
                        break;
                }

                // PulseEnd and IS_TEST are appended as tags, and a non-empty tag text is then put
                // in brackets after the value.
                if (isPulseEnd)
                {
                    valueString = (valueString != "" ? valueString + " / PulseEnd" : "PulseEnd");
                }

                if (a.IsTest)
                {
                    valueString = (valueString != "" ? valueString + " / IS_TEST" : "IS_TEST");
                }
                valueString = string.IsNullOrEmpty(valueString) ? "" : " (" + valueString + ")";
                // The execution line is shown only when Verbose is set.
                PrintMessageToDebugSp(string.Format("Execute ASDU element (IOA={0}) of type {1}: {2} -> {3}{4}", io.ObjectAddress, a.TypeId, ch.Name, value, valueString), false, true);

                // Test ASDUs are logged but change no shared property.
                if (!a.IsTest)
                {
                    SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch, "Value"))?.SendValue(value);
                    SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch, "SpNameSuffixTimestamp"))?.SendValue(DateTime.Now);
                }
            }
        }

        /// <summary>
        /// Converts a CP56Time2a with GetDateTime(2000) and reports it valid only if the result is
        /// not DateTime(0); an exception is logged with trace and returns false with ts left at
        /// MinValue.
        /// </summary>
        private bool GetDateTime(CP56Time2a timestamp, out DateTime ts)
        {
            bool valid = false;
            ts = DateTime.MinValue;
            try
            {
                ts = timestamp.GetDateTime(2000);
                valid = !ts.Equals(new DateTime(0));
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp(string.Format("GetDateTime() Exception parsing CP56Time2a Timestamp ({0}) from master: {1}",
                    timestamp, e.Message), true);
            }
            return valid;
        }

        /// <summary>
        /// Handles link-level commands from the wrapper: saving sequence numbers, freezing and
        /// resetting counters, clock sync and process reset. Being async void, it returns to the
        /// wrapper at its first await, so the delayed save finishes after the wrapper's call has
        /// already returned.
        /// </summary>
        private async void _iec60870Slave_OnCommand(CommandEventArgs Args)
        {
            try
            {
                if (Args.command == Commands.SaveSequenceNumbers)
                {
                    // Werte werden in der GUI erst mit 1s Verzögerung gesetzt - CommandHandling kommt aber davor!
                    // Schreibschutz für Überbelastung
                    lock (this.saveSequencNumbersLock)
                    {
                        // Only the first save request in a window goes through, and later ones
                        // return while the flag is set; three requests within the second give a
                        // single store.
                        if (this.processingSaveSequencNumbers)
                        {
                            return;
                        }

                        this.processingSaveSequencNumbers = true;
                    }

                    // The store runs after the delay on a continuation and reads the sequence
                    // numbers current at that moment.
                    await Task.Delay(1000);
                    RuntimeValuesStore("SequenceNumbers");

                    this.processingSaveSequencNumbers = false;
                    return;
                }
                else if (Args.command == Commands.FreezeCounters)
                {
                    foreach (Channel channel in _Property_Channels.Values)
                    {
                        // Only a buffered value newer than the current one replaces LastValue,
                        // together with its timestamp.
                        if (channel.IsCounterObject() && channel.BufferedTimeStamp > channel.TimeStamp)
                        {
                            channel.LastValue = channel.BufferedValue;
                            channel.TimeStamp = channel.BufferedTimeStamp;
                        }
                    }
                    return;
                }
                else if (Args.command == Commands.ResetCounters)
                {
                    // The group must arrive as a byte; any other parameter type leaves the
                    // counters alone and falls out of the handler.
                    if (Args.parameter != null && Args.parameter.GetType() == typeof(byte))
                    {
                        byte group = (byte)Args.parameter;
                        foreach (Channel channel in _Property_Channels.Values)
                        {
                            if (channel.IsCounterObject())
                            {
                                // Group 5 matches every counter channel; any other number matches
                                // only channels with that CounterGroup.
                                if (group == 5 || group == channel.CounterGroup)
                                {
                                    // True is sent to the channel's CounterReset output.
                                    SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixIntegratedTotal_CounterReset"))?.SendValue(true);
                                }
                            }
                        }
                        return;
                    }
                }
                else if (Args.command == Commands.ClockSync)
                {
                    if (Args.parameter != null && Args.parameter.GetType() == typeof(CP56Time2a))
                    {
                        try
                        {
                            CP56Time2a ts = (CP56Time2a)Args.parameter;
                            // Milliseconds are dropped and the year is 2000 plus the year field;
                            // out-of-range fields throw from the DateTime constructor and are
                            // reported below.
                            DateTime newDateTime = new DateTime(2000 + ts.Year, ts.Month, ts.DayOfMonth, ts.Hour, ts.Minute, ts.Second);

                            Sydefen.Definitions.DataPoint.DataPointDateValue datIs = new DataPointDateValue(newDateTime);
                            Sydefen.Definitions.DataPoint.DataPointTimeValue timIs = new DataPointTimeValue(newDateTime);

                            // Date and time go out as separate data-point values built from the
                            // same DateTime.
                            _spOutSyncDate.SendValue(datIs);
                            _spOutSyncTime.SendValue(timIs);
                            return;
                        }
                        catch (Exception e)
                        {
                            PrintMessageToDebugSp("Exception parsing ClockSync Command: " + e.Message, true);
                        }
                    }
                }
                else if (Args.command == Commands.ResetProcess)
                {
                    // The reset parameter is forwarded as received, with no type check.
                    _spOutReset.SendValue(Args.parameter);
                }
            }
            catch (Exception e)
            {
                // Each part of the diagnostic text has its own null check, so a null ASDU or
                // parameter still produces a message.
                string arg0 = Args.asdu != null ? Args.asdu.ToString() : "null";
                Commands arg1 = Args.command;
                string arg2 = arg1.ToString();
                string arg3 = Args.parameter != null ? Args.parameter.ToString() : "null";
                PrintMessageToDebugSp("Exception in _iec60870Slave_OnCommand(" + arg0 + ", " + arg2 + ", " + arg3 + "): " + e.Message, true);
            }
        }

        private void _iec60870Slave_OnDebug(DebugEventArgs Args)
        {
            // Wrapper messages marked verbose appear only when Verbose is set.
            PrintMessageToDebugSp(Args.message, verboseOnly: Args.verbose);
        }

        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return IEC60870ServerConnectionComponentInfoCreator.Create(this, lst);
        }
        
        /// <summary>
        /// Sends a debug line to the Debug property, prefixed with the component name and ID; with
        /// traceLog set it also goes to the error trace. verboseOnly messages are dropped
        /// completely, trace included, unless Verbose is set.
        /// </summary>
        void PrintMessageToDebugSp(string message, bool traceLog = false, bool verboseOnly = false)
        {
            if (!verboseOnly || Verbose)
            {
                string msg = compName + " (" + compId + ") Debug$%&" + message;
                if (_spOutDebug != null) _spOutDebug.SendValue(msg);
                if (traceLog) SimpleTrace.Error("IEC60870Server: " + message);
            }
        }

        #endregion
        #region "runtime values"
        /// <summary>
        /// Saves the sequence number of each integrated-total channel as a runtime value keyed by
        /// the channel ID's string form. Errors while collecting are ignored, and when nothing was
        /// collected SetRTValue is not called.
        /// </summary>
        private void RuntimeValuesStore(string what)
        {
            if (what.Equals("SequenceNumbers"))
            {
                SerializableStringLongKeyValuePairList seqNumberList = new SerializableStringLongKeyValuePairList();

                try
                {
                    foreach (Channel channel in this._Property_Channels.Values)
                    {
                        switch ((TypeID)channel.TypeId)
                        {
                            case TypeID.M_IT_NA_1:
                            case TypeID.M_IT_TA_1:
                            case TypeID.M_IT_TB_1:
                                {
                                    // The key is the channel ID as a string and the value the
                                    // current sequence number widened to long.
                                    seqNumberList.Add(new Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringLongKeyValuePair(new KeyValuePair<string, long>(channel.ID.ToString(), (long)channel.SequenceNummer)));
                                    break;
                                }
                        }
                    }
                }
                catch
                {
                }

                if (seqNumberList.Count > 0)
                {
                    SetRTValue("SequenceNumbers", seqNumberList);
                }
            }
        }

        /// <summary>
        /// Restores the sequence numbers saved by RuntimeValuesStore into the channels whose ID
        /// string matches a stored key; channels without a stored key keep their number.
        /// </summary>
        private void RuntimeValuesLoad()
        {
            SerializableStringLongKeyValuePairList seqNumbers = new SerializableStringLongKeyValuePairList();
            seqNumbers = (SerializableStringLongKeyValuePairList)GetRTValue("SequenceNumbers");

            // When GetRTValue gives null, the restore is skipped and no channel changes.
            if (seqNumbers != null)
            {
                // update map:  sequencenumber - channel
                foreach (Channel channel in this._Property_Channels.Values)
                {
                    // The inner loop stops at the first matching key for the channel.
                    foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringLongKeyValuePair e in seqNumbers)
                    {
                        // set sequence number if channel key has been found
                        if (e.Key.Equals(channel.ID.ToString()))
                        {
                            // The long is narrowed to UInt16 without a check, so a stored 70000
                            // would become 4464.
                            channel.SequenceNummer = (UInt16)e.Value;
                            break;
                        }
                    }
                }
            }
        }
        #endregion

        #region sp map
        /// <summary>
        /// Rebuilds _SpToChannelMap from the current channel list, adding the inputs whose values
        /// SpHandler_ValueReceived must route to a channel. Lookups that find no property are
        /// skipped, and an SPID already in the map keeps its first channel.
        /// </summary>
        void FillChannelMap()
        {
            // Cleared first so that properties of removed channels no longer route anywhere.
            _SpToChannelMap.Clear();
            SharedProperty sp;
            foreach (Channel ch in this._Property_Channels.Values)
            {
                // Monitored double points map the value together with the bit and state inputs.
                if ((TypeID)ch.TypeId == TypeID.M_DP_NA_1
                    || (TypeID)ch.TypeId == TypeID.M_DP_TA_1
                    || (TypeID)ch.TypeId == TypeID.M_DP_TB_1
                    )
                {
                    List<string> names = new List<string>();
                    names.Add("Value");
                    names.Add("SpNameSuffixDoublePoint_Bit1");
                    names.Add("SpNameSuffixDoublePoint_Bit2");
                    names.Add("SpNameSuffixDoublePoint_State1");
                    names.Add("SpNameSuffixDoublePoint_State2");
                    names.Add("SpNameSuffixDoublePoint_State3");
                    names.Add("SpNameSuffixDoublePoint_State4");
                    foreach (string name in names)
                    {
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch, name));
                        if (sp != null && !_SpToChannelMap.ContainsKey(sp.SPID))
                            _SpToChannelMap.Add(sp.SPID, ch);
                    }
                }
                else if ((TypeID)ch.TypeId == TypeID.C_DC_NA_1
                    || (TypeID)ch.TypeId == TypeID.C_DC_TA_1
                    )
                {
                }
                else if ((TypeID)ch.TypeId == TypeID.M_IT_NA_1
                    || (TypeID)ch.TypeId == TypeID.M_IT_TA_1
                    || (TypeID)ch.TypeId == TypeID.M_IT_TB_1
                    )
                {
                    // Counters map only their value; the reset property is an output and is not
                    // mapped.
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch, "Value"));
                    if (sp != null && !_SpToChannelMap.ContainsKey(sp.SPID))
                        _SpToChannelMap.Add(sp.SPID, ch);
                }
                else if ((TypeID)ch.TypeId == TypeID.M_BO_NA_1
                    || (TypeID)ch.TypeId == TypeID.M_BO_TA_1
                    || (TypeID)ch.TypeId == TypeID.M_BO_TB_1
                    )
                {
                    // Monitored bitstrings map the value and the 32 bit inputs.
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch, "Value"));
                    if (sp != null && !_SpToChannelMap.ContainsKey(sp.SPID))
                        _SpToChannelMap.Add(sp.SPID, ch);

                    for (int i = 0; i < 32; i++)
                    {
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch, "SpNameSuffixBinaryOutput", i));
                        if (sp != null && !_SpToChannelMap.ContainsKey(sp.SPID))
                            _SpToChannelMap.Add(sp.SPID, ch);
                    }
                }
                else if ((TypeID)ch.TypeId == TypeID.C_BO_NA_1
                    || (TypeID)ch.TypeId == TypeID.C_BO_TA_1
                    || (TypeID)ch.TypeId == TypeID.P_ME_NA_1
                    || (TypeID)ch.TypeId == TypeID.P_ME_NB_1
                    || (TypeID)ch.TypeId == TypeID.P_ME_NC_1
                    )
                {
                }
                else
                {
                    // Double commands, bitstring commands and parameters were excluded above, so
                    // their Value properties stay out of the map; step commands land here, but
                    // they have no Value property, so the lookup finds nothing.
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch, "Value"));
                    if (sp != null && !_SpToChannelMap.ContainsKey(sp.SPID))
                        _SpToChannelMap.Add(sp.SPID, ch);
                }

                // Termination and quality inputs are looked up for every type; where
                // InitDynamicProperties did not create them, the lookup finds nothing and nothing
                // is added.
                if (ch.AutoTermination == false)
                {
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch, "SpNameSuffixTermination"));
                    if (sp != null && !_SpToChannelMap.ContainsKey(sp.SPID))
                        _SpToChannelMap.Add(sp.SPID, ch);
                }

                if (ch.GetTypeReceiving() != null && !ch.SupportsQuality())
                {
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch, "SpNameSuffixQuality_Overflow"));
                    if (sp != null && !_SpToChannelMap.ContainsKey(sp.SPID))
                        _SpToChannelMap.Add(sp.SPID, ch);
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch, "SpNameSuffixQuality_Blocked"));
                    if (sp != null && !_SpToChannelMap.ContainsKey(sp.SPID))
                        _SpToChannelMap.Add(sp.SPID, ch);
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch, "SpNameSuffixQuality_Substituded"));
                    if (sp != null && !_SpToChannelMap.ContainsKey(sp.SPID))
                        _SpToChannelMap.Add(sp.SPID, ch);
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch, "SpNameSuffixQuality_NonTopical"));
                    if (sp != null && !_SpToChannelMap.ContainsKey(sp.SPID))
                        _SpToChannelMap.Add(sp.SPID, ch);
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch, "SpNameSuffixQuality_Invalid"));
                    if (sp != null && !_SpToChannelMap.ContainsKey(sp.SPID))
                        _SpToChannelMap.Add(sp.SPID, ch);
                }
            }
        }
        #endregion
        #region check licence
        public override bool IsConnection()
        {
            return true;
        }

        public override int GetComponentLicenseValue()
        {
            return 500;
        }
        #endregion
    }
}

/*
 * Links configured device channels to shared properties. Each channel service gets attribute
 * points for reported values, and controllable services also get command points that send control
 * requests through the GardenaNewWrapper held in the GardenaNew field. Configuration arrives
 * through TriggerValue; InitDynamicProperties creates the per-service points by name, and
 * FillChannelMap links each command point's SPID to the channel, service kind, instance number and
 * service id it acts on. While the driver is on, InitGardenaNew builds the wrapper, and values
 * arrive in two ways: websocket messages handled in GardenaNew_OnWebSocketMessage, and polls by
 * Update that a timer repeats every few hours. Both paths rebuild the target point name with
 * HelperFunctions.GetSpNameFromChannelName and send through UpdateSp, and CleanUp stops the timer
 * and releases the wrapper when the driver or the component goes off.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.GardenaNew;
using Sydefen.ComponentUtils.GardenaNew.CommandErrorResponse;
using Sydefen.ComponentUtils.GardenaNew.LocationResponse;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.GardenaNew;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.IDs;
using Sydefen.Utils.Conversion;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

namespace Sydefen.ComponentProvider.Components.GardenaNew
{
    /// <summary>
    /// The overrides below plug into the SydefenComponent lifecycle. Runtime fields such as
    /// _DriverOn, _UpdateInterval and _CyclicUpdate start from the configured properties.
    /// Shared-property handlers then change those fields without writing the configured properties
    /// back, so the configuration and the live state can differ until the next load or start.
    /// </summary>
    public class GardenaNewComponent : SydefenComponent
    {
        #region Members

        /// <summary>
        /// Connection wrapper. It is null until InitGardenaNew creates it and null again after
        /// CleanUp. Update and PerformTask use it inside try blocks, so calls made while it is null
        /// end in their catch handlers rather than escaping.
        /// </summary>
        private GardenaNewWrapper GardenaNew;
        /// <summary>
        /// Cyclic poll timer. StartUpdateTimer creates it only when _UpdateInterval is above zero,
        /// and StopUpdateTimer disposes it and sets the field back to null.
        /// </summary>
        private System.Timers.Timer _UpdateTimer;
        /// <summary>
        /// Runtime poll interval in hours; StartUpdateTimer multiplies it by 3,600,000 to get
        /// milliseconds. InitGardenaNew loads it from _Property_UpdateInterval, and the
        /// SPUpdateInterval input overwrites it at run time.
        /// </summary>
        private int _UpdateInterval;
        /// <summary>
        /// Runtime cyclic-poll switch. InitGardenaNew loads it from _Property_CyclicUpdate, and the
        /// SPCyclicUpdate input changes it at run time.
        /// </summary>
        private bool _CyclicUpdate;
        /// <summary>
        /// Set only by the DebugVerbose input. While it is false, PrintMessageToDebugSp drops every
        /// message flagged verboseOnly.
        /// </summary>
        private bool Verbose;
        /// <summary>
        /// True while _UpdateTimer_Elapsed is inside Update. StopUpdateTimer waits on it from
        /// another thread, and volatile makes the timer thread's writes visible to that waiting
        /// loop.
        /// </summary>
        private volatile bool _UpdateTimerRunning;

        /// <summary>
        /// Runtime driver switch checked first by every command handler and by SPHandler_Update.
        /// AfterLoad and TurnOn copy it from _Property_DriverOnOff. SPHandler_DriverOnOff flips it
        /// and starts or cleans up the wrapper on a change.
        /// </summary>
        private bool _DriverOn = true;
        /// <summary>
        /// Serializes SetDynamicSharedProperties, so trimming the point list and rebuilding
        /// _SpChannelMap run as one step per call.
        /// </summary>
        private object lockOutputList = new object();
        /// <summary>
        /// Maps the SPID of each command point to the target its handler acts on. FillChannelMap
        /// clears and refills it, and the command handlers only read it.
        /// </summary>
        private Dictionary<SharedPropertyID, SpData> _SpChannelMap = new Dictionary<SharedPropertyID, SpData>();
        /// <summary>
        /// Maps a service id to the channel whose service list contains it. Websocket messages
        /// carry only a service id, and this map turns that id into a device id. FillChannelMap
        /// adds entries without clearing the map first, so an id stays linked to the first channel
        /// it was seen in.
        /// </summary>
        Dictionary<string, GardenaNewChannel> _DeviceRelationships = new Dictionary<string, GardenaNewChannel>();

        /// <summary>
        /// Target of one command point: the channel, the service kind, the instance number used
        /// when the point name was built, and the service id that PerformTask sends the command
        /// for.
        /// </summary>
        private class SpData
        {
            public GardenaNewChannel channel;
            public Services service;
            /// <summary>
            /// The same number that was passed to GetSpNameFromChannelName when the point was
            /// named. It is null when the channel's services are not numbered.
            /// </summary>
            public int? serviceNumber;
            /// <summary>
            /// Service id passed to ControlRequest. When unnumbered points share one name, the
            /// first id of that kind in the channel's list is the one kept.
            /// </summary>
            public string serviceId;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Configured driver switch, stored under the "DriverOnOff" key. The getter unboxes the
        /// stored value, so it must be a bool. The live state is kept separately in _DriverOn.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get { return (bool)GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }

        /// <summary>
        /// Configured channel list. Its ConnectionConfig is kept in step with the Connection
        /// property by UpdateLoginData and TriggerChannels, and it is the list that FillChannelMap,
        /// InitDynamicProperties, Update and the websocket handler walk.
        /// </summary>
        public GardenaNewChannelList _Property_Channels
        {
            get { return (GardenaNewChannelList)GetValue("Channels"); }
            set { SetValue("Channels", value); }
        }

        /// <summary>
        /// Configured poll interval in hours, default 5. Only InitGardenaNew copies it into
        /// _UpdateInterval, so a change takes effect the next time the wrapper is started.
        /// </summary>
        public UInt16 _Property_UpdateInterval
        {
            get { return (UInt16)GetValue("UpdateInterval"); }
            set { SetValue("UpdateInterval", value); }
        }

        /// <summary>
        /// Configured cyclic-poll switch, default false. Like the interval, it reaches the runtime
        /// field only in InitGardenaNew.
        /// </summary>
        public bool _Property_CyclicUpdate
        {
            get { return (bool)GetValue("CyclicUpdate"); }
            set { SetValue("CyclicUpdate", value); }
        }

        /// <summary>
        /// Passed unchanged to the GardenaNewWrapper constructor in InitGardenaNew; default true. A
        /// wrapper that is already running keeps the value it was built with.
        /// </summary>
        public bool _Property_RenewWebsocketsOnTokenRefresh
        {
            get { return (bool)GetValue("RenewWebsocketsOnTokenRefresh"); }
            set { SetValue("RenewWebsocketsOnTokenRefresh", value); }
        }
        /// <summary>
        /// Connection settings, stored under the "Connection" key. This is also the name
        /// TriggerValue dispatches on, not the property's C# name.
        /// </summary>
        public GardenaNewConnectionConfig _Property_ConnectionConfig
        {
            get { return (GardenaNewConnectionConfig)GetValue("Connection"); }
            set { SetValue("Connection", value); }
        }

        #endregion

        #region SharedProperties
        /// <summary>
        /// Output point for status and error text. All messages go through PrintMessageToDebugSp.
        /// </summary>
        SharedProperty _SPOutDebug;
        /// <summary>
        /// Input that switches verbose debug output through SPHandler_DebugVerbose.
        /// </summary>
        SharedProperty _spInVerbose;
        /// <summary>
        /// Input that triggers one immediate poll through SPHandler_Update. Only the arrival
        /// counts; the value itself is ignored.
        /// </summary>
        SharedProperty _SPInUpdate;

        /// <summary>
        /// Input and output for the runtime poll interval. Its output side is sent the configured
        /// interval once startup is complete.
        /// </summary>
        SharedProperty _SPInOutUpdateInterval;
        /// <summary>
        /// Input and output for the runtime cyclic-poll switch.
        /// </summary>
        SharedProperty _SPInOutCyclicUpdate;

        /// <summary>
        /// Input and output for the runtime driver switch. Its output is published as a
        /// DataPointBooleanValue.
        /// </summary>
        SharedProperty _SPInOutDriverOnOff;

        #endregion

        /// <summary>
        /// Registers the configuration properties with their defaults, then the fixed shared
        /// points. UpdateLoginData runs last because it reads both the Channels and Connection
        /// properties through GetValue, and both must be registered by then.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            // The default is an empty list. A fresh component therefore has no channels, and
            // InitDynamicProperties creates no device points.
            AddProperty("Channels", typeof(GardenaNewChannelList), Sydefen.Definitions.Constants.AttributeFlags.FLAG_COMPARE_ARRAY_LENGTH, new GardenaNewChannelList());
            AddProperty("Connection", typeof(GardenaNewConnectionConfig), Sydefen.Definitions.Constants.AttributeFlags.FLAG_NONE, new GardenaNewConnectionConfig());
            AddProperty("CyclicUpdate", typeof(bool), Sydefen.Definitions.Constants.AttributeFlags.FLAG_NONE, false);
            AddProperty("RenewWebsocketsOnTokenRefresh", typeof(bool), Sydefen.Definitions.Constants.AttributeFlags.FLAG_NONE, true);
            // The default is cast to UInt16 so that the stored value is a boxed UInt16, which the
            // _Property_UpdateInterval getter can unbox. A boxed int 5 would make that cast throw.
            AddProperty("UpdateInterval", typeof(UInt16), Sydefen.Definitions.Constants.AttributeFlags.FLAG_NONE, (UInt16)5);
            AddProperty("DriverOnOff", typeof(Boolean), Sydefen.Definitions.Constants.AttributeFlags.FLAG_NONE, false);

            // Output-only point: it has a value type and no receive handler, and
            // PrintMessageToDebugSp sends on it.
            _SPOutDebug = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), "Debug", typeof(string), null);

            // Input-only point that accepts plain or data-point booleans. SPHandler_DebugVerbose
            // does the conversion.
            _spInVerbose = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), "DebugVerbose", new Type[] { typeof(Boolean), typeof(DataPointBooleanValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_DebugVerbose));

            // Accepts any value type, since the handler only reacts to the arrival.
            _SPInUpdate = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), "Update", new Type[] { typeof(Object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_Update));

            // This overload takes both an output type and input types, so the same point reports
            // the interval and receives new values. Received values go to
            // SPHandler_CyclicUpdateInterval.
            _SPInOutUpdateInterval = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), "SPUpdateInterval", typeof(UInt16), new Type[] { typeof(UInt16), typeof(DataPointValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_CyclicUpdateInterval));
            _SPInOutCyclicUpdate = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), "SPCyclicUpdate", typeof(Boolean), new Type[] { typeof(Boolean), typeof(DataPointBooleanValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_CyclicUpdate));

            // The output type is DataPointBooleanValue, which matches the value
            // SendValuesAfterAllComponentsAreTurnedOn sends on it.
            _SPInOutDriverOnOff = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), "SpDriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(Boolean), typeof(DataPointBooleanValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_DriverOnOff));

            // Copies the freshly registered default connection settings into the channel list.
            UpdateLoginData();
        }

        #region TriggerValue

        /// <summary>
        /// Routes one configuration change to the Trigger method for that property name. Names not
        /// handled here go to the base implementation. The return value tells the caller whether
        /// the value was stored, and on failure errorMessage carries the exception text.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool retVal = false;
            bool bHandled = true;
            // The cases match the keys registered in InitStaticProperties. Connection settings
            // arrive as "Connection".
            switch (sInternalPropertyName)
            {
                case "DriverOnOff":
                    retVal = TriggerDriverOnOff(value, ref errorMessage);
                    break;
                case "Channels":
                    retVal = TriggerChannels(value, ref errorMessage);
                    break;
                case "Connection":
                    retVal = TriggerConnection(value, ref errorMessage);
                    break;
                case "CyclicUpdate":
                    retVal = TriggerCyclicUpdate(value, ref errorMessage);
                    break;
                case "UpdateInterval":
                    retVal = TriggerUpdateInterval(value, ref errorMessage);
                    break;
                case "RenewWebsocketsOnTokenRefresh":
                    retVal = TriggerRenewWebsocketsOnTokenRefresh(value, ref errorMessage);
                    break;
                default:
                    bHandled = false;
                    break;
            }

            // Only names that fell to the default case reach the base implementation, so the base
            // never sees the six properties handled here.
            if (bHandled == false)
            {
                retVal = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            }
            return retVal;
        }

        /// <summary>
        /// Stores the flag. The running wrapper is not rebuilt, so the new value applies from the
        /// next InitGardenaNew. The cast unboxes, so anything other than a boxed bool throws; the
        /// error is then traced and returned through ErrorMessage.
        /// </summary>
        public bool TriggerRenewWebsocketsOnTokenRefresh(Object Value, ref String ErrorMessage)
        {
            bool retVal = false;
            try
            {
                _Property_RenewWebsocketsOnTokenRefresh = (bool)Value;
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return retVal;
        }

        /// <summary>
        /// Updates both the stored switch and the runtime switch. Unlike SPHandler_DriverOnOff,
        /// this method neither starts the wrapper nor calls CleanUp.
        /// </summary>
        public bool TriggerDriverOnOff(Object Value, ref String ErrorMessage)
        {
            bool retVal = false;
            try
            {
                _Property_DriverOnOff = (bool)Value;
                // Reading the value back from the property keeps _DriverOn equal to what was just
                // stored, so command handlers see the new state at once.
                _DriverOn = _Property_DriverOnOff;
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return retVal;
        }

        /// <summary>
        /// Applies a new channel list in two steps: the list's connection settings are copied onto
        /// the current list, then SetDynamicSharedProperties reconciles the points and the command
        /// map. A value that is not a GardenaNewChannelList throws InvalidCastException, which is
        /// caught here and makes the method return false.
        /// </summary>
        public bool TriggerChannels(Object Value, ref String ErrorMessage)
        {
            bool retVal = false;
            try
            {
                GardenaNewChannelList list = (GardenaNewChannelList)Value;
                // Written onto the current list, not the new one. SetDynamicSharedProperties then
                // hands both lists to the trimmer.
                _Property_Channels.ConnectionConfig = list.ConnectionConfig;
                retVal = SetDynamicSharedProperties(list);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return retVal;
        }

        /// <summary>
        /// Passes the component id getter, the point collection, the eight command handlers, the
        /// new and current lists and the communication facade to
        /// GardenaNewChannelSharedPropertyCandidateListTrimmer. It then rebuilds _SpChannelMap from
        /// _Property_Channels. It returns false only when one of these steps throws, and the
        /// exception is traced.
        /// </summary>
        private bool SetDynamicSharedProperties(GardenaNewChannelList newList)
        {
            bool result = true;

            try
            {
                // Held across both calls, so no second caller of this method can run its trim
                // between this call's trim and the map rebuild.
                lock (lockOutputList)
                {
                    // These are the same handlers InitDynamicProperties wires to command points,
                    // in a fixed order the trimmer receives them in.
                    GardenaNewChannelSharedPropertyCandidateListTrimmer.Trim(GetID,
                        SharedProperties,
                        spHandlerStartOverrideDuration,
                        spHandlerStartOverride,
                        spHandlerStopUntilNextTask,
                        spHandlerPause,
                        spHandlerUnpause,
                        spHandlerStopOverride,
                        spHandlerParkUntilNextTask,
                        spHandlerParkUntilFurtherNotice,
                        newList,
                        _Property_Channels,
                        ComponentCommunicationFacade.Singleton);
                    // The map is rebuilt after trimming because FillChannelMap looks points up by
                    // name and maps only the SPIDs of points it finds.
                    FillChannelMap();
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
        /// Rebuilds _SpChannelMap so that a command handler can find its target from the SPID
        /// alone, and relates every service id to its channel. Point names are rebuilt with the
        /// same GetSpNameFromChannelName arguments InitDynamicProperties used. For each service
        /// kind, numbering starts at GetServiceInstanceNumber and goes up by one per id, so both
        /// methods must number the same way. Names with no existing point are skipped.
        /// </summary>
        private void FillChannelMap()
        {
            // Only the command map is cleared here. _DeviceRelationships keeps the entries from
            // earlier calls.
            _SpChannelMap.Clear();
            foreach (GardenaNewChannel channel in _Property_Channels.Values)
            {
                foreach (Services service in channel.Services.Keys)
                {
                    // Every service id of every kind is related to its channel, whether or not
                    // that kind has command points, because the websocket handler needs the device
                    // of any service.
                    foreach (string serviceId in channel.Services[service])
                    {
                        if (!_DeviceRelationships.ContainsKey(serviceId))
                        {
                            _DeviceRelationships.Add(serviceId, channel);
                        }
                    }

                    // Map entries are added only for MOWER, POWER_SOCKET, VALVE and VALVE_SET, the
                    // kinds that get command points in InitDynamicProperties.
                    switch (service)
                    {
                        case Definitions.GardenaNew.Services.COMMON:
                            int? spCommonServiceInstanceNr = GetServiceInstanceNumber(channel, service);
                            foreach (string serviceId in channel.Services[service])
                            {
                                if (spCommonServiceInstanceNr != null)
                                {
                                    spCommonServiceInstanceNr++;
                                }
                            }
                            break;

                        case Definitions.GardenaNew.Services.SENSOR:
                            int? spSensorServiceInstanceNr = GetServiceInstanceNumber(channel, service);
                            foreach (string serviceId in channel.Services[service])
                            {
                                if (spSensorServiceInstanceNr != null)
                                {
                                    spSensorServiceInstanceNr++;
                                }
                            }
                            break;
                        case Definitions.GardenaNew.Services.MOWER:
                            // Mowers have four command points: override with a duration, stop
                            // override, and two park commands. Example: ids ["m1","m2"] with
                            // numbering give names built with 0 and 1, mapped to m1 and m2.
                            // Without numbering, both ids build the same names, and the
                            // ContainsKey check keeps m1.
                            int? spMowerServiceInstanceNr = GetServiceInstanceNumber(channel, service);
                            foreach (string serviceId in channel.Services[service])
                            {
                                SharedProperty tempSP; //Tempor?res SP um SPIDS/Device-ServiceID Zuordnung erzeugen

                                tempSP = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommandDefinitions.SpSuffix_Command_StartOverrideDuration, spMowerServiceInstanceNr));
                                // A null lookup means no point has that name, and nothing is
                                // mapped. ContainsKey keeps the first mapping when two ids produce
                                // the same name.
                                if (tempSP != null && !_SpChannelMap.ContainsKey(tempSP.SPID))
                                {
                                    _SpChannelMap.Add(tempSP.SPID, new SpData() { channel = channel, service = service, serviceNumber = spMowerServiceInstanceNr, serviceId = serviceId });
                                }
                                tempSP = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommandDefinitions.SpSuffix_Command_StopOverride, spMowerServiceInstanceNr));
                                if (tempSP != null && !_SpChannelMap.ContainsKey(tempSP.SPID))
                                {
                                    _SpChannelMap.Add(tempSP.SPID, new SpData() { channel = channel, service = service, serviceNumber = spMowerServiceInstanceNr, serviceId = serviceId });
                                }
                                tempSP = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommandDefinitions.SpSuffix_Command_ParkUntilNextTask, spMowerServiceInstanceNr));
                                if (tempSP != null && !_SpChannelMap.ContainsKey(tempSP.SPID))
                                {
                                    _SpChannelMap.Add(tempSP.SPID, new SpData() { channel = channel, service = service, serviceNumber = spMowerServiceInstanceNr, serviceId = serviceId });
                                }
                                tempSP = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommandDefinitions.SpSuffix_Command_ParkUntilFurtherNotice, spMowerServiceInstanceNr));
                                if (tempSP != null && !_SpChannelMap.ContainsKey(tempSP.SPID))
                                {
                                    _SpChannelMap.Add(tempSP.SPID, new SpData() { channel = channel, service = service, serviceNumber = spMowerServiceInstanceNr, serviceId = serviceId });
                                }
                                // The counter advances in step with the ids, so the next id maps
                                // to the next numbered name. A null counter stays null.
                                if (spMowerServiceInstanceNr != null)
                                {
                                    spMowerServiceInstanceNr++;
                                }
                            }
                            break;
                        case Definitions.GardenaNew.Services.POWER_SOCKET:
                            // Power sockets have five command points: override with a duration,
                            // plain override, stop until next task, pause and unpause.
                            int? spPowerSocketServiceInstanceNr = GetServiceInstanceNumber(channel, service);
                            foreach (string serviceId in channel.Services[service])
                            {
                                SharedProperty tempSP; //Tempor?res SP um SPIDS/Device-ServiceID Zuordnung erzeugen

                                tempSP = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommandDefinitions.SpSuffix_Command_StartOverrideDuration, spPowerSocketServiceInstanceNr));
                                if (tempSP != null && !_SpChannelMap.ContainsKey(tempSP.SPID))
                                {
                                    _SpChannelMap.Add(tempSP.SPID, new SpData() { channel = channel, service = service, serviceNumber = spPowerSocketServiceInstanceNr, serviceId = serviceId });
                                }
                                tempSP = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommandDefinitions.SpSuffix_Command_StartOverride, spPowerSocketServiceInstanceNr));
                                if (tempSP != null && !_SpChannelMap.ContainsKey(tempSP.SPID))
                                {
                                    _SpChannelMap.Add(tempSP.SPID, new SpData() { channel = channel, service = service, serviceNumber = spPowerSocketServiceInstanceNr, serviceId = serviceId });
                                }
                                tempSP = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommandDefinitions.SpSuffix_Command_StopUntilNextTask, spPowerSocketServiceInstanceNr));
                                if (tempSP != null && !_SpChannelMap.ContainsKey(tempSP.SPID))
                                {
                                    _SpChannelMap.Add(tempSP.SPID, new SpData() { channel = channel, service = service, serviceNumber = spPowerSocketServiceInstanceNr, serviceId = serviceId });
                                }
                                tempSP = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommandDefinitions.SpSuffix_Command_Pause, spPowerSocketServiceInstanceNr));
                                if (tempSP != null && !_SpChannelMap.ContainsKey(tempSP.SPID))
                                {
                                    _SpChannelMap.Add(tempSP.SPID, new SpData() { channel = channel, service = service, serviceNumber = spPowerSocketServiceInstanceNr, serviceId = serviceId });
                                }
                                tempSP = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommandDefinitions.SpSuffix_Command_Unpause, spPowerSocketServiceInstanceNr));
                                if (tempSP != null && !_SpChannelMap.ContainsKey(tempSP.SPID))
                                {
                                    _SpChannelMap.Add(tempSP.SPID, new SpData() { channel = channel, service = service, serviceNumber = spPowerSocketServiceInstanceNr, serviceId = serviceId });
                                }

                                // Same step as for mowers: one number per service id.
                                if (spPowerSocketServiceInstanceNr != null)
                                {
                                    spPowerSocketServiceInstanceNr++;
                                }
                            }
                            break;
                        case Definitions.GardenaNew.Services.VALVE:
                            // Valves have four command points: override with a duration, stop
                            // until next task, pause and unpause.
                            int? spValveServiceInstanceNr = GetServiceInstanceNumber(channel, service);
                            foreach (string serviceId in channel.Services[service])
                            {
                                SharedProperty tempSP; //Tempor?res SP um SPIDS/Device-ServiceID Zuordnung erzeugen

                                tempSP = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommandDefinitions.SpSuffix_Command_StartOverrideDuration, spValveServiceInstanceNr));
                                if (tempSP != null && !_SpChannelMap.ContainsKey(tempSP.SPID))
                                {
                                    _SpChannelMap.Add(tempSP.SPID, new SpData() { channel = channel, service = service, serviceNumber = spValveServiceInstanceNr, serviceId = serviceId });
                                }
                                tempSP = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommandDefinitions.SpSuffix_Command_StopUntilNextTask, spValveServiceInstanceNr));
                                if (tempSP != null && !_SpChannelMap.ContainsKey(tempSP.SPID))
                                {
                                    _SpChannelMap.Add(tempSP.SPID, new SpData() { channel = channel, service = service, serviceNumber = spValveServiceInstanceNr, serviceId = serviceId });
                                }
                                tempSP = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommandDefinitions.SpSuffix_Command_Pause, spValveServiceInstanceNr));
                                if (tempSP != null && !_SpChannelMap.ContainsKey(tempSP.SPID))
                                {
                                    _SpChannelMap.Add(tempSP.SPID, new SpData() { channel = channel, service = service, serviceNumber = spValveServiceInstanceNr, serviceId = serviceId });
                                }
                                tempSP = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommandDefinitions.SpSuffix_Command_Unpause, spValveServiceInstanceNr));
                                if (tempSP != null && !_SpChannelMap.ContainsKey(tempSP.SPID))
                                {
                                    _SpChannelMap.Add(tempSP.SPID, new SpData() { channel = channel, service = service, serviceNumber = spValveServiceInstanceNr, serviceId = serviceId });
                                }
                                if (spValveServiceInstanceNr != null)
                                {
                                    spValveServiceInstanceNr++;
                                }
                            }
                            break;
                        case Definitions.GardenaNew.Services.VALVE_SET:
                            // A valve set has only the stop-until-next-task command.
                            int? spValveSetServiceInstanceNr = GetServiceInstanceNumber(channel, service);
                            foreach (string serviceId in channel.Services[service])
                            {
                                SharedProperty tempSP; //Tempor?res SP um SPIDS/Device-ServiceID Zuordnung erzeugen

                                tempSP = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommandDefinitions.SpSuffix_Command_StopUntilNextTask, spValveSetServiceInstanceNr));
                                if (tempSP != null && !_SpChannelMap.ContainsKey(tempSP.SPID))
                                {
                                    _SpChannelMap.Add(tempSP.SPID, new SpData() { channel = channel, service = service, serviceNumber = spValveSetServiceInstanceNr, serviceId = serviceId });
                                }
                                if (spValveSetServiceInstanceNr != null)
                                {
                                    spValveSetServiceInstanceNr++;
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the new connection settings and copies them into the channel list again. The
        /// running wrapper is not rebuilt here; InitGardenaNew reads _Property_ConnectionConfig the
        /// next time it runs.
        /// </summary>
        public bool TriggerConnection(Object Value, ref String ErrorMessage)
        {
            bool retVal = false;
            try
            {
                _Property_ConnectionConfig = (GardenaNewConnectionConfig)Value;
                UpdateLoginData();

                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return retVal;
        }

        /// <summary>
        /// Stores the configured interval only; the running timer keeps its period. The value must
        /// be a boxed UInt16, because unboxing a boxed int to UInt16 throws InvalidCastException,
        /// whose message then ends up in ErrorMessage.
        /// </summary>
        public bool TriggerUpdateInterval(Object Value, ref String ErrorMessage)
        {
            bool retVal = false;
            try
            {
                _Property_UpdateInterval = (UInt16)Value;
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return retVal;
        }

        /// <summary>
        /// Stores the configured switch only. The timer is neither started nor stopped here;
        /// InitGardenaNew picks up the value on the next start.
        /// </summary>
        public bool TriggerCyclicUpdate(Object Value, ref String ErrorMessage)
        {
            bool retVal = false;
            try
            {
                _Property_CyclicUpdate = (bool)Value;
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return retVal;
        }
        #endregion TriggerValue


        #region SharedProperty Handler
        /// <summary>
        /// Starts or stops the wrapper when the runtime switch really changes. Going from off to on
        /// runs InitGardenaNew on a background task, and going from on to off runs CleanUp there;
        /// receiving the same state again does nothing. The configured DriverOnOff property is left
        /// as it is, so the next load restores the configured state.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool newState = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                    // The new state is compared with the old _DriverOn before that field is
                    // overwritten below, so only transitions start work.
                    if (newState && !_DriverOn)
                    {
                        // InitGardenaNew runs off the callback thread because it connects and,
                        // with cyclic polling on, polls once before returning.
                        Task.Factory.StartNew(() =>
                        {
                            InitGardenaNew();
                        });
                    }
                    else if (!newState && _DriverOn)
                    {
                        // CleanUp also runs in the background, since StopUpdateTimer inside it can
                        // wait for a poll that is still running.
                        Task.Factory.StartNew(() =>
                        {
                            CleanUp();
                        });
                    }

                    // Set right away, while the started task may still be running. Command
                    // handlers are therefore gated by the new state even before the wrapper is
                    // ready or closed.
                    _DriverOn = newState;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("GardenaNew SPHandler_DriverOnOff() Exception: " + ex.Message);
            }
        }
        /// <summary>
        /// All command handlers follow this pattern. They do nothing while the driver is off.
        /// Otherwise they look up the SPID in _SpChannelMap and let PerformTask send the command on
        /// a background task, and an unmapped SPID is reported on the Debug point. The received
        /// value is not used.
        /// </summary>
        private void spHandlerParkUntilNextTask(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn) return;

            if (_SpChannelMap.ContainsKey(sharedProperty.SPID))
            {
                SpData data = _SpChannelMap[sharedProperty.SPID];
                PerformTask(Tasks.ParkUntilNextTask, data);
            }
            else
            {
                PrintMessageToDebugSp($"Channel not found for SP {sharedProperty.Name}");
            }

        }

        /// <summary>
        /// Same pattern as spHandlerParkUntilNextTask, sending ParkUntilFurtherNotice. Only mower
        /// points are wired to it.
        /// </summary>
        private void spHandlerParkUntilFurtherNotice(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn) return;

            if (_SpChannelMap.ContainsKey(sharedProperty.SPID))
            {
                SpData data = _SpChannelMap[sharedProperty.SPID];
                PerformTask(Tasks.ParkUntilFurtherNotice, data);
            }
            else
            {
                PrintMessageToDebugSp($"Channel not found for SP {sharedProperty.Name}");
            }
        }

        /// <summary>
        /// Wired to power socket, valve and valve set points. SpData.service tells PerformTask
        /// which kind the command is for.
        /// </summary>
        private void spHandlerStopUntilNextTask(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn) return;

            if (_SpChannelMap.ContainsKey(sharedProperty.SPID))
            {
                SpData data = _SpChannelMap[sharedProperty.SPID];
                string deviceId = data.channel.DeviceId;
                PerformTask(Tasks.StopUntilNextTask, data);
            }
            else
            {
                PrintMessageToDebugSp($"Channel not found for SP {sharedProperty.Name}");
            }
        }
        /// <summary>
        /// Shared by power socket and valve points. The mapped service id selects the instance.
        /// </summary>
        private void spHandlerPause(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn) return;

            if (_SpChannelMap.ContainsKey(sharedProperty.SPID))
            {
                SpData data = _SpChannelMap[sharedProperty.SPID];
                PerformTask(Tasks.Pause, data);
            }
            else
            {
                PrintMessageToDebugSp($"Channel not found for SP {sharedProperty.Name}");
            }
        }

        /// <summary>
        /// Shared by power socket and valve points, like spHandlerPause.
        /// </summary>
        private void spHandlerUnpause(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn) return;

            if (_SpChannelMap.ContainsKey(sharedProperty.SPID))
            {
                SpData data = _SpChannelMap[sharedProperty.SPID];
                PerformTask(Tasks.Unpause, data);
            }
            else
            {
                PrintMessageToDebugSp($"Channel not found for SP {sharedProperty.Name}");
            }

        }

        /// <summary>
        /// Only mower points are wired to this handler.
        /// </summary>
        private void spHandlerStopOverride(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn) return;

            if (_SpChannelMap.ContainsKey(sharedProperty.SPID))
            {
                SpData data = _SpChannelMap[sharedProperty.SPID];
                PerformTask(Tasks.StopOverride, data);
            }
            else
            {
                PrintMessageToDebugSp($"Channel not found for SP {sharedProperty.Name}");
            }
        }

        /// <summary>
        /// Only power socket points are wired to this handler. Valves and mowers use the duration
        /// variant or stop commands instead.
        /// </summary>
        private void spHandlerStartOverride(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn) return;

            if (_SpChannelMap.ContainsKey(sharedProperty.SPID))
            {
                SpData data = _SpChannelMap[sharedProperty.SPID];
                PerformTask(Tasks.StartOverride, data);
            }
            else
            {
                PrintMessageToDebugSp($"Channel not found for SP {sharedProperty.Name}");
            }
        }

        /// <summary>
        /// The only command that reads its value: numeric input becomes the duration passed to
        /// ControlRequest. Non-numeric input is ignored without any message. A value outside the
        /// Int16 range makes Convert.ToInt16 throw; the catch traces it, and no command is sent.
        /// </summary>
        private void spHandlerStartOverrideDuration(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn) return;
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    // If the converted value is fractional, Convert.ToInt16 rounds halves to the
                    // even neighbour, so 90.5 becomes 90 and 91.5 becomes 92.
                    int duration = Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    if (_SpChannelMap.ContainsKey(sharedProperty.SPID))
                    {
                        SpData data = _SpChannelMap[sharedProperty.SPID];

                        PerformTask(Tasks.StartOverrideDuration, data, duration);
                    }
                    else
                    {
                        PrintMessageToDebugSp($"Channel not found for SP {sharedProperty.Name}");
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Sends one control request on a thread-pool task, so the shared-property callback returns
        /// at once. The outcome is only reported on the Debug point: success by task name, failure
        /// with the service id, HTTP status and response text. duration stays 0 for every command
        /// except StartOverrideDuration.
        /// </summary>
        private void PerformTask(Tasks task, SpData data, int duration = 0)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    string response;
                    HttpStatusCode statusCode;
                    CommandErrorResponse error;
                    // GardenaNew is read when the task runs. If CleanUp has set it to null by
                    // then, the call throws, and the catch below reports it.
                    if (GardenaNew.ControlRequest(out response, task, data.service, data.serviceId, out error, out statusCode, duration))
                    {
                        PrintMessageToDebugSp($"Command {task.ToString()} sucessfully sent.");
                    }
                    else
                    {
                        PrintMessageToDebugSp($"Error sending command {data.serviceId}-{task} StatusCode={statusCode} response was: {response}");
                    }

                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp($"Exception performing control request {data.serviceId}-{task}: {ex.Message}");
                }
            });
        }

        /// <summary>
        /// Polls all locations once on the calling thread, but only while the driver is on. Update
        /// catches its own exceptions, so this catch rarely sees one.
        /// </summary>
        private void SPHandler_Update(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn) return;

            try
            {
                Update();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Changes only the runtime interval. With cyclic polling on and the driver on, the timer
        /// is rebuilt at once with the new period. Example: 2 gives 2 × 3,600,000 = 7,200,000 ms; 0
        /// or less stops the old timer and starts none.
        /// </summary>
        private void SPHandler_CyclicUpdateInterval(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    int newUpdateInterval = Convert.ToInt32(SydefenValueConverter.ConvertToInt32(value));

                    _UpdateInterval = newUpdateInterval;

                    // Otherwise the value waits for a StartUpdateTimer call from
                    // SPHandler_CyclicUpdate. InitGardenaNew replaces it with the configured
                    // interval when it runs.
                    if (_CyclicUpdate && _DriverOn)
                    {
                        StartUpdateTimer();
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Toggles verbose-only debug output and ignores non-boolean values. Unlike the other input
        /// handlers, it does not depend on _DriverOn.
        /// </summary>
        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {

            if (SydefenValueChecker.IsBoolean(value))
            {

                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }


        /// <summary>
        /// Starts or stops the timer according to the new switch, but only while the driver is on.
        /// While the driver is off, only the field changes, and InitGardenaNew later reloads it
        /// from the configured property.
        /// </summary>
        private void SPHandler_CyclicUpdate(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    _CyclicUpdate = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                    if (_DriverOn)
                    {
                        // StartUpdateTimer replaces any existing timer, so repeated true values
                        // restart the period from zero.
                        if (_CyclicUpdate)
                        {
                            StartUpdateTimer();
                        }
                        else
                        {
                            StopUpdateTimer();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        #endregion SharedProperty Handler

        #region IComponent

        /// <summary>
        /// After loading, each channel takes its SPID from the point named after the channel, if
        /// such a point exists. The runtime switch and the connection copy are then refreshed from
        /// the configuration.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            foreach (GardenaNewChannel channel in _Property_Channels.Values)
            {
                // The lookup uses channel.Name. Channels without such a point keep their previous
                // SPID.
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                if (sp != null)
                {
                    channel.SPID = sp.SPID;
                }
            }

            // The runtime switch starts from the configured value, replacing the field's initial
            // true.
            _DriverOn = _Property_DriverOnOff;

            UpdateLoginData();
        }

        /// <summary>
        /// Final startup step. It builds the command map, starts the wrapper in the background if
        /// the driver is on, and publishes the driver switch, the interval and the cyclic flag. The
        /// interval and flag sent are the configured values, not the runtime fields.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            // Built before the wrapper starts, so that commands and the first websocket messages
            // can find their channels through both maps.
            FillChannelMap();

            if (_DriverOn)
            {
                Task.Factory.StartNew(() =>
                {
                    InitGardenaNew();
                });
            }

            // Published as a DataPointBooleanValue, the output type registered for this point in
            // InitStaticProperties.
            _SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverOn));
            _SPInOutUpdateInterval.SendValue(_Property_UpdateInterval);
            _SPInOutCyclicUpdate.SendValue(_Property_CyclicUpdate);
        }
        /// <summary>
        /// Creates the per-channel points. For every service kind of every channel and each service
        /// id, it adds attribute points (a value plus a timestamp, typed string, int or DateTime)
        /// and, for controllable kinds, command inputs wired to the handlers above. Names come from
        /// GetSpNameFromChannelName with the instance number, which has to match what
        /// FillChannelMap and UpdateSp rebuild later.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            foreach (GardenaNewChannel channel in _Property_Channels.Values)
            {
                foreach (Services service in channel.Services.Keys)
                {
                    switch (service)
                    {
                        case Definitions.GardenaNew.Services.COMMON:
                            // COMMON services get name, battery level and state, radio link level
                            // and state, serial and model points, plus timestamps for battery
                            // level, battery state and link level.
                            int? spCommonServiceInstanceNr = GetServiceInstanceNumber(channel, service);
                            foreach (string serviceId in channel.Services[service])
                            {
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommonDefinitions.SpSuffix_Attribute_Name, spCommonServiceInstanceNr), typeof(string), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommonDefinitions.SpSuffix_Attribute_BatteryLevel, spCommonServiceInstanceNr), typeof(int), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommonDefinitions.SpSuffix_Attribute_BatteryState, spCommonServiceInstanceNr), typeof(string), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommonDefinitions.SpSuffix_Attribute_RfLinkLevel, spCommonServiceInstanceNr), typeof(int), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommonDefinitions.SpSuffix_Attribute_RfLinkState, spCommonServiceInstanceNr), typeof(string), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommonDefinitions.SpSuffix_Attribute_Serial, spCommonServiceInstanceNr), typeof(string), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommonDefinitions.SpSuffix_Attribute_ModelType, spCommonServiceInstanceNr), typeof(string), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommonDefinitions.SpSuffix_Attribute_BatteryLevel_Timestamp, spCommonServiceInstanceNr), typeof(DateTime), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommonDefinitions.SpSuffix_Attribute_BatteryState_Timestamp, spCommonServiceInstanceNr), typeof(DateTime), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommonDefinitions.SpSuffix_Attribute_RfLinkLevel_Timestamp, spCommonServiceInstanceNr), typeof(DateTime), null);
                                // Numbering advances once per id. With a null start, every id of
                                // the kind builds the same names.
                                if (spCommonServiceInstanceNr != null)
                                {
                                    spCommonServiceInstanceNr++;
                                }
                            }
                            break;
                        case Definitions.GardenaNew.Services.SENSOR:
                            // SENSOR services get four readings, each paired with its own
                            // timestamp point.
                            int? spSensorServiceInstanceNr = GetServiceInstanceNumber(channel, service);
                            foreach (string serviceId in channel.Services[service])
                            {
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.SensorDefinitions.SpSuffix_Attribute_LightIntensity, spSensorServiceInstanceNr), typeof(int), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.SensorDefinitions.SpSuffix_Attribute_SoilHumidity, spSensorServiceInstanceNr), typeof(int), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.SensorDefinitions.SpSuffix_Attribute_SoilTemperature, spSensorServiceInstanceNr), typeof(int), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.SensorDefinitions.SpSuffix_Attribute_AmbientTemperature, spSensorServiceInstanceNr), typeof(int), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.SensorDefinitions.SpSuffix_Attribute_LightIntensity_Timestamp, spSensorServiceInstanceNr), typeof(DateTime), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.SensorDefinitions.SpSuffix_Attribute_SoilHumidity_Timestamp, spSensorServiceInstanceNr), typeof(DateTime), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.SensorDefinitions.SpSuffix_Attribute_SoilTemperature_Timestamp, spSensorServiceInstanceNr), typeof(DateTime), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.SensorDefinitions.SpSuffix_Attribute_AmbientTemperature_Timestamp, spSensorServiceInstanceNr), typeof(DateTime), null);
                                if (spSensorServiceInstanceNr != null)
                                {
                                    spSensorServiceInstanceNr++;
                                }
                            }
                            break;
                        case Definitions.GardenaNew.Services.MOWER:
                            // MOWER gets activity, state, last error and duration with their
                            // timestamps, plus four command inputs. The duration command takes an
                            // int; the others accept any object because only the arrival counts.
                            int? spMowerServiceInstanceNr = GetServiceInstanceNumber(channel, service);
                            foreach (string serviceId in channel.Services[service])
                            {
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.MowerDefinitions.SpSuffix_Attribute_Activity, spMowerServiceInstanceNr), typeof(string), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.MowerDefinitions.SpSuffix_Attribute_State, spMowerServiceInstanceNr), typeof(string), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.MowerDefinitions.SpSuffix_Attribute_LastErrorCode, spMowerServiceInstanceNr), typeof(string), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.MowerDefinitions.SpSuffix_Attribute_Duration, spMowerServiceInstanceNr), typeof(int), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.MowerDefinitions.SpSuffix_Attribute_Activity_Timestamp, spMowerServiceInstanceNr), typeof(DateTime), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.MowerDefinitions.SpSuffix_Attribute_State_Timestamp, spMowerServiceInstanceNr), typeof(DateTime), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.MowerDefinitions.SpSuffix_Attribute_LastErrorCode_Timestamp, spMowerServiceInstanceNr), typeof(DateTime), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.MowerDefinitions.SpSuffix_Attribute_Duration_Timestamp, spMowerServiceInstanceNr), typeof(DateTime), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommandDefinitions.SpSuffix_Command_StartOverrideDuration, spMowerServiceInstanceNr), null, new Type[] { typeof(int) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(spHandlerStartOverrideDuration));
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommandDefinitions.SpSuffix_Command_StopOverride, spMowerServiceInstanceNr), null, new Type[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(spHandlerStopOverride));
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommandDefinitions.SpSuffix_Command_ParkUntilNextTask, spMowerServiceInstanceNr), null, new Type[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(spHandlerParkUntilNextTask));
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommandDefinitions.SpSuffix_Command_ParkUntilFurtherNotice, spMowerServiceInstanceNr), null, new Type[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(spHandlerParkUntilFurtherNotice));

                                if (spMowerServiceInstanceNr != null)
                                {
                                    spMowerServiceInstanceNr++;
                                }
                            }
                            break;
                        case Definitions.GardenaNew.Services.POWER_SOCKET:
                            // POWER_SOCKET has the same four attribute pairs as MOWER and five
                            // command inputs, including plain StartOverride.
                            int? spPowerSocketServiceInstanceNr = GetServiceInstanceNumber(channel, service);
                            foreach (string serviceId in channel.Services[service])
                            {
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.PowerSocketDefinitions.SpSuffix_Attribute_Activity, spPowerSocketServiceInstanceNr), typeof(string), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.PowerSocketDefinitions.SpSuffix_Attribute_State, spPowerSocketServiceInstanceNr), typeof(string), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.PowerSocketDefinitions.SpSuffix_Attribute_LastErrorCode, spPowerSocketServiceInstanceNr), typeof(string), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.PowerSocketDefinitions.SpSuffix_Attribute_Duration, spPowerSocketServiceInstanceNr), typeof(int), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.PowerSocketDefinitions.SpSuffix_Attribute_Activity_Timestamp, spPowerSocketServiceInstanceNr), typeof(DateTime), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.PowerSocketDefinitions.SpSuffix_Attribute_State_Timestamp, spPowerSocketServiceInstanceNr), typeof(DateTime), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.PowerSocketDefinitions.SpSuffix_Attribute_LastErrorCode_Timestamp, spPowerSocketServiceInstanceNr), typeof(DateTime), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.PowerSocketDefinitions.SpSuffix_Attribute_Duration_Timestamp, spPowerSocketServiceInstanceNr), typeof(DateTime), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommandDefinitions.SpSuffix_Command_StartOverrideDuration, spPowerSocketServiceInstanceNr), null, new Type[] { typeof(int) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(spHandlerStartOverrideDuration));
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommandDefinitions.SpSuffix_Command_StartOverride, spPowerSocketServiceInstanceNr), null, new Type[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(spHandlerStartOverride));
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommandDefinitions.SpSuffix_Command_StopUntilNextTask, spPowerSocketServiceInstanceNr), null, new Type[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(spHandlerStopUntilNextTask));
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommandDefinitions.SpSuffix_Command_Pause, spPowerSocketServiceInstanceNr), null, new Type[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(spHandlerPause));
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommandDefinitions.SpSuffix_Command_Unpause, spPowerSocketServiceInstanceNr), null, new Type[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(spHandlerUnpause));

                                if (spPowerSocketServiceInstanceNr != null)
                                {
                                    spPowerSocketServiceInstanceNr++;
                                }
                            }
                            break;
                        case Definitions.GardenaNew.Services.VALVE:
                            // VALVE adds a name point to the same attribute set and has four
                            // command inputs.
                            int? spValveServiceInstanceNr = GetServiceInstanceNumber(channel, service);
                            foreach (string serviceId in channel.Services[service])
                            {
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.ValveDefinitions.SpSuffix_Attribute_Name, spValveServiceInstanceNr), typeof(string), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.ValveDefinitions.SpSuffix_Attribute_Activity, spValveServiceInstanceNr), typeof(string), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.ValveDefinitions.SpSuffix_Attribute_State, spValveServiceInstanceNr), typeof(string), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.ValveDefinitions.SpSuffix_Attribute_LastErrorCode, spValveServiceInstanceNr), typeof(string), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.ValveDefinitions.SpSuffix_Attribute_Duration, spValveServiceInstanceNr), typeof(int), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.ValveDefinitions.SpSuffix_Attribute_Activity_Timestamp, spValveServiceInstanceNr), typeof(DateTime), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.ValveDefinitions.SpSuffix_Attribute_State_Timestamp, spValveServiceInstanceNr), typeof(DateTime), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.ValveDefinitions.SpSuffix_Attribute_LastErrorCode_Timestamp, spValveServiceInstanceNr), typeof(DateTime), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.ValveDefinitions.SpSuffix_Attribute_Duration_Timestamp, spValveServiceInstanceNr), typeof(DateTime), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommandDefinitions.SpSuffix_Command_StartOverrideDuration, spValveServiceInstanceNr), null, new Type[] { typeof(int) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(spHandlerStartOverrideDuration));
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommandDefinitions.SpSuffix_Command_StopUntilNextTask, spValveServiceInstanceNr), null, new Type[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(spHandlerStopUntilNextTask));
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommandDefinitions.SpSuffix_Command_Pause, spValveServiceInstanceNr), null, new Type[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(spHandlerPause));
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommandDefinitions.SpSuffix_Command_Unpause, spValveServiceInstanceNr), null, new Type[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(spHandlerUnpause));
                                if (spValveServiceInstanceNr != null)
                                {
                                    spValveServiceInstanceNr++;
                                }
                            }
                            break;
                        case Definitions.GardenaNew.Services.VALVE_SET:
                            // VALVE_SET has only state and last error, their timestamps, and one
                            // command input.
                            int? spValveSetServiceInstanceNr = GetServiceInstanceNumber(channel, service);
                            foreach (string serviceId in channel.Services[service])
                            {
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.ValveSetDefinitions.SpSuffix_Attribute_State, spValveSetServiceInstanceNr), typeof(string), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.ValveSetDefinitions.SpSuffix_Attribute_LastErrorCode, spValveSetServiceInstanceNr), typeof(string), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.ValveSetDefinitions.SpSuffix_Attribute_State_Timestamp, spValveSetServiceInstanceNr), typeof(DateTime), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.ValveSetDefinitions.SpSuffix_Attribute_LastErrorCode_Timestamp, spValveSetServiceInstanceNr), typeof(DateTime), null);
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel, service, Definitions.GardenaNew.CommandDefinitions.SpSuffix_Command_StopUntilNextTask, spValveSetServiceInstanceNr), null, new Type[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(spHandlerStopUntilNextTask));
                                if (spValveSetServiceInstanceNr != null)
                                {
                                    spValveSetServiceInstanceNr++;
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first instance number for a service kind: 0 when the channel reports a count
        /// of instances, otherwise null. Callers add one per service id, so a non-null start gives
        /// 0, 1, 2 and so on, while null means names without a number. The count itself is only
        /// checked for null.
        /// </summary>
        private int? GetServiceInstanceNumber(GardenaNewChannel ch, Services service)
        {
            int? nrOfInstances = ch.NumberOfServiceInstances(service);
            if (nrOfInstances != null)
            {
                return 0;
            }
            return null;
        }

        /// <summary>
        /// Only the runtime switch is refreshed here. Starting the wrapper happens in
        /// SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();

            _DriverOn = _Property_DriverOnOff;
        }
        /// <summary>
        /// CleanUp runs on a background task, and base.TurnOff is called without waiting for it.
        /// CleanUp can block while StopUpdateTimer waits for a running poll.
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
        /// Same background CleanUp as in TurnOff.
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
        /// Cleanup is started in the background before the base class disposes, without waiting for
        /// it to finish.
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
        /// Stops the timer, closes the wrapper, detaches its three event handlers and drops the
        /// reference, then logs the elapsed milliseconds. A second call finds GardenaNew null and
        /// only calls StopUpdateTimer, which does nothing without a timer. Exceptions are logged at
        /// Info level and swallowed.
        /// </summary>
        void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            int startTicks = Environment.TickCount;

            try
            {
                // The timer is stopped first, so no timer-driven poll starts against a wrapper
                // that is being closed.
                StopUpdateTimer();

                if (GardenaNew != null)
                {
                    GardenaNew.Close();

                    // Handlers are removed so a closed wrapper can no longer push messages into
                    // this component.
                    GardenaNew.OnDebug -= GardenaNew_OnDebug;
                    GardenaNew.OnWebSocketError -= GardenaNew_OnWebSocketError;
                    GardenaNew.OnWebSocketMessage -= GardenaNew_OnWebSocketMessage;
                    GardenaNew = null;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }
            // The difference of two Environment.TickCount readings gives the elapsed milliseconds.
            SimpleTrace.Info($"Component CleanUp done: {Name} -> {Environment.TickCount - startTicks}ms");
        }

        /// <summary>
        /// Gives a point a readable display name. The trailing suffix is replaced by text from
        /// PDRes under the key "GardenaNew." plus the suffix, and any service-kind name in it is
        /// then replaced by its localized text. The result is copied to the point if the point
        /// exists. A null or empty name, or a null info object, returns at once.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (String.IsNullOrEmpty(spName) || spinf == null) return;

            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);

            // The branches are checked in order, and only the first suffix that ends the name
            // applies. A suffix that is also the tail of a later one therefore takes precedence
            // over it.
            string replaceName = "";
            if (spName.EndsWith(Definitions.GardenaNew.CommonDefinitions.SpSuffix_Attribute_Name))
            {
                replaceName = PDRes.GetString("GardenaNew." + Definitions.GardenaNew.CommonDefinitions.SpSuffix_Attribute_Name);
                // Substring keeps everything before the suffix that EndsWith just matched, and the
                // localized text replaces it. LastIndexOf finds exactly that trailing copy, even
                // if the suffix also occurs earlier in the name.
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(Definitions.GardenaNew.CommonDefinitions.SpSuffix_Attribute_Name)) + replaceName;
            }
            else if (spName.EndsWith(Definitions.GardenaNew.CommonDefinitions.SpSuffix_Attribute_BatteryLevel))
            {
                replaceName = PDRes.GetString("GardenaNew." + Definitions.GardenaNew.CommonDefinitions.SpSuffix_Attribute_BatteryLevel);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(Definitions.GardenaNew.CommonDefinitions.SpSuffix_Attribute_BatteryLevel)) + replaceName;
            }
            else if (spName.EndsWith(Definitions.GardenaNew.CommonDefinitions.SpSuffix_Attribute_BatteryState))
            {
                replaceName = PDRes.GetString("GardenaNew." + Definitions.GardenaNew.CommonDefinitions.SpSuffix_Attribute_BatteryState);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(Definitions.GardenaNew.CommonDefinitions.SpSuffix_Attribute_BatteryState)) + replaceName;
            }
            else if (spName.EndsWith(Definitions.GardenaNew.CommonDefinitions.SpSuffix_Attribute_RfLinkLevel))
            {
                replaceName = PDRes.GetString("GardenaNew." + Definitions.GardenaNew.CommonDefinitions.SpSuffix_Attribute_RfLinkLevel);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(Definitions.GardenaNew.CommonDefinitions.SpSuffix_Attribute_RfLinkLevel)) + replaceName;
            }
            else if (spName.EndsWith(Definitions.GardenaNew.CommonDefinitions.SpSuffix_Attribute_RfLinkState))
            {
                replaceName = PDRes.GetString("GardenaNew." + Definitions.GardenaNew.CommonDefinitions.SpSuffix_Attribute_RfLinkState);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(Definitions.GardenaNew.CommonDefinitions.SpSuffix_Attribute_RfLinkState)) + replaceName;
            }
            else if (spName.EndsWith(Definitions.GardenaNew.CommonDefinitions.SpSuffix_Attribute_Serial))
            {
                replaceName = PDRes.GetString("GardenaNew." + Definitions.GardenaNew.CommonDefinitions.SpSuffix_Attribute_Serial);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(Definitions.GardenaNew.CommonDefinitions.SpSuffix_Attribute_Serial)) + replaceName;
            }
            else if (spName.EndsWith(Definitions.GardenaNew.CommonDefinitions.SpSuffix_Attribute_ModelType))
            {
                replaceName = PDRes.GetString("GardenaNew." + Definitions.GardenaNew.CommonDefinitions.SpSuffix_Attribute_ModelType);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(Definitions.GardenaNew.CommonDefinitions.SpSuffix_Attribute_ModelType)) + replaceName;
            }
            else if (spName.EndsWith(SensorDefinitions.SpSuffix_Attribute_LightIntensity))
            {
                replaceName = PDRes.GetString("GardenaNew." + SensorDefinitions.SpSuffix_Attribute_LightIntensity);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(SensorDefinitions.SpSuffix_Attribute_LightIntensity)) + replaceName;
            }
            else if (spName.EndsWith(SensorDefinitions.SpSuffix_Attribute_SoilHumidity))
            {
                replaceName = PDRes.GetString("GardenaNew." + SensorDefinitions.SpSuffix_Attribute_SoilHumidity);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(SensorDefinitions.SpSuffix_Attribute_SoilHumidity)) + replaceName;
            }
            else if (spName.EndsWith(SensorDefinitions.SpSuffix_Attribute_SoilTemperature))
            {
                replaceName = PDRes.GetString("GardenaNew." + SensorDefinitions.SpSuffix_Attribute_SoilTemperature);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(SensorDefinitions.SpSuffix_Attribute_SoilTemperature)) + replaceName;
            }
            else if (spName.EndsWith(SensorDefinitions.SpSuffix_Attribute_AmbientTemperature))
            {
                replaceName = PDRes.GetString("GardenaNew." + SensorDefinitions.SpSuffix_Attribute_AmbientTemperature);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(SensorDefinitions.SpSuffix_Attribute_AmbientTemperature)) + replaceName;
            }
            else if (spName.EndsWith(MowerDefinitions.SpSuffix_Attribute_Activity))
            {
                replaceName = PDRes.GetString("GardenaNew." + MowerDefinitions.SpSuffix_Attribute_Activity);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(MowerDefinitions.SpSuffix_Attribute_Activity)) + replaceName;
            }
            else if (spName.EndsWith(MowerDefinitions.SpSuffix_Attribute_State))
            {
                replaceName = PDRes.GetString("GardenaNew." + MowerDefinitions.SpSuffix_Attribute_State);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(MowerDefinitions.SpSuffix_Attribute_State)) + replaceName;
            }
            else if (spName.EndsWith(Definitions.GardenaNew.MowerDefinitions.SpSuffix_Attribute_OperatingHours))
            {
                replaceName = PDRes.GetString("GardenaNew." + Definitions.GardenaNew.MowerDefinitions.SpSuffix_Attribute_OperatingHours);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(MowerDefinitions.SpSuffix_Attribute_OperatingHours)) + replaceName;
            }
            else if (spName.EndsWith(Definitions.GardenaNew.PowerSocketDefinitions.SpSuffix_Attribute_Duration))
            {
                replaceName = PDRes.GetString("GardenaNew." + Definitions.GardenaNew.PowerSocketDefinitions.SpSuffix_Attribute_Duration);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(PowerSocketDefinitions.SpSuffix_Attribute_Duration)) + replaceName;
            }
            else if (spName.EndsWith(ValveDefinitions.SpSuffix_Attribute_LastErrorCode))
            {
                replaceName = PDRes.GetString("GardenaNew." + ValveDefinitions.SpSuffix_Attribute_LastErrorCode);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(ValveDefinitions.SpSuffix_Attribute_LastErrorCode)) + replaceName;
            }
            else if (spName.EndsWith(CommandDefinitions.SpSuffix_Command_ParkUntilFurtherNotice))
            {
                replaceName = PDRes.GetString("GardenaNew." + CommandDefinitions.SpSuffix_Command_ParkUntilFurtherNotice);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(CommandDefinitions.SpSuffix_Command_ParkUntilFurtherNotice)) + replaceName;
            }
            else if (spName.EndsWith(CommandDefinitions.SpSuffix_Command_ParkUntilNextTask))
            {
                replaceName = PDRes.GetString("GardenaNew." + CommandDefinitions.SpSuffix_Command_ParkUntilNextTask);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(CommandDefinitions.SpSuffix_Command_ParkUntilNextTask)) + replaceName;
            }
            else if (spName.EndsWith(CommandDefinitions.SpSuffix_Command_Pause))
            {
                replaceName = PDRes.GetString("GardenaNew." + CommandDefinitions.SpSuffix_Command_Pause);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(CommandDefinitions.SpSuffix_Command_Pause)) + replaceName;
            }
            else if (spName.EndsWith(CommandDefinitions.SpSuffix_Command_StartOverride))
            {
                replaceName = PDRes.GetString("GardenaNew." + CommandDefinitions.SpSuffix_Command_StartOverride);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(CommandDefinitions.SpSuffix_Command_StartOverride)) + replaceName;
            }
            else if (spName.EndsWith(CommandDefinitions.SpSuffix_Command_StartOverrideDuration))
            {
                replaceName = PDRes.GetString("GardenaNew." + CommandDefinitions.SpSuffix_Command_StartOverrideDuration);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(CommandDefinitions.SpSuffix_Command_StartOverrideDuration)) + replaceName;
            }
            else if (spName.EndsWith(CommandDefinitions.SpSuffix_Command_StopOverride))
            {
                replaceName = PDRes.GetString("GardenaNew." + CommandDefinitions.SpSuffix_Command_StopOverride);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(CommandDefinitions.SpSuffix_Command_StopOverride)) + replaceName;
            }
            else if (spName.EndsWith(CommandDefinitions.SpSuffix_Command_StopUntilNextTask))
            {
                replaceName = PDRes.GetString("GardenaNew." + CommandDefinitions.SpSuffix_Command_StopUntilNextTask);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(CommandDefinitions.SpSuffix_Command_StopUntilNextTask)) + replaceName;
            }
            else if (spName.EndsWith(CommandDefinitions.SpSuffix_Command_Unpause))
            {
                replaceName = PDRes.GetString("GardenaNew." + CommandDefinitions.SpSuffix_Command_Unpause);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(CommandDefinitions.SpSuffix_Command_Unpause)) + replaceName;
            }

            else if (spName.EndsWith(CommonDefinitions.SpSuffix_Attribute_Activity_Timestamp))
            {
                replaceName = PDRes.GetString("GardenaNew." + CommonDefinitions.SpSuffix_Attribute_Activity_Timestamp);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(CommonDefinitions.SpSuffix_Attribute_Activity_Timestamp)) + replaceName;
            }
            else if (spName.EndsWith(CommonDefinitions.SpSuffix_Attribute_AmbientTemperature_Timestamp))
            {
                replaceName = PDRes.GetString("GardenaNew." + CommonDefinitions.SpSuffix_Attribute_AmbientTemperature_Timestamp);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(CommonDefinitions.SpSuffix_Attribute_AmbientTemperature_Timestamp)) + replaceName;
            }
            else if (spName.EndsWith(CommonDefinitions.SpSuffix_Attribute_BatteryLevel_Timestamp))
            {
                replaceName = PDRes.GetString("GardenaNew." + CommonDefinitions.SpSuffix_Attribute_BatteryLevel_Timestamp);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(CommonDefinitions.SpSuffix_Attribute_BatteryLevel_Timestamp)) + replaceName;
            }
            else if (spName.EndsWith(CommonDefinitions.SpSuffix_Attribute_BatteryState_Timestamp))
            {
                replaceName = PDRes.GetString("GardenaNew." + CommonDefinitions.SpSuffix_Attribute_BatteryState_Timestamp);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(CommonDefinitions.SpSuffix_Attribute_BatteryState_Timestamp)) + replaceName;
            }
            else if (spName.EndsWith(CommonDefinitions.SpSuffix_Attribute_Duration_Timestamp))
            {
                replaceName = PDRes.GetString("GardenaNew." + CommonDefinitions.SpSuffix_Attribute_Duration_Timestamp);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(CommonDefinitions.SpSuffix_Attribute_Duration_Timestamp)) + replaceName;
            }
            else if (spName.EndsWith(CommonDefinitions.SpSuffix_Attribute_LastErrorCode_Timestamp))
            {
                replaceName = PDRes.GetString("GardenaNew." + CommonDefinitions.SpSuffix_Attribute_LastErrorCode_Timestamp);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(CommonDefinitions.SpSuffix_Attribute_LastErrorCode_Timestamp)) + replaceName;
            }
            else if (spName.EndsWith(CommonDefinitions.SpSuffix_Attribute_LightIntensity_Timestamp))
            {
                replaceName = PDRes.GetString("GardenaNew." + CommonDefinitions.SpSuffix_Attribute_LightIntensity_Timestamp);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(CommonDefinitions.SpSuffix_Attribute_LightIntensity_Timestamp)) + replaceName;
            }
            else if (spName.EndsWith(CommonDefinitions.SpSuffix_Attribute_RfLinkLevel_Timestamp))
            {
                replaceName = PDRes.GetString("GardenaNew." + CommonDefinitions.SpSuffix_Attribute_RfLinkLevel_Timestamp);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(CommonDefinitions.SpSuffix_Attribute_RfLinkLevel_Timestamp)) + replaceName;
            }
            else if (spName.EndsWith(CommonDefinitions.SpSuffix_Attribute_SoilHumidity_Timestamp))
            {
                replaceName = PDRes.GetString("GardenaNew." + CommonDefinitions.SpSuffix_Attribute_SoilHumidity_Timestamp);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(CommonDefinitions.SpSuffix_Attribute_SoilHumidity_Timestamp)) + replaceName;
            }
            else if (spName.EndsWith(CommonDefinitions.SpSuffix_Attribute_SoilTemperature_Timestamp))
            {
                replaceName = PDRes.GetString("GardenaNew." + CommonDefinitions.SpSuffix_Attribute_SoilTemperature_Timestamp);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(CommonDefinitions.SpSuffix_Attribute_SoilTemperature_Timestamp)) + replaceName;
            }
            else if (spName.EndsWith(CommonDefinitions.SpSuffix_Attribute_State_Timestamp))
            {
                replaceName = PDRes.GetString("GardenaNew." + CommonDefinitions.SpSuffix_Attribute_State_Timestamp);
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(CommonDefinitions.SpSuffix_Attribute_State_Timestamp)) + replaceName;
            }

            // Enum ToString gives the member name, such as POWER_SOCKET. That name is searched in
            // the point name and replaced in the display name.
            if (spName.Contains(Sydefen.Definitions.GardenaNew.Services.COMMON.ToString()))
            {
                spinf.DisplayName = spinf.DisplayName.Replace(Sydefen.Definitions.GardenaNew.Services.COMMON.ToString(), PDRes.GetString("GardenaNew.COMMON"));
            }
            if (spName.Contains(Sydefen.Definitions.GardenaNew.Services.DEVICE.ToString()))
            {
                spinf.DisplayName = spinf.DisplayName.Replace(Sydefen.Definitions.GardenaNew.Services.DEVICE.ToString(), PDRes.GetString("GardenaNew.DEVICE"));
            }
            if (spName.Contains(Sydefen.Definitions.GardenaNew.Services.MOWER.ToString()))
            {
                spinf.DisplayName = spinf.DisplayName.Replace(Sydefen.Definitions.GardenaNew.Services.MOWER.ToString(), PDRes.GetString("GardenaNew.MOWER"));
            }
            if (spName.Contains(Sydefen.Definitions.GardenaNew.Services.POWER_SOCKET.ToString()))
            {
                spinf.DisplayName = spinf.DisplayName.Replace(Sydefen.Definitions.GardenaNew.Services.POWER_SOCKET.ToString(), PDRes.GetString("GardenaNew.POWER_SOCKET"));
            }
            if (spName.Contains(Sydefen.Definitions.GardenaNew.Services.SENSOR.ToString()))
            {
                spinf.DisplayName = spinf.DisplayName.Replace(Sydefen.Definitions.GardenaNew.Services.SENSOR.ToString(), PDRes.GetString("GardenaNew.SENSOR"));
            }
            // VALVE_SET is replaced before VALVE. VALVE is contained in VALVE_SET, so the reverse
            // order would turn VALVE_SET into the VALVE text followed by "_SET".
            if (spName.Contains(Sydefen.Definitions.GardenaNew.Services.VALVE_SET.ToString()))
            {
                spinf.DisplayName = spinf.DisplayName.Replace(Sydefen.Definitions.GardenaNew.Services.VALVE_SET.ToString(), PDRes.GetString("GardenaNew.VALVE_SET"));
            }
            if (spName.Contains(Sydefen.Definitions.GardenaNew.Services.VALVE.ToString()))
            {
                spinf.DisplayName = spinf.DisplayName.Replace(Sydefen.Definitions.GardenaNew.Services.VALVE.ToString(), PDRes.GetString("GardenaNew.VALVE"));
            }

            // Copied back only when a non-empty display name came out, so otherwise the point
            // keeps its current name.
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Returns true, so this component's points are offered in the data-point list window.
        /// </summary>
        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        /// <summary>
        /// Building the connection view is delegated to GardenaNewConnectionComponentInfoCreator,
        /// which gets this component and the lazily built point list.
        /// </summary>
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo returnList = GardenaNewConnectionComponentInfoCreator.Create(this, lst);

            return returnList;
        }

        #endregion IComponent
        /// <summary>
        /// Sends a message to the Debug point and, if asked, to the error trace. Messages flagged
        /// verboseOnly are dropped unless Verbose is set. traceLog adds a SimpleTrace.Error entry
        /// with a fixed prefix. The null check covers calls made before InitStaticProperties has
        /// created the point.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog = false, bool verboseOnly = false)
        {
            if (!verboseOnly || Verbose)
            {
                string msg = message;
                if (_SPOutDebug != null)
                {
                    _SPOutDebug.SendValue(msg);
                }

                if (traceLog)
                {
                    SimpleTrace.Error("HomeConnect: " + message);
                }
            }
        }
        /// <summary>
        /// Builds and starts the wrapper for the configured channels. It collects the distinct
        /// location ids, attaches the event handlers, calls Init, empties each channel's
        /// LastValues, and loads the runtime poll settings from configuration; with cyclic polling
        /// on, it polls once and then starts the timer. A failed Init is reported but does not stop
        /// the rest. It returns false only if something throws.
        /// </summary>
        private bool InitGardenaNew()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int startTicks = Environment.TickCount;
            bool result = false;

            try
            {
                string response;
                string errorResponse;

                List<string> locations = new List<string>();
                // Example: channels at locations L1, L1 and L2 give [L1, L2], so each location is
                // passed to the wrapper once.
                foreach(GardenaNewChannel channel in _Property_Channels.Values)
                {
                    if (!locations.Contains(channel.LocationId))
                    {
                        locations.Add(channel.LocationId);
                    }
                }

                // A new wrapper replaces the field on every call, built from the current
                // connection settings and the renew flag.
                GardenaNew = new GardenaNewWrapper(_Property_ConnectionConfig, locations, _Property_RenewWebsocketsOnTokenRefresh);
                // Handlers are attached before Init, so any events raised while connecting are
                // handled.
                GardenaNew.OnDebug += GardenaNew_OnDebug;
                GardenaNew.OnWebSocketError += GardenaNew_OnWebSocketError;
                GardenaNew.OnWebSocketMessage += GardenaNew_OnWebSocketMessage;

                // Init's two true arguments are passed as they stand. On failure, both the error
                // text and the response are put on the Debug point.
                if (!GardenaNew.Init(true, true, out response, out errorResponse))
                {
                    PrintMessageToDebugSp("Error establishing the conection. error was -> " + errorResponse + "\r\n response was -> " + response);
                }
                else
                {
                    PrintMessageToDebugSp("Init done.");
                }

                foreach(GardenaNewChannel ch in _Property_Channels.Values)
                {
                    // Each channel's LastValues is emptied on every start.
                    ch.LastValues.Clear();

                }

                // The configured values become the runtime values here, replacing anything set
                // earlier through SPUpdateInterval or SPCyclicUpdate.
                _UpdateInterval = _Property_UpdateInterval;
                _CyclicUpdate = _Property_CyclicUpdate;
                if (_CyclicUpdate)
                {
                    // One poll runs right away, so the points get values without waiting a full
                    // interval, which is measured in hours.
                    Update();
                    StartUpdateTimer();
                }
                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);
            }

            SimpleTrace.Info($"Component Init done: {Name} -> {Environment.TickCount - startTicks}ms");


            return result;
        }

        /// <summary>
        /// Handles one pushed JSON message. It reads the service id, type and attributes, finds the
        /// device through _DeviceRelationships, and, for the first channel with the same location
        /// and device, updates the points of the matching service instance. LOCATION and DEVICE
        /// messages are dropped, unknown types are reported and traced, and any parse or lookup
        /// exception is reported with the raw message.
        /// </summary>
        private void GardenaNew_OnWebSocketMessage(WebSocketMessageEventArgs Args)
        {
            // Logged as verbose-only, so raw traffic appears only while DebugVerbose is on.
            PrintMessageToDebugSp($"WebSocket message received for location {Args.location}: {Args.message}", false, true);
            try
            {
                string location = Args.location;
                JObject jsonObject = JObject.Parse(Args.message);
                string serviceId = "";
                string deviceId = "";
                string type = "";

                Dictionary<string, object> attributes = new Dictionary<string, object>();
                Dictionary<string, object> timestampAttributes = new Dictionary<string, object>();

                // Only three top-level members matter: id, type and attributes. Other members are
                // ignored.
                foreach (JProperty l1 in jsonObject.Children())
                {
                    if (l1.Name.Equals("id"))
                    {
                        // The message id is a service id, matched against _DeviceRelationships
                        // below.
                        serviceId = (string)l1.Value;
                    }
                    else if (l1.Name.Equals("type"))
                    {
                        type = (string)l1.Value;
                        // The method returns as soon as the type member is read, whatever members
                        // follow it.
                        if (type == "LOCATION" || type == "DEVICE")
                        {
                            return;
                        }

                    }
                    else if (l1.Name.Equals("attributes"))
                    {
                        // Each attribute is an object whose value member goes into attributes and
                        // whose timestamp member goes into timestampAttributes, both keyed by the
                        // attribute name. Example: {"state":{"value":"OK","timestamp":...}} gives
                        // attributes["state"] = "OK" and a timestamp entry for "state".
                        JObject attrs = (JObject)l1.Value;

                        foreach (JProperty l3 in attrs.Children())
                        {
                            // An attribute name that has already been collected is skipped, so the
                            // first occurrence wins.
                            if (!attributes.ContainsKey(l3.Name))
                            {
                                JObject l3Content = (JObject)l3.Value;

                                foreach (JProperty l4 in l3Content.Children())
                                {
                                    if (l4.Name == "value")
                                    {
                                        JValue jValue = (JValue)l4.Value;
                                        // JValue.Value is the raw .NET value Json.NET produced,
                                        // such as a string, long or double, and it is sent to the
                                        // point as it is.
                                        attributes.Add(l3.Name, jValue.Value);
                                    }
                                    else if (l4.Name == "timestamp")
                                    {
                                        JValue jValue = (JValue)l4.Value;
                                        DateTime ts = DateTime.MinValue;
                                        // The timestamp's string form is parsed into a DateTime.
                                        // If that fails, the raw JSON value is stored instead and
                                        // passed on unchanged.
                                        if (DateTime.TryParse(jValue.Value.ToString(), out ts))
                                        {
                                            timestampAttributes.Add(l3.Name, ts);
                                        }
                                        else
                                        {
                                            timestampAttributes.Add(l3.Name, jValue.Value);
                                        }

                                    }
                                }
                            }
                        }
                    }
                }

                // A service id that is not in the map leaves deviceId empty, and the message is
                // then reported as unmatched below.
                if (_DeviceRelationships.ContainsKey(serviceId))
                {
                    deviceId = _DeviceRelationships[serviceId].DeviceId;
                }

                if (deviceId != "")
                {
                    foreach (GardenaNewChannel channel in _Property_Channels.Values)
                    {
                        // Location and device must both match. The breaks inside each type branch
                        // end this channel loop after the first such channel, so only one channel
                        // is updated.
                        if (channel.LocationId == location && channel.DeviceId == deviceId)
                        {
                            if (type == "VALVE_SET")
                            {
                                Services vlvsService = Services.VALVE_SET;

                                // Finds the instance the message is for: index walks in step with
                                // the service list until the entry at index equals the message's
                                // id. Example: VALVE_SET ids ["a","b"] and id "b": index 0 gives
                                // "a", index becomes 1 and "b" matches, so the points of instance
                                // 1 are updated. With null numbering, the first pass matches at
                                // once.
                                int? index = GetServiceInstanceNumber(channel, vlvsService);
                                foreach (string service in channel.Services[vlvsService])
                                {
                                    if (index == null || channel.Services[vlvsService][(int)index] == serviceId)
                                    {
                                        if (attributes.ContainsKey("state"))
                                        {
                                            UpdateSp(channel, vlvsService, attributes["state"], ValveSetDefinitions.SpSuffix_Attribute_State, index);
                                        }
                                        if (attributes.ContainsKey("lastErrorCode"))
                                        {
                                            UpdateSp(channel, vlvsService, attributes["lastErrorCode"], ValveSetDefinitions.SpSuffix_Attribute_LastErrorCode, index);
                                        }
                                        if (timestampAttributes.ContainsKey("state"))
                                        {
                                            UpdateSp(channel, vlvsService, timestampAttributes["state"], ValveSetDefinitions.SpSuffix_Attribute_State_Timestamp, index);
                                        }
                                        if (timestampAttributes.ContainsKey("lastErrorCode"))
                                        {
                                            UpdateSp(channel, vlvsService, timestampAttributes["lastErrorCode"], ValveSetDefinitions.SpSuffix_Attribute_LastErrorCode_Timestamp, index);
                                        }
                                        // Leaves the instance loop once the matching instance has
                                        // been updated.
                                        break;

                                    }
                                    if (index != null)
                                    {
                                        index++;
                                    }
                                }
                                // Leaves the channel loop.
                                break;
                            }
                            else if (type == "VALVE")
                            {
                                // VALVE uses the same instance search as VALVE_SET and also
                                // handles name, activity and duration.
                                Services vlvService = Services.VALVE;

                                int? index = GetServiceInstanceNumber(channel, vlvService);
                                foreach (string service in channel.Services[vlvService])
                                {
                                    if (index == null || channel.Services[vlvService][(int)index] == serviceId)
                                    {
                                        // Each attribute in the message goes to its value point,
                                        // and its timestamp, if present, to the matching timestamp
                                        // point. Attributes missing from the message leave their
                                        // points untouched.
                                        if (attributes.ContainsKey("name"))
                                        {
                                            UpdateSp(channel, vlvService, attributes["name"], ValveDefinitions.SpSuffix_Attribute_Name, index);
                                        }
                                        if (attributes.ContainsKey("activity"))
                                        {
                                            UpdateSp(channel, vlvService, attributes["activity"], ValveDefinitions.SpSuffix_Attribute_Activity, index);
                                        }
                                        if (attributes.ContainsKey("state"))
                                        {
                                            UpdateSp(channel, vlvService, attributes["state"], ValveDefinitions.SpSuffix_Attribute_State, index);
                                        }
                                        if (attributes.ContainsKey("lastErrorCode"))
                                        {
                                            UpdateSp(channel, vlvService, attributes["lastErrorCode"], ValveDefinitions.SpSuffix_Attribute_LastErrorCode, index);
                                        }
                                        if (attributes.ContainsKey("duration"))
                                        {
                                            UpdateSp(channel, vlvService, attributes["duration"], ValveDefinitions.SpSuffix_Attribute_Duration, index);
                                        }
                                        if (timestampAttributes.ContainsKey("activity"))
                                        {
                                            UpdateSp(channel, vlvService, timestampAttributes["activity"], ValveDefinitions.SpSuffix_Attribute_Activity_Timestamp, index);
                                        }
                                        if (timestampAttributes.ContainsKey("state"))
                                        {
                                            UpdateSp(channel, vlvService, timestampAttributes["state"], ValveDefinitions.SpSuffix_Attribute_State_Timestamp, index);
                                        }
                                        if (timestampAttributes.ContainsKey("lastErrorCode"))
                                        {
                                            UpdateSp(channel, vlvService, timestampAttributes["lastErrorCode"], ValveDefinitions.SpSuffix_Attribute_LastErrorCode_Timestamp, index);
                                        }
                                        if (timestampAttributes.ContainsKey("duration"))
                                        {
                                            UpdateSp(channel, vlvService, timestampAttributes["duration"], ValveDefinitions.SpSuffix_Attribute_Duration_Timestamp, index);
                                        }
                                        else
                                        {
                                            // When the message has no duration timestamp, the
                                            // Duration point itself is sent null.
                                            UpdateSp(channel, vlvService, null, ValveDefinitions.SpSuffix_Attribute_Duration, index); ;
                                        }
                                        break;

                                    }
                                    if (index != null)
                                    {
                                        index++;
                                    }
                                }
                                break;
                            }

                            else if (type == "MOWER")
                            {
                                // MOWER uses the same pattern without a name point.
                                Services mwrService = Services.MOWER;

                                int? index = GetServiceInstanceNumber(channel, mwrService);
                                foreach (string service in channel.Services[mwrService])
                                {
                                    if (index == null || channel.Services[mwrService][(int)index] == serviceId)
                                    {
                                        if (attributes.ContainsKey("activity"))
                                        {
                                            UpdateSp(channel, mwrService, attributes["activity"], MowerDefinitions.SpSuffix_Attribute_Activity, index);
                                        }
                                        if (attributes.ContainsKey("state"))
                                        {
                                            UpdateSp(channel, mwrService, attributes["state"], MowerDefinitions.SpSuffix_Attribute_State, index);
                                        }
                                        if (attributes.ContainsKey("lastErrorCode"))
                                        {
                                            UpdateSp(channel, mwrService, attributes["lastErrorCode"], MowerDefinitions.SpSuffix_Attribute_LastErrorCode, index);
                                        }
                                        if (attributes.ContainsKey("duration"))
                                        {
                                            UpdateSp(channel, mwrService, attributes["duration"], MowerDefinitions.SpSuffix_Attribute_Duration, index);
                                        }
                                        if (timestampAttributes.ContainsKey("activity"))
                                        {
                                            UpdateSp(channel, mwrService, timestampAttributes["activity"], MowerDefinitions.SpSuffix_Attribute_Activity_Timestamp, index);
                                        }
                                        if (timestampAttributes.ContainsKey("state"))
                                        {
                                            UpdateSp(channel, mwrService, timestampAttributes["state"], MowerDefinitions.SpSuffix_Attribute_State_Timestamp, index);
                                        }
                                        if (timestampAttributes.ContainsKey("lastErrorCode"))
                                        {
                                            UpdateSp(channel, mwrService, timestampAttributes["lastErrorCode"], MowerDefinitions.SpSuffix_Attribute_LastErrorCode_Timestamp, index);
                                        }
                                        if (timestampAttributes.ContainsKey("duration"))
                                        {
                                            UpdateSp(channel, mwrService, timestampAttributes["duration"], MowerDefinitions.SpSuffix_Attribute_Duration_Timestamp, index);
                                        }
                                        else
                                        {
                                            // As for valves, a missing duration timestamp sends
                                            // null to the Duration point.
                                            UpdateSp(channel, mwrService, null, MowerDefinitions.SpSuffix_Attribute_Duration, index); ;
                                        }
                                        break;
                                    }
                                    if (index != null)
                                    {
                                        index++;
                                    }
                                }
                                break;
                            }


                            else if (type == "COMMON")
                            {
                                // COMMON has no duration handling. Only the three timestamp points
                                // that InitDynamicProperties creates for this kind are sent.
                                Services cmnService = Services.COMMON;

                                int? index = GetServiceInstanceNumber(channel, cmnService);
                                foreach (string service in channel.Services[cmnService])
                                {
                                    if (index == null || channel.Services[cmnService][(int)index] == serviceId)
                                    {
                                        if (attributes.ContainsKey("name"))
                                        {
                                            UpdateSp(channel, cmnService, attributes["name"], CommonDefinitions.SpSuffix_Attribute_Name, index);
                                        }
                                        if (attributes.ContainsKey("batteryLevel"))
                                        {
                                            UpdateSp(channel, cmnService, attributes["batteryLevel"], CommonDefinitions.SpSuffix_Attribute_BatteryLevel, index);
                                        }
                                        if (attributes.ContainsKey("batteryState"))
                                        {
                                            UpdateSp(channel, cmnService, attributes["batteryState"], CommonDefinitions.SpSuffix_Attribute_BatteryState, index);
                                        }
                                        if (attributes.ContainsKey("rfLinkLevel"))
                                        {
                                            UpdateSp(channel, cmnService, attributes["rfLinkLevel"], CommonDefinitions.SpSuffix_Attribute_RfLinkLevel, index);
                                        }
                                        if (attributes.ContainsKey("rfLinkState"))
                                        {
                                            UpdateSp(channel, cmnService, attributes["rfLinkState"], CommonDefinitions.SpSuffix_Attribute_RfLinkState, index);
                                        }
                                        if (attributes.ContainsKey("serial"))
                                        {
                                            UpdateSp(channel, cmnService, attributes["serial"], CommonDefinitions.SpSuffix_Attribute_Serial, index);
                                        }
                                        if (attributes.ContainsKey("modelType"))
                                        {
                                            UpdateSp(channel, cmnService, attributes["modelType"], CommonDefinitions.SpSuffix_Attribute_ModelType, index);
                                        }
                                        if (timestampAttributes.ContainsKey("batteryLevel"))
                                        {
                                            UpdateSp(channel, cmnService, timestampAttributes["batteryLevel"], CommonDefinitions.SpSuffix_Attribute_BatteryLevel_Timestamp, index);
                                        }
                                        if (timestampAttributes.ContainsKey("batteryState"))
                                        {
                                            UpdateSp(channel, cmnService, timestampAttributes["batteryState"], CommonDefinitions.SpSuffix_Attribute_BatteryState_Timestamp, index);
                                        }
                                        if (timestampAttributes.ContainsKey("rfLinkLevel"))
                                        {
                                            UpdateSp(channel, cmnService, timestampAttributes["rfLinkLevel"], CommonDefinitions.SpSuffix_Attribute_RfLinkLevel_Timestamp, index);
                                        }
                                        break;
                                    }
                                    if (index != null)
                                    {
                                        index++;
                                    }
                                }
                                break;
                            }
                            else if (type == "SENSOR")
                            {
                                // SENSOR sends four readings and their timestamps, with no null
                                // fallback.
                                Services snsrService = Services.SENSOR;

                                int? index = GetServiceInstanceNumber(channel, snsrService);
                                foreach (string service in channel.Services[snsrService])
                                {
                                    if (index == null || channel.Services[snsrService][(int)index] == serviceId)
                                    {
                                        if (attributes.ContainsKey("lightIntensity"))
                                        {
                                            UpdateSp(channel, snsrService, attributes["lightIntensity"], SensorDefinitions.SpSuffix_Attribute_LightIntensity, index);
                                        }
                                        if (attributes.ContainsKey("soilHumidity"))
                                        {
                                            UpdateSp(channel, snsrService, attributes["soilHumidity"], SensorDefinitions.SpSuffix_Attribute_SoilHumidity, index);
                                        }
                                        if (attributes.ContainsKey("soilTemperature"))
                                        {
                                            UpdateSp(channel, snsrService, attributes["soilTemperature"], SensorDefinitions.SpSuffix_Attribute_SoilTemperature, index);
                                        }
                                        if (attributes.ContainsKey("ambientTemperature"))
                                        {
                                            UpdateSp(channel, snsrService, attributes["ambientTemperature"], SensorDefinitions.SpSuffix_Attribute_AmbientTemperature, index);
                                        }
                                        if (timestampAttributes.ContainsKey("lightIntensity"))
                                        {
                                            UpdateSp(channel, snsrService, timestampAttributes["lightIntensity"], SensorDefinitions.SpSuffix_Attribute_LightIntensity_Timestamp, index);
                                        }
                                        if (timestampAttributes.ContainsKey("soilHumidity"))
                                        {
                                            UpdateSp(channel, snsrService, timestampAttributes["soilHumidity"], SensorDefinitions.SpSuffix_Attribute_SoilHumidity_Timestamp, index);
                                        }
                                        if (timestampAttributes.ContainsKey("soilTemperature"))
                                        {
                                            UpdateSp(channel, snsrService, timestampAttributes["soilTemperature"], SensorDefinitions.SpSuffix_Attribute_SoilTemperature_Timestamp, index);
                                        }
                                        if (timestampAttributes.ContainsKey("ambientTemperature"))
                                        {
                                            UpdateSp(channel, snsrService, timestampAttributes["ambientTemperature"], SensorDefinitions.SpSuffix_Attribute_AmbientTemperature_Timestamp, index);
                                        }
                                        break;
                                    }
                                    if (index != null)
                                    {
                                        index++;
                                    }
                                }
                                break;
                            }
                            else if (type == "POWER_SOCKET")
                            {
                                // POWER_SOCKET mirrors MOWER, including the null Duration when no
                                // duration timestamp arrives.
                                Services pwsService = Services.POWER_SOCKET;
                                int? index = GetServiceInstanceNumber(channel, pwsService);
                                foreach (string service in channel.Services[pwsService])
                                {
                                    if (index == null || channel.Services[pwsService][(int)index] == serviceId)
                                    {
                                        if (attributes.ContainsKey("activity"))
                                        {
                                            UpdateSp(channel, pwsService, attributes["activity"], PowerSocketDefinitions.SpSuffix_Attribute_Activity, index);
                                        }
                                        if (attributes.ContainsKey("state"))
                                        {
                                            UpdateSp(channel, pwsService, attributes["state"], PowerSocketDefinitions.SpSuffix_Attribute_State, index);
                                        }
                                        if (attributes.ContainsKey("lastErrorCode"))
                                        {
                                            UpdateSp(channel, pwsService, attributes["lastErrorCode"], PowerSocketDefinitions.SpSuffix_Attribute_LastErrorCode, index);
                                        }
                                        if (attributes.ContainsKey("duration"))
                                        {
                                            UpdateSp(channel, pwsService, attributes["duration"], PowerSocketDefinitions.SpSuffix_Attribute_Duration, index);
                                        }
                                        if (timestampAttributes.ContainsKey("activity"))
                                        {
                                            UpdateSp(channel, pwsService, timestampAttributes["activity"], PowerSocketDefinitions.SpSuffix_Attribute_Activity_Timestamp, index);
                                        }
                                        if (timestampAttributes.ContainsKey("state"))
                                        {
                                            UpdateSp(channel, pwsService, timestampAttributes["state"], PowerSocketDefinitions.SpSuffix_Attribute_State_Timestamp, index);
                                        }
                                        if (timestampAttributes.ContainsKey("lastErrorCode"))
                                        {
                                            UpdateSp(channel, pwsService, timestampAttributes["lastErrorCode"], PowerSocketDefinitions.SpSuffix_Attribute_LastErrorCode_Timestamp, index);
                                        }
                                        if (timestampAttributes.ContainsKey("duration"))
                                        {
                                            UpdateSp(channel, pwsService, timestampAttributes["duration"], PowerSocketDefinitions.SpSuffix_Attribute_Duration_Timestamp, index);
                                        }
                                        else
                                        {
                                            UpdateSp(channel, pwsService, null, PowerSocketDefinitions.SpSuffix_Attribute_Duration, index); ;
                                        }
                                        break;

                                    }
                                    if (index != null)
                                    {
                                        index++;
                                    }
                                }
                                break;
                            }
                            else
                            {
                                // Unhandled types go to both the Debug point and the error trace,
                                // with the full message.
                                PrintMessageToDebugSp($"Event Type {type} not handled: {Args.message}", true);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Reported only on the Debug point, not traced.
                    PrintMessageToDebugSp($"Device for service id {serviceId} not found.");
                }
            }
            catch (Exception)
            {
                // The exception detail is dropped; only the raw message is shown.
                PrintMessageToDebugSp($"Error parsing event: {Args.message}");
            }
        }
        /// <summary>
        /// Websocket errors are reported with their location, on the Debug point only.
        /// </summary>
        private void GardenaNew_OnWebSocketError(WebsocketErrorEventArgs Args)
        {
            PrintMessageToDebugSp($"WebSocket Error for location {Args.location}: {Args.error}");
        }

        /// <summary>
        /// Forwards wrapper debug messages. Verbose ones appear only while Verbose is set and are
        /// not traced; all others always appear and are also written to the error trace. The
        /// location text is added only when the message came from a websocket.
        /// </summary>
        private void GardenaNew_OnDebug(DebugEventArgs Args)
        {
            string location = "";
            if (!String.IsNullOrEmpty(Args.location))
            {
                location = $" from WebSocket for location {Args.location}";
            }
            PrintMessageToDebugSp($"Debug Message{location}: {Args.message}", !Args.verbose, Args.verbose);
        }

        /// <summary>
        /// Stores what Clone returns for the connection settings on the channel list. It is called
        /// after registration, after loading and on every Connection change, so the list follows
        /// the configured settings.
        /// </summary>
        private void UpdateLoginData()
        {
            _Property_Channels.ConnectionConfig = (GardenaNewConnectionConfig)_Property_ConnectionConfig.Clone();
        }

        #region Update Timer

        /// <summary>
        /// Replaces any existing timer with a new one that fires every _UpdateInterval hours. An
        /// interval of zero or less leaves no timer at all. System.Timers.Timer repeats by default
        /// and raises Elapsed on a thread-pool thread.
        /// </summary>
        private void StartUpdateTimer()
        {
            if (_UpdateTimer != null)
            {
                StopUpdateTimer();
            }

            if (_UpdateInterval > 0)
            {
                _UpdateTimer = new System.Timers.Timer();

                // Hours to milliseconds: 5 gives 5 × 3,600,000 = 18,000,000 ms. Doubles avoid
                // integer overflow, but anything above 596 hours exceeds Int32.MaxValue
                // milliseconds; the Interval setter rejects that with an exception, which reaches
                // the caller's catch.
                _UpdateTimer.Interval = _UpdateInterval * 1000.0 * 60 * 60;

                _UpdateTimer.Elapsed += _UpdateTimer_Elapsed;

                _UpdateTimer.Start();
            }
        }

        /// <summary>
        /// Waits until any running poll has finished, checking every 10 ms, then detaches, stops
        /// and disposes the timer. Without a timer it does nothing.
        /// </summary>
        private void StopUpdateTimer()
        {
            if (_UpdateTimer != null)
            {

                // Waits for a poll already in progress, so that CleanUp does not close the wrapper
                // while that poll is using it.
                while (_UpdateTimerRunning)
                {
                    Thread.Sleep(10);
                }

                // The field is cleared after disposal, so the next StartUpdateTimer creates a
                // fresh timer.
                _UpdateTimer.Elapsed -= _UpdateTimer_Elapsed;
                _UpdateTimer.Stop();
                _UpdateTimer.Dispose();
                _UpdateTimer = null;
            }
        }

        /// <summary>
        /// Marks the poll as running for StopUpdateTimer. Update catches its own exceptions, so the
        /// flag is reset once it returns.
        /// </summary>
        private void _UpdateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _UpdateTimerRunning = true;

            Update();

            _UpdateTimerRunning = false;
        }

        /// <summary>
        /// Polls each distinct location through GetLocationDevices and writes every returned
        /// service's attributes to the points of the channel whose device it belongs to. A failed
        /// call is reported per location. Any exception ends the whole poll without a message,
        /// including the one raised when the wrapper is null after CleanUp.
        /// </summary>
        private void Update()
        {
            try
            {
                List<string> locations = new List<string>();
                foreach (GardenaNewChannel channel in _Property_Channels.Values)
                {
                    if (!locations.Contains(channel.LocationId))
                    {
                        locations.Add(channel.LocationId);
                    }
                }


                // Each location is queried once, however many channels share it.
                foreach (string locationId in locations)
                {
                    LocationResponse response = null;

                    string errorString = null;

                    HttpStatusCode statusCode = default(HttpStatusCode);

                    // statusCode is filled in, but only errorString is reported on failure.
                    if (GardenaNew.GetLocationDevices(locationId, out errorString, out response, out statusCode))
                    {
                        foreach (GardenaNewChannel channel in _Property_Channels.Values)
                        {
                            // Each included element whose device relationship points at this
                            // channel's device is treated as one service of that device.
                            foreach (Sydefen.ComponentUtils.GardenaNew.LocationResponse.Included included in response.Included)
                            {
                                if (included.Relationships.Device != null && included.Relationships.Device.Data.Id == channel.DeviceId)
                                {

                                    // DEVICE is the fallback for types not listed below. No block
                                    // handles it, so such elements are ignored.
                                    Services service = Services.DEVICE;
                                    if (included.Type == "COMMON")
                                    {
                                        service = Services.COMMON;
                                    }
                                    else if (included.Type == "MOWER")
                                    {
                                        service = Services.MOWER;
                                    }
                                    else if (included.Type == "POWER_SOCKET")
                                    {
                                        service = Services.POWER_SOCKET;
                                    }
                                    else if (included.Type == "SENSOR")
                                    {
                                        service = Services.SENSOR;
                                    }
                                    else if (included.Type == "VALVE")
                                    {
                                        service = Services.VALVE;
                                    }
                                    else if (included.Type == "VALVE_SET")
                                    {
                                        service = Services.VALVE_SET;
                                    }

                                    // Elements without attributes are skipped.
                                    if (included.Attributes != null)
                                    {
                                        if (service == Services.COMMON)
                                        {
                                            int? spCommonServiceInstanceNr = GetServiceInstanceNumber(channel, service);
                                            // One polled service is written only to the numbered
                                            // instance whose id matches it.
                                            foreach (string serviceId in channel.Services[service])
                                            {
                                                // With numbering, ids other than the element's only
                                                // advance the counter. Example: COMMON ids
                                                // ["c1","c2"] and element id c2: c1 moves the number
                                                // to 1, then c2 writes instance 1. Without numbering
                                                // the check is skipped, and every id of the kind
                                                // writes the same unnumbered points.
                                                if (spCommonServiceInstanceNr != null && serviceId != included.Id)
                                                {
                                                    spCommonServiceInstanceNr++;
                                                    continue;
                                                }
                                                // Each attribute present sends its Value here. The
                                                // timestamp points further down use the Timestamp of
                                                // the same attribute.
                                                if (included.Attributes.Name != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.Name.Value, CommonDefinitions.SpSuffix_Attribute_Name, spCommonServiceInstanceNr);
                                                }

                                                if (included.Attributes.BatteryLevel != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.BatteryLevel.Value, CommonDefinitions.SpSuffix_Attribute_BatteryLevel, spCommonServiceInstanceNr);
                                                }

                                                if (included.Attributes.BatteryState != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.BatteryState.Value, CommonDefinitions.SpSuffix_Attribute_BatteryState, spCommonServiceInstanceNr);
                                                }

                                                if (included.Attributes.RfLinkLevel != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.RfLinkLevel.Value, CommonDefinitions.SpSuffix_Attribute_RfLinkLevel, spCommonServiceInstanceNr);
                                                }

                                                if (included.Attributes.RfLinkState != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.RfLinkState.Value, CommonDefinitions.SpSuffix_Attribute_RfLinkState, spCommonServiceInstanceNr);
                                                }

                                                if (included.Attributes.Serial != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.Serial.Value, CommonDefinitions.SpSuffix_Attribute_Serial, spCommonServiceInstanceNr);
                                                }

                                                if (included.Attributes.ModelType != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.ModelType.Value, CommonDefinitions.SpSuffix_Attribute_ModelType, spCommonServiceInstanceNr);
                                                }

                                                if (included.Attributes.BatteryLevel != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.BatteryLevel.Timestamp, CommonDefinitions.SpSuffix_Attribute_BatteryLevel_Timestamp, spCommonServiceInstanceNr);
                                                }

                                                if (included.Attributes.BatteryState != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.BatteryState.Timestamp, CommonDefinitions.SpSuffix_Attribute_BatteryState_Timestamp, spCommonServiceInstanceNr);
                                                }

                                                if (included.Attributes.RfLinkLevel != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.RfLinkLevel.Timestamp, CommonDefinitions.SpSuffix_Attribute_RfLinkLevel_Timestamp, spCommonServiceInstanceNr);
                                                }

                                                if (spCommonServiceInstanceNr != null)
                                                {
                                                    spCommonServiceInstanceNr++;
                                                }
                                            }
                                        }
                                        // The kinds are tested one after another rather than with
                                        // else, but service holds a single value, so at most one
                                        // block runs.
                                        if (service == Services.SENSOR)
                                        {
                                            int? spSensorServiceInstanceNr = GetServiceInstanceNumber(channel, service);
                                            foreach (string serviceId in channel.Services[service])
                                            {
                                                if (spSensorServiceInstanceNr != null && serviceId != included.Id)
                                                {
                                                    spSensorServiceInstanceNr++;
                                                    continue;
                                                }
                                                if (included.Attributes.LightIntensity != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.LightIntensity.Value, SensorDefinitions.SpSuffix_Attribute_LightIntensity, spSensorServiceInstanceNr);
                                                }

                                                if (included.Attributes.SoilHumidity != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.SoilHumidity.Value, SensorDefinitions.SpSuffix_Attribute_SoilHumidity, spSensorServiceInstanceNr);
                                                }

                                                if (included.Attributes.SoilTemperature != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.SoilTemperature.Value, SensorDefinitions.SpSuffix_Attribute_SoilTemperature, spSensorServiceInstanceNr);
                                                }

                                                if (included.Attributes.AmbientTemperature != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.AmbientTemperature.Value, SensorDefinitions.SpSuffix_Attribute_AmbientTemperature, spSensorServiceInstanceNr);
                                                }

                                                if (included.Attributes.LightIntensity != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.LightIntensity.Timestamp, SensorDefinitions.SpSuffix_Attribute_LightIntensity_Timestamp, spSensorServiceInstanceNr);
                                                }

                                                if (included.Attributes.SoilHumidity != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.SoilHumidity.Timestamp, SensorDefinitions.SpSuffix_Attribute_SoilHumidity_Timestamp, spSensorServiceInstanceNr);
                                                }

                                                if (included.Attributes.SoilTemperature != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.SoilTemperature.Timestamp, SensorDefinitions.SpSuffix_Attribute_SoilTemperature_Timestamp, spSensorServiceInstanceNr);
                                                }

                                                if (included.Attributes.AmbientTemperature != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.AmbientTemperature.Timestamp, SensorDefinitions.SpSuffix_Attribute_AmbientTemperature_Timestamp, spSensorServiceInstanceNr);
                                                }

                                                if (spSensorServiceInstanceNr != null)
                                                {
                                                    spSensorServiceInstanceNr++;
                                                }
                                            }
                                        }
                                        if (service == Services.MOWER)
                                        {
                                            int? spMowerServiceInstanceNr = GetServiceInstanceNumber(channel, service);
                                            foreach (string serviceId in channel.Services[service])
                                            {
                                                if (spMowerServiceInstanceNr != null && serviceId != included.Id)
                                                {
                                                    spMowerServiceInstanceNr++;
                                                    continue;
                                                }
                                                if (included.Attributes.Activity != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.Activity.Value, MowerDefinitions.SpSuffix_Attribute_Activity, spMowerServiceInstanceNr);
                                                }

                                                if (included.Attributes.State != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.State.Value, MowerDefinitions.SpSuffix_Attribute_State, spMowerServiceInstanceNr);
                                                }

                                                if (included.Attributes.LastErrorCode != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.LastErrorCode.Value, MowerDefinitions.SpSuffix_Attribute_LastErrorCode, spMowerServiceInstanceNr);
                                                }

                                                // Unlike the websocket path, a missing duration
                                                // leaves the Duration point untouched here.
                                                if (included.Attributes.Duration != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.Duration.Value, MowerDefinitions.SpSuffix_Attribute_Duration, spMowerServiceInstanceNr);
                                                }

                                                if (included.Attributes.Activity != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.Activity.Timestamp, MowerDefinitions.SpSuffix_Attribute_Activity_Timestamp, spMowerServiceInstanceNr);
                                                }

                                                if (included.Attributes.State != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.State.Timestamp, MowerDefinitions.SpSuffix_Attribute_State_Timestamp, spMowerServiceInstanceNr);
                                                }

                                                if (included.Attributes.LastErrorCode != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.LastErrorCode.Timestamp, MowerDefinitions.SpSuffix_Attribute_LastErrorCode_Timestamp, spMowerServiceInstanceNr);
                                                }

                                                if (included.Attributes.Duration != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.Duration.Timestamp, MowerDefinitions.SpSuffix_Attribute_Duration_Timestamp, spMowerServiceInstanceNr);
                                                }

                                                if (spMowerServiceInstanceNr != null)
                                                {
                                                    spMowerServiceInstanceNr++;
                                                }
                                            }
                                        }
                                        if (service == Services.POWER_SOCKET)
                                        {
                                            int? spPowerSocketServiceInstanceNr = GetServiceInstanceNumber(channel, service);
                                            foreach (string serviceId in channel.Services[service])
                                            {
                                                if (spPowerSocketServiceInstanceNr != null && serviceId != included.Id)
                                                {
                                                    spPowerSocketServiceInstanceNr++;
                                                    continue;
                                                }
                                                if (included.Attributes.Activity != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.Activity.Value, PowerSocketDefinitions.SpSuffix_Attribute_Activity, spPowerSocketServiceInstanceNr);
                                                }

                                                if (included.Attributes.State != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.State.Value, PowerSocketDefinitions.SpSuffix_Attribute_State, spPowerSocketServiceInstanceNr);
                                                }

                                                if (included.Attributes.LastErrorCode != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.LastErrorCode.Value, PowerSocketDefinitions.SpSuffix_Attribute_LastErrorCode, spPowerSocketServiceInstanceNr);
                                                }

                                                if (included.Attributes.Duration != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.Duration.Value, PowerSocketDefinitions.SpSuffix_Attribute_Duration, spPowerSocketServiceInstanceNr);
                                                }

                                                if (included.Attributes.Activity != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.Activity.Timestamp, PowerSocketDefinitions.SpSuffix_Attribute_Activity_Timestamp, spPowerSocketServiceInstanceNr);
                                                }

                                                if (included.Attributes.State != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.State.Timestamp, PowerSocketDefinitions.SpSuffix_Attribute_State_Timestamp, spPowerSocketServiceInstanceNr);
                                                }

                                                if (included.Attributes.LastErrorCode != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.LastErrorCode.Timestamp, PowerSocketDefinitions.SpSuffix_Attribute_LastErrorCode_Timestamp, spPowerSocketServiceInstanceNr);
                                                }

                                                if (included.Attributes.Duration != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.Duration.Timestamp, PowerSocketDefinitions.SpSuffix_Attribute_Duration_Timestamp, spPowerSocketServiceInstanceNr);
                                                }

                                                if (spPowerSocketServiceInstanceNr != null)
                                                {
                                                    spPowerSocketServiceInstanceNr++;
                                                }
                                            }
                                        }

                                        // VALVE also writes the name point, as the websocket path
                                        // does.
                                        if (service == Services.VALVE)
                                        {
                                            int? spValveServiceInstanceNr = GetServiceInstanceNumber(channel, service);
                                            foreach (string serviceId in channel.Services[service])
                                            {
                                                if (spValveServiceInstanceNr != null && serviceId != included.Id)
                                                {
                                                    spValveServiceInstanceNr++;
                                                    continue;
                                                }
                                                if (included.Attributes.Name != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.Name.Value, ValveDefinitions.SpSuffix_Attribute_Name, spValveServiceInstanceNr);
                                                }

                                                if (included.Attributes.Activity != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.Activity.Value, ValveDefinitions.SpSuffix_Attribute_Activity, spValveServiceInstanceNr);
                                                }

                                                if (included.Attributes.State != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.State.Value, ValveDefinitions.SpSuffix_Attribute_State, spValveServiceInstanceNr);
                                                }

                                                if (included.Attributes.LastErrorCode != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.LastErrorCode.Value, ValveDefinitions.SpSuffix_Attribute_LastErrorCode, spValveServiceInstanceNr);
                                                }

                                                if (included.Attributes.Duration != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.Duration.Value, ValveDefinitions.SpSuffix_Attribute_Duration, spValveServiceInstanceNr);
                                                }

                                                if (included.Attributes.Activity != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.Activity.Timestamp, ValveDefinitions.SpSuffix_Attribute_Activity_Timestamp, spValveServiceInstanceNr);
                                                }

                                                if (included.Attributes.State != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.State.Timestamp, ValveDefinitions.SpSuffix_Attribute_State_Timestamp, spValveServiceInstanceNr);
                                                }

                                                if (included.Attributes.LastErrorCode != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.LastErrorCode.Timestamp, ValveDefinitions.SpSuffix_Attribute_LastErrorCode_Timestamp, spValveServiceInstanceNr);
                                                }

                                                if (included.Attributes.Duration != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.Duration.Timestamp, ValveDefinitions.SpSuffix_Attribute_Duration_Timestamp, spValveServiceInstanceNr);
                                                }

                                                if (spValveServiceInstanceNr != null)
                                                {
                                                    spValveServiceInstanceNr++;
                                                }
                                            }
                                        }

                                        // VALVE_SET writes only state and last error and their
                                        // timestamps.
                                        if (service == Services.VALVE_SET)
                                        {
                                            int? spValveSetServiceInstanceNr = GetServiceInstanceNumber(channel, service);
                                            foreach (string serviceId in channel.Services[service])
                                            {
                                                if (spValveSetServiceInstanceNr != null && serviceId != included.Id)
                                                {
                                                    spValveSetServiceInstanceNr++;
                                                    continue;
                                                }
                                                if (included.Attributes.State != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.State.Value, ValveSetDefinitions.SpSuffix_Attribute_State, spValveSetServiceInstanceNr);
                                                }

                                                if (included.Attributes.LastErrorCode != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.LastErrorCode.Value, ValveSetDefinitions.SpSuffix_Attribute_LastErrorCode, spValveSetServiceInstanceNr);
                                                }

                                                if (included.Attributes.State != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.State.Timestamp, ValveSetDefinitions.SpSuffix_Attribute_State_Timestamp, spValveSetServiceInstanceNr);
                                                }

                                                if (included.Attributes.LastErrorCode != null)
                                                {
                                                    UpdateSp(channel, service, included.Attributes.LastErrorCode.Timestamp, ValveSetDefinitions.SpSuffix_Attribute_LastErrorCode_Timestamp, spValveSetServiceInstanceNr);
                                                }

                                                if (spValveSetServiceInstanceNr != null)
                                                {
                                                    spValveSetServiceInstanceNr++;
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Reported per location; the remaining locations are still polled.
                        PrintMessageToDebugSp($"Error updating states: {errorString}");
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sends the value to the point named from the channel, kind, suffix and instance number. A
        /// name with no point is skipped without notice, so numbering that differs from
        /// InitDynamicProperties loses values silently.
        /// </summary>
        void UpdateSp(GardenaNewChannel channel, Services service, object value, string spSuffix, int? serviceNr)
        {
            SharedProperty sp;
            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, service, spSuffix, serviceNr));

            if (sp != null)
            {
                sp.SendValue(value);
            }
        }

        /// <summary>
        /// Returns true, marking this component as a connection; GetConnectionDatapoints supplies
        /// its view.
        /// </summary>
        public override bool IsConnection()
        {
            return true;
        }

        #endregion Update Timer
    }
}

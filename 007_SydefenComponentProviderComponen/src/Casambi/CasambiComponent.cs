/*
 * Connects the platform to Casambi lighting networks through a CasambiWrapper and exposes the
 * configured networks, groups, scenes, units and controls as shared properties.
 * InitStaticProperties and InitDynamicProperties register the properties, and FillChannelMap
 * builds the lookup maps that both directions use. An incoming command value is matched to its
 * channel by its generated name and becomes a wrapper Set call; colour components are stored on
 * the channel and sent as one JSON action. State comes back through timed or requested network
 * polls and through websocket unit events, and both end in UpdateUnitDatapoints. InitCasambi
 * connects and starts the timers in the background, and CleanUp detaches everything on shutdown or
 * when the driver is switched off.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Timers;
using Sydefen.ComponentModel;
using Sydefen.ComponentProvider.Components.Casambi;
using Sydefen.ComponentUtils.Casambi;
using Sydefen.Definitions;
using Sydefen.Definitions.Casambi;
using Sydefen.Definitions.ColorShow;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Exceptions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Resources.Resx;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using System.Globalization;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;

namespace Sydefen.ComponentProvider.Components.Casambi
{
    /// <summary>
    /// Each configuration property is stored under a string key through GetValue and SetValue. The
    /// same key has to appear in the AddProperty call in InitStaticProperties, in its wrapper
    /// property below and in the TriggerValue dispatch, or edits and reads will miss each other.
    /// </summary>
    public class CasambiComponent : SydefenComponent
    {
        public CasambiComponent() : base() { }

        #region Static Properties
        /// <summary>
        /// The configured channel list. FillChannelMap and InitDynamicProperties iterate its
        /// Values, and GetCasambiChannel scans it again on every incoming command.
        /// </summary>
        public CasambiChannelList _Property_Channels
        {
            get { return (CasambiChannelList)GetValue("Channels"); }
            set { SetValue("Channels", value); }
        }

        /// <summary>
        /// Passed to CasambiWrapper.Init as its inter-command delay, with a default of 200 set in
        /// InitStaticProperties. The getter is a plain (int) unboxing cast, so the stored value
        /// must be a boxed int.
        /// </summary>
        public int _Property_InterCommandDelay
        {
            get { return (int)GetValue("InterCommandDelay"); }
            set { SetValue("InterCommandDelay", value); }
        }

        public ConnectionConfig _Property_Connection
        {
            get { return (ConnectionConfig)GetValue("Connection"); }
            set { SetValue("Connection", value); }
        }

        /// <summary>
        /// The persisted driver switch. AfterLoad, TurnOn and TriggerDriverOnOff copy it into the
        /// runtime flag DriverActivated.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get { return (bool)GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }

        /// <summary>
        /// Number of seconds between full state polls. StartUpdateTimer multiplies it by 1000, so
        /// the default of 600 gives a 600000 ms timer, and 0 turns polling off.
        /// </summary>
        public int _Property_UpdateIntervall
        {
            get { return (int)GetValue("UpdateIntervall"); }
            set { SetValue("UpdateIntervall", value); }
        }

        /// <summary>
        /// Number of seconds between REST and websocket checks. The default of 60 becomes a 60000
        /// ms timer, and 0 turns the checks off.
        /// </summary>
        public int _Property_ConnectioncheckIntervall
        {
            get { return (int)GetValue("ConnectionCheckIntervall"); }
            set { SetValue("ConnectionCheckIntervall", value); }
        }

        #endregion
        #region Instance Field
        private bool? _lastResult = null;
        /// <summary>
        /// CleanUp sets this and InitCasambi clears it. The connection-check timer restarts itself
        /// only while it is false.
        /// </summary>
        private bool StopRequested = false;
        private Timer _UpdateTimer;
        private Timer _ConnectionCheckTimer;
        #endregion
        #region Runtime Properties
        private CasambiWrapper _casambi;
        private Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();
        /// <summary>
        /// Set from the DebugVerbose shared property. While it is false, PrintMessageToDebugSp
        /// drops every message flagged verboseOnly.
        /// </summary>
        private bool Verbose;
        private Dictionary<string, List<CasambiChannel>> _mapTopicTochannel = null;
        private Dictionary<SharedPropertyID, CasambiChannel> _mapSpIdToChannel = null;
        /// <summary>
        /// Maps a websocket wire number to a network CasambiId. Each websocket connection event
        /// replaces the whole map, and it is read whenever a unit-change event arrives.
        /// </summary>
        private Dictionary<int, string> _wireToNetworkMap = new Dictionary<int, string>();
        /// <summary>
        /// Network channels keyed by their CasambiId. InitCasambi hands its keys to the wrapper as
        /// the list of networks to open.
        /// </summary>
        private Dictionary<string, CasambiChannel> _NetworksByCasambiId = new Dictionary<string, CasambiChannel>();
        /// <summary>
        /// Maps network CasambiId to numeric unit CasambiId to unit channel. Only networks with at
        /// least one unit channel appear here, and UpdateAllUnitStates polls exactly these
        /// networks.
        /// </summary>
        private Dictionary<string, Dictionary<int, CasambiChannel>> _DeviceHierarchie = new Dictionary<string, Dictionary<int, CasambiChannel>>();
        /// <summary>
        /// Maps network CasambiId to the numeric CasambiId of the parent unit, then to the control
        /// CasambiType, then to the control channel. UpdateUnitDatapoints uses it to route incoming
        /// control values.
        /// </summary>
        private Dictionary<string, Dictionary<int, Dictionary<string, CasambiChannel>>> _FunctionHierarchie = new Dictionary<string, Dictionary<int, Dictionary<string, CasambiChannel>>>();
        /// <summary>
        /// Every channel keyed by its configuration ID, where the first channel with an ID wins.
        /// The control pass of FillChannelMap uses it to find each control's parent unit.
        /// </summary>
        private Dictionary<int, CasambiChannel> _ChannelsById = new Dictionary<int, CasambiChannel>();
        /// <summary>
        /// Maps a unit address to that unit's CasambiId. A command for a control is sent to the
        /// owning unit, found by looking up the control's CasambiUnitAddress here.
        /// </summary>
        private Dictionary<string, string> _UnitIdsByAddress = new Dictionary<string, string>();
        /// <summary>
        /// Maps a group CasambiId to the CasambiIds of the units whose ParentId is that group's ID.
        /// Group vertical, colour-temperature and colour commands are sent to this unit list
        /// instead of to the group id.
        /// </summary>
        private Dictionary<string, List<string>> _UnitIdsByGroupId = new Dictionary<string, List<string>>();
        private SharedProperty _spOutDebug;
        private SharedProperty _spInVerbose;
        private SharedProperty _spInOutDriverOnOff;
        private SharedProperty _spInUpdate;
        private SharedProperty _spOutConnectionState;
        private SharedProperty _spOutWebsocketState;
        /// <summary>
        /// Runtime on/off switch that every command handler checks first. Its initial true is
        /// overwritten from _Property_DriverOnOff in AfterLoad and in TurnOn.
        /// </summary>
        private bool DriverActivated = true;
        #endregion

        #region Property Handling
        /// <summary>
        /// Registers the six configuration properties with their defaults, then the fixed shared
        /// properties. Sp_DriverOnOff is both sent and received, DebugVerbose and Update are inputs
        /// with handlers, and Debug, ConnectionState and WebsocketState are outputs only.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            AddProperty("Channels", typeof(CasambiChannelList), 0, new CasambiChannelList());
            AddProperty("Connection", typeof(ConnectionConfig), 0, new ConnectionConfig());
            AddProperty("InterCommandDelay", typeof(int), 0, 200);
            AddProperty("DriverOnOff", typeof(bool), 0, false);
            AddProperty("UpdateIntervall", typeof(int), 0, 600);
            AddProperty("ConnectionCheckIntervall", typeof(int), 0, 60);

            // Sp_DriverOnOff receives switch commands as bool or DataPointBooleanValue through
            // SPHandler_DriverOnOff, and it reports the current switch as a DataPointBooleanValue.
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(this.GetID, @"Sp_DriverOnOff", typeof(DataPointBooleanValue), new[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true, false);

            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);

            _spInVerbose = SharedProperties.AddSharedProperty(GetID, "DebugVerbose", new[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DebugVerbose, null, true, false);

            // Update accepts any value type, because receiving anything at all starts a full state
            // poll.
            _spInUpdate = SharedProperties.AddSharedProperty(GetID, "Update", new[] { typeof(object) }, SPHandler_Update, null, true, false);

            // ConnectionState and WebsocketState carry true or false from the wrapper's connection
            // events, and CleanUp sets them to null.
            _spOutConnectionState = SharedProperties.AddSharedProperty(GetID, "ConnectionState", typeof(bool), null, true);

            _spOutWebsocketState = SharedProperties.AddSharedProperty(GetID, "WebsocketState", typeof(bool), null, true);

            // Points the channel list at the connection settings. The same assignment is repeated
            // in AfterLoad, TriggerConnection and TriggerChannelsChanged, wherever either property
            // may have been replaced.
            _Property_Channels._connection = _Property_Connection;
        }

        /// <summary>
        /// Starts the connection only after every component is turned on. It runs on a background
        /// task, so the network setup in InitCasambi does not hold up this call.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            if (DriverActivated)
            {
                Task.Factory.StartNew(() =>
                {
                    InitCasambi();
                });
            }
            // Publishes the switch state at once, before InitCasambi has finished and possibly
            // before it has started.
            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated));
        }

        /// <summary>
        /// Localizes the display names of per-channel shared properties. Each dynamic name carries
        /// a suffix token. When the internal name ends with a token, that token inside DisplayName
        /// is replaced by the PDRes text stored under "Casambi." followed by the token. The result
        /// is then copied onto the registered shared property.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // Null or empty input is ignored and nothing is changed.
            if (string.IsNullOrEmpty(spName) || null == spinf)
            {
                return;
            }
            var shp = SharedProperties.GetSharedPropertyByInternalName(spName);

            try
            {
                // These are independent ifs, not else-ifs, so every suffix test runs. If a
                // resource lookup throws, the empty catch below skips the remaining tests but
                // keeps the replacements already made.
                if (spName.EndsWith("SpNameSuffixCommandDimValue"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixCommandDimValue", PDRes.GetString("Casambi.SpNameSuffixCommandDimValue"));
                }
                if (spName.EndsWith("SpNameSuffixCommandCTValue"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixCommandCTValue", PDRes.GetString("Casambi.SpNameSuffixCommandCTValue"));
                }
                if (spName.EndsWith("SpNameSuffixCommandVerticalValue"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixCommandVerticalValue", PDRes.GetString("Casambi.SpNameSuffixCommandVerticalValue"));
                }
                if (spName.EndsWith("SpNameSuffixDimLevel"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixDimLevel", PDRes.GetString("Casambi.SpNameSuffixDimLevel"));
                }
                if (spName.EndsWith("SpNameSuffixOnline"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixOnline", PDRes.GetString("Casambi.SpNameSuffixOnline"));
                }
                if (spName.EndsWith("SpNameSuffixIsOn"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixIsOn", PDRes.GetString("Casambi.SpNameSuffixIsOn"));
                }
                if (spName.EndsWith("SpNameSuffixStatus"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixStatus", PDRes.GetString("Casambi.SpNameSuffixStatus"));
                }
                if (spName.EndsWith("SpNameSuffixActiveScene"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixActiveScene", PDRes.GetString("Casambi.SpNameSuffixActiveScene"));
                }
                if (spName.EndsWith("SpNameSuffixTw"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixTw", PDRes.GetString("Casambi.SpNameSuffixTw"));
                }
                if (spName.EndsWith("SpNameSuffixMin"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixMin", PDRes.GetString("Casambi.SpNameSuffixMin"));
                }
                if (spName.EndsWith("SpNameSuffixMax"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixMax", PDRes.GetString("Casambi.SpNameSuffixMax"));
                }
                if (spName.EndsWith("SpNameSuffixLevel"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixLevel", PDRes.GetString("Casambi.SpNameSuffixLevel"));
                }
                if (spName.EndsWith("SpNameSuffixValue"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixValue", PDRes.GetString("Casambi.SpNameSuffixValue"));
                }
                if (spName.EndsWith("SpNameSuffixColorSource"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixColorSource", PDRes.GetString("Casambi.SpNameSuffixColorSource"));
                }
                if (spName.EndsWith("SpNameSuffixColorX"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixColorX", PDRes.GetString("Casambi.SpNameSuffixColorX"));
                }
                if (spName.EndsWith("SpNameSuffixColorY"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixColorY", PDRes.GetString("Casambi.SpNameSuffixColorY"));
                }
                if (spName.EndsWith("SpNameSuffixColorHue"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixColorHue", PDRes.GetString("Casambi.SpNameSuffixColorHue"));
                }
                if (spName.EndsWith("SpNameSuffixColorSaturation"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixColorSaturation", PDRes.GetString("Casambi.SpNameSuffixColorSaturation"));
                }
                if (spName.EndsWith("SpNameSuffixColorRGB_String"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixColorRGB_String", PDRes.GetString("Casambi.SpNameSuffixColorRGB_String"));
                }
                if (spName.EndsWith("SpNameSuffixColorRGB_R"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixColorRGB_R", PDRes.GetString("Casambi.SpNameSuffixColorRGB_R"));
                }
                if (spName.EndsWith("SpNameSuffixColorRGB_G"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixColorRGB_G", PDRes.GetString("Casambi.SpNameSuffixColorRGB_G"));
                }
                if (spName.EndsWith("SpNameSuffixColorRGB_B"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixColorRGB_B", PDRes.GetString("Casambi.SpNameSuffixColorRGB_B"));
                }
                if (spName.EndsWith("SpNameSuffixCommandOnOff"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixCommandOnOff", PDRes.GetString("Casambi.SpNameSuffixCommandOnOff"));
                }
                if (spName.EndsWith("SpNameSuffixCommandValue"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixCommandValue", PDRes.GetString("Casambi.SpNameSuffixCommandValue"));
                }
                if (spName.EndsWith("SpNameSuffixColorCommandX"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixColorCommandX", PDRes.GetString("Casambi.SpNameSuffixColorCommandX"));
                }
                if (spName.EndsWith("SpNameSuffixColorCommandY"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixColorCommandY", PDRes.GetString("Casambi.SpNameSuffixColorCommandY"));
                }
                if (spName.EndsWith("SpNameSuffixColorCommandHue"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixColorCommandHue", PDRes.GetString("Casambi.SpNameSuffixColorCommandHue"));
                }
                if (spName.EndsWith("SpNameSuffixColorCommandSaturation"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixColorCommandSaturation", PDRes.GetString("Casambi.SpNameSuffixColorCommandSaturation"));
                }
                if (spName.EndsWith("SpNameSuffixColorCommandRGB_Hex"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixColorCommandRGB_Hex", PDRes.GetString("Casambi.SpNameSuffixColorCommandRGB_Hex"));
                }
                if (spName.EndsWith("SpNameSuffixColorCommandRGB_R"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixColorCommandRGB_R", PDRes.GetString("Casambi.SpNameSuffixColorCommandRGB_R"));
                }
                if (spName.EndsWith("SpNameSuffixColorCommandRGB_G"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixColorCommandRGB_G", PDRes.GetString("Casambi.SpNameSuffixColorCommandRGB_G"));
                }
                if (spName.EndsWith("SpNameSuffixColorCommandRGB_B"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixColorCommandRGB_B", PDRes.GetString("Casambi.SpNameSuffixColorCommandRGB_B"));
                }
            }
            catch (Exception)
            {
            }

            // Only a non-empty name is written back, so an empty DisplayName never overwrites the
            // shared property's name.
            if (shp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                shp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Keeps everything before the last underscore, then appends "#" and the localized text for
        /// resKeySuffix. For example, "Lamp_Level" gives "Lamp#" followed by the resource text.
        /// With no underscore, LastIndexOf returns -1 and Substring throws, so the error is traced
        /// and the name is returned unchanged.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string name;
            try
            {
                var LastPoint = spName.LastIndexOf("_", StringComparison.Ordinal);
                name = spName.Substring(0, LastPoint) + "#";
                name += PDRes.GetString(resKeySuffix);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                name = spName;
            }
            return name;
        }

        #endregion

        #region PC Handling
        /// <summary>
        /// Cleanup runs on a background task, and base.SimulationOff is called without waiting for
        /// it, so the two may overlap. Dispose and TurnOff follow the same pattern.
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
        /// Tears down in an order that stops new work first. It removes the static delayed-command
        /// subscription, sets StopRequested so a running connection check will not restart its
        /// timer, stops both timers, then detaches the wrapper events before Close so no callback
        /// reaches this component during shutdown. An exception is traced and skips the remaining
        /// steps in the try, but the state outputs are still cleared afterwards.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            var duration = Environment.TickCount;
            try
            {
                // OnDelayedCommand is a static event on CasambiChannel, so the subscription is
                // held on the type rather than on any channel and has to be removed explicitly.
                CasambiChannel.OnDelayedCommand -= CasambiChannel_OnDelayedCommand;
                StopRequested = true;
                StopUpdateTimer();
                StopConnectionCheckTimer();
                if (null != _casambi)
                {
                    _casambi.OnConnection -= _casambi_OnConnection;
                    _casambi.OnDebug -= _casambi_OnDebug;
                    _casambi.OnWebsocketConnection -= _casambi_OnWebsocketConnection;
                    _casambi.OnWebSocketError -= _casambi_OnWebSocketError;
                    _casambi.OnWebSocketMessage -= _casambi_OnWebSocketMessage;
                    _casambi.Close();
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + exc.Message);
            }
            SimpleTrace.Info($"Component CleanUp done: {Name} -> {Environment.TickCount - duration}ms");
            // Null marks both states as unknown instead of reporting a disconnect.
            _spOutConnectionState?.SendValue(null);
            _spOutWebsocketState?.SendValue(null);
            PrintMessageToDebugSp("Clean up done.", false, false);
        }

        /// <summary>
        /// Rebuilds the lookup maps, then creates the shared properties each channel needs, chosen
        /// by ChannelType and, for units and controls, also by CasambiType. A call with a result
        /// type and no handler creates a status output; a call with an input-type array and a
        /// handler creates a command input. Every name is built by GetSpNameFromChannelName with a
        /// suffix token, and this is how the handlers and GetAdditionalInfo recognise the
        /// properties later.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
            FillChannelMap();

            foreach (var ch in _Property_Channels.Values)
            {
                try
                {
                    // Scenes get command inputs only, with no status outputs.
                    if (ch.ChannelType == ChannelType.Scene)
                    {
                        SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixCommandOnOff"), null, new[] { typeof(bool) }, SPHandler_OnOff, null, false, false);
                        SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixCommandValue"), new[] { typeof(byte) }, SPHandler_DimValue, null, false, false);

                    }
                    else if (ch.ChannelType == ChannelType.Network)
                    {
                        // The dim level is a network's only output, and UpdateAllUnitStates fills
                        // it.
                        SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixDimLevel"), typeof(byte), null, null, null, false, false);
                        SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixCommandOnOff"), null, new[] { typeof(bool) }, SPHandler_OnOff, null, false, false);
                        SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixCommandValue"), new[] { typeof(byte) }, SPHandler_DimValue, null, false, false);
                    }
                    else if (ch.ChannelType == ChannelType.Group)
                    {
                        // Groups accept on/off, dim, vertical, colour temperature and every colour
                        // form, but none of their state is reported back.
                        SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixCommandOnOff"), null, new[] { typeof(bool) }, SPHandler_OnOff, null, false, false);
                        SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixCommandValue"), new[] { typeof(byte) }, SPHandler_DimValue, null, false, false);
                        SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixCommandVerticalValue"), new[] { typeof(byte) }, SPHandler_VerticalValue, null, false, false);
                        SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixCommandCTValue"), new[] { typeof(ushort) }, SPHandler_CtValue, null, false, false);
                        SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixColorCommandHue"), new[] { typeof(ushort) }, SPHandler_ColorValue, null, false, false);
                        SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixColorCommandSaturation"), new[] { typeof(ushort) }, SPHandler_ColorValue, null, false, false);
                        SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixColorCommandX"), new[] { typeof(float) }, SPHandler_ColorValue, null, false, false);
                        SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixColorCommandY"), new[] { typeof(float) }, SPHandler_ColorValue, null, false, false);
                        SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixColorCommandRGB_R"), new[] { typeof(byte) }, SPHandler_ColorValue, null, false, false);
                        SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixColorCommandRGB_G"), new[] { typeof(byte) }, SPHandler_ColorValue, null, false, false);
                        SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixColorCommandRGB_B"), new[] { typeof(byte) }, SPHandler_ColorValue, null, false, false);
                        SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixColorCommandRGB_Hex"), new[] { typeof(string) }, SPHandler_ColorValue, null, false, false);
                    }
                    else if (ch.ChannelType == ChannelType.Unit)
                    {
                        // Units of any other CasambiType get no shared properties.
                        // UpdateUnitDatapoints also publishes unit-level values only for these two
                        // types.
                        if (ch.CasambiType.Equals("Luminaire") || ch.CasambiType.Equals("Driver"))
                        {
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixDimLevel"), typeof(byte), null, null, null, false, false);
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixOnline"), typeof(bool), null, null, null, false, false);
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixIsOn"), typeof(bool), null, null, null, false, false);
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixStatus"), typeof(string), null, null, null, false, false);
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixActiveScene"), typeof(int), null, null, null, false, false);
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixCommandOnOff"), null, new[] { typeof(bool) }, SPHandler_OnOff, null, false, false);
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixCommandValue"), new[] { typeof(byte) }, SPHandler_DimValue, null, false, false);
                        }
                    }
                    else if (ch.ChannelType == ChannelType.Control)
                    {
                        // Each control gets outputs matching what UpdateUnitDatapoints publishes
                        // for the same control type, plus a command input where one exists.
                        // Colorsource controls are output only.
                        if (ch.CasambiType.Equals("Dimmer"))
                        {
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixValue"), typeof(byte), null, null, null, false, false);
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixCommandValue"), new[] { typeof(byte) }, SPHandler_DimValue, null, false, false);
                        }
                        else if (ch.CasambiType.Equals("Vertical"))
                        {
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixValue"), typeof(byte), null, null, null, false, false);
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixCommandValue"), new[] { typeof(byte) }, SPHandler_VerticalValue, null, false, false);
                        }
                        else if (ch.CasambiType.Equals("CCT"))
                        {
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixTw"), typeof(float), null, null, null, false, false);
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixMin"), typeof(int), null, null, null, false, false);
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixMax"), typeof(int), null, null, null, false, false);
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixValue"), typeof(int), null, null, null, false, false);
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixLevel"), typeof(byte), null, null, null, false, false);
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixCommandValue"), new[] { typeof(ushort) }, SPHandler_CtValue, null, false, false);
                        }
                        else if (ch.CasambiType.Equals("Colorsource"))
                        {
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixColorSource"), typeof(string), null, null, null, false, false);
                        }
                        else if (ch.CasambiType.Equals("Color"))
                        {
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixColorX"), typeof(float), null, null, null, false, false);
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixColorY"), typeof(float), null, null, null, false, false);
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixColorRGB_String"), typeof(string), null, null, null, false, false);
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixColorRGB_R"), typeof(byte), null, null, null, false, false);
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixColorRGB_G"), typeof(byte), null, null, null, false, false);
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixColorRGB_B"), typeof(byte), null, null, null, false, false);
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixColorHue"), typeof(ushort), null, null, null, false, false);
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixColorSaturation"), typeof(byte), null, null, null, false, false);
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixColorCommandHue"), new[] { typeof(ushort) }, SPHandler_ColorValue, null, false, false);
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixColorCommandSaturation"), new[] { typeof(ushort) }, SPHandler_ColorValue, null, false, false);
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixColorCommandX"), new[] { typeof(float) }, SPHandler_ColorValue, null, false, false);
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixColorCommandY"), new[] { typeof(float) }, SPHandler_ColorValue, null, false, false);
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixColorCommandRGB_R"), new[] { typeof(byte) }, SPHandler_ColorValue, null, false, false);
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixColorCommandRGB_G"), new[] { typeof(byte) }, SPHandler_ColorValue, null, false, false);
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixColorCommandRGB_B"), new[] { typeof(byte) }, SPHandler_ColorValue, null, false, false);
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixColorCommandRGB_Hex"), new[] { typeof(string) }, SPHandler_ColorValue, null, false, false);
                        }
                        else if (ch.CasambiType.Equals("White"))
                        {
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixValue"), typeof(byte), null, null, null, false, false);
                            // White is the one control type wired to SPHandler_Value rather than
                            // to a more specific handler.
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, "SpNameSuffixCommandValue"), new[] { typeof(byte) }, SPHandler_Value, null, false, false);
                        }
                    }
                }
                catch (Exception exc)
                {
                    // A failure on one channel is traced and the loop moves on, so the other
                    // channels still get their properties.
                    SimpleTrace.Error("Casambi InitDynamicProperties() Exception:" + exc.Message);
                }
            }
        }

        /// <summary>
        /// Runs after the persisted state is restored. It links each channel to the shared property
        /// whose internal name equals the channel Name by storing that property's SPID, restores
        /// the driver switch and re-points the channel list at the connection settings.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            foreach (var ch in _Property_Channels.Values)
            {
                // A channel with no shared property named exactly like it keeps the SPID it
                // already had.
                var shp = SharedProperties.GetSharedPropertyByInternalName(ch.Name);
                if (null != shp)
                {
                    ch.SPID = shp.SPID;
                }
            }

            DriverActivated = _Property_DriverOnOff;
            _Property_Channels._connection = _Property_Connection;
            RuntimeValuesLoad();
        }
        #endregion

        #region Interface Specific Parts
        /// <summary>
        /// Cleanup is started in the background and base.Dispose runs without waiting for it.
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
        /// Only restores the runtime switch here; connecting waits for
        /// SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            DriverActivated = _Property_DriverOnOff;
        }

        public override void TurnOff()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.TurnOff();
        }

        /// <summary>
        /// Handles configuration edits. The base class gets the first try, and only when it reports
        /// false is the name matched against this component's properties. An unknown name keeps the
        /// false result.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            var bRetval = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!bRetval)
            {
                // Each branch writes the new value through its property wrapper and returns true
                // on success, or false with an error message.
                if (sInternalPropertyName == "Channels")
                {
                    bRetval = TriggerChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Connection")
                {
                    bRetval = TriggerConnection(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "InterCommandDelay")
                {
                    bRetval = TriggerInterCommandDelay(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DriverOnOff")
                {
                    bRetval = TriggerDriverOnOff(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "UpdateIntervall")
                {
                    bRetval = TriggerUpdateIntervall(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ConnectionCheckIntervall")
                {
                    bRetval = TriggerConnectionCheckIntervall(value, ref errorMessage);
                }
            }
            return bRetval;
        }

        /// <summary>
        /// Convert.ToUInt16 limits the interval to 0 through 65535 seconds. A negative or larger
        /// value throws OverflowException, which is traced and returned as the error message with
        /// false. A running timer keeps its old interval until InitCasambi calls
        /// StartConnectionCheckTimer again.
        /// </summary>
        private bool TriggerConnectionCheckIntervall(object Value, ref string ErrorMessage)
        {
            var bRetval = false;

            try
            {
                _Property_ConnectioncheckIntervall = Convert.ToUInt16(Value);
                bRetval = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return bRetval;
        }

        /// <summary>
        /// Follows the same range rule as the connection-check interval. The new value takes effect
        /// at the next StartUpdateTimer call in InitCasambi.
        /// </summary>
        private bool TriggerUpdateIntervall(object Value, ref string ErrorMessage)
        {
            var bRetval = false;

            try
            {
                _Property_UpdateIntervall = Convert.ToUInt16(Value);
                bRetval = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return bRetval;
        }

        /// <summary>
        /// A value of another type fails the cast and returns false with the message. InitCasambi
        /// passes the current settings to each new CasambiWrapper it builds.
        /// </summary>
        private bool TriggerConnection(object Value, ref string ErrorMessage)
        {
            var bRetval = false;
            try
            {
                _Property_Connection = (ConnectionConfig)Value;
                _Property_Channels._connection = _Property_Connection;
                bRetval = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return bRetval;
        }

        /// <summary>
        /// (int)Value is an unboxing cast, so a boxed long, short or string throws
        /// InvalidCastException and is reported as an error.
        /// </summary>
        private bool TriggerInterCommandDelay(object Value, ref string ErrorMessage)
        {
            var bRetval = false;
            try
            {
                _Property_InterCommandDelay = (int)Value;
                bRetval = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return bRetval;
        }

        /// <summary>
        /// Updates the persisted and runtime switch only. Unlike SPHandler_DriverOnOff, it does not
        /// start or stop the connection.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            var bRetval = false;
            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                DriverActivated = _Property_DriverOnOff;
                bRetval = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return bRetval;
        }

        /// <summary>
        /// Applies an edited channel list. The trimmer first reconciles shared properties against
        /// the new list, then the connection is re-attached and FillChannelMap rebuilds the lookup
        /// maps from _Property_Channels. The result comes from the trimmer step.
        /// </summary>
        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            var bRetval = false;
            try
            {
                // A value that is not a CasambiChannelList throws here and returns false before
                // anything is changed.
                var nextCandidatesList = (CasambiChannelList)Value;
                bRetval = SetDynamicSharedProperties(nextCandidatesList);
                _Property_Channels._connection = _Property_Connection;
                FillChannelMap();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return bRetval;
        }

        /// <summary>
        /// Hands the component id, the shared-property registry, all six command handlers, the new
        /// list and the current list to CasambiChannelSharedPropertyCandidateListTrimmer. This way
        /// any shared property it creates is wired to the same handlers as in
        /// InitDynamicProperties. Any exception is traced and reported as false.
        /// </summary>
        private bool SetDynamicSharedProperties(CasambiChannelList newList)
        {
            var bRetval = true;
            try
            {
                CasambiChannelSharedPropertyCandidateListTrimmer.Trim(
                this.GetID
                , base.SharedProperties
                , SPHandler_OnOff
                , SPHandler_Value
                , SPHandler_DimValue
                , SPHandler_VerticalValue
                , SPHandler_CtValue
                , SPHandler_ColorValue
                , newList
                , this._Property_Channels
                , ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                bRetval = false;
            }
            return bRetval;
        }

        /// <summary>
        /// Turns a boolean command into a level: true sends 1 and false sends 0, to the wrapper
        /// call chosen by ChannelType. A non-boolean value, a disabled driver, an unknown name or a
        /// missing wrapper sends nothing and logs nothing.
        /// </summary>
        private void SPHandler_OnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
            {
                return;
            }

            // Finds the channel by regenerating each channel's CommandOnOff name and comparing it
            // with the incoming shared property's name.
            if (!GetCasambiChannel(sharedProperty.Name, "SpNameSuffixCommandOnOff", out CasambiChannel channel))
            {
                return;
            }

            bool result = false;
            float tmpValue = 0;

            try
            {
                tmpValue = 0;
                // Numbers are not accepted as on/off; only values the checker sees as boolean are
                // sent.
                if (SydefenValueChecker.IsBoolean(value))
                {
                    if (SydefenValueConverter.ConvertToBooleanDotNetType(value))
                    {
                        tmpValue = 1;
                    }
                    else
                    {
                        tmpValue = 0;
                    }

                    if (null != _casambi)
                    {
                        var errorMessage = "";
                        string r1=null, r2 = null, r3 = null, r4=null;
                        if (channel.ChannelType == ChannelType.Unit)
                        {
                             // Units are addressed with the "controlUnit" target, while the
                             // network, group and scene calls take no target argument.
                             result = _casambi.SetLuminaire(channel.CasambiNetworkId, channel.CasambiId, tmpValue, out r1, out errorMessage,"\"controlUnit\"");
                        }
                        else if (channel.ChannelType == ChannelType.Group)
                        {
                             result = _casambi.SetGroup(channel.CasambiNetworkId, channel.CasambiId, tmpValue, out r2, out errorMessage);
                        }
                        else if (channel.ChannelType== ChannelType.Network)
                        {
                             result = _casambi.SetNetwork(channel.CasambiId, tmpValue, out r3, out errorMessage);
                        }
                        else if (channel.ChannelType == ChannelType.Scene)
                        {
                             result = _casambi.SetScene(channel.CasambiNetworkId, channel.CasambiId, tmpValue, out r4, out errorMessage);
                        }

                        // Success messages are verbose only, while failures always reach the debug
                        // output and the trace log.
                        if (result)
                        {
                            PrintMessageToDebugSp(string.Format("Sucessfully sent on/off command {0} to {1}", tmpValue, channel.Name), false, true);
                        }
                        else
                        {
                            PrintMessageToDebugSp(string.Format("Error sending on/off command {0} to {1}: {2}", tmpValue, channel.Name, errorMessage), true, false);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                PrintMessageToDebugSp("Execption in the SpHandler_ValueReceived: " + ExceptionHelper.GetaAllMessages(exc), false, false);
            }
        }

        /// <summary>
        /// Scans every channel, building each one's shared-property name with the given suffix. The
        /// first match wins, and with no match it returns false with channel set to null. Every
        /// command runs at least one scan, and SPHandler_ColorValue may run up to eight.
        /// </summary>
        private bool GetCasambiChannel(string spName, string spNameSuffix, out CasambiChannel channel)
        {
            channel = null;
            foreach (var ch in _Property_Channels.Values)
            {
                if (spName.Equals(HelperFunctions.GetSpNameFromChannelName(ch.HierarchicalName, spNameSuffix)))
                {
                    channel = ch;
                    break;
                }
            }
            return null != channel;
        }

        /// <summary>
        /// Handles numeric commands. The incoming number is treated as a percentage: it is
        /// converted to ushort and divided by 100 with two decimals, so 75 becomes 0.75, while
        /// colour-temperature calls receive the unscaled ushort. A negative value or one above
        /// 65535 throws in Convert.ToUInt16 and ends in the catch message.
        /// </summary>
        private void SPHandler_Value(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
            {
                return;
            }

            CasambiChannel channel = null;
            GetCasambiChannel(sharedProperty.Name, "SpNameSuffixCommandValue", out channel);
            if (null == channel)
            {
                return;
            }

            bool result = false;
            float tmpValue = 0;
            ushort tmpValueUShort;

            try
            {
                tmpValue = 0;
                if (SydefenValueChecker.IsNumeric(value))
                {
                    tmpValueUShort = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    tmpValue = (float)Math.Round((double)(tmpValueUShort) / 100, 2);

                    if (null != _casambi)
                    {
                        var errorMessage = "";
                        string r1 = null, r2 = null, r3 = null, r4 = null, r5 = null, r6 = null, r7 = null, r8 = null, r9 = null, r10 = null;
                        if (channel.ChannelType == ChannelType.Unit)
                        {
                             result = _casambi.SetLuminaire(channel.CasambiNetworkId, channel.CasambiId, tmpValue, out r1, out errorMessage, "\"controlUnit\"");
                        }
                        else if (channel.ChannelType == ChannelType.Network)
                        {
                             result = _casambi.SetNetwork(channel.CasambiId, tmpValue, out r2, out errorMessage);
                        }
                        else if (channel.ChannelType == ChannelType.Scene)
                        {
                             result = _casambi.SetScene(channel.CasambiNetworkId, channel.CasambiId, tmpValue, out r3, out errorMessage);
                        }
                        else if (channel.ChannelType == ChannelType.Control)
                        {
                            // Commands are never sent to a control directly. The control's
                            // CasambiUnitAddress is looked up in _UnitIdsByAddress to get the
                            // owning unit's CasambiId, and with no mapping nothing is sent, result
                            // stays false and an error is logged.
                            if (_UnitIdsByAddress.ContainsKey(channel.CasambiUnitAddress))
                            {
                                if (channel.CasambiType.Equals("Dimmer"))
                                {
                                     result = _casambi.SetDimValue(channel.CasambiNetworkId, _UnitIdsByAddress[channel.CasambiUnitAddress], tmpValue, out r4, out errorMessage, "\"controlUnit\"");
                                }
                                else if (channel.CasambiType.Equals("Vertical"))
                                {
                                     result = _casambi.SetVertical(channel.CasambiNetworkId, _UnitIdsByAddress[channel.CasambiUnitAddress], tmpValue, out r5, out errorMessage, "\"controlUnit\"");
                                }
                                else if (channel.CasambiType.Equals("CCT"))
                                {
                                     result = _casambi.SetColorTemperature(channel.CasambiNetworkId, _UnitIdsByAddress[channel.CasambiUnitAddress], tmpValueUShort, out r6, out errorMessage, "\"controlUnit\"");
                                }
                                else if (channel.CasambiType.Equals("White"))
                                {
                                     result = _casambi.SetWhite(channel.CasambiNetworkId, _UnitIdsByAddress[channel.CasambiUnitAddress], tmpValue, out r7, out errorMessage, "\"controlUnit\"");
                                }

                                // Puts the raw number back so the log shows 75 rather than 0.75.
                                tmpValue = tmpValueUShort;
                            }
                        }
                        else if (channel.ChannelType == ChannelType.Group)
                        {
                            // The group branch chooses its call by which suffix the shared
                            // property's name carries.
                            if (sharedProperty.Name.Equals(HelperFunctions.GetSpNameFromChannelName(channel.HierarchicalName, "SpNameSuffixCommandValue")))
                            {
                                 result = _casambi.SetGroup(channel.CasambiNetworkId, channel.CasambiId, tmpValue, out r8, out errorMessage);
                            }
                            else if (sharedProperty.Name.Equals(HelperFunctions.GetSpNameFromChannelName(channel.HierarchicalName, "SpNameSuffixCommandCTValue")))
                            {
                                 result = _casambi.SetColorTemperature(channel.CasambiNetworkId, channel.CasambiId, tmpValueUShort, out r9, out errorMessage, "\"controlGroup\"");
                            }
                            else if (sharedProperty.Name.Equals(HelperFunctions.GetSpNameFromChannelName(channel.HierarchicalName, "SpNameSuffixCommandVerticalValue")))
                            {
                                 result = _casambi.SetVertical(channel.CasambiNetworkId, channel.CasambiId, tmpValue, out r10, out errorMessage, "\"controlGroup\"");
                            }
                        }

                        if (result)
                        {
                            PrintMessageToDebugSp(string.Format("Sucessfully sent command {0} to {1}", tmpValue, channel.Name), false, true);
                        }
                        else
                        {
                            PrintMessageToDebugSp(string.Format("Error sending command {0} to {1}: {2}", tmpValue, channel.Name, errorMessage), true, false);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                PrintMessageToDebugSp("Execption in the SpHandler_ValueReceived: " + ExceptionHelper.GetaAllMessages(exc), false, false);
            }
        }

        /// <summary>
        /// Sets the dim level for scenes, networks, groups, units and Dimmer controls, with the
        /// same percent scaling as SPHandler_Value, so 50 becomes 0.5. The channel is looked up
        /// first with the CommandDimValue suffix and then with CommandValue, which is the suffix
        /// InitDynamicProperties registers it under.
        /// </summary>
        private void SPHandler_DimValue(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
            {
                return;
            }

            CasambiChannel channel = null;
            GetCasambiChannel(sharedProperty.Name, "SpNameSuffixCommandDimValue", out channel);
            if (null == channel)
            {
                GetCasambiChannel(sharedProperty.Name, "SpNameSuffixCommandValue", out channel);
            }

            if (null == channel)
            {
                return;
            }

            bool result = false;
            float tmpValue = 0;
            ushort tmpValueUShort;

            try
            {
                tmpValue = 0;
                if (SydefenValueChecker.IsNumeric(value))
                {
                    tmpValueUShort = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    tmpValue = (float)Math.Round((double)(tmpValueUShort) / 100, 2);

                    if (null != _casambi)
                    {
                        var errorMessage = "";

                        if (channel.ChannelType == ChannelType.Scene)
                        {
                            string r1 = null;
                             result = _casambi.SetScene(channel.CasambiNetworkId, channel.CasambiId, tmpValue, out r1, out errorMessage);
                        }
                        else if (channel.ChannelType == ChannelType.Network)
                        {
                            string r2 = null;
                            result = _casambi.SetNetwork(channel.CasambiId, tmpValue, out r2, out errorMessage);
                        }
                        else if (channel.ChannelType == ChannelType.Group)
                        {
                            string r3 = null;
                             result = _casambi.SetGroup(channel.CasambiNetworkId, channel.CasambiId, tmpValue, out r3, out errorMessage);
                        }
                        else if (channel.ChannelType == ChannelType.Unit)
                        {
                            string r4 = null;
                             result = _casambi.SetLuminaire(channel.CasambiNetworkId, channel.CasambiId, tmpValue, out r4, out errorMessage, "\"controlUnit\"");
                        }
                        else if (channel.ChannelType == ChannelType.Control)
                        {
                            // Control types other than Dimmer fall through with result false and
                            // log an error.
                            if (channel.CasambiType.Equals("Dimmer"))
                            {
                                if (_UnitIdsByAddress.ContainsKey(channel.CasambiUnitAddress))
                                {
                                    string r5 = null;
                                     result = _casambi.SetDimValue(channel.CasambiNetworkId, _UnitIdsByAddress[channel.CasambiUnitAddress], tmpValue, out r5, out errorMessage, "\"controlUnit\"");
                                }
                            }
                        }

                        // Restored before logging, so messages show the number as it was received.
                        tmpValue = tmpValueUShort;
                        if (result)
                        {
                            PrintMessageToDebugSp(string.Format("Sucessfully sent dimming command {0} to {1}", tmpValue, channel.Name), false, true);
                        }
                        else
                        {
                            PrintMessageToDebugSp(string.Format("Error sending dimming command {0} to {1}: {2}", tmpValue, channel.Name, errorMessage), true, false);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                PrintMessageToDebugSp("Execption in the SPHandler_DimValue: " + ExceptionHelper.GetaAllMessages(exc), false, false);
            }
        }

        /// <summary>
        /// Handles vertical commands with percent scaling, so 30 becomes 0.3. A group command goes
        /// to the group's unit list rather than the group id: with _UnitIdsByGroupId["12"] =
        /// ["3","7"], the target is "[3,7]" with the "controlUnits" target. A group with no units
        /// in the map sends nothing and logs an error.
        /// </summary>
        private void SPHandler_VerticalValue(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
            {
                return;
            }

            CasambiChannel channel = null;
            GetCasambiChannel(sharedProperty.Name, "SpNameSuffixCommandVerticalValue", out channel);
            if (null == channel)
            {
                GetCasambiChannel(sharedProperty.Name, "SpNameSuffixCommandValue", out channel);
            }

            if (null == channel)
            {
                return;
            }

            bool result = false;
            float tmpValue = 0;
            ushort tmpValueUShort;

            try
            {
                tmpValue = 0;
                if (SydefenValueChecker.IsNumeric(value))
                {
                    tmpValueUShort = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    tmpValue = (float)Math.Round((double)(tmpValueUShort) / 100, 2);

                    if (null != _casambi)
                    {
                        var errorMessage = "";
                        if (channel.ChannelType == ChannelType.Group)
                        {
                            if (_UnitIdsByGroupId.ContainsKey(channel.CasambiId))
                            {
                                var unitIds = "[" + string.Join(",", _UnitIdsByGroupId[channel.CasambiId]) + "]";
                                string r1 = null;
                                result = _casambi.SetVertical(channel.CasambiNetworkId, unitIds, tmpValue, out r1, out errorMessage, "\"controlUnits\"");
                            }
                        }
                        else if (channel.ChannelType == ChannelType.Control)
                        {
                            // A Vertical control is sent to its owning unit, which is found
                            // through its unit address.
                            if (channel.CasambiType.Equals("Vertical"))
                            {
                                if (_UnitIdsByAddress.ContainsKey(channel.CasambiUnitAddress))
                                {
                                    string r2 = null;
                                     result = _casambi.SetVertical(channel.CasambiNetworkId, _UnitIdsByAddress[channel.CasambiUnitAddress], tmpValue, out r2, out errorMessage, "\"controlUnit\"");
                                }
                            }
                        }

                        tmpValue = tmpValueUShort;

                        if (result)
                        {
                            PrintMessageToDebugSp(string.Format("Sucessfully sent vertical command {0} to {1}", tmpValue, channel.Name), false, true);
                        }
                        else
                        {
                            PrintMessageToDebugSp(string.Format("Error sending vertical command {0} to {1}: {2}", tmpValue, channel.Name, errorMessage), true, false);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                PrintMessageToDebugSp("Execption in the SPHandler_VerticalValue: " + ExceptionHelper.GetaAllMessages(exc), false, false);
            }
        }

        /// <summary>
        /// Handles colour-temperature commands. Unlike the other numeric handlers, the value is not
        /// divided by 100, so 2700 is passed on as 2700. Groups fan out to their unit list as in
        /// SPHandler_VerticalValue, and on control channels only CCT controls are accepted; any
        /// other type logs an error.
        /// </summary>
        private void SPHandler_CtValue(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
            {
                return;
            }

            CasambiChannel channel = null;
            GetCasambiChannel(sharedProperty.Name, "SpNameSuffixCommandCTValue", out channel);
            if (null == channel)
            {
                GetCasambiChannel(sharedProperty.Name, "SpNameSuffixCommandValue", out channel);
            }

            if (null == channel)
            {
                return;
            }

            bool result = false;
            float tmpValue = 0;
            ushort tmpValueUShort;

            try
            {
                tmpValue = 0;
                if (SydefenValueChecker.IsNumeric(value))
                {
                    tmpValueUShort = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));

                    if (null != _casambi)
                    {
                        var errorMessage = "";
                        if (channel.ChannelType == ChannelType.Group)
                        {
                            if (_UnitIdsByGroupId.ContainsKey(channel.CasambiId))
                            {
                                var unitIds = "[" + string.Join(",", _UnitIdsByGroupId[channel.CasambiId]) + "]";
                                string r1 = null;
                                result = _casambi.SetColorTemperature(channel.CasambiNetworkId, unitIds, tmpValueUShort, out r1, out errorMessage, "\"controlUnits\"");
                            }
                        }
                        else if (channel.ChannelType == ChannelType.Control)
                        {
                            if (channel.CasambiType.Equals("CCT"))
                            {
                                if (_UnitIdsByAddress.ContainsKey(channel.CasambiUnitAddress))
                                {
                                    string r2 = null;
                                    result = _casambi.SetColorTemperature(channel.CasambiNetworkId, _UnitIdsByAddress[channel.CasambiUnitAddress], tmpValueUShort, out r2, out errorMessage, "\"controlUnit\"");
                                }
                            }
                        }

                        tmpValue = tmpValueUShort;

                        if (result)
                        {
                            PrintMessageToDebugSp(string.Format("Sucessfully sent color temperature command {0} to {1}", tmpValue, channel.Name), false, true);
                        }
                        else
                        {
                            PrintMessageToDebugSp(string.Format("Error sending color temperature command {0} to {1}: {2}", tmpValue, channel.Name, errorMessage), true, false);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                PrintMessageToDebugSp("Execption in the SPHandler_VerticalValue: " + ExceptionHelper.GetaAllMessages(exc), false, false);
            }
        }

        /// <summary>
        /// Builds one JSON colour action from the values stored on the channel and sends it with
        /// SetColor. Hue/saturation and XY actions are built only when both stored values exist.
        /// The RGB action is assembled even when a component is missing, which gives an empty RGB
        /// object. An empty action, or a missing wrapper, sends and logs nothing.
        /// </summary>
        private void CasambiChannel_OnDelayedCommand(DelayedCommandEventArgs Args)
        {
            string action = "";
            string currentActionSpec = "";

            // The command type decides which stored values form the action. Any other type leaves
            // action empty, so nothing is sent.
            switch (Args.type)
            {
                case DelayedCommandType.UpdateColorHueSaturation:
                    if (Args.channel.GetValue("SpNameSuffixColorCommandHue", out object hue) && Args.channel.GetValue("SpNameSuffixColorCommandSaturation", out object saturation))
                    {
                        // Hue in degrees and saturation in percent become fractions, formatted
                        // with "f" under en-US, which gives two decimals and a dot. For example,
                        // hue 180 and saturation 50 give "sat": 0.50, "hue": 0.50.
                        var huevalue = Convert.ToSingle(hue) / 360;
                        var huestring = huevalue.ToString("f", CultureInfo.CreateSpecificCulture("en-US"));
                        var satvalue = Convert.ToSingle(saturation) / 100;
                        var satstring = satvalue.ToString("f", CultureInfo.CreateSpecificCulture("en-US"));
                        currentActionSpec = $"\"sat\": {satstring}, \"hue\": {huestring}";
                        action = "{\"RGB\": {" + currentActionSpec + "},\"Colorsource\": {\"source\": \"RGB\"}}";
                    }
                    break;
                case DelayedCommandType.UpdateColorRGB:
                    if (Args.channel.GetValue("SpNameSuffixColorCommandRGB_R", out object r) && Args.channel.GetValue("SpNameSuffixColorCommandRGB_G", out object g) && Args.channel.GetValue("SpNameSuffixColorCommandRGB_B", out object b))
                    {
                        // The stored bytes go into an rgb() string, so 255, 128, 0 gives "rgb":
                        // "rgb(255, 128, 0)".
                        currentActionSpec = $"\"rgb\": \"rgb({r}, {g}, {b})\"";
                    }
                    action = "{\"RGB\": {" + currentActionSpec + "},\"Colorsource\": {\"source\": \"RGB\"}}";
                    break;
                case DelayedCommandType.UpdateColorXY:
                    if (Args.channel.GetValue("SpNameSuffixColorCommandX", out object x) && Args.channel.GetValue("SpNameSuffixColorCommandY", out object y))
                    {
                        // X and Y are passed through as fractions with three decimals, so 0.3127
                        // becomes 0.313.
                        var xvalue = Convert.ToSingle(x);
                        var xstring = xvalue.ToString("f3", CultureInfo.CreateSpecificCulture("en-US"));
                        var yvalue = Convert.ToSingle(y);
                        var ystring = yvalue.ToString("f3", CultureInfo.CreateSpecificCulture("en-US"));
                        currentActionSpec = $"\"x\": {xstring}, \"y\": {ystring}";
                        action = "{\"XY\": {" + currentActionSpec + "},\"Colorsource\": {\"source\": \"XY\"}}";
                    }
                    break;
                default:
                    break;
            }

            var result = false;

            try
            {
                // Nothing is sent until InitCasambi has created the wrapper.
                if (null != _casambi && "" != action)
                {
                    var errorMessage = "";
                    if (Args.channel.ChannelType == ChannelType.Group)
                    {
                        // A group is sent as the JSON list of its member unit ids with the
                        // "controlUnits" target. The dictionary is indexed directly, so a group
                        // without mapped units throws and ends in the catch message.
                        var unitIds = "[" + string.Join(",", _UnitIdsByGroupId[Args.channel.CasambiId]) + "]";
                        string r1 = null;
                        result = _casambi.SetColor(Args.channel.CasambiNetworkId, unitIds, action, out r1, out errorMessage, "\"controlUnits\"");
                    }
                    else if (Args.channel.ChannelType == ChannelType.Control)
                    {
                        // A control targets its owning unit through the unit address. Without a
                        // mapping, result stays false and an error is logged.
                        if (_UnitIdsByAddress.ContainsKey(Args.channel.CasambiUnitAddress))
                        {
                            string r1 = null;
                            result = _casambi.SetColor(Args.channel.CasambiNetworkId, _UnitIdsByAddress[Args.channel.CasambiUnitAddress], action, out r1, out errorMessage, "\"controlUnit\"");
                        }
                    }

                    if (result)
                    {
                        PrintMessageToDebugSp("Sucessfully sent delayed command " + action + " to " + Args.channel.Name, false, true);
                    }
                    else
                    {
                        PrintMessageToDebugSp("Error sending delayed command " + action + " to " + Args.channel.Name + ": " + errorMessage, true, false);
                    }
                }
            }
            catch (Exception exc)
            {
                PrintMessageToDebugSp("Execption in the SpHandler_ValueReceived: " + ExceptionHelper.GetaAllMessages(exc), false, false);
            }
        }

        /// <summary>
        /// Stores one colour component on the channel and defers sending. Hue, saturation, R, G, B,
        /// X and Y each call StartDelayedTimer with the command type their values belong to, and
        /// CasambiChannel_OnDelayedCommand switches on that same type. The suffix tests run in
        /// order, and the first one that finds a channel decides which component the value is.
        /// </summary>
        private void SPHandler_ColorValue(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
            {
                return;
            }

            if (GetCasambiChannel(sharedProperty.Name, "SpNameSuffixColorCommandHue", out CasambiChannel channel))
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    // Hue is kept as a ushort in degrees; the conversion to a fraction happens
                    // when the action is built.
                    channel.SetValue("SpNameSuffixColorCommandHue", Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    channel.StartDelayedTimer(DelayedCommandType.UpdateColorHueSaturation);
                }
            }
            else if (GetCasambiChannel(sharedProperty.Name, "SpNameSuffixColorCommandSaturation", out channel))
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    channel.SetValue("SpNameSuffixColorCommandSaturation", Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value)));
                    channel.StartDelayedTimer(DelayedCommandType.UpdateColorHueSaturation);
                }
            }
            else if (GetCasambiChannel(sharedProperty.Name, "SpNameSuffixColorCommandRGB_R", out channel))
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    channel.SetValue("SpNameSuffixColorCommandRGB_R", Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value)));
                    channel.StartDelayedTimer(DelayedCommandType.UpdateColorRGB);
                }
            }
            else if (GetCasambiChannel(sharedProperty.Name, "SpNameSuffixColorCommandRGB_G", out channel))
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    channel.SetValue("SpNameSuffixColorCommandRGB_G", Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value)));
                    channel.StartDelayedTimer(DelayedCommandType.UpdateColorRGB);
                }
            }
            else if (GetCasambiChannel(sharedProperty.Name, "SpNameSuffixColorCommandRGB_B", out channel))
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    channel.SetValue("SpNameSuffixColorCommandRGB_B", Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value)));
                    channel.StartDelayedTimer(DelayedCommandType.UpdateColorRGB);
                }
            }
            else if (GetCasambiChannel(sharedProperty.Name, "SpNameSuffixColorCommandRGB_Hex", out channel))
            {
                if (SydefenValueChecker.IsString(value))
                {
                    // ColorEntry splits a hex string into its RGB bytes, and the action is sent at
                    // once by calling the delayed-command handler directly, with no timer.
                    var entry = new ColorEntry(SydefenValueConverter.ConvertToStringDotNetType(value), true);
                    channel.SetValue("SpNameSuffixColorCommandRGB_R", entry.BaseRed);
                    channel.SetValue("SpNameSuffixColorCommandRGB_G", entry.BaseGreen);
                    channel.SetValue("SpNameSuffixColorCommandRGB_B", entry.BaseBlue);
                    CasambiChannel_OnDelayedCommand(new DelayedCommandEventArgs() { channel = channel, type = DelayedCommandType.UpdateColorRGB });
                }
            }
            else if (GetCasambiChannel(sharedProperty.Name, "SpNameSuffixColorCommandX", out channel))
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    // X and Y are stored as floats and sent unscaled.
                    channel.SetValue("SpNameSuffixColorCommandX", Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    channel.StartDelayedTimer(DelayedCommandType.UpdateColorXY);
                }
            }
            else if (GetCasambiChannel(sharedProperty.Name, "SpNameSuffixColorCommandY", out channel))
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    channel.SetValue("SpNameSuffixColorCommandY", Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    channel.StartDelayedTimer(DelayedCommandType.UpdateColorXY);
                }
            }
        }

        /// <summary>
        /// Switches verbose debug output; a non-boolean value leaves the setting unchanged.
        /// </summary>
        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        /// <summary>
        /// Any value starts a full poll on a background task. Before InitCasambi has created the
        /// wrapper, the poll returns at once.
        /// </summary>
        private void SPHandler_Update(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            Task.Factory.StartNew(() =>
            {
                UpdateAllUnitStates();
            });
        }

        /// <summary>
        /// Acts only on a change of state. Off to on starts InitCasambi and on to off starts
        /// CleanUp, both in the background, while a repeated value only rewrites DriverActivated.
        /// The persisted DriverOnOff property is not changed here.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                var tmp = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (tmp == true && DriverActivated == false)
                {
                    Task.Factory.StartNew(() =>
                    {
                        InitCasambi();
                    });
                }
                else if (tmp == false && DriverActivated == true)
                {
                    Task.Factory.StartNew(() =>
                    {
                        CleanUp();
                    });
                }
                // Set after the task is queued, so the queued InitCasambi or CleanUp may already
                // be running at this point.
                DriverActivated = tmp;
            }
        }

        /// <summary>
        /// Opens the Casambi connection. It clears each channel's LastValues and builds a new
        /// CasambiWrapper for the configured networks, which are the keys of _NetworksByCasambiId,
        /// so FillChannelMap must already have run. It then subscribes to the wrapper events and
        /// the static delayed-command event and calls Init. Only on success does it publish
        /// ConnectionState true, poll all states and start both timers; a failure publishes false
        /// and leaves the timers off.
        /// </summary>
        private void InitCasambi()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            var duration = Environment.TickCount;
            // Cleared first, so a restart after CleanUp lets the connection-check timer re-arm
            // itself.
            StopRequested = false;
            try
            {
                foreach (var ch in _Property_Channels.Values)
                {
                    ch.LastValues.Clear();
                }
                _casambi = new CasambiWrapper(_Property_Connection, _NetworksByCasambiId.Keys.ToList(), this.GetID().ToString());
                _casambi.OnConnection += _casambi_OnConnection;
                _casambi.OnDebug += _casambi_OnDebug;
                _casambi.OnWebsocketConnection += _casambi_OnWebsocketConnection;
                _casambi.OnWebSocketError += _casambi_OnWebSocketError;
                _casambi.OnWebSocketMessage += _casambi_OnWebSocketMessage;

                // Removed again in CleanUp.
                CasambiChannel.OnDelayedCommand += CasambiChannel_OnDelayedCommand;

                // Init receives the configured inter-command delay, and its error text is reported
                // on failure.
                var res = this._casambi.Init(true, _Property_InterCommandDelay, out var sj, out var id, out var errorMsg);
                if (res)
                {
                    // ConnectionState is set to true before the first poll, so consumers see the
                    // connection as soon as Init succeeds.
                    _spOutConnectionState.SendValue(true);
                    PrintMessageToDebugSp("Init done.", false, false);
                    // The first full poll runs on this background task before the timers start, so
                    // the first timed poll comes one interval later.
                    UpdateAllUnitStates();
                    StartUpdateTimer(_Property_UpdateIntervall);
                    StartConnectionCheckTimer(_Property_ConnectioncheckIntervall);
                }
                else
                {
                    _spOutConnectionState.SendValue(false);
                    PrintMessageToDebugSp("Init failed: " + errorMsg, false, false);
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + exc.Message);
                PrintMessageToDebugSp("Error initializing Casambi: " + exc.Message, false, false);
            }
            SimpleTrace.Info($"Component Init done: {Name} -> {Environment.TickCount - duration}ms");
        }

        /// <summary>
        /// Replaces any existing timer. The interval is in seconds, so 60 gives 60000 ms, and zero
        /// or a negative value leaves no timer at all.
        /// </summary>
        private void StartConnectionCheckTimer(int intervall)
        {
            if (null != _ConnectionCheckTimer)
            {
                StopConnectionCheckTimer();
            }

            if (intervall > 0)
            {
                _ConnectionCheckTimer = new Timer();
                _ConnectionCheckTimer.Interval = intervall * 1000;
                _ConnectionCheckTimer.Elapsed += _ConnectionCheckTimer_Elapsed;
                _ConnectionCheckTimer.Start();
            }
        }

        /// <summary>
        /// Detaches the handler before stopping and disposing the timer, then sets the field to
        /// null so the next Start creates a fresh timer.
        /// </summary>
        private void StopConnectionCheckTimer()
        {
            if (null != _ConnectionCheckTimer)
            {
                _ConnectionCheckTimer.Elapsed -= _ConnectionCheckTimer_Elapsed;
                _ConnectionCheckTimer.Stop();
                _ConnectionCheckTimer.Dispose();
                _ConnectionCheckTimer = null;
            }
        }

        /// <summary>
        /// The timer is stopped while the REST API and all websockets are checked, so a slow check
        /// cannot overlap the next tick. It is restarted only if CleanUp has not requested a stop.
        /// </summary>
        private void _ConnectionCheckTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _ConnectionCheckTimer.Stop();
            if (null != _casambi)
            {
                PrintMessageToDebugSp("Initiate connection check.", false, true);
                _casambi.CheckRestApi();
                _casambi.CheckAllWebsockets();
            }

            if (!StopRequested)
            {
                _ConnectionCheckTimer.Start();
            }
        }

        /// <summary>
        /// Uses the same pattern as the connection-check timer: seconds times 1000, so the default
        /// of 600 gives ten minutes, and zero turns polling off. Unlike that timer, this one keeps
        /// running while a poll is in progress.
        /// </summary>
        private void StartUpdateTimer(int updateInterval)
        {
            if (null != _UpdateTimer)
            {
                StopUpdateTimer();
            }

            if (updateInterval > 0)
            {
                _UpdateTimer = new Timer();
                _UpdateTimer.Interval = updateInterval * 1000;
                _UpdateTimer.Elapsed += _UpdateTimer_Elapsed;
                _UpdateTimer.Start();
            }
        }

        private void StopUpdateTimer()
        {
            if (null != _UpdateTimer)
            {
                _UpdateTimer.Elapsed -= _UpdateTimer_Elapsed;
                _UpdateTimer.Stop();
                _UpdateTimer.Dispose();
                _UpdateTimer = null;
            }
        }

        /// <summary>
        /// Exceptions from the poll are caught and dropped here.
        /// </summary>
        private void _UpdateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                UpdateAllUnitStates();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Turns websocket traffic into datapoint updates. A message without a parsed event object
        /// is logged, in verbose mode only, when it contains openWireSucceed or peerChanged; any
        /// other such message is dropped silently. A UnitChangedEvent is mapped from its wire
        /// number to a network id and rebuilt as a NetworkState.Unit, so the same
        /// UpdateUnitDatapoints path used by polling handles it.
        /// </summary>
        private void _casambi_OnWebSocketMessage(WebSocketMessageEventArgs Args)
        {

            if (null == Args.eventObject)
            {
                if (Args.message.Contains("openWireSucceed"))
                {
                    PrintMessageToDebugSp("Unhandled websocket message: " + Args.message, false, true);
                }
                else if (Args.message.Contains("peerChanged"))
                {
                    PrintMessageToDebugSp("Unhandled websocket message: " + Args.message, false, true);
                }
            }
            else
            {
                PrintMessageToDebugSp("Websocket message: " + Args.message, false, true);
                // This is an exact type comparison, so a subclass of UnitChangedEvent is reported
                // as unhandled.
                if (Args.eventObject.GetType() == typeof(Sydefen.ComponentUtils.Casambi.UnitChangedEvent.UnitChangedEvent))
                {
                    try
                    {
                        var evt = (Sydefen.ComponentUtils.Casambi.UnitChangedEvent.UnitChangedEvent)Args.eventObject;

                        if (evt.Wire != null)
                        {
                            // The wire map comes from the latest websocket connection event. An
                            // event on a wire that is not in the map is logged and ignored.
                            if (_wireToNetworkMap.ContainsKey((int)evt.Wire))
                            {
                                var networkId = _wireToNetworkMap[(int)evt.Wire];
                                var unitId = (int)evt.Id;
                                // NetworkState.Unit holds its controls as an array of arrays, so
                                // the event's flat control list becomes the single row
                                // controls[0], matching the two nested loops in
                                // UpdateUnitDatapoints.
                                var controls = new Sydefen.ComponentUtils.Casambi.UnitState.Control[1][];
                                controls[0] = new Sydefen.ComponentUtils.Casambi.UnitState.Control[evt.Controls.Length];
                                for (int i = 0; i < evt.Controls.Length; ++i)
                                {
                                    var control = evt.Controls[i];
                                    controls[0][i] = control;
                                }
                                Array.Copy(evt.Controls, 0, controls[0], 0, evt.Controls.Length);

                                var unit = new Sydefen.ComponentUtils.Casambi.NetworkState.Unit()
                                {
                                    Id = unitId,
                                    ActiveSceneId = evt.ActiveSceneId,
                                    Address = evt.Address,
                                    Condition = evt.Condition,
                                    Controls = controls,
                                    DimLevel = evt.DimLevel,
                                    FixtureId = evt.FixtureId,
                                    GroupId = evt.GroupId,
                                    Name = evt.Name,
                                    On = evt.On,
                                    Online = evt.Online,
                                    Position = evt.Position,
                                    Priority = evt.Priority,
                                    Status = evt.Status,
                                    Type = evt.Type
                                };

                                // From here on the event is handled exactly like a polled unit.
                                UpdateUnitDatapoints(networkId, unitId, unit);
                            }
                            else
                            {
                                PrintMessageToDebugSp("Unhandled websocket event (wire is unknown): " + Args.message, false, false);
                            }
                        }
                        else
                        {
                            PrintMessageToDebugSp("Unhandled websocket event (wire is null): " + Args.message, false, false);
                        }
                    }
                    catch (Exception exc)
                    {
                        PrintMessageToDebugSp("Exception on event handling: " + exc.Message, true, false);
                    }
                }
                else
                {
                    PrintMessageToDebugSp("Unhandled websocket event: " + Args.message, false, false);
                }
            }
        }

        /// <summary>
        /// Websocket errors always reach the debug output and the trace log.
        /// </summary>
        private void _casambi_OnWebSocketError(WebsocketErrorEventArgs Args)
        {
            PrintMessageToDebugSp("Websocket error: " + Args.error, true, false);
        }

        /// <summary>
        /// Publishes the websocket state and replaces the wire-to-network map with the event's
        /// table, so events arriving afterwards resolve against the new wire numbers. A null
        /// argument is ignored.
        /// </summary>
        private void _casambi_OnWebsocketConnection(WebsocketConnectionEventArgs Args)
        {
            if (null != Args)
            {
                PrintMessageToDebugSp("Websocket connection changed: " + Args.Connected, false, false);
                if (null != _spOutWebsocketState)
                {
                    _spOutWebsocketState.SendValue(Args.Connected);
                }

                _wireToNetworkMap = Args.wireNumbers;
            }
        }

        /// <summary>
        /// Mirrors the REST connection state to ConnectionState.
        /// </summary>
        private void _casambi_OnConnection(ConnectionEventArgs Args)
        {
            PrintMessageToDebugSp("REST connection changed: " + Args.Connected, false, false);
            if (null != _spOutConnectionState)
            {
                _spOutConnectionState.SendValue(Args.Connected);
            }
        }

        /// <summary>
        /// Wrapper messages marked verbose appear only in verbose mode and are not traced; the
        /// other messages always appear and also go to the trace log.
        /// </summary>
        private void _casambi_OnDebug(DebugEventArgs Args)
        {
            PrintMessageToDebugSp(Args.message, !Args.verbose, Args.verbose);
        }

        /// <summary>
        /// Polls the full state of each network that has configured units, one GetNetworkState call
        /// per network, and publishes what changed. When a network channel exists, the network's
        /// dim level is sent as a percentage, so 0.8 becomes 80. Every unit in the reply then goes
        /// through UpdateUnitDatapoints. Failures are caught per unit and per network, so one bad
        /// entry is logged and the rest still update. Without a wrapper it returns at once.
        /// </summary>
        private void UpdateAllUnitStates()
        {
            string errorMsg = null;
            Sydefen.ComponentUtils.Casambi.NetworkState.NetworkState state = null;
            string jsonPrettyPrinted = null;
            HttpStatusCode statusCode = default(HttpStatusCode);

            if (null == _casambi)
            {
                return;
            }

            PrintMessageToDebugSp("Initiate update all states...", false, true);
            // A network configured without any unit channel is not a key here and is never polled,
            // even if it has a network channel.
            foreach (var networkId in _DeviceHierarchie.Keys)
            {
                try
                {
                    CasambiChannel network = null;
                    if (_NetworksByCasambiId.ContainsKey(networkId))
                    {
                        network = _NetworksByCasambiId[networkId];
                    }

                    SharedProperty sp = null;
                    // The network state is fetched over REST. A failed call logs an error and
                    // leaves that network's datapoints as they were.
                    if (_casambi.GetNetworkState(networkId, out jsonPrettyPrinted, out state, out errorMsg, out statusCode))
                    {
                        if (null != network)
                        {
                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(network.HierarchicalName, "SpNameSuffixDimLevel"));
                            if (null != sp && network.ValueChanged("SpNameSuffixDimLevel", state.DimLevel))
                            {
                                sp.SendValue((byte)(state.DimLevel * 100));
                            }
                        }

                        foreach (var unitKey in state.Units.Keys)
                        {
                            try
                            {
                                var unit = state.Units[unitKey];
                                // Unit ids are cast to int to match the numeric keys of
                                // _DeviceHierarchie.
                                UpdateUnitDatapoints(networkId, (int)unit.Id, unit);
                            }
                            catch
                            {
                                PrintMessageToDebugSp($"Exception handling unit {unitKey} of network {networkId}", true, false);
                            }
                        }
                    }
                    else
                    {
                        PrintMessageToDebugSp($"Error reading state of network {networkId}", true, false);
                    }
                }
                catch
                {
                    PrintMessageToDebugSp($"Exception handling network {networkId}", true, false);
                }
            }
        }

        /// <summary>
        /// Publishes one unit's state to its own shared properties and to those of its control
        /// channels. The unit must be configured: it is looked up by network and numeric unit id,
        /// and an unknown unit is ignored. Each value is sent only when the shared property exists
        /// and the channel's ValueChanged returns true for that suffix.
        /// </summary>
        private void UpdateUnitDatapoints(string networkId, int unitId, Sydefen.ComponentUtils.Casambi.NetworkState.Unit unit)
        {
            SharedProperty sp = null;
            CasambiChannel unitChannel = null;
            if (_DeviceHierarchie.ContainsKey(networkId) && _DeviceHierarchie[networkId].ContainsKey(unitId))
            {
                unitChannel = _DeviceHierarchie[networkId][unitId];
            }

            if (null == unitChannel)
            {
                return;
            }

            // Unit-level values are published only for Luminaire and Driver units, matching the
            // shared properties InitDynamicProperties creates. The dim level is converted from a
            // fraction to a percentage, so 0.6 becomes 60, and a null level is sent as null.
            if (unitChannel.CasambiType.Equals("Luminaire") || unitChannel.CasambiType.Equals("Driver"))
            {
                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(unitChannel.HierarchicalName, "SpNameSuffixIsOn"));
                if (null != sp && unitChannel.ValueChanged("SpNameSuffixIsOn", unit.On))
                {
                    sp.SendValue(unit.On);
                }

                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(unitChannel.HierarchicalName, "SpNameSuffixOnline"));
                if (null != sp && unitChannel.ValueChanged("SpNameSuffixOnline", unit.Online))
                {
                    sp.SendValue(unit.Online);
                }

                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(unitChannel.HierarchicalName, "SpNameSuffixStatus"));
                if (null != sp && unitChannel.ValueChanged("SpNameSuffixStatus", unit.Status))
                {
                    sp.SendValue(unit.Status);
                }

                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(unitChannel.HierarchicalName, "SpNameSuffixActiveScene"));
                if (null != sp && unitChannel.ValueChanged("SpNameSuffixActiveScene", unit.ActiveSceneId))
                {
                    sp.SendValue(unit.ActiveSceneId);
                }

                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(unitChannel.HierarchicalName, "SpNameSuffixDimLevel"));
                if (null != sp && unitChannel.ValueChanged("SpNameSuffixDimLevel", unit.DimLevel))
                {
                    sp.SendValue((null != unit.DimLevel) ? (object)(byte)(unit.DimLevel * 100) : null);
                }
            }

            // Controls are matched by their type string to the control channels registered under
            // this unit in _FunctionHierarchie, and control types with no configured channel are
            // skipped. Each control runs in its own try, so a bad value affects only that control.
            if (null != unit.Controls && _FunctionHierarchie.ContainsKey(networkId) && _FunctionHierarchie[networkId].ContainsKey(unitId))
            {
                foreach (var c in unit.Controls)
                {
                    foreach (var c2 in c)
                    {
                        try
                        {
                            if (_FunctionHierarchie[networkId][unitId].ContainsKey(c2.Type))
                            {
                                var functionChannel = _FunctionHierarchie[networkId][unitId][c2.Type];
                                // Dimmer, Vertical and White values arrive as fractions and are
                                // sent as percent bytes, so 0.45 becomes 45.
                                if (c2.Type.Equals("Dimmer"))
                                {
                                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(functionChannel.HierarchicalName, "SpNameSuffixValue"));
                                    if (null != sp && functionChannel.ValueChanged("SpNameSuffixValue", c2.Value))
                                    {
                                        sp.SendValue((byte)((null != c2.Value) ? c2.Value * 100 : null));
                                    }
                                }
                                else if (c2.Type.Equals("Vertical"))
                                {
                                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(functionChannel.HierarchicalName, "SpNameSuffixValue"));
                                    if (null != sp && functionChannel.ValueChanged("SpNameSuffixValue", c2.Value))
                                    {
                                        sp.SendValue((byte)((null != c2.Value) ? c2.Value * 100 : null));
                                    }
                                }
                                else if (c2.Type.Equals("CCT"))
                                {
                                    // For CCT, Tw, Min, Max and Value are passed through unscaled,
                                    // while Level is converted to a percentage like the dimmer
                                    // value.
                                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(functionChannel.HierarchicalName, "SpNameSuffixTw"));
                                    if (null != sp && functionChannel.ValueChanged("SpNameSuffixTw", c2.Tw))
                                    {
                                        sp.SendValue(c2.Tw);
                                    }

                                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(functionChannel.HierarchicalName, "SpNameSuffixMin"));
                                    if (null != sp && functionChannel.ValueChanged("SpNameSuffixMin", c2.Min))
                                    {
                                        sp.SendValue(c2.Min);
                                    }

                                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(functionChannel.HierarchicalName, "SpNameSuffixMax"));
                                    if (null != sp && functionChannel.ValueChanged("SpNameSuffixMax", c2.Max))
                                    {
                                        sp.SendValue(c2.Max);
                                    }

                                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(functionChannel.HierarchicalName, "SpNameSuffixValue"));
                                    if (null != sp && functionChannel.ValueChanged("SpNameSuffixValue", c2.Value))
                                    {
                                        sp.SendValue(c2.Value);
                                    }

                                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(functionChannel.HierarchicalName, "SpNameSuffixLevel"));
                                    if (null != sp && functionChannel.ValueChanged("SpNameSuffixLevel", c2.Level))
                                    {
                                        sp.SendValue((byte)((null != c2.Level) ? c2.Level * 100 : null));
                                    }
                                }
                                else if (c2.Type.Equals("Colorsource"))
                                {
                                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(functionChannel.HierarchicalName, "SpNameSuffixColorSource"));
                                    if (null != sp && functionChannel.ValueChanged("SpNameSuffixColorSource", c2.Source))
                                    {
                                        sp.SendValue(c2.Source);
                                    }
                                }
                                else if (c2.Type.Equals("White"))
                                {
                                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(functionChannel.HierarchicalName, "SpNameSuffixValue"));
                                    if (null != sp && functionChannel.ValueChanged("SpNameSuffixValue", c2.Value))
                                    {
                                        sp.SendValue((byte)((null != c2.Value) ? c2.Value * 100 : null));
                                    }
                                }
                                else if (c2.Type.Equals("Color"))
                                {
                                    // Hue arrives as a fraction of a full turn and is sent in
                                    // degrees, so 0.25 becomes 90. Saturation is sent as a
                                    // percentage, so 0.5 becomes 50. X, Y and the RGB string go
                                    // out unchanged.
                                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(functionChannel.HierarchicalName, "SpNameSuffixColorHue"));
                                    if (null != sp && functionChannel.ValueChanged("SpNameSuffixColorHue", c2.Hue))
                                    {
                                        sp.SendValue((null != c2.Hue) ? c2.Hue * 360 : null);
                                    }

                                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(functionChannel.HierarchicalName, "SpNameSuffixColorSaturation"));
                                    if (null != sp && functionChannel.ValueChanged("SpNameSuffixColorSaturation", c2.Sat))
                                    {
                                        sp.SendValue((null != c2.Sat) ? c2.Sat * 100 : null);
                                    }

                                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(functionChannel.HierarchicalName, "SpNameSuffixColorX"));
                                    if (null != sp && functionChannel.ValueChanged("SpNameSuffixColorX", c2.X))
                                    {
                                        sp.SendValue(c2.X);
                                    }

                                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(functionChannel.HierarchicalName, "SpNameSuffixColorY"));
                                    if (null != sp && functionChannel.ValueChanged("SpNameSuffixColorY", c2.Y))
                                    {
                                        sp.SendValue(c2.Y);
                                    }

                                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(functionChannel.HierarchicalName, "SpNameSuffixColorRGB_String"));
                                    if (null != sp && functionChannel.ValueChanged("SpNameSuffixColorRGB_String", c2.Rgb))
                                    {
                                        sp.SendValue(c2.Rgb);
                                    }

                                    byte? r = null;
                                    byte? g = null;
                                    byte? b = null;
                                    // Splits the RGB string into bytes. "rgb(255, 128, 0)" gives
                                    // "255,128,0" once the spaces are removed, and the three parts
                                    // give R 255, G 128 and B 0. A part that does not parse as a
                                    // byte stays null and is sent as null, and any other part
                                    // count leaves all three null. A string without parentheses
                                    // throws and is reported for this control.
                                    if (null != c2.Rgb)
                                    {
                                        var first = c2.Rgb.IndexOf("(");
                                        var last = c2.Rgb.IndexOf(")");
                                        first++;
                                        var inner = c2.Rgb.Substring(first, last - first);
                                        inner = inner.Replace(" ", "");
                                        var split = inner.Split(',');
                                        if (split.Length == 3)
                                        {
                                            if (byte.TryParse(split[0], out byte v))
                                            {
                                                r = v;
                                            }
                                            if (byte.TryParse(split[1], out v))
                                            {
                                                g = v;
                                            }
                                            if (byte.TryParse(split[2], out v))
                                            {
                                                b = v;
                                            }
                                        }
                                    }

                                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(functionChannel.HierarchicalName, "SpNameSuffixColorRGB_R"));
                                    if (null != sp && functionChannel.ValueChanged("SpNameSuffixColorRGB_R", r))
                                    {
                                        sp.SendValue(r);
                                    }

                                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(functionChannel.HierarchicalName, "SpNameSuffixColorRGB_G"));
                                    if (null != sp && functionChannel.ValueChanged("SpNameSuffixColorRGB_G", g))
                                    {
                                        sp.SendValue(g);
                                    }

                                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(functionChannel.HierarchicalName, "SpNameSuffixColorRGB_B"));
                                    if (null != sp && functionChannel.ValueChanged("SpNameSuffixColorRGB_B", b))
                                    {
                                        sp.SendValue(b);
                                    }
                                }
                            }
                        }
                        catch
                        {
                            PrintMessageToDebugSp($"Exception handling Control value {c2.Type} of unit {unit.Id} of network {networkId}", true, false);
                        }
                    }
                }
            }
        }
        public override bool ShowInDataPointListWindow()
        {
            return true;
        }
        /// <summary>
        /// CasambiConnectionComponentInfoCreator builds the connection datapoints from this
        /// component and the supplied list.
        /// </summary>
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return CasambiConnectionComponentInfoCreator.Create(this, lst);
        }

        /// <summary>
        /// Central sink for log messages. A verboseOnly message is dropped unless Verbose is on. A
        /// message that passes goes to the Debug shared property, and when traceLog is set it also
        /// goes to SimpleTrace.Error with a "Casambi: " prefix. A message that is both verbose-only
        /// and trace-logged is therefore traced only in verbose mode.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog, bool verboseOnly)
        {
            if (!verboseOnly || Verbose)
            {
                var msg = message;
                if (null != _spOutDebug)
                {
                    _spOutDebug.SendValue(msg);
                }
                if (traceLog)
                {
                    SimpleTrace.Error("Casambi: " + message);
                }
            }
        }

        private void RuntimeValuesStore()
        {
        }

        private void RuntimeValuesLoad()
        {
        }

        /// <summary>
        /// Rebuilds every lookup dictionary from _Property_Channels in three passes. The first
        /// collects groups by ID, the second handles networks, units and group membership, and the
        /// third handles controls, which need the complete _ChannelsById to find their parent unit.
        /// _wireToNetworkMap is left alone, because it comes from the websocket connection. This
        /// must run before InitCasambi reads the network ids.
        /// </summary>
        private void FillChannelMap()
        {
            _UnitIdsByGroupId.Clear();
            _UnitIdsByAddress.Clear();
            _DeviceHierarchie.Clear();
            _NetworksByCasambiId.Clear();
            _FunctionHierarchie.Clear();
            _ChannelsById.Clear();

            // Group IDs must be unique. Add throws on a repeated ID, and this pass has no try, so
            // the exception leaves FillChannelMap.
            var groupsById = new Dictionary<int, CasambiChannel>();
            foreach (var candidateChannel in _Property_Channels.Values)
            {
                if (candidateChannel.ChannelType == ChannelType.Group)
                {
                    groupsById.Add(candidateChannel.ID, candidateChannel);
                }
            }

            // Each channel is handled in its own try. A duplicate key in any Add below throws and
            // skips the rest of that channel's steps, so the first channel with a given key keeps
            // it.
            foreach (var ch in _Property_Channels.Values)
            {
                try
                {
                    if (!_ChannelsById.ContainsKey(ch.ID))
                    {
                        _ChannelsById.Add(ch.ID, ch);
                    }
                    if (ch.ChannelType == ChannelType.Network)
                    {
                        _NetworksByCasambiId.Add(ch.CasambiId, ch);
                    }
                    else if (ch.ChannelType == ChannelType.Unit)
                    {
                        if (!_DeviceHierarchie.ContainsKey(ch.CasambiNetworkId))
                        {
                            _DeviceHierarchie.Add(ch.CasambiNetworkId, new Dictionary<int, CasambiChannel>());
                        }
                        // A unit whose CasambiId is not an integer is left out of
                        // _DeviceHierarchie, so neither polls nor events can update it, though its
                        // address and group mappings are still made.
                        if (Int32.TryParse(ch.CasambiId, out int cid))
                        {
                            // A duplicate unit id within one network throws here, so that unit's
                            // address and group entries below are not made either.
                            _DeviceHierarchie[ch.CasambiNetworkId].Add(cid, ch);
                        }

                        // The first unit with a given address wins, and commands for controls
                        // resolve their target unit through this entry.
                        if (!_UnitIdsByAddress.ContainsKey(ch.CasambiUnitAddress))
                        {
                            _UnitIdsByAddress.Add(ch.CasambiUnitAddress, ch.CasambiId);
                        }

                        //Get groups of unit
                        if (groupsById.ContainsKey(ch.ParentId))
                        {
                            // A unit whose ParentId is a group's ID is listed under that group's
                            // CasambiId. For example, a group with ID 5 and CasambiId "12" that
                            // has units "3" and "7" under it gives _UnitIdsByGroupId["12"] = ["3",
                            // "7"].
                            var tmpGroup = groupsById[ch.ParentId];
                            if (!_UnitIdsByGroupId.ContainsKey(tmpGroup.CasambiId))
                            {
                                _UnitIdsByGroupId.Add(tmpGroup.CasambiId, new List<string>());
                            }
                            _UnitIdsByGroupId[tmpGroup.CasambiId].Add(ch.CasambiId);
                        }

                    }
                }
                catch
                {

                }
            }


            // Third pass: each control is placed under its own CasambiNetworkId and its parent
            // unit's numeric CasambiId. A control whose parent is not a known channel, or whose
            // parent id is not an integer, is skipped, and a second control of the same type under
            // one unit throws and is dropped.
            foreach (var ch in _Property_Channels.Values)
            {
                try
                {
                    if (ch.ChannelType == ChannelType.Control)
                    {
                        CasambiChannel tmpParent = null;
                        if (_ChannelsById.ContainsKey(ch.ParentId))
                        {
                            tmpParent = _ChannelsById[ch.ParentId];
                        }
                        else
                        {
                            continue;
                        }

                        if (!_FunctionHierarchie.ContainsKey(ch.CasambiNetworkId))
                        {
                            _FunctionHierarchie.Add(ch.CasambiNetworkId, new Dictionary<int, Dictionary<string, CasambiChannel>>());
                        }
                        if (Int32.TryParse(tmpParent.CasambiId, out int cid))
                        {
                            if (!_FunctionHierarchie[ch.CasambiNetworkId].ContainsKey(cid))
                            {
                                _FunctionHierarchie[ch.CasambiNetworkId].Add(cid, new Dictionary<string, CasambiChannel>());
                            }
                            // Controls are keyed by CasambiType; UpdateUnitDatapoints looks them up
                            // by the control type string, so the two have to match (for example
                            // "Dimmer" or "CCT").
                            _FunctionHierarchie[ch.CasambiNetworkId][cid].Add(ch.CasambiType, ch);
                        }
                    }
                }
                catch
                {

                }
            }
        }

        public override bool IsConnection()
        {
            return true;
        }
        #endregion
    }
}

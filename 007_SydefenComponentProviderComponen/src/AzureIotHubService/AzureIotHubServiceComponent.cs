/*
 * Connects to an IoT hub service through a wrapper, watches each configured device channel for
 * messages, and publishes each message both as a raw text payload and as typed values read from
 * its JSON into shared properties. Commands written into per-device command shared properties go
 * out to that device as message payloads. The device channels, device structures, commands,
 * connection settings and on/off flag are stored as component properties. Device structure entries
 * are built into a tree of nodes keyed by ID. FillChannelMap rebuilds the name lookups from the
 * current channels, commands and tree, so it must run after any of these change. Connecting and
 * cleanup run on background tasks, started at startup, on turn-off, dispose, simulation-off and
 * when the Sp_DriverOnOff value changes.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentModel.Unit;
using Sydefen.Definitions;
using Sydefen.Definitions.AzureIotHubService;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Utils;
using Sydefen.Utils.ComponentModel;
using Sydefen.Utils.Conversion;
using Sydefen.ComponentUtils.AzureIotHub.Service;

namespace Sydefen.ComponentProvider.Components.AzureIotHubService
{
    /// <summary>
    /// Component to interact with Azure IoT Hub (Service)
    /// </summary>
    public class AzureIotHubServiceComponent : SydefenComponent
    {
        /// <summary>
        /// Created anew on each run of InitAzureIotHubService, so it stays null until the first
        /// init. CleanUp detaches the event handlers but keeps the reference.
        /// </summary>
        private AzureIotHubServiceWrapper _azureIotHubService;
        /// <summary>
        /// Written by the init and cleanup tasks on other threads. volatile makes each read see the
        /// latest write.
        /// </summary>
        private volatile bool _connected;
        /// <summary>
        /// When false, PrintMessageToDebugSp drops messages flagged verboseOnly. Only
        /// SPHandler_DebugVerbose sets it, so verbose output is off until that input receives true.
        /// </summary>
        private bool Verbose;

        /// <summary>
        /// Each property wrapper casts the stored value registered under the same key in
        /// InitStaticProperties, so the key strings in both places must match.
        /// </summary>
        public AzureIotHubServiceChannelList _Property_Channels
        {
            get { return (AzureIotHubServiceChannelList)GetValue("Channels"); }
            set { SetValue("Channels", value); }
        }

        public DeviceStructureChannelList _Property_DeviceStructureChannels
        {
            get { return (DeviceStructureChannelList)GetValue("DeviceStructures"); }
            set { SetValue("DeviceStructures", value); }
        }

        public CommandChannelList _Property_CommandChannels
        {
            get { return (CommandChannelList)GetValue("Commands"); }
            set { SetValue("Commands", value); }
        }

        public AzureIotHubServiceConnectionConfig _Property_Connection
        {
            get { return (AzureIotHubServiceConnectionConfig)GetValue("Connection"); }
            set { SetValue("Connection", value); }
        }

        /// <summary>
        /// Persisted on/off setting. The runtime switch DriverActivated is copied from it in
        /// AfterLoad, TurnOn and TriggerDriverOnOff.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get { return (bool)GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }

        /// <summary>
        /// Runtime on/off state that gates startup init and outgoing commands. The Sp_DriverOnOff
        /// handler changes it without writing back to the DriverOnOff property.
        /// </summary>
        private bool DriverActivated = true;

        /// <summary>
        /// Device channel name to channel ID as text. On duplicate names FillChannelMap keeps the
        /// first channel.
        /// </summary>
        private Dictionary<string, string> MappingNameToId = new Dictionary<string, string>();
        /// <summary>
        /// OnMessage looks up the incoming device ID here, so a channel's Name has to equal the
        /// hub's device ID for its messages to be processed.
        /// </summary>
        private Dictionary<string, AzureIotHubServiceChannel> MappingNameToChannel = new Dictionary<string, AzureIotHubServiceChannel>();
        /// <summary>
        /// Keyed by the command shared-property name built by GetSpNameFromCommand.
        /// SpHandler_CommandTriggerReceived uses it to find the target device.
        /// </summary>
        private Dictionary<string, AzureIotHubServiceChannel> MappingSpNameToDeviceChannel = new Dictionary<string, AzureIotHubServiceChannel>();
        /// <summary>
        /// Same keys as MappingSpNameToDeviceChannel. It supplies the command whose payload
        /// template gets sent.
        /// </summary>
        private Dictionary<string, CommandChannel> MappingSpNameToCommandChannel = new Dictionary<string, CommandChannel>();
        /// <summary>
        /// Only top-level structure nodes (ParentId -1), keyed by ID. A channel's DeviceTypeId
        /// selects its entry, so the key and the node's Id are the same number.
        /// </summary>
        private Dictionary<int, HierarchicalDeviceStructure> DeviceStructures = new Dictionary<int, HierarchicalDeviceStructure>();
        /// <summary>
        /// Every built node, top-level and nested, keyed by ID. AddToDeviceStructureWithParents
        /// uses it to find a parent node when attaching a child.
        /// </summary>
        private Dictionary<int, HierarchicalDeviceStructure> DeviceStructuresFlat = new Dictionary<int, HierarchicalDeviceStructure>();
        /// <summary>
        /// Raw configuration entries keyed by ID. This lets a child whose parent appears later in
        /// the list build that parent first.
        /// </summary>
        private Dictionary<int, DeviceStructureChannel> DeviceStructureChannelsFlat = new Dictionary<int, DeviceStructureChannel>();

        #region Init
        /// <inheritdoc />
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            // Registers the persisted configuration properties with their empty defaults. The
            // _Property_ wrappers above read and write these by key.
            AddProperty("Channels", typeof(AzureIotHubServiceChannelList), 0, new AzureIotHubServiceChannelList());
            AddProperty("DeviceStructures", typeof(DeviceStructureChannelList), 0, new DeviceStructureChannelList());
            AddProperty("Commands", typeof(CommandChannelList), 0, new CommandChannelList());
            AddProperty("Connection", typeof(AzureIotHubServiceConnectionConfig), 0, new AzureIotHubServiceConnectionConfig());
            AddProperty("DriverOnOff", typeof(bool), 0, false); //Steuerobjekt

            // Steuerobjekt für Ein- und Ausschalten des Treibers
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(
                GetID,
                "Sp_DriverOnOff",
                typeof(DataPointBooleanValue),
                new[] { typeof(bool), typeof(DataPointBooleanValue) },
                SPHandler_DriverOnOff);

            // Text output that every PrintMessageToDebugSp call writes to.
            _spOutDebug = SharedProperties.AddSharedProperty(
                GetID,
                "Debug",
                typeof(string));

            // Accepts a plain bool or a DataPointBooleanValue and routes it to
            // SPHandler_DebugVerbose.
            _spInVerbose = SharedProperties.AddSharedProperty(
                GetID,
                "DebugVerbose",
                new[] { typeof(bool), typeof(DataPointBooleanValue) },
                SPHandler_DebugVerbose);

            // Connection status output. It is set to null while init starts and after cleanup,
            // then to true or false once InitAzureIotHubService finishes.
            _spOutState = SharedProperties.AddSharedProperty(
                GetID,
                "State",
                typeof(bool));

            // Hands the channel list a reference to the connection config. AfterLoad,
            // TriggerConnection and TriggerChannelsChanged repeat this so the list tracks the
            // current config.
            _Property_Channels.Connection = _Property_Connection;
        }

        private SharedProperty _spOutDebug;
        private SharedProperty _spInVerbose;
        private SharedProperty _spOutState;
        private SharedProperty _spInOutDriverOnOff;

        /// <inheritdoc />
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            // Clears the status before any connection attempt, so a stale true from earlier isn't
            // shown.
            _spOutState.SendValue(null);

            // Connects only when the driver is active. The task keeps this startup callback from
            // waiting on the hub. InitAzureIotHubService catches its own exceptions and reports
            // them through State and Debug.
            if (DriverActivated)
            {
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    InitAzureIotHubService();
                });
            }

            // Publishes the loaded on/off state so the Sp_DriverOnOff output matches
            // DriverActivated right after startup.
            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated));
        }

        /// <inheritdoc />
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // Builds a display name for dynamic shared properties. Null or empty input leaves
            // spinf untouched.
            if (string.IsNullOrEmpty(spName) || spinf == null)
                return;

            var sp = SharedProperties.GetSharedPropertyByInternalName(spName);
            try
            {
                // Names ending in _Payload or _Connected get a translated suffix. For example,
                // "Dev1_Payload" becomes "Dev1#" followed by the resource text for the raw payload
                // suffix.
                if (spName.EndsWith("_Payload"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_Payload", "AzureIotHubService.SpNameSuffix_RawPayload");
                }
                else if (spName.EndsWith("_Connected"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_Connected", "AzureIotHubService.SpNameSuffix_Connected");
                }

                // Replaces the folder markers inside the raw spName, not the name set above. A
                // name that matches both a suffix and a folder marker ends up with only the folder
                // translation.
                if (spName.Contains("Folder_Data"))
                {
                    spinf.DisplayName = spName.Replace("Folder_Data", PDRes.GetString("AzureIotHubService.SpNameFolder_Data"));
                }
                else if (spName.Contains("Folder_Commands"))
                {
                    spinf.DisplayName = spName.Replace("Folder_Commands", PDRes.GetString("AzureIotHubService.SpNameFolder_Commands"));
                }
            }
            catch
            {
            }

            // Copies the result onto the live shared property only when a display name was
            // produced.
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Keeps everything before the last underscore, then appends '#' and the translated suffix.
        /// For example, "Pump_A_Connected" becomes "Pump_A#" plus the resource text. A name with no
        /// underscore gives position -1, and Substring throws; the catch then logs the exception
        /// and returns spName unchanged.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string result;
            try
            {
                var pos = spName.LastIndexOf("_", StringComparison.Ordinal);
                result = spName.Substring(0, pos) + "#";
                result += PDRes.GetString(resKeySuffix);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                result = spName;
            }

            return result;
        }

        /// <summary>
        /// Runs on a background task. It creates a new wrapper from the current connection config,
        /// subscribes to its events and requests monitoring for every channel. Any exception along
        /// the way leaves _connected false and reports it on Debug and in the trace.
        /// </summary>
        private void InitAzureIotHubService()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            var ticks = Environment.TickCount;
            try
            {
                // Null on State marks the connection attempt as in progress.
                _spOutState.SendValue(null);

                // Create the Azure IoT Hub ServiceClient instance using the connection string
                _azureIotHubService = new AzureIotHubServiceWrapper(_Property_Connection.ServiceConnectionString, _Property_Connection.ProtocolGateway);

                // subscribe to monitor device messages
                _azureIotHubService.OnDebugMessage += OnDebugMessage;
                // The handlers are attached before monitoring starts, so messages that arrive as
                // soon as a device is monitored are already handled.
                _azureIotHubService.OnMessage += OnMessage;

                // MonitorDevices contains no await and so runs to the end here. Monitoring is
                // requested for every channel before _connected is set.
                MonitorDevices();
                // Set even when individual Monitor calls returned false. Those failures appear
                // only on the Debug output.
                _connected = true;
                PrintMessageToDebugSp("Init done.");
            }
            catch (Exception e)
            {
                _connected = false;
                PrintMessageToDebugSp("Error initializing AzureIotHubService: " + e.Message);
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + e.Message);
            }

            // Publishes true or false as the result of this attempt, replacing the null sent at
            // the start.
            _spOutState.SendValue(_connected);

            // Reports elapsed time as the difference of two Environment.TickCount readings, in
            // milliseconds.
            SimpleTrace.Info($"Component Init done: {Name} -> {(Environment.TickCount - ticks)}ms");
        }

        private void OnDebugMessage(AzureIotHubServiceWrapper.DebugMessageEventArgs args)
        {
            // Wrapper diagnostics are shown only while Verbose is on.
            PrintMessageToDebugSp($"Debug Message -> {args.info}", verboseOnly: true);
        }

        private void OnMessage(AzureIotHubServiceWrapper.MessageEventArgs args)
        {
            PrintMessageToDebugSp($"Message received for device {args.DeviceId} -> {args.MessageInfoString}", verboseOnly: true);
            // Messages from devices that match no configured channel name are logged (when
            // verbose) and otherwise ignored.
            if (MappingNameToChannel.ContainsKey(args.DeviceId))
            {
                // The message body is decoded as UTF-8 text and used both as the raw payload and
                // as the JSON source.
                var data = System.Text.Encoding.UTF8.GetString(args.EventData.GetBytes());
                var ch = MappingNameToChannel[args.DeviceId];
                // The raw text goes to the channel's _Payload property, which
                // InitDynamicProperties creates for every channel.
                var sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "_Payload"));
                if (sp != null)
                {
                    sp.SendValue(data);
                }
                // Typed values are extracted only when the channel's DeviceTypeId names a
                // top-level structure.
                if (DeviceStructures.ContainsKey(ch.DeviceTypeId))
                {
                    var eventStructure = DeviceStructures[ch.DeviceTypeId];
                    try
                    {
                        // A body that is not a JSON object throws here. The catch below reports it
                        // on Debug and in the trace, and no typed values are sent.
                        var jsonBase = JObject.Parse(data);
                        // Each child name of the top-level node is passed to SelectToken as a JSON
                        // path, and names missing from the message are skipped. For example, child
                        // "temp" on {"temp":21.5} yields the token 21.5.
                        foreach (var elem in eventStructure.Subitems)
                        {
                            var jsonBaseToken = jsonBase.SelectToken(elem.Name);
                            if (jsonBaseToken != null)
                            {
                                SetSpForDeviceStructureElement(ch, elem, jsonBaseToken);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        PrintMessageToDebugSp($"Exception parsing message of device {ch.Name}: {data} -> {ExceptionHelper.GetaAllMessages(e)}", traceLog: true);
                    }
                }
            }
        }

        /// <summary>
        /// Walks the structure tree and the JSON tree together. Folder and Message nodes narrow the
        /// token to each child's name and recurse. Any other node is a leaf whose token is
        /// converted to the node's type and sent to its value property.
        /// </summary>
        private void SetSpForDeviceStructureElement(AzureIotHubServiceChannel ch, HierarchicalDeviceStructure structureElement, JToken jsonBaseToken)
        {
            if (structureElement.Type == DeviceStructureChannelType.Folder || structureElement.Type == DeviceStructureChannelType.Message)
            {
                foreach (var elem in structureElement.Subitems)
                {
                    var jsonLocToken = jsonBaseToken.SelectToken(elem.Name);
                    if (jsonLocToken != null)
                    {
                        SetSpForDeviceStructureElement(ch, elem, jsonLocToken);
                    }
                }
            }
            else
            {
                // The property name is built from the channel name and the node's FQN, for example
                // "Data#temp". This is the same call AddSpsWithSubitems uses, so both sides
                // resolve to the same property.
                var sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetDeviceValueSpNameFromChannelName(ch.Name, structureElement.FQN, "_Value"));
                if (sp == null)
                {
                    PrintMessageToDebugSp("Can not find datapoint for device " + ch.Name + " and structure element " + structureElement.FQN, traceLog: true);
                    return;
                }
                // Stays null when conversion throws or the leaf type matches none of the branches.
                // The null is still sent to the property.
                object val = null;
                try
                {
                    if (structureElement.Type == DeviceStructureChannelType.Bool)
                    {
                        // Convert.ToBoolean accepts a JSON boolean, a number (non-zero is true) or
                        // the strings "true" and "false". Any other text throws and is reported
                        // below.
                        val = Convert.ToBoolean(jsonBaseToken.Value<object>());
                    }
                    else if (structureElement.Type == DeviceStructureChannelType.Double)
                    {
                        val = Convert.ToDouble(jsonBaseToken.Value<object>());
                    }
                    else if (structureElement.Type == DeviceStructureChannelType.Int)
                    {
                        // A JSON float is rounded to the nearest whole number, with ties going to
                        // the even neighbour. For example, 3.7 becomes 4 and 2.5 becomes 2.
                        val = Convert.ToInt64(jsonBaseToken.Value<object>());
                    }
                    else if (structureElement.Type == DeviceStructureChannelType.String)
                    {
                        val = Convert.ToString(jsonBaseToken.Value<object>());
                    }
                    else if (structureElement.Type == DeviceStructureChannelType.ULongInt)
                    {
                        // A negative number throws OverflowException here, so the property
                        // receives null.
                        val = Convert.ToUInt64(jsonBaseToken.Value<object>());
                    }
                }
                catch (Exception e)
                {
                    PrintMessageToDebugSp($"Exception converting value for {ch.Name} and structure element {structureElement.FQN}. Value was {jsonBaseToken} : {e.Message}", traceLog: true);
                }

                sp.SendValue(val);
            }
        }

        /// <summary>
        /// Asks the wrapper to monitor each configured channel by name and reports each result on
        /// Debug. It has no await, so it runs entirely on the caller's thread.
        /// </summary>
        private async void MonitorDevices()
        {
            foreach (var ch in _Property_Channels.Values)
            {
                if (_azureIotHubService.Monitor(ch.Name))
                {
                    PrintMessageToDebugSp($"Monitoring of device {ch.Name} done.");
                }
                else
                {
                    PrintMessageToDebugSp($"Monitoring of device {ch.Name} failed.");
                }
            }
            PrintMessageToDebugSp("Monitoring of devices finished.");
        }

        /// <summary>
        /// Cancels monitoring for every channel in the current channel list.
        /// </summary>
        private async void CancelMonitorDevices()
        {
            foreach (var ch in _Property_Channels.Values)
            {
                _azureIotHubService.CancelMonitor(ch.Name);
            }
        }

        /// <inheritdoc />
        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        /// <inheritdoc />
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            // The connection datapoint info is built entirely by
            // AzureIotHubServiceConnectionComponentInfoCreator.
            return AzureIotHubServiceConnectionComponentInfoCreator.Create(this, lst);
        }
        #endregion

        #region _spOut & Debug
        /// <summary>
        /// Writes to the Debug output when it exists. traceLog also logs the text as an error, and
        /// verboseOnly messages are dropped unless Verbose is on.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog = false, bool verboseOnly = false)
        {
            if (verboseOnly && !Verbose)
                return;

            var mes = message;
            if (this._spOutDebug != null)
            {
                this._spOutDebug.SendValue(mes);
            }

            if (traceLog)
            {
                SimpleTrace.Error("AzureIotHubService: " + message);
            }
        }

        /// <summary>
        /// erneutes Setzen des Modulstatus
        /// </summary>
        private void RuntimeValuesStore() { }

        /// <summary>
        /// übernimmt die SPs vom letztem Lauf
        /// </summary>
        private void RuntimeValuesLoad() { }
        #endregion

        #region Dynamic SharedPropereties and Channels
        /// <summary>
        /// Rebuilds the structure tree from a flat configuration list in three passes. It clears
        /// all three maps, indexes the raw entries by ID, builds top-level nodes (ParentId -1) with
        /// their Name as FQN, then attaches every other entry under its parent. A repeated ID makes
        /// a dictionary Add throw.
        /// </summary>
        private void CreateDeviseStructureHierarchie(DeviceStructureChannelList list)
        {
            DeviceStructures.Clear();
            DeviceStructuresFlat.Clear();
            DeviceStructureChannelsFlat.Clear();
            foreach (var ch in list.Values)
            {//first add everything to Flat lists so adding hierarchy is easy to implement
                DeviceStructureChannelsFlat.Add(ch.ID, ch);
            }
            foreach (var ch in list.Values)
            {
                var newElem = new HierarchicalDeviceStructure
                {
                    DeviceId = ch.RootId,
                    Id = ch.ID,
                    Name = ch.Name,
                    FQN = ch.Name,
                    Type = ch.ChannelType,
                    Subitems = new List<HierarchicalDeviceStructure>()
                };
                // Top-level nodes go into both maps, so children in the next pass can find them as
                // parents.
                if (ch.ParentId == -1)
                {
                    DeviceStructures.Add(ch.ID, newElem);
                    DeviceStructuresFlat.Add(ch.ID, newElem);
                }
            }
            foreach (var ch in list.Values)
            {
                var newElem = new HierarchicalDeviceStructure
                {
                    DeviceId = ch.RootId,
                    Id = ch.ID,
                    Name = ch.Name,
                    Type = ch.ChannelType,
                    Subitems = new List<HierarchicalDeviceStructure>()
                };
                // Non-top-level entries are attached through AddToDeviceStructureWithParents,
                // which builds any missing ancestors first.
                if (ch.ParentId != -1)
                {
                    AddToDeviceStructureWithParents(ch);
                }
            }
        }

        /// <summary>
        /// Attaches one entry under its parent node. It recurses up the chain when the parent is
        /// configured but not yet built. For example, root "Data" (ID 1) and child "temp" (ID 2,
        /// parent 1) give the FQN "Data#temp". An entry whose ParentId is not in the list is
        /// indexed without a parent and keeps a null FQN.
        /// </summary>
        private void AddToDeviceStructureWithParents(DeviceStructureChannel structureChannel)
        {

            var newHierarchicChannel = new HierarchicalDeviceStructure
            {
                DeviceId = structureChannel.RootId,
                Id = structureChannel.ID,
                Name = structureChannel.Name,
                Type = structureChannel.ChannelType,
                Subitems = new List<HierarchicalDeviceStructure>()
            };
            if (!DeviceStructuresFlat.ContainsKey(structureChannel.ParentId) && DeviceStructureChannelsFlat.ContainsKey(structureChannel.ParentId))
            {
                AddToDeviceStructureWithParents(DeviceStructureChannelsFlat[structureChannel.ParentId]);
            }
            if (DeviceStructuresFlat.ContainsKey(structureChannel.ParentId))
            {
                newHierarchicChannel.FQN = DeviceStructuresFlat[structureChannel.ParentId].FQN + "#" + newHierarchicChannel.Name;
                DeviceStructuresFlat[structureChannel.ParentId].Subitems.Add(newHierarchicChannel);
            }
            // Only the first node built for an ID is indexed, so children attached later hang
            // under that instance.
            if (!DeviceStructuresFlat.ContainsKey(structureChannel.ID))
            {
                DeviceStructuresFlat.Add(structureChannel.ID, newHierarchicChannel);
            }
        }
        /// <summary>
        /// Creates one value property per leaf below the given node. The .NET types created here
        /// (bool, double, Int64, string, ulong) match the conversions in
        /// SetSpForDeviceStructureElement, and both must change together. Leaves of any other type
        /// get no property.
        /// </summary>
        private void AddSpsWithSubitems(AzureIotHubServiceChannel ch, HierarchicalDeviceStructure hierarchicalDeviceStructure)
        {
            if (hierarchicalDeviceStructure.Type == DeviceStructureChannelType.Folder || hierarchicalDeviceStructure.Type == DeviceStructureChannelType.Message)
            {
                foreach (var structureElement in hierarchicalDeviceStructure.Subitems)
                {
                    AddSpsWithSubitems(ch, structureElement);
                }
            }
            else  if (hierarchicalDeviceStructure.Type == DeviceStructureChannelType.Bool)
            {
                SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetDeviceValueSpNameFromChannelName(ch.Name, hierarchicalDeviceStructure.FQN, "_Value"),
                    typeof(bool));
            }
            else  if (hierarchicalDeviceStructure.Type == DeviceStructureChannelType.Double)
            {
                SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetDeviceValueSpNameFromChannelName(ch.Name, hierarchicalDeviceStructure.FQN, "_Value"),
                    typeof(double));
            }
            else  if (hierarchicalDeviceStructure.Type == DeviceStructureChannelType.Int)
            {
                SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetDeviceValueSpNameFromChannelName(ch.Name, hierarchicalDeviceStructure.FQN, "_Value"),
                    typeof(Int64));
            }
            else  if (hierarchicalDeviceStructure.Type == DeviceStructureChannelType.String)
            {
                SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetDeviceValueSpNameFromChannelName(ch.Name, hierarchicalDeviceStructure.FQN, "_Value"),
                    typeof(String));
            }
            else  if (hierarchicalDeviceStructure.Type == DeviceStructureChannelType.ULongInt)
            {
                SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetDeviceValueSpNameFromChannelName(ch.Name, hierarchicalDeviceStructure.FQN, "_Value"),
                    typeof(ulong));
            }
        }

        /// <inheritdoc />
        public override void AfterLoad()
        {
            // Copies the SPID of a shared property whose internal name equals a channel's name
            // into that channel's configuration.
            base.AfterLoad();
            foreach (var value in _Property_Channels.Values)
            {
                var sp = SharedProperties.GetSharedPropertyByInternalName(value.Name);
                if (sp != null)
                {
                    value.SPID = sp.SPID;
                }
            }
            // Restores the runtime switch from the persisted setting before anything else reads
            // it.
            DriverActivated = _Property_DriverOnOff;
            RuntimeValuesLoad();
            // The command lookups depend on DeviceStructures. If the tree hasn't been built yet,
            // they stay empty until FillChannelMap runs again.
            FillChannelMap();
            _Property_Channels.Connection = _Property_Connection;
            _Property_Channels.DeviceStructure = DeviceStructures;
            _Property_CommandChannels.DeviceStructure = DeviceStructures;
        }

        /// <summary>
        /// Builds the structure tree first, because the properties below depend on it. Then it
        /// creates, per channel, the _Payload text property, one value property per leaf of the
        /// channel's device type, and one command property per compatible command, each routed to
        /// SpHandler_CommandTriggerReceived.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            CreateDeviseStructureHierarchie(_Property_DeviceStructureChannels);
            foreach (var ch in _Property_Channels.Values)
            {
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "_Payload"), typeof(string));
                if (DeviceStructures.ContainsKey(ch.DeviceTypeId))
                {
                    AddSpsWithSubitems(ch, DeviceStructures[ch.DeviceTypeId]);
                    foreach (var command in _Property_CommandChannels.Values)
                    {
                        // The root's Id equals ch.DeviceTypeId, because DeviceStructures is keyed
                        // by ID. For example, DeviceTypeId 5 enables every command whose
                        // CompatibleDeviceTypeIds contains 5.
                        if (command.CompatibleDeviceTypeIds.Contains(DeviceStructures[ch.DeviceTypeId].Id))
                        {
                            SharedProperties.AddSharedProperty(GetID,
                                HelperFunctions.GetSpNameFromCommand(ch.Name, command.Name),
                                null,
                                command.GetTypeReceiving(),
                                SpHandler_CommandTriggerReceived);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hands the new channel list, the current lists, the structure tree, the command handler
        /// and the property collection to the trimmer. Any exception is logged and turned into
        /// false, which TriggerChannelsChanged returns as the trigger result.
        /// </summary>
        private bool SetDynamicSharedProperties(AzureIotHubServiceChannelList newList)
        {
            var retVal = true;
            try
            {
                AzureIotHubServiceDevicesSharedPropertyCandidateListTrimmer.Trim(
                    GetID,
                    DeviceStructures,
                    _Property_CommandChannels,
                    SpHandler_CommandTriggerReceived,
                    SharedProperties,
                    newList,
                    _Property_Channels,
                    ComponentCommunicationFacade.Singleton);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                retVal = false;
            }

            return retVal;
        }

        private bool SetDynamicSharedProperties_CommandChannels(CommandChannelList newList)
        {
            var retVal = true;
            try
            {
                AzureIotHubServiceCommandsSharedPropertyCandidateListTrimmer.Trim(
                    GetID,
                    _Property_Channels,
                    DeviceStructures,
                    SpHandler_CommandTriggerReceived,
                    SharedProperties,
                    newList,
                    _Property_CommandChannels,
                    ComponentCommunicationFacade.Singleton);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Receives both the tree from before the change and the freshly rebuilt one. The caller
        /// must therefore run CreateDeviseStructureHierarchie before this.
        /// </summary>
        private bool SetDynamicSharedProperties_DeviceStructures(DeviceStructureChannelList newList, Dictionary<int, HierarchicalDeviceStructure> deviceStructuresOld)
        {
            var retVal = true;
            try
            {
                AzureIotHubServiceDeviceStructuresSharedPropertyCandidateListTrimmer.Trim(
                    GetID,
                    _Property_Channels,
                    deviceStructuresOld,
                    DeviceStructures,
                    SharedProperties,
                    newList,
                    _Property_DeviceStructureChannels,
                    ComponentCommunicationFacade.Singleton);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Sends a command to a device. It does nothing while the driver is off or before the first
        /// init has created the wrapper. The device and command are found through the maps keyed by
        /// the property's Name. Every "&lt;VALUE&gt;" in the command template is replaced with the
        /// incoming value's text. For example, "{\"set\":&lt;VALUE&gt;}" with 42 becomes
        /// "{\"set\":42}".
        /// </summary>
        private void SpHandler_CommandTriggerReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if ((DriverActivated) && (_azureIotHubService != null))
            {
                if (MappingSpNameToDeviceChannel.ContainsKey(sharedProperty.Name))
                {
                    var ch = MappingSpNameToDeviceChannel[sharedProperty.Name];
                    if (MappingSpNameToCommandChannel.ContainsKey(sharedProperty.Name))
                    {
                        var cmd = MappingSpNameToCommandChannel[sharedProperty.Name];
                        var payload = cmd.Command;
                        if (payload.Contains("<VALUE>"))
                        {
                            payload = payload.Replace("<VALUE>", value.ToString());
                        }
                        _azureIotHubService.SendMessage(ch.Name, payload, false);
                    }
                }
            }
        }

        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Non-boolean inputs are ignored, and Verbose keeps its previous value.
            if (SydefenValueChecker.IsBoolean(value))
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
        }

        #endregion

        #region SydefenComponent Interface
        /// <inheritdoc />
        public override void Dispose()
        {
            // Cleanup runs on a background task, and base.Dispose is called without waiting for
            // it. SimulationOff and TurnOff use the same pattern.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                CleanUp();
            });

            base.Dispose();
        }


        /// <summary>
        /// Das Modul wird im Simulator beim Deaktivieren aufgerufen.
        /// Bitte dafür sorgen, dass die Hardwareanbindung getrennt wird.
        /// Also TCP-Ports, DLLs wie WSMBT, Zeitschleifen etc. sauber trennen.
        /// </summary>
        public override void SimulationOff()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                CleanUp();
            });

            base.SimulationOff();
        }
        
        /// <inheritdoc />
        public override void TurnOn()
        {
            base.TurnOn();
            // Only re-reads the persisted switch. The connection itself starts in
            // SendValuesAfterAllComponentsAreTurnedOn.
            DriverActivated = _Property_DriverOnOff;
        }

        /// <inheritdoc />
        public override void TurnOff()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                CleanUp();
            });

            base.TurnOff();
        }
        #endregion

        #region Handler SPs and Triggers

        /// <inheritdoc />
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The base class handles its own properties first. Only when it returns false are this
            // component's property names checked, and unknown names return false.
            var retVal = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!retVal)
            {
                if (sInternalPropertyName == "Channels")
                {
                    retVal = TriggerChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DeviceStructures")
                {
                    retVal = TriggerDeviceStructures(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Commands")
                {
                    retVal = TriggerCommands(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Connection")
                {
                    retVal = TriggerConnection(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DriverOnOff")
                {
                    retVal = TriggerDriverOnOff(value, ref errorMessage);
                }
            }

            return retVal;
        }

        private bool TriggerDeviceStructures(object Value, ref string ErrorMessage)
        {
            bool bRet = false;
            try
            {
                var newList = (DeviceStructureChannelList)Value;
                // The old tree is copied because the rebuild clears the same dictionary instance
                // that the channel and command lists reference. The trimmer needs the old and new
                // tree side by side.
                var oldList = new Dictionary<int, HierarchicalDeviceStructure>(DeviceStructures);
                CreateDeviseStructureHierarchie(newList);
                bRet = SetDynamicSharedProperties_DeviceStructures(newList, oldList);
                _Property_Channels.DeviceStructure = DeviceStructures;
                _Property_CommandChannels.DeviceStructure = DeviceStructures;
                // Command compatibility depends on the top-level nodes, so the lookups are rebuilt
                // after the tree changes.
                FillChannelMap();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRet;
        }

        private bool TriggerCommands(object Value, ref string ErrorMessage)
        {
            bool bRet = false;
            try
            {
                var newList = (CommandChannelList)Value;
                // The trimmer is called before the lookups are rebuilt, so FillChannelMap sees
                // whatever the trimmer left in the command list.
                bRet = SetDynamicSharedProperties_CommandChannels(newList);
                _Property_CommandChannels.DeviceStructure = DeviceStructures;
                FillChannelMap();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bRet;
        }

        /// <summary>
        /// Trigger um Konfigurationsanderungen via Beamer vorzunehmen
        /// </summary>
        /// <param name="Value">die neue Konfiguration</param>
        /// <param name="ErrorMessage">Fehlermeldung im Falle eines Fehlers</param>
        /// <returns>true - im Falle von Erfolg</returns>
        public bool TriggerConnection(object Value, ref string ErrorMessage)
        {
            bool bRet = false;
            try
            {

                // Only stores the new config. An existing wrapper keeps the connection string it
                // was created with until InitAzureIotHubService runs again.
                _Property_Connection = (AzureIotHubServiceConnectionConfig)Value;
                _Property_Channels.Connection = _Property_Connection;

                bRet = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRet;
        }

        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool bRet = false;

            try
            {
                // Updates both the persisted and the runtime flag but does not connect or
                // disconnect. Only the Sp_DriverOnOff handler starts init or cleanup. A value
                // Convert.ToBoolean rejects returns false along with the exception message.
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                DriverActivated = _Property_DriverOnOff;

                bRet = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRet;
        }

        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            bool bRet = false;
            try
            {
                var newList = (AzureIotHubServiceChannelList)Value;
                // Shared properties are adjusted first, then the list gets the current connection
                // and tree again and the lookups are rebuilt.
                bRet = SetDynamicSharedProperties(newList);
                _Property_Channels.Connection = _Property_Connection;
                _Property_Channels.DeviceStructure = DeviceStructures;
                FillChannelMap();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRet;
        }
        #endregion

        #region Utility Methods

        /// <summary>
        /// Acts only on a change of state. false to true starts InitAzureIotHubService, true to
        /// false starts CleanUp, and receiving the current value again only re-sets the flag. The
        /// persisted DriverOnOff property is left unchanged.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                var val = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                if (val == true && DriverActivated == false)
                {
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        InitAzureIotHubService();
                    });
                }
                else if (val == false && DriverActivated == true)
                {
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        CleanUp();
                    });
                }

                DriverActivated = val;
            }
        }

        /// <summary>
        /// Cancels monitoring, detaches the message handlers, marks the driver disconnected and
        /// clears State. Exceptions are logged at info level, and the Debug message is sent even
        /// when one occurred.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            var ticks = Environment.TickCount;
            try
            {
                if (_azureIotHubService != null)
                {
                    CancelMonitorDevices();
                    _azureIotHubService.OnDebugMessage -= OnDebugMessage;
                    _azureIotHubService.OnMessage -= OnMessage;
                }

                _connected = false;
                if (_spOutState != null)
                {
                    _spOutState.SendValue(null);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + e.Message);
            }

            SimpleTrace.Info($"Component CleanUp done: {Name} -> {(Environment.TickCount - ticks)}ms");

            PrintMessageToDebugSp("Clean up done.");
        }

        /// <inheritdoc />
        public override bool IsConnection()
        {
            return true;
        }

        /// <inheritdoc />
        public override int GetComponentLicenseValue()
        {
            return 500;
        }

        /// <summary>
        /// initialisert das Mapping zwischen Kanalnummer und Name indem das Datenobjekt CB_Channels dafür genutzt wird
        /// </summary>
        private void FillChannelMap()
        {
            // Rebuilds all four lookups from scratch. For example, channel "Dev1" with
            // DeviceTypeId 5 and command "Reset" compatible with 5 adds the key
            // GetSpNameFromCommand("Dev1","Reset") to both command maps. Those two maps use Add,
            // so a repeated key throws ArgumentException.
            MappingSpNameToDeviceChannel.Clear();
            MappingSpNameToCommandChannel.Clear();
            MappingNameToId.Clear();
            MappingNameToChannel.Clear();
            foreach (var ch in _Property_Channels.Values)
            {
                if (!MappingNameToId.ContainsKey(ch.Name))
                {
                    MappingNameToId.Add(ch.Name, ch.ID.ToString());
                }
                if (!MappingNameToChannel.ContainsKey(ch.Name))
                {
                    MappingNameToChannel.Add(ch.Name, ch);
                }
                if (DeviceStructures.ContainsKey(ch.DeviceTypeId))
                {
                    foreach (var cmd in _Property_CommandChannels.Values)
                    {
                        if (cmd.CompatibleDeviceTypeIds.Contains(DeviceStructures[ch.DeviceTypeId].Id))
                        {
                            MappingSpNameToCommandChannel.Add(HelperFunctions.GetSpNameFromCommand(ch.Name, cmd.Name), cmd);
                            MappingSpNameToDeviceChannel.Add(HelperFunctions.GetSpNameFromCommand(ch.Name, cmd.Name), ch);
                        }
                    }
                }
            }
        }
        #endregion
    }
}

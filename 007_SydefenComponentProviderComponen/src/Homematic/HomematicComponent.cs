/*
 * Connects the component framework to a home-automation central through HomematicWrapper and
 * exposes the configured device channels, programs and system variables as shared properties.
 * InitStaticProperties registers the configuration and the fixed shared properties.
 * InitDynamicProperties adds one set of shared properties per configured entry, and FillChannelMap
 * builds the lookup tables that the handlers use. Once all components are on, InitHomematic
 * creates the wrapper, subscribes to its events and starts a low-priority thread; each
 * UpdateChannels pass on that thread polls the groups whose timers are due and sends out changed
 * values. Writes coming in on shared properties travel the other way through the SP handlers to
 * the wrapper. CleanUp stops the thread and closes the wrapper.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.Homematic;
using Sydefen.ComponentUtils.Homematic.Apis;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Homematic;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace Sydefen.ComponentProvider.Components.Homematic
{
    public class HomematicComponent : SydefenComponent
    {
        /// <summary>
        /// Gate read by the program, value, clear-notification and manual-update handlers, and by
        /// SendValuesAfterAllComponentsAreTurnedOn to decide whether to connect. AfterLoad and
        /// TurnOn overwrite it from the DriverOnOff property, which defaults to false.
        /// SPHandler_DriverOnOff and TriggerDriverOnOff also change it.
        /// </summary>
        private bool DriverActivated = true;

        #region private member

        /// <summary>
        /// Created only by InitHomematic, and only when this is null. CleanUp sets it back to null
        /// so that the next InitHomematic starts a fresh thread.
        /// </summary>
        private Thread _UpdateThread;

        private Dictionary<string, List<HomematicDeviceChannel>> _mapTopicTochannel;

        private Dictionary<SharedPropertyID, HomematicDeviceChannel> _mapSpIdToChannel;

        private bool? _lastResult;

        /// <summary>
        /// Fixed shared properties created in InitStaticProperties. Debug and ConnectionState are
        /// written by the driver. DebugVerbose, DriverOnOff and UpdateChannels carry handlers that
        /// react to incoming values.
        /// </summary>
        private SharedProperty _spOutDebug;
        private SharedProperty _spOutConnectionState;
        private SharedProperty _spInVerbose;
        private SharedProperty _spInOutDriverOnOff;
        private SharedProperty _spInManualUpdate;

        /// <summary>
        /// Notification texts are refreshed after each successful notification poll, and
        /// SystemNotificationsClear forwards a clear request to the central. UpdateInProgress is
        /// true for the length of each UpdateChannels pass, and LastUpdateDuration receives that
        /// pass's length in milliseconds.
        /// </summary>
        private SharedProperty _spOutSystemNotificationsLast;
        private SharedProperty _spOutSystemNotificationsAll;
        private SharedProperty _spInSystemNotificationsClear;
        private SharedProperty _spOutUpdateInProgress;
        private SharedProperty _spOutLastUpdateDuration;

        /// <summary>
        /// Null until the first InitHomematic, which replaces it with a new instance on every call.
        /// CleanUp closes it but leaves the reference in place. ClearServiceMessages and the
        /// XML-RPC poll check it for null before use.
        /// </summary>
        private HomematicWrapper _Homematic;
        /// <summary>
        /// Keyed by program IseId and rebuilt by FillChannelMap. The program handlers look a
        /// program up by the text between the last parentheses of the shared-property name, so that
        /// text has to equal the IseId.
        /// </summary>
        private Dictionary<String, HomematicProgram> _ProgramMap;
        /// <summary>
        /// Keyed by channel HierarchicalName, and the first channel wins on a duplicate name.
        /// SpHandler_ValueReceived strips the folder prefix and the value suffix from a
        /// shared-property name to get this key.
        /// </summary>
        private Dictionary<String, HomematicDeviceChannel> _ChannelMap;
        private Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();

        /// <summary>
        /// Keyed by Interface + "." + Address, for example "IF.DEV:1". Notification names that
        /// match a key are shown with the channel's hierarchical name instead.
        /// </summary>
        private Dictionary<string, HomematicDeviceChannel> _interfaceWithFullAddress;
        /// <summary>
        /// Ends the update loop. CleanUp sets it and InitHomematic clears it. The XML-RPC poll also
        /// checks it between channels, so a stop does not have to wait for a full pass.
        /// </summary>
        private bool _StopRequested;

        /// <summary>
        /// Maps the IseId of each Device channel to that channel's ReadMasterValues flag, and the
        /// first channel for an id wins. The master-value poll requests only the ids whose flag is
        /// true. FillChannelMap clears and refills this same instance.
        /// </summary>
        private Dictionary<String, bool> deviceIds = new Dictionary<String, bool>();

        /// <summary>
        /// Set by the DebugVerbose handler. PrintMessageToDebugSp drops messages flagged
        /// verboseOnly while this is false.
        /// </summary>
        private bool Verbose;

        #endregion private member

        public HomematicComponent()
        {
        }

        #region Properties

        /// <summary>
        /// Each wrapper reads and writes the component's property store under the key registered in
        /// InitStaticProperties. The casts throw if a stored value has another type.
        /// </summary>
        public HomematicDeviceChannelList _Property_Channels
        {
            get { return (HomematicDeviceChannelList)base.GetValue("Channels"); }
            set { base.SetValue("Channels", value); }
        }

        public HomematicProgramList _Property_Programs
        {
            get { return (HomematicProgramList)base.GetValue("Programs"); }
            set { base.SetValue("Programs", value); }
        }

        public HomematicSystemVariableList _Property_SystemVariables
        {
            get { return (HomematicSystemVariableList)base.GetValue("SystemVariables"); }
            set { base.SetValue("SystemVariables", value); }
        }

        public ConnectionConfig _Property_Connection
        {
            get { return (ConnectionConfig)base.GetValue("Connection"); }
            set { base.SetValue("Connection", value); }
        }

        /// <summary>
        /// Interval of the main state poll, in seconds; UpdateChannels multiplies it by 1000 and
        /// compares the result with Environment.TickCount milliseconds. It also serves as the
        /// per-channel default in the XML-RPC poll.
        /// </summary>
        public int _Property_UpdateDelayStates
        {
            get { return (int)base.GetValue("UpdateDelay"); }
            set { base.SetValue("UpdateDelay", value); }
        }

        /// <summary>
        /// Interval of the system-variable poll in seconds, converted to milliseconds on each pass.
        /// </summary>
        public int _Property_UpdateDelaySystemVariables
        {
            get { return (int)base.GetValue("UpdateDelaySystemVariables"); }
            set { base.SetValue("UpdateDelaySystemVariables", value); }
        }

        /// <summary>
        /// Interval in seconds of the group that polls programs, notifications and RSSI.
        /// </summary>
        public int _Property_MinDelayForAdditionalValues
        {
            get { return (int)base.GetValue("MinDelayForAdditionalValues"); }
            set { base.SetValue("MinDelayForAdditionalValues", value); }
        }

        /// <summary>
        /// Interval in seconds of the master-value poll, which runs only while ReadMasterValues is
        /// true.
        /// </summary>
        public int _Property_MinDelayForMasterValues
        {
            get { return (int)base.GetValue("MinDelayForMasterValues"); }
            set { base.SetValue("MinDelayForMasterValues", value); }
        }

        /// <summary>
        /// Persisted driver switch. It is copied into DriverActivated on load, on TurnOn and when
        /// triggered.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get { return (bool)base.GetValue("DriverOnOff"); }
            set { base.SetValue("DriverOnOff", value); }
        }

        /// <summary>
        /// Passed to GetDynamicDeviceValues and GetMasterValues on every poll, so a change applies
        /// from the next pass on.
        /// </summary>
        public bool _Property_MasterValuesBulkRequest
        {
            get { return (bool)base.GetValue("MasterValuesBulkRequest"); }
            set { base.SetValue("MasterValuesBulkRequest", value); }
        }

        /// <summary>
        /// Gates the master-value poll in UpdateChannels and is copied onto the channel list
        /// whenever it changes.
        /// </summary>
        public bool _Property_ReadMasterValues
        {
            get { return (bool)base.GetValue("ReadMasterValues"); }
            set { base.SetValue("ReadMasterValues", value); }
        }

        #endregion Properties

        /// <summary>
        /// Registers each configuration property with its default: UpdateDelay 10 s, system
        /// variables 1 s, additional values 10 s, master values 1 s, driver off, bulk request on
        /// and master reading off. It then creates the fixed shared properties and links the lists
        /// to the shared connection settings.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            base.AddProperty("Channels", typeof(HomematicDeviceChannelList), 0, new HomematicDeviceChannelList());
            base.AddProperty("Programs", typeof(HomematicProgramList), 0, new HomematicProgramList());
            base.AddProperty("SystemVariables", typeof(HomematicSystemVariableList), 0, new HomematicSystemVariableList());
            base.AddProperty("Connection", typeof(ConnectionConfig), 0, new ConnectionConfig());
            base.AddProperty("UpdateDelay", typeof(int), 0, 10);
            base.AddProperty("UpdateDelaySystemVariables", typeof(int), 0, 1);
            base.AddProperty("MinDelayForAdditionalValues", typeof(int), 0, 10);
            base.AddProperty("MinDelayForMasterValues", typeof(int), 0, 1);
            base.AddProperty("DriverOnOff", typeof(bool), 0, false);
            base.AddProperty("MasterValuesBulkRequest", typeof(bool), 0, true);
            base.AddProperty("ReadMasterValues", typeof(bool), 0, false);

            #region Create Static Shared Properties

            _spOutConnectionState = base.SharedProperties.AddSharedProperty(GetID, "ConnectionState", typeof(bool), null, true);
            _spOutUpdateInProgress = base.SharedProperties.AddSharedProperty(GetID, "UpdateInProgress", typeof(bool), null, true);
            _spOutLastUpdateDuration = base.SharedProperties.AddSharedProperty(GetID, "LastUpdateDuration", typeof(uint), null, true);
            // Accepts bool or DataPointBooleanValue writes, which SPHandler_DriverOnOff handles.
            // SendValuesAfterAllComponentsAreTurnedOn reports the current driver state back on it.
            _spInOutDriverOnOff = base.SharedProperties.AddSharedProperty(GetID, "Sp_DriverOnOff", typeof(DataPointBooleanValue), new System.Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true, false);
            // Any incoming value requests a full poll on the next pass of the update thread.
            _spInManualUpdate = base.SharedProperties.AddSharedProperty(GetID, "UpdateChannels", new System.Type[] { typeof(object) }, SPHandler_PerformSingleRequestAllChannels, null, true, false);
            _spOutDebug = base.SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);
            _spInVerbose = base.SharedProperties.AddSharedProperty(GetID, "DebugVerbose", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DebugVerbose, null, true, false);

            _spInSystemNotificationsClear = base.SharedProperties.AddSharedProperty(GetID, "SystemNotificationsClear", new[] { typeof(bool) }, SPHandler_ClearServiceMessages, null, true, false);
            _spOutSystemNotificationsAll = base.SharedProperties.AddSharedProperty(GetID, "SystemNotificationsAll", typeof(string), null, true);
            _spOutSystemNotificationsLast = base.SharedProperties.AddSharedProperty(GetID, "SystemNotificationsLast", typeof(string), null, true);

            #endregion Create Static Shared Properties

            // All three lists are given the same ConnectionConfig instance, and the channel list
            // also gets the global interval and the master-value flag. AfterLoad and the Trigger
            // methods repeat this propagation whenever one of these properties changes.
            _Property_Channels.Connection = _Property_Connection;
            _Property_SystemVariables.Connection = _Property_Connection;
            _Property_Programs.Connection = _Property_Connection;
            _Property_Channels.GlobalUpdateIntervall = _Property_UpdateDelayStates;
            _Property_Channels.ReadMasterValues = _Property_ReadMasterValues;
        }

        /// <summary>
        /// Starts InitHomematic on a task so that the framework's call does not wait for the
        /// network. The driver state is reported whether or not a connection is started.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            if (DriverActivated)
            {
                //Send init to all outputs
                Task.Factory.StartNew(() => { InitHomematic(); });
            }
            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated));
        }

        /// <summary>
        /// Builds a display name in three stages. A recognised suffix after the last '#' is
        /// replaced with resource text, then known parameter tokens are translated, then the folder
        /// tokens. Every check reads the internal name spName, while the replacements work on
        /// spinf.DisplayName as built so far. An exception ends the translation early and keeps the
        /// name reached at that point.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (String.IsNullOrEmpty(spName) || spinf == null)
                return;

            SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(spName);

            try
            {
                // The checks use EndsWith, so a name ending in "SpNameSuffixActiveState" does not
                // match the "SpNameSuffixActive" test before it. Each name takes at most one
                // branch of this chain.
                if (spName.EndsWith("SpNameSuffixActive"))
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixActive", "Homematic.SpNameSuffixActive");
                else if (spName.EndsWith("SpNameSuffixActiveState"))
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixActiveState", "Homematic.SpNameSuffixActiveState");
                else if (spName.EndsWith("SpNameSuffixReachable"))
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixReachable", "Homematic.SpNameSuffixReachable");
                else if (spName.EndsWith("SpNameSuffixRssiRx"))
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixRssiRx", "Homematic.SpNameSuffixRssiRx");
                else if (spName.EndsWith("SpNameSuffixRssiTx"))
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixRssiTx", "Homematic.SpNameSuffixRssiTx");
                else if (spName.EndsWith("SpNameSuffixTrigger"))
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixTrigger", "Homematic.SpNameSuffixTrigger");
                else if (spName.EndsWith("SpNameSuffixValue"))
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixValue", "Homematic.SpNameSuffixValue");

                //Translate the property suffixes
                if (spName.Contains("ERROR"))
                    spinf.DisplayName = spinf.DisplayName.Replace("ERROR", PDRes.GetString("Homematic.ERROR"));
                // VALVE_STATE is translated before STATE, and STICKY_UNREACH before UNREACH, so
                // each longer token is replaced whole before the shorter token's replacement runs
                // over the rest of the name. The matching is case-sensitive, so
                // "SpNameSuffixActiveState" does not trigger the STATE replacement.
                if (spName.Contains("VALVE_STATE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("VALVE_STATE", PDRes.GetString("Homematic.VALVE_STATE"));
                if (spName.Contains("SETPOINT"))
                    spinf.DisplayName = spinf.DisplayName.Replace("SETPOINT", PDRes.GetString("Homematic.SETPOINT"));
                if (spName.Contains("HUMIDITY"))
                    spinf.DisplayName = spinf.DisplayName.Replace("HUMIDITY", PDRes.GetString("Homematic.HUMIDITY"));
                if (spName.Contains("TEMPERATURE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("TEMPERATURE", PDRes.GetString("Homematic.TEMPERATURE"));
                if (spName.Contains("BAT_LEVEL"))
                    spinf.DisplayName = spinf.DisplayName.Replace("BAT_LEVEL", PDRes.GetString("Homematic.BAT_LEVEL"));
                if (spName.Contains("LOWBAT"))
                    spinf.DisplayName = spinf.DisplayName.Replace("LOWBAT", PDRes.GetString("Homematic.LOWBAT"));
                if (spName.Contains("DUTYCYCLE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("DUTYCYCLE", PDRes.GetString("Homematic.DUTYCYCLE"));
                if (spName.Contains("PRESS_LONG"))
                    spinf.DisplayName = spinf.DisplayName.Replace("PRESS_LONG", PDRes.GetString("Homematic.PRESS_LONG"));
                if (spName.Contains("PRESS_SHORT"))
                    spinf.DisplayName = spinf.DisplayName.Replace("PRESS_SHORT", PDRes.GetString("Homematic.PRESS_SHORT"));
                if (spName.Contains("STATE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("STATE", PDRes.GetString("Homematic.STATE"));
                if (spName.Contains("STICKY_UNREACH"))
                    spinf.DisplayName = spinf.DisplayName.Replace("STICKY_UNREACH", PDRes.GetString("Homematic.STICKY_UNREACH"));
                if (spName.Contains("UNREACH"))
                    spinf.DisplayName = spinf.DisplayName.Replace("UNREACH", PDRes.GetString("Homematic.UNREACH"));
                if (spName.Contains("UPDATE_PENDING"))
                    spinf.DisplayName = spinf.DisplayName.Replace("UPDATE_PENDING", PDRes.GetString("Homematic.UPDATE_PENDING"));
                if (spName.Contains("CONFIG_PENDING"))
                    spinf.DisplayName = spinf.DisplayName.Replace("CONFIG_PENDING", PDRes.GetString("Homematic.CONFIG_PENDING"));
                if (spName.Contains("ADJUSTING_COMMAND"))
                    spinf.DisplayName = spinf.DisplayName.Replace("ADJUSTING_COMMAND", PDRes.GetString("Homematic.ADJUSTING_COMMAND"));
                if (spName.Contains("ADJUSTING_DATA"))
                    spinf.DisplayName = spinf.DisplayName.Replace("ADJUSTING_DATA", PDRes.GetString("Homematic.ADJUSTING_DATA"));

                //Translate the folders
                if (spName.StartsWith("SpNameFolderDevices"))
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameFolderDevices", PDRes.GetString("Homematic.SpNameFolderDevices"));
                if (spName.StartsWith("SpNameFolderPrograms"))
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameFolderPrograms", PDRes.GetString("Homematic.SpNameFolderPrograms"));
                if (spName.StartsWith("SpNameFolderSystemVariables"))
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameFolderSystemVariables", PDRes.GetString("Homematic.SpNameFolderSystemVariables"));
                if (spName.Contains("SpNameFolderMasterValues"))
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameFolderMasterValues", PDRes.GetString("Homematic.SpNameFolderMasterValues"));
            }
            catch (Exception)
            {
            }

            // The translated name is also stored on the shared property itself, but only when one
            // was produced.
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
                sp.DisplayName = spinf.DisplayName;
        }

        /// <summary>
        /// Keeps everything up to and including the last '#' and appends the resource text for
        /// resKeySuffix. For example, "A#B#SpNameSuffixRssiRx" becomes "A#B#" followed by the text
        /// for "Homematic.SpNameSuffixRssiRx". A name without '#' gives an index of -1, Substring
        /// then throws, and the error is logged while the name is returned unchanged.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string newName;
            try
            {
                int Index = spName.LastIndexOf("#", StringComparison.Ordinal);
                newName = spName.Substring(0, Index);
                newName += "#";
                newName += PDRes.GetString(resKeySuffix);
            }
            catch (Exception E)
            {
                SimpleTrace.Error(E.ToString());
                newName = spName;
            }
            return newName;
        }

        /// <summary>
        /// CleanUp can wait up to two seconds for the update thread, so it runs on a task and the
        /// base call is not held up.
        /// </summary>
        public override void SimulationOff()
        {
            Task.Factory.StartNew(() => CleanUp());
            base.SimulationOff();
        }

        /// <summary>
        /// Asks the update thread to stop, waits up to 2000 ms in 100 ms steps for the current pass
        /// to end, and aborts the thread only if it is still inside a pass. It then resets the run
        /// flags, closes the wrapper and drops the thread reference so that a later InitHomematic
        /// can start over. Errors are logged at info level and do not stop the final messages.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + base.Name);
            int now = Environment.TickCount;
            try
            {
                this._StopRequested = true;

                int start = Environment.TickCount;
                // _UpdateThreadWorking is false during the 100 ms sleep between passes, so this
                // wait ends as soon as the current pass finishes. The loop then sees
                // _StopRequested and exits by itself.
                while (_UpdateThreadWorking && !TimeFunctions.IsTimeoutEllapsed(start, 2000))
                {
                    Thread.Sleep(100);
                }

                if (_UpdateThreadWorking)
                {
                    _UpdateThread?.Abort();
                }

                // UpdateChannels returns at once while _updateRunning is true. An aborted pass
                // never reaches its own reset, so without this line every later pass would be
                // skipped.
                _UpdateThreadWorking = false;
                _updateRunning = false;

                _Homematic?.Close();

                _UpdateThread = null;
            }
            catch (Exception E)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + base.Name + " -> " + E.Message);
            }
            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", Name, Environment.TickCount - now));
            PrintMessageToDebugSp("Clean up done.", false, false);
        }

        /// <summary>
        /// Builds the lookup maps first and then adds shared properties per entry. Device channels
        /// get Reachable (bool) plus RssiRx and RssiTx (int). MasterValue and State channels get
        /// one value property routed to SpHandler_ValueReceived, and channels of other types get
        /// none. Each entry is wrapped in its own try, so a failing entry does not stop the others.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            this.FillChannelMap();

            foreach (var channel in _Property_Channels.Values)
            {
                try
                {
                    if (channel.ChannelType == ChannelType.Device)
                    {
                        base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannel(channel, "SpNameSuffixReachable"), typeof(bool));
                        base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannel(channel, "SpNameSuffixRssiRx"), typeof(int));
                        base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannel(channel, "SpNameSuffixRssiTx"), typeof(int));
                    }
                    else if (channel.ChannelType == ChannelType.MasterValue)
                    {
                        base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannel(channel), channel.GetTypeSending(), channel.GetTypeReceiving(), SpHandler_ValueReceived);
                    }
                    else if (channel.ChannelType == ChannelType.State)
                    {
                        base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannel(channel), channel.GetTypeSending(), channel.GetTypeReceiving(), SpHandler_ValueReceived);
                    }
                }
                catch (Exception)
                {
                }
            }

            foreach (var program in _Property_Programs.Values)
            {
                try
                {
                    // Active accepts bool writes that go to SpHandler_ProgramActive. ActiveState
                    // only carries the state read by the poll. Trigger accepts any value and calls
                    // SpHandler_ProgramTrigger.
                    base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromProgram(program, "SpNameSuffixActive"), null, new[] { typeof(bool) }, SpHandler_ProgramActive);
                    base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromProgram(program, "SpNameSuffixActiveState"), typeof(bool));
                    base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromProgram(program, "SpNameSuffixTrigger"), null, new[] { typeof(object) }, SpHandler_ProgramTrigger);
                }
                catch
                {
                }
            }

            foreach (var variable in _Property_SystemVariables.Values)
            {
                try
                {
                    // Registered with a send type only and no handler, so the poll writes this
                    // value but nothing written to it is forwarded to the central.
                    base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromSystemVariables(variable, "SpNameSuffixValue"), variable.GetTypeSending());
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Links each channel to the SPID of the shared property whose internal name equals the
        /// channel's Name; channels without a match keep their current SPID. It then restores
        /// DriverActivated from the persisted switch and re-propagates the connection, interval and
        /// master-value flag to the lists.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            foreach (var channel in _Property_Channels.Values)
            {
                SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                if(sp != null)
                {
                    channel.SPID = sp.SPID;
                }
            }

            DriverActivated = _Property_DriverOnOff;
            _Property_Channels.Connection = _Property_Connection;
            _Property_Programs.Connection = _Property_Connection;
            _Property_SystemVariables.Connection = _Property_Connection;
            _Property_Channels.GlobalUpdateIntervall = _Property_UpdateDelayStates;
            _Property_Channels.ReadMasterValues = _Property_ReadMasterValues;
            this.RuntimeValuesLoad();
        }

        /// <summary>
        /// Cleanup runs on a task so that Dispose returns without waiting for the update thread.
        /// </summary>
        public override void Dispose()
        {
            Task.Factory.StartNew(() => CleanUp());
            base.Dispose();
        }

        /// <summary>
        /// Only restores DriverActivated; the connection itself is started later, in
        /// SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            DriverActivated = _Property_DriverOnOff;
        }

        public override void TurnOff()
        {
            Task.Factory.StartNew(() => CleanUp());
            base.TurnOff();
        }

        /// <summary>
        /// The base class gets the first chance. Only when it does not handle the name are this
        /// component's properties dispatched here. An unknown name returns the base result, which
        /// is false.
        /// </summary>
        public override Boolean TriggerValue(String sInternalPropertyName, Object value, ref String errorMessage)
        {
            Boolean bSuccess = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!bSuccess)
            {
                if (sInternalPropertyName == "Channels")
                {
                    bSuccess = TriggerChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Programs")
                {
                    bSuccess = TriggerPrograms(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "SystemVariables")
                {
                    bSuccess = TriggerSystemVariables(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DriverOnOff")
                {
                    bSuccess = TriggerDriverOnOff(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Connection")
                {
                    bSuccess = TriggerConnection(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "UpdateDelay")
                {
                    bSuccess = TriggerUpdateDelay(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "UpdateDelaySystemVariables")
                {
                    bSuccess = TriggerUpdateDelaySystemVariables(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "MinDelayForAdditionalValues")
                {
                    bSuccess = TriggerMinDelayForAdditionalValues(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "MinDelayForMasterValues")
                {
                    bSuccess = TriggerMinDelayForMasterValues(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "MasterValuesBulkRequest")
                {
                    bSuccess = TriggerMasterValueBulkRequest(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ReadMasterValues")
                {
                    bSuccess = TriggerReadMasterValues(value, ref errorMessage);
                }
            }
            return bSuccess;
        }

        /// <summary>
        /// Convert.ToBoolean throws on input such as "maybe"; the error is logged, returned in
        /// ErrorMessage, and the property stays unchanged. On success the flag is also pushed to
        /// the channel list.
        /// </summary>
        private bool TriggerReadMasterValues(object Value, ref String ErrorMessage)
        {
            bool bSucceeded = false;
            try
            {
                _Property_ReadMasterValues = Convert.ToBoolean(Value);
                _Property_Channels.ReadMasterValues = _Property_ReadMasterValues;
                bSucceeded = true;
            }
            catch (Exception E)
            {
                SimpleTrace.Error(E.ToString());
                ErrorMessage = E.Message;
            }
            return bSucceeded;
        }

        /// <summary>
        /// Nothing else is updated here because the flag is read afresh on every poll.
        /// </summary>
        private bool TriggerMasterValueBulkRequest(object Value, ref String ErrorMessage)
        {
            bool bSucceeded = false;
            try
            {
                _Property_MasterValuesBulkRequest = Convert.ToBoolean(Value);
                bSucceeded = true;
            }
            catch (Exception E)
            {
                SimpleTrace.Error(E.ToString());
                ErrorMessage = E.Message;
            }
            return bSucceeded;
        }

        /// <summary>
        /// Convert.ToInt32 rounds numeric input and throws on text that is not a number, in which
        /// case false is returned. UpdateChannels picks up the new value on its next pass.
        /// </summary>
        private bool TriggerMinDelayForMasterValues(object Value, ref String ErrorMessage)
        {
            bool bSucceeded = false;
            try
            {
                _Property_MinDelayForMasterValues = Convert.ToInt32(Value);
                bSucceeded = true;
            }
            catch (Exception E)
            {
                SimpleTrace.Error(E.ToString());
                ErrorMessage = E.Message;
            }
            return bSucceeded;
        }

        /// <summary>
        /// The value is read at the start of the next pass, so a shorter interval can make the
        /// system-variable poll due immediately.
        /// </summary>
        private Boolean TriggerUpdateDelaySystemVariables(Object Value, ref String ErrorMessage)
        {
            Boolean bSucceeded = false;
            try
            {
                _Property_UpdateDelaySystemVariables = Convert.ToInt32(Value);
                bSucceeded = true;
            }
            catch (Exception E)
            {
                SimpleTrace.Error(E.ToString());
                ErrorMessage = E.Message;
            }
            return bSucceeded;
        }

        /// <summary>
        /// Governs the program, notification and RSSI group; the new value is read on the next
        /// pass.
        /// </summary>
        private Boolean TriggerMinDelayForAdditionalValues(Object Value, ref String ErrorMessage)
        {
            Boolean bSucceeded = false;
            try
            {
                _Property_MinDelayForAdditionalValues = Convert.ToInt32(Value);
                bSucceeded = true;
            }
            catch (Exception E)
            {
                SimpleTrace.Error(E.ToString());
                ErrorMessage = E.Message;
            }
            return bSucceeded;
        }

        /// <summary>
        /// Besides storing the delay, the channel list receives it as GlobalUpdateIntervall so that
        /// both stay in step.
        /// </summary>
        private Boolean TriggerUpdateDelay(Object Value, ref String ErrorMessage)
        {
            Boolean bSucceeded = false;
            try
            {
                _Property_UpdateDelayStates = Convert.ToInt32(Value);
                _Property_Channels.GlobalUpdateIntervall = _Property_UpdateDelayStates;
                bSucceeded = true;
            }
            catch (Exception E)
            {
                SimpleTrace.Error(E.ToString());
                ErrorMessage = E.Message;
            }
            return bSucceeded;
        }

        /// <summary>
        /// A value that is not a ConnectionConfig throws InvalidCastException and false is
        /// returned. The wrapper is only built from these settings in InitHomematic, so new address
        /// or port values take effect on the next init.
        /// </summary>
        private Boolean TriggerConnection(Object Value, ref String ErrorMessage)
        {
            Boolean bSucceeded = false;
            try
            {
                this._Property_Connection = (ConnectionConfig)Value;
                _Property_Programs.Connection = this._Property_Connection;
                _Property_SystemVariables.Connection = this._Property_Connection;
                _Property_Channels.Connection = this._Property_Connection;
                bSucceeded = true;
            }
            catch (Exception E)
            {
                SimpleTrace.Error(E.ToString());
                ErrorMessage = E.Message;
            }
            return bSucceeded;
        }

        /// <summary>
        /// Only the flag changes here. Starting and stopping the connection happen in
        /// SPHandler_DriverOnOff, and at turn-on through SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        private Boolean TriggerDriverOnOff(Object Value, ref String ErrorMessage)
        {
            Boolean bSucceeded = false;
            try
            {
                this._Property_DriverOnOff = Convert.ToBoolean(Value);
                DriverActivated = _Property_DriverOnOff;
                bSucceeded = true;
            }
            catch (Exception E)
            {
                SimpleTrace.Error(E.ToString());
                ErrorMessage = E.Message;
            }
            return bSucceeded;
        }

        /// <summary>
        /// The result reflects only the trim step; the maps are rebuilt afterwards either way. A
        /// cast failure skips everything and returns false with the message.
        /// </summary>
        private Boolean TriggerSystemVariables(Object Value, ref String ErrorMessage)
        {
            Boolean bSucceeded = false;
            try
            {
                HomematicSystemVariableList newChannels = (HomematicSystemVariableList)Value;
                bSucceeded = this.SetDynamicSharedProperties_SystemVariables(newChannels);
                _Property_SystemVariables.Connection = this._Property_Connection;
                this.FillChannelMap();
            }
            catch (Exception E)
            {
                SimpleTrace.Error(E.ToString());
                ErrorMessage = E.Message;
            }
            return bSucceeded;
        }

        /// <summary>
        /// The handlers are passed to the trimmer together with the new list so that program
        /// properties created there are wired like those from InitDynamicProperties. FillChannelMap
        /// then rebuilds _ProgramMap so that the handlers find the new IseIds.
        /// </summary>
        private Boolean TriggerPrograms(Object Value, ref String ErrorMessage)
        {
            Boolean bSucceeded = false;
            try
            {
                HomematicProgramList newPrograms = (HomematicProgramList)Value;
                bSucceeded = this.SetDynamicSharedProperties_Programs(newPrograms);
                _Property_Programs.Connection = this._Property_Connection;
                this.FillChannelMap();
            }
            catch (Exception E)
            {
                SimpleTrace.Error(E.ToString());
                ErrorMessage = E.Message;
            }
            return bSucceeded;
        }

        /// <summary>
        /// After the trim, the channel list is re-linked to the connection, interval and master
        /// flag, and the maps are rebuilt so that SpHandler_ValueReceived and the master-value poll
        /// see the new channels.
        /// </summary>
        private Boolean TriggerChannelsChanged(Object Value, ref String ErrorMessage)
        {
            Boolean bSucceeded = false;
            try
            {
                HomematicDeviceChannelList newChannels = (HomematicDeviceChannelList)Value;
                bSucceeded = this.SetDynamicSharedProperties(newChannels);
                _Property_Channels.Connection = this._Property_Connection;
                _Property_Channels.GlobalUpdateIntervall = _Property_UpdateDelayStates;
                _Property_Channels.ReadMasterValues = _Property_ReadMasterValues;
                this.FillChannelMap();
            }
            catch (Exception E)
            {
                SimpleTrace.Error(E.ToString());
                ErrorMessage = E.Message;
            }
            return bSucceeded;
        }

        /// <summary>
        /// Hands the trimmer the component id, the shared-property collection, the new list, the
        /// current list and the communication facade. Any exception is logged and turned into
        /// false.
        /// </summary>
        private Boolean SetDynamicSharedProperties_SystemVariables(HomematicSystemVariableList newList)
        {
            Boolean bSucceeded = true;
            try
            {
                HomematicSystemVariablesSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, newList, _Property_SystemVariables, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception E)
            {
                SimpleTrace.Error(E.ToString());

                bSucceeded = false;
            }
            return bSucceeded;
        }

        /// <summary>
        /// Same pattern as the system-variable version, with the two program handlers added to the
        /// arguments.
        /// </summary>
        private Boolean SetDynamicSharedProperties_Programs(HomematicProgramList newList)
        {
            Boolean bSucceeded = true;
            try
            {
                HomematicProgramsSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, SpHandler_ProgramActive, SpHandler_ProgramTrigger, newList, _Property_Programs, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception E)
            {
                SimpleTrace.Error(E.ToString());
                bSucceeded = false;
            }
            return bSucceeded;
        }

        /// <summary>
        /// Same pattern again; SpHandler_ValueReceived is passed so that channel properties are
        /// wired to it.
        /// </summary>
        private Boolean SetDynamicSharedProperties(HomematicDeviceChannelList newList)
        {
            Boolean bSucceeded = true;
            try
            {
                HomematicDeviceChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, SpHandler_ValueReceived, newList, _Property_Channels, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception E)
            {
                SimpleTrace.Error(E.ToString());
                bSucceeded = false;
            }
            return bSucceeded;
        }

        #region SP-Handler

        /// <summary>
        /// Sets a program's active state on the central. The program is found from the text between
        /// the last '(' and the last ')' of the property name: "Heating (1234)" gives open 8 and
        /// close 13, so Substring(9, 4) yields "1234". Non-boolean input and unknown ids are
        /// dropped, and a known program whose Visible state is still null is refused.
        /// </summary>
        private void SpHandler_ProgramActive(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
                return;

            if (!SydefenValueChecker.IsBoolean(value))
            {
                this.PrintMessageToDebugSp("Can not change active state of program as the given value is not boolean", false, false);
                return;
            }

            bool newVal = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            HomematicProgram program = null;

            int open = sharedProperty.Name.LastIndexOf("(");
            int close = sharedProperty.Name.LastIndexOf(")");
            string name = sharedProperty.Name.Substring(open + 1, close - open - 1);

            if (_ProgramMap.ContainsKey(name))
            {
                program = _ProgramMap[name];
            }

            if (program == null)
                return;

            try
            {
                if (!program.Visible.HasValue)
                {
                    this.PrintMessageToDebugSp("Can not change active state of program as the visible state is not known yet", false, false);
                    return;
                }

                string errorString;
                // ProgramAction receives the IseId, the new active state and the visible flag from
                // the last program poll. A failure is logged to the trace as well as the debug
                // output.
                if (!_Homematic.ProgramAction(program.IseId, newVal, program.Visible.Value, out errorString))
                {
                    this.PrintMessageToDebugSp("Error sending active state for program " + program.Name + ": " + errorString, true, false);
                }
                else
                {
                    this.PrintMessageToDebugSp("Sending active state for program " + program.Name + " to " + value.ToString() + " succeed.", false, true);
                }
            }
            catch (Exception e)
            {
                this.PrintMessageToDebugSp("Execption in the SpHandler_ProgramActive: " + e.GetaAllMessages(), false, false);
            }
        }

        /// <summary>
        /// Uses the same parenthesis lookup as SpHandler_ProgramActive. The incoming value itself
        /// is not sent; it only appears in the success message.
        /// </summary>
        private void SpHandler_ProgramTrigger(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
                return;

            HomematicProgram program = null;

            int open = sharedProperty.Name.LastIndexOf("(");
            int close = sharedProperty.Name.LastIndexOf(")");
            string name = sharedProperty.Name.Substring(open + 1, close - open - 1);

            if (_ProgramMap.ContainsKey(name))
            {
                program = _ProgramMap[name];
            }

            if (program == null)
                return;

            try
            {
                string errorString;
                if (!_Homematic.ProgramTrigger(program.IseId, out errorString))
                {
                    this.PrintMessageToDebugSp("Error sending trigger for program " + program.Name + ": " + errorString, true, false);
                }
                else
                {
                    this.PrintMessageToDebugSp("Sending trigger for program " + program.Name + " to " + value.ToString() + " succeed.", false, true);
                }
            }
            catch (Exception e)
            {
                this.PrintMessageToDebugSp("Execption in the SpHandler_ProgramTrigger: " + e.GetaAllMessages(), false, false);
            }
        }

        /// <summary>
        /// Forwards a written value to the central. Removing "#SpNameSuffixValue" and
        /// "SpNameFolderDevices#" turns, for example, "SpNameFolderDevices#A#B" into "A#B", which
        /// must equal the channel's HierarchicalName key in _ChannelMap. Values for unknown names
        /// are ignored.
        /// </summary>
        private void SpHandler_ValueReceived(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
                return;

            HomematicDeviceChannel channel = null;
            string name = sharedProperty.Name.Replace("#SpNameSuffixValue", "");
            name = name.Replace("SpNameFolderDevices#", "");
            if (_ChannelMap.ContainsKey(name))
            {
                channel = _ChannelMap[name];
            }

            if (channel == null)
                return;

            try
            {
                string propertyName = "";
                // XML-RPC addresses a parameter by PropertyName and the XML API by IseId. Any
                // other Api value leaves the name empty.
                if (_Property_Connection.Api == Api.XmlRpc)
                {
                    propertyName = channel.PropertyName;
                }
                else if (_Property_Connection.Api == Api.Xml)
                {
                    propertyName = channel.IseId;
                }
                // Converts to the invariant text form expected by the central; an empty string
                // becomes null.
                string convValue = GetCastedValueToSend(channel.DataType, value);

                // State channels are written by Address, while MasterValue channels go through
                // SetMasterValue with IseId and Name, which ignores the propertyName computed
                // above. Channels of other types are not sent.
                if (channel.ChannelType == ChannelType.State)
                {
                    string error;
                    if (!_Homematic.SetValue(channel.Address, propertyName, convValue, out error))
                    {
                        this.PrintMessageToDebugSp("Error sending value for channel " + channel.Name + ": " + error, true, false);
                    }
                    else
                    {
                        this.PrintMessageToDebugSp("Sending value for channel " + channel.Name + " to " + convValue + " succeed.", false, true);
                    }
                }
                else if (channel.ChannelType == ChannelType.MasterValue)
                {
                    string error;
                    if (!_Homematic.SetMasterValue(channel.IseId, channel.Name, convValue, out error))
                    {
                        this.PrintMessageToDebugSp("Error sending value for channel " + channel.Name + ": " + error, true, false);
                    }
                    else
                    {
                        this.PrintMessageToDebugSp("Sending value for channel " + channel.Name + " to " + convValue + " succeed.", false, true);
                    }
                }
            }
            catch (Exception E)
            {
                this.PrintMessageToDebugSp("Execption in the SpHandler_ValueReceived: " + E.GetaAllMessages(), false, false);
            }
        }

        /// <summary>
        /// Not gated by DriverActivated, so verbose output can be toggled while the driver is off.
        /// Non-boolean values are ignored.
        /// </summary>
        private void SPHandler_DebugVerbose(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                this.Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        /// <summary>
        /// Only a true value clears; false and non-boolean values are ignored, as is any value
        /// while there is no wrapper yet. The cleared state shows up in the next notification poll.
        /// </summary>
        private void SPHandler_ClearServiceMessages(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated || _Homematic == null)
                return;

            if (SydefenValueChecker.IsBoolean(value) && SydefenValueConverter.ConvertToBooleanDotNetType(value))
            {
                string error;
                if (!_Homematic.ClearSystemNotifications(out error))
                {
                    this.PrintMessageToDebugSp("Error clearing system notifications: " + error, true, false);
                }
                else
                {
                    this.PrintMessageToDebugSp("System notifications cleared.", false, true);
                }
            }
        }

        /// <summary>
        /// Acts only on transitions: off to on starts InitHomematic, and on to off sends null on
        /// ConnectionState and starts CleanUp. Writing the current state again does nothing. The
        /// flag is set after the task has been queued, and both tasks run in the background.
        /// </summary>
        private void SPHandler_DriverOnOff(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool booleanValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                if (booleanValue && !DriverActivated)
                {
                    Task.Factory.StartNew(() => { InitHomematic(); });
                }
                else if (!booleanValue && DriverActivated)
                {
                    this._spOutConnectionState.SendValue(null);
                    Task.Factory.StartNew(() => CleanUp());
                }
                DriverActivated = booleanValue;
            }
        }

        /// <summary>
        /// Only sets the flag. The update thread treats every group as due on its next pass and
        /// clears the flag after that pass.
        /// </summary>
        private void SPHandler_PerformSingleRequestAllChannels(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
                return;

            try
            {
                _ManualChannelReadRequested = true;
            }
            catch (Exception E)
            {
                SimpleTrace.Error(E.ToString());
            }
        }

        #endregion SP-Handler

        /// <summary>
        /// Resets all channel values, refreshes the in-use state of State channels, builds a new
        /// wrapper from the connection settings and initialises it with the event endpoint. The
        /// update thread is started only if none exists, and a full poll is requested so that the
        /// first pass reads everything. Exceptions are logged, and any thread that already exists
        /// keeps running.
        /// </summary>
        private void InitHomematic()
        {
            SimpleTrace.Info("Component Init started: " + base.Name);
            int now = Environment.TickCount;

            _StopRequested = false;
            _connected = false;

            foreach (var channel in _Property_Channels.Values)
            {
                channel.ResetValues();
                // Device and MasterValue channels are only reset; the in-use refresh below applies
                // to State channels alone.
                if (channel.ChannelType == ChannelType.Device || channel.ChannelType == ChannelType.MasterValue)
                {
                }
                else if (channel.ChannelType == ChannelType.State)
                {
                    var sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannel(channel));
                    if(sp != null)
                    {
                        // A State channel counts as in use when its shared property has a nonzero
                        // NETID. The XML-RPC poll reads only channels in use, so an unused State
                        // channel is never polled there.
                        channel.SetInUse(sp.NETID != 0);
                    }
                }
            }

            try
            {
                _Homematic = new HomematicWrapper(_Property_Connection.Api, _Property_Connection.Ip, _Property_Connection.Port, _Property_Connection.SID, _Property_Connection.Timeout);
                // The handler is attached before Init is called, so any event raised from Init
                // onward reaches _Homematic_OnEvent.
                _Homematic.OnEvent += _Homematic_OnEvent;
                string error;
                // Init can succeed and still return an error text. That case is reported as done
                // with a warning, since the driver then depends on polling alone.
                if (_Homematic.Init(_Property_Connection.EventIp, _Property_Connection.EventPort, out error))
                {
                    string errorMessage = "Initializing done.";
                    if (error != "")
                        errorMessage += " Error reported -> " + error + ". Maybe the event system could not be established. In that case the states are only updated in the cyclic polling.";
                    PrintMessageToDebugSp(errorMessage, false, false);
                }
                else
                {
                    PrintMessageToDebugSp("Error initializing Homematic: " + error + ". Maybe the event system could not be established. In that case the states are only updated in the cyclic polling.", true, false);
                }

                // When a thread already exists it keeps running. It reads _Homematic on every
                // pass, so it picks up the wrapper created above.
                if (_UpdateThread == null)
                {
                    this._StopRequested = false;
                    this._UpdateThread = new Thread(UpdateThreadFunction);
                    this._UpdateThread.Priority = ThreadPriority.Lowest;
                    this._UpdateThread.Start();
                    _ManualChannelReadRequested = true;
                }
            }
            catch (Exception E)
            {
                PrintMessageToDebugSp("Error initializing Homematic: " + E.Message, false, false);
                SimpleTrace.Error("Component Init exception: " + base.Name + " -> " + E.Message);
            }
            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, Environment.TickCount - now));
        }

        /// <summary>
        /// Handles pushed value events. The channel is found by linearly comparing Address + ":" +
        /// ValueKey with each channel's Address, so "DEV:1" and "STATE" match a channel whose
        /// Address is "DEV:1:STATE", and the first match is used. The value is cast by the
        /// channel's DataType and sent on every event, without the change check the poll uses.
        /// Events of other types are ignored.
        /// </summary>
        private void _Homematic_OnEvent(HomematicEventArgs Args)
        {
            if (Args.EventType == EventTypes.Event && Args.EventData != null)
            {
                PrintMessageToDebugSp(string.Format("{0} -> {1}:{2} => {3}", Args.Message, Args.EventData.Address, Args.EventData.ValueKey, Args.EventData.Value), false, true);

                string path = Args.EventData.Address + ":" + Args.EventData.ValueKey;
                HomematicDeviceChannel channel = null;
                foreach (HomematicDeviceChannel c in _Property_Channels.Values)
                {
                    if (c.Address.Equals(path))
                    {
                        channel = c;
                        break;
                    }
                }
                if (channel != null)
                {
                    SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannel(channel));
                    if (sp != null)
                    {
                        sp.SendValue(GetCastedValue(channel.DataType, Args.EventData.Value));
                    }
                }
                else
                {
                    PrintMessageToDebugSp("Channel not found for the event.", false, true);
                }
            }
            else if (Args.EventType == EventTypes.Event && Args.EventData == null)
            {
                PrintMessageToDebugSp("RPC-Request (none event data) recveived: " + Args.Message, false, true);
            }
        }

        public override Boolean ShowInDataPointListWindow()
        {
            return true;
        }

        /// <summary>
        /// Builds the connection data-point info through HomematicConnectionComponentInfoCreator
        /// from this component and the given list.
        /// </summary>
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return HomematicConnectionComponentInfoCreator.Create(this, lst);
        }

        /// <summary>
        /// Messages flagged verboseOnly pass only while Verbose is true. Every message that passes
        /// goes to the Debug property, and those flagged traceLog are also written to the error
        /// trace with a prefix.
        /// </summary>
        private void PrintMessageToDebugSp(String message, bool traceLog, bool verboseOnly)
        {
            if (!verboseOnly || Verbose)
            {
                string tmp = message;

                if (this._spOutDebug != null)
                {
                    this._spOutDebug.SendValue(tmp);
                }

                if (traceLog)
                {
                    SimpleTrace.Error("Homematic: " + message);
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
        /// Rebuilds the lookup maps from the current lists. The three dictionaries are replaced
        /// with new instances, and deviceIds is cleared and refilled in place. On duplicate keys
        /// the first entry wins in every map, so later duplicates are unreachable from the
        /// handlers.
        /// </summary>
        private void FillChannelMap()
        {
            this._ChannelMap = new Dictionary<string, HomematicDeviceChannel>();
            this._ProgramMap = new Dictionary<string, HomematicProgram>();
            this._interfaceWithFullAddress = new Dictionary<string, HomematicDeviceChannel>();

            deviceIds.Clear();
            foreach (HomematicDeviceChannel channel in _Property_Channels.Values)
            {
                if (!this._ChannelMap.ContainsKey(channel.HierarchicalName))
                {
                    this._ChannelMap.Add(channel.HierarchicalName, channel);
                }

                if (channel.ChannelType == ChannelType.Device)
                {
                    if (!deviceIds.ContainsKey(channel.IseId))
                    {
                        deviceIds.Add(channel.IseId, channel.ReadMasterValues);
                    }
                }

                string iaAddress = channel.Interface + "." + channel.Address;
                if (!this._interfaceWithFullAddress.ContainsKey(iaAddress))
                {
                    this._interfaceWithFullAddress.Add(iaAddress, channel);
                }
            }

            foreach (HomematicProgram program in _Property_Programs.Values)
            {
                if (!this._ProgramMap.ContainsKey(program.IseId))
                {
                    this._ProgramMap.Add(program.IseId, program);
                }
            }
        }

        public override Boolean IsConnection()
        {
            return true;
        }

        #region update thread

        /// <summary>
        /// Runs passes until _StopRequested is set. _UpdateThreadWorking is true only during a
        /// pass, which lets CleanUp tell a busy thread from a sleeping one. The 100 ms sleep sets
        /// how finely the group intervals are checked.
        /// </summary>
        public void UpdateThreadFunction()
        {
            while (!this._StopRequested)
            {
                this._UpdateThreadWorking = true;

                try
                {
                    try
                    {
                        this.UpdateChannels(_ManualChannelReadRequested);
                    }
                    catch (Exception E)
                    {
                        SimpleTrace.Error("Modbus UpdateThreadFunction() Exception receiving all channels: " + E.Message);
                    }
                    // Cleared after every pass, including one in which UpdateChannels threw,
                    // because the inner catch absorbs that exception.
                    _ManualChannelReadRequested = false;
                }
                catch (Exception E)
                {
                    PrintMessageToDebugSp("UpdateThreadFunction() Exception: " + E.Message, true, false);
                }
                _UpdateThreadWorking = false;
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Works out which poll groups are due and runs only those; it returns without touching any
        /// outputs when none is due. A manual request makes every group due. The timestamps start
        /// at Int32.MinValue, and InitHomematic asks for a manual pass, so the first pass reads
        /// everything.
        /// </summary>
        private void UpdateChannels(bool manualUpdateRequest)
        {
            if (_updateRunning)
                return;

            // Captured once, so every due check in this pass and the XML-RPC per-channel
            // timestamps use the same instant.
            int now = Environment.TickCount;
            string errorString = "";

            // With UpdateDelay at 10, the main poll is due once 10 × 1000 = 10000 ms have passed
            // since _lastMainPollingTimestamp.
            bool run_MainPolling = manualUpdateRequest ||
                                    TimeFunctions.IsTimeoutEllapsed(this._lastMainPollingTimestamp, this._Property_UpdateDelayStates * 1000, now);

            bool run_PollSystemVariabes = manualUpdateRequest ||
                                    TimeFunctions.IsTimeoutEllapsed(this._lastPollSystemVariablesTimestamp, this._Property_UpdateDelaySystemVariables * 1000, now);

            bool run_PollAdditionalData = manualUpdateRequest ||
                                        TimeFunctions.IsTimeoutEllapsed(this._lastPollAdditionalDataTimestamp, this._Property_MinDelayForAdditionalValues * 1000, now);

            // Master values are read only while ReadMasterValues is on, even when a manual request
            // is pending.
            bool run_PollMasterValues = _Property_ReadMasterValues && (manualUpdateRequest ||
                                        TimeFunctions.IsTimeoutEllapsed(this._lastPollMasterValuesTimestamp, this._Property_MinDelayForMasterValues * 1000, now));

            bool _RequestAllChannels = run_MainPolling || run_PollSystemVariabes || run_PollAdditionalData || run_PollMasterValues;
            if (!_RequestAllChannels)
                return;

            // UpdateInProgress goes true here and false after the try block. Because the catch
            // below swallows errors, the false value and the duration are sent even when a pass
            // fails.
            if (this._spOutUpdateInProgress != null)
            {
                this._spOutUpdateInProgress.SendValue(true);
            }

            int startTick = Environment.TickCount;

            // Guards against overlapping passes; it is reset at the end of this method and by
            // CleanUp.
            _updateRunning = true;

            try
            {
                // The XML-API path collects all fetched data into lookup tables first and then
                // distributes them over the configured channels in one loop. Tables for groups
                // that were not due stay empty, so their channels are skipped in that pass rather
                // than reset.
                if (_Property_Connection.Api == Api.Xml)
                {
                    Dictionary<string, object> eventValues = new Dictionary<string, object>();
                    Dictionary<string, object> masterValues = new Dictionary<string, object>();
                    Dictionary<string, bool?> deviceStates = new Dictionary<string, bool?>();
                    Dictionary<string, Rssi> rssiValues = new Dictionary<string, Rssi>();

                    if (run_MainPolling)
                    {
                        // Each group's timestamp is set before its fetch, so a failed fetch also
                        // waits a full interval before the next try.
                        _lastMainPollingTimestamp = Environment.TickCount;
                        //Homematic result data
                        DeviceInfos deviceInfos;
                        if (_Homematic.GetDynamicDeviceValues(out deviceInfos, _Property_MasterValuesBulkRequest, out errorString))
                        {
                            this.PrintMessageToDebugSp(String.Format("Finished reading dynamic device values. Got data for {0} devices.", deviceInfos.Device.Count), false, true);

                            // Two tables are filled from the device tree: device Ise_id to
                            // Reachable, and datapoint Ise_id to raw value. The first occurrence
                            // of an id is kept.
                            foreach (var device in deviceInfos.Device)
                            {
                                if (!deviceStates.ContainsKey(device.Ise_id))
                                    deviceStates.Add(device.Ise_id, device.Reachable);

                                foreach (var channel in device.Channel)
                                {
                                    foreach (var eventValue in channel.Datapoint)
                                    {
                                        if (!eventValues.ContainsKey(eventValue.Ise_id))
                                            eventValues.Add(eventValue.Ise_id, eventValue.Value);
                                    }
                                }
                            }
                        }
                        else
                        {
                            this.PrintMessageToDebugSp("Error reading system states: " + errorString, true, false);
                        }
                    }

                    if (run_PollSystemVariabes)
                    {
                        _lastPollSystemVariablesTimestamp = Environment.TickCount;
                        List<SystemVariable> systemVariables;
                        if (_Homematic.GetSystemVariables(out systemVariables, out errorString))
                        {
                            this.PrintMessageToDebugSp(String.Format("Finished reading system variables. Got data for {0} variables.", systemVariables.Count), false, true);

                            Dictionary<string, SystemVariable> sysVars = new Dictionary<string, SystemVariable>();

                            foreach (SystemVariable v in systemVariables)
                            {
                                if (!sysVars.ContainsKey(v.Ise_id))
                                    sysVars.Add(v.Ise_id, v);
                            }

                            // Variables are matched by IseId and cast to their configured type,
                            // and a value is sent only when ValueChanged reports a change. A
                            // variable missing from the result sends nothing and keeps its last
                            // value.
                            foreach (var globalVariable in this._Property_SystemVariables.Values)
                            {
                                if (sysVars.ContainsKey(globalVariable.IseId))
                                {
                                    object value = GetCastedValue(globalVariable.DataType, sysVars[globalVariable.IseId].Value);

                                    if (globalVariable.ValueChanged(value))
                                    {
                                        SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSystemVariables(globalVariable, "SpNameSuffixValue"));
                                        if (sp != null)
                                        {
                                            sp.SendValue(value);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            this.PrintMessageToDebugSp("Error reading system variables: " + errorString, true, false);
                        }
                    }

                    // This group reads programs, then notifications, then RSSI, in that order.
                    // RSSI results land in rssiValues for the channel loop below.
                    if (run_PollAdditionalData)
                    {
                        _lastPollAdditionalDataTimestamp = Environment.TickCount;
                        //Programs
                        List<Program> programs;
                        if (_Homematic.GetPrograms(out programs, out errorString))
                        {
                            this.PrintMessageToDebugSp(String.Format("Finished reading programs. Got data for {0} programs.", programs.Count), false, true);

                            Dictionary<string, Program> _programs = new Dictionary<string, Program>();

                            foreach (Program p in programs)
                            {
                                if (!_programs.ContainsKey(p.Id))
                                    _programs.Add(p.Id, p);
                            }

                            // Programs are matched by IseId. Active is parsed with
                            // Boolean.TryParse, which accepts only "true" or "false" in any case;
                            // any other text gives null. A program missing from the result gets
                            // null sent on every poll, without a change check.
                            foreach (var localProgram in this._Property_Programs.Values)
                            {
                                SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromProgram(localProgram, "SpNameSuffixActiveState"));
                                if (sp != null)
                                {
                                    if (_programs.ContainsKey(localProgram.IseId))
                                    {
                                        bool? value = null;
                                        if (Boolean.TryParse(_programs[localProgram.IseId].Active, out bool _value))
                                        {
                                            value = _value;
                                        }

                                        if (localProgram.ActiveChanged(value))
                                        {
                                            sp.SendValue(value);
                                        }

                                        {
                                            bool? visible = null;
                                            // Visible is parsed from the Visible field.
                                            // SpHandler_ProgramActive refuses to act while
                                            // Visible is null, so a program can only be switched
                                            // after at least one successful program poll.
                                            if (Boolean.TryParse(_programs[localProgram.IseId].Visible, out bool _value2))
                                            {
                                                visible = _value2;
                                            }
                                            localProgram.Visible = visible;
                                        }
                                    }
                                    else
                                    {
                                        sp.SendValue(null);
                                    }
                                }
                            }
                        }
                        else
                        {
                            this.PrintMessageToDebugSp("Error reading programs: " + errorString, true, false);
                        }

                        List<SystemNotification> systemNotifications;
                        // A successful notification read doubles as the connection check.
                        // ConnectionState goes true on the first success after InitHomematic
                        // cleared _connected, and false on the first failure after a success.
                        // Repeated results in the same direction send nothing.
                        if (_Homematic.GetSystemNotifications(out systemNotifications, out errorString))
                        {
                            this.PrintMessageToDebugSp(String.Format("Finished reading system notifications. Got data for {0} notifications.", systemNotifications.Count), false, true);

                            if (_connected == false)
                            {
                                this._spOutConnectionState.SendValue(true);
                            }
                            _connected = true;
                            string notifications_show = "";

                            string notifications_Last = "";
                            foreach (SystemNotification notification in systemNotifications)
                            {
                                try
                                {
                                    // A purely numeric timestamp is taken as epoch seconds and
                                    // shifted by the local UTC offset at poll time, not at the
                                    // notification's time, then formatted in the current culture.
                                    // For example, "3600" becomes epoch plus one hour plus that
                                    // offset. Other text is kept as it is.
                                    string value_Timestamp = notification.Timestamp;
                                    long time;
                                    if (Int64.TryParse(notification.Timestamp, out time))
                                    {
                                        DateTime t = new DateTime(1970, 1, 1);
                                        t = t.AddSeconds(time);
                                        TimeSpan offset = TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow);
                                        t = t + offset;
                                        value_Timestamp = t.ToString();
                                    }

                                    // The "All" text shows a mapped name (hierarchical, with '#'
                                    // turned into ':') when the notification name is a known
                                    // Interface.Address key. The "Last" text keeps the raw name
                                    // and holds the first entry in the order the central returned
                                    // them.
                                    string name = notification.Name;
                                    if (this._interfaceWithFullAddress.ContainsKey(name))
                                    {
                                        name = this._interfaceWithFullAddress[name].HierarchicalName.Replace("#", ":");
                                    }

                                    notifications_show += value_Timestamp + " -> " + notification.Type + ": " + name + "\r\n";

                                    if (notifications_Last == "")
                                        notifications_Last = value_Timestamp + " -> " + notification.Type + ": " + notification.Name;
                                }
                                catch (Exception)
                                {
                                }
                            }

                            // Both texts are sent after every successful read, even when they are
                            // unchanged; an empty list sends two empty strings.
                            this._spOutSystemNotificationsLast.SendValue(notifications_Last);
                            this._spOutSystemNotificationsAll.SendValue(notifications_show);
                        }
                        else
                        {
                            this.PrintMessageToDebugSp("Error reading system notifications: " + errorString, true, false);

                            if (_connected == true)
                            {
                                this._spOutConnectionState.SendValue(false);
                            }
                            _connected = false;
                        }

                        List<Rssi> rssiReadValues;
                        // RSSI entries are keyed by Device, and the first entry wins. The channel
                        // loop looks them up by channel Address, so a failed read leaves the table
                        // empty and no RSSI values are updated in that pass.
                        if (_Homematic.GetRssi(out rssiReadValues, out errorString))
                        {
                            foreach (Rssi device in rssiReadValues)
                            {
                                if (!rssiValues.ContainsKey(device.Device))
                                    rssiValues.Add(device.Device, device);
                            }
                        }
                        else
                        {
                            PrintMessageToDebugSp("Error reading RSSI values: " + errorString, true, false);
                        }
                    }

                    if (run_PollMasterValues)
                    {
                        _lastPollMasterValuesTimestamp = Environment.TickCount;

                        if(_Property_ReadMasterValues)
                        {
                            // This local list shadows the deviceIds field and holds only the ids
                            // whose channel enabled ReadMasterValues.
                            List<string> deviceIds = new List<string>();
                            foreach(string deviceId in this.deviceIds.Keys)
                            {
                                if (this.deviceIds[deviceId])
                                    deviceIds.Add(deviceId);
                            }

                            Dictionary<string, List<MasterValue>> masterValueList;
                            if (_Homematic.GetMasterValues(deviceIds, out masterValueList, _Property_MasterValuesBulkRequest, out errorString))
                            {
                                this.PrintMessageToDebugSp(String.Format("Finished reading master values. Got data for {0} devices.", masterValueList.Count), false, true);

                                foreach (string id in masterValueList.Keys)
                                {
                                    foreach (MasterValue value in masterValueList[id])
                                    {
                                        // Keys combine the device id and the value name, such as
                                        // "1234:TEMP_OFFSET". This matches channel.IseId + ":" +
                                        // channel.Name in the channel loop.
                                        string iseId = id + ":" + value.Name;
                                        if (!masterValues.ContainsKey(iseId))
                                            masterValues.Add(iseId, value.Value);
                                    }
                                }
                            }
                            else
                            {
                                PrintMessageToDebugSp("Error reading master values: " + errorString, true, false);
                            }
                        }
                    }

                    // Distributes the tables filled above over the configured channels. Each
                    // output is sent only when the channel's change check reports a difference.
                    foreach (HomematicDeviceChannel channel in _Property_Channels.Values)
                    {
                        object currVal = null;
                        if (channel.ChannelType == ChannelType.Device)
                        {
                            //The connection state
                            SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannel(channel, "SpNameSuffixReachable"));
                            if (sp != null)
                            {
                                // The reachable flag comes from deviceStates by IseId, and is null
                                // when the id is absent; it is sent only when ReachableChanged
                                // reports a change.
                                bool? newVal = null;
                                if (deviceStates.ContainsKey(channel.IseId))
                                {
                                    newVal = deviceStates[channel.IseId];
                                }
                                if (channel.ReachableChanged(newVal))
                                {
                                    sp.SendValue(newVal);
                                }
                            }

                            if (rssiValues.ContainsKey(channel.Address))
                            {
                                //The rssi states
                                int? rssiRx = null;
                                {
                                    // Unparseable text gives null, and a parsed value of exactly
                                    // 65536 is also reported as null. The Tx value below follows
                                    // the same rule.
                                    if (int.TryParse(rssiValues[channel.Address].Rx, out int val))
                                        rssiRx = val;
                                    if (rssiRx == 65536)
                                        rssiRx = null;
                                }
                                if (channel.RssiRxChanged(rssiRx))
                                {
                                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannel(channel, "SpNameSuffixRssiRx"));
                                    if (sp != null)
                                        sp.SendValue(rssiRx);
                                }

                                //The rssi states
                                int? rssiTx = null;
                                {
                                    if (int.TryParse(rssiValues[channel.Address].Tx, out int val))
                                        rssiTx = val;
                                    if (rssiTx == 65536)
                                        rssiTx = null;
                                }
                                if (channel.RssiTxChanged(rssiTx))
                                {
                                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannel(channel, "SpNameSuffixRssiTx"));
                                    if (sp != null)
                                        sp.SendValue(rssiTx);
                                }
                            }
                        }
                        else if (channel.ChannelType == ChannelType.MasterValue)
                        {
                            // Master values are sent in the raw form the central returned, without
                            // GetCastedValue, unlike State values.
                            string name = channel.IseId + ":" + channel.Name;
                            if (masterValues.ContainsKey(name))
                            {
                                currVal = masterValues[name];

                                if (channel.ValueChanged(currVal))
                                {
                                    SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannel(channel));
                                    if (sp != null)
                                    {
                                        sp.SendValue(currVal);
                                    }
                                }
                            }
                        }
                        else if (channel.ChannelType == ChannelType.State)
                        {
                            // State values are cast by DataType before the change check, so the
                            // check compares typed values, for example 21.5f rather than "21.5".
                            if (eventValues.ContainsKey(channel.IseId))
                            {
                                currVal = GetCastedValue(channel.DataType, eventValues[channel.IseId]);

                                if (channel.ValueChanged(currVal))
                                {
                                    SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannel(channel));
                                    if (sp != null)
                                    {
                                        sp.SendValue(currVal);
                                    }
                                }
                            }
                        }
                    }
                }
                else if (_Property_Connection.Api == Api.XmlRpc)
                {
                    // The XML-RPC path polls each readable, in-use channel on its own. A
                    // PollingIntervalSeconds of 0 means the global UpdateDelay applies, and a stop
                    // request ends the loop early.
                    foreach (HomematicDeviceChannel channel in this._Property_Channels.Values)
                    {
                        // A stop request ends the loop between channels, so CleanUp's two-second
                        // wait is not spent on the remaining reads.
                        if (_StopRequested)
                            break;

                        if (channel.SupportsRead() && channel.GetInUse())
                        {
                            // An interval of 0 falls back to UpdateDelay. With 0 and UpdateDelay
                            // 10 the channel is read every 10000 ms; with 30 it is read every
                            // 30000 ms, checked against this pass's now.
                            int channelUpateDelay = channel.PollingIntervalSeconds;
                            if (channelUpateDelay == 0)
                            {
                                channelUpateDelay = this._Property_UpdateDelayStates;
                            }
                            Boolean _CheckThisChannel = false;
                            _CheckThisChannel = TimeFunctions.IsTimeoutEllapsed(channel.LastPollingTimestamp, channelUpateDelay * 1000, now);

                            if (manualUpdateRequest)
                            {
                                _CheckThisChannel = true;
                            }

                            // Only State channels are read here. Each read goes to channel.Parent
                            // with PropertyName, and LastPollingTimestamp is set after every
                            // attempt, whether it succeeded or not.
                            if (_CheckThisChannel && _Homematic != null && channel.ChannelType == ChannelType.State)
                            {
                                object value;
                                if (_Homematic.GetValue(channel.Parent, channel.PropertyName, out value, out errorString))
                                {
                                    value = GetCastedValue(channel.DataType, value);

                                    if (channel.ValueChanged(value))
                                    {
                                        SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannel(channel));
                                        if (sp != null)
                                            sp.SendValue(value);
                                    }
                                }
                                else
                                {
                                    this.PrintMessageToDebugSp("Error reading value of channel " + channel.HierarchicalName + ": " + errorString, true, false);
                                }

                                channel.LastPollingTimestamp = now;
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            // The duration covers only this pass, from just before _updateRunning was set until
            // here, in milliseconds.
            int duration = Environment.TickCount - startTick;

            if (this._spOutUpdateInProgress != null)
            {
                this._spOutUpdateInProgress.SendValue(false);
            }

            if (this._spOutLastUpdateDuration != null)
            {
                this._spOutLastUpdateDuration.SendValue(duration);
            }

            _updateRunning = false;
        }

        #endregion update thread

        #region conversion

        /// <summary>
        /// Produces the text sent to the central. Numbers are formatted with en-US so the decimal
        /// separator is '.', giving "21.5" whatever the host culture. Convert.ToInt32 rounds half
        /// to even, so 2.5 becomes "2" and 3.5 becomes "4". Booleans give "True" or "False". A
        /// value that fails its type check is sent as plain ToString, and an empty string becomes
        /// null.
        /// </summary>
        private string GetCastedValueToSend(String dataType, object value)
        {
            // value must be non-null, because ToString and GetType are called before the try
            // block.
            string converted = value.ToString();

            if (value.GetType() == typeof(string) && ((string)value) == "")
            {
                return null;
            }

            try
            {
                if (dataType == "FLOAT" || dataType == "4" || dataType == "6")
                {
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        converted = System.Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value)).ToString(CultureInfo.CreateSpecificCulture("en-US"));
                    }
                }
                else if (dataType == "INTEGER" || dataType == "ENUM" || dataType == "8" || dataType == "16")
                {
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        converted = System.Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)).ToString(CultureInfo.CreateSpecificCulture("en-US"));
                    }
                }
                else if (dataType == "BOOL" || dataType == "2")
                {
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        converted = System.Convert.ToBoolean(SydefenValueConverter.ConvertToBooleanDotNetType(value)).ToString(CultureInfo.CreateSpecificCulture("en-US"));
                    }
                }
                else if (dataType == "STRING")
                {
                    converted = value.ToString();
                }
                else if (dataType == "ACTION")
                {
                    converted = value.ToString();
                }
                else
                {
                    this.PrintMessageToDebugSp(String.Format("Unknown data type {0} of value {1}", dataType, value), false, true);
                }
            }
            catch (Exception E)
            {
                this.PrintMessageToDebugSp("Exception converting value " + value?.ToString() + ": " + E.Message, false, false);
            }

            return converted;
        }

        /// <summary>
        /// Converts a value coming from the central into the channel's .NET type. Float strings are
        /// parsed with en-US, so "21.5" gives 21.5f. Integer strings use the current culture. A
        /// failed TryParse leaves its default, so "abc" gives 0 or false. Non-string input goes
        /// through Convert. If that throws, the original value is returned unchanged.
        /// </summary>
        private object GetCastedValue(String dataType, object value)
        {
            object converted = value;

            if (value.GetType() == typeof(string) && ((string)value) == "")
            {
                return null;
            }

            try
            {
                if (dataType == "FLOAT" || dataType == "4" || dataType == "6")
                {
                    if (value.GetType() == typeof(string))
                    {
                        Single retVal;
                        Single.TryParse((String)value, System.Globalization.NumberStyles.Float, CultureInfo.CreateSpecificCulture("en-US"), out retVal);
                        converted = retVal;
                    }
                    else
                    {
                        converted = System.Convert.ToSingle(value);
                    }
                }
                else if (dataType == "INTEGER" || dataType == "ENUM" || dataType == "8" || dataType == "16")
                {
                    if (value.GetType() == typeof(string))
                    {
                        Int32 retVal;
                        Int32.TryParse((String)value, out retVal);
                        converted = retVal;
                    }
                    else
                    {
                        converted = System.Convert.ToInt32(value);
                    }
                }
                else if (dataType == "BOOL" || dataType == "2")
                {
                    if (value.GetType() == typeof(string))
                    {
                        Boolean retVal;
                        // Boolean.TryParse accepts only "true" or "false" in any case, with
                        // surrounding whitespace allowed; any other string yields false.
                        Boolean.TryParse((String)value, out retVal);
                        converted = retVal;
                    }
                    else
                    {
                        converted = System.Convert.ToBoolean(value);
                    }
                }
                else if (dataType == "STRING")
                {
                    converted = value.ToString();
                }
                else if (dataType == "ACTION")
                {
                    converted = value;
                }
                else
                {
                    this.PrintMessageToDebugSp(String.Format("Unknown data type {0} of value {1}", dataType, value), false, true);
                }
            }
            catch (Exception E)
            {
                this.PrintMessageToDebugSp("Exception converting value " + value?.ToString() + ": " + E.Message, false, false);
            }

            return converted;
        }

        #endregion conversion

        #region Attributes

        /// <summary>
        /// These flags are shared between the update thread, the handler threads and the cleanup
        /// tasks, and volatile makes each read see the latest write. _UpdateThreadWorking is true
        /// only inside a pass, _ManualChannelReadRequested asks for a full poll, _connected holds
        /// the last connection state sent, and _updateRunning blocks overlapping passes.
        /// </summary>
        volatile bool _UpdateThreadWorking = false;
        private volatile bool _ManualChannelReadRequested = false;
        volatile bool _connected = false;
        volatile bool _updateRunning = false;

        /// <summary>
        /// Environment.TickCount values in milliseconds marking when each poll group last started.
        /// They are set at the start of each group's fetch and compared in UpdateChannels.
        /// </summary>
        public int _lastMainPollingTimestamp = Int32.MinValue;
        public int _lastPollSystemVariablesTimestamp = Int32.MinValue;
        public int _lastPollAdditionalDataTimestamp = Int32.MinValue;
        public int _lastPollMasterValuesTimestamp = Int32.MinValue;

        #endregion Attributes
    }
}

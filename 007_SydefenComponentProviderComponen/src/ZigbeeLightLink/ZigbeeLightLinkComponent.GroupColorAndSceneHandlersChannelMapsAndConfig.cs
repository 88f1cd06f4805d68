/*
 * Reacts to incoming shared-property values for group colour and saturation, lamp blue, scene
 * calls and verbose debugging. It updates cached Lamp and Group state under lockLamps or
 * lockGroups and queues bridge commands through AddCommand or the delayed AddLampCommandDelayed
 * and AddGroupCommandDelayed helpers. The handlers find their target through name maps that
 * FillChannelMap, FillGroupsChannelMap, FillSensorsChannelMap and FillScenesChannelMap rebuild
 * from the configured property collections, so those fill methods must run before a handler can
 * resolve a channel. A timer started by StartBridgeConfigCheckTimer runs UpdateConfiguration on a
 * task, which refreshes group membership and republishes bridge, portal and software-update fields
 * that differ from the last stored configuration. Every handler except the verbose switch returns
 * at once while _DriverOn is false.
 */
using System;
using System.Collections.Generic;

using Sydefen.Component.Definitions;

using Sydefen.Utils.Conversion;
using System.Threading.Tasks;
using Sydefen.Definitions.ZigbeeLightLink;
using Sydefen.ComponentUtils.ZigbeeLightLink;

namespace Sydefen.ComponentProvider.Components.ZigbeeLightLink
{
    public partial class ZigbeeLightLinkComponent : SydefenComponent
    {
        #region EventHandler
        /// <summary>
        /// Converts the value to a byte, scales it with GetScaledSaturation and stores it on the
        /// cached group, then queues SetGroup at once through AddCommand, not the delayed path the
        /// colour handlers use. Unlike those handlers it leaves the group's on state alone. The
        /// lookup chain is: property name to group name via _GroupIdToChannelIdMap, group name to
        /// channel id via _ChannelMapGroups, channel id to the configured group in
        /// _Property_Groups, and its Number to the cached entry in _Groups. A miss at any step
        /// drops the value without a trace.
        /// </summary>
        private void SPHandler_GroupSaturationReceived(Object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (!_DriverOn) return;
            try
            {
                string GroupName = Definitions.ZigbeeLightLink.HelperFunctions.GetGroupNameFromeSpName(sharedProperty.Name, "SpNameSuffixSatturation", _GroupIdToChannelIdMap);
                // Both the name lookup and the channel-id lookup must succeed; a group missing
                // from either is skipped.
                if (_ChannelMapGroups.ContainsKey(GroupName) && _Property_Groups.Contains(_ChannelMapGroups[GroupName]))
                {
                    var evts = _Property_Groups[_ChannelMapGroups[GroupName]];

                    // Non-numeric values are ignored; a numeric value outside 0 to 255 makes
                    // Convert.ToByte throw, which the outer catch reports as a trace error.
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        byte satturation = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));

                        lock (lockGroups)
                        {
                            // Exceptions raised while touching the cache are discarded here, so
                            // they never reach the trace log; the lock is still released when the
                            // block exits.
                            try
                            {
                                if (_Groups.ContainsKey(evts.Number))
                                {
                                    _Groups[evts.Number].SetSaturation(Definitions.ZigbeeLightLink.HelperFunctions.GetScaledSaturation(satturation));
                                    AddCommand(Definitions.ZigbeeLightLink.Commands.SetGroup, evts.Number);
                                }
                            }
                            catch
                            { }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error("ZigbeeLightLink SPHandler_GroupSaturationReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// Stores a new red component on the cached group and derives its on state from all three
        /// components: the group is on when the new red or the stored green or blue is non-zero.
        /// For example, with stored green 0 and blue 0, red 0 gives off while red 40 gives on. The
        /// change goes to the bridge through AddGroupCommandDelayed rather than at once. The green
        /// and blue handlers follow the same steps with the components swapped.
        /// </summary>
        private void SPHandler_GroupRedReceived(Object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (!_DriverOn) return;
            try
            {
                string GroupName = Definitions.ZigbeeLightLink.HelperFunctions.GetGroupNameFromeSpName(sharedProperty.Name, "SpNameSuffixRed", _GroupIdToChannelIdMap);
                if (_ChannelMapGroups.ContainsKey(GroupName) && _Property_Groups.Contains(_ChannelMapGroups[GroupName]))
                {
                    var evts = _Property_Groups[_ChannelMapGroups[GroupName]];

                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        byte red = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));

                        lock (lockGroups)
                        {
                            try
                            {
                                if (_Groups.ContainsKey(evts.Number))
                                {
                                    bool on = (((_Groups[evts.Number].Green != 0) || (_Groups[evts.Number].Blue != 0) || (red != 0) ) ? true : false);
                                    // State still holds the value from before this update, so the
                                    // comparison detects a transition. The group's OnOff property
                                    // is pushed only on a transition, before the cache changes,
                                    // and is skipped when no such property exists.
                                    if (on != _Groups[evts.Number].State)
                                    {
                                        // State changed when on before and off, conversly
                                        var spOn = base.SharedProperties.GetSharedPropertyByInternalName(Definitions.ZigbeeLightLink.HelperFunctions.GetGroupSpName(evts, "SpNameSuffixOnOff"));
                                        if (spOn != null) spOn.SendValue(on);
                                    }
                                    _Groups[evts.Number].SetR(red);
                                    _Groups[evts.Number].SetOn(on); // currently this will be sent even when same group state (as individual set is sent)

                                    // Only the group number is passed, so whatever the queued
                                    // command sends has to come from the cached group updated
                                    // above.
                                    AddGroupCommandDelayed(evts.Number);
                                }
                            }
                            catch
                            { }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error("ZigbeeLightLink SPHandler_GroupRedReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// Mirror of the red handler for green: the group is on when the new green or the stored
        /// red or blue is non-zero. For example, red 0, blue 0 and green 0 turns it off and pushes
        /// false to its OnOff property if it was on.
        /// </summary>
        private void SPHandler_GroupGreenReceived(Object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (!_DriverOn) return;
            try
            {
                string GroupName = Definitions.ZigbeeLightLink.HelperFunctions.GetGroupNameFromeSpName(sharedProperty.Name, "SpNameSuffixGreen", _GroupIdToChannelIdMap);
                if (_ChannelMapGroups.ContainsKey(GroupName) && _Property_Groups.Contains(_ChannelMapGroups[GroupName]))
                {
                    var evts = _Property_Groups[_ChannelMapGroups[GroupName]];

                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        byte green = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));

                        lock (lockGroups)
                        {
                            try
                            {
                                if (_Groups.ContainsKey(evts.Number))
                                {
                                    bool on = (((_Groups[evts.Number].Red != 0) || (_Groups[evts.Number].Blue != 0) || (green != 0)) ? true : false);
                                    if (on != _Groups[evts.Number].State)
                                    {
                                        // State changed when on before and off, conversly
                                        var spOn = base.SharedProperties.GetSharedPropertyByInternalName(Definitions.ZigbeeLightLink.HelperFunctions.GetGroupSpName(evts, "SpNameSuffixOnOff"));
                                        if (spOn != null) spOn.SendValue(on);
                                    }
                                    _Groups[evts.Number].SetG(green);
                                    _Groups[evts.Number].SetOn(on); // currently this will be sent even when same group state (as individual set is sent)

                                    AddGroupCommandDelayed(evts.Number);
                                }
                            }
                            catch
                            { }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error("ZigbeeLightLink SPHandler_GroupGreenReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// Mirror of the red handler for blue: the group is on when the new blue or the stored red
        /// or green is non-zero, and the update is queued through AddGroupCommandDelayed.
        /// </summary>
        private void SPHandler_GroupBlueReceived(Object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (!_DriverOn) return;
            try
            {
                string GroupName = Definitions.ZigbeeLightLink.HelperFunctions.GetGroupNameFromeSpName(sharedProperty.Name, "SpNameSuffixBlue", _GroupIdToChannelIdMap);
                if (_ChannelMapGroups.ContainsKey(GroupName) && _Property_Groups.Contains(_ChannelMapGroups[GroupName]))
                {
                    var evts = _Property_Groups[_ChannelMapGroups[GroupName]];

                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        byte blue = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));

                        lock (lockGroups)
                        {
                            try
                            {
                                if (_Groups.ContainsKey(evts.Number))
                                {
                                    bool on = (((_Groups[evts.Number].Red != 0) || (_Groups[evts.Number].Green != 0) || (blue != 0)) ? true : false);
                                    if (on != _Groups[evts.Number].State)
                                    {
                                        // State changed when on before and off, conversly
                                        var spOn = base.SharedProperties.GetSharedPropertyByInternalName(Definitions.ZigbeeLightLink.HelperFunctions.GetGroupSpName(evts, "SpNameSuffixOnOff"));
                                        if (spOn != null) spOn.SendValue(on);
                                    }
                                    _Groups[evts.Number].SetB(blue);
                                    _Groups[evts.Number].SetOn(on); // currently this will be sent even when same group state (as individual set is sent)

                                    AddGroupCommandDelayed(evts.Number);
                                }
                            }
                            catch
                            { }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error("ZigbeeLightLink SPHandler_GroupBlueReceived: " + ex.Message);
            }
        }

        // called only if on = true in SBC - other scene commands will be sent by brightness and color changes (if set for this scene in the web config)
        private void SPHandler_SceneCall(Object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            // The incoming value itself is never read; any value arriving on a mapped scene
            // property triggers the call.
            if (!_DriverOn) return;

            // _sceneMap is keyed by the scene property name built in FillChannelMap, so an
            // unmapped property name is ignored without a trace.
            if (_sceneMap.ContainsKey(sharedProperty.Name))
            {
                Sydefen.Definitions.ZigbeeLightLink.ZigbeeLightLinkScene evts = _sceneMap[sharedProperty.Name];

                // CallScene is queued at once with the matched scene's group number and scene id.
                AddCommand(Definitions.ZigbeeLightLink.Commands.CallScene, evts.GroupNumber, evts.SceneId);
            }
        }

        /// <summary>
        /// Sets Verbose, which gates verbose-only debug messages and the echo of update-check
        /// responses in UpdateConfiguration. It is handled even while the driver is off, and
        /// non-boolean values are ignored.
        /// </summary>
        private void SPHandler_DebugVerbose(Object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        /// <summary>
        /// Lamp counterpart of the group blue handler. It resolves the lamp through
        /// _LampIdToChannelIdMap, _ChannelMap and _Property_Channels and works under lockLamps on
        /// the _Lamps cache. The lamp is on when the new blue or its stored red or green is
        /// non-zero.
        /// </summary>
        private void SPHandler_BlueReceived(Object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (!_DriverOn) return;
            try
            {
                string channelName = Definitions.ZigbeeLightLink.HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "SpNameSuffixBlue", _LampIdToChannelIdMap);
                if (_ChannelMap.ContainsKey(channelName) && _Property_Channels.Contains(_ChannelMap[channelName]))
                {
                    var evts = _Property_Channels[_ChannelMap[channelName]];

                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        byte blue = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));

                        lock (lockLamps)
                        {
                            try
                            {
                                if (_Lamps.ContainsKey(evts.Number))
                                {
                                    bool on = (((_Lamps[evts.Number].Red != 0) || (_Lamps[evts.Number].Green != 0) || (blue != 0)) ? true : false);
                                    // Compared against the state from before SetB and SetOn below,
                                    // so the lamp's OnOff property is notified only when the lamp
                                    // goes from all-zero colour to some colour, or back.
                                    if (on != _Lamps[evts.Number].State)
                                    {
                                        // State changed when on before and off, conversly
                                        var spOn = base.SharedProperties.GetSharedPropertyByInternalName(Definitions.ZigbeeLightLink.HelperFunctions.GetLampSpName(evts, "SpNameSuffixOnOff"));
                                        if (spOn != null) spOn.SendValue(on);
                                    }
                                    _Lamps[evts.Number].SetB(blue);
                                    _Lamps[evts.Number].SetOn(on);

                                    // Delayed like the group colour commands, passing only the
                                    // lamp number.
                                    AddLampCommandDelayed(evts.Number);
                                }
                            }
                            catch
                            { }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error("ZigbeeLightLink SPHandler_BlueReceived: " + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Sends a message to the debug output property, when one exists, and optionally to the
        /// trace log at error level. Messages flagged verboseOnly are dropped entirely unless
        /// Verbose is set. With the defaults every message is traced, and it is also sent when the
        /// debug property exists.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog = true, bool verboseOnly = false)
        {
            if (!verboseOnly || Verbose)
            {
                var msg = message;
                if (_SPOutDebug != null)
                    _SPOutDebug.SendValue(msg);

                if (traceLog)
                    Definitions.SimpleTrace.Error("Homematic: " + message);
            }
        }

        #region ChannelMap
        /// <summary>
        /// Rebuilds the lamp lookups and the scene lookup from the configured channels and scenes.
        /// Keys are added only on first sight, so when two channels share a name or a lamp number,
        /// the earlier one in _Property_Channels.Values wins. Every cached lamp starts off with
        /// red, green and blue at 0, whatever the real lamp shows.
        /// </summary>
        private void FillChannelMap()
        {
            _ChannelMap.Clear();
            _LampIdToChannelIdMap.Clear();
            _sceneMap.Clear();
            _Lamps.Clear(); // hard reset (all unknown) - should update later on after reading lamp config, but sending commands will kick in emmidiate afterwards - and not all off values are sent anyway (must be asked for unchanged lamps - sensors) 
            foreach (Definitions.ZigbeeLightLink.ZigbeeLightLinkChannel evts in _Property_Channels.Values)
            {
                // mapping chanelname to channel id
                if (!_ChannelMap.ContainsKey(evts.Name))
                {
                    // The id is stored as text because the handlers index _Property_Channels with
                    // this string.
                    _ChannelMap.Add(evts.Name, evts.ID.ToString());
                }
                // Lamp number to channelname
                if (!_LampIdToChannelIdMap.ContainsKey(evts.Number))
                {
                    _LampIdToChannelIdMap.Add(evts.Number, evts.Name);
                }

                // states for lamps for control
                if (!_Lamps.ContainsKey(evts.Number))
                {
                    // The cached lamp keeps the configured colour support and colour temperature;
                    // the lamp handlers read and change its Red, Green, Blue and State.
                    _Lamps.Add(evts.Number, new ComponentUtils.ZigbeeLightLink.Lamp(evts.Number, evts.LampName, false, 0, 0, 0, evts.SupportColor, evts.ColorTemperature, ""));
                }
            }

            foreach (Definitions.ZigbeeLightLink.ZigbeeLightLinkScene evts in _Property_Scenes.Values)
            {
                // Scene property names are built from each scene together with _Property_Groups,
                // and these names are the ones SPHandler_SceneCall later receives.
                string sceneName = Definitions.ZigbeeLightLink.HelperFunctions.GetSceneSpName(evts, "SpNameSuffixSceneCall", _Property_Groups);
                // A duplicate scene property name keeps the first scene.
                if (!_sceneMap.ContainsKey(sceneName))
                {
                    _sceneMap.Add(sceneName, evts);
                }
            }
        }

        /// <summary>
        /// Rebuilds the sensor name-to-id and number-to-name maps with the same first-wins rule as
        /// the lamps, without creating any cached state.
        /// </summary>
        private void FillSensorsChannelMap()
        {
            _ChannelMapSensors.Clear();
            _SensorIdToChannelIdMap.Clear();

            foreach (Definitions.ZigbeeLightLink.ZigbeeLightLinkSensor evts in _Property_Sensors.Values)
            {
                // mapping chanelname to channel id
                if (!_ChannelMapSensors.ContainsKey(evts.Name))
                {
                    _ChannelMapSensors.Add(evts.Name, evts.ID.ToString());
                }
                // Lamp number to channelname
                if (!_SensorIdToChannelIdMap.ContainsKey(evts.Number))
                {
                    _SensorIdToChannelIdMap.Add(evts.Number, evts.Name);
                }
            }
        }

        /// <summary>
        /// Rebuilds the scene maps. The reverse map is keyed by SceneId alone, so two scenes with
        /// the same id in different groups map to whichever name comes first.
        /// </summary>
        private void FillScenesChannelMap()
        {
            _ChannelMapScenes.Clear();
            _ScenesIdToChannelIdMap.Clear();

            foreach (Definitions.ZigbeeLightLink.ZigbeeLightLinkScene evts in _Property_Scenes.Values)
            {
                // mapping chanelname to channel id
                if (!_ChannelMapScenes.ContainsKey(evts.Name))
                {
                    _ChannelMapScenes.Add(evts.Name, evts.ID.ToString());
                }
                // Lamp number to channelname
                if (!_ScenesIdToChannelIdMap.ContainsKey(evts.SceneId))
                {
                    _ScenesIdToChannelIdMap.Add(evts.SceneId, evts.Name);
                }
            }
        }
        #endregion

        #region SystemConfigCheck
        /// <summary>
        /// Replaces any running check timer with a new one that fires every _ConfigCheckIntervalMS
        /// milliseconds.
        /// </summary>
        private void StartBridgeConfigCheckTimer()
        {
            if (_ConfigCheckTimer != null) StopBridgeConfigCheckTimer();
            _ConfigCheckTimer = new System.Timers.Timer();
            _ConfigCheckTimer.Interval = _ConfigCheckIntervalMS;
            // Removing the handler before adding it keeps exactly one subscription.
            _ConfigCheckTimer.Elapsed -= _ConfigCheckTimer_Elapsed;
            _ConfigCheckTimer.Elapsed += _ConfigCheckTimer_Elapsed;
            _ConfigCheckTimer.Start();
        }

        /// <summary>
        /// Unsubscribes before stopping and disposing, then clears the field so a later start or a
        /// repeated stop sees no timer.
        /// </summary>
        private void StopBridgeConfigCheckTimer()
        {
            if (_ConfigCheckTimer != null)
            {
                _ConfigCheckTimer.Elapsed -= _ConfigCheckTimer_Elapsed;
                _ConfigCheckTimer.Stop();
                _ConfigCheckTimer.Dispose();
                _ConfigCheckTimer = null;
            }
        }

        /// <summary>
        /// Runs the refresh on a separate task so the timer callback returns at once;
        /// UpdateConfiguration uses updateRunning to reject overlapping refreshes.
        /// </summary>
        void _ConfigCheckTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            Task.Factory.StartNew(() =>
            {
                UpdateConfiguration();
            });
        }

        #region aktuelle Konfiguration holen
        /// <summary>
        /// Refreshes group membership, then reads the gateway configuration. Each field goes to its
        /// output property when nothing has been published yet or the field differs from
        /// _LastConfig. A successful read becomes the new _LastConfig. Finally, when
        /// _LastUpdateCheck is more than an hour old and the update state is below 2, it asks the
        /// bridge to check for updates.
        /// </summary>
        private void UpdateConfiguration()
        {
            // A timer tick that arrives while a refresh is still running returns immediately.
            if (updateRunning) return;
            updateRunning = true;

            if (_LightLink != null)
            {
                try
                {
                    UpdateGroupConfig();

                    GatewayConfig cfg;
                    string res;
                    if (_LightLink.GetConfiguration(out cfg, out res))
                    {
                        // On the first successful read every field is sent regardless of value,
                        // which seeds all outputs; after that only changed fields are sent.
                        if (!_ConfigOnceWritten || (_LastConfig.BridgeApiVersion != cfg.BridgeApiVersion))
                        {
                            _SPOutBridgeApiVersion.SendValue(cfg.BridgeApiVersion);
                        }
                        if (!_ConfigOnceWritten || (_LastConfig.BridgeGateway != cfg.BridgeGateway))
                        {
                            _SPOutBridgeGateway.SendValue(cfg.BridgeGateway);
                        }
                        if (!_ConfigOnceWritten || (_LastConfig.BridgeID != cfg.BridgeID))
                        {
                            _SPOutBridgeID.SendValue(cfg.BridgeID);
                        }
                        if (!_ConfigOnceWritten || (_LastConfig.BridgeIpAddress != cfg.BridgeIpAddress))
                        {
                            _SPOutBridgeIpAddress.SendValue(cfg.BridgeIpAddress);
                        }
                        if (!_ConfigOnceWritten || (_LastConfig.BridgeMAC != cfg.BridgeMAC))
                        {
                            _SPOutBridgeMAC.SendValue(cfg.BridgeMAC);
                        }
                        if (!_ConfigOnceWritten || (_LastConfig.BridgeModelId != cfg.BridgeModelId))
                        {
                            _SPOutBridgeModelId.SendValue(cfg.BridgeModelId);
                        }
                        if (!_ConfigOnceWritten || (_LastConfig.BridgeName != cfg.BridgeName))
                        {
                            _SPOutBridgeName.SendValue(cfg.BridgeName);
                        }
                        if (!_ConfigOnceWritten || (_LastConfig.BridgeSwVersion != cfg.BridgeSwVersion))
                        {
                            _SPOutBridgeSwVersion.SendValue(cfg.BridgeSwVersion);
                        }
                        if (!_ConfigOnceWritten || (_LastConfig.BridgeZigBeeChannel != cfg.BridgeZigBeeChannel))
                        {
                            _SPOutBridgeZigBeeChannel.SendValue(cfg.BridgeZigBeeChannel);
                        }

                        #region Portal
                        // Missing nested portal and update objects on _LastConfig are created
                        // empty so the comparisons below can dereference them. On the first pass
                        // their values do not matter, because _ConfigOnceWritten forces sending.
                        if (_LastConfig.PortalState == null) _LastConfig.PortalState = new ComponentUtils.ZigbeeLightLink.PortalState();
                        if (_LastConfig.SwUpdate == null) _LastConfig.SwUpdate = new ComponentUtils.ZigbeeLightLink.SwUpdate();
                        if (_LastConfig.SwUpdate.DeviceTypes == null) _LastConfig.SwUpdate.DeviceTypes = new ComponentUtils.ZigbeeLightLink.DeviceTypes();
                        if (_LastConfig.SwUpdate.DeviceTypes.Lights == null) _LastConfig.SwUpdate.DeviceTypes.Lights = new List<string>();
                        if (_LastConfig.SwUpdate.DeviceTypes.Sensors == null) _LastConfig.SwUpdate.DeviceTypes.Sensors = new List<string>();
                        if (!_ConfigOnceWritten || (_LastConfig.PortalConnection != cfg.PortalConnection))
                        {
                            _SPOutPortalConnection.SendValue(cfg.PortalConnection);
                        }
                        if (!_ConfigOnceWritten || (_LastConfig.PortalServices != cfg.PortalServices))
                        {
                            _SPOutPortalServices.SendValue(cfg.PortalServices);
                        }
                        if (!_ConfigOnceWritten || (_LastConfig.PortalState.Communication != cfg.PortalState.Communication))
                        {
                            _SPOutPortalStateCommunication.SendValue(cfg.PortalState.Communication);
                        }
                        if (!_ConfigOnceWritten || (_LastConfig.PortalState.Incoming != cfg.PortalState.Incoming))
                        {
                            _SPOutPortalStateIncomming.SendValue(cfg.PortalState.Incoming);
                        }
                        if (!_ConfigOnceWritten || (_LastConfig.PortalState.Outgoing != cfg.PortalState.Outgoing))
                        {
                            _SPOutPortalStateOutgoing.SendValue(cfg.PortalState.Outgoing);
                        }
                        if (!_ConfigOnceWritten || (_LastConfig.PortalState.SignedOn != cfg.PortalState.SignedOn))
                        {
                            _SPOutPortalStateSignedOn.SendValue(cfg.PortalState.SignedOn);
                        }
                        if (!_ConfigOnceWritten || (_LastConfig.SwUpdate.CheckForUpdate != cfg.SwUpdate.CheckForUpdate))
                        {
                            _SPOutUpdateCheckFor.SendValue(cfg.SwUpdate.CheckForUpdate);
                        }
                        if (!_ConfigOnceWritten || (_LastConfig.SwUpdate.DeviceTypes.Bridge != cfg.SwUpdate.DeviceTypes.Bridge))
                        {
                            _SPOutUpdateRequiredBridge.SendValue(cfg.SwUpdate.DeviceTypes.Bridge);
                        }
                        bool lightOld = false; // First argument required older, second new in SP to init defaults without traces
                        // The lights flag only says whether the list has entries. For example, an
                        // old empty list and a new list with one light give false and true, so
                        // true is sent.
                        if ((_LastConfig.SwUpdate.DeviceTypes != null) && (_LastConfig.SwUpdate.DeviceTypes.Lights != null))
                        {
                            lightOld = (_LastConfig.SwUpdate.DeviceTypes.Lights.Count > 0) ? true : false;
                        }
                        else
                        {
                            if (_LastConfig.SwUpdate.DeviceTypes == null) _LastConfig.SwUpdate.DeviceTypes = new DeviceTypes();
                            if (_LastConfig.SwUpdate.DeviceTypes.Lights == null) _LastConfig.SwUpdate.DeviceTypes.Lights = new List<string>();
                        }
                        bool light = false;
                        if ((cfg.SwUpdate.DeviceTypes != null) && (cfg.SwUpdate.DeviceTypes.Lights != null))
                        {
                            light = (cfg.SwUpdate.DeviceTypes.Lights.Count > 0) ? true : false;
                        }
                        else
                        {
                            // Missing lists on the new configuration are replaced with empty ones
                            // so the loops below can iterate them and _LastConfig keeps a list
                            // after the copy.
                            if (cfg.SwUpdate.DeviceTypes == null) cfg.SwUpdate.DeviceTypes = new DeviceTypes();
                            if (cfg.SwUpdate.DeviceTypes.Lights == null) cfg.SwUpdate.DeviceTypes.Lights = new List<string>();
                        }
                        if (!_ConfigOnceWritten || (lightOld != light))  // Note: Has to use ! here, as booleans are not nullable!
                        {
                            _SPOutUpdateRequiredLights.SendValue(light);
                        }
                        // The list counts as changed when either side holds an entry the other
                        // lacks. This ignores order and repeated entries, so "1","2" and
                        // "2","1","1" compare equal.
                        bool diff = false;
                        // check if all entries are unchanged
                        foreach (string ent in cfg.SwUpdate.DeviceTypes.Lights)
                        {
                            if (!_LastConfig.SwUpdate.DeviceTypes.Lights.Contains(ent))
                            {
                                diff = true;
                                break; // changed - anyway, so no need for more checks
                            }
                        }
                        foreach (string ent in _LastConfig.SwUpdate.DeviceTypes.Lights)
                        {
                            if (!cfg.SwUpdate.DeviceTypes.Lights.Contains(ent))
                            {
                                diff = true;
                                break; // changed - anyway, so no need for more checks
                            }
                        }

                        if (!_ConfigOnceWritten || diff) // write if list changed or unwritten
                        {
                            // Entries are joined with "; ", so lights 3 and 7 give "3; 7", and an
                            // empty list sends an empty string.
                            string output = "";
                            foreach (string entr in cfg.SwUpdate.DeviceTypes.Lights)
                            {
                                if (output != "")
                                {
                                    output = output + "; ";
                                }
                                output = output + entr;
                            }
                            _SPOutUpdateRequiredLightsList.SendValue(output);
                        }
                        // sensors
                        lightOld = false; // First argument required older, second new in SP to init defaults without traces
                        if ((_LastConfig.SwUpdate.DeviceTypes != null) && (_LastConfig.SwUpdate.DeviceTypes.Sensors != null))
                        {
                            lightOld = (_LastConfig.SwUpdate.DeviceTypes.Sensors.Count > 0) ? true : false;
                        }
                        else
                        {
                            if (_LastConfig.SwUpdate.DeviceTypes == null) _LastConfig.SwUpdate.DeviceTypes = new DeviceTypes();
                            if (_LastConfig.SwUpdate.DeviceTypes.Sensors == null) _LastConfig.SwUpdate.DeviceTypes.Sensors = new List<string>();
                        }
                        light = false;
                        if ((cfg.SwUpdate.DeviceTypes != null) && (cfg.SwUpdate.DeviceTypes.Sensors != null))
                        {
                            light = (cfg.SwUpdate.DeviceTypes.Sensors.Count > 0) ? true : false;
                        }
                        else
                        {
                            if (cfg.SwUpdate.DeviceTypes == null) cfg.SwUpdate.DeviceTypes = new DeviceTypes();
                            if (cfg.SwUpdate.DeviceTypes.Sensors == null) cfg.SwUpdate.DeviceTypes.Sensors = new List<string>();
                        }
                        if (!_ConfigOnceWritten || (lightOld != light))  // Note: Has to use ! here, as booleans are not nullable!
                        {
                            _SPOutUpdateRequiredSensors.SendValue(light);
                        }
                        diff = false;
                        // check if all entries are unchanged
                        foreach (string ent in cfg.SwUpdate.DeviceTypes.Sensors)
                        {
                            if (!_LastConfig.SwUpdate.DeviceTypes.Sensors.Contains(ent))
                            {
                                diff = true;
                                break; // changed - anyway, so no need for more checks
                            }
                        }
                        foreach (string ent in _LastConfig.SwUpdate.DeviceTypes.Sensors)
                        {
                            if (!cfg.SwUpdate.DeviceTypes.Sensors.Contains(ent))
                            {
                                diff = true;
                                break; // changed - anyway, so no need for more checks
                            }
                        }
                        if (!_ConfigOnceWritten || diff) // write if list changed or unwritten
                        {
                            string output = "";
                            foreach (string entr in cfg.SwUpdate.DeviceTypes.Sensors)
                            {
                                if (output != "")
                                {
                                    output = output + "; ";
                                }
                                output = output + entr;
                            }
                            _SPOutUpdateRequiredSensorsList.SendValue(output);
                        }
                        if (!_ConfigOnceWritten || (_LastConfig.SwUpdate.Notify != cfg.SwUpdate.Notify))
                        {
                            _SPOutUpdateNotify.SendValue(cfg.SwUpdate.Notify);
                        }
                        if (!_ConfigOnceWritten || (_LastConfig.SwUpdate.Text != cfg.SwUpdate.Text))
                        {
                            _SPOutUpdateText.SendValue(cfg.SwUpdate.Text);
                        }
                        if (!_ConfigOnceWritten || (_LastConfig.SwUpdate.UpdateState != cfg.SwUpdate.UpdateState))
                        {
                            // The update state is cast to a signed byte to fit the 8-bit data
                            // point.
                            _SPOutUpdateState.SendValue(new Definitions.DataPoint.DataPoint8BitSignedValue((sbyte)cfg.SwUpdate.UpdateState));
                        }
                        if (!_ConfigOnceWritten || (_LastConfig.SwUpdate.Url != cfg.SwUpdate.Url))
                        {
                            _SPOutUpdateUrl.SendValue(cfg.SwUpdate.Url);
                        }
                        #endregion

                        // Stored only after every field is published, so a read that throws midway
                        // leaves the previous snapshot and the first-write flag as they were.
                        _ConfigOnceWritten = true;
                        _LastConfig = cfg;
                    }
                    else
                    {
                        // On a failed read nothing is published, and the bridge's response text is
                        // traced.
                        Definitions.SimpleTrace.Error("PhilipsHue UpdateConfiguration() error: " + res);
                    }

                    // check updates
                    if ((_LastUpdateCheck < System.DateTime.Now.AddHours(-1)) && (cfg.SwUpdate != null))
                    {
                        var state = cfg.SwUpdate.UpdateState;
                        if (state < 2)
                        {
                            _LightLink.InitiateUpdateCheck(out res);
                            if (Verbose)
                            {
                                _SPOutSendResponses.SendValue(res);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            // Also reached after any exception above, since that catch discards it, so the guard
            // is cleared for the next tick.
            updateRunning = false;
        }
        #endregion

        #region GroupConfig
        /// <summary>
        /// Reads all groups from the bridge and copies each group's light list, parsed from its
        /// Lights text by GetLampListFromCsv, into the configured group with the same number.
        /// Bridge groups with no configured counterpart are ignored, and only the first match gets
        /// the list. A failed read leaves every configured group unchanged.
        /// </summary>
        private void UpdateGroupConfig()
        {
            if (_LightLink != null)
            {
                List<ComponentUtils.ZigbeeLightLink.Group> groups = new List<ComponentUtils.ZigbeeLightLink.Group>();
                string res = "";

                if (_LightLink.GetAllGroups(out groups, out res))
                {
                    foreach (var grp in groups)
                    {
                        // write light-list
                        foreach (var evts in _Property_Groups.Values)
                        {
                            if (evts.Number == grp.GetGroupNumber())
                            {
                                evts.Lamps = evts.GetLampListFromCsv(grp.Lights);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the group lookups and resets the cached group state that the group handlers
        /// change, with the same first-wins rule for duplicate names and numbers. Each new group
        /// gets false and zero starting values, apart from its number, name and configured colour
        /// temperature.
        /// </summary>
        private void FillGroupsChannelMap()
        {
            _ChannelMapGroups.Clear();
            _GroupIdToChannelIdMap.Clear();
            _Groups.Clear();
            foreach (Definitions.ZigbeeLightLink.ZigbeeLightLinkGroup evts in _Property_Groups.Values)
            {
                // mapping chanelname to channel id
                if (!_ChannelMapGroups.ContainsKey(evts.Name))
                {
                    _ChannelMapGroups.Add(evts.Name, evts.ID.ToString());
                }
                // Lamp number to channelname
                if (!_GroupIdToChannelIdMap.ContainsKey(evts.Number))
                {
                    _GroupIdToChannelIdMap.Add(evts.Number, evts.Name);
                }

                // states for groups for control
                if (!_Groups.ContainsKey(evts.Number))
                {
                    ComponentUtils.ZigbeeLightLink.Group newGroup = new ComponentUtils.ZigbeeLightLink.Group(evts.Number, evts.GroupsName, false, 0.0, 0, 0, evts.ColorTemperature);
                    // The flag is the inverse of _Property_SetIndividualLampOnGroupOn: it is true
                    // exactly when that option is off.
                    newGroup.SendLastGroupBrightnesWithOnCommand = !_Property_SetIndividualLampOnGroupOn;
                    _Groups.Add(evts.Number, newGroup);
                }
            }
        }
        #endregion
        #endregion

        #region IsConnection
        /// <summary>
        /// Reports a connection no matter what the driver or bridge state is.
        /// </summary>
        public override bool IsConnection()
        {
            return true;
        }
        #endregion
    }
}

/*
 * Connects the component to a Zigbee Light Link bridge through ZigbeeLightLinkWrapper and turns
 * the bridge's lamp, group, sensor and websocket events into shared-property outputs.
 * InitZigbeeLightLink fills the channel maps first, then builds the wrapper, subscribes its events
 * and starts the connection and bridge-config timers. The event handlers use those maps to go from
 * a bridge resource id to a channel key, then to a property key, then to a configured item. A
 * separate dimming timer repeatedly pulses increase or decrease outputs for every sensor channel
 * that StartDimmTimer has registered, until StopDimmTimer removes them.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.Helper;
using Sydefen.ComponentUtils.TimedList;
using Sydefen.ComponentUtils.ZigbeeLightLink;
using Sydefen.Component.Definitions.Designer;
using Sydefen.Component.Definitions.Graphical;
using Sydefen.Component.Definitions.Graphical.Designer;
using Sydefen.Component.Definitions.Logic;
using Sydefen.DataPackets.Definitions;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Graphical.Designer;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.ZigbeeLightLink;
using Sydefen.Layer.Communication.Definitions.Server.SensorOwner.DataPackets;
using Sydefen.Layer.Communication.Definitions.Server.SensorOwner.DataPackets.DataPointValues;
using Sydefen.Layer.Communication.Definitions.Server.SensorOwner.DataPackets.GroupAddressPackets;
using Sydefen.Layer.Communication.Definitions.Server.SensorOwner.DataPackets.SensorInfos;
using Sydefen.Layer.Communication.Definitions.Server.SensorOwner.DataPackets.SimpleValues;
using Sydefen.Resources;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.Linq;
using System.Threading;
using System.Timers;
using Hardware = Sydefen.Component.Definitions.Communication.Hardware;

namespace Sydefen.ComponentProvider.Components.ZigbeeLightLink
{
    public partial class ZigbeeLightLinkComponent : SydefenComponent
    {
        /// <summary>
        /// Always returns true, so the component is listed in the data point list window.
        /// </summary>
        public override bool ShowInDataPointListWindow()
        {
            return true;
        }
        /// <summary>
        /// Builds nothing itself; the connection info comes entirely from
        /// ZigbeeLightLinkConnectionComponentInfoCreator for this component and the lazily supplied
        /// shared property list.
        /// </summary>
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return ZigbeeLightLinkConnectionComponentInfoCreator.Create(this, lst);
        }

        #region Private helpers
        /// <summary>
        /// Rebuilds the whole bridge connection and returns whether the wrapper reports a
        /// connection. An exception from the wrapper's constructor or Init is caught in the inner
        /// block, so the timers, connection-state output and UpdateConfiguration still run. In that
        /// case the result is whatever _Connected held before. Only an exception outside that block
        /// skips the remaining steps, and it is logged.
        /// </summary>
        private Boolean InitZigbeeLightLink()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            // Used only for the elapsed-milliseconds figure in the final trace line.
            Int32 tickStart = Environment.TickCount;
            try
            {
                // Resets the first-start flags and the send-task flag so that a re-init behaves
                // like the first start.
                FirstStartLightInfos = true;
                FirstStartGroupInfos = true;
                _SendTaskRunning = false;

                // The channel maps are filled before any wrapper exists, because every event
                // handler below resolves bridge ids through these maps.
                FillChannelMap();

                FillSensorsChannelMap();
                FillScenesChannelMap();
                FillGroupsChannelMap();

                String initErrorText = "";
                // An existing wrapper is closed before a new one replaces it, so a re-init does
                // not leave the old connection open beside the new one.
                if (_LightLink != null)
                    Close();

                _SPOutSendResponses.SendValue(GetTimeString() + ": Connecting...)");
                _SPOutConnectionState.SendValue(false);

                // _BootupIgnore stays true for 5000 ms. The timer has AutoReset false, so it fires
                // exactly once and _BootIgnoreTimer_Elapsed then clears the flag.
                _BootupIgnore = true;
                _BootIgnoreTimer = new System.Timers.Timer();
                _BootIgnoreTimer.Interval = 5000;
                _BootIgnoreTimer.Elapsed += _BootIgnoreTimer_Elapsed;
                _BootIgnoreTimer.AutoReset = false;
                _BootIgnoreTimer.Start();

                try
                {
                    _LightLink = new ZigbeeLightLinkWrapper(_Property_Connection);
                    if (_LightLink != null)
                    {
                        // The handlers are attached before Init is called, so any event the
                        // wrapper raises during Init already reaches them.
                        _LightLink.OnLampStatusReceived += _OnLampStatusReceived;
                        _LightLink.OnGroupStatusReceived += _OnGroupStatusReceived;
                        _LightLink.OnSensorStatusReceived += _OnSensorStatusReceived;

                        _LightLink.OnDebug += _LightLink_OnDebug;
                        _LightLink.OnWebsocketMessage += _LightLink_OnWebsocketMessage;

                        // The update interval property is given in seconds and converted to
                        // milliseconds, for example 5 becomes 5000. On failure, Init fills
                        // initErrorText, and that text is sent to the response output.
                        if (_LightLink.Init(_Property_UpdateInterval * 1000, ref initErrorText))
                        {
                            _SPOutSendResponses.SendValue(GetTimeString() + ": Connection established");
                        }
                        else
                        {
                            _SPOutSendResponses.SendValue(GetTimeString() + ": " + initErrorText);
                        }

                        // The connection state is checked independently of Init's return value,
                        // using the same interval as the cyclic check timer.
                        _Connected = _LightLink.IsConnected(_ConnectionCheckIntervalMS);
                    }
                }
                catch (Exception e)
                {
                    SimpleTrace.Error("ZigBeeLigthLink Init Error: " + e.Message);
                }

                // Both timers are started whatever the outcome of the connection attempt.
                StartConnectionTimer();
                StartBridgeConfigCheckTimer();

                _SPOutConnectionState.SendValue(_Connected);

                UpdateConfiguration();
            }
            catch (Exception e)
            {
                SimpleTrace.Error("Component Init exception: " + this.Name + " -> " + e.Message);
            }
            SimpleTrace.Info(String.Format("Component Init done: {0} -> {1}ms", Name, Environment.TickCount - tickStart));

            return _Connected;
        }
        /// <summary>
        /// Parses a bridge websocket message whose fields are "t" (message type), "e" (event type)
        /// and "r" (resource). Only "event" messages are acted on. "changed" events are routed by
        /// resource to the lamp, group or sensor handlers, and "scene-called" events on "scenes"
        /// update the group's active scene. Any parse or conversion exception, including a missing
        /// "id", is caught at the end and reported as a debug message.
        /// </summary>
        private void _LightLink_OnWebsocketMessage(ZigbeeLightLinkWebSocketMessageEventArgs Args)
        {
            _SPOutStatusUpdates.SendValue("Websocket message received: " + Args.message);

            try
            {
                JObject json = JObject.Parse(Args.message);
                // These default to empty strings so that the Equals calls below never run on null
                // when a key is absent.
                string messageType = "";
                string eventType = "";
                string messageResource = "";
                if (json.ContainsKey("t"))
                    messageType = (string)json["t"];
                if (json.ContainsKey("e"))
                    eventType = (string)json["e"];
                if (json.ContainsKey("r"))
                    messageResource = (string)json["r"];

                if (messageType.Equals("event"))
                {
                    if (eventType.Equals("changed"))
                    {
                        // "id" is read without a ContainsKey check; if it is missing, the
                        // resulting exception is handled by the outer catch.
                        string resourceId = json["id"].ToString();
                        JObject messageData = null;
                        if (json.ContainsKey("state"))
                            messageData = (JObject)json["state"];

                        if (messageResource.Equals("lights"))
                        {
                            if (messageData != null)
                            {
                                PrintMessageToDebugSp("Light related websocket message received: " + Args.message, false, true);

                                // Brightness arrives on a 0–255 scale and is normalised to 0–1.
                                // For example, 255 becomes 1.0 and 128 becomes about 0.502.
                                double? bri = messageData.ContainsKey("bri") ? (double?)messageData["bri"] : null;
                                if (bri.HasValue)
                                    bri = bri.Value / 255.0;
                                bool? on = messageData.ContainsKey("on") ? (bool?)messageData["on"] : null;
                                int resource_id = -1;
                                // A lamp update is built only when the id is numeric and both
                                // "bri" and "on" are present. A partial state without them is
                                // dropped after the debug print.
                                if (Int32.TryParse(resourceId, out resource_id) && bri.HasValue && on.HasValue)
                                {
                                    Lamp lamp = new Lamp(resource_id, "", on.Value, bri.Value);
                                    lamp.Alert = messageData.ContainsKey("alert") ? (string)messageData["alert"] : null;
                                    lamp.Effect = messageData.ContainsKey("effect") ? (string)messageData["effect"] : null;
                                    lamp.ColorMode = messageData.ContainsKey("colormode") ? (string)messageData["colormode"] : null;

                                    // Every optional attribute stays null when its key is absent,
                                    // so HandleLampState receives only what this message carried.
                                    lamp.Reachable = messageData.ContainsKey("reachable") ? (bool?)messageData["reachable"] : null;
                                    lamp.ManufacturerName = messageData.ContainsKey("manufacturername") ? (string)messageData["manufacturername"] : null;
                                    lamp.ModelId = messageData.ContainsKey("modelid") ? (string)messageData["modelid"] : null;
                                    lamp.SwVersion = messageData.ContainsKey("swversion") ? (string)messageData["swversion"] : null;
                                    lamp.UniqueId = messageData.ContainsKey("uniqueid") ? (string)messageData["uniqueid"] : null;

                                    lamp.Hue = messageData.ContainsKey("hue") ? (double?)messageData["hue"] : null;
                                    lamp.Saturation = messageData.ContainsKey("sat") ? (double?)messageData["sat"] : null;
                                    lamp.ColorTemperature = messageData.ContainsKey("ct") ? (int?)messageData["ct"] : null;
                                    lamp.CIEx = messageData.ContainsKey("x") ? (double?)messageData["x"] : null;
                                    lamp.CIEy = messageData.ContainsKey("y") ? (double?)messageData["y"] : null;

                                    HandleLampState(lamp);
                                }
                            }
                        }
                        else if (messageResource.Equals("groups"))
                        {
                            if (messageData != null)
                            {
                                PrintMessageToDebugSp("Group related websocket message received: " + Args.message, false, true);

                                double? bri = messageData.ContainsKey("bri") ? (double?)messageData["bri"] : null;
                                if (bri.HasValue)
                                    bri = bri.Value / 255.0;
                                bool? on = messageData.ContainsKey("on") ? (bool?)messageData["on"] : null;
                                int resource_id = -1;
                                // Unlike lamps, a group is built whenever the id is numeric. "on"
                                // and "bri" may stay null and are passed through as nullable.
                                if (Int32.TryParse(resourceId, out resource_id))
                                {
                                    // "ct" is read as an integer and then widened to double,
                                    // because the group's ColorTemperature is a double.
                                    int? colorTemperature = messageData.ContainsKey("ct") ? (int?)messageData["ct"] : null;

                                    Group group = new Group(resource_id, "", on, bri);
                                    group.Alert = messageData.ContainsKey("alert") ? (string)messageData["alert"] : null;
                                    group.Effect = messageData.ContainsKey("effect") ? (string)messageData["effect"] : null;
                                    group.ColorMode = messageData.ContainsKey("colormode") ? (string)messageData["colormode"] : null;

                                    group.Hue = messageData.ContainsKey("hue") ? (double?)messageData["hue"] : null;
                                    group.Saturation = messageData.ContainsKey("sat") ? (double?)messageData["sat"] : null;
                                    group.ColorTemperature = colorTemperature.HasValue ? (double?)colorTemperature.Value : null;
                                    group.CIEx = messageData.ContainsKey("x") ? (double?)messageData["x"] : null;
                                    group.CIEy = messageData.ContainsKey("y") ? (double?)messageData["y"] : null;

                                    group.AllLightsOn = messageData.ContainsKey("all_on") ? (string)messageData["all_on"] : null;
                                    group.AnyLightOn = messageData.ContainsKey("any_on") ? (string)messageData["any_on"] : null;

                                    HandleGroupState(group);

                                    // When the state carries no "on" value, the full current group
                                    // states are requested from the bridge, since this message
                                    // alone does not give the on state.
                                    if (!on.HasValue) //Group with lights
                                        _LightLink.RequestAndThrowCurrentGroupStates();
                                }
                            }
                        }
                        else if (messageResource.Equals("sensors"))
                        {
                            if(messageData != null)
                            {
                                PrintMessageToDebugSp("Sensor related websocket message received: " + Args.message, false, true);

                                // int.Parse is used here rather than TryParse, so a non-numeric
                                // sensor id throws and ends up in the outer catch as a parse
                                // error.
                                int resource_id = int.Parse(resourceId);

                                HandleSensor(resource_id, messageData);
                            }
                        }
                        else
                            PrintMessageToDebugSp("Unhandled Websocket message received: " + Args.message, false, false);
                    }
                    else if (eventType.Equals("scene-called") && messageResource.Equals("scenes"))
                    {
                        string groupId = "";
                        string sceneId = "";
                        if (json.ContainsKey("gid"))
                            groupId = (string)json["gid"];
                        if (json.ContainsKey("scid"))
                            sceneId = (string)json["scid"];

                        int n_groupId = -1;

                        // Resolves the group: the numeric "gid" gives a channel key, the channel
                        // key gives a property key, and the property key gives the configured
                        // group. If any link is missing, the message is silently ignored.
                        if (Int32.TryParse(groupId, out n_groupId) && _GroupIdToChannelIdMap.ContainsKey(n_groupId))
                        {
                            string channelKey = _GroupIdToChannelIdMap[n_groupId];
                            if (_ChannelMapGroups.ContainsKey(channelKey))
                            {
                                string key = _ChannelMapGroups[channelKey];
                                if (_Property_Groups.Contains(key))
                                {
                                    ZigbeeLightLinkGroup item = _Property_Groups[key];
                                    Int32 n_sceneId = -1;
                                    // A non-numeric "scid" leaves both scene outputs unchanged.
                                    if (Int32.TryParse(sceneId, out n_sceneId))
                                    {
                                        UpdateGroupSp(item, "SpNameSuffixGroupActiveScene", n_sceneId);
                                        UpdateActiveSceneSp(item, n_sceneId);
                                    }
                                }
                            }
                        }
                    }

                    else
                        PrintMessageToDebugSp("Unhandled Websocket message received: " + Args.message, false, false);
                }
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp("Error parsing state event: " + e.Message, true, false);
            }
        }
        /// <summary>
        /// Adds a property to the dictionary only when its value is a primitive JValue. Objects and
        /// arrays are skipped. A duplicate name makes Dictionary.Add throw, and the empty catch
        /// swallows it, so the first value added for a name is kept.
        /// </summary>
        private void TryAddPropertyValue(JProperty prop, Dictionary<string, object> kvp)
        {
            try
            {
                if (prop.Value is JValue)
                    kvp.Add(prop.Name, ((JValue)prop.Value).Value);
            }
            catch
            {

            }
        }

        /// <summary>
        /// The verbose flag is passed inverted as the second argument and unchanged as the third,
        /// so each debug message sets exactly one of the two flags.
        /// </summary>
        private void _LightLink_OnDebug(ZigbeeLightLinkDebugEventArgs Args)
        {
            PrintMessageToDebugSp(Args.message, !Args.verbose, Args.verbose);
        }

 
        /// <summary>
        /// Fires once, 5000 ms after InitZigbeeLightLink started the boot timer, and ends the
        /// boot-ignore window.
        /// </summary>
        private void _BootIgnoreTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _BootupIgnore = false;
        }
        #region Update Bridge State

        /// <summary>
        /// Replaces any running cyclic check timer with a fresh one. The stop flag is cleared
        /// first, because StopConnectionTimer sets it to true when an old timer is replaced here.
        /// </summary>
        private void StartConnectionTimer()
        {
            _StopRequestedConnectionTimer = false;
            if (_CyclicCheckAndReconnectTimer != null)
                StopConnectionTimer();
            // The timer keeps the default AutoReset, so it fires every _ConnectionCheckIntervalMS
            // milliseconds until it is stopped.
            _CyclicCheckAndReconnectTimer = new System.Timers.Timer();
            _CyclicCheckAndReconnectTimer.Interval = _ConnectionCheckIntervalMS;
            _CyclicCheckAndReconnectTimer.Elapsed -= _CyclicCheckAndReconnectTimer_Elapsed; //clear handler?
            _CyclicCheckAndReconnectTimer.Elapsed += _CyclicCheckAndReconnectTimer_Elapsed;  // set handler
            _CyclicCheckAndReconnectTimer.Start();
        }

        /// <summary>
        /// Sets the stop flag, then blocks in 10 ms steps until _ConnectionCheckTimerRunning is
        /// false. Only after that does it detach, stop and dispose the timer. The loop has no
        /// timeout, so the caller waits for as long as that flag stays true.
        /// </summary>
        private void StopConnectionTimer()
        {
            _StopRequestedConnectionTimer = true;
            if (_CyclicCheckAndReconnectTimer != null)
            {
                while (_ConnectionCheckTimerRunning)
                {
                    Thread.Sleep(10);
                }
                // The handler is removed before Stop, so an Elapsed event queued after this point
                // does not run it.
                _CyclicCheckAndReconnectTimer.Elapsed -= _CyclicCheckAndReconnectTimer_Elapsed;
                _CyclicCheckAndReconnectTimer.Stop();
                _CyclicCheckAndReconnectTimer.Dispose();
                _CyclicCheckAndReconnectTimer = null;
            }
        }

        #endregion

        #region Dimm Helper

        /// <summary>
        /// Records, under DimmLock, whether the channel should dim up (true) or down (false). A
        /// repeated call for the same channel overwrites the direction instead of adding a second
        /// entry. A single shared timer is created on the first call only, and later calls just
        /// change the set of channels it serves.
        /// </summary>
        private void StartDimmTimer(string sensorChannelName, Boolean increase)
        {
            lock (DimmLock)
            {
                try
                {
                    if (!DimmSensorChannels.ContainsKey(sensorChannelName))
                        DimmSensorChannels.Add(sensorChannelName, increase);
                    else
                        DimmSensorChannels[sensorChannelName] = increase;
                }
                catch
                {

                }
            }
            // This check is outside DimmLock, so two concurrent first calls could both see null.
            if (_DimmTimer == null)
            {
                _DimmTimer = new System.Timers.Timer();
                _DimmTimer.Interval = _DimmInterval;
                _DimmTimer.Elapsed -= _DimmTimer_Elapsed; //clear handler?
                _DimmTimer.Elapsed += _DimmTimer_Elapsed;  // set handler
                _DimmTimer.Start();
            }
        }

        /// <summary>
        /// On each tick, sends a true pulse to the increase or decrease output of every registered
        /// channel. The choice follows the direction stored in DimmSensorChannels. A channel that
        /// no longer resolves to a configured sensor, or whose output is not found, is skipped
        /// without removing it from the set.
        /// </summary>
        private void _DimmTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            lock(DimmLock)
            {
                try
                {
                    // This loop runs under DimmLock, so StartDimmTimer and StopDimmTimer cannot
                    // change the dictionary while it is being enumerated.
                    foreach (var channelkey in DimmSensorChannels.Keys)
                    {
                        if (_ChannelMapSensors.ContainsKey(channelkey) && _Property_Sensors.Contains(_ChannelMapSensors[channelkey]))
                        {
                            var sensorItem = _Property_Sensors[_ChannelMapSensors[channelkey]];

                            SharedProperty sp;
                            if (DimmSensorChannels[channelkey])
                                sp = base.SharedProperties.GetSharedPropertyByInternalName(Definitions.ZigbeeLightLink.HelperFunctions.GetSensorSpName(sensorItem, "DimmSwitchButtonIncrease"));
                            else
                                sp = base.SharedProperties.GetSharedPropertyByInternalName(Definitions.ZigbeeLightLink.HelperFunctions.GetSensorSpName(sensorItem, "DimmSwitchButtonDecrease"));

                            if (sp != null)
                                sp.SendValue(new DataPointBooleanValue(true));

                        }
                    }
                }
                catch(Exception ex)
                {
                    SimpleTrace.Error("ZigBeeLigthLink _DimmTimer_Elapsed() Exception: " + ex.Message);
                }
            }

        }

        /// <summary>
        /// A null channel name means "stop everything" and tears the timer down unconditionally. A
        /// named channel is removed, and the timer is disposed only when no registered channels
        /// remain. For example, with channels A and B registered, stopping A keeps the timer
        /// running for B.
        /// </summary>
        private void StopDimmTimer(string sensorChannelName)
        {
            var noDimmChannels = sensorChannelName == null;
            lock (DimmLock)
            {
                try
                {
                    if (sensorChannelName != null)
                    {
                        if (DimmSensorChannels.ContainsKey(sensorChannelName))
                            DimmSensorChannels.Remove(sensorChannelName);

                        // The emptiness test is taken inside the lock, but the timer teardown
                        // below happens after the lock is released.
                        noDimmChannels = DimmSensorChannels.Count == 0;
                    }
                }
                catch
                {

                }
            }
            
            if (_DimmTimer != null)
            {
                if (noDimmChannels)
                {
                    _DimmTimer.Elapsed -= _DimmTimer_Elapsed;
                    _DimmTimer.Stop();
                    _DimmTimer.Dispose();
                    _DimmTimer = null;
                }
            }
        }
        #endregion
        #endregion
        #region Handle Sensor

        /// <summary>
        /// Handles a sensor status poll result. The raw and formatted responses are forwarded when
        /// the response is not empty. Each sensor whose state is a JSON object is then passed to
        /// HandleSensor, and its cached metadata is refreshed.
        /// </summary>
        private void _OnSensorStatusReceived(ZigbeeLightLinkSensorSatesReceivedEventArgs Args)
        {
            if (Args.response != "")
            {
                _SPOutStatusUpdates.SendValue(Args.response);
                _SPOutStatusUpdatesFormated.SendValue(Args.responseFormated);
            }

            if (Args.Sensors != null)
            {
                foreach (var sensor in Args.Sensors)
                {
                    //if sensor state is a json object, lets handle it
                    if (sensor.SensorData != null && sensor.SensorData.state != null && sensor.SensorData.state.GetType() == typeof(JObject))
                    {
                        JObject state = ((JObject)sensor.SensorData.state);
                        HandleSensor(sensor.Number, state);
                    }

                    #region Update super simple sensors
                    // Resolves the sensor the same way as groups: sensor number to channel key,
                    // then to property key, then to the configured sensor. Sensors with no mapping
                    // are skipped.
                    if (_SensorIdToChannelIdMap.ContainsKey(sensor.Number))
                    {
                        string channelKey = _SensorIdToChannelIdMap[sensor.Number];
                        if (_ChannelMapSensors.ContainsKey(channelKey))
                        {
                            string key = _ChannelMapSensors[channelKey];
                            if (_Property_Sensors.Contains(key))
                            {
                                ZigbeeLightLinkSensor item = _Property_Sensors[key];

                                // For bridge switches, the battery level is taken from the
                                // sensor's config rather than its state. It is sent as an unsigned
                                // byte but cached on the item as a signed byte. The comparison
                                // runs against that cached value, so the output is sent only when
                                // the level changes.
                                if(item.SensorType == SensorTypes.bridge_switch)
                                {
                                    //Bridge sensor, we need to retrieve battery status from sensor config instead of state.
                                    if(sensor.SensorData.config.battery != null)
                                    {
                                        if (item.Battery != sensor.SensorData.config.battery.Value)
                                        {
                                            SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(Definitions.ZigbeeLightLink.HelperFunctions.GetSensorSpName(item, "DimmSwitchBattery"));
                                            if (sp != null) sp.SendValue(new DataPoint8BitUnsignedValue((byte)sensor.SensorData.config.battery.Value));

                                            item.Battery = (sbyte)sensor.SensorData.config.battery.Value;
                                        }
                                    }
                                }
                                #region Update general sensor attributes

                                // Each attribute is compared with the cached value on the item,
                                // sent only when it differs, and then cached. An unchanged poll
                                // therefore produces no output, and the first poll after start
                                // sends every attribute whose cached value differs.
                                if (item.ManufacturerName != sensor.SensorData.manufacturername)
                                {
                                    SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(Definitions.ZigbeeLightLink.HelperFunctions.GetSensorSpName(item, "SpNameSuffixManufacturerName"));
                                    if (sp != null) sp.SendValue(sensor.SensorData.manufacturername);

                                    item.ManufacturerName = sensor.SensorData.manufacturername;
                                }

                                if (item.modelId != sensor.SensorData.modelid)
                                {
                                    SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(Definitions.ZigbeeLightLink.HelperFunctions.GetSensorSpName(item, "SpNameSuffixModelId"));
                                    if (sp != null) sp.SendValue(sensor.SensorData.modelid);

                                    item.modelId = sensor.SensorData.modelid;
                                }

                                if (item.SwVersion != sensor.SensorData.swversion)
                                {
                                    SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(Definitions.ZigbeeLightLink.HelperFunctions.GetSensorSpName(item, "SpNameSuffixSwVersion"));
                                    if (sp != null) sp.SendValue(sensor.SensorData.swversion);

                                    item.SwVersion = sensor.SensorData.swversion;
                                }

                                if (item.UniqueId != sensor.SensorData.uniqueid)
                                {
                                    SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(Definitions.ZigbeeLightLink.HelperFunctions.GetSensorSpName(item, "SpNameSuffixUniqueId"));
                                    if (sp != null) sp.SendValue(sensor.SensorData.uniqueid);

                                    item.UniqueId = sensor.SensorData.uniqueid;
                                }
                                #endregion
                            }

                        }
                    }
                    #endregion
                }
            }
        }
        #endregion
    }
}

/*
 * Connects a light link bridge to the component's shared properties in both directions. Lamp
 * status events are mapped from lamp number to a configured channel and stored in the `_Lamps`
 * cache. Each value is then published to a status shared property, but only when it has changed or
 * while a first-start flag is set. In the other direction, lamp and group updates are debounced by
 * a background task and turned into `CommandDetails` on a queue. A second task drains that queue
 * and calls the matching light link method for each entry. A timer checks the connection at
 * intervals, and the `Trigger*` methods take configuration values and rebuild the dynamic shared
 * properties and channel maps.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Sydefen.Component.Definitions;
using Sydefen.ComponentUtils;
using Sydefen.Definitions;
using Sydefen.Definitions.Utils;
using Sydefen.Definitions.ZigbeeLightLink;
using System.IO.Ports;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Sydefen.SELDATRO;
using Sydefen.Definitions.Datapoint;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Linq;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Utils;
using Sydefen.ComponentUtils.ZigbeeLightLink;
using Sydefen.Definitions.DataPoint;
using System.Collections.Concurrent;
using System.Timers;
using Group = Sydefen.ComponentUtils.ZigbeeLightLink.Group;

namespace Sydefen.ComponentProvider.Components.ZigbeeLightLink
{
	public partial class ZigbeeLightLinkComponent : SydefenComponent
	{
        /// <summary>
        /// For each scene whose `GroupNumber` equals the group's `Number`, sends true to that
        /// scene's "active" property if its `SceneId` text equals `activeScene` in decimal, and
        /// false otherwise. For example, with `activeScene` 3, the scene with `SceneId` "3" gets
        /// true and the group's other scenes get false. The match is a string comparison, so a
        /// `SceneId` of "03" would not match 3. Scenes belonging to other groups are not touched.
        /// </summary>
        private void UpdateActiveSceneSp(ZigbeeLightLinkGroup groupChannel, int activeScene)
        {
            foreach (ZigbeeLightLinkScene scene in _Property_Scenes.Values)
            {
                if (scene.GroupNumber == groupChannel.Number)
                {
                    // The property name is built from the scene and the current group list; if no
                    // property has that name, the scene is skipped.
                    SharedProperty sceneSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSceneSpName(scene, "SpNameSuffixSceneActive", _Property_Groups));
                    if (sceneSp != null)
                    {
                        sceneSp.SendValue(activeScene.ToString() == scene.SceneId);
                    }                   
                }
            }
        }

        /// <summary>
        /// Null values are never sent. While `FirstStartGroupInfos` is set, every non-null value is
        /// sent, and because of the `||` short-circuit, `ValueChanged` is not evaluated then.
        /// Otherwise a value goes out only when the channel reports it as changed for this suffix.
        /// </summary>
        private void UpdateLampSp(ZigbeeLightLinkChannel channel, String spSuffix, object value)
		{
            if (value != null)
            {
                if (FirstStartGroupInfos || channel.ValueChanged(spSuffix, value))
                {
                    // The status property name comes from the channel plus the suffix key. If no
                    // property is registered under that name, the value is dropped.
                    SharedProperty statusSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetLampSpName(channel, spSuffix));
                    if (statusSp != null)
                    {
                        statusSp.SendValue(value);
                    }
                }
            }
		}


        /// <summary>
        /// Same rules as `UpdateLampSp`, but the property name is built from the group channel
        /// rather than from a lamp channel.
        /// </summary>
        private void UpdateGroupSp(ZigbeeLightLinkGroup channel, String spSuffix, object value)
        {
            if (value != null)
            {
                if (FirstStartGroupInfos || channel.ValueChanged(spSuffix, value))
                {
                    SharedProperty statusSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetGroupSpName(channel, spSuffix));
                    if (statusSp != null)
                    {
                        statusSp.SendValue(value);
                    }
                }
            }
        }

        /// <summary>
        /// Event entry point for lamp reports. A non-empty raw response is published to both the
        /// raw and formatted debug properties, each with a long-time prefix. Each lamp in the
        /// report then goes through `HandleLampState`.
        /// </summary>
        private void _OnLampStatusReceived(ZigbeeLightLinkLightSatesReceivedEventArgs Args)
        {
            if (Args.response != "")
            {
                _SPOutStatusUpdates.SendValue(DateTime.Now.ToLongTimeString() + ":" + Environment.NewLine + Args.response);
                _SPOutStatusUpdatesFormated.SendValue(DateTime.Now.ToLongTimeString() + ":" + Environment.NewLine + Args.responseFormated);
            }

            if (Args.Lamps != null)
            {
                foreach (Lamp lamp in Args.Lamps)
                {
                    HandleLampState(lamp);
                }

                // Cleared only after a whole lamp list has been handled, so on the first report
                // every lamp recalculates and publishes its RGB values even if x, y and brightness
                // are unchanged.
                FirstStartLightInfos = false;
            }
        }

        /// <summary>
        /// Resolves a reported lamp to a configured channel in three steps: lamp number to channel
        /// id, channel id to channel name, then name to channel. A missing link at any step drops
        /// the report silently. It then merges the reported fields into the cached lamp and
        /// publishes the status properties. Any exception is logged and not rethrown, so one bad
        /// lamp does not stop the others in the same list.
        /// </summary>
        private void HandleLampState(Lamp lamp)
        {
            try
            {
                if (_LampIdToChannelIdMap.ContainsKey(lamp.GetLampNumber()))
                {
                    String channelId = _LampIdToChannelIdMap[lamp.GetLampNumber()];
                    if (_ChannelMap.ContainsKey(channelId))
                    {
                        String channelName = _ChannelMap[channelId];   
                        if (_Property_Channels.Contains(channelName))
                        {
                            ZigbeeLightLinkChannel channel = _Property_Channels[channelName];

                            // The timeout check below measures from this local value of 0, not
                            // from a stored time for this lamp.
                            int lastUpatedLamp = 0;

                            if (TimeFunctions.IsTimeoutEllapsed(lastUpatedLamp, this.MinStatusUpdateDelayAfterSendCommand))
                            {
                                // Writes to the cached lamp happen under `lockLamps`. Each field
                                // is copied only when the report carries it, so a partial report
                                // keeps earlier values.
                                lock (lockLamps)
                                {
                                    // With `IgnoreBrightnessIfOff` set, brightness is cached only
                                    // when the lamp reports `State` true. A report with `State`
                                    // false or null keeps the previous brightness, so it is still
                                    // there when the lamp turns back on.
                                    if (_Property_IgnoreBrightnessIfOff)
                                    {
                                        if (lamp.State == true)
                                        {
                                            if (lamp.Brightness != null)
                                            {
                                                _Lamps[channel.Number].Brightness = lamp.Brightness;
                                            }
                                        }
                                    }
                                    else if (lamp.Brightness != null)
                                    {
                                        _Lamps[channel.Number].Brightness = lamp.Brightness;
                                    }

                                    if (lamp.State != null)
                                    {
                                        _Lamps[channel.Number].State = lamp.State;
                                    }


                                    if (lamp.Hue != null)
                                    {
                                        _Lamps[channel.Number].Hue = lamp.Hue;
                                    }

                                    if (lamp.Saturation != null)
                                    {
                                        _Lamps[channel.Number].Saturation = lamp.Saturation;
                                    }

                                    // The reported CIE x and y go to the `LastReported*` fields
                                    // rather than to colour setters. The RGB recalculation further
                                    // down uses the values from the report itself.
                                    if (lamp.CIEx != null)
                                    {
                                        _Lamps[channel.Number].LastReportedX = lamp.CIEx;
                                    }

                                    if (lamp.CIEy != null)
                                    {
                                        _Lamps[channel.Number].LastReportedY = lamp.CIEy;
                                    }

                                    // `LastReportedBri` follows every non-null reported
                                    // brightness, even when the off-lamp rule above kept
                                    // `Brightness` unchanged.
                                    if (lamp.Brightness != null)
                                    {
                                        _Lamps[channel.Number].LastReportedBri = lamp.Brightness;
                                    }

                                    if (lamp.ColorTemperature != null)
                                    {
                                        _Lamps[channel.Number].ColorTemperature = lamp.ColorTemperature;
                                    }


                                }

                                // The `ContainsKey` check guards only the publishing below; the
                                // cache writes above index `_Lamps` directly.
                                if (_Lamps.ContainsKey(channel.Number))
                                {
                                    UpdateLampSp(channel, "SpNameSuffixOnOffStatus", lamp.State);
                                    // Colour values are published only when the report says
                                    // `State` true. `State` false or null takes the else branch
                                    // and zeroes them.
                                    if (lamp.State == true)
                                    {
                                        UpdateLampSp(channel, "SpNameSuffixHueStatus", HelperFunctions.GetUnscaledHue(lamp.Hue));
                                        UpdateLampSp(channel, "SpNameSuffixSatturationStatus", HelperFunctions.GetUnscaledSaturation(lamp.Saturation));
                                        UpdateLampSp(channel, "SpNameSuffixBrightnessStatus", HelperFunctions.GetUnscaledBrightness(lamp.Brightness));
                                        // The reported colour temperature is divided into
                                        // 1,000,000. For example, 250 gives 4000. A value of 0, a
                                        // negative value, or null gives 0, because a lifted
                                        // comparison with null is false.
                                        UpdateLampSp(channel, "SpNameSuffixColorTemperatureStatus", lamp.ColorTemperature > 0 ? new DataPoint2OctetUnsignedValue((ushort)(1000000d / lamp.ColorTemperature)) : new DataPoint2OctetUnsignedValue((ushort)0));
                                        if (lamp.CIEx != null && lamp.CIEy != null && lamp.Brightness != null)
                                        {
                                            // RGB is recalculated only on the first light report
                                            // or when x, y or brightness changed. Because of `||`,
                                            // later `ValueChanged` calls are not made once an
                                            // earlier one returns true.
                                            if (FirstStartLightInfos || channel.ValueChanged("ciex", lamp.CIEx) || channel.ValueChanged("ciey", lamp.CIEy) || channel.ValueChanged("cieb", lamp.Brightness))
                                            {
                                                // `SetxyY` fills the cached lamp's `Red`, `Green`
                                                // and `Blue`, which the three updates below read.
                                                // That is why it has to run first.
                                                _Lamps[channel.Number].SetxyY((double)lamp.CIEx, (double)lamp.CIEy, (double)lamp.Brightness, false);
                                                UpdateLampSp(channel, "SpNameSuffixRedStatus", this._Lamps[channel.Number].Red);
                                                UpdateLampSp(channel, "SpNameSuffixGreenStatus", this._Lamps[channel.Number].Green);
                                                UpdateLampSp(channel, "SpNameSuffixBlueStatus", this._Lamps[channel.Number].Blue);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // An off lamp reports every colour channel as 0, sent as
                                        // plain ints. On the on path, colour temperature is sent
                                        // as a `DataPoint2OctetUnsignedValue`.
                                        UpdateLampSp(channel, "SpNameSuffixHueStatus", 0);
                                        UpdateLampSp(channel, "SpNameSuffixSatturationStatus", 0);
                                        UpdateLampSp(channel, "SpNameSuffixBrightnessStatus", 0);
                                        UpdateLampSp(channel, "SpNameSuffixColorTemperatureStatus", 0);
                                        UpdateLampSp(channel, "SpNameSuffixRedStatus", 0);
                                        UpdateLampSp(channel, "SpNameSuffixGreenStatus", 0);
                                        UpdateLampSp(channel, "SpNameSuffixBlueStatus", 0);
                                    }
                                }
                            }

                            // These descriptive fields are published for every mapped lamp,
                            // outside the timeout check. Null fields are skipped by
                            // `UpdateLampSp`.
                            UpdateLampSp(channel, "SpNameSuffixStateAlert", lamp.Alert);
                            UpdateLampSp(channel, "SpNameSuffixStateLastEffect", lamp.Effect);
                            UpdateLampSp(channel, "SpNameSuffixStateColorMode", lamp.ColorMode);
                            UpdateLampSp(channel, "SpNameSuffixLampStateReachable", lamp.Reachable);
                            UpdateLampSp(channel, "SpNameSuffixLampType", lamp.Type);
                            UpdateLampSp(channel, "SpNameSuffixManufacturerName", lamp.ManufacturerName);
                            UpdateLampSp(channel, "SpNameSuffixModelId", lamp.ModelId);
                            UpdateLampSp(channel, "SpNameSuffixSwVersion", lamp.SwVersion);
                            UpdateLampSp(channel, "SpNameSuffixUniqueId", lamp.UniqueId);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Philips Hue - LampStatusReceived Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Detaches all five event handlers before closing, so no callback runs against a closed
        /// link. It then sets the field to null, which `IsConnected` and the send task both check
        /// before using the link.
        /// </summary>
        private void Close()
        {
            if (_LightLink != null)
            {
                _LightLink.OnLampStatusReceived -= _OnLampStatusReceived;
                _LightLink.OnGroupStatusReceived -= _OnGroupStatusReceived;
                _LightLink.OnSensorStatusReceived -= _OnSensorStatusReceived;
                _LightLink.OnDebug -= _LightLink_OnDebug;
                _LightLink.OnWebsocketMessage -= _LightLink_OnWebsocketMessage;
                _LightLink.Close();
                _LightLink = null;    
            }
        }

        /// <summary>
        /// Reports disconnected only when `_LightLink` exists and its check returns false. With no
        /// link, or when the check throws, it returns true. `_ConnectionCheckIntervalMS` is passed
        /// straight through to the link's check.
        /// </summary>
        private bool IsConnected()
        {
            bool connected = true;
            if (_LightLink != null)
            {
                try
                {
                    connected = _LightLink.IsConnected(_ConnectionCheckIntervalMS);
                }
                catch { }
            }
            return connected;
        }

        /// <summary>
        /// The timer is stopped while the check runs, so a slow `IsConnected` cannot overlap the
        /// next tick. It is restarted afterwards unless a stop was requested.
        /// `_ConnectionCheckTimerRunning` marks the window in which a check is in progress.
        /// </summary>
        private void _CyclicCheckAndReconnectTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _ConnectionCheckTimerRunning = true;
            _CyclicCheckAndReconnectTimer.Stop();

            _Connected = IsConnected();
            _SPOutConnectionState.SendValue(_Connected);

            if (!_StopRequestedConnectionTimer)
            {
                _CyclicCheckAndReconnectTimer.Start();
            }
            _ConnectionCheckTimerRunning = false;
        }

        /// <summary>
        /// Debounces lamp updates. The lamp number is kept once in the set, and each call moves its
        /// timestamp to the current tick count. A lamp is sent only after `_CommandDelayMS` passes
        /// from its latest request. For example, requests at ticks 1000 and 1080 leave 1080 as the
        /// reference, so a slider burst produces one `SetLamp`.
        /// </summary>
        private void AddLampCommandDelayed(int lampNumberToSet)
        {
            lock (lockLampsToUpdateDelayed)
            {
                if (!_LampsToUpdateDelayed.Contains(lampNumberToSet))
                {
                    _LampsToUpdateDelayed.Add(lampNumberToSet);
                }

                if (!_LampsToUpdateDelayedTimestamps.ContainsKey(lampNumberToSet))
                {
                    _LampsToUpdateDelayedTimestamps.Add(lampNumberToSet, Environment.TickCount);
                }
                else
                {
                    _LampsToUpdateDelayedTimestamps[lampNumberToSet] = Environment.TickCount;
                }
            }

            // Starts the shared debounce worker if the flag shows none running. The flag is set
            // after scheduling, outside the lock.
            if (!_DelayCommandTaskRunning)
            {
                Task.Factory.StartNew(() => DelayCommandTaskFunction());
                _DelayCommandTaskRunning = true;
            }
        }

        /// <summary>
        /// Group version of the debounce. It uses its own set, timestamp map and lock, but shares
        /// the worker and its running flag with lamps.
        /// </summary>
        private void AddGroupCommandDelayed(int groupNumberToSet)
        {
            lock (lockGroupsToUpdateDelayed)
            {
                if (!_GroupsToUpdateDelayed.Contains(groupNumberToSet))
                {
                    _GroupsToUpdateDelayed.Add(groupNumberToSet);
                }

                if (!_GroupsToUpdateDelayedTimestamps.ContainsKey(groupNumberToSet))
                {
                    _GroupsToUpdateDelayedTimestamps.Add(groupNumberToSet, Environment.TickCount);
                }
                else
                {
                    _GroupsToUpdateDelayedTimestamps[groupNumberToSet] = Environment.TickCount;
                }
            }

            if (!_DelayCommandTaskRunning)
            {
                Task.Factory.StartNew(() => DelayCommandTaskFunction());
                _DelayCommandTaskRunning = true;
            }
        }

        /// <summary>
        /// Runs in two phases. First, every 10 ms it enqueues a `SetLamp` for each lamp whose delay
        /// has passed, until no lamps are pending. Then it does the same for groups with
        /// `SetGroup`. Group requests made during the lamp phase wait until that phase ends. When
        /// no groups are pending, the group loop exits after one pass.
        /// </summary>
        private void DelayCommandTaskFunction()
        {       
            bool stillActive = true;

            List<int> lampNumbersToUpdate = new List<int>();

            while(stillActive)
            {
                lock (lockLampsToUpdateDelayed)
                {
                    try
                    {
                        lampNumbersToUpdate.Clear();
                        // Due numbers are collected first and removed in the second loop, so the
                        // `Keys` being enumerated are not changed during the enumeration.
                        foreach (int key in _LampsToUpdateDelayedTimestamps.Keys)
                        {
                            if (TimeFunctions.IsTimeoutEllapsed(_LampsToUpdateDelayedTimestamps[key], _CommandDelayMS))
                            {
                                // `AddCommand` enqueues only while the driver is on. The lamp is
                                // removed from the pending set either way, so a request made while
                                // off is discarded.
                                AddCommand(Commands.SetLamp, key, null);
                                lampNumbersToUpdate.Add(key);  
                            }
                        }

                        foreach(int lampNumberToUpdate in lampNumbersToUpdate)
                        {
                            if (_LampsToUpdateDelayed.Contains(lampNumberToUpdate))
                            {
                                _LampsToUpdateDelayed.Remove(lampNumberToUpdate);
                            }

                            if (_LampsToUpdateDelayedTimestamps.ContainsKey(lampNumberToUpdate))
                            {
                                _LampsToUpdateDelayedTimestamps.Remove(lampNumberToUpdate);
                            }
                        }
 
                        // The loop ends on the pending set, not on the timestamp map; the two add
                        // methods keep them in step.
                        stillActive = _LampsToUpdateDelayed.Count > 0;

                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Error("ZigBeeLigthLink - DelayCommandTaskFunction Error: " + Environment.NewLine + ex.Message);
                    }

            }
                Thread.Sleep(10);
            }

            // Reset so the group phase runs at least once whatever the lamp phase ended with.
            stillActive = true;

            List<int> groupNumbersToUpdate = new List<int>();

            while (stillActive)
            {
                lock (lockGroupsToUpdateDelayed)
                {
                    try
                    {
                        groupNumbersToUpdate.Clear();
                        // Same collect-then-remove pattern as the lamp phase, with `SetGroup`
                        // commands.
                        foreach (int key in _GroupsToUpdateDelayedTimestamps.Keys)
                        {
                            if (TimeFunctions.IsTimeoutEllapsed(_GroupsToUpdateDelayedTimestamps[key], _CommandDelayMS))
                            {
                                AddCommand(Commands.SetGroup, key, null);
                                groupNumbersToUpdate.Add(key);
                            }
                        }

                        foreach (int groupNumberToUpdate in groupNumbersToUpdate)
                        {
                            if (_GroupsToUpdateDelayed.Contains(groupNumberToUpdate))
                            {
                                _GroupsToUpdateDelayed.Remove(groupNumberToUpdate);
                            }

                            if (_GroupsToUpdateDelayedTimestamps.ContainsKey(groupNumberToUpdate))
                            {
                                _GroupsToUpdateDelayedTimestamps.Remove(groupNumberToUpdate);
                            }
                        }

                        stillActive = _GroupsToUpdateDelayed.Count > 0;

                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Error("ZigBeeLigthLink - DelayCommandTaskFunction Error: " + Environment.NewLine + ex.Message);
                    }             
                }
                Thread.Sleep(10);
            }

            // The flag is cleared before the re-check below, so a concurrent
            // `AddLampCommandDelayed` that sees it false can also start a worker.
            _DelayCommandTaskRunning = false;

            // Lamps added while the group loop ran are picked up by a new task.
            bool lampsPending;
            lock (lockLampsToUpdateDelayed)
            {
                lampsPending = _LampsToUpdateDelayed.Count > 0;
            }
            if (lampsPending && !_DelayCommandTaskRunning)
            {
                Task.Factory.StartNew(() => DelayCommandTaskFunction());
                _DelayCommandTaskRunning = true;
            }
        }

        /// <summary>
        /// While `_DriverOn` is false, commands are dropped rather than kept for later. Enqueueing
        /// happens under `lockCommands`, and then the sender is started if none is running.
        /// </summary>
        private void AddCommand(Commands command, int objectNumnber, Object details = null)
        {
            if (_DriverOn)
            {
                lock (lockCommands)
                {
                    _CommandsToSend.Enqueue(new CommandDetails(command, objectNumnber, details));
                }
                StartCommandTask();
            }
        }

        /// <summary>
        /// One sender at a time, tracked by `_SendTaskRunning`, which is set after the task is
        /// scheduled and cleared by the task when the queue is empty.
        /// </summary>
        private void StartCommandTask()
        {
            if (!_SendTaskRunning)
            {
                Task.Factory.StartNew(() => SendCommandsTaskFunction());
                _SendTaskRunning = true;
            }
        }

        /// <summary>
        /// Drains the queue in FIFO order until it is empty, timing each command and publishing a
        /// success or failure line to `_SPOutSendResponses`. If `_LightLink` is null when the task
        /// starts, nothing is dequeued. If it becomes null during the loop, the remaining commands
        /// are dequeued and discarded. `SetLamp` commands enqueued by the group branch below land
        /// in this same queue and are handled by this loop.
        /// </summary>
        private void SendCommandsTaskFunction()
        {           
            if (_LightLink != null) {
                String messageDetails = "";
                bool result;
                System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
                CommandDetails details = null;
                while (_CommandsToSend.Count > 0)
                {
                    result = false;
                    _CommandsToSend.TryDequeue(out details);
                    if (details != null)
                    {
                        if(_LightLink != null)
                        {
                            try
                            {
                                stopWatch.Restart();
                                switch (details.Command)
                                {
                                    case Commands.SetLamp:
                                        // Sends the whole cached lamp state, with the current
                                        // transition time, as one request. An unknown number
                                        // leaves `result` false.
                                        if (_Lamps.ContainsKey(details.ObjectNumber))
                                        {
                                            Lamp targetLamp = _Lamps[details.ObjectNumber];
                                            targetLamp.SetTransitionTime(_Property_TransitionTime);
                                            result = _LightLink.SetLight(targetLamp, out messageDetails);
                                        }
                                        break;

                                    case Commands.SetGroup:
                                        if (_Groups.ContainsKey(details.ObjectNumber))
                                        {
                                            Group targetGroup = _Groups[details.ObjectNumber];
                                            // A group is expanded into single lamp commands only
                                            // when its state changed to on and
                                            // `_Property_SetIndividualLampOnGroupOn` is set. Every
                                            // other case, including a null state, an off state or
                                            // an unchanged state, sends one group request.
                                            if (targetGroup.StateChanged)
                                            {
                                                if(targetGroup.State != null)
                                                {
                                                    if (targetGroup.State.Value)
                                                    {
                                                        if (_Property_SetIndividualLampOnGroupOn)
                                                        {
                                                            ZigbeeLightLinkGroup groupChannel = null;
                                                            // The lookup key joins the group name and its
                                                            // number, for example a group "Kitchen" number 2
                                                            // gives "Kitchen(2)".
                                                            String groupKey = targetGroup.Name + "(" + targetGroup.GetGroupNumber() + ")";
                                                            if(_ChannelMapGroups.ContainsKey(groupKey))
                                                            {
                                                                if(_Property_Groups.Contains(_ChannelMapGroups[groupKey]))
                                                                {
                                                                    groupChannel = _Property_Groups[_ChannelMapGroups[groupKey]];
                                                                    // A copy, so adding every channel number for group 0
                                                                    // does not change the configured
                                                                    // `groupChannel.Lamps`.
                                                                    List<int> lampNumbers = new List<int>(groupChannel.Lamps);
                                                                    // Gruppe 0 hat alle Lampen
                                                                    if (groupChannel.Number == 0)
                                                                    {     
                                                                        foreach (ZigbeeLightLinkChannel channel in _Property_Channels.Values)
                                                                        {
                                                                            if (!lampNumbers.Contains(channel.Number))
                                                                            {
                                                                                lampNumbers.Add(channel.Number);
                                                                            }
                                                                        }
                                                                    }

                                                                    // Only lamp numbers that match a configured channel
                                                                    // are switched. Each one is set on in the cache,
                                                                    // queued as `SetLamp`, and shown as on at once,
                                                                    // before the bridge reports back.
                                                                    foreach (int lampNumber in lampNumbers)
                                                                    {
                                                                        foreach (ZigbeeLightLinkChannel channel in _Property_Channels.Values)
                                                                        {
                                                                            if(channel.Number == lampNumber)
                                                                            {
                                                                                _Lamps[lampNumber].SetOn(true);
                                                                                AddCommand(Commands.SetLamp, lampNumber, null);
                                                                                SharedProperty statusSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetLampSpName(channel, "SpNameSuffixOnOffStatus"));
                                                                                if (statusSp != null)
                                                                                {
                                                                                    statusSp.SendValue(true);
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                       }
                                                        else
                                                        {
                                                            targetGroup.SetTransitionTime(_Property_TransitionTime);
                                                            result = _LightLink.SetGroup(targetGroup, out messageDetails);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        targetGroup.SetTransitionTime(_Property_TransitionTime);
                                                        result = _LightLink.SetGroup(targetGroup, out messageDetails);
                                                    }
                                                }
                                                else
                                                {
                                                    targetGroup.SetTransitionTime(_Property_TransitionTime);
                                                    result = _LightLink.SetGroup(targetGroup, out messageDetails);
                                                }
                                            }
                                            else
                                            {
                                                targetGroup.SetTransitionTime(_Property_TransitionTime);
                                                result = _LightLink.SetGroup(targetGroup, out messageDetails);
                                            }
                                        }
                                        break;

                                    // Alert and effect commands carry their mode string in
                                    // `Details`, which is cast to `String`; a non-string value
                                    // throws and is logged by the catch below.
                                    case Commands.SetLampAlert:
                                        result = _LightLink.SetLampAlarm(details.ObjectNumber, (String)(details.Details), out messageDetails);
                                        break;

                                    case Commands.SetLampEffect:
                                        result = _LightLink.SetLampEffect(details.ObjectNumber, (String)(details.Details), out messageDetails);
                                        break;

                                    case Commands.SetGroupAlert:
                                        result = _LightLink.SetGroupAlarm(details.ObjectNumber, (String)(details.Details), out messageDetails);
                                        break;

                                    case Commands.SetGroupEffect:
                                        result = _LightLink.SetGroupEffect(details.ObjectNumber, (String)(details.Details), out messageDetails);
                                        break;
                                    case Commands.CallScene:
                                        // The argument order here puts the scene string before the
                                        // object number, unlike the other calls.
                                        result = _LightLink.CallScene((String)(details.Details), details.ObjectNumber, out messageDetails);
                                        break;
                                }
                                stopWatch.Stop();
                                // The response line includes the command name and the milliseconds
                                // measured by the stopwatch; failures also carry `messageDetails`
                                // and go to the error trace.
                                if (result)
                                {
                                    _SPOutSendResponses.SendValue(DateTime.Now.ToLongTimeString() + ": Command (" + details.Command.ToString() + " succeded in " + stopWatch.ElapsedMilliseconds + "ms.");
                                }
                                else
                                {
                                    String error = DateTime.Now.ToLongTimeString() + ": Command (" + details.Command.ToString() + " failed in " + stopWatch.ElapsedMilliseconds + "ms:"+ Environment.NewLine  + messageDetails;
                                    _SPOutSendResponses.SendValue(error);
                                    SimpleTrace.Error("ZigBee Light Link: " + error);
                                }
                            }
                            catch (Exception ex)
                            {
                                SimpleTrace.Error("ZigBee Light Link Send Task error - " + ex.Message);
                            }
                        }
                    }
                }
            }
            _SendTaskRunning = false;
        }

        /// <summary>
        /// Long time text plus milliseconds without zero padding, so 5 ms prints as ":5" and 50 ms
        /// as ":50".
        /// </summary>
        private String GetTimeString()
        {
            return DateTime.Now.ToLongTimeString() + ":" + DateTime.Now.Millisecond.ToString();
        }
    

		#region Trigger

        /// <summary>
        /// Unboxes the sensor list. A value of another type throws `InvalidCastException`, which
        /// sets `ErrorMessage` and returns false. The sensor list's connection is taken from the
        /// incoming list. The channel map is rebuilt even after a failure.
        /// </summary>
        public bool TriggerSensors(Object Value, ref string ErrorMessage)
        {
            bool success = false;

            try
            {
                ZigbeeLightLinkSensorList sensors = (ZigbeeLightLinkSensorList)Value;

                _Property_Sensors.Connection = sensors.Connection;

                success = SetSensorsDynamicSharedProperties(sensors);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            FillSensorsChannelMap();

            return success;
        }

        /// <summary>
        /// Same pattern for groups. The rebuild also re-trims scene properties, because scene
        /// property names depend on the group list.
        /// </summary>
        public bool TriggerGroups(Object Value, ref string ErrorMessage)
        {
            bool success = false;

            try
            {
                ZigbeeLightLinkGroupList groups = (ZigbeeLightLinkGroupList)Value;

                _Property_Groups.Connection = groups.Connection;

                success = SetGroupsDynamicSharedProperties(groups);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            FillGroupsChannelMap();

            return success;
        }

        /// <summary>
        /// Same pattern for scenes. The scene channel map is rebuilt whether or not the cast and
        /// rebuild succeeded.
        /// </summary>
        public bool TriggerScenes(Object Value, ref string ErrorMessage)
        {
            bool success = false;

            try
            {
                ZigbeeLightLinkSceneList scenes = (ZigbeeLightLinkSceneList)Value;

                _Property_Scenes.Connection = scenes.Connection;

                success = SetScenesDynamicSharedProperties(scenes);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            FillScenesChannelMap();

            return success;
        }

        /// <summary>
        /// Unlike the other list triggers, the channel list takes the component's own
        /// `_Property_Connection` rather than a connection from the incoming value.
        /// </summary>
        public bool TriggerChannels(Object Value, ref string ErrorMessage)
        {
            bool success = false;

            try
            {
                ZigbeeLightLinkChannelList channels = (ZigbeeLightLinkChannelList)Value;

                _Property_Channels.Connection = this._Property_Connection;

                success = SetDynamicSharedProperties(channels);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            FillChannelMap();

            return success; 
        }

        /// <summary>
        /// Copies one connection into all four lists. No shared properties or channel maps are
        /// rebuilt here.
        /// </summary>
        public bool TriggerConnection(Object Value, ref string ErrorMessage)
        {
            bool success = false;

            try
            {
                _Property_Connection = (ConnectionConfig)Value;

                _Property_Channels.Connection = this._Property_Connection;
                _Property_Sensors.Connection = this._Property_Connection;
                _Property_Scenes.Connection = this._Property_Connection;
                _Property_Groups.Connection = this._Property_Connection;


                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        /// <summary>
        /// The value must be a boxed `int`; any other boxed type, such as a `long`, fails to unbox
        /// and returns false. The new time applies to commands sent after this point.
        /// </summary>
        public bool TriggerTransitionTime(Object Value, ref string ErrorMessage)
        {
            bool success = false;

            try
            {
                _Property_TransitionTime = (int)Value;

                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        /// <summary>
        /// Same unboxing rule as the transition time; only the field is stored here.
        /// </summary>
        public bool TriggerUpdateInterval(Object Value, ref string ErrorMessage)
        {
            bool success = false;

            try
            {
                _Property_UpdateInterval = (int)Value;

                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }
		
		/// <summary>
		/// `_DriverOn` gates `AddCommand`. Switching it off stops new commands but leaves already
		/// queued ones to be sent.
		/// </summary>
		public bool TriggerDriverOnOff(Object Value, ref string ErrorMessage)
        {
            bool success = false;

            try
            {
                _Property_DriverOnOff = (bool)Value;
				
				_DriverOn = _Property_DriverOnOff;

                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        #endregion

        #region Build

        #region (re)build all sharedproperties

        /// <summary>
        /// Create or update runtime dynamic SharedProperties for scenes
        /// </summary>
        private bool SetScenesDynamicSharedProperties(ZigbeeLightLinkSceneList newList)
        {
            // Rebuilds the scene properties from the new list against the current groups. The
            // group list is passed in two argument slots. Any exception is logged and returns
            // false.
            bool success = true;
            try
            {
                ZigbeeLightLinkScenesSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties,
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_SceneCall),
                    newList,
                    _Property_Scenes,
                    _Property_Groups,
                    _Property_Groups,
                    ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                success = false;
            }

            return success;
        }

        private bool SetGroupsDynamicSharedProperties(ZigbeeLightLinkGroupList newList)
        {
            bool success = true;
            try
            {
                // Scene properties are re-trimmed first against the new group list, since their
                // names are built from the groups.
                ZigbeeLightLinkScenesSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties,
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_SceneCall),
                    this._Property_Scenes,
                    _Property_Scenes,
                    newList,
                    this._Property_Groups,
                    ComponentCommunicationFacade.Singleton);

                // Group properties are created or updated with eleven receive handlers: on/off,
                // brightness, hue, saturation, red, green, blue, three alert modes and colour
                // loop.
                ZigbeeLightLinkGroupsSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties,
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_GroupOnOffReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_GroupBrightnessReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_GroupHueReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_GroupSaturationReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_GroupRedReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_GroupGreenReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_GroupBlueReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_GroupAlertNoneReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_GroupAlertSelectReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_GroupAlertLSelectReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_GroupEffectColorloopReceived),
                    newList,
                    this._Property_Groups,
                    ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                success = false;
            }

            return success;
        }

        private bool SetSensorsDynamicSharedProperties(ZigbeeLightLinkSensorList newList)
        {
            bool success = true;
            try
            {
                // Sensor properties take no receive handlers here, only the new list and the
                // current sensor list.
                ZigbeeLightLinkSensorSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, newList, this._Property_Sensors, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                success = false;
            }

            return success;
        }
        #endregion

        #endregion
    }
}

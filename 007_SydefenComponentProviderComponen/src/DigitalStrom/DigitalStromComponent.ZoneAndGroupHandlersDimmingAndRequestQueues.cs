/*
 * Turns shared property values into DigitalStrom requests and sends them from background tasks.
 * The scene, temperature and group handlers build a DigitalStromRequest from the property name and
 * value and pass it to AddCommandRequest, which puts it in _Requests. The increase and decrease
 * handlers record zone and group pairs in two dictionaries guarded by dimmLock. A 250 ms timer
 * then has PerformDimming queue one step request per pair on each tick until the lists empty.
 * _Requests is drained by RequestSendTaskFunction, and device value reads in _StateUpdateRequests
 * are drained by UpdateDeviceValueRequestTaskFunction, which waits while the command sender is
 * running.
 */
#pragma warning disable CS1591,CS1573,CS1712

namespace Sydefen.ComponentProvider.Components.DigitalStrom
{
    //-----------------------------------------------------------------------------------------------------
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System.Timers;

    // sydefen - Projekt
    using Sydefen.Component.Definitions;
    using Sydefen.Component.Communication;
    using Sydefen.Component.Definitions.Communication;
    using Sydefen.ComponentUtils.DigitalStrom;
    using Sydefen.Definitions;
    using Sydefen.Definitions.Communication;
    using Sydefen.Definitions.DigitalStrom;
    using Sydefen.Definitions.Components.Managed;
    using Sydefen.Definitions.Components.SharedProperties;
    using Sydefen.Definitions.DataPointConfiguration;
    using Sydefen.Definitions.Components.Configuration;
    using Sydefen.Definitions.DataPoint;
    using Sydefen.Definitions.Definitions.DigitalStrom;
    using Sydefen.Utils;
    using Sydefen.Utils.Conversion;

    public partial class DigitalStromComponent : SydefenComponent, IDataConfigAccess
    {
        #region SharedProperty

        /// <summary>
        /// Handles a boolean property whose scene number is taken from its name. True queues
        /// ZONE_CALL_SCENE and false queues ZONE_UNDO_SCENE for the zone named in the property.
        /// Non-boolean values are ignored.
        /// </summary>
        private void SPHandler_ZoneCallSpecificScene(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // While the driver is off, incoming values are dropped and nothing is queued.
            if (!this._DriverOn)
            {
                return;
            }

            string zoneName = DigitalStromSPNameHelper.GetZoneNameFromSpName(sharedProperty.Name);
            // A zone name missing from _ZoneIds leaves zoneId at -1, and the request is still
            // queued with that id.
            int zoneId = -1;
            if(_ZoneIds.ContainsKey(zoneName))
            {
                zoneId = _ZoneIds[zoneName];
            }

            if (SydefenValueChecker.IsBoolean(value))
            {
                try
                {
                    bool start = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    try
                    {
                        // The scene number is the second space-separated token after the last '#'.
                        // For example, a name ending in "#X 17" gives the segment "X 17", then the
                        // tokens ["X","17"], so scene 17.
                        string[] sceneData = sharedProperty.Name.Split('#');
                        sceneData = sceneData[sceneData.Length-1].Split(' ');
                        byte sceneNo = 0;

                        // A token that is not a byte, such as "300" or text, queues nothing and
                        // logs nothing. A segment without a space makes sceneData[1] throw, and
                        // the inner catch logs it.
                        if (byte.TryParse(sceneData[1], out sceneNo))
                        {
                            DigitalStromRequest request = new DigitalStromRequest();

                            if (start)
                            {
                                request.requestType = DigitalStromRequestTypes.ZONE_CALL_SCENE;
                            }
                            else
                            {
                                request.requestType = DigitalStromRequestTypes.ZONE_UNDO_SCENE;
                            }
                            request.ZoneId = zoneId;
                            request.SceneId = sceneNo;

                            this.AddCommandRequest(request);
                        }
                    }
                    catch (Exception err)
                    {
                        Sydefen.Definitions.SimpleTrace.Error("DigitalStrom SPHandler_ZoneCallSpecificScene Error:" + Environment.NewLine + err.Message);
                    }
                }
                catch (Exception err)
                {
                    Sydefen.Definitions.SimpleTrace.Error("DigitalStrom SPHandler_ZoneCallSpecificScene Error:" + Environment.NewLine + err.Message);
                }
            }
        }

        /// <summary>
        /// Sets the zone's heating control mode by calling a scene on the heating group. The scene
        /// is picked only from the property name suffix, and the received value is not read.
        /// </summary>
        private void SPHandler_ZoneHeatingControlModeReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!this._DriverOn)
            {
                return;
            }

            byte sceneNo = 0;

            // If no suffix matches, sceneNo stays 0 and a GROUP_CALL_SCENE with scene 0 is still
            // queued. The Cooling test does not catch names ending in CoolingOff, because EndsWith
            // needs the whole suffix.
            if(sharedProperty.Name.EndsWith("SP_SUFFIX_Heating_ControlModeComfort"))
            {
                sceneNo = (byte)Scenes.Comfort;
            }
            else if(sharedProperty.Name.EndsWith("SP_SUFFIX_Heating_ControlModeCooling"))
            {
                sceneNo = (byte)Scenes.Cooling;
            }
            else if(sharedProperty.Name.EndsWith("SP_SUFFIX_Heating_ControlModeCoolingOff"))
            {
                sceneNo = (byte)Scenes.CoolingOff;
            }
            else if(sharedProperty.Name.EndsWith("SP_SUFFIX_Heating_ControlModeEconomy"))
            {
                sceneNo = (byte)Scenes.Economy;
            }
            else if(sharedProperty.Name.EndsWith("SP_SUFFIX_Heating_ControlModeHoliday"))
            {
                sceneNo = (byte)Scenes.Holiday;
            }
            else if(sharedProperty.Name.EndsWith("SP_SUFFIX_Heating_ControlModeNight"))
            {
                sceneNo = (byte)Scenes.Night;
            }
            else if(sharedProperty.Name.EndsWith("SP_SUFFIX_Heating_ControlModeNotUsed"))
            {
                sceneNo = (byte)Scenes.NotUsed;
            }
            else if(sharedProperty.Name.EndsWith("SP_SUFFIX_Heating_ControlModeOff"))
            {
                sceneNo = (byte)Scenes.Off;
            }
            
            string zoneName = DigitalStromSPNameHelper.GetZoneNameFromSpName(sharedProperty.Name);
            int zoneId = -1;
            if(_ZoneIds.ContainsKey(zoneName))
            {
                zoneId = _ZoneIds[zoneName];
            }

            try
            {
                DigitalStromRequest request = new DigitalStromRequest();
                
                // GroupId is fixed to the heating group, and the zone comes from the property
                // name, as in the other handlers.
                request.requestType = DigitalStromRequestTypes.GROUP_CALL_SCENE;
                request.ZoneId = zoneId;
                request.GroupId = (byte)DigitalStromGroup.Heating;
                request.SceneId = sceneNo;

                this.AddCommandRequest(request);
            }
            catch (Exception err)
            {
                Sydefen.Definitions.SimpleTrace.Error("DigitalStrom SPHandler_ZoneHeatingControlModeReceived Error:" + Environment.NewLine + err.Message);
            }
        }

        /// <summary>
        /// Sets the target temperature of one heating control mode in a zone. The mode name comes
        /// from the property name suffix, and the numeric value becomes the temperature.
        /// </summary>
        private void SPHandler_ZoneHeatingControlModeTemperatureReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!this._DriverOn)
            {
                return;
            }

            // With no matching suffix, controlName stays empty and is sent that way.
            string controlName = "";

            if(sharedProperty.Name.EndsWith("SP_SUFFIX_Heating_ControlModeComfort"))
            {
                controlName = "Comfort";
            }
            else if(sharedProperty.Name.EndsWith("SP_SUFFIX_Heating_ControlModeCooling"))
            {
                controlName = "Cooling";
            }
            else if(sharedProperty.Name.EndsWith("SP_SUFFIX_Heating_ControlModeCoolingOff"))
            {
                controlName = "CoolingOff";
            }
            else if(sharedProperty.Name.EndsWith("SP_SUFFIX_Heating_ControlModeEconomy"))
            {
                controlName = "Economy";
            }
            else if(sharedProperty.Name.EndsWith("SP_SUFFIX_Heating_ControlModeHoliday"))
            {
                controlName = "Holiday";
            }
            else if(sharedProperty.Name.EndsWith("SP_SUFFIX_Heating_ControlModeNight"))
            {
                controlName = "Night";
            }
            else if(sharedProperty.Name.EndsWith("SP_SUFFIX_Heating_ControlModeNotUsed"))
            {
                controlName = "NotUsed";
            }
            else if(sharedProperty.Name.EndsWith("SP_SUFFIX_Heating_ControlModeOff"))
            {
                controlName = "Off";
            }
            
            string zoneName = DigitalStromSPNameHelper.GetZoneNameFromSpName(sharedProperty.Name);
            int zoneId = -1;
            if(_ZoneIds.ContainsKey(zoneName))
            {
                zoneId = _ZoneIds[zoneName];
            }

            // Non-numeric values are ignored. Numeric ones go through ConvertToNumericDotNetType
            // and are narrowed to float.
            if (SydefenValueChecker.IsNumeric(value))
            {
                try
                {
                    float temp = (float)Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));                    

                    DigitalStromRequest request = new DigitalStromRequest();

                    request.requestType = DigitalStromRequestTypes.ZONE_SET_TEMP_CONTROL_VALUE;
                    request.ZoneId = zoneId;
                    request.Value = temp;
                    request.controlName = controlName;

                    this.AddCommandRequest(request);
                }
                catch (Exception err)
                {
                    Sydefen.Definitions.SimpleTrace.Error("DigitalStrom SPHandler_ZoneHeatingControlModeTemperatureReceived Error:" + Environment.NewLine + err.Message);
                }
            }
        }

        /// <summary>
        /// Saves a scene for the group and zone encoded in the property name. The numeric value is
        /// the scene number.
        /// </summary>
        private void SPHandler_GroupSaveSceneChannelReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!this._DriverOn)
            {
                return;
            }
            
            int groupId = DigitalStromSPNameHelper.GetGroupIdFromSpName(sharedProperty.Name);
            string zoneName = DigitalStromSPNameHelper.GetZoneNameFromSpName(sharedProperty.Name);
            int zoneId = -1;
            if(_ZoneIds.ContainsKey(zoneName))
            {
                zoneId = _ZoneIds[zoneName];
            }

            if (SydefenValueChecker.IsNumeric(value))
            {
                try
                {
                    // The cast to byte keeps only the low 8 bits, so 300 becomes 44. If
                    // ConvertToInt32 returns no value, .Value throws, and the catch below logs it.
                    byte sceneNo = (byte)SydefenValueConverter.ConvertToInt32(value).Value;

                    DigitalStromRequest request = new DigitalStromRequest();

                    request.requestType = DigitalStromRequestTypes.GROUP_SAVE_SCENE;
                    request.ZoneId = zoneId;
                    request.GroupId = groupId;
                    request.SceneId = sceneNo;

                    this.AddCommandRequest(request);
                }
                catch (Exception err)
                {
                    Sydefen.Definitions.SimpleTrace.Error("DigitalStrom SPHandler_GroupSaveSceneChannelReceived Error:" + Environment.NewLine + err.Message);
                }
            }
        }

        /// <summary>
        /// Undoes the scene given by the numeric value on the group and zone named in the property.
        /// It works like the save handler but looks up the zone inside the try.
        /// </summary>
        private void SPHandler_GroupUndoSceneChannelReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!this._DriverOn)
            {
                return;
            }
            
            int groupId = DigitalStromSPNameHelper.GetGroupIdFromSpName(sharedProperty.Name);

            if (SydefenValueChecker.IsNumeric(value))
            {
                try
                {
                    string zoneName = DigitalStromSPNameHelper.GetZoneNameFromSpName(sharedProperty.Name);
                    int zoneId = -1;
                    if(_ZoneIds.ContainsKey(zoneName))
                    {
                        zoneId = _ZoneIds[zoneName];
                    }
                    
                    // Same byte narrowing as in the save handler, so values above 255 wrap.
                    byte sceneNo = (byte)SydefenValueConverter.ConvertToInt32(value).Value;

                    DigitalStromRequest request = new DigitalStromRequest();

                    request.requestType = DigitalStromRequestTypes.GROUP_UNDO_SCENE;
                    request.ZoneId = zoneId;
                    request.GroupId = groupId;
                    request.SceneId = sceneNo;

                    this.AddCommandRequest(request);
                }
                catch (Exception err)
                {
                    Sydefen.Definitions.SimpleTrace.Error("DigitalStrom SPHandler_GroupUndoSceneChannelReceived Error:" + Environment.NewLine + err.Message);
                }
            }
        }

        /// <summary>
        /// Calls the scene given by the numeric value on the group and zone named in the property.
        /// Non-numeric values are ignored.
        /// </summary>
        private void SPHandler_GroupCallSceneChannelReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!this._DriverOn)
            {
                return;
            }
            
            int groupId = DigitalStromSPNameHelper.GetGroupIdFromSpName(sharedProperty.Name);

            if (SydefenValueChecker.IsNumeric(value))
            {
                try
                {
                    string zoneName = DigitalStromSPNameHelper.GetZoneNameFromSpName(sharedProperty.Name);
                    int zoneId = -1;
                    if(_ZoneIds.ContainsKey(zoneName))
                    {
                        zoneId = _ZoneIds[zoneName];
                    }

                    byte sceneNo = (byte)SydefenValueConverter.ConvertToInt32(value).Value;

                    DigitalStromRequest request = new DigitalStromRequest();

                    request.requestType = DigitalStromRequestTypes.GROUP_CALL_SCENE;
                    request.ZoneId = zoneId;
                    request.GroupId = groupId;
                    request.SceneId = sceneNo;

                    this.AddCommandRequest(request);
                }
                catch (Exception err)
                {
                    Sydefen.Definitions.SimpleTrace.Error("DigitalStrom SPHandler_GroupCallSceneChannelReceived Error:" + Environment.NewLine + err.Message);
                }
            }
        }

        /// <summary>
        /// Starts or stops stepping a zone group's value up. True registers the pair in
        /// _ZoneGroupsToIncrease and starts the dimming timer. False removes the pair and stops the
        /// timer once every dimming list is empty.
        /// </summary>
        private void SPHandler_GroupIncreaseChannelReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!this._DriverOn)
            {
                return;
            }

            int groupId = DigitalStromSPNameHelper.GetGroupIdFromSpName(sharedProperty.Name);

            string zoneName = DigitalStromSPNameHelper.GetZoneNameFromSpName(sharedProperty.Name);
            int zoneId = -1;
            if(_ZoneIds.ContainsKey(zoneName))
            {
                zoneId = _ZoneIds[zoneName];
            }

            if (SydefenValueChecker.IsBoolean(value))
            {
                try
                {
                    if (SydefenValueConverter.ConvertToBooleanDotNetType(value))
                    {
                        // dimmLock is also held by PerformDimming while it walks these lists, so
                        // the timer never sees a list in the middle of a change.
                        lock (dimmLock)
                        {
                            //dimming shall not be started while decreasing is active
                            //so inspect if the device to dim to already in decreasing list
                            //only if it is not in decreasing list then change it into increasing list
                            try
                            {
                                // This return leaves the whole handler, not just the lock block,
                                // so StartDimming is skipped when the pair is already decreasing.
                                if (_ZoneGroupsToDecrease.ContainsKey(zoneId) && _ZoneGroupsToDecrease[zoneId].Contains(groupId)) return;
                                if (!_ZoneGroupsToIncrease.ContainsKey(zoneId))
                                {
                                    // The zone key gets a new group list the first time; later
                                    // presses reuse it.
                                    _ZoneGroupsToIncrease.TryAdd(zoneId, new List<int>());
                                }
                                // The Contains check keeps a pair listed once, so repeated true
                                // values do not double the step rate.
                                if (!_ZoneGroupsToIncrease[zoneId].Contains(groupId))
                                {
                                    _ZoneGroupsToIncrease[zoneId].Add(groupId);
                                }
                            }
                            catch { }
                        }
                        
                        ////start dimming
                        StartDimming();    
                    }
                    else
                    {
                        //stop dimming
                        lock (dimmLock)
                        {
                            try
                            {
                                // A release for a pair that was never registered changes nothing
                                // and only runs the stop check.
                                if (_ZoneGroupsToIncrease.ContainsKey(zoneId))
                                {
                                    // remove from increasing list
                                    if (_ZoneGroupsToIncrease[zoneId].Contains(groupId))
                                    {
                                        _ZoneGroupsToIncrease[zoneId].Remove(groupId);
                                    }

                                    // remove zone if group count is zero
                                    List<int> helper = new List<int>();
                                    // The zone key is removed once its list is empty;
                                    // CheckStopDimming counts keys, so an empty list left behind
                                    // would keep the timer running. The helper value is discarded.
                                    if (_ZoneGroupsToIncrease[zoneId].Count == 0)
                                    {
                                        _ZoneGroupsToIncrease.TryRemove(zoneId, out helper);
                                    }
                                }
                            }
                            catch { }
                        }
                        // Runs outside the lock, and stops the timer only if no device, zone or
                        // zone group is still dimming in either direction.
                        CheckStopDimming();
                    }
                }
                catch (Exception err)
                {
                    Sydefen.Definitions.SimpleTrace.Error("DigitalStrom SPHandler_GroupIncreaseChannelReceived Error:" + Environment.NewLine + err.Message);
                }
            }
        }

        /// <summary>
        /// Mirror of the increase handler for _ZoneGroupsToDecrease. A pair that is already
        /// increasing is ignored until it is released.
        /// </summary>
        private void SPHandler_GroupDecreaseChannelReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!this._DriverOn)
            {
                return;
            }
            
            int groupId = DigitalStromSPNameHelper.GetGroupIdFromSpName(sharedProperty.Name);
            
            string zoneName = DigitalStromSPNameHelper.GetZoneNameFromSpName(sharedProperty.Name);
            int zoneId = -1;
            if(_ZoneIds.ContainsKey(zoneName))
            {
                zoneId = _ZoneIds[zoneName];
            }

            if (SydefenValueChecker.IsBoolean(value))
            {
                try
                {
                    if (SydefenValueConverter.ConvertToBooleanDotNetType(value))
                    {
                        lock (dimmLock)
                        {
                            //dimming shall not be started while increasing is active
                            //so inspect if the device to dim to already in increasing list
                            //only if it is not in increasing list then change it into decreasing list
                            try
                            {
                                // As in the increase handler, this return exits the method, so no
                                // dimming starts.
                                if (_ZoneGroupsToIncrease.ContainsKey(zoneId) && _ZoneGroupsToIncrease[zoneId].Contains(groupId)) return;
                                if (!_ZoneGroupsToDecrease.ContainsKey(zoneId))
                                {
                                    _ZoneGroupsToDecrease.TryAdd(zoneId, new List<int>());
                                }
                                if (!_ZoneGroupsToDecrease[zoneId].Contains(groupId))
                                {
                                    _ZoneGroupsToDecrease[zoneId].Add(groupId);
                                }
                            }
                            catch { }
                        }
                        ////start dimming
                        StartDimming();
                    }
                    else
                    {
                        //stop dimming
                        lock (dimmLock)
                        {
                            try
                            {
                                if (_ZoneGroupsToDecrease.ContainsKey(zoneId))
                                {
                                    // remove from decreasing list
                                    if (_ZoneGroupsToDecrease[zoneId].Contains(groupId))
                                    {
                                        _ZoneGroupsToDecrease[zoneId].Remove(groupId);
                                    }

                                    // remove zone if group count is zero
                                    List<int> helper = new List<int>();
                                    // Dropping the empty zone entry lets CheckStopDimming see a
                                    // zero count.
                                    if (_ZoneGroupsToDecrease[zoneId].Count == 0)
                                    {
                                        _ZoneGroupsToDecrease.TryRemove(zoneId, out helper);
                                    }
                                }
                            }
                            catch { }
                        }
                        CheckStopDimming();
                    }
                }
                catch (Exception err)
                {
                    Sydefen.Definitions.SimpleTrace.Error("DigitalStrom SPHandler_GroupDecreaseChannelReceived Error:" + Environment.NewLine + err.Message);
                }
            }
        }

        #endregion

        #region Dimmer

        /// <summary>
        /// Creates the repeating 250 ms timer on the first dimming request, then performs one step
        /// immediately. Later calls while the timer exists only add that immediate step.
        /// </summary>
        private void StartDimming()
        {
            //init DimmTimer
            if (_DimmTimer == null)
            {
                _DimmTimer = new System.Timers.Timer(250);
                _DimmTimer.Elapsed += new ElapsedEventHandler(_DimmTimer_Elapsed);
                _DimmTimer.Start();
            }
            PerformDimming();
        }

        /// <summary>
        /// stop dimming if all buttons are released
        /// </summary>
        private void CheckStopDimming()
        {
            //stop _DimmTimer if all lists are empty - all buttons released
            if (_DimmTimer != null && _DevicesToIncrease.Count == 0 && _DevicesToDecrease.Count == 0 && _ZonesToDecrease.Count == 0 && _ZonesToIncrease.Count == 0 && _ZoneGroupsToDecrease.Count == 0 && _ZoneGroupsToIncrease.Count == 0)
            {
                // Removing a newly created delegate works because delegates compare equal by
                // target and method. Setting the field to null lets the next StartDimming build a
                // fresh timer.
                _DimmTimer.Elapsed -= new ElapsedEventHandler(_DimmTimer_Elapsed);
                _DimmTimer.Stop();
                _DimmTimer = null;
            }
        }

        /// <summary>
        /// Fires every 250 ms while dimming lists are non-empty. It skips steps while the driver is
        /// off or a stop is requested, but the timer keeps running.
        /// </summary>
        private void _DimmTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (_DriverOn && !_StopRequested)
            {
                PerformDimming();
            }
        }

        /// <summary>
        /// Queues one step request for every listed device, zone and zone-group pair, then makes
        /// sure the sender task runs. With zone 3 holding groups 1 and 2 in the increase list, each
        /// tick queues two requests, so about 8 per second at 250 ms.
        /// </summary>
        private void PerformDimming()
        {
            lock (dimmLock)
            {
                try
                {
                    // Device entries use their own request types keyed by DSUID, while zone
                    // entries are expressed as scene calls.
                    foreach(string deviceDSUID in _DevicesToIncrease)
                    {
                        DigitalStromRequest request = new DigitalStromRequest();
                        request.requestType = DigitalStromRequestTypes.DEVICE_INCREASE;
                        request.DeviceDsuid = deviceDSUID;

                        _Requests.Enqueue(request);
                    }

                    foreach(string deviceDSUID in _DevicesToDecrease)
                    {
                        DigitalStromRequest request = new DigitalStromRequest();
                        request.requestType = DigitalStromRequestTypes.DEVICE_DECREASE;
                        request.DeviceDsuid = deviceDSUID;

                        _Requests.Enqueue(request);
                    }

                    // Whole-zone dimming is a ZONE_CALL_SCENE with the IncreaseValue scene and no
                    // group set.
                    foreach(int zoneId in _ZonesToIncrease)
                    {
                        DigitalStromRequest request = new DigitalStromRequest();
                        request.requestType = DigitalStromRequestTypes.ZONE_CALL_SCENE;
                        request.ZoneId = zoneId;
                        request.SceneId = (Int32)Scenes.IncreaseValue;

                        _Requests.Enqueue(request);
                    }

                    foreach(int zoneId in _ZonesToDecrease)
                    {
                        DigitalStromRequest request = new DigitalStromRequest();
                        request.requestType = DigitalStromRequestTypes.ZONE_CALL_SCENE;
                        request.ZoneId = zoneId;
                        request.SceneId = (Int32)Scenes.DecreaseValue;

                        _Requests.Enqueue(request);
                    }

                    // Zone-group pairs also use ZONE_CALL_SCENE, not GROUP_CALL_SCENE; only
                    // GroupId tells them apart from whole-zone steps.
                    foreach(int zoneId in _ZoneGroupsToIncrease.Keys)
                    {
                        foreach(int groupId in _ZoneGroupsToIncrease[zoneId])
                        {
                            DigitalStromRequest request = new DigitalStromRequest();
                            request.requestType = DigitalStromRequestTypes.ZONE_CALL_SCENE;
                            request.ZoneId = zoneId;
                            request.GroupId = groupId;
                            request.SceneId = (Int32)Scenes.IncreaseValue;

                            _Requests.Enqueue(request);
                        }
                    }

                    foreach(int zoneId in _ZoneGroupsToDecrease.Keys)
                    {
                        foreach(int groupId in _ZoneGroupsToDecrease[zoneId])
                        {
                            DigitalStromRequest request = new DigitalStromRequest();
                            request.requestType = DigitalStromRequestTypes.ZONE_CALL_SCENE;
                            request.ZoneId = zoneId;
                            request.GroupId = groupId;
                            request.SceneId = (Int32)Scenes.DecreaseValue;

                            _Requests.Enqueue(request);
                        }
                    }
                }
                catch 
                {
                }
            }

            // Called outside dimmLock so starting the sender never waits on the dimming lists.
            this.StartRequestTask();
        }

        #endregion

        /// <summary>
        /// Entry point for all command handlers in this file. It logs the channel and type, queues
        /// the request and ensures a sender task is draining _Requests.
        /// </summary>
        private void AddCommandRequest(DigitalStromRequest request)
        {
            this.PrintToDebugSp("Add command to queue: channel=" + request.channelName + " RequestType=" + request.requestType.ToString(), false, true);
            this._Requests.Enqueue(request);

            this.StartRequestTask();
        }

        /// <summary>
        /// The flag is set before the task starts, so calls arriving while a sender runs only
        /// enqueue. The running task picks up their requests in its dequeue loop.
        /// </summary>
        private void StartRequestTask()
        {
            if(!this._RequestTaskRunning)
            {
                this._RequestTaskRunning = true;
                Task.Factory.StartNew(this.RequestSendTaskFunction);
            }
        }

        /// <summary>
        /// Queues a device state read and ensures the update task runs. Reads go to
        /// _StateUpdateRequests, separate from commands.
        /// </summary>
        private void AddDeviceValueUpdateRequest(DigitalStromRequest request)
        {
            this._StateUpdateRequests.Enqueue(request);

            this.StartDeviceValueUpdateRequestTask();
        }

        private void StartDeviceValueUpdateRequestTask()
        {
            // While the driver is off, no task starts; queued reads stay until a later call starts
            // the task.
            if (!this._DriverOn)
            {
                return;
            }

            if (!this._UpdateStateRequestTaskRunning)
            {
                this._UpdateStateRequestTaskRunning = true;
                Task.Factory.StartNew(this.UpdateDeviceValueRequestTaskFunction);
            }
        }

        /// <summary>
        /// Drains _StateUpdateRequests and pushes device output values to shared properties. Only
        /// DEVICE_GET_VALUE requests are handled; others are dequeued and dropped. It clears its
        /// running flag on every exit path so a later request can start it again.
        /// </summary>
        private void UpdateDeviceValueRequestTaskFunction()
        {
            DigitalStromRequest request;
            // Without a connection, every pending read is discarded rather than kept for later.
            if(this._DigitalStrom == null || !this.IsConnected(nameof(UpdateDeviceValueRequestTaskFunction)))
            {
                this.PrintToDebugSp(nameof(UpdateDeviceValueRequestTaskFunction) + "(): Not connected to server", true, false);
                while (this._StateUpdateRequests.TryDequeue(out request))
                {
                }
                this._UpdateStateRequestTaskRunning = false;
                return;
            }

            string text = "";
            int value = 0;

            while (this._StateUpdateRequests.TryDequeue(out request))
            {
                // When CheckQuitProcessing reports true, the current request and all remaining
                // ones are discarded.
                if(this.CheckQuitProcessing())
                {
                    while (this._StateUpdateRequests.TryDequeue(out request))
                    {
                    }
                    break;
                }

                try
                {
                    if(request.requestType == DigitalStromRequestTypes.DEVICE_GET_VALUE)
                    {
                        int start = Environment.TickCount;
                        // Reads are held back while the command sender is running. The flag is
                        // polled once a second.
                        while(this._RequestTaskRunning)
                        {
                            this.PrintToDebugSp(nameof(UpdateDeviceValueRequestTaskFunction)+"() wait while _RequestTaskRunning ... ", false, true);
                            System.Threading.Thread.Sleep(1000);
                            // After 30000 ms of waiting, the task gives up. The current request is
                            // lost and the rest stay queued with the flag cleared, so only a later
                            // AddDeviceValueUpdateRequest restarts the task.
                            if (TimeFunctions.IsTimeoutEllapsed(start, 30000))
                            {
                                this.PrintToDebugSp(nameof(UpdateDeviceValueRequestTaskFunction) + "() waited > 30s - cancel tasks.", true, false);
                                this._UpdateStateRequestTaskRunning = false;
                                return;
                            }
                        }

                        this.PrintToDebugSp("DEVICE_GET_VALUE request for device " + request.channelName + " (" + request.DeviceDsuid + ")", false, true);

                        start = Environment.TickCount;
                        // Output channel 0 gives the main value. Any value above 0 counts as on,
                        // so 0 sends false and 35 sends true.
                        if (this._DigitalStrom != null && this._DigitalStrom.Device_GetOutputValue(request.DeviceDsuid, 0, out value, out text))
                        {
                            this.PrintToDebugSp("DEVICE_GET_VALUE request for device " + request.channelName + " (" + request.DeviceDsuid + ") succeed in " + (Environment.TickCount - start).ToString() + "ms. Response was " + text, false, true);

                            bool state = (value > 0);
                            // Every channel sharing the DSUID receives the values, so a device
                            // with several channels updates each of them.
                            foreach (DigitalStromChannel channel in this._Property_Channels.Values)
                            {
                                if(channel.DeviceDSUID == request.DeviceDsuid)
                                {
                                    //propergate new values to SydefenSystem
                                    SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(channel, "_ON/OFF"));
                                    if (sp != null)
                                    {
                                        sp.SendValue(new DataPointBooleanValue(state));
                                    }

                                    sp = this.SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(channel, "_VALUE"));
                                    if (sp != null)
                                    {
                                        sp.SendValue(value);
                                    }

                                    // Devices in the Black group have a second read for the blind
                                    // angle. It overwrites value and text, which only later
                                    // channels in this loop would see.
                                    if(channel.Groups.ContainsKey((byte)DigitalStromGroup.Black))
                                    {
                                        if (this._DigitalStrom != null  && this._DigitalStrom.Device_GetOutputValue(request.DeviceDsuid, (byte)DigitalStromChannelType.shading_angle_blind, out value, out text))
                                        {
                                            sp = this.SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(channel, "_ANGLE"));
                                            if (sp != null)
                                            {
                                                // Only the low byte is kept; a raw 0x1A3 is sent as
                                                // 0xA3, which is 163.
                                                value = (byte)(value & 0xFF);
                                                sp.SendValue(value);
                                            }
                                        }
                                    }
                                }
                            }
                            // On success the failure log below is skipped.
                            continue;
                        }

                        // A failed read is only logged; no property is updated and the request is
                        // not retried.
                        this.PrintToDebugSp("DEVICE_GET_VALUE request for device " + request.channelName + " (" + request.DeviceDsuid + ") failed in " + (Environment.TickCount - start).ToString() + "ms. Response was " + text, false, true);
                    }
                }
                catch(Exception ex)
                {
                    SimpleTrace.Error("gigitalStrom ValueUpdateRequestTaskFunction error: " + ex.Message);
                }
            }

            // The flag is cleared first and the queue checked afterwards, so a request enqueued
            // during the last moments of the loop still gets a task.
            this._UpdateStateRequestTaskRunning = false;
            if (this._StateUpdateRequests.Count > 0)
            {
                this.StartDeviceValueUpdateRequestTask();
            }
        }


        /// <summary>
        /// Drains _Requests and sends each request through SendRequest in queue order. It runs on a
        /// thread-pool task started by StartRequestTask, and UpdateDeviceValueRequestTaskFunction
        /// waits while its flag is set.
        /// </summary>
        private void RequestSendTaskFunction()
        {
            this._RequestTaskRunning = true;
            try
            {
                DigitalStromRequest request;
                // With no connection, all pending commands, including dimming steps, are thrown
                // away, as the log line announces.
                if (this._DigitalStrom == null || !this.IsConnected(nameof(RequestSendTaskFunction)))
                {
                    this.PrintToDebugSp("Not connected to server - commands will not be queued.", true, false);

                    while (this._Requests.TryDequeue(out request))
                    {
                    }
                    this._RequestTaskRunning = false;
                    return;
                }

                while (this._Requests.TryDequeue(out request))
                {
                    // If CheckQuitProcessing reports true, this request and all queued ones are
                    // dropped.
                    if (this.CheckQuitProcessing())
                    {
                        this.PrintToDebugSp("Not connected to server - command will not be queued.", true, false);

                        while (this._Requests.TryDequeue(out request))
                        {
                        }
                        break;
                    }

                    this.SendRequest(request);
                }
            }
            catch (Exception ex)
            {
                this.PrintToDebugSp("RequestSendTaskFunction() Exception: " + ex.Message, true, false);
            }
            this._RequestTaskRunning = false;
            // Requests enqueued after the final TryDequeue saw StartRequestTask find the flag
            // still set. This check starts a new task for them once the flag is cleared.
            if (this._Requests.Count > 0)
            {
                this.StartRequestTask();
            }
        }
    }
}

/*
 * Turns writes to shared properties into digitalSTROM commands for single devices, zones and
 * groups. Each handler drops the write while _DriverOn is false, then finds its target. Device
 * handlers cut the property name back to a channel property name and follow _SpName2ChanellName,
 * _ChannelMap and _Property_Channels to a DigitalStromChannel. Zone and group handlers take a zone
 * name or group id from DigitalStromSPNameHelper and look the zone up in _ZoneIds. Scene, value,
 * angle and sensor writes build a DigitalStromRequest and pass it to AddCommandRequest, while
 * increase and decrease writes edit the shared dimming sets under dimmLock and then call
 * StartDimming or CheckStopDimming.
 */
using Sydefen.Communication;
using Sydefen.Communication.TCP;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.DigitalStrom;
using Sydefen.Definitions.DigitalStrom.JSON;
using Sydefen.Definitions.Helper;
using Sydefen.Definitions.Helper.String;
using Sydefen.Definitions.Lighting;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Utils.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Definitions;
using Sydefen.Utils.Conversion;
using Sydefen.Definitions.Sensor;
using Newtonsoft.Json.Linq;
using Sydefen.Communication.HTTP;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Sydefen.Definitions.Communication.TCP;
using Sydefen.Definitions.Datapoint;
using Sydefen.Utils.Network;

namespace Sydefen.ComponentProvider.Components.DigitalStrom
{
    /// <summary>
    /// Digitalstrom Modul ComponentDriver
    /// </summary>
    public partial class DigitalStromComponent : SydefenComponent, IDataConfigAccess
    {
        #region EventHandler

        #region Device
        /// <summary>
        /// Treats the device increase property as a press-and-release button: true starts
        /// increasing the channel's device and false stops it. The property name is cut at its last
        /// '#', so a name such as 'Kitchen Light#Increase' resolves through the channel prefix
        /// 'Kitchen Light'. The name must contain '#': with none, LastIndexOf gives -1 and
        /// Substring throws before any try block is entered.
        /// </summary>
        private void SPHandler_DeviceIncreaseChannelReceived(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // While the driver is off every write is ignored, so nothing is queued and none of the
            // dimming sets change.
            if (_DriverOn == false)
            {
                return;
            }
            String chanellSPName = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#"));
            // Only prefixes registered in _SpName2ChanellName are handled; an unknown prefix ends
            // the handler without a log entry.
            if (_SpName2ChanellName.ContainsKey(chanellSPName))
            {
                String chanellName = _SpName2ChanellName[chanellSPName];

                // Both lookups are checked before indexing: the channel name must map to a key in
                // _ChannelMap, and that key must be present in _Property_Channels.
                if (_ChannelMap.ContainsKey(chanellName) && _Property_Channels.Contains(_ChannelMap[chanellName]))
                {
                    DigitalStromChannel dsChannel = _Property_Channels[_ChannelMap[chanellName]];
                    // A null channel entry ends the handler silently.
                    if (dsChannel == null)
                    {
                        return;
                    }
                    // Only boolean values act as the button state; any other value type is
                    // ignored.
                    if (SydefenValueChecker.IsBoolean(value) == true)
                    {
                        try
                        {
                            if (SydefenValueConverter.ConvertToBooleanDotNetType(value) == true)
                            {
                                // dimmLock is taken for every change to the four dimming sets in
                                // this file, so the check of one set and the add to the other
                                // happen as one step.
                                lock (dimmLock)
                                {
                                    // A device that is already decreasing is not also put into the
                                    // increase set. Example: device D is in _DevicesToDecrease and
                                    // increase true arrives, so D stays only in the decrease set,
                                    // although StartDimming still runs below.
                                    if (_DevicesToDecrease.Contains(dsChannel.DeviceDSUID) == false)
                                    {
                                        try
                                        {
                                            // Contains before Add keeps each DSUID in the set at
                                            // most once, so repeated true writes add no
                                            // duplicates.
                                            if (_DevicesToIncrease.Contains(dsChannel.DeviceDSUID) == false)
                                            {
                                                _DevicesToIncrease.Add(dsChannel.DeviceDSUID);
                                            }
                                        }
                                        catch { }
                                    }
                                }
                                // StartDimming is called after the lock is released, on every true
                                // write, whether or not the device was added.
                                StartDimming();
                            }
                            else
                            {
                                lock (dimmLock)
                                {
                                    try
                                    {
                                        // Release only removes the device from the increase set. A
                                        // device that is decreasing is left alone, so an increase
                                        // false cannot stop a decrease.
                                        if (_DevicesToIncrease.Contains(dsChannel.DeviceDSUID) == true)
                                        {
                                            _DevicesToIncrease.Remove(dsChannel.DeviceDSUID);
                                        }
                                    }
                                    catch { }
                                }
                                // CheckStopDimming runs after every release, also outside the
                                // lock.
                                CheckStopDimming();
                            }
                        }
                        catch (Exception ex)
                        {
                            SimpleTrace.Error("DigitalStrom SPHandler_DeviceIncreaseChannelReceived Error:" + Environment.NewLine + ex.Message);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Mirror of the increase handler with the two sets swapped. True puts the device into
        /// _DevicesToDecrease unless it is already increasing, and false removes it from
        /// _DevicesToDecrease only.
        /// </summary>
        private void SPHandler_DeviceDecreaseChannelReceived(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false)
            {
                return;
            }
            // Same name rule as the increase handler: the channel prefix is everything before the
            // last '#', and the name must contain one.
            String chanellSPName = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#"));
            if (_SpName2ChanellName.ContainsKey(chanellSPName))
            {
                String chanellName = _SpName2ChanellName[chanellSPName];

                if (_ChannelMap.ContainsKey(chanellName) && _Property_Channels.Contains(_ChannelMap[chanellName]))
                {
                    // The key from _ChannelMap indexes _Property_Channels to get the channel, and
                    // the channel supplies the device DSUID used below.
                    DigitalStromChannel dsChannel = _Property_Channels[_ChannelMap[chanellName]];
                    if (dsChannel == null)
                    {
                        return;
                    }
                    if (SydefenValueChecker.IsBoolean(value) == true)
                    {
                        try
                        {
                            if (SydefenValueConverter.ConvertToBooleanDotNetType(value) == true)
                            {
                                lock (dimmLock)
                                {
                                    // Checking the increase set first means these two handlers
                                    // never put one device into both sets.
                                    if (_DevicesToIncrease.Contains(dsChannel.DeviceDSUID) == false)
                                    {
                                        try
                                        {
                                            if (_DevicesToDecrease.Contains(dsChannel.DeviceDSUID) == false)
                                            {
                                                _DevicesToDecrease.Add(dsChannel.DeviceDSUID);
                                            }
                                        }
                                        catch { }
                                    }
                                }
                                // Called outside the lock on every true write, as in the increase
                                // handler.
                                StartDimming();
                            }
                            else
                            {
                                lock (dimmLock)
                                {
                                    try
                                    {
                                        // Only the decrease set is touched, so a decrease false
                                        // leaves an ongoing increase running.
                                        if (_DevicesToDecrease.Contains(dsChannel.DeviceDSUID) == true)
                                        {
                                            _DevicesToDecrease.Remove(dsChannel.DeviceDSUID);
                                        }
                                    }
                                    catch { }
                                }
                                // CheckStopDimming runs after each release.
                                CheckStopDimming();
                            }
                        }
                        catch (Exception ex)
                        {
                            SimpleTrace.Error("DigitalStrom SPHandler_DeviceDecreaseChannelReceived Error:" + Environment.NewLine + ex.Message);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Saves the device's current state as the scene whose number is the written numeric value.
        /// Unlike the specific-scene handlers, the scene number comes from the value, not from the
        /// property name.
        /// </summary>
        private void SPHandler_DeviceSaveSceneChannelReceived(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false)
            {
                return;
            }
            String chanellSPName = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#"));
            if (_SpName2ChanellName.ContainsKey(chanellSPName))
            {
                String chanellName = _SpName2ChanellName[chanellSPName];

                if (_ChannelMap.ContainsKey(chanellName) && _Property_Channels.Contains(_ChannelMap[chanellName]))
                {
                    DigitalStromChannel dsChannel = _Property_Channels[_ChannelMap[chanellName]];
                    if (dsChannel == null)
                    {
                        return;
                    }
                    // Non-numeric writes are ignored without a log entry.
                    if (SydefenValueChecker.IsNumeric(value) == true)
                    {
                        try
                        {
                            // The value is converted to Int32 and cast to Byte, so the scene
                            // number is carried in the request as a single byte.
                            Byte sceneId = (Byte)SydefenValueConverter.ConvertToInt32(value).Value;

                            // The request carries only the request type, the device DSUID and the
                            // scene id. These handlers only queue it, and AddCommandRequest takes
                            // it from here.
                            DigitalStromRequest dsReq = new DigitalStromRequest();
                            dsReq.requestType = DigitalStromRequestTypes.DEVICE_SAVE_SCENE;
                            dsReq.DeviceDsuid = dsChannel.DeviceDSUID;
                            dsReq.SceneId = sceneId;

                            AddCommandRequest(dsReq);

                        }
                        catch (Exception ex)
                        {
                            SimpleTrace.Error("DigitalStrom SPHandler_DeviceSaveSceneChannelReceived Error:" + Environment.NewLine + ex.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same lookup and conversion as the device save handler, but queues DEVICE_UNDO_SCENE for
        /// the scene number in the value.
        /// </summary>
        private void SPHandler_DeviceUndoSceneChannelReceived(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false)
            {
                return;
            }
            String chanellSPName = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#"));
            if (_SpName2ChanellName.ContainsKey(chanellSPName))
            {
                String chanellName = _SpName2ChanellName[chanellSPName];

                if (_ChannelMap.ContainsKey(chanellName) && _Property_Channels.Contains(_ChannelMap[chanellName]))
                {
                    DigitalStromChannel dsChannel = _Property_Channels[_ChannelMap[chanellName]];
                    if (dsChannel == null)
                    {
                        return;
                    }
                    if (SydefenValueChecker.IsNumeric(value) == true)
                    {
                        try
                        {
                            // The scene number comes from the value, as in the save handler.
                            Byte sceneId = (Byte)SydefenValueConverter.ConvertToInt32(value).Value;

                            DigitalStromRequest dsReq = new DigitalStromRequest();
                            dsReq.requestType = DigitalStromRequestTypes.DEVICE_UNDO_SCENE;
                            dsReq.DeviceDsuid = dsChannel.DeviceDSUID;
                            dsReq.SceneId = sceneId;

                            AddCommandRequest(dsReq);

                        }
                        catch (Exception ex)
                        {
                            SimpleTrace.Error("DigitalStrom SPHandler_DeviceUndoSceneChannelReceived Error:" + Environment.NewLine + ex.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same as the device save and undo handlers but queues DEVICE_CALL_SCENE; the three
        /// handlers differ only in requestType.
        /// </summary>
        private void SPHandler_DeviceCallSceneChannelReceived(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false)
            {
                return;
            }
            String chanellSPName = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#"));
            if (_SpName2ChanellName.ContainsKey(chanellSPName))
            {
                String chanellName = _SpName2ChanellName[chanellSPName];

                if (_ChannelMap.ContainsKey(chanellName) && _Property_Channels.Contains(_ChannelMap[chanellName]))
                {
                    DigitalStromChannel dsChannel = _Property_Channels[_ChannelMap[chanellName]];
                    if (dsChannel == null)
                    {
                        return;
                    }
                    if (SydefenValueChecker.IsNumeric(value) == true)
                    {
                        try
                        {
                            // The numeric value again becomes the scene number as a byte.
                            Byte sceneId = (Byte)SydefenValueConverter.ConvertToInt32(value).Value;

                            DigitalStromRequest dsReq = new DigitalStromRequest();
                            dsReq.requestType = DigitalStromRequestTypes.DEVICE_CALL_SCENE;
                            dsReq.DeviceDsuid = dsChannel.DeviceDSUID;
                            dsReq.SceneId = sceneId;

                            AddCommandRequest(dsReq);

                        }
                        catch (Exception ex)
                        {
                            SimpleTrace.Error("DigitalStrom SPHandler_DeviceCallSceneChannelReceived Error:" + Environment.NewLine + ex.Message);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Handles one button per scene: the scene number is read from the property's own name, and
        /// the written value is only a trigger. A true write saves that scene on the channel's
        /// device, and false is ignored.
        /// </summary>
        private void SPHandler_DeviceSaveSpecificScene(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false)
            {
                return;
            }
            if (SydefenValueChecker.IsBoolean(value) == true)
            {
                try
                {
                    // Here the channel prefix is cut at "#SaveSpecificScenes", not at the last
                    // '#'. For this handler the property name must contain that marker, followed
                    // by the scene part.
                    String chanellSPName = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#SaveSpecificScenes"));
                    // If the prefix is not a known channel, nothing happens and nothing is logged.
                    if (_SpName2ChanellName.ContainsKey(chanellSPName))
                    {
                        String chanellName = _SpName2ChanellName[chanellSPName];

                        if (_ChannelMap.ContainsKey(chanellName) && _Property_Channels.Contains(_ChannelMap[chanellName]))
                        {
                            DigitalStromChannel dsChannel = _Property_Channels[_ChannelMap[chanellName]];
                            if (dsChannel == null)
                            {
                                return;
                            }
                            // Only true triggers the save. A false write passes every lookup above
                            // and then does nothing.
                            if (SydefenValueConverter.ConvertToBooleanDotNetType(value) == true)
                            {
                                try
                                {
                                    // The scene number is the second word of the last '#' segment.
                                    // Example: a last segment 'Scene 12' splits on ' ' into
                                    // ['Scene', '12'], and scene 12 is saved. The segment must
                                    // contain a space, or tmpSplitName[1] throws and the inner
                                    // catch logs it.
                                    String[] tmpSplitName = sharedProperty.Name.Split('#');
                                    tmpSplitName = tmpSplitName[tmpSplitName.Length - 1].Split(' ');
                                    Byte sceneId = 0;
                                    // Byte.TryParse skips the request when the word is not a
                                    // number from 0 to 255, for example '256' or 'x'. In that case
                                    // nothing is logged.
                                    if (Byte.TryParse(tmpSplitName[1], out sceneId))
                                    {

                                        DigitalStromRequest dsReq = new DigitalStromRequest();
                                        dsReq.requestType = DigitalStromRequestTypes.DEVICE_SAVE_SCENE;
                                        dsReq.DeviceDsuid = dsChannel.DeviceDSUID;
                                        dsReq.SceneId = sceneId;

                                        AddCommandRequest(dsReq);
                                    }

                                }
                                catch (Exception ex)
                                {
                                    SimpleTrace.Error("DigitalStrom SPHandler_DeviceSaveSpecificScene Error:" + Environment.NewLine + ex.Message);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The outer catch covers the Substring above, which throws when the name does
                    // not contain '#SaveSpecificScenes'.
                    SimpleTrace.Error("DigitalStrom SPHandler_DeviceSaveSpecificScene Error:" + Environment.NewLine + ex.Message);
                }
            }
        }

        /// <summary>
        /// Like the save variant, it takes the scene number from the property name, but both values
        /// act: true calls the scene and false undoes it.
        /// </summary>
        private void SPHandler_DeviceCallSpecificScene(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false)
            {
                return;
            }
            if (SydefenValueChecker.IsBoolean(value) == true)
            {
                try
                {
                    // The prefix is cut at '#CallSpecificScenes'. The name must contain that
                    // marker, or Substring throws into the outer catch.
                    String chanellSPName = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#CallSpecificScenes"));
                    if (_SpName2ChanellName.ContainsKey(chanellSPName))
                    {
                        String chanellName = _SpName2ChanellName[chanellSPName];

                        if (_ChannelMap.ContainsKey(chanellName) && _Property_Channels.Contains(_ChannelMap[chanellName]))
                        {
                            DigitalStromChannel dsChannel = _Property_Channels[_ChannelMap[chanellName]];
                            if (dsChannel == null)
                            {
                                return;
                            }
                            // The block after this line is only a scope, not a condition, so both
                            // true and false reach the request.
                            Boolean callScene = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                            {
                                try
                                {
                                    // The scene number is parsed from the second word of the last
                                    // '#' segment, as in the device save variant.
                                    String[] tmpSplitName = sharedProperty.Name.Split('#');
                                    tmpSplitName = tmpSplitName[tmpSplitName.Length - 1].Split(' ');
                                    Byte sceneId = 0;
                                    if (Byte.TryParse(tmpSplitName[1], out sceneId))
                                    {

                                        DigitalStromRequest dsReq = new DigitalStromRequest();
                                        // Example: writing false to a property whose last segment
                                        // is 'Scene 5' queues DEVICE_UNDO_SCENE with SceneId 5,
                                        // and writing true queues DEVICE_CALL_SCENE.
                                        if (callScene == true)
                                        {
                                            dsReq.requestType = DigitalStromRequestTypes.DEVICE_CALL_SCENE;
                                        }
                                        else
                                        {
                                            dsReq.requestType = DigitalStromRequestTypes.DEVICE_UNDO_SCENE;
                                        }
                                        dsReq.DeviceDsuid = dsChannel.DeviceDSUID;
                                        dsReq.SceneId = sceneId;

                                        AddCommandRequest(dsReq);
                                    }

                                }
                                catch (Exception ex)
                                {
                                    SimpleTrace.Error("DigitalStrom SPHandler_DeviceCallSpecificScene Error:" + Environment.NewLine + ex.Message);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("DigitalStrom SPHandler_DeviceCallSpecificScene Error:" + Environment.NewLine + ex.Message);
                }
            }
        }

        /// <summary>
        /// Sends a numeric write as a sensor value to the zone and group of a channel. Unlike the
        /// device handlers, the full property name is the key in _SpName2ChanellName, with no '#'
        /// suffix cut off.
        /// </summary>
        private void SPHandler_ZoneGroupSensorSetValueChannelReceived(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false)
            {
                return;
            }
            if (_SpName2ChanellName.ContainsKey(sharedProperty.Name))
            {
                String chanellName = _SpName2ChanellName[sharedProperty.Name];

                if (_ChannelMap.ContainsKey(chanellName) && _Property_Channels.Contains(_ChannelMap[chanellName]))
                {
                    DigitalStromChannel dsChannel = _Property_Channels[_ChannelMap[chanellName]];
                    if (dsChannel == null)
                    {
                        return;
                    }
                    // Non-numeric values are ignored.
                    if (SydefenValueChecker.IsNumeric(value) == true)
                    {
                        try
                        {
                            // A channel with no sensor types produces no request, because
                            // SensorTypes[0] names the sensor being set.
                            if (dsChannel.SensorTypes.Count > 0)
                            {
                                // Arbeit braucht die Werte als Short aber richtigerweise müsste es ein Floatwert sein laut
                                // https://developer.digitalstrom.org/Architecture/ds-basics.pdf Seite 14
                                // Somit wird ein Float an den JSON aufruf übergeben aber in der Library als short geparsed
                                // Somit benutzen wir auch Floats
                                float tmpValue = Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));

                                DigitalStromRequest dsReq = new DigitalStromRequest();
                                dsReq.requestType = DigitalStromRequestTypes.ZoneGroupSensorSetValue;
                                // The zone comes from the channel itself, not from _ZoneIds.
                                dsReq.ZoneId = dsChannel.ZoneId;
                                // GroupId stays -1 when the channel has no groups. Otherwise it is
                                // the key of the first entry in the enumeration order of Groups,
                                // and any further groups are not addressed.
                                dsReq.GroupId = -1;
                                if (dsChannel.Groups.Count > 0)
                                {
                                    var tmpPair = dsChannel.Groups.ElementAt(0);
                                    dsReq.GroupId = (Int32)tmpPair.Key;
                                }
                                // Only the first sensor type is set, even when the channel lists
                                // several.
                                dsReq.SensorType = dsChannel.SensorTypes[0];
                                dsReq.Value = tmpValue;

                                AddCommandRequest(dsReq);
                            }
                        }
                        catch (Exception ex)
                        {
                            SimpleTrace.Error("DigitalStrom SPHandler_DeviceSetValueChannelReceived Error:" + Environment.NewLine + ex.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The written value is not inspected. Any write, of any type, to a registered channel's
        /// property starts a scene-value update for that channel's device.
        /// </summary>
        private void SPHandler_DeviceUpdateSceneValuesReceived(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false)
            {
                return;
            }
            // Same name rule as the other device handlers: the prefix before the last '#' selects
            // the channel.
            String chanellSPName = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#"));
            if (_SpName2ChanellName.ContainsKey(chanellSPName))
            {
                String chanellName = _SpName2ChanellName[chanellSPName];

                if (_ChannelMap.ContainsKey(chanellName) && _Property_Channels.Contains(_ChannelMap[chanellName]))
                {
                    DigitalStromChannel dsChannel = _Property_Channels[_ChannelMap[chanellName]];
                    if (dsChannel == null)
                    {
                        return;
                    }
                    // A debug line naming the channel is printed before the update task starts.
                    PrintToDebugSp("SPHandler_DeviceUpdateSceneValuesReceived() triggered for device " + chanellName, false, true);
                    StartUpdateSceneValuesTask(dsChannel.DeviceDSUID);
                }
            }
        }

        /// <summary>
        /// Converts a numeric write to Int32 and queues it as DEVICE_SET_VALUE for the channel's
        /// device.
        /// </summary>
        private void SPHandler_DeviceSetValueChannelReceived(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false)
            {
                return;
            }
            String chanellSPName = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#"));
            if (_SpName2ChanellName.ContainsKey(chanellSPName))
            {
                String chanellName = _SpName2ChanellName[chanellSPName];

                if (_ChannelMap.ContainsKey(chanellName) && _Property_Channels.Contains(_ChannelMap[chanellName]))
                {
                    DigitalStromChannel dsChannel = _Property_Channels[_ChannelMap[chanellName]];
                    if (dsChannel == null)
                    {
                        return;
                    }
                    if (SydefenValueChecker.IsNumeric(value) == true)
                    {
                        try
                        {
                            // The converted number is passed unchanged as the request's Value.
                            Int32 DimmValue = SydefenValueConverter.ConvertToInt32(value).Value;

                            DigitalStromRequest dsReq = new DigitalStromRequest();
                            dsReq.requestType = DigitalStromRequestTypes.DEVICE_SET_VALUE;
                            dsReq.DeviceDsuid = dsChannel.DeviceDSUID;
                            dsReq.Value = DimmValue;

                            AddCommandRequest(dsReq);

                        }
                        catch (Exception ex)
                        {
                            SimpleTrace.Error("DigitalStrom SPHandler_DeviceSetValueChannelReceived Error:" + Environment.NewLine + ex.Message);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Queues DEVICE_SET_ANGLE for the channel's device. The value goes through
        /// ConvertToByteDotNetType and then Convert.ToByte, so it is sent as a byte.
        /// </summary>
        private void SPHandler_DeviceSetAngleChannelReceived(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false)
            {
                return;
            }
            String chanellSPName = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#"));
            if (_SpName2ChanellName.ContainsKey(chanellSPName))
            {
                String chanellName = _SpName2ChanellName[chanellSPName];

                if (_ChannelMap.ContainsKey(chanellName) && _Property_Channels.Contains(_ChannelMap[chanellName]))
                {
                    DigitalStromChannel dsChannel = _Property_Channels[_ChannelMap[chanellName]];
                    if (dsChannel == null)
                    {
                        return;
                    }
                    // Only numeric writes are handled; a conversion failure inside the try is
                    // logged.
                    if (SydefenValueChecker.IsNumeric(value) == true)
                    {
                        try
                        {
                            Byte DimmAngle = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));

                            DigitalStromRequest dsReq = new DigitalStromRequest();
                            dsReq.requestType = DigitalStromRequestTypes.DEVICE_SET_ANGLE;
                            dsReq.DeviceDsuid = dsChannel.DeviceDSUID;
                            dsReq.Value = DimmAngle;

                            AddCommandRequest(dsReq);

                        }
                        catch (Exception ex)
                        {
                            SimpleTrace.Error("DigitalStrom SPHandler_DeviceSetAngleChannelReceived Error:" + Environment.NewLine + ex.Message);
                        }
                    }
                }
            }
        }
        #endregion
        #region Zones
        /// <summary>
        /// Zone handlers find their target from the property name through DigitalStromSPNameHelper
        /// and _ZoneIds instead of the channel maps. A zone name missing from _ZoneIds leaves
        /// zoneId at -1, and the request is still queued with that id.
        /// </summary>
        private void SPHandler_ZoneSaveSceneChannelReceived(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false)
            {
                return;
            }

            // The zone is resolved before the value is checked, so the lookup also runs for values
            // that are then ignored.
            String zoneName = DigitalStromSPNameHelper.GetZoneNameFromSpName(sharedProperty.Name);
            Int32 zoneId = -1;
            if (_ZoneIds.ContainsKey(zoneName))
            {
                zoneId = _ZoneIds[zoneName];
            }

            if (SydefenValueChecker.IsNumeric(value) == true)
            {
                try
                {
                    // The scene number comes from the value, cast to a byte as in the device scene
                    // handlers.
                    Byte sceneId = (Byte)SydefenValueConverter.ConvertToInt32(value).Value;

                    DigitalStromRequest dsReq = new DigitalStromRequest();
                    dsReq.requestType = DigitalStromRequestTypes.ZONE_SAVE_SCENE;
                    dsReq.ZoneId = zoneId;
                    dsReq.SceneId = sceneId;

                    AddCommandRequest(dsReq);

                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("DigitalStrom SPHandler_ZoneSaveSceneChannelReceived Error:" + Environment.NewLine + ex.Message);
                }
            }
        }

        /// <summary>
        /// Same as the zone save handler, but queues ZONE_UNDO_SCENE; the scene number again comes
        /// from the value.
        /// </summary>
        private void SPHandler_ZoneUndoSceneChannelReceived(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false)
            {
                return;
            }

            // Zone resolution as in the zone save handler, with -1 for an unknown zone name.
            String zoneName = DigitalStromSPNameHelper.GetZoneNameFromSpName(sharedProperty.Name);
            Int32 zoneId = -1;
            if (_ZoneIds.ContainsKey(zoneName))
            {
                zoneId = _ZoneIds[zoneName];
            }

            if (SydefenValueChecker.IsNumeric(value) == true)
            {
                try
                {
                    Byte sceneId = (Byte)SydefenValueConverter.ConvertToInt32(value).Value;

                    DigitalStromRequest dsReq = new DigitalStromRequest();
                    dsReq.requestType = DigitalStromRequestTypes.ZONE_UNDO_SCENE;
                    dsReq.ZoneId = zoneId;
                    dsReq.SceneId = sceneId;

                    AddCommandRequest(dsReq);

                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("DigitalStrom SPHandler_ZoneUndoSceneChannelReceived Error:" + Environment.NewLine + ex.Message);
                }
            }
        }

        /// <summary>
        /// Queues ZONE_CALL_SCENE; apart from requestType it matches the zone save and undo
        /// handlers.
        /// </summary>
        private void SPHandler_ZoneCallSceneChannelReceived(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false)
            {
                return;
            }

            String zoneName = DigitalStromSPNameHelper.GetZoneNameFromSpName(sharedProperty.Name);
            Int32 zoneId = -1;
            if (_ZoneIds.ContainsKey(zoneName))
            {
                zoneId = _ZoneIds[zoneName];
            }

            if (SydefenValueChecker.IsNumeric(value) == true)
            {
                try
                {
                    Byte sceneId = (Byte)SydefenValueConverter.ConvertToInt32(value).Value;

                    DigitalStromRequest dsReq = new DigitalStromRequest();
                    dsReq.requestType = DigitalStromRequestTypes.ZONE_CALL_SCENE;
                    dsReq.ZoneId = zoneId;
                    dsReq.SceneId = sceneId;

                    AddCommandRequest(dsReq);

                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("DigitalStrom SPHandler_ZoneCallSceneChannelReceived Error:" + Environment.NewLine + ex.Message);
                }
            }
        }

        /// <summary>
        /// Zone counterpart of the device set-value handler: the numeric write becomes an Int32
        /// Value for ZONE_SET_VALUE on the resolved zone id.
        /// </summary>
        private void SPHandler_ZoneSetValueChannelReceived(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false)
            {
                return;
            }

            String zoneName = DigitalStromSPNameHelper.GetZoneNameFromSpName(sharedProperty.Name);
            Int32 zoneId = -1;
            if (_ZoneIds.ContainsKey(zoneName))
            {
                zoneId = _ZoneIds[zoneName];
            }

            if (SydefenValueChecker.IsNumeric(value) == true)
            {
                try
                {
                    // No range is applied here; the converted number goes into the request as it
                    // is.
                    Int32 DimmValue = SydefenValueConverter.ConvertToInt32(value).Value;

                    DigitalStromRequest dsReq = new DigitalStromRequest();
                    dsReq.requestType = DigitalStromRequestTypes.ZONE_SET_VALUE;
                    dsReq.ZoneId = zoneId;
                    dsReq.Value = DimmValue;

                    AddCommandRequest(dsReq);

                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("DigitalStrom SPHandler_ZoneSetValueChannelReceived Error:" + Environment.NewLine + ex.Message);
                }
            }
        }

        /// <summary>
        /// Zone version of the device increase handler, keyed by zone id in _ZonesToIncrease and
        /// _ZonesToDecrease instead of device DSUIDs. An unknown zone name still enters the sets as
        /// -1.
        /// </summary>
        private void SPHandler_ZoneIncreaseChannelReceived(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false)
            {
                return;
            }

            String zoneName = DigitalStromSPNameHelper.GetZoneNameFromSpName(sharedProperty.Name);
            Int32 zoneId = -1;
            if (_ZoneIds.ContainsKey(zoneName))
            {
                zoneId = _ZoneIds[zoneName];
            }

            if (SydefenValueChecker.IsBoolean(value) == true)
            {
                try
                {
                    // True is the press, and false is the release.
                    if (SydefenValueConverter.ConvertToBooleanDotNetType(value) == true)
                    {
                        lock (dimmLock)
                        {
                            // As for devices, a zone that is already decreasing is not added to
                            // the increase set, so these handlers put a zone id into at most one
                            // of the two sets.
                            if (_ZonesToDecrease.Contains(zoneId) == false)
                            {
                                try
                                {
                                    if (_ZonesToIncrease.Contains(zoneId) == false)
                                    {
                                        _ZonesToIncrease.Add(zoneId);
                                    }
                                }
                                catch { }
                            }
                        }
                        // Called outside the lock on every true write, whether or not the zone was
                        // added.
                        StartDimming();
                    }
                    else
                    {
                        lock (dimmLock)
                        {
                            try
                            {
                                // Release only removes the zone from the increase set, so a
                                // running decrease is not stopped here.
                                if (_ZonesToIncrease.Contains(zoneId) == true)
                                {
                                    _ZonesToIncrease.Remove(zoneId);
                                }
                            }
                            catch { }
                        }
                        // CheckStopDimming runs after every release, also outside the lock.
                        CheckStopDimming();
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("DigitalStrom SPHandler_ZoneIncreaseChannelReceived Error:" + Environment.NewLine + ex.Message);
                }
            }
        }


        /// <summary>
        /// Mirror of the zone increase handler: true adds the zone id to _ZonesToDecrease unless
        /// the zone is increasing, and false removes it from _ZonesToDecrease only, then
        /// CheckStopDimming runs.
        /// </summary>
        private void SPHandler_ZoneDecreaseChannelReceived(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false)
            {
                return;
            }

            String zoneName = DigitalStromSPNameHelper.GetZoneNameFromSpName(sharedProperty.Name);
            Int32 zoneId = -1;
            if (_ZoneIds.ContainsKey(zoneName))
            {
                zoneId = _ZoneIds[zoneName];
            }

            if (SydefenValueChecker.IsBoolean(value) == true)
            {
                try
                {
                    if (SydefenValueConverter.ConvertToBooleanDotNetType(value) == true)
                    {
                        lock (dimmLock)
                        {
                            // The check of the opposite set keeps one zone from dimming both ways
                            // through these handlers.
                            if (_ZonesToIncrease.Contains(zoneId) == false)
                            {
                                try
                                {
                                    if (_ZonesToDecrease.Contains(zoneId) == false)
                                    {
                                        _ZonesToDecrease.Add(zoneId);
                                    }
                                }
                                catch { }
                            }
                        }
                        StartDimming();
                    }
                    else
                    {
                        lock (dimmLock)
                        {
                            try
                            {
                                if (_ZonesToDecrease.Contains(zoneId) == true)
                                {
                                    _ZonesToDecrease.Remove(zoneId);
                                }
                            }
                            catch { }
                        }
                        CheckStopDimming();
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("DigitalStrom SPHandler_ZoneDecreaseChannelReceived Error:" + Environment.NewLine + ex.Message);
                }
            }
        }


        /// <summary>
        /// The zone comes from DigitalStromSPNameHelper, and the scene number comes from the last
        /// '#' segment of the name, as in the device specific-scene handlers. Only true writes
        /// save, and false does nothing. No marker such as '#SaveSpecificScenes' is required in the
        /// name here.
        /// </summary>
        private void SPHandler_ZoneSaveSpecificScene(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false)
            {
                return;
            }

            String zoneName = DigitalStromSPNameHelper.GetZoneNameFromSpName(sharedProperty.Name);
            Int32 zoneId = -1;
            if (_ZoneIds.ContainsKey(zoneName))
            {
                zoneId = _ZoneIds[zoneName];
            }

            if (SydefenValueChecker.IsBoolean(value) == true)
            {
                try
                {
                    if (SydefenValueConverter.ConvertToBooleanDotNetType(value) == true)
                    {
                        try
                        {
                            // Example: a last segment 'Scene 3' yields ZONE_SAVE_SCENE with
                            // SceneId 3. A segment without a space throws on index 1, and the
                            // inner catch logs it.
                            String[] tmpSplitName = sharedProperty.Name.Split('#');
                            tmpSplitName = tmpSplitName[tmpSplitName.Length - 1].Split(' ');
                            Byte sceneId = 0;
                            // A word that is not a number from 0 to 255 skips the request without
                            // a log entry.
                            if (Byte.TryParse(tmpSplitName[1], out sceneId))
                            {

                                DigitalStromRequest dsReq = new DigitalStromRequest();
                                dsReq.requestType = DigitalStromRequestTypes.ZONE_SAVE_SCENE;
                                dsReq.ZoneId = zoneId;
                                dsReq.SceneId = sceneId;

                                AddCommandRequest(dsReq);
                            }

                        }
                        catch (Exception ex)
                        {
                            SimpleTrace.Error("DigitalStrom SPHandler_ZoneSaveSpecificScene Error:" + Environment.NewLine + ex.Message);
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("DigitalStrom SPHandler_ZoneSaveSpecificScene Error:" + Environment.NewLine + ex.Message);
                }
            }
        }
        #endregion
        #region Groups

        /// <summary>
        /// Saves a scene for a group within a zone. The group id comes from the name via
        /// GetGroupIdFromSpName, the zone from the name via _ZoneIds, and the scene number from the
        /// second word of the last '#' segment. Only true triggers the save.
        /// </summary>
        private void SPHandler_GroupSaveSpecificScene(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false)
            {
                return;
            }

            // The group id is read before the value is checked and is used as returned; this
            // handler does no lookup of it.
            Int32 groupId = DigitalStromSPNameHelper.GetGroupIdFromSpName(sharedProperty.Name);

            if (SydefenValueChecker.IsBoolean(value) == true)
            {
                try
                {
                    if (SydefenValueConverter.ConvertToBooleanDotNetType(value) == true)
                    {
                        try
                        {
                            // The zone lookup runs only once a true write arrives. An unknown zone
                            // gives ZoneId -1 in the request.
                            String zoneName = DigitalStromSPNameHelper.GetZoneNameFromSpName(sharedProperty.Name);
                            Int32 zoneId = -1;
                            if (_ZoneIds.ContainsKey(zoneName))
                            {
                                zoneId = _ZoneIds[zoneName];
                            }
                            String[] tmpSplitName = sharedProperty.Name.Split('#');
                            tmpSplitName = tmpSplitName[tmpSplitName.Length - 1].Split(' ');
                            Byte sceneId = 0;
                            // TryParse failure skips the request silently, as in the other
                            // specific-scene handlers.
                            if (Byte.TryParse(tmpSplitName[1], out sceneId))
                            {

                                DigitalStromRequest dsReq = new DigitalStromRequest();
                                dsReq.requestType = DigitalStromRequestTypes.GROUP_SAVE_SCENE;
                                dsReq.ZoneId = zoneId;
                                dsReq.GroupId = groupId;
                                dsReq.SceneId = sceneId;

                                AddCommandRequest(dsReq);
                            }

                        }
                        catch (Exception ex)
                        {
                            SimpleTrace.Error("DigitalStrom SPHandler_GroupSaveSpecificScene Error:" + Environment.NewLine + ex.Message);
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("DigitalStrom SPHandler_GroupSaveSpecificScene Error:" + Environment.NewLine + ex.Message);
                }
            }
        }

        /// <summary>
        /// True queues GROUP_CALL_SCENE and false queues GROUP_UNDO_SCENE for the scene named in
        /// the property, with group and zone resolved as in the group save handler.
        /// </summary>
        private void SPHandler_GroupCallSpecificScene(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false)
            {
                return;
            }

            Int32 groupId = DigitalStromSPNameHelper.GetGroupIdFromSpName(sharedProperty.Name);

            if (SydefenValueChecker.IsBoolean(value) == true)
            {
                try
                {
                    // Both values go on to the request: the following block is only a scope, not a
                    // condition.
                    Boolean callScene = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    {
                        try
                        {
                            String zoneName = DigitalStromSPNameHelper.GetZoneNameFromSpName(sharedProperty.Name);
                            Int32 zoneId = -1;
                            if (_ZoneIds.ContainsKey(zoneName))
                            {
                                zoneId = _ZoneIds[zoneName];
                            }
                            // Scene number from the second word of the last '#' segment; a segment
                            // without a space throws into the inner catch.
                            String[] tmpSplitName = sharedProperty.Name.Split('#');
                            tmpSplitName = tmpSplitName[tmpSplitName.Length - 1].Split(' ');
                            Byte sceneId = 0;
                            if (Byte.TryParse(tmpSplitName[1], out sceneId))
                            {

                                DigitalStromRequest dsReq = new DigitalStromRequest();
                                // Example: false written to a property whose last segment is
                                // 'Scene 2' undoes scene 2 for that zone and group.
                                if (callScene == true)
                                {
                                    dsReq.requestType = DigitalStromRequestTypes.GROUP_CALL_SCENE;
                                }
                                else
                                {
                                    dsReq.requestType = DigitalStromRequestTypes.GROUP_UNDO_SCENE;
                                }
                                dsReq.ZoneId = zoneId;
                                dsReq.GroupId = groupId;
                                dsReq.SceneId = sceneId;

                                AddCommandRequest(dsReq);
                            }

                        }
                        catch (Exception ex)
                        {
                            SimpleTrace.Error("DigitalStrom SPHandler_GroupCallSpecificScene Error:" + Environment.NewLine + ex.Message);
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("DigitalStrom SPHandler_GroupCallSpecificScene Error:" + Environment.NewLine + ex.Message);
                }
            }
        }
        #endregion
        #endregion
    }
}

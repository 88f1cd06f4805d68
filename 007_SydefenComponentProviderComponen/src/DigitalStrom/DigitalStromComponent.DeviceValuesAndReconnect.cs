/*
 * Turns digitalSTROM scene calls into values on each channel's shared properties and keeps the
 * server connection alive. On a scene call, SetValueForDevice takes the device's scene value from
 * the two-level cache _SceneValuesByDevice. On a miss it reads value, angle and don't-care mode
 * from the server, then caches and persists the result before pushing on/off, value, angle, scene
 * number and per-scene boolean states to every channel of that device. A cyclic timer handler
 * checks the link through IsConnected, reopens it on failure, reports state changes and, after a
 * reconnect, refreshes device data and queues value requests through UpdateAllDeviceValues.
 * IsConnected is serialized by a lock and forces an apartment-name request once five minutes pass
 * without explicit contact. Three readout timer handlers stop their timer, run one readout and
 * restart it afterwards unless a stop was requested.
 */
namespace Sydefen.ComponentProvider.Components.DigitalStrom
{
     using Sydefen.Component.Attributes;
     using Sydefen.Component.Definitions;
     using Sydefen.Component.Definitions.Communication;
     using Sydefen.Component.Facade;
     using Sydefen.ComponentUtils.DigitalStrom;
     using Sydefen.Definitions.DataPoint;
     using Sydefen.Definitions.DigitalStrom;
     using Sydefen.Layer.Communication.Definitions;
     using Sydefen.Utils;
     using Newtonsoft.Json;
     using System;
     using System.Collections.Generic;
     using System.Net.Sockets;
     using System.Timers;
     using System.Xml.Serialization;

     public partial class DigitalStromComponent : SydefenComponent, IDataConfigAccess
     {
          /// <summary>
          /// Will update all output values of a device
          /// </summary>
          private void SetValueForDevice(string deviceDsuid, int? sceneId, int? undoneScene)
          {
               // Out-parameters of the server reads; they are only meaningful after the matching
               // read call has returned true.
               string responseRaw = null;
               ushort sceneValue = 0;
               short sceneAngle = 0;
               DeviceGetSceneModeResponse sceneModeResponse = null;

               // Default container, used as is only when no cached or read value replaces it;
               // sceneValueReadout decides whether anything below sends it to the outputs.
               SceneValue sceneValueContainer = new SceneValue(0, -1, true);
               bool sceneValueReadout = false;

               // The name is only used in log text, so an unmapped dsuid just logs as "unknown".
               string channelName = "unknown";
               if (MapDsUid2ChannelName.ContainsKey(deviceDsuid))
               {
                    channelName = MapDsUid2ChannelName[deviceDsuid];
               }

               PrintToDebugSp("Device " + channelName + "(" + deviceDsuid + ") Received scene call (Scene=" + sceneId.ToString() + ")", false, true);

               // Per the log message these are increase, decrease and stop calls, which carry no
               // fixed target value, so the call ends before any cache lookup or output update.
               if (sceneId == 11 || sceneId == 12 || sceneId == 15)
               {
                    PrintToDebugSp("Ignore increase/decrease/stop scene value!", false, true);
                    return;
               }

               // With a null scene id nothing is looked up and sceneValueReadout stays false, so
               // no property is written at all, not even the undo property.
               if (sceneId != null)
               {
                    // get 'dont care'-flag and value, angle, ...
                    sceneValueReadout = false;
                    // Cache hit needs both levels: dsuid to per-device dictionary, then scene id
                    // to SceneValue. A hit means no server round trip for this call.
                    if (_SceneValuesByDevice.ContainsKey(deviceDsuid) && _SceneValuesByDevice[deviceDsuid].ContainsKey(sceneId.Value))
                    {
                         sceneValueContainer = _SceneValuesByDevice[deviceDsuid][sceneId.Value];
                         sceneValueReadout = true;
                    }

                    if (!sceneValueReadout)
                    {
                         PrintToDebugSp("Device " + channelName + "(" + deviceDsuid + ") don't have the scene value - have to read...", false, true);
                         // With reading disabled, sceneValueReadout stays false and the method
                         // ends without touching any output.
                         if (!_ReadUnknownSceneValues)
                         {
                              PrintToDebugSp("Read unknown scene values is deactivated by the user.", false, true);
                         }
                         else
                         {
                              // Local to this call and keyed by the device dsuid, so it holds at
                              // most one entry: the first channel of the device whose value and
                              // mode reads both succeed fills it, and later channels of the same
                              // device reuse it instead of reading again.
                              Dictionary<string, SceneValue> resultSceneValueDictionary = new Dictionary<string, SceneValue>();
                              // Every channel belonging to the device is visited; a device can
                              // have several channels, for example in different zones.
                              foreach (DigitalStromChannel hwChannelTmpChannel in _Property_Channels.Values)
                              {
                                   if (hwChannelTmpChannel.DeviceDSUID == deviceDsuid)
                                   {
                                        bool isOFF = false;

                                        // A device with no entry in OutputModes counts as having
                                        // an output, so its scene value is read.
                                        if (OutputModes.ContainsKey(deviceDsuid))
                                        {
                                             isOFF = (OutputModes[deviceDsuid] == (int)EDigitalStromOutputMode.None);
                                        }

                                        // Devices whose output mode is None have no output to
                                        // drive, so no server request is made for them.
                                        if (isOFF)
                                        {
                                             PrintToDebugSp("Device " + channelName + "(" + deviceDsuid + ") has output mode set to 0 - no output -> don't read scene value.", false, true);
                                        }
                                        else
                                        {
                                             // If an earlier channel's read failed, the dictionary
                                             // is still empty and this channel tries the read
                                             // again.
                                             if (!resultSceneValueDictionary.ContainsKey(deviceDsuid))
                                             {
                                                  // Presence comes from the channel unless
                                                  // DevicePresence has an entry for the device, which
                                                  // then wins.
                                                  bool devicePresent = hwChannelTmpChannel.Present;
                                                  if (DevicePresence.ContainsKey(deviceDsuid))
                                                  {
                                                       devicePresent = DevicePresence[deviceDsuid];
                                                  }

                                                  if (devicePresent)
                                                  {
                                                       // Start tick for the elapsed milliseconds shown in
                                                       // the log lines below.
                                                       int timeCheckStart = Environment.TickCount;

                                                       // The scene id is passed as a byte; on success
                                                       // sceneValue and sceneAngle hold the device's stored
                                                       // values for that scene.
                                                       if (_DigitalStrom.Device_GetSceneValue(deviceDsuid, (byte)sceneId.Value, out sceneValue, out sceneAngle, out responseRaw))
                                                       {
                                                            PrintToDebugSp("Device " + channelName + "(" + deviceDsuid + ") Got scene value in " + (Environment.TickCount - timeCheckStart).ToString() + "ms. Response: " + responseRaw, false, true);
                                                            sceneValueContainer.value = sceneValue;
                                                            // dontCare keeps its default of true unless the
                                                            // scene-mode read below succeeds and returns data. A
                                                            // value read while the mode read fails is therefore
                                                            // not cached, and the outputs will not follow it
                                                            // for this call.
                                                            sceneValueContainer.angle = sceneAngle;
                                                            // Gates caching: only a read where both value and
                                                            // mode succeeded is stored.
                                                            bool sceneModeRead = false;

                                                            //no dont care flag on device -> get zone scene mode
                                                            if (_DigitalStrom.Device_GetSceneMode(deviceDsuid, (byte)sceneId, out sceneModeResponse, out responseRaw))
                                                            {
                                                                 PrintToDebugSp("Device " + channelName + "(" + deviceDsuid + ") Got scene mode in " + (Environment.TickCount - timeCheckStart).ToString() + "ms. Response: " + responseRaw, false, true);
                                                                 // A successful call still counts as unread when the
                                                                 // response or its Data is null.
                                                                 if (sceneModeResponse != null && sceneModeResponse.Data != null)
                                                                 {
                                                                      sceneValueContainer.dontCare = sceneModeResponse.Data.DontCare;
                                                                      sceneModeRead = true;
                                                                 }
                                                            }
                                                            else
                                                            {
                                                                 PrintToDebugSp("Device " + channelName + "(" + deviceDsuid + ") Error reading scene mode in " + (Environment.TickCount - timeCheckStart).ToString() + "ms. Response: " + responseRaw, false, true);
                                                            }

                                                            // Only a complete read is cached and persisted
                                                            // through RuntimeValuesStore, so the next call for
                                                            // this device and scene takes the cache path and
                                                            // does no server I/O.
                                                            if (sceneModeRead)
                                                            {
                                                                 resultSceneValueDictionary.Add(deviceDsuid, sceneValueContainer);

                                                                 // Store **************************
                                                                 if (!_SceneValuesByDevice.ContainsKey(deviceDsuid))
                                                                 {
                                                                      _SceneValuesByDevice.Add(deviceDsuid, new Dictionary<int, SceneValue>());
                                                                 }

                                                                 // Insert-or-overwrite keeps the store from throwing
                                                                 // on a key that is already present.
                                                                 if (!_SceneValuesByDevice[deviceDsuid].ContainsKey(sceneId.Value))
                                                                 {
                                                                      _SceneValuesByDevice[deviceDsuid].Add(sceneId.Value, sceneValueContainer);
                                                                 }
                                                                 else
                                                                 {
                                                                      _SceneValuesByDevice[deviceDsuid][sceneId.Value] = sceneValueContainer;
                                                                 }

                                                                 RuntimeValuesStore();
                                                            }

                                                            // Set after any successful value read, even when the
                                                            // mode read failed, so the output section below runs
                                                            // for this call.
                                                            sceneValueReadout = true;
                                                       }
                                                       else
                                                       {
                                                            // A failed read leaves sceneValueReadout false
                                                            // unless another channel of the same device succeeds
                                                            // later in the loop.
                                                            PrintToDebugSp("Device " + channelName + "(" + deviceDsuid + ") Reading scene value for zone " + hwChannelTmpChannel.ZoneId + " failed within " + (Environment.TickCount - timeCheckStart).ToString() + "ms. Response: " + responseRaw, true, false);
                                                       }
                                                  }
                                                  else
                                                  {
                                                       // Absent devices are not queried, which avoids a
                                                       // server request that would only time out or fail.
                                                       PrintToDebugSp("Device " + channelName + "(" + deviceDsuid + ") Do not read scene value from (not present) device/channel.", true, false);
                                                  }
                                             }
                                             else
                                             {
                                                  //use the scene value from the other zone and store it
                                                  sceneValueContainer = resultSceneValueDictionary[deviceDsuid];

                                                  // Stores the same container the first channel
                                                  // already cached and persisted, so no second
                                                  // RuntimeValuesStore call is made here.
                                                  if (!_SceneValuesByDevice.ContainsKey(deviceDsuid))
                                                  {
                                                       _SceneValuesByDevice.Add(deviceDsuid, new Dictionary<int, SceneValue>());
                                                  }

                                                  if (!_SceneValuesByDevice[deviceDsuid].ContainsKey(sceneId.Value))
                                                  {
                                                       _SceneValuesByDevice[deviceDsuid].Add(sceneId.Value, sceneValueContainer);
                                                  }
                                                  else
                                                  {
                                                       _SceneValuesByDevice[deviceDsuid][sceneId.Value] = sceneValueContainer;
                                                  }
                                             }
                                        }
                                   }
                              }
                         }
                    }
                    else
                    {
                         // Cache path: no server request; the cached container decides don't-care,
                         // value and angle below.
                         PrintToDebugSp("Device " + channelName + "(" + deviceDsuid + ") Already have the scene value - do not read. (value=" + sceneValueContainer.value.ToString() + ")", false, true);
                    }
               }

               if (sceneValueReadout)
               {
                    // Returns before any property is written, including the undo property, because
                    // a don't-care device keeps its current state.
                    if (sceneValueContainer.dontCare)
                    {
                         //this device ignores the scene - no change of state expected
                         PrintToDebugSp("Device " + channelName + "(" + deviceDsuid + ") has don't care flag set for the scene - do not change output", false, true);
                         return;
                    }

                    // Any value above zero counts as on: value 0 gives false, value 1 or 255 gives
                    // true.
                    bool bOnOff = (sceneValueContainer.value > 0);

                    SharedProperty sp;

                    // All channels of the device get the same scene value, one set of shared
                    // properties per channel.
                    foreach (DigitalStromChannel hwChannelTmpChannel in _Property_Channels.Values)
                    {
                         if (hwChannelTmpChannel.DeviceDSUID == deviceDsuid)
                         {
                              // The undo property is written whenever a non-negative undone scene
                              // is given, even if the scene outputs below are skipped.
                              if (undoneScene != null && undoneScene >= 0)
                              {
                                   sp = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(hwChannelTmpChannel, "_UNDO_SCENE"));
                                   if (sp != null)
                                   {
                                        sp.SendValue(undoneScene);
                                   }
                              }

                              // When the called scene equals the undone scene, only the undo
                              // property is sent. With undoneScene null, Equals is false, so a
                              // normal call always continues here.
                              if (sceneId != null && !sceneId.Equals(undoneScene))
                              {
                                   // on /off

                                   sp = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(hwChannelTmpChannel, "_ON/OFF"));
                                   // Channels without the named shared property are skipped
                                   // silently; the same null check applies to every property
                                   // below.
                                   if (sp != null)
                                   {
                                        sp.SendValue(new DataPointBooleanValue(bOnOff));
                                   }

                                   //value
                                   sp = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(hwChannelTmpChannel, "_VALUE"));
                                   if (sp != null)
                                   {
                                        // The raw scene value is sent unchanged; bOnOff above is
                                        // just its greater-than-zero view.
                                        sp.SendValue(sceneValueContainer.value);
                                   }

                                   //angle
                                   if (hwChannelTmpChannel.Groups.ContainsKey(2))
                                   {
                                        // Only channels whose Groups contain key 2 get an angle
                                        // written.
                                        sp = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(hwChannelTmpChannel, "_ANGLE"));

                                        if (sp != null)
                                        {
                                             sp.SendValue(sceneValueContainer.angle);
                                        }
                                   }

                                   //Scene Call - "as is" (scene number received) - out only
                                   sp = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(hwChannelTmpChannel, "_CALL_SCENE_OUT"));
                                   // The out-only property always mirrors the received scene
                                   // number.
                                   sp?.SendValue(sceneId);

                                   //Scene Call - not recommended - bidirectional - changing causes scene call
                                   if (_Property_ReflectStateOnBidirectionalDatapoints)
                                   {
                                        // The bidirectional scene property is written only while
                                        // the reflect-state option is on.
                                        sp = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(hwChannelTmpChannel, "_CALL_SCENE"));
                                        sp?.SendValue(sceneId);
                                   }

                                   //Send the true/false state for all scene numbers...
                                   for (byte i = 0; i <= (byte)127; i++)
                                   {
                                        // Exactly one scene index in 0 to 127 is true when sceneId
                                        // lies in that range; all others are false.
                                        bool currentBoolValue = (i == sceneId);

                                        sp = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetDeviceSceneStateSpNameFromChannelName(hwChannelTmpChannel, i));
                                        if (sp != null)
                                        {
                                             bool sendValue = false;
                                             // _LastSceneSpValues remembers the last state per
                                             // shared-property id so that unchanged states are not
                                             // sent again. The first time a property is seen, its
                                             // state is always sent.
                                             if (!_LastSceneSpValues.ContainsKey(sp.SPID.ID))
                                             {
                                                  //first message
                                                  sendValue = true;
                                                  _LastSceneSpValues.Add(sp.SPID.ID, currentBoolValue);
                                             }
                                             else
                                             {
                                                  // A changed state is sent unless the
                                                  // clear-only-on-undo rule below suppresses it.
                                                  if (_LastSceneSpValues[sp.SPID.ID] != currentBoolValue)
                                                  {
                                                       //changed value -> sending
                                                       sendValue = true;
                                                  }

                                                  // With clear-only-on-undo on and no undo, false
                                                  // states are not remembered, so a remembered true
                                                  // survives. For example, scene 5 then scene 6 leaves
                                                  // scene 5 remembered true, and a later undo call
                                                  // finds it changed to false and sends it.
                                                  if (currentBoolValue || !_Property_ClearScenesOnlyOnUndo || undoneScene != null)
                                                  {
                                                       _LastSceneSpValues[sp.SPID.ID] = currentBoolValue;
                                                  }
                                             }

                                             // With the clear-only-on-undo option set, false
                                             // states are sent only for undo calls. A normal scene
                                             // call then just sets its own scene true, and the
                                             // remembered value keeps the last value sent.
                                             if (!currentBoolValue && _Property_ClearScenesOnlyOnUndo && undoneScene == null)
                                             {
                                                  //we do not send negative scene values

                                                  sendValue = false;
                                             }

                                             if (sendValue)
                                             {
                                                  // Sends the boolean state for this one scene index,
                                                  // after the change and undo rules above have allowed
                                                  // it.
                                                  sp.SendValue(currentBoolValue);
                                             }
                                        }
                                   }
                              }
                         }
                    }
               }
          }

          /// <summary>
          /// Returns the channel of the first listed device in a zone group, with group -1 meaning
          /// any group. The loop keeps overwriting result, so with several matching groups the last
          /// group in enumeration order whose first device maps to a channel wins. It returns null
          /// when the zone is unknown or no group resolves.
          /// </summary>
          private DigitalStromChannel GetFirstDeviceOfZone(int zoneId, int group = -1)
          {
               DigitalStromChannel result = null;

               if (_ZoneGroupDevices.ContainsKey(zoneId))
               {
                    foreach (int zoneGroup in _ZoneGroupDevices[zoneId].Keys)
                    {
                         if (group == -1 || group == zoneGroup)
                         {
                              if (_ZoneGroupDevices[zoneId][zoneGroup].Count > 0)
                              {
                                   // Only index 0 of the group's device list is considered; an
                                   // empty list is skipped by the count check above.
                                   string deviceDsuid = _ZoneGroupDevices[zoneId][zoneGroup][0];
                                   if (_ChannelMap.ContainsKey(deviceDsuid))
                                   {
                                        // The dsuid must map to a channel key and that key must be
                                        // in the channel collection; otherwise result keeps its
                                        // previous value.
                                        if (_Property_Channels.Contains(_ChannelMap[deviceDsuid]))
                                        {
                                             result = _Property_Channels[_ChannelMap[deviceDsuid]];
                                        }
                                   }
                              }
                         }
                    }
               }

               return result;
          }

          private void UpdateSharedPropertiesOfGroup(List<string> devices, byte sceneId)
          {
          }

          /// <summary>
          /// Does nothing while the driver is off. Otherwise it queues one DEVICE_GET_VALUE request
          /// per channel outside zone 0, so a device with several such channels gets several
          /// requests, all with GroupId -1 (no group).
          /// </summary>
          private void UpdateAllDeviceValues()
          {
               if (!_DriverOn)
               {
                    return;
               }

               foreach (DigitalStromChannel hwChannelTmpChannel in _Property_Channels.Values)
               {
                    //request only operating mode - device scenes seems to be useless info -> query on call
                    if (hwChannelTmpChannel.ZoneId != 0)
                    {
                         DigitalStromRequest request = new DigitalStromRequest();
                         request.requestType = DigitalStromRequestTypes.DEVICE_GET_VALUE;

                         request.DeviceDsuid = hwChannelTmpChannel.DeviceDSUID;
                         request.GroupId = -1;
                         request.channelName = hwChannelTmpChannel.Name;

                         AddDeviceValueUpdateRequest(request);
                    }
               }
          }

          /// <summary>
          /// Returns true only for the listed scene ids. Every other id, including 11, 12, 15 and
          /// any id in IsOnScene, returns false.
          /// </summary>
          private bool IsOffScene(int sceneID)
          {
               bool result = false;

               switch (sceneID)
               {
                    case 0: //T0
                    case 1: //T1
                    case 2: //T2
                    case 3: //T3
                    case 4: //T4
                    case 13: //Preset 0
                    case 32: //Preset 19
                    case 34: //Preset 21
                    case 36: //    Preset 23
                    case 38: //    Preset 25
                    case 40: //Preset 27
                    case 50: //Area OFF
                    case 67: //Prestent 54
                    case 68: //Preset 55
                    case 69: //Slow 56
                    case 72: //Preset 59
                         result = true;
                         break;
               }

               return result;
          }

          /// <summary>
          /// Returns true only for the listed ids. This list shares no id with IsOffScene, so a
          /// scene can be on, off or neither, but never both.
          /// </summary>
          private bool IsOnScene(int sceneID)
          {
               bool result = false;

               switch (sceneID)
               {
                    case 5: //T5
                    case 6: //T6
                    case 7: //T7
                    case 8: //T8
                    case 9: //T9
                    case 14: //Preset 1
                    case 17: //Auto standby
                    case 18: //Auto ON
                    case 19: //Preset 2
                    case 20: //Preset 3
                    case 21: //Panic

                    case 22: //Preset 4
                    case 23: //Preset 10
                    case 24: //Preset 11
                    case 25: //Preset 12
                    case 26: //Preset 20
                    case 27: //Preset 21
                    case 28: //Preset 30
                    case 29: //Preset 31
                    case 30: //Preset 32
                    case 31: //Preset 33
                    case 33: //Preset 22
                    case 35: //Preset 24
                    case 37: //Preset 26
                    case 39: //Preset 28
                    case 51: //Area ON
                    case 65: //Extended 52
                    case 70: //Preset 57
                    case 71: //Slow 58
                    case 75: //Preset 14
                    case 76: //Preset 24B
                         result = true;
                         break;
               }

               return result;
          }

          /// <summary>
          /// Unsubscribes both handlers before Close, so no debug or scene events arrive during or
          /// after shutdown. Nulling the field makes IsConnected report false until a new
          /// connection is opened.
          /// </summary>
          private void CloseConnection()
          {
               try
               {
                    if (_DigitalStrom != null)
                    {
                         _DigitalStrom.OnEventDebugInfo -= _DigitalStrom_OnEventDebugInfoReceived;
                         _DigitalStrom.OnEventReceived -= _DigitalStrom_OnEventReceived;

                         _DigitalStrom.Close();
                         _DigitalStrom = null;
                    }
               }
               catch
               {
                    //ignore
               }
          }

          /// <summary>
          /// Reports whether the server link is usable and is serialized by isConectBlockObject, so
          /// concurrent callers do not run the check and the five-minute request at the same time.
          /// Returns false when there is no connection object or any call throws.
          /// </summary>
          private bool IsConnected(string caller)
          {
               string responseRawText = "";
               string tmpTextName = "";
               bool result = false;

               lock (isConectBlockObject)
               {
                    try
                    {
                         if (_DigitalStrom != null)
                         {
                              try
                              {
                                   string info;
                                   bool explicitCheckDone;
                                   // explicitCheckDone tells whether the library had to contact
                                   // the server to decide; it is logged, not acted on.
                                   result = _DigitalStrom.IsConnected(out explicitCheckDone, out info);

                                   if (explicitCheckDone)
                                   {
                                        PrintToDebugSp("IsConnected() (called by " + caller + "): succeed but explicit check had to be performed. Info from _DigitalStrom.IsConnected(): " + info, false, true);
                                   }

                                   if (!result)
                                   {
                                        PrintToDebugSp("IsConnected() (called by " + caller + "): failed. Info from _DigitalStrom.IsConnected(): " + info, false, true);
                                   }

                                   //due to limitations of dSS with respect to unencrypted tcp communication there has to be at least every 5 mins a explicit communication with the server (a normal get appartment name command will do).
                                   if (TimeFunctions.IsTimeoutEllapsed(_LastExplicitServerContact, 5 * 60 * 1000))
                                   {
                                        PrintToDebugSp("IsConnected() (called by " + caller + "): last explicit server contact more than 5min ago - try to communicate with server now...", false, true);
                                        // Replaces the earlier result: once the five minutes have
                                        // passed, the method's answer is whether this
                                        // apartment-name request succeeded.
                                        result = _DigitalStrom.Appartment_GetName(out tmpTextName, out responseRawText);

                                        //store explicit connection info to perform explicit check on next IsConnected() call if not renewed
                                        if (result)
                                        {
                                             // Refreshed only on success, so after a failure the
                                             // next call tries the explicit request again instead
                                             // of waiting another five minutes.
                                             _LastExplicitServerContact = Environment.TickCount;
                                        }

                                        if (!result)
                                        {
                                             PrintToDebugSp("IsConnected() failed: did not get appartment name. Response was " + responseRawText, true, false);
                                        }
                                        else if (_Verbose)
                                        {
                                             PrintToDebugSp("IsConnected() succeed: got appartment name: " + tmpTextName, true, false);
                                        }
                                   }
                              }
                              catch
                              {
                                   result = false;
                              }
                         }
                    }
                    catch (Exception)
                    {
                    }
               }

               return result;
          }

          /// <summary>
          /// Checks the connection, reconnects if needed and reschedules itself. The timer is
          /// stopped first, so the next run is scheduled only after this one finishes.
          /// _ConnectionCheckTimerRunning is true for the duration of the run.
          /// </summary>
          private void _CyclicCheckAndReconnectTimer_Elapsed(object sender, ElapsedEventArgs e)
          {
               _ConnectionCheckTimerRunning = true;

               try
               {
                    _CyclicCheckAndReconnectTimer.Stop();

                    // Snapshot of the last reported state; the transitions below compare it with
                    // the current check.
                    bool oldState = _Connected;

                    bool newState = IsConnected("_CyclicCheckAndReconnectTimer_Elapsed");
                    bool ok = newState;

                    if (!newState)
                    {
                         PrintToDebugSp("ConnectionCheck() - currently not connected.", false, true);

                         // ok becomes the reopen result, so newState means "was connected" and ok
                         // means "is connected after this run".
                         ok = OpenConnection();
                    }

                    // A false-to-true change is reported once. The state is reported as lost only
                    // when the check and the reopen both failed; if the reopen succeeded, the
                    // state stays true and nothing is sent.
                    if (!oldState && ok)
                    {
                         _Connected = true;
                         _SPOutConnectionState.SendValue(_Connected);
                    }
                    else if (oldState && !newState && !ok)
                    {
                         _Connected = false;
                         _SPOutConnectionState.SendValue(_Connected);
                    }

                    // After a successful reopen the device data is refreshed, and device values
                    // are queued only when the startup option is set.
                    if (!newState && ok)
                    {
                         // reconnected
                         UpdateDeviceData();

                         if (_Property_UpdateDeviceValuesAtStartup)
                         {
                              PrintToDebugSp("ConnectionCheck() Reconnected -> UpdateAllDeviceValues().", false, true);
                              UpdateAllDeviceValues();
                         }
                    }

                    if (!newState)
                    {
                         // Counts failed checks, even when the reopen then succeeded. Failures 1
                         // to 4 retry after _ReconnectIntervall, from the fifth on the normal
                         // check interval is used; any successful check resets the count.
                         _FaildConnectRetries++;
                         if (_FaildConnectRetries < 5)
                         {
                              _CyclicCheckAndReconnectTimer.Interval = _ReconnectIntervall;
                         }
                         else
                         {
                              _CyclicCheckAndReconnectTimer.Interval = _ConnectionCheckIntervall;
                         }
                    }
                    else
                    {
                         _FaildConnectRetries = 0;
                         _CyclicCheckAndReconnectTimer.Interval = _ConnectionCheckIntervall;
                    }
               }
               catch(Exception ex)
               {

               }

               // The timer is restarted unless a stop was requested, including after an exception
               // in the block above.
               if (!_StopRequestedConnectionTimer)
                    _CyclicCheckAndReconnectTimer.Start();

               _ConnectionCheckTimerRunning = false;
          }

          /// <summary>
          /// The timer is stopped for the length of the readout and restarted afterwards, so the
          /// interval counts from the end of each readout. It is not restarted once a stop is
          /// requested or the timer field has been cleared.
          /// </summary>
          private void _timerElapsed_PhysicalMeterReadout(object sender, ElapsedEventArgs e)
          {
               _PhysicalMeterReadoutTimer.Stop();
               this.PhysicalMeterReadout();

               if (!_StopRequested)
                    if (_PhysicalMeterReadoutTimer != null)
                         _PhysicalMeterReadoutTimer.Start();
          }

          /// <summary>
          /// Same stop, read, restart pattern as the meter readout, here for the sensors.
          /// </summary>
          private void _timerElapsed_PhysicalSensorReadout(object sender, ElapsedEventArgs e)
          {
               _PhysicalSensorReadoutTimer.Stop();
               this.PhysicalSensorReadout();

               if (!_StopRequested && _PhysicalSensorReadoutTimer != null)
                    _PhysicalSensorReadoutTimer.Start();
          }

          /// <summary>
          /// Same stop, read, restart pattern for the property tree readout; the restart is skipped
          /// after a stop request or when the timer field is null.
          /// </summary>
          private void _timerElapsed_PropertyTreeReadout(object sender, ElapsedEventArgs e)
          {
               _PropertyTreeReadoutTimer.Stop();
               this.PropertyTreeReadout();

               if (!_StopRequested)
                    if (_PropertyTreeReadoutTimer != null)
                         _PropertyTreeReadoutTimer.Start();
          }

     }
}

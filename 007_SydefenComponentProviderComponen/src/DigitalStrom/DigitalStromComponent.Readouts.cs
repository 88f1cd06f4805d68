/*
 * Reads current values from a digitalSTROM server through _DigitalStrom and pushes them into
 * shared properties, each looked up by an internal name that DigitalStromSPNameHelper builds from
 * the matched configuration entry. PropertyTreeReadout runs seven sections in a fixed order:
 * meters, device sensors, zone and group sensors, user-defined states, user-defined actions,
 * apartment sensor values and per-zone heating. Each section has its own try/catch, and the method
 * logs how long each section took. PhysicalSensorReadout and PhysicalMeterReadout start background
 * tasks guarded by running flags. All diagnostics go through PrintToDebugSp, which holds back
 * verbose messages unless _Verbose is on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DigitalStrom;
using Sydefen.ComponentUtils.DigitalStrom;
using AppartmentSensorValues = Sydefen.ComponentUtils.DigitalStrom.AppartmentSensorValues;
using ZoneHeatingControlStatus = Sydefen.ComponentUtils.DigitalStrom.ZoneHeatingControlStatus;
using ZoneHeatingControlValues = Sydefen.ComponentUtils.DigitalStrom.ZoneHeatingControlValues;
using Sydefen.Definitions.DataPoint;


namespace Sydefen.ComponentProvider.Components.DigitalStrom{
    public partial class DigitalStromComponent : SydefenComponent, IDataConfigAccess{

        #region Meter
        /// <summary>
        /// Runs one full pass over the property tree and the related zone APIs. Each section
        /// fetches one response and matches its entries against the configured collections
        /// (_Meters, _Property_Channels, _Property_UserDefinedStates, _Property_Actions,
        /// _ZoneNamesByZoneId). Matched values go to shared properties named from that match. When
        /// no shared property exists under a derived name, the value is skipped, so only configured
        /// outputs receive values.
        /// </summary>
        private void PropertyTreeReadout(){
            PrintToDebugSp("PropertyTreeReadout()", false, true);

            // With no client or no connection, nothing is read and the in-progress flag is not
            // touched; only the final "finished" debug line is emitted.
            if(_DigitalStrom != null && IsConnected("PropertyTreeReadout")){
                string strSrvRsp = "";

                // Prevents overlapping passes: if an earlier call has not yet reached the reset at
                // the end of the block, this call returns at once instead of waiting.
                if(PropertyTreeReadoutInProgress){
                    PrintToDebugSp("PropertyTreeReadout() still in progress - skipping update.", false, true);
                    return;
                }
                // The flag is cleared only after the last section. Each section wraps its work in
                // its own try/catch so that control normally reaches that reset.
                PropertyTreeReadoutInProgress = true;

                // totalStartTime marks the whole pass, and startTime is reset before each section.
                // Each difference is appended to strTimestamps. For example, sections of 120, 80,
                // 40, 30, 20, 200 and 310 ms produce "120ms / 80ms / ... / 310ms -> 800ms total.".
                int totalStartTime = Environment.TickCount;
                int startTime = Environment.TickCount;
                int stopTime;
                string strTimestamps = "Property-Tree Readout Times: ";

                #region Meter
                PropertyTreeGetMeterResponse pm;
                try{
                    // The client reports success through its return value and puts its reply text
                    // in strSrvRsp, which is logged when the call fails. strSrvRsp is reused by
                    // every later request in this method.
                    if(_DigitalStrom != null && _DigitalStrom.PropertyTree_GetMeterValues(out pm, out strSrvRsp)){
                        if(pm != null && pm.Data != null && pm.Data.dSMeters != null){
                            // Each meter in the reply is handled on its own; a meter whose dSID is
                            // not a key of _Meters receives nothing.
                            foreach(DSMeter meter in pm.Data.dSMeters){
                                // Meters are matched by dSID against the keys of _Meters. The
                                // matched entry's value is appended after a semicolon to form the
                                // meter id: key "A1" with value "Main" gives "A1;Main". The helper
                                // turns that id into a property name with the "_Energy" or
                                // "_Consumption" suffix.
                                foreach(string dsidSrv in _Meters.Keys){
                                    try{
                                        if(dsidSrv == meter.dSID){
                                            SharedProperty spEnergy = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetMeterSpNameFromMeterId(dsidSrv + ";" + _Meters[dsidSrv], "_Energy"));
                                            if(spEnergy != null){
                                                // Energy is rounded to two decimals before sending,
                                                // so 1532.4567 becomes 1532.46; power consumption is
                                                // forwarded unrounded.
                                                spEnergy.SendValue(Math.Round(meter.energyMeterValue, 2));
                                            }
                                            SharedProperty spConsumption = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetMeterSpNameFromMeterId(dsidSrv + ";" + _Meters[dsidSrv], "_Consumption"));
                                            if(spConsumption != null){
                                                spConsumption.SendValue(meter.powerConsumption);
                                            }
                                            // Dictionary keys are unique, so a dSID matches at
                                            // most one key; the key search stops once the values
                                            // are sent.
                                            break;
                                        }
                                    } catch{
                                        // A failure while handling one key is logged and traced,
                                        // and the search goes on with the remaining keys for the
                                        // same meter.
                                        PrintToDebugSp("Error processing meter values from property tree", true, false);
                                    }
                                }
                            }
                        }
                    } else{
                        // A false return means the request itself failed. The server reply text is
                        // logged and traced, and the pass continues with the device sensors.
                        PrintToDebugSp("Error reading/processing meter values from property tree:" + strSrvRsp, true, false);
                    }
                } catch(Exception e){
                    PrintToDebugSp("Error reading meter values from property tree: " + e.Message, true, false);
                }
                #endregion

                #region 
                stopTime = Environment.TickCount;
                strTimestamps += (stopTime - startTime).ToString() + "ms / ";
                startTime = Environment.TickCount;

                PropertyTreeGetDeviceInfoResponse pd;
                try{
                    if(_DigitalStrom != null && _DigitalStrom.PropertyTree_GetDeviceSensors(out pd, out strSrvRsp)){
                        // dsids records the devices already handled in this pass, so a dSUID
                        // listed under more than one zone is forwarded only once.
                        List<string> dsids = new List<string>();

                        if(pd != null && pd.Data != null && pd.Data.zones != null){
                            foreach(Zone zone in pd.Data.zones){
                                if(zone.devices != null){
                                    foreach(Device device in zone.devices){
                                        try{
                                            if(dsids.Contains(device.dSUID) == false){
                                                // Only the first channel bound to the device
                                                // triggers forwarding. Each valid sensor input of
                                                // the device goes to UpdateSensorSpsForDevice with
                                                // its index, its raw dS value and its converted
                                                // value; inputs marked invalid are dropped.
                                                foreach(DigitalStromChannel channel in _Property_Channels.Values){
                                                    if(channel.DeviceDSUID == device.dSUID){
                                                        foreach(SensorInput input in device.sensorInputs){
                                                            if(input.valid){
                                                                UpdateSensorSpsForDevice(channel.DeviceDSUID, input.index, input.valueDS, input.value);
                                                            }
                                                        }
                                                        // A device is marked as done only when a channel
                                                        // matched. A device with no configured channel is
                                                        // therefore checked again wherever it reappears,
                                                        // without any effect.
                                                        dsids.Add(device.dSUID);
                                                        break;
                                                    }
                                                }
                                            }
                                        } catch(Exception e){
                                            // A device with a null sensorInputs list, or any other
                                            // per-device error, is logged and skipped; the
                                            // remaining devices are still processed.
                                            PrintToDebugSp("Error processing device sensor values from property tree: " + e.Message, true, false);
                                        }
                                    }
                                } else{
                                    // A zone without devices is only reported as a verbose
                                    // message, not traced as an error.
                                    PrintToDebugSp("Zone " + zone.name + " don't have any devices:" + strSrvRsp, false, true);
                                }
                            }
                        }
                    } else{
                        PrintToDebugSp("Error reading/processing device sensor values from property tree: " + strSrvRsp, true, false);
                    }
                } catch(Exception e){
                    PrintToDebugSp("Error reading device sensor values from property tree: " + e.Message, true, false);
                }
                #endregion

                #region 
                stopTime = Environment.TickCount;
                strTimestamps += (stopTime - startTime).ToString() + "ms / ";
                startTime = Environment.TickCount;

                PropertyTreeGetZonesGroupsSensorsResponse pgs;
                try{
                    // This response lists sensor values per zone and group. Zone 0 is handled
                    // apart from the other zones because its channels are matched by a different
                    // rule.
                    if(_DigitalStrom != null && _DigitalStrom.PropertyTree_GetZonesGroupsSensors(out pgs, out strSrvRsp)){
                        if(pgs != null && pgs.Data != null && pgs.Data.zones != null){
                            foreach(ZonesGroupsSensorList_Zones zone in pgs.Data.zones){
                                if(zone.Groups != null){
                                    // In zone 0 only group 0 is read; sensors in its other groups
                                    // are ignored.
                                    if(zone.ZoneID == 0){
                                        foreach(ZonesGroupsSensorList_Group group in zone.Groups){
                                            if(group.Group == 0 && group.Sensors != null){
                                                // Workaround to get appartment sensor values, which are not available elsewhere

                                                foreach(ZonesGroupsSensorList_Sensor sensor in group.Sensors){
                                                    foreach(DigitalStromChannel channel in _Property_Channels.Values){
                                                        // An apartment-level channel matches when it is a
                                                        // zone sensor channel for zone 0, its Groups contain
                                                        // key 0, and its SensorTypes list contains the
                                                        // sensor's type (cast to byte) at any position.
                                                        if(channel.ChannelType == ChannelTypes.ZoneSensor && channel.ZoneId == zone.ZoneID && channel.Groups.ContainsKey(0) && (channel.SensorTypes.Contains((byte)sensor.Type))){
                                                            SharedProperty spOutAppartmentSensorValue = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetAppartmentGroupSensorSpNameChannelName(channel, "_SpSuffixSensorValue"));
                                                            if(spOutAppartmentSensorValue != null){
                                                                // The value is sent as a 4-octet float datapoint, so
                                                                // the server's double is narrowed to single
                                                                // precision. Only the first matching channel
                                                                // receives it, because the channel search ends here.
                                                                spOutAppartmentSensorValue.SendValue(new DataPoint4OctetFloatValue(Convert.ToSingle(sensor.Value)));
                                                            }
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    } else{
                                        // In every other zone, each sensor of each group is
                                        // compared against the zone sensor channels until one
                                        // matches.
                                        foreach(ZonesGroupsSensorList_Group grp in zone.Groups){
                                            if(grp.Sensors != null){
                                                foreach(ZonesGroupsSensorList_Sensor sensor in grp.Sensors){
                                                    foreach(DigitalStromChannel channel in _Property_Channels.Values){
                                                        if(channel.ChannelType == ChannelTypes.ZoneSensor){
                                                            // Exceptions raised while checking a single channel
                                                            // are discarded without logging, and the search
                                                            // moves on to the next channel.
                                                            try{
                                                                // Here a channel is described only by its first
                                                                // group key and its first sensor type, with -1 used
                                                                // when the collection is empty. For Groups {3: ...}
                                                                // and SensorTypes [9, 14] the pair is group 3, type
                                                                // 9, so a type 14 reading in group 3 does not reach
                                                                // that channel.
                                                                int channelGroup = -1;
                                                                if(channel.Groups.Count > 0){
                                                                    channelGroup = (int)System.Linq.Enumerable.ElementAt(channel.Groups, 0).Key;
                                                                }
                                                                int channelSensorType = -1;
                                                                if(channel.SensorTypes.Count > 0){
                                                                    channelSensorType = channel.SensorTypes[0];
                                                                }
                                                                // Sensor type, zone id and group must all agree. The
                                                                // zone 0 path above uses the looser Contains check
                                                                // on the type list instead.
                                                                if(channelSensorType == sensor.Type &&
                                                                    channel.ZoneId == zone.ZoneID &&
                                                                    channelGroup == grp.Group){
                                                                    double i = sensor.Value;
                                                                    SharedProperty spOutZoneSensorValue = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetZoneGroupSensorSpNameChannelName(channel, "_SpSuffixSensorValue"));
                                                                    if(spOutZoneSensorValue != null){
                                                                        spOutZoneSensorValue.SendValue(new DataPoint4OctetFloatValue(Convert.ToSingle(i)));
                                                                    }
                                                                    break;
                                                                }
                                                            } catch(Exception){
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    } else{
                        PrintToDebugSp("Error reading/processing zone group sensor values from property tree: " + strSrvRsp, true, false);
                    }
                } catch(Exception e){
                    PrintToDebugSp("Error reading zone group sensor values from property tree: " + e.Message, true, false);
                }
                #endregion

                #region 
                stopTime = Environment.TickCount;
                strTimestamps += (stopTime - startTime).ToString() + "ms / ";
                startTime = Environment.TickCount;

                PropertyTreeGetUserDefinedStatesResponse pc;
                try{
                    // User-defined states are matched to configured ones by name. Each match feeds
                    // up to four shared properties, named by the helper from UdsName,
                    // UdsDisplayName and a suffix: none, "Text", "Name" or "Value".
                    if(_DigitalStrom != null && _DigitalStrom.PropertyTree_GetUserDefinedStates(out pc, out strSrvRsp)){
                        if(pc != null && pc.udsList != null && pc.udsList.states != null){
                            foreach(SystemAddonUserDefinedState state in pc.udsList.states){
                                try{
                                    foreach(DigitalStromUserDefinedState snsSrv in _Property_UserDefinedStates.Values){
                                        if(snsSrv.UdsName == state.name){
                                            // Any state string other than "inactive" (compared
                                            // after ToLower) counts as set: "Active" or an
                                            // unrecognised word gives true, and "INACTIVE" gives
                                            // false. A null state string throws and is caught for
                                            // that state only.
                                            bool val = true;
                                            if(state.state.ToLower().Equals("inactive")){
                                                val = false;
                                            }

                                            SharedProperty spOutUserDefinedStatesBase = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetUserDefinedStateSpName(snsSrv.UdsName, snsSrv.UdsDisplayName, null));
                                            if(spOutUserDefinedStatesBase != null){
                                                spOutUserDefinedStatesBase.SendValue(val);
                                            }


                                            // The "Text" property carries the configured label for
                                            // the current state, UdsSetName when set and
                                            // UdsResetName when reset, not the server's wording.
                                            SharedProperty spOutUserDefinedStatesValueSet = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetUserDefinedStateSpName(snsSrv.UdsName, snsSrv.UdsDisplayName, "Text"));
                                            if(spOutUserDefinedStatesValueSet != null){
                                                if(val){
                                                    spOutUserDefinedStatesValueSet.SendValue(snsSrv.UdsSetName);
                                                } else{
                                                    spOutUserDefinedStatesValueSet.SendValue(snsSrv.UdsResetName);
                                                }
                                            }


                                            // The "Name" property takes the display name reported
                                            // by the server, and the "Value" property below takes
                                            // the state's raw value from the server.
                                            SharedProperty spOutUserDefinedStatesName = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetUserDefinedStateSpName(snsSrv.UdsName, snsSrv.UdsDisplayName, "Name"));
                                            if(spOutUserDefinedStatesName != null){
                                                spOutUserDefinedStatesName.SendValue(state.displayName);
                                            }
                                            SharedProperty spOutUserDefinedStatesValue = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetUserDefinedStateSpName(snsSrv.UdsName, snsSrv.UdsDisplayName, "Value"));
                                            if(spOutUserDefinedStatesValue != null){
                                                spOutUserDefinedStatesValue.SendValue(state.value);
                                            }

                                            // found; process next state

                                            break;
                                        }
                                    }
                                } catch(Exception e){
                                    PrintToDebugSp("Error processing user defined states from property tree: " + e.Message, true, true);
                                }
                            }
                        }
                    } else{
                        PrintToDebugSp("Error reading/processing user defined states from property tree: " + strSrvRsp, true, true);
                    }
                } catch(Exception e){
                    PrintToDebugSp("Error reading user defined states from property tree: " + e.Message, true, true);
                }
                #endregion

                #region 
                stopTime = Environment.TickCount;
                strTimestamps += (stopTime - startTime).ToString() + "ms / ";
                startTime = Environment.TickCount;

                PropertyTreeGetUserDefinedActionsResponse pu;
                try{
                    if(_DigitalStrom != null && _DigitalStrom.PropertyTree_GetUserDefinedActions(out pu, out strSrvRsp)){
                        if(pu != null && pu.udaList != null && pu.udaList.actions != null){
                            foreach(SystemAddonUserDefinedAction action in pu.udaList.actions){
                                try{
                                    // Actions are matched by id rather than by name. Only their
                                    // current server-side name is published, under a property
                                    // named from the configured UdaName and UdaId.
                                    foreach(DigitalStromUserDefinedAction actSrv in _Property_Actions.Values){
                                        if(actSrv.UdaId == action.id){
                                            SharedProperty spOutDigitalStromUserDefinedActionName = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetUserDefinedActionSpName(actSrv.UdaName, actSrv.UdaId, "Name"));
                                            if(spOutDigitalStromUserDefinedActionName != null){
                                                spOutDigitalStromUserDefinedActionName.SendValue(action.name);
                                            }
                                            break;
                                        }
                                    }
                                } catch(Exception e){
                                    PrintToDebugSp("Error reading user defined action (names) from property tree: " + e.Message, true, true);
                                }
                            }
                        }
                    } else{
                        PrintToDebugSp("Error reading/processing user defined action (names) from property tree: " + strSrvRsp, true, true);
                    }
                } catch(Exception e){
                    PrintToDebugSp("Error reading user defined action (names) from property tree: " + e.Message, true, true);
                }
                #endregion

                #region 
                stopTime = Environment.TickCount;
                strTimestamps += (stopTime - startTime).ToString() + "ms / ";
                startTime = Environment.TickCount;

                try{
                    AppartmentSensorValues.AppartmentSensorValues pa;
                    // Unlike the other sections, a false return here is not logged; the section
                    // simply sends nothing.
                    if(_DigitalStrom != null && _DigitalStrom.Appartment_ReadSensorValues(out pa, out strSrvRsp)){
                        if(pa != null && pa.Result != null && pa.Result.Zones != null){
                            foreach(var zone in pa.Result.Zones){
                                try{
                                    // Only zones present in _ZoneNamesByZoneId are published, and
                                    // the stored zone name plus the zone id select the four
                                    // measurement properties. An error in one zone, including a
                                    // null Values array, is swallowed and the next zone is
                                    // processed.
                                    if(_ZoneNamesByZoneId.ContainsKey(zone.Id)){
                                        SharedProperty Temperature = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetZoneSensorSpNameFromChannelName(_ZoneNamesByZoneId[zone.Id], zone.Id, "SpSuffixTemperature"));
                                        if(Temperature != null){
                                            // GetZoneSensorValue receives the same suffix string
                                            // that names the property, which keeps property and
                                            // measurement paired. If no entry carries that
                                            // measurement, null is what gets sent.
                                            Temperature.SendValue(GetZoneSensorValue(zone.Values, "SpSuffixTemperature"));
                                        }
                                        SharedProperty Humidity = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetZoneSensorSpNameFromChannelName(_ZoneNamesByZoneId[zone.Id], zone.Id, "SpSuffixHumidity"));
                                        if(Humidity != null){
                                            Humidity.SendValue(GetZoneSensorValue(zone.Values, "SpSuffixHumidity"));
                                        }
                                        SharedProperty CO2 = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetZoneSensorSpNameFromChannelName(_ZoneNamesByZoneId[zone.Id], zone.Id, "SpSuffixCO2"));
                                        if(CO2 != null){
                                            CO2.SendValue(GetZoneSensorValue(zone.Values, "SpSuffixCO2"));
                                        }

                                        SharedProperty brightness = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetZoneSensorSpNameFromChannelName(_ZoneNamesByZoneId[zone.Id], zone.Id, "SpSuffixBrightness"));
                                        if(brightness != null){
                                            brightness.SendValue(GetZoneSensorValue(zone.Values, "SpSuffixBrightness"));
                                        }
                                    }
                                } catch{
                                    // ignore errors in single zone
                                }
                            }
                        }
                    }
                } catch(Exception e){
                    PrintToDebugSp("Error reading/processing zone sensor values: " + e.Message, true, true);
                }
                #endregion

                #region 
                stopTime = Environment.TickCount;
                strTimestamps += (stopTime - startTime).ToString() + "ms / ";
                startTime = Environment.TickCount;

                try{
                    // Heating data is read for each known zone except zone 0, with two requests
                    // per zone: status first, then control values.
                    foreach(int key in _ZoneNamesByZoneId.Keys){
                        if(key != 0){
                            ZoneHeatingControlStatus.ZoneHeatingControlStatus zhcs;
                            // A failed status read is logged, and the control values request for
                            // the same zone is still attempted.
                            if(_DigitalStrom != null && _DigitalStrom.Zone_ReadHeatingControlStatus(key, out zhcs, out strSrvRsp)){
                                try{
                                    if(zhcs != null && zhcs.Result != null){
                                        SharedProperty ControlMode = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(_ZoneNamesByZoneId[key], key, "SP_SUFFIX_Heating_ControlMode"));
                                        if(ControlMode != null){
                                            ControlMode.SendValue(zhcs.Result.ControlMode);
                                        }

                                        SharedProperty ControlState = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(_ZoneNamesByZoneId[key], key, "SP_SUFFIX_Heating_ControlState"));
                                        if(ControlState != null){
                                            ControlState.SendValue(zhcs.Result.ControlState);
                                        }
                                        SharedProperty OperationMode = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(_ZoneNamesByZoneId[key], key, "SP_SUFFIX_Heating_OperationMode"));
                                        if(OperationMode != null){
                                            OperationMode.SendValue(zhcs.Result.OperationMode);
                                        }
                                        SharedProperty Temperature = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(_ZoneNamesByZoneId[key], key, "SP_SUFFIX_Heating_Temperature"));
                                        if(Temperature != null){
                                            Temperature.SendValue(zhcs.Result.TemperatureValue);
                                        }
                                        SharedProperty NominalTemperature = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(_ZoneNamesByZoneId[key], key, "SP_SUFFIX_Heating_NominalTemperature"));
                                        if(NominalTemperature != null){
                                            NominalTemperature.SendValue(zhcs.Result.NominalValue);
                                        }
                                        SharedProperty ControlValue = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(_ZoneNamesByZoneId[key], key, "SP_SUFFIX_Heating_ControlValue"));
                                        if(ControlValue != null){
                                            ControlValue.SendValue(zhcs.Result.ControlValue);
                                        }
                                    } else{
                                        // A status reply without Result skips the rest of this
                                        // zone, including the control values request below, and
                                        // moves on to the next zone key.
                                        continue;
                                    }
                                } catch(Exception e){
                                    PrintToDebugSp("Exception processing heating control status for zone " + key.ToString() + ": " + e.Message, true, false);
                                }
                            } else{
                                PrintToDebugSp("Error reading/processing heating control status for zone " + key.ToString() + ": " + strSrvRsp, true, true);
                            }
                            ZoneHeatingControlValues.ZoneHeatingControlValues zhv;
                            // The control values reply produces one property per operating mode. A
                            // reply without Result sends nothing and logs nothing.
                            if(_DigitalStrom != null && _DigitalStrom.Zone_ReadHeatingControlValues(key, out zhv, out strSrvRsp)){
                                try{
                                    if(zhv != null && zhv.Result != null){
                                        SharedProperty Comfort = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(_ZoneNamesByZoneId[key], key, "SP_SUFFIX_Heating_ControlModeComfort"));
                                        if(Comfort != null){
                                            Comfort.SendValue(zhv.Result.Comfort);
                                        }
                                        SharedProperty Cooling = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(_ZoneNamesByZoneId[key], key, "SP_SUFFIX_Heating_ControlModeCooling"));
                                        if(Cooling != null){
                                            Cooling.SendValue(zhv.Result.Cooling);
                                        }
                                        SharedProperty CoolingOff = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(_ZoneNamesByZoneId[key], key, "SP_SUFFIX_Heating_ControlModeCoolingOff"));
                                        if(CoolingOff != null){
                                            CoolingOff.SendValue(zhv.Result.CoolingOff);
                                        }
                                        SharedProperty Economy = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(_ZoneNamesByZoneId[key], key, "SP_SUFFIX_Heating_ControlModeEconomy"));
                                        if(Economy != null){
                                            Economy.SendValue(zhv.Result.Economy);
                                        }
                                        SharedProperty Holiday = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(_ZoneNamesByZoneId[key], key, "SP_SUFFIX_Heating_ControlModeHoliday"));
                                        if(Holiday != null){
                                            Holiday.SendValue(zhv.Result.Holiday);
                                        }
                                        SharedProperty Night = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(_ZoneNamesByZoneId[key], key, "SP_SUFFIX_Heating_ControlModeNight"));
                                        if(Night != null){
                                            Night.SendValue(zhv.Result.Night);
                                        }
                                        SharedProperty NotUsed = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(_ZoneNamesByZoneId[key], key, "SP_SUFFIX_Heating_ControlModeNotUsed"));
                                        if(NotUsed != null){
                                            NotUsed.SendValue(zhv.Result.NotUsed);
                                        }
                                        SharedProperty Off = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(_ZoneNamesByZoneId[key], key, "SP_SUFFIX_Heating_ControlModeOff"));
                                        if(Off != null){
                                            Off.SendValue(zhv.Result.Off);
                                        }
                                    }
                                } catch(Exception e){
                                    PrintToDebugSp("Exception processing heating values for zone " + key.ToString() + ": " + e.Message, true, false);
                                }
                            } else{
                                PrintToDebugSp("Error reading/processing heating values for zone " + key.ToString() + ": " + strSrvRsp, true, true);
                            }
                        }
                    }
                } catch(Exception e){
                    PrintToDebugSp("Error reading/processing zone heating value: " + e.Message, true, true);
                }
                #endregion

                #region 

                stopTime = Environment.TickCount;
                // The last section's time closes the string, followed by the total since
                // totalStartTime; the whole line is emitted only when verbose output is on.
                strTimestamps += (stopTime - startTime).ToString() + "ms -> " + (stopTime - totalStartTime).ToString() + "ms total.";
                PrintToDebugSp(strTimestamps, false, true);

                // This is the only place in the method that clears the flag. An early exit added
                // between the set above and this line would make every later call skip its pass.
                PropertyTreeReadoutInProgress = false;
                #endregion
            }
            PrintToDebugSp("PropertyTreeReadout() finished", false, true);
        }

        /// <summary>
        /// Returns the first entry in array order that carries the measurement named by spSuffix,
        /// boxed as object. Temperature and humidity are tested with HasValue, CO2 and brightness
        /// against null. For [{Temperature=21.5}, {Humidity=40}] with "SpSuffixHumidity" it returns
        /// 40. An unknown suffix or no matching entry returns null, and a null array throws.
        /// </summary>
        private object GetZoneSensorValue(AppartmentSensorValues.Value[] values, string spSuffix){
            foreach(AppartmentSensorValues.Value val in values){
                if(spSuffix == "SpSuffixTemperature"){
                    if(val.TemperatureValue.HasValue){
                        return val.TemperatureValue;
                    }
                }
                if(spSuffix == "SpSuffixHumidity"){
                    if(val.HumidityValue.HasValue){
                        return val.HumidityValue;
                    }
                }
                if(spSuffix == "SpSuffixCO2"){
                    if(val.CO2ConcentrationValue != null){
                        return val.CO2ConcentrationValue;
                    }
                }
                if(spSuffix == "SpSuffixBrightness"){
                    if(val.BrightnessValue != null){
                        return val.BrightnessValue;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Messages flagged verbose reach the debug property only while _Verbose is on; non-verbose
        /// messages always do. trace also writes to SimpleTrace.Error with a "DigitalStrom: "
        /// prefix, but only for messages that passed that gate. So (msg, true, false) always
        /// traces, while (msg, true, true) traces only in verbose mode.
        /// </summary>
        private void PrintToDebugSp(string message, bool trace = false, bool verbose = true){
            if(verbose == false || (verbose == true && this._Verbose == true)){
                _SPOutDebug.SendValue(message);
                if(trace){
                    SimpleTrace.Error("DigitalStrom: " + message);
                }
            }
        }
        #endregion

        /// <summary>
        /// The running flag is set before the task is queued, so a second call arriving before the
        /// task starts does not queue another. The task clears the flag in its finally block.
        /// </summary>
        private void PhysicalSensorReadout(){
            if(_PhysicalSensorReadoutTaskRunning == false){
                _PhysicalSensorReadoutTaskRunning = true;
                Task.Factory.StartNew(PhysicalSensorReadoutTask);
            }
        }

        /// <summary>
        /// Polls sensor values one device at a time with single-value requests, going through the
        /// channels of _Property_Channels and stopping early when CheckQuitProcessing returns true.
        /// </summary>
        private void PhysicalSensorReadoutTask(){
            try{
                _PhysicalSensorReadoutTaskRunning = true;

                SharedProperty spOutZoneSensorValue = null;
                int sensorValueDs;
                string strSrvRsp = "";
                List<MeterGetLatestValue> lstMeasuredValues = new List<MeterGetLatestValue>();
                List<string> processedDeviceUIDs = new List<string>();

                // Returning here still runs the finally block, so the running flag is cleared and
                // the next PhysicalSensorReadout call can try again.
                if(_DigitalStrom == null || IsConnected("PhysicalSensorReadoutTask") == false){
                    PrintToDebugSp("PhysicalSensorReadoutTask(); not connected to server.", true, false);
                    return;
                }
                List<string> dsids = new List<string>();
                List<DigitalStromChannel> dsc = new List<DigitalStromChannel>();
                foreach(DigitalStromChannel channel in _Property_Channels.Values){
                    dsc.Add(channel);
                }
                foreach(DigitalStromChannel channel in _Property_Channels.Values){
                    if(CheckQuitProcessing()){
                        break;
                    }

                    // Wait until last request task has finshed 
                    if(_RequestTaskRunning){
                        // While a request task is running, the loop waits 100 ms and then moves on
                        // to the next channel. The channel seen during the wait is not polled in
                        // this pass.
                        System.Threading.Thread.Sleep(100);
                        continue;
                    }

                    if(channel.PollSensors){
                        try{
                            // Several channels can belong to one device. The first polling channel
                            // for a dSUID reads all of that device's sensor indices, and later
                            // channels of the same device are skipped.
                            if(dsids.Contains(channel.DeviceDSUID) == false){
                                dsids.Add(channel.DeviceDSUID);
                                bool break_loop = false;
                                // The byte index runs from 0 to NoOfSensors - 1. If the count of
                                // SensorTypes differs from NoOfSensors, every index is read and
                                // the short-circuit || never indexes SensorTypes. Otherwise,
                                // indices whose type is 253 or 62 are skipped: NoOfSensors 3 with
                                // SensorTypes [9, 253, 14] reads indices 0 and 2.
                                for(byte index2getvalues = 0; index2getvalues < channel.NoOfSensors; index2getvalues++){
                                    // channel.SensorTypes.Count should be the same like channel.NoOfSensors
                                    if(channel.SensorTypes.Count != channel.NoOfSensors || (channel.SensorTypes[index2getvalues] != 253 && channel.SensorTypes[index2getvalues] != 62)){
                                        PrintToDebugSp("DEVICE_GET_SENSOR_VALUE " + index2getvalues + " of device " + channel.DeviceName, false, true);
                                        if(_DigitalStrom != null && _DigitalStrom.Device_GetSensorValue(channel.DeviceDSUID, (int)index2getvalues, out sensorValueDs, out strSrvRsp)){
                                            // The raw dS value is passed with 0.0 as the converted
                                            // value, whereas the property tree path supplies both
                                            // values. A failed read is traced with the server
                                            // reply, and the next index is still tried.
                                            UpdateSensorSpsForDevice(channel.DeviceDSUID, index2getvalues, sensorValueDs, 0.0);
                                        } else{
                                            SimpleTrace.Error("DigitalStromComponent - PhysicalSensorReadoutTask: Error reading device sensor value - " + strSrvRsp);
                                        }
                                        PrintToDebugSp("DEVICE_GET_SENSOR_VALUE_ " + index2getvalues + " of device " + channel.DeviceName + " -> " + strSrvRsp, false, true);
                                        // Quitting is checked after every request. break_loop
                                        // carries the stop out of the inner for loop so that the
                                        // outer channel loop ends as well.
                                        if(CheckQuitProcessing()){
                                            break_loop = true;
                                            break;
                                        }
                                    }
                                }
                                if(break_loop){
                                    break;
                                }
                            }
                        } catch(Exception x){
                            // An exception for one channel is traced, and polling continues with
                            // the next channel.
                            SimpleTrace.Error("digitalStrom - PhysicalSensorReadoutTask() Exception: " + x.Message);
                        }
                    }
                }
            } catch(Exception e){
                PrintToDebugSp("Exception in PhysicalSensorReadoutTask: " + e.Message, true, false);
            } finally{
                _PhysicalSensorReadoutTaskRunning = false;
            }
        }
        /// <summary>
        /// Starts the meter readout task with the same gate, keyed on
        /// _PhysicalMeterReadoutTaskRunning: no new task is started while that flag is set.
        /// </summary>
        private void PhysicalMeterReadout(){
            if(_PhysicalMeterReadoutTaskRunning == false){
                _PhysicalMeterReadoutTaskRunning = true;
                Task.Factory.StartNew(PhysicalMeterReadoutTask);
            }
        }
    }
}

/*
 * Turns queued requests into calls on the `_DigitalStrom` client, times each call and logs its
 * outcome. Also holds the trigger handlers that the configuration calls when a property changes,
 * and the code that adds or removes the scene datapoints. The handlers copy server, token and
 * certificate settings into the ServerData of the channel, action and user-defined-state
 * properties, so all three keep the same connection data. Several handlers rebuild the channel map
 * afterwards. The scene-datapoint methods work from `_Property_Channels`, so the channel list must
 * be set before scene datapoints are created or removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Definitions;
using Sydefen.Definitions.Tracing;
using Sydefen.Definitions.CompLogics;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils;
using Sydefen.ComponentUtils.DigitalStrom;
using Sydefen.ComponentUtils.DigitalStrom.DigitalStromAPI;
using Sydefen.ComponentUtils.DigitalStrom.Definitions.DigitalStromApi.JSON.SystemStates;
using Sydefen.Definitions.DigitalStrom;
using ChannelIDs = Sydefen.Definitions.DigitalStrom.DigitalStromChannelType;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication.Channel;

namespace Sydefen.ComponentProvider.Components.DigitalStrom
{
    public partial class DigitalStromComponent:SydefenComponent, IDataConfigAccess
    {
        /// <summary>
        /// Scene ids are looped from 0 to 127. Every per-scene datapoint block below creates or
        /// removes one set of datapoints for each id in that range.
        /// </summary>
        private const UInt16 NUMBER_OF_SCENES = 128;

        /// <summary>
        /// Runs one request synchronously and never throws: any exception is traced and swallowed.
        /// Success or failure is only logged, and nothing is returned to the caller.
        /// </summary>
        private void SendRequest(DigitalStromRequest request)
        {
            // A null request is ignored silently, with no log entry.
            if (request == null)
            {
                return;
            }

            // These defaults are what gets logged if the request type matches no case. The switch
            // then leaves `returnValue` false and `requestType` empty, so the log reads " failed
            // in Nms" with an empty response.
            bool returnValue = false;
            string response = "";
            string requestType = "";
            try
            {
                // `TickCount` is in milliseconds, so the logged duration is the difference in ms
                // between start and end. For example, a start of 1000 and an end of 1250 logs
                // "250ms".
                int beginTicks = Environment.TickCount;

                // Each case builds a readable description for the log, logs "Initiate …" first,
                // then calls the matching client method. The client's bool result becomes
                // `returnValue`, and its text answer comes back through `response`.
                switch (request.requestType)
                {
                    // Apartment-level save and undo pass only the scene id. Apartment call also
                    // passes `GroupId`.
                    case DigitalStromRequestTypes.APPARTMENT_SAVE_SCENE:
                        requestType = "APPARTMENT_SAVE_SCENE (Scene=" + request.SceneId + ")";
                        PrintToDebugSp("Initiate " + requestType);
                        returnValue = _DigitalStrom.Appartment_SaveScene(request.SceneId, out response);
                        break;
                    case DigitalStromRequestTypes.APPARTMENT_CALL_SCENE:
                        requestType = "APPARTMENT_CALL_SCENE (Scene=" + request.SceneId + ")";
                        PrintToDebugSp("Initiate " + requestType);
                        returnValue = _DigitalStrom.Appartment_CallScene(request.GroupId, request.SceneId, out response);
                        break;
                    case DigitalStromRequestTypes.APPARTMENT_UNDO_SCENE:
                        requestType = "APPARTMENT_UNDO_SCENE (Scene=" + request.SceneId + ")";
                        PrintToDebugSp("Initiate " + requestType);
                        returnValue = _DigitalStrom.Appartment_UndoScene(request.SceneId, out response);
                        break;
                    case DigitalStromRequestTypes.ZONE_SAVE_SCENE:
                        requestType = "ZONE_SAVE_SCENE (Zone=" + request.ZoneId + " Scene=" + request.SceneId + ")";
                        PrintToDebugSp("Initiate " + requestType);
                        returnValue = _DigitalStrom.Zone_SaveScene(request.ZoneId, request.SceneId, out response);
                        break;
                    // After the zone scene call, `SetZoneSceneValues` is invoked for the same
                    // zone, group and scene. Only the scene call's result is stored in
                    // `returnValue`, so only that call decides the logged success.
                    case DigitalStromRequestTypes.ZONE_CALL_SCENE:
                        requestType = "ZONE_CALL_SCENE (Zone=" + request.ZoneId + " Scene=" + request.SceneId + ")";
                        PrintToDebugSp("Initiate " + requestType);

                        //Call Zone Scene
                        returnValue = _DigitalStrom.Zone_CallScene(request.ZoneId, request.SceneId, out response);
                        //try to set values
                        _DigitalStrom.DigitalStromApiOperations.SetZoneSceneValues(request.ZoneId, request.GroupId,request.SceneId,out response);
                        break;
                    case DigitalStromRequestTypes.ZONE_UNDO_SCENE:
                        requestType = "ZONE_UNDO_SCENE (Zone=" + request.ZoneId + " Scene=" + request.SceneId + ")";
                        PrintToDebugSp("Initiate " + requestType);
                        returnValue = _DigitalStrom.Zone_UndoScene(request.ZoneId, request.SceneId, out response);
                        break;
                    // Group requests reuse the Zone_* client methods through their overloads that
                    // take a group id between zone and scene.
                    case DigitalStromRequestTypes.GROUP_SAVE_SCENE:
                        requestType = "GROUP_SAVE_SCENE (Zone=" + request.ZoneId + " Group=" + request.GroupId + " Scene=" + request.SceneId + ")";
                        PrintToDebugSp("Initiate " + requestType);
                        returnValue = _DigitalStrom.Zone_SaveScene(request.ZoneId, request.GroupId, request.SceneId, out response);
                        break;
                    // Like the zone call case, a group call is followed by `SetZoneSceneValues`
                    // for the same zone, group and scene. Its result is not used for
                    // `returnValue`.
                    case DigitalStromRequestTypes.GROUP_CALL_SCENE:
                        requestType = "GROUP_CALL_SCENE (Zone=" + request.ZoneId + " Group=" + request.GroupId + " Scene=" + request.SceneId + ")";
                        PrintToDebugSp("Initiate " + requestType);

                        //Call Zone Scene
                        returnValue = _DigitalStrom.Zone_CallScene(request.ZoneId, request.GroupId, request.SceneId, out response);
                       // try to set values
                        _DigitalStrom.DigitalStromApiOperations.SetZoneSceneValues(request.ZoneId, request.GroupId, request.SceneId, out response);
                        break;
                    case DigitalStromRequestTypes.GROUP_UNDO_SCENE:
                        requestType = "GROUP_UNDO_SCENE (Zone=" + request.ZoneId + " Group=" + request.GroupId + " Scene=" + request.SceneId + ")";
                        PrintToDebugSp("Initiate " + requestType);
                        returnValue = _DigitalStrom.Zone_UndoScene(request.ZoneId, request.GroupId, request.SceneId, out response);
                        break;
                    case DigitalStromRequestTypes.DEVICE_SAVE_SCENE:
                        requestType = "DEVICE_SAVE_SCENE (Device="+request.DeviceDsuid + " Scene=" + request.SceneId + ")";
                        PrintToDebugSp("Initiate " + requestType);
                        returnValue = _DigitalStrom.Device_SaveScene(request.DeviceDsuid, request.SceneId, out response);
                        break;
                    case DigitalStromRequestTypes.DEVICE_CALL_SCENE:
                        requestType = "DEVICE_CALL_SCENE (Device="+request.DeviceDsuid + " Scene=" + request.SceneId + ")";
                        PrintToDebugSp("Initiate " + requestType);
                        returnValue = _DigitalStrom.Device_CallScene(request.DeviceDsuid, request.SceneId, out response);
                        break;
                    case DigitalStromRequestTypes.DEVICE_UNDO_SCENE:
                        requestType = "DEVICE_UNDO_SCENE (Device="+request.DeviceDsuid + " Scene=" + request.SceneId + ")";
                        PrintToDebugSp("Initiate " + requestType);
                        returnValue = _DigitalStrom.Device_UndoScene(request.DeviceDsuid, request.SceneId, out response);
                        break;
                    case DigitalStromRequestTypes.DEVICE_TURN_ON:
                        requestType = "DEVICE_TURN_ON (Device=" + request.DeviceDsuid + ")";
                        PrintToDebugSp("Initiate " + requestType);
                        returnValue = _DigitalStrom.Device_TurnOn(request.DeviceDsuid, out response);
                        break;
                    case DigitalStromRequestTypes.DEVICE_TURN_OFF:
                        requestType = "DEVICE_TURN_OFF (Device=" + request.DeviceDsuid + ")";
                        PrintToDebugSp("Initiate " + requestType);
                        returnValue = _DigitalStrom.Device_TurnOff(request.DeviceDsuid, out response);
                        break;
                    case DigitalStromRequestTypes.DEVICE_INCREASE:
                        requestType = "DEVICE_INCREASE (Device=" + request.DeviceDsuid + ")";
                        PrintToDebugSp("Initiate " + requestType);
                        returnValue = _DigitalStrom.Device_IncreaseValue(request.DeviceDsuid, out response);
                        break;
                    case DigitalStromRequestTypes.DEVICE_DECREASE:
                        requestType = "DEVICE_DECREASE (Device=" + request.DeviceDsuid + ")";
                        PrintToDebugSp("Initiate " + requestType);
                        returnValue = _DigitalStrom.Device_DecreaseValue(request.DeviceDsuid, out response);
                        break;
                    // `Value` is narrowed to `Int16` before it is sent as the device value.
                    case DigitalStromRequestTypes.DEVICE_SET_VALUE:
                        requestType = "DEVICE_SET_VALUE (Device=" + request.DeviceDsuid + " Value=" + request.Value + ")";
                        PrintToDebugSp("Initiate " + requestType);
                        returnValue = _DigitalStrom.Device_SetValue(request.DeviceDsuid, (Int16)request.Value, out response);
                        break;
                    // The angle goes through the generic output-value call, with the blind-angle
                    // channel id passed as a byte. The value path is the same Int16 narrowing as
                    // for `DEVICE_SET_VALUE`.
                    case DigitalStromRequestTypes.DEVICE_SET_ANGLE:
                        requestType = "DEVICE_SET_ANGLE (Device=" + request.DeviceDsuid + " Value=" + request.Value + ")";
                        PrintToDebugSp("Initiate " + requestType);
                        returnValue = _DigitalStrom.Device_SetOutputValue(request.DeviceDsuid, (Int16)request.Value, (byte)ChannelIDs.BlindOutputAngle, out response);
                        break;
                    // Group and zone set-value share `Zone_SetValue`. The group variant adds
                    // `GroupId`, and both narrow `Value` to a byte.
                    case DigitalStromRequestTypes.GROUP_SET_VALUE:
                        requestType = "GROUP_SET_VALUE (Zone=" + request.ZoneId + " Group=" + request.GroupId + " Value=" + request.Value + ")";
                        PrintToDebugSp("Initiate " + requestType);
                        returnValue = _DigitalStrom.Zone_SetValue(request.ZoneId, request.GroupId, (byte)request.Value, out response);
                        break;
                    case DigitalStromRequestTypes.ZONE_SET_VALUE:
                        requestType = "ZONE_SET_VALUE (Zone=" + request.ZoneId + " Value=" + request.Value + ")";
                        PrintToDebugSp("Initiate " + requestType);
                        returnValue = _DigitalStrom.Zone_SetValue(request.ZoneId, (byte)request.Value, out response);
                        break;
                    // Pushes a sensor value into a zone. The group id is passed as a short, and
                    // `SensorType` and `Value` are forwarded unchanged.
                    case DigitalStromRequestTypes.ZoneGroupSensorSetValue:
                        requestType = "_ZONE_GROUP_SENSOR_SET_VALUE (Zone=" + request.ZoneId + " Group=" + request.GroupId + " SensorType="+request.SensorType+" Value=" + request.Value + ")";
                        PrintToDebugSp("Initiate " + requestType);
                        returnValue = _DigitalStrom.Zone_PushSensorValue(request.ZoneId, (short)request.GroupId, request.SensorType, request.Value, out response);
                        break;
                    // Only the action id goes to the server. The action name is used only in the
                    // log text.
                    case DigitalStromRequestTypes.UserDefinedAction_Call:
                        requestType = "CALL_USER_DEFINED_ACTION (actionName=" + request.actionOrStateName + "  actionID=" + request.actionOrStateId +")";
                        PrintToDebugSp("Initiate " + requestType);
                        returnValue = _DigitalStrom.Event_Raise_UserDefinedEvent(request.actionOrStateId, out response);
                        break;
                    // A system state is set with a null owner, whereas the user-defined state case
                    // below passes `request.stateOwner`. Otherwise both use `System_SetState` with
                    // the same id and `stateSetString` arguments.
                    case DigitalStromRequestTypes.SystemState_Set:
                        requestType = "SET_SYSTEM_STATE (stateName=" + request.actionOrStateName + ")";
                        PrintToDebugSp("Initiate " + requestType);
                        returnValue = _DigitalStrom.System_SetState(request.actionOrStateId, request.stateSetString, null, out response);
                        break;
                    case DigitalStromRequestTypes.UserDefinedState_Set:
                        requestType = "CALL_USER_DEFINED_STATE (stateName=" + request.actionOrStateName + "  stateID=" + request.actionOrStateId + "  activate=" + request.stateSetString + ")";
                        PrintToDebugSp("Initiate " + requestType);
                        returnValue = _DigitalStrom.System_SetState(request.actionOrStateId, request.stateSetString, request.stateOwner, out response);
                        break;
                    // Forwards zone, control name and value to the heating control call. The log
                    // text shows only mode and value.
                    case DigitalStromRequestTypes.ZONE_SET_TEMP_CONTROL_VALUE:
                        requestType = "ZONE_SET_TEMP_CONTROL_VALUE (mode=" + request.controlName+ "  value="+request.Value+ ")";
                        PrintToDebugSp("Initiate " + requestType);
                        returnValue = _DigitalStrom.Zone_SetdHeatingControlValues(request.ZoneId, request.controlName, request.Value, out response);
                        break;
                }

                // The elapsed time is computed again in each branch, so the logged duration
                // includes the time spent building the message.
                if (returnValue == true)
                {
                    PrintToDebugSp(requestType + " succeed in " + (Environment.TickCount - beginTicks) + "ms -> Response: " + response);
                }
                else
                {
                    PrintToDebugSp(requestType + " failed in " + (Environment.TickCount - beginTicks) + "ms -> Response: " + response);
                }
            }
            catch (Exception e)
            {
                // Only the exception message is traced here, not the stack trace that the trigger
                // handlers below log.
                SimpleTrace.Error("digitalStrom RequestSendTaskFunction error - " + e.Message);
            }
        }

        /// <summary>
        /// Returns the local long time string followed by ":" and the millisecond part. The
        /// milliseconds are not zero-padded, so 5 ms appears as ":5". `DateTime.Now` is read twice,
        /// so the two parts come from slightly different instants.
        /// </summary>
        private string GetTimeString()
        {
            return DateTime.Now.ToLongTimeString() + ":" + DateTime.Now.Millisecond;
        }

        #region TriggerContorlValue
        /// <summary>
        /// Trigger for the channel list. It takes over the server data and application token from
        /// the new list, shares that token with the action and state properties, and applies the
        /// list. It returns the result of `SetDynamicSharedProperties`, or false if any step
        /// throws, with the message placed in `ErrorMessage`.
        /// </summary>
        public bool TriggerChannels(Object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                // A `Value` of another type throws `InvalidCastException` here, which the catch
                // turns into a false result with `ErrorMessage` set.
                DigitalStromChannelList channelList = (DigitalStromChannelList)Value;
                //special handling: ServerData from configDialog is not set properly (only has the name)
                //workaround:
                _Property_Channels.ServerData = channelList.ServerData;
                // The token read from the new channel data is written into the action and
                // user-defined-state server data as well, so all three properties connect with the
                // same token.
                _Property_ApplicationToken = _Property_Channels.ServerData.ApplicationToken;
                _Property_Actions.ServerData.ApplicationToken = _Property_ApplicationToken;
                _Property_UserDefinedStates.ServerData.ApplicationToken = _Property_ApplicationToken;
                // `Meters` is copied only after `SetDynamicSharedProperties` succeeds without
                // throwing. The new list keeps later changes to `channelList.Meters` out of
                // `_Property_Channels`.
                ok = SetDynamicSharedProperties(channelList);
                //duplicate channel list as there is a coupling to other variable
                _Property_Channels.Meters = new List<string>(channelList.Meters);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            // `FillChannelMap` runs after the catch, so the map is rebuilt even when applying the
            // list failed.
            FillChannelMap();
            return ok;
        }

        /// <summary>
        /// Stores the certificate flag and copies it into the connection data of all three
        /// server-data objects. A null or non-bool value fails the unboxing and returns false with
        /// `ErrorMessage` set.
        /// </summary>
        public bool TriggerAcceptAllCertificates(Object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                _Property_AcceptAllCertificates = (bool)Value;
                _Property_Channels.ServerData.Connection.AcceptAllCertificates = _Property_AcceptAllCertificates;
                _Property_Actions.ServerData.Connection.AcceptAllCertificates = _Property_AcceptAllCertificates;
                _Property_UserDefinedStates.ServerData.Connection.AcceptAllCertificates = _Property_AcceptAllCertificates;
                ok = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return ok;
        }

        /// <summary>
        /// Applies a state list without touching server data or the token, unlike the channel,
        /// action and user-defined-state triggers. The channel map is rebuilt whatever the outcome.
        /// </summary>
        public bool TriggerStates(Object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                DigitalStromStateList channelList = (DigitalStromStateList)Value;
                ok = SetDynamicSharedPropertiesStates(channelList);               
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            // Runs outside the try, so a failed cast or apply still refreshes the channel map from
            // whatever state the properties are in.
            FillChannelMap();
            return ok;
        }

        /// <summary>
        /// Mirrors `TriggerChannels` for user-defined states. This list's server data becomes the
        /// source of the shared application token for channels and actions, and the channel map is
        /// rebuilt even on failure.
        /// </summary>
        public bool TriggerUserDefinedStates(Object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                DigitalStromUserDefinedStateList channelList = (DigitalStromUserDefinedStateList)Value;
                //special handling: ServerData from configDialog is not set properly (only has the name)
                _Property_UserDefinedStates.ServerData = channelList.ServerData;
                _Property_ApplicationToken = _Property_UserDefinedStates.ServerData.ApplicationToken;
                _Property_Channels.ServerData.ApplicationToken = _Property_ApplicationToken;
                _Property_Actions.ServerData.ApplicationToken = _Property_ApplicationToken;
                ok = SetDynamicSharedPropertiesUserDefinedStates(channelList);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            FillChannelMap();
            return ok;
        }

        /// <summary>
        /// Mirrors `TriggerChannels` for user-defined actions. The action list's server data is
        /// taken over, and its token is pushed to the channel and user-defined-state properties.
        /// </summary>
        public bool TriggerActions(Object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                DigitalStromUserDefinedActionList actionList = (DigitalStromUserDefinedActionList)Value;
                //special handling: ServerData from configDialog is not set properly (only has the name)               
                _Property_Actions.ServerData = actionList.ServerData;
                _Property_ApplicationToken = _Property_Actions.ServerData.ApplicationToken;
                _Property_Channels.ServerData.ApplicationToken = _Property_ApplicationToken;
                _Property_UserDefinedStates.ServerData.ApplicationToken = _Property_ApplicationToken;
                ok = SetDynamicSharedPropertiesActions(actionList);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            FillChannelMap();
            return ok;
        }

        /// <summary>
        /// Stores the server string and copies it into the connection data of all three server-data
        /// objects. A non-string value fails the cast and returns false. A null value passes the
        /// cast and is stored as null.
        /// </summary>
        public bool TriggerServer(Object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                _Property_Server = (string)Value;
                _Property_Channels.ServerData.Connection.Server = _Property_Server;
                _Property_Actions.ServerData.Connection.Server = _Property_Server;
                _Property_UserDefinedStates.ServerData.Connection.Server = _Property_Server;
                ok = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return ok;
        }

        /// <summary>
        /// Unlike the handlers above, this one starts from true and never sets the error message. A
        /// conversion failure is only traced and reported as false.
        /// </summary>
        public bool TriggerDriverOnOff(Object value, ref string errorMessage)
        {
            bool returnValue = true;
            try
            {
                // `Convert.ToBoolean` turns null into false and parses "True" or "false" strings,
                // ignoring case. A string such as "1" throws `FormatException`, and then neither
                // field changes.
                _Property_DriverOnOff = Convert.ToBoolean(value);
                _DriverOn = _Property_DriverOnOff;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// Stores the flag as converted by `Convert.ToBoolean`. Null becomes false, and an
        /// unparsable string returns false, leaving the property unchanged.
        /// </summary>
        public bool TriggerClearScenesOnlyOnUndo(Object value, ref string errorMessage)
        {
            bool returnValue = true;
            try
            {
                _Property_ClearScenesOnlyOnUndo = Convert.ToBoolean(value);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                returnValue = false;
            }
            return returnValue;
        }

        /// <summary>
        /// Same conversion rules as the other `Convert.ToBoolean` triggers: null gives false, and a
        /// failure leaves the previous value in place.
        /// </summary>
        public bool TriggerReadUnknownSceneValues(Object value, ref string errorMessage)
        {
            bool returnValue = true;
            try
            {
                _Property_ReadUnknownSceneValues = Convert.ToBoolean(value);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                returnValue = false;
            }
            return returnValue;
        }
        /// <summary>
        /// Sets the scene-value update flag with the same conversion rules and error handling as
        /// the other bool triggers in this group.
        /// </summary>
        public bool TriggerSceneValueActive(Object value, ref string errorMessage)
        {
            bool returnValue = true;
            try
            {
                _Property_SceneValueUpdate = Convert.ToBoolean(value);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                returnValue = false;
            }
            return returnValue;
        }
        /// <summary>
        /// Sets the scene-value update time as an Int16.
        /// </summary>
        public bool TriggerSceneValueActiveTime(Object value, ref string errorMessage)
        {
            bool returnValue = true;
            try
            {
                // Null converts to 0. A value above 32767 or below -32768 throws
                // `OverflowException`, so the property keeps its old value and the method returns
                // false.
                _Property_SceneValueUpdateTime = Convert.ToInt16(value);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                returnValue = false;
            }
            return returnValue;
        }

        /// <summary>
        /// Stores whether device values are read at startup. Only a boxed bool is accepted, and
        /// anything else returns false with `ErrorMessage` set.
        /// </summary>
        public bool TriggerUpdateValues(Object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                _Property_UpdateDeviceValuesAtStartup = (bool)Value;
                ok = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return ok;
        }

        /// <summary>
        /// Changing the per-device flag adds or removes only the per-device scene datapoints. When
        /// scene datapoints in general are off, switching this flag on only stores it, and nothing
        /// is created until `TriggerCreateSceneSps` turns them on.
        /// </summary>
        public bool TriggerCreateDeviceSpecificSceneSps(Object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                _Property_CreateDeviceSpecificSceneSPs = (bool)Value;
                // Creation goes through the full `CreateSceneSpecificSps`, which re-adds the
                // apartment, zone and group datapoints as well and then the per-device ones,
                // because the flag is already true at that point.
                if (_Property_CreateSceneSps && _Property_CreateDeviceSpecificSceneSPs)
                {
                    CreateSceneSpecificSps();
                }
                else if (_Property_CreateDeviceSpecificSceneSPs == false)
                {
                    // Only the per-device datapoints are removed. Apartment, zone and group scene
                    // datapoints stay as long as `_Property_CreateSceneSps` is true.
                    DeleteSceneSpecificSpsPerDevice();
                }
                ok = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return ok;
        }
        /// <summary>
        /// Turns all scene datapoints on or off. With the flag on, the per-device set is included
        /// only when `_Property_CreateDeviceSpecificSceneSPs` is already true.
        /// </summary>
        public bool TriggerCreateSceneSps(Object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                _Property_CreateSceneSps = (bool)Value;
                if (_Property_CreateSceneSps)
                {
                    CreateSceneSpecificSps();
                }
                else
                {
                    // Turning scene datapoints off removes the per-device ones too, through the
                    // call at the end of `DeleteSceneSpecificSps`, whatever the per-device flag
                    // says.
                    DeleteSceneSpecificSps();
                }
                ok = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return ok;
        }


        /// <summary>
        /// Adds the scene datapoints in three layers: apartment, each zone once, and each
        /// zone/group pair once. It then adds the per-device layer if that is enabled. Names come
        /// from `DigitalStromSPNameHelper`, and `DeleteSceneSpecificSps` must build the same names
        /// to remove them.
        /// </summary>
        private void CreateSceneSpecificSps()
        {
            // The apartment layer gets call and save datapoints that accept a bool or a 1-bit
            // controlled value, plus a byte state datapoint. With 128 scenes that is 3 × 128 = 384
            // datapoints, added outside any try, so an exception here ends the method.
            for (int i = 0; i < NUMBER_OF_SCENES; i++)
            {
                AddSp( GetID, DigitalStromSPNameHelper.GetAppartmentCallSceneSpName(i), null, new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) }, SPHandler_AppartmentCallSpecificScene, null, true, false);
            }
            for (int i = 0; i < NUMBER_OF_SCENES; i++)
            {
                AddSp( GetID, DigitalStromSPNameHelper.GetAppartmentSaveSceneSpName(i), null, new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) }, SPHandler_AppartmentSaveSpecificScene, null, true, false);
            }
            for (int i = 0; i < NUMBER_OF_SCENES; i++)
            {
                // The apartment state datapoint is typed as byte and has no handler, while the
                // zone, group and device state datapoints below are bool.
                AddSp( GetID, DigitalStromSPNameHelper.GetAppartmentSceneStateSpName(i), typeof(byte), null, null, null, true, false);
            }

            // Maps each zone id to the group ids already handled in it. Channels that share a zone
            // or a zone/group pair therefore add their datapoints only once.
            Dictionary<int, List<int>> handledZones = new Dictionary<int, List<int>>();

            foreach (var chan in _Property_Channels.Values)
            {
                try
                {
                    // The first channel seen for a zone adds 3 × 128 = 384 zone datapoints, named
                    // from that channel's `ZoneName`.
                    if (!handledZones.ContainsKey(chan.ZoneId))
                    {
                        handledZones.Add(chan.ZoneId, new List<int>());
                        for (int i = 0; i < NUMBER_OF_SCENES; i++)
                        {
                            // Each scene has its own try, so a failing `AddSp` skips the rest of
                            // that scene's datapoints but not the remaining scenes. The outer try
                            // skips the rest of a channel whose data throws.
                            try
                            {
                                AddSp(GetID, DigitalStromSPNameHelper.GetZoneSceneStateSpNameFromChannelName(chan.ZoneName, chan.ZoneId, i), typeof(bool), null, null, null, false, false);
                                AddSp(GetID, DigitalStromSPNameHelper.GetZoneCallSceneSpNameFromChannelName(chan.ZoneName, chan.ZoneId, i), null, new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) }, SPHandler_ZoneCallSpecificScene, null, false, false);
                                AddSp(GetID, DigitalStromSPNameHelper.GetZoneSaveSceneSpNameFromChannelName(chan.ZoneName, chan.ZoneId, i), null, new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) }, SPHandler_ZoneSaveSpecificScene, null, false, false);
                            }
                            catch { }
                        }
                    }

                    //add group only if not already done
                    foreach(long groupId in chan.Groups.Keys)
                    {
                        // The group id is stored as int, so pairs already handled are recognized
                        // regardless of which channel brings them.
                        if (!handledZones[chan.ZoneId].Contains((int)groupId))
                        {
                            handledZones[chan.ZoneId].Add((int)groupId);
                            for (int i = 0; i < NUMBER_OF_SCENES; i++)
                            {
                                try
                                {
                                    //Add scene name only once per group (because of speacial content (64 only), has an description when loopback is active)
                                    if (i <= 63)
                                    {
                                        // The scene-name datapoint exists only for scenes 0 to 63,
                                        // so each new zone/group pair adds 64 name datapoints plus
                                        // 3 × 128 state, call and save datapoints, 448 in all.
                                        AddSp(GetID, DigitalStromSPNameHelper.GetGroupSceneNameSpNameFromChannelName(chan.ZoneName, chan.ZoneId, chan.Groups[(int)groupId], (int)groupId, i), typeof(string), null, null, null, false, false);
                                    }

                                    AddSp(GetID, DigitalStromSPNameHelper.GetGroupScenesStateSpNameFromChannelName(chan.ZoneName, chan.ZoneId, chan.Groups[(int)groupId], (int)groupId, i), typeof(bool), null, null, null, false, false);
                                    AddSp(GetID, DigitalStromSPNameHelper.GetGroupCallSceneSpNameFromChannelName(chan.ZoneName, chan.ZoneId, chan.Groups[(int)groupId], (int)groupId, i), null, new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) }, SPHandler_GroupCallSpecificScene, null, false, false);
                                    AddSp(GetID, DigitalStromSPNameHelper.GetGroupSaveSceneSpNameFromChannelName(chan.ZoneName, chan.ZoneId, chan.Groups[(int)groupId], (int)groupId, i), null, new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) }, SPHandler_GroupSaveSpecificScene, null, false, false);
                                }
                                catch { }
                            }
                        }
                    }
                    
                }
                catch{}
            }

            // This runs after the zone and group layers, so enabling per-device datapoints never
            // skips the other layers.
            if (_Property_CreateDeviceSpecificSceneSPs == true)
            {
                CreateSceneSpecificSpsPerDevice();
            }
        }
        /// <summary>
        /// Adds state, call and save datapoints for every scene on each channel of type
        /// `OutDevice`, 384 per such channel. Other channel types get none, and channels are not
        /// deduplicated here.
        /// </summary>
        private void CreateSceneSpecificSpsPerDevice()
        {
            foreach (var chan in _Property_Channels.Values)
            {
                try
                {
                    //scene should only be  pointed to out device 
                    if (chan.ChannelType == ChannelTypes.OutDevice)
                    {
                        // Per-device names are derived from the whole channel object, and the
                        // delete method passes the same object to build matching names.
                        for (int i = 0; i < NUMBER_OF_SCENES; i++)
                        {
                            try
                            {
                                AddSp(GetID, DigitalStromSPNameHelper.GetDeviceSceneStateSpNameFromChannelName(chan, i), typeof(bool), null, null, null, false, false);
                                AddSp(GetID, DigitalStromSPNameHelper.GetDeviceCallSceneSpNameFromChannelName(chan, i), null, new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) }, SPHandler_DeviceCallSpecificScene, null, false, false);
                                AddSp(GetID, DigitalStromSPNameHelper.GetDeviceSaveSceneSpNameFromChannelName(chan, i), null, new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) }, SPHandler_DeviceSaveSpecificScene, null, false, false);
                            }
                            catch { }
                        }
                    }
                }
                catch (Exception)
                {}
            }
        }

        /// <summary>
        /// Removes the apartment, zone and group scene datapoints and then the per-device ones. It
        /// rebuilds each name from the current `_Property_Channels`, so it can only remove
        /// datapoints whose names those channels still produce.
        /// </summary>
        private void DeleteSceneSpecificSps()
        {
            for (int i = 0; i < NUMBER_OF_SCENES; i++)
            {
                RemoveSp(DigitalStromSPNameHelper.GetAppartmentCallSceneSpName(i));
            }
            for (int i = 0; i < NUMBER_OF_SCENES; i++)
            {
                RemoveSp(DigitalStromSPNameHelper.GetAppartmentSaveSceneSpName(i));
            }
            for (int i = 0; i < NUMBER_OF_SCENES; i++)
            {
                RemoveSp(DigitalStromSPNameHelper.GetAppartmentSceneStateSpName(i));
            }

            // Uses the same zone-to-groups bookkeeping as creation, so each zone and each
            // zone/group pair is removed once.
            Dictionary<int, List<int>> handledZones = new Dictionary<int, List<int>>();

            foreach (var chan in _Property_Channels.Values)
            {
                try
                {
                    if (!handledZones.ContainsKey(chan.ZoneId))
                    {
                        handledZones.Add(chan.ZoneId, new List<int>());
                        for (int i = 0; i < NUMBER_OF_SCENES; i++)
                        {
                            try
                            {
                                RemoveSp(DigitalStromSPNameHelper.GetZoneSceneStateSpNameFromChannelName(chan.ZoneName, chan.ZoneId, i));
                                RemoveSp(DigitalStromSPNameHelper.GetZoneCallSceneSpNameFromChannelName(chan.ZoneName, chan.ZoneId, i));
                                RemoveSp(DigitalStromSPNameHelper.GetZoneSaveSceneSpNameFromChannelName(chan.ZoneName, chan.ZoneId, i));
                            }
                            catch { }
                        }
                    }
                    //remove group only if not already done
                    foreach (long groupId in chan.Groups.Keys)
                    {
                        // Each group's scene block is removed at most once per zone, even when
                        // several channels list the same group.
                        if (!handledZones[chan.ZoneId].Contains((int)groupId))
                        {
                            handledZones[chan.ZoneId].Add((int)groupId);
                            for (int i = 0; i < NUMBER_OF_SCENES; i++)
                            {
                                try
                                {
                                    // Only scenes 0 to 63 had a scene-name datapoint, so the
                                    // removal matches that range.
                                    if (i <= 63)
                                    {
                                        RemoveSp(DigitalStromSPNameHelper.GetGroupSceneNameSpNameFromChannelName(chan.ZoneName, chan.ZoneId, chan.Groups[(int)groupId], (int)groupId, i));
                                    }
                                    RemoveSp(DigitalStromSPNameHelper.GetGroupScenesStateSpNameFromChannelName(chan.ZoneName, chan.ZoneId, chan.Groups[(int)groupId], (int)groupId, i));
                                    RemoveSp(DigitalStromSPNameHelper.GetGroupCallSceneSpNameFromChannelName(chan.ZoneName, chan.ZoneId, chan.Groups[(int)groupId], (int)groupId, i));
                                    RemoveSp(DigitalStromSPNameHelper.GetGroupSaveSceneSpNameFromChannelName(chan.ZoneName, chan.ZoneId, chan.Groups[(int)groupId], (int)groupId, i));
                                }
                                catch { }
                            }
                        }
                    }
                }
                catch { }
            }
            // The per-device layer is always cleared when scene datapoints are turned off,
            // independent of the per-device flag.
            DeleteSceneSpecificSpsPerDevice();
        }
        /// <summary>
        /// Removes the state, call and save datapoints for every scene of each `OutDevice` channel.
        /// It is called on its own when only the per-device flag is switched off.
        /// </summary>
        private void DeleteSceneSpecificSpsPerDevice()
        {
            Dictionary<int, List<int>> handledZones = new Dictionary<int, List<int>>();
            //Remove scene per device sp's 
            foreach (var chan in _Property_Channels.Values)
            {
                try
                {
                    //scene should only be  pointed to out device 
                    if (chan.ChannelType == ChannelTypes.OutDevice)
                    {
                        // Each scene's three removals share a try, so a throw skips the remaining
                        // removals for that scene only.
                        for (int i = 0; i < NUMBER_OF_SCENES; i++)
                        {
                            try
                            {
                                RemoveSp(DigitalStromSPNameHelper.GetDeviceSceneStateSpNameFromChannelName(chan, i));
                                RemoveSp(DigitalStromSPNameHelper.GetDeviceCallSceneSpNameFromChannelName(chan, i));
                                RemoveSp(DigitalStromSPNameHelper.GetDeviceSaveSceneSpNameFromChannelName(chan, i));
                            }
                            catch { }
                        }
                    }
                }
                catch (Exception) { }
            }
        }
        #endregion

    }
}

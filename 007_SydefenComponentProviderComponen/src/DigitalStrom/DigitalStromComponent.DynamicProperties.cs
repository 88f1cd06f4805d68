/*
 * Registers this component's shared properties from its loaded configuration, run through
 * InitDynamicProperties after the base class has added its own. It walks five collections in a
 * fixed order: user defined actions, user defined states, states, meters, then channels, and each
 * property name comes from a DigitalStromSPNameHelper method. In the channel section a local
 * dictionary keeps zone-level and group-level properties from being registered more than once when
 * several channels share a zone or a group. Device channels still get their own properties on
 * every pass. Errors are caught and traced per entry, so one bad entry does not stop the
 * registration of the others.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.DigitalStrom;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sydefen.ComponentProvider.Components.DigitalStrom
{
    public partial class DigitalStromComponent : SydefenComponent, IDataConfigAccess
    {
        /// <summary>
        /// Reads _Property_Actions, _Property_UserDefinedStates, _Property_States and
        /// _Property_Channels, plus the flags _Property_CreateSceneSps and
        /// _Property_CreateDeviceSpecificSceneSPs. All of these must be filled before this runs,
        /// because every property is registered from their current contents and nothing is added
        /// later here. An empty collection just skips its section.
        /// </summary>
        public override void InitDynamicProperties()
        {
            // Runs the base registration first, so the base class's properties are added before
            // any DigitalStrom-specific ones.
            base.InitDynamicProperties();

            #region UserDefinedActions Handling
            // Each action gets two properties keyed by UdaName and UdaId: a trigger and a
            // companion "Name" text property.
            foreach (DigitalStromUserDefinedAction _Property_Action in _Property_Actions.Values)
            {
                // The try is per action, so an exception is traced and the loop moves on to the
                // next action. Anything registered for this action before the exception stays
                // registered.
                try
                {
                    // A null suffix gives the action's base name. The value type is null, object
                    // is the accepted input type, SPHandler_UserDefinedActionTrigger is the
                    // handler, and a trailing null argument is passed.
                    SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetUserDefinedActionSpName(_Property_Action.UdaName, _Property_Action.UdaId, null), null, new Type[] { typeof(object) }, SPHandler_UserDefinedActionTrigger, null);
                    // Passes only a value type, string, with no input types and no handler.
                    SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetUserDefinedActionSpName(_Property_Action.UdaName, _Property_Action.UdaId, "Name"), typeof(string));
                }
                catch (Exception exception)
                {
                    SimpleTrace.Error("DigitalStrom InitDynamicProperties() Exception: " + exception.Message);
                }
            }
            #endregion

            #region UserDefinedStates Handling
            // Each user defined state gets four properties named from UdsName and UdsDisplayName.
            // One is the bool value, plus "Text", "Name" and "Value".
            foreach (DigitalStromUserDefinedState _Property_UserDefinedState in _Property_UserDefinedStates.Values)
            {
                try
                {
                    // The unsuffixed property is typed bool, accepts bool, and is the only one of
                    // the four passed a handler, SPHandler_UserDefinedStatesValue.
                    SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetUserDefinedStateSpName(_Property_UserDefinedState.UdsName, _Property_UserDefinedState.UdsDisplayName, null), typeof(bool), new Type[] { typeof(bool) }, SPHandler_UserDefinedStatesValue, null);
                    // "Text" and "Name" are string, "Value" is object, and none of the three gets
                    // input types or a handler.
                    SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetUserDefinedStateSpName(_Property_UserDefinedState.UdsName, _Property_UserDefinedState.UdsDisplayName, "Text"), typeof(string));
                    SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetUserDefinedStateSpName(_Property_UserDefinedState.UdsName, _Property_UserDefinedState.UdsDisplayName, "Name"), typeof(string));
                    SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetUserDefinedStateSpName(_Property_UserDefinedState.UdsName, _Property_UserDefinedState.UdsDisplayName, "Value"), typeof(object));
                }
                catch (Exception exception)
                {
                    SimpleTrace.Error("DigitalStrom InitDynamicProperties() Exception: " + exception.Message);
                }
            }
            #endregion

            #region States Handling

            // One property per state, named from the state's Name with the "Value" suffix. It has
            // a null value type, object input and the SPHandler_StatesValue handler.
            foreach (DigitalStromState _Property_State in _Property_States.Values)
            {
                try
                {
                    SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetStateSpName(_Property_State.Name, "Value"), null, new Type[] { typeof(object) }, SPHandler_StatesValue, null);
                }
                catch (Exception exception)
                {
                    SimpleTrace.Error("DigitalStrom InitDynamicProperties() Exception: " + exception.Message);
                }
            }

            #endregion

            #region Meters

            // Iterates the meter ids held in _Property_Channels.Meters, not the channel values.
            // Each id gets two float properties, "_Energy" and "_Consumption", with no handler.
            foreach (string _Property_Meter in _Property_Channels.Meters)
            {
                try
                {
                    SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetMeterSpNameFromMeterId(_Property_Meter, "_Energy"), typeof(float));
                    SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetMeterSpNameFromMeterId(_Property_Meter, "_Consumption"), typeof(float));
                }
                catch (Exception exception)
                {
                    SimpleTrace.Error("DigitalStrom InitDynamicProperties() Exception: " + exception.Message);
                }
            }

            #endregion

            #region Channels
            // Maps a ZoneId to the group ids already registered in that zone, and acts as a set
            // for both. Example: channels A and B are both in zone 5 and group 1. A adds key 5 and
            // registers the zone properties, then adds 1 to the list and registers the group
            // properties. B finds 5 and 1 already present and only adds its own device or
            // group-channel properties.
            Dictionary<int, List<int>> zones = new Dictionary<int, List<int>>();          

            foreach (DigitalStromChannel _Property_Channel in _Property_Channels.Values)
            {
                // Channels with ZoneId 0 never enter the zones dictionary. They are handled only
                // by the else branch at the end.
                if (_Property_Channel.ZoneId != 0)
                {
                    // This try covers the zone, device and group-channel steps for one channel. An
                    // exception here skips whatever remains for that channel, for example its
                    // device properties. Failures inside the group loop have their own inner
                    // catch.
                    try
                    {
                        // The key is added before the zone properties are registered. That makes
                        // zones[ZoneId] in the group loop below always resolvable. It also means
                        // that if a registration below throws, later channels of the same zone
                        // find the key and do not repeat the zone properties.
                        if (!zones.ContainsKey(_Property_Channel.ZoneId))
                        {
                            zones.Add(_Property_Channel.ZoneId, new List<int>());

                            // Six zone-wide controls. Save, call and undo scene accept a byte or
                            // DataPoint8BitUnsignedValue; increase and decrease accept a bool or
                            // DataPoint1BitControlledValue. _SAVE_SCENE has a null value type, and
                            // _CALL_SCENE_OUT is a byte property with no handler.
                            SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "_SAVE_SCENE"), null, new Type[] { typeof(byte), typeof(DataPoint8BitUnsignedValue) }, SPHandler_ZoneSaveSceneChannelReceived);
                            SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "_CALL_SCENE"), typeof(byte), new Type[] { typeof(byte), typeof(DataPoint8BitUnsignedValue) }, SPHandler_ZoneCallSceneChannelReceived);
                            SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "_CALL_SCENE_OUT"), typeof(byte));
                            SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "_UNDO_SCENE"), typeof(byte), new Type[] { typeof(byte), typeof(DataPoint8BitUnsignedValue) }, SPHandler_ZoneUndoSceneChannelReceived);
                            SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "_INCREASE"), null, new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) }, SPHandler_ZoneIncreaseChannelReceived);
                            SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "_DECREASE"), null, new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) }, SPHandler_ZoneDecreaseChannelReceived);

                            // With the flag set, each zone gets 128 × 3 = 384 extra properties: a
                            // bool state, a call trigger and a save trigger for every scene
                            // number.
                            if (_Property_CreateSceneSps)
                            {
                                // Scene numbers run from 0 to 127 inclusive, and each number goes
                                // into the property name.
                                for (int i = 0; i < 128; i++)
                                {
                                    SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneSceneStateSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, i), typeof(bool));
                                    SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneCallSceneSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, i), null, new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) }, SPHandler_ZoneCallSpecificScene);
                                    SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneSaveSceneSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, i), null, new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) }, SPHandler_ZoneSaveSpecificScene);
                                }
                            }

                            if (_Property_Channel.ZoneId != 0)
                            {
                                // Four float zone sensor properties. The suffixes are passed as
                                // literal strings, so a name changes only if the helper changes or
                                // the literal is edited.
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneSensorSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SpSuffixTemperature"), typeof(float));
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneSensorSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SpSuffixHumidity"), typeof(float));
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneSensorSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SpSuffixBrightness"), typeof(float));
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneSensorSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SpSuffixCO2"), typeof(float));

                                // Six heating status properties for the zone: control mode,
                                // control state and operation mode as byte, and temperature,
                                // nominal temperature and control value as float. None has a
                                // handler.
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SP_SUFFIX_Heating_ControlMode"), typeof(byte));
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SP_SUFFIX_Heating_ControlState"), typeof(byte));
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SP_SUFFIX_Heating_OperationMode"), typeof(byte));
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SP_SUFFIX_Heating_Temperature"), typeof(float));
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SP_SUFFIX_Heating_NominalTemperature"), typeof(float));
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneHeatingSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SP_SUFFIX_Heating_ControlValue"), typeof(float));

                                // Eight control-mode setpoints, each float in and float out. All
                                // eight are passed the same handler,
                                // SPHandler_ZoneHeatingControlModeTemperatureReceived, so the
                                // suffix in the property name is the only thing that tells them
                                // apart.
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SP_SUFFIX_Heating_ControlModeComfort"), typeof(float), new Type[] { typeof(float) }, SPHandler_ZoneHeatingControlModeTemperatureReceived);
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SP_SUFFIX_Heating_ControlModeCooling"), typeof(float), new Type[] { typeof(float) }, SPHandler_ZoneHeatingControlModeTemperatureReceived);
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SP_SUFFIX_Heating_ControlModeCoolingOff"), typeof(float), new Type[] { typeof(float) }, SPHandler_ZoneHeatingControlModeTemperatureReceived);
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SP_SUFFIX_Heating_ControlModeEconomy"), typeof(float), new Type[] { typeof(float) }, SPHandler_ZoneHeatingControlModeTemperatureReceived);
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SP_SUFFIX_Heating_ControlModeHoliday"), typeof(float), new Type[] { typeof(float) }, SPHandler_ZoneHeatingControlModeTemperatureReceived);
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SP_SUFFIX_Heating_ControlModeNight"), typeof(float), new Type[] { typeof(float) }, SPHandler_ZoneHeatingControlModeTemperatureReceived);
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SP_SUFFIX_Heating_ControlModeNotUsed"), typeof(float), new Type[] { typeof(float) }, SPHandler_ZoneHeatingControlModeTemperatureReceived);
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneHeatingControlValuesSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SP_SUFFIX_Heating_ControlModeOff"), typeof(float), new Type[] { typeof(float) }, SPHandler_ZoneHeatingControlModeTemperatureReceived);

                                // The same eight mode suffixes are registered again through a
                                // different helper as bool state properties without handlers. Each
                                // mode ends up with a setpoint, a state and a trigger.
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SP_SUFFIX_Heating_ControlModeComfort"), typeof(bool));
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SP_SUFFIX_Heating_ControlModeCooling"), typeof(bool));
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SP_SUFFIX_Heating_ControlModeCoolingOff"), typeof(bool));
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SP_SUFFIX_Heating_ControlModeEconomy"), typeof(bool));
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SP_SUFFIX_Heating_ControlModeHoliday"), typeof(bool));
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SP_SUFFIX_Heating_ControlModeNight"), typeof(bool));
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SP_SUFFIX_Heating_ControlModeNotUsed"), typeof(bool));
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneHeatingControlModeStateSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SP_SUFFIX_Heating_ControlModeOff"), typeof(bool));

                                // The third set for the same eight modes: triggers with a null
                                // value type and object input, all sharing
                                // SPHandler_ZoneHeatingControlModeReceived.
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SP_SUFFIX_Heating_ControlModeComfort"), null, new Type[] { typeof(object) }, SPHandler_ZoneHeatingControlModeReceived);
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SP_SUFFIX_Heating_ControlModeCooling"), null, new Type[] { typeof(object) }, SPHandler_ZoneHeatingControlModeReceived);
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SP_SUFFIX_Heating_ControlModeCoolingOff"), null, new Type[] { typeof(object) }, SPHandler_ZoneHeatingControlModeReceived);
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SP_SUFFIX_Heating_ControlModeEconomy"), null, new Type[] { typeof(object) }, SPHandler_ZoneHeatingControlModeReceived);
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SP_SUFFIX_Heating_ControlModeHoliday"), null, new Type[] { typeof(object) }, SPHandler_ZoneHeatingControlModeReceived);
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SP_SUFFIX_Heating_ControlModeNight"), null, new Type[] { typeof(object) }, SPHandler_ZoneHeatingControlModeReceived);
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SP_SUFFIX_Heating_ControlModeNotUsed"), null, new Type[] { typeof(object) }, SPHandler_ZoneHeatingControlModeReceived);
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneHeatingControlModeTriggerSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, "SP_SUFFIX_Heating_ControlModeOff"), null, new Type[] { typeof(object) }, SPHandler_ZoneHeatingControlModeReceived);
                            }
                        }

                        // Runs for every channel in the zone, not only the first one. A group seen
                        // on an earlier channel of the same zone is skipped by the check below, so
                        // each zone and group pair is registered once.
                        foreach (long _Group in _Property_Channel.Groups.Keys)
                        {
                            // The same int value is stored in the zone's group list and passed to
                            // the helper, so later membership checks compare against this
                            // converted id.
                            int group = (int)_Group;

                            // Per-group try: a failing group is traced and the next group is still
                            // tried. The zone properties registered above are unaffected.
                            try
                            {
                                // The group is recorded before its properties are registered. Even
                                // if a registration throws, the pair counts as done for later
                                // channels.
                                if (!zones[_Property_Channel.ZoneId].Contains(group))
                                {
                                    zones[_Property_Channel.ZoneId].Add(group);

                                    SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, _Property_Channel.Groups[group], group, "_SAVE_SCENE"), null, new Type[] { typeof(byte), typeof(DataPoint8BitUnsignedValue) }, SPHandler_GroupSaveSceneChannelReceived);
                                    SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, _Property_Channel.Groups[group], group, "_CALL_SCENE"), typeof(byte), new Type[] { typeof(byte), typeof(DataPoint8BitUnsignedValue) }, SPHandler_GroupCallSceneChannelReceived);
                                    SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, _Property_Channel.Groups[group], group, "_CALL_SCENE_OUT"), typeof(byte));
                                    SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, _Property_Channel.Groups[group], group, "_UNDO_SCENE"), typeof(byte), new Type[] { typeof(byte), typeof(DataPoint8BitUnsignedValue) }, SPHandler_GroupUndoSceneChannelReceived);
                                    SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, _Property_Channel.Groups[group], group, "_INCREASE"), null, new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) }, SPHandler_GroupIncreaseChannelReceived);
                                    SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetGroupSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, _Property_Channel.Groups[group], group, "_DECREASE"), null, new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) }, SPHandler_GroupDecreaseChannelReceived);

                                    // With the flag set, each zone and group pair gets 64 scene
                                    // name properties plus 128 × 3 scene controls, 448 in total.
                                    if (_Property_CreateSceneSps)
                                    {
                                        for (int i = 0; i < 128; i++)
                                        {
                                            // Scene name strings are created only for scene
                                            // numbers 0 through 63. Scenes 64 through 127 get
                                            // state, call and save properties but no name.
                                            if (i <= 63)
                                            {
                                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetGroupSceneNameSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, _Property_Channel.Groups[group], group, i), typeof(string));
                                            }

                                            SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetGroupScenesStateSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, _Property_Channel.Groups[group], group, i), typeof(bool));
                                            SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetGroupCallSceneSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, _Property_Channel.Groups[group], group, i), null, new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) }, SPHandler_GroupCallSpecificScene);
                                            SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetGroupSaveSceneSpNameFromChannelName(_Property_Channel.ZoneName, _Property_Channel.ZoneId, _Property_Channel.Groups[group], group, i), null, new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) }, SPHandler_GroupSaveSpecificScene);
                                        }
                                    }
                                }
                            }
                            catch (Exception exception)
                            {
                                SimpleTrace.Error("DigitalStrom InitDynamicProperties() Exception: " + exception.Message);
                            }
                        }

                        // Device properties are registered once per device channel, with no
                        // deduplication. Their names come from the channel object itself rather
                        // than from the zone and group values.
                        if (_Property_Channel.ChannelType == ChannelTypes.ChannelTypeDevice)
                        {
                            // _ON/OFF is a bool in and out. Increase and decrease take a bool or
                            // DataPoint1BitControlledValue, and the scene controls follow the same
                            // input types as the zone and group ones.
                            SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(_Property_Channel, "_ON/OFF"), typeof(bool), new Type[] { typeof(bool) }, SPHandler_DeviceOnOffChannelReceived);
                            SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(_Property_Channel, "_INCREASE"), null, new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) }, SPHandler_DeviceIncreaseChannelReceived);
                            SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(_Property_Channel, "_DECREASE"), null, new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) }, SPHandler_DeviceDecreaseChannelReceived);
                            SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(_Property_Channel, "_SAVE_SCENE"), null, new Type[] { typeof(byte), typeof(DataPoint8BitUnsignedValue) }, SPHandler_DeviceSaveSceneChannelReceived);
                            SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(_Property_Channel, "_CALL_SCENE"), typeof(byte), new Type[] { typeof(byte), typeof(DataPoint8BitUnsignedValue) }, SPHandler_DeviceCallSceneChannelReceived);
                            SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(_Property_Channel, "_CALL_SCENE_OUT"), typeof(byte));
                            SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(_Property_Channel, "_UNDO_SCENE"), typeof(byte), new Type[] { typeof(byte), typeof(DataPoint8BitUnsignedValue) }, SPHandler_DeviceUndoSceneChannelReceived);
                            // _VALUE is a ushort in and out. _UPDATE_SCENE_VALUES is a trigger
                            // with a null value type and object input.
                            SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(_Property_Channel, "_VALUE"), typeof(ushort), new Type[] { typeof(ushort) }, SPHandler_DeviceSetValueChannelReceived);
                            SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(_Property_Channel, "_UPDATE_SCENE_VALUES"), null, new Type[] { typeof(object) }, SPHandler_DeviceUpdateSceneValuesReceived);
                            // _ANGLE, a byte in and out, is added only for channels whose Groups
                            // contain the key 2. Other device channels get no angle property.
                            if (_Property_Channel.Groups.ContainsKey(2))
                            {
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(_Property_Channel, "_ANGLE"), typeof(byte), new Type[] { typeof(byte) }, SPHandler_DeviceSetAngleChannelReceived);
                            }

                            // Power and consumption readings, float with no handler, registered
                            // for every device channel.
                            SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(_Property_Channel, "_Power[W]"), typeof(float));
                            SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(_Property_Channel, "_Consumption[kWh]"), typeof(float));
                            // Adds two float properties per sensor index. If SensorTypes has a
                            // different length from NoOfSensors, the || short-circuits and every
                            // index qualifies without reading SensorTypes, which avoids indexing
                            // past its end. Only when the lengths match are types 253 and 62
                            // skipped. Example: NoOfSensors 3 with types [62, 10, 253] gives only
                            // _Sensor_1 and _SensorAlternative_1. NoOfSensors 3 with two types
                            // gives all three pairs.
                            for (int i = 0; i < _Property_Channel.NoOfSensors; i++)
                            {
                                if (_Property_Channel.SensorTypes.Count != _Property_Channel.NoOfSensors || (_Property_Channel.SensorTypes[i] != 253 && _Property_Channel.SensorTypes[i] != 62))
                                {
                                    SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(_Property_Channel, "_Sensor_" + i), typeof(float));
                                    SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(_Property_Channel, "_SensorAlternative_" + i), typeof(float));
                                }
                            }

                            // Device scene properties need both flags. This adds 384 properties
                            // per device channel: state, call and save for scenes 0 through 127.
                            if (_Property_CreateSceneSps && _Property_CreateDeviceSpecificSceneSPs)
                            {
                                for (int i = 0; i < 128; i++)
                                {
                                    SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetDeviceSceneStateSpNameFromChannelName(_Property_Channel, i), typeof(bool));
                                    SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetDeviceCallSceneSpNameFromChannelName(_Property_Channel, i), null, new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) }, SPHandler_DeviceCallSpecificScene);
                                    SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetDeviceSaveSceneSpNameFromChannelName(_Property_Channel, i), null, new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) }, SPHandler_DeviceSaveSpecificScene);
                                }
                            }
                        }
                        else if (_Property_Channel.ChannelType == ChannelTypes.ChannelTypeGroup)
                        {
                            // Takes the first key in the dictionary's enumeration order, or -1
                            // when Groups is empty, so that an empty dictionary cannot match 0
                            // below.
                            int groupID = -1;
                            if (_Property_Channel.Groups.Count > 0)
                            {
                                groupID = (int)_Property_Channel.Groups.ElementAt(0).Key;
                            }
                            // The first sensor type, or -1 when the list is empty.
                            int sensorType = -1;
                            if (_Property_Channel.SensorTypes.Count > 0)
                            {
                                sensorType = _Property_Channel.SensorTypes[0];
                            }

                            if (sensorType == 50 && groupID == 0)
                            {
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneGroupSensorSpNameChannelName(_Property_Channel, "_SpSuffixSensorValue"), typeof(DataPoint4OctetFloatValue), new Type[] { typeof(DataPoint4OctetFloatValue) }, SPHandler_ZoneGroupSensorSetValueChannelReceived);
                            }
                            else
                            {
                                SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetZoneGroupSensorSpNameChannelName(_Property_Channel, "_SpSuffixSensorValue"), typeof(DataPoint4OctetFloatValue));
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        // Catches anything from the zone, device or group-channel steps for this
                        // channel. The message is traced and the loop continues with the next
                        // channel.
                        SimpleTrace.Error("DigitalStrom InitDynamicProperties() Exception: " + exception.Message);
                    }
                }
                else
                {
                    if (_Property_Channel.ChannelType == ChannelTypes.ChannelTypeGroup && _Property_Channel.Groups.ContainsKey(0))
                    {
                        // An apartment-level sensor property, named through its own helper, with a
                        // null input-type list and true as the final argument.
                        SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetAppartmentGroupSensorSpNameChannelName(_Property_Channel, "_SpSuffixSensorValue"), typeof(DataPoint4OctetFloatValue), null, true);
                    }
                }
            }

            #endregion
        }
    }
}

/*
 * Registers a set of named shared properties for every appliance channel the component holds, and
 * attaches handlers to the ones that accept input. InitDynamicProperties first lets the base class
 * register its own properties, then has FillChannelMap populate _Property_Channels, and then walks
 * every channel in that map. For each channel it asks which states, settings, commands and events
 * the channel supports, and registers one property per supported key. It also registers
 * per-program and per-option properties through AddProgramSps and AddOptionSps, and four
 * active-program values that every channel gets. Value-only entries are registered with just a
 * value type, while entries that take input carry a parameter type array and one of the SPHandler_
 * callbacks.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.HomeConnect;
using System;


namespace Sydefen.ComponentProvider.Components.HomeConnect
{
    public partial class HomeConnectComponent : SydefenComponent
    {
        /// <summary>
        /// Every AddSharedProperty call below passes GetID, so all of these registrations are tied
        /// to this component instance. The method runs the whole sequence each time it is called,
        /// because nothing here records that registration already happened. A second call therefore
        /// repeats every registration for every channel, and how a repeated name is handled is left
        /// to SharedProperties.
        /// </summary>
        public override void InitDynamicProperties()
        {
            // The base registrations run before any channel-specific ones, so whatever the base
            // class publishes already exists when the per-channel loop starts. Moving this call
            // below the loop would change the order in which properties appear in the registry.
            base.InitDynamicProperties();

            // This call must come before the loop, because the loop reads _Property_Channels
            // straight after it. If the map ends up empty, the loop body never runs and only the
            // base class's properties exist. A channel added to the map after this method returns
            // gets none of the properties below from here.
            FillChannelMap();

            // Each channel is handled on its own, with no state carried from one iteration to the
            // next. Every name is built by HelperFunctions.GetSpNameFromChannelName from
            // Channel.Name, a key constant and, in most calls, a group tag in angle brackets, so
            // the same key is registered once per channel that supports it. Worked count: a
            // channel that reports support for nothing still gets the Online entry and the four
            // active-program entries at the end. That is five registrations made directly here,
            // plus whatever AddProgramSps and AddOptionSps add for it.
            foreach (HomeConnectChannel Channel in _Property_Channels.Values)
            {
                // Online is registered for every channel without any support check, as a bool. It
                // uses the two-argument name overload, so unlike every other entry in this method
                // it carries no group tag.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Online), typeof(bool));

                // From here to the end of the cleaning-robot block, each state is gated by
                // SupportsState and registered under the "<States>" tag with only a value type and
                // no handler. Each block is independent, so a channel gets exactly the subset of
                // states it reports support for.
                if (Channel.SupportsState(SharedPropertyNames.SpName_BatteryChargingState))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_State_Common_BatteryChargingState, "<States>"), typeof(bool));
                }
                // Battery level is the first state that isn't bool or string: it is declared as
                // float, so a value stored in it must be a float and not an integer type.
                if (Channel.SupportsState(SharedPropertyNames.SpName_BatteryLevel))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_State_Common_BatteryLevel, "<States>"), typeof(float));
                }
                // Camera state is a single string entry with no companion flags, unlike the door
                // and operation states below, which pair a string entry with per-value bool
                // entries.
                if (Channel.SupportsState(SharedPropertyNames.SpName_CameraState))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_State_Common_CameraState, "<States>"), typeof(string));
                }
                // Charging connection is a plain bool state. The same constant is used both for
                // the support check and for the registered name.
                if (Channel.SupportsState(SharedPropertyNames.SpName_State_Common_ChargingConnection))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_State_Common_ChargingConnection, "<States>"), typeof(bool));
                }
                // Door state uses a string-plus-flags pattern: one string entry for the whole
                // state here, and in the next three blocks one bool entry each for open, closed
                // and locked. Each flag has its own support check, so a channel can get the string
                // entry without some or all of the flags.
                if (Channel.SupportsState(SharedPropertyNames.SpName_DoorState))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_State_Common_DoorState, "<States>"), typeof(string));
                }
                // Open flag of the door state. It is gated independently of the string entry
                // above, so it can appear with or without it.
                if (Channel.SupportsState(SharedPropertyNames.SpName_DoorState_Open))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_State_Common_DoorState_Open, "<States>"), typeof(bool));
                }
                if (Channel.SupportsState(SharedPropertyNames.SpName_DoorState_Closed))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_State_Common_DoorState_Closed, "<States>"), typeof(bool));
                }
                // The locked flag is the last of the three door flags; all three are bool.
                if (Channel.SupportsState(SharedPropertyNames.SpName_DoorState_Locked))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_State_Common_DoorState_Locked, "<States>"), typeof(bool));
                }
                // Local control active is a bool state, checked and named with the same constant.
                if (Channel.SupportsState(SharedPropertyNames.SpName_State_Common_LocalControlActive))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_State_Common_LocalControlActive, "<States>"), typeof(bool));
                }
                // Operation state repeats the string-plus-flags pattern: this string entry is
                // followed by nine bool flags (aborting, action required, delayed start, error,
                // finished, inactive, pause, ready, run), each behind its own SupportsState check.
                // Worked example: a channel that supports only OperationState and
                // OperationState_Run gets two entries from this group, a string and a single bool.
                if (Channel.SupportsState(SharedPropertyNames.SpName_OperationState))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_OperationState, "<States>"), typeof(string));
                }
                // The operation-state flags from here to the run flag use the same constant for
                // the support check and for the name, under the same "<States>" tag as the string
                // entry.
                if (Channel.SupportsState(SharedPropertyNames.SpName_OperationState_Aborting))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_OperationState_Aborting, "<States>"), typeof(bool));
                }
                if (Channel.SupportsState(SharedPropertyNames.SpName_OperationState_ActionRequired))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_OperationState_ActionRequired, "<States>"), typeof(bool));
                }
                if (Channel.SupportsState(SharedPropertyNames.SpName_OperationState_DelayedStart))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_OperationState_DelayedStart, "<States>"), typeof(bool));
                }
                // The error flag is one bool among the nine. A channel can report an error flag
                // without a matching string state if it supports only this key.
                if (Channel.SupportsState(SharedPropertyNames.SpName_OperationState_Error))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_OperationState_Error, "<States>"), typeof(bool));
                }
                if (Channel.SupportsState(SharedPropertyNames.SpName_OperationState_Finished))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_OperationState_Finished, "<States>"), typeof(bool));
                }
                if (Channel.SupportsState(SharedPropertyNames.SpName_OperationState_Inactive))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_OperationState_Inactive, "<States>"), typeof(bool));
                }
                if (Channel.SupportsState(SharedPropertyNames.SpName_OperationState_Pause))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_OperationState_Pause, "<States>"), typeof(bool));
                }
                if (Channel.SupportsState(SharedPropertyNames.SpName_OperationState_Ready))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_OperationState_Ready, "<States>"), typeof(bool));
                }
                // Run is the last operation-state flag. After it come the two remote-control
                // states and then the oven and robot states.
                if (Channel.SupportsState(SharedPropertyNames.SpName_OperationState_Run))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_OperationState_Run, "<States>"), typeof(bool));
                }
                // Remote control active and remote control start allowed are two independent bool
                // entries. Each needs its own support check, so a channel can expose one without
                // the other.
                if (Channel.SupportsState(SharedPropertyNames.SpName_State_Common_RemoteControlActive))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_State_Common_RemoteControlActive, "<States>"), typeof(bool));
                }
                if (Channel.SupportsState(SharedPropertyNames.SpName_State_Common_RemoteControlStartAllowed))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_State_Common_RemoteControlStartAllowed, "<States>"), typeof(bool));
                }
                // Cavity temperature is declared as float, like battery level, so it can hold
                // fractional values, unlike the Int32 setpoint temperatures registered further
                // down.
                if (Channel.SupportsState(SharedPropertyNames.SpName_State_Oven_CurrentCavityTemperature))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_State_Oven_CurrentCavityTemperature, "<States>"), typeof(float));
                }

                // The cleaning-robot states use the same "<States>" tag as the common states, so
                // on a given channel robot and appliance states sit in one group, told apart only
                // by their key constants.
                if (Channel.SupportsState(SharedPropertyNames.SpName_State_CleaningRobot_DustBoxInserted))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_State_CleaningRobot_DustBoxInserted, "<States>"), typeof(bool));
                }
                // Last selected map is the only state typed as byte, so the value it holds ranges
                // from 0 to 255. The current-map setting further down uses the wider Int32 type.
                if (Channel.SupportsState(SharedPropertyNames.SpName_State_CleaningRobot_LastSelectedMap))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_State_CleaningRobot_LastSelectedMap, "<States>"), typeof(byte));
                }
                // Lifted and lost are two separate bool flags, each gated on its own key.
                if (Channel.SupportsState(SharedPropertyNames.SpName_State_CleaningRobot_Lifted))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_State_CleaningRobot_Lifted, "<States>"), typeof(bool));
                }
                if (Channel.SupportsState(SharedPropertyNames.SpName_State_CleaningRobot_Lost))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_State_CleaningRobot_Lost, "<States>"), typeof(bool));
                }


                // Writable settings start here. Each one is registered under "<Settings>" with a
                // one-element parameter type array and SPHandler_ChangeSetting, so every setting
                // in this group shares that single handler. The three power-state entries take
                // object, so no particular value type is required by this registration. The plain
                // PowerState key has no writable entry at all: it only appears later as a string
                // under "<SettingsState>".
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_BSH_Common_Setting_PowerStateOn))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_BSH_Common_Setting_PowerStateOn, "<Settings>"), null, new Type[] { typeof(object) }, SPHandler_ChangeSetting);
                }
                // The off and standby power entries repeat the on entry's shape: an object
                // parameter and the shared setting handler.
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_BSH_Common_Setting_PowerStateOff))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_BSH_Common_Setting_PowerStateOff, "<Settings>"), null, new Type[] { typeof(object) }, SPHandler_ChangeSetting);
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_BSH_Common_Setting_PowerStateStandby))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_BSH_Common_Setting_PowerStateStandby, "<Settings>"), null, new Type[] { typeof(object) }, SPHandler_ChangeSetting);
                }
                // Temperature unit and liquid volume unit are written as bool, which allows
                // exactly two choices, and they are reported back as bool in the "<SettingsState>"
                // pass.
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_BSH_Common_Setting_TemperatureUnit))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_BSH_Common_Setting_TemperatureUnit, "<Settings>"), null, new Type[] { typeof(bool) }, SPHandler_ChangeSetting);
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_BSH_Common_Setting_LiquidVolumeUnit))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_BSH_Common_Setting_LiquidVolumeUnit, "<Settings>"), null, new Type[] { typeof(bool) }, SPHandler_ChangeSetting);
                }

                // Setpoint temperatures for each compartment (refrigerator, freezer, bottle
                // cooler, three chillers, three wine compartments) take Int32 when written. They
                // are mirrored as Int32 under "<SettingsState>", so the written and reported types
                // match, and a fractional degree can't be passed through these entries.
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Refrigeration_FridgeFreezer_Setting_SetpointTemperatureRefrigerator))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_FridgeFreezer_Setting_SetpointTemperatureRefrigerator, "<Settings>"), null, new Type[] { typeof(Int32) }, SPHandler_ChangeSetting);
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Refrigeration_FridgeFreezer_Setting_SetpointTemperatureFreezer))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_FridgeFreezer_Setting_SetpointTemperatureFreezer, "<Settings>"), null, new Type[] { typeof(Int32) }, SPHandler_ChangeSetting);
                }
                // The common refrigeration setpoints from here to the third wine compartment
                // follow the same Int32 shape as the fridge-freezer setpoints above; each is gated
                // on its own key.
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Refrigeration_Common_Setting_BottleCooler_SetpointTemperature))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_Common_Setting_BottleCooler_SetpointTemperature, "<Settings>"), null, new Type[] { typeof(Int32) }, SPHandler_ChangeSetting);
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Refrigeration_Common_Setting_ChillerLeft_SetpointTemperature))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_Common_Setting_ChillerLeft_SetpointTemperature, "<Settings>"), null, new Type[] { typeof(Int32) }, SPHandler_ChangeSetting);
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Refrigeration_Common_Setting_ChillerCommon_SetpointTemperature))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_Common_Setting_ChillerCommon_SetpointTemperature, "<Settings>"), null, new Type[] { typeof(Int32) }, SPHandler_ChangeSetting);
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Refrigeration_Common_Setting_ChillerRight_SetpointTemperature))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_Common_Setting_ChillerRight_SetpointTemperature, "<Settings>"), null, new Type[] { typeof(Int32) }, SPHandler_ChangeSetting);
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Refrigeration_Common_Setting_WineCompartment_SetpointTemperature))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_Common_Setting_WineCompartment_SetpointTemperature, "<Settings>"), null, new Type[] { typeof(Int32) }, SPHandler_ChangeSetting);
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Refrigeration_Common_Setting_WineCompartment2_SetpointTemperature))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_Common_Setting_WineCompartment2_SetpointTemperature, "<Settings>"), null, new Type[] { typeof(Int32) }, SPHandler_ChangeSetting);
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Refrigeration_Common_Setting_WineCompartment3_SetpointTemperature))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_Common_Setting_WineCompartment3_SetpointTemperature, "<Settings>"), null, new Type[] { typeof(Int32) }, SPHandler_ChangeSetting);
                }
                // The refrigerator and freezer super modes, and the eco, sabbath, vacation and
                // fresh modes after them, are all bool on both the write side and the reported
                // side.
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Refrigeration_FridgeFreezer_Setting_SuperModeRefrigerator))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_FridgeFreezer_Setting_SuperModeRefrigerator, "<Settings>"), null, new Type[] { typeof(bool) }, SPHandler_ChangeSetting);
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Refrigeration_FridgeFreezer_Setting_SuperModeFreezer))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_FridgeFreezer_Setting_SuperModeFreezer, "<Settings>"), null, new Type[] { typeof(bool) }, SPHandler_ChangeSetting);
                }
                // The eco, sabbath, vacation and fresh modes are four independent switches, each
                // with its own SupportsSetting check.
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Refrigeration_Common_Setting_EcoMode))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_Common_Setting_EcoMode, "<Settings>"), null, new Type[] { typeof(bool) }, SPHandler_ChangeSetting);
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Refrigeration_Common_Setting_SabbathMode))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_Common_Setting_SabbathMode, "<Settings>"), null, new Type[] { typeof(bool) }, SPHandler_ChangeSetting);
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Refrigeration_Common_Setting_VacationMode))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_Common_Setting_VacationMode, "<Settings>"), null, new Type[] { typeof(bool) }, SPHandler_ChangeSetting);
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Refrigeration_Common_Setting_FreshMode))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_Common_Setting_FreshMode, "<Settings>"), null, new Type[] { typeof(bool) }, SPHandler_ChangeSetting);
                }

                // Current map is written as Int32, which is wider than the byte used for the
                // last-selected-map state above. The setting and the state are separate entries
                // with separate keys.
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_ConsumerProducts_CleaningRobot_Setting_CurrentMap))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_ConsumerProducts_CleaningRobot_Setting_CurrentMap, "<Settings>"), null, new Type[] { typeof(Int32) }, SPHandler_ChangeSetting);
                }
                // Map names 1 to 3 are three separate String settings, each gated on its own key,
                // so a channel can expose fewer than three.
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_ConsumerProducts_CleaningRobot_Setting_NameOfMap_1))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_ConsumerProducts_CleaningRobot_Setting_NameOfMap_1, "<Settings>"), null, new Type[] { typeof(String) }, SPHandler_ChangeSetting);
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_ConsumerProducts_CleaningRobot_Setting_NameOfMap_2))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_ConsumerProducts_CleaningRobot_Setting_NameOfMap_2, "<Settings>"), null, new Type[] { typeof(String) }, SPHandler_ChangeSetting);
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_ConsumerProducts_CleaningRobot_Setting_NameOfMap_3))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_ConsumerProducts_CleaningRobot_Setting_NameOfMap_3, "<Settings>"), null, new Type[] { typeof(String) }, SPHandler_ChangeSetting);
                }

                // Cooking lighting registers the Lightning key as a bool switch and
                // LightningBrightness as an Int32, both written through SPHandler_ChangeSetting.
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Cooking_Common_Setting_Lightning))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Cooking_Common_Setting_Lightning, "<Settings>"), null, new Type[] { typeof(bool) }, SPHandler_ChangeSetting);
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Cooking_Common_Setting_LightningBrightness))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Cooking_Common_Setting_LightningBrightness, "<Settings>"), null, new Type[] { typeof(Int32) }, SPHandler_ChangeSetting);
                }

                // Ambient light has four settings: enabled as bool, brightness and color as Int32,
                // and custom color as String. A color is therefore passed as a number, and a
                // custom color as text.
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_BSH_Common_Setting_AmbientLightEnabled))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_BSH_Common_Setting_AmbientLightEnabled, "<Settings>"), null, new Type[] { typeof(bool) }, SPHandler_ChangeSetting);
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_BSH_Common_Setting_AmbientLightBrightness))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_BSH_Common_Setting_AmbientLightBrightness, "<Settings>"), null, new Type[] { typeof(Int32) }, SPHandler_ChangeSetting);
                }
                // Ambient light color is Int32, unlike the custom color in the next block, which
                // is String.
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_BSH_Common_Setting_AmbientLightColor))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_BSH_Common_Setting_AmbientLightColor, "<Settings>"), null, new Type[] { typeof(Int32) }, SPHandler_ChangeSetting);
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_BSH_Common_Setting_AmbientLightCustomColor))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_BSH_Common_Setting_AmbientLightCustomColor, "<Settings>"), null, new Type[] { typeof(String) }, SPHandler_ChangeSetting);
                }

                // This is a second pass over the settings. Each supported setting key also gets a
                // value-only entry under "<SettingsState>", with a value type and no handler,
                // separate from its writable "<Settings>" entry because the tag argument differs.
                // Worked example: a channel supporting PowerState, PowerStateOn and
                // TemperatureUnit gets two writable entries (PowerStateOn as object,
                // TemperatureUnit as bool) and three state entries (PowerState as string,
                // PowerStateOn as bool, TemperatureUnit as bool).
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_BSH_Common_Setting_PowerState))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_BSH_Common_Setting_PowerState, "<SettingsState>"), typeof(String));
                }
                // The on, off and standby power entries are written as object above but reported
                // here as bool. They are the only keys whose written and reported types differ.
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_BSH_Common_Setting_PowerStateOn))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_BSH_Common_Setting_PowerStateOn, "<SettingsState>"), typeof(bool));
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_BSH_Common_Setting_PowerStateOff))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_BSH_Common_Setting_PowerStateOff, "<SettingsState>"), typeof(bool));
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_BSH_Common_Setting_PowerStateStandby))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_BSH_Common_Setting_PowerStateStandby, "<SettingsState>"), typeof(bool));
                }
                // Both unit entries are reported as bool, matching the type they are written with.
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_BSH_Common_Setting_TemperatureUnit))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_BSH_Common_Setting_TemperatureUnit, "<SettingsState>"), typeof(bool));
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_BSH_Common_Setting_LiquidVolumeUnit))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_BSH_Common_Setting_LiquidVolumeUnit, "<SettingsState>"), typeof(bool));
                }

                // The setpoint state entries repeat the ten compartment keys from the writable
                // section with the same Int32 type, each behind the same SupportsSetting check as
                // its writable twin.
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Refrigeration_FridgeFreezer_Setting_SetpointTemperatureRefrigerator))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_FridgeFreezer_Setting_SetpointTemperatureRefrigerator, "<SettingsState>"), typeof(Int32));
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Refrigeration_FridgeFreezer_Setting_SetpointTemperatureFreezer))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_FridgeFreezer_Setting_SetpointTemperatureFreezer, "<SettingsState>"), typeof(Int32));
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Refrigeration_Common_Setting_BottleCooler_SetpointTemperature))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_Common_Setting_BottleCooler_SetpointTemperature, "<SettingsState>"), typeof(Int32));
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Refrigeration_Common_Setting_ChillerLeft_SetpointTemperature))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_Common_Setting_ChillerLeft_SetpointTemperature, "<SettingsState>"), typeof(Int32));
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Refrigeration_Common_Setting_ChillerCommon_SetpointTemperature))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_Common_Setting_ChillerCommon_SetpointTemperature, "<SettingsState>"), typeof(Int32));
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Refrigeration_Common_Setting_ChillerRight_SetpointTemperature))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_Common_Setting_ChillerRight_SetpointTemperature, "<SettingsState>"), typeof(Int32));
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Refrigeration_Common_Setting_WineCompartment_SetpointTemperature))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_Common_Setting_WineCompartment_SetpointTemperature, "<SettingsState>"), typeof(Int32));
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Refrigeration_Common_Setting_WineCompartment2_SetpointTemperature))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_Common_Setting_WineCompartment2_SetpointTemperature, "<SettingsState>"), typeof(Int32));
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Refrigeration_Common_Setting_WineCompartment3_SetpointTemperature))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_Common_Setting_WineCompartment3_SetpointTemperature, "<SettingsState>"), typeof(Int32));
                }
                // The super-mode and mode-switch state entries are bool, in the same order as in
                // the writable section.
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Refrigeration_FridgeFreezer_Setting_SuperModeRefrigerator))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_FridgeFreezer_Setting_SuperModeRefrigerator, "<SettingsState>"), typeof(bool));
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Refrigeration_FridgeFreezer_Setting_SuperModeFreezer))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_FridgeFreezer_Setting_SuperModeFreezer, "<SettingsState>"), typeof(bool));
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Refrigeration_Common_Setting_EcoMode))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_Common_Setting_EcoMode, "<SettingsState>"), typeof(bool));
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Refrigeration_Common_Setting_SabbathMode))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_Common_Setting_SabbathMode, "<SettingsState>"), typeof(bool));
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Refrigeration_Common_Setting_VacationMode))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_Common_Setting_VacationMode, "<SettingsState>"), typeof(bool));
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Refrigeration_Common_Setting_FreshMode))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_Common_Setting_FreshMode, "<SettingsState>"), typeof(bool));
                }
                // The robot map state entries mirror their writable types: current map as Int32
                // and the three map names as String.
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_ConsumerProducts_CleaningRobot_Setting_CurrentMap))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_ConsumerProducts_CleaningRobot_Setting_CurrentMap, "<SettingsState>"), typeof(Int32));
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_ConsumerProducts_CleaningRobot_Setting_NameOfMap_1))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_ConsumerProducts_CleaningRobot_Setting_NameOfMap_1, "<SettingsState>"), typeof(String));
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_ConsumerProducts_CleaningRobot_Setting_NameOfMap_2))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_ConsumerProducts_CleaningRobot_Setting_NameOfMap_2, "<SettingsState>"), typeof(String));
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_ConsumerProducts_CleaningRobot_Setting_NameOfMap_3))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_ConsumerProducts_CleaningRobot_Setting_NameOfMap_3, "<SettingsState>"), typeof(String));
                }
                // The cooking lighting and ambient light state entries reuse the types of their
                // writable counterparts. Apart from the three power-state flags, every key in this
                // section is reported with the same type it is written with.
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Cooking_Common_Setting_Lightning))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Cooking_Common_Setting_Lightning, "<SettingsState>"), typeof(bool));
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_Cooking_Common_Setting_LightningBrightness))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Cooking_Common_Setting_LightningBrightness, "<SettingsState>"), typeof(Int32));
                }
                // The four ambient light state entries follow the same bool, Int32, Int32, String
                // pattern as the writable ones.
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_BSH_Common_Setting_AmbientLightEnabled))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_BSH_Common_Setting_AmbientLightEnabled, "<SettingsState>"), typeof(bool));
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_BSH_Common_Setting_AmbientLightBrightness))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_BSH_Common_Setting_AmbientLightBrightness, "<SettingsState>"), typeof(Int32));
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_BSH_Common_Setting_AmbientLightColor))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_BSH_Common_Setting_AmbientLightColor, "<SettingsState>"), typeof(Int32));
                }
                if (Channel.SupportsSetting(SharedPropertyNames.SpName_BSH_Common_Setting_AmbientLightCustomColor))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_BSH_Common_Setting_AmbientLightCustomColor, "<SettingsState>"), typeof(String));
                }

                // Commands are registered under "<Commands>" with an object parameter and
                // SPHandler_Command. Pause and resume are the only commands offered here, each
                // gated by SupportsCommand.
                if (Channel.SupportsCommand(SharedPropertyNames.SpName_BSH_Common_Command_PauseProgram))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_BSH_Common_Command_PauseProgram, "<Commands>"), null, new Type[] { typeof(object) }, SPHandler_Command);
                }
                if (Channel.SupportsCommand(SharedPropertyNames.SpName_BSH_Common_Command_ResumeProgram))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_BSH_Common_Command_ResumeProgram, "<Commands>"), null, new Type[] { typeof(object) }, SPHandler_Command);
                }

                // Event support is checked against literal event key strings, while the property
                // name comes from a SharedPropertyNames constant. Changing a constant therefore
                // changes the registered name but not which channels qualify. Each event becomes a
                // bool under "<Events>" with no handler.
                if (Channel.SupportsEvents("BSH.Common.Event.ProgramAborted"))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_BSH_Common_Event_ProgramAborted, "<Events>"), typeof(bool));
                }
                if (Channel.SupportsEvents("BSH.Common.Event.ProgramFinished"))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_BSH_Common_Event_ProgramFinished, "<Events>"), typeof(bool));
                }
                // The alarm-clock event is common to all channel kinds and, like the two program
                // events above it, is gated only by its literal key.
                if (Channel.SupportsEvents("BSH.Common.Event.AlarmClockElapsed"))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_BSH_Common_Event_AlarmClockElapsed, "<Events>"), typeof(bool));
                }
                // The oven preheat-finished event is the only cooking event registered here.
                if (Channel.SupportsEvents("Cooking.Oven.Event.PreheatFinished"))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Cooking_Oven_Event_PreheatFinished, "<Events>"), typeof(bool));
                }
                // The coffee maker events are bean container empty, water tank empty and drip tray
                // full, registered as three independent bool entries.
                if (Channel.SupportsEvents("ConsumerProducts.CoffeeMaker.Event.BeanContainerEmpty"))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_ConsumerProducts_CoffeeMaker_Event_BeanContainerEmpty, "<Events>"), typeof(bool));
                }
                if (Channel.SupportsEvents("ConsumerProducts.CoffeeMaker.Event.WaterTankEmpty"))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_ConsumerProducts_CoffeeMaker_Event_WaterTankEmpty, "<Events>"), typeof(bool));
                }
                if (Channel.SupportsEvents("ConsumerProducts.CoffeeMaker.Event.DripTrayFull"))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_ConsumerProducts_CoffeeMaker_Event_DripTrayFull, "<Events>"), typeof(bool));
                }
                // The fridge-freezer door alarms come first, for the freezer and then the
                // refrigerator, followed by a temperature alarm for the freezer only. No
                // refrigerator temperature alarm is registered in this method.
                if (Channel.SupportsEvents("Refrigeration.FridgeFreezer.Event.DoorAlarmFreezer"))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_FridgeFreezer_Event_DoorAlarmFreezer, "<Events>"), typeof(bool));
                }
                if (Channel.SupportsEvents("Refrigeration.FridgeFreezer.Event.DoorAlarmRefrigerator"))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_FridgeFreezer_Event_DoorAlarmRefrigerator, "<Events>"), typeof(bool));
                }
                if (Channel.SupportsEvents("Refrigeration.FridgeFreezer.Event.TemperatureAlarmFreezer"))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_Refrigeration_FridgeFreezer_Event_TemperatureAlarmFreezer, "<Events>"), typeof(bool));
                }
                // The literal key checked here and the constant used for the name differ in
                // wording. The registered name is whatever that constant holds, not the literal
                // key.
                if (Channel.SupportsEvents("ConsumerProducts.CleaningRobot.Event.EmptyDustBoxAndCleanFilter"))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_ConsumerProducts_CleaningRobot_Event_EmptyDustBox, "<Events>"), typeof(bool));
                }
                // Robot stuck and docking station not found are the remaining robot events, each a
                // bool gated on its literal key.
                if (Channel.SupportsEvents("ConsumerProducts.CleaningRobot.Event.RobotIsStuck"))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_ConsumerProducts_CleaningRobot_Event_RobotIsStuck, "<Events>"), typeof(bool));
                }
                if (Channel.SupportsEvents("ConsumerProducts.CleaningRobot.Event.DockingStationNotFound"))
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_ConsumerProducts_CleaningRobot_Event_DockingStationNotFound, "<Events>"), typeof(bool));
                }

                // AddProgramSps is called once per name in SharedPropertyNames.ProgramSpNames for
                // this channel, and it receives both the selection handler and the start/stop
                // handler. Which entries it creates, and whether it checks the channel's support,
                // is decided inside that method.
                foreach (String ProgramSpName in SharedPropertyNames.ProgramSpNames)
                {
                    AddProgramSps(GetID, Channel, ProgramSpName, SPHandler_ProgramSelect, SPHandler_ProgramStartStop);
                }
                // The direct options are the only option list that passes true as the trailing
                // argument. The key and value lists below call the same AddOptionSps with that
                // parameter left at its default. All three lists share SPHandler_ProgramOption.
                foreach (String DirectOptionSpName in SharedPropertyNames.DirectOptionSpNames)
                {
                    AddOptionSps(GetID, Channel, DirectOptionSpName, SPHandler_ProgramOption, true);
                }
                // Option keys go through AddOptionSps with the same handler as the direct options
                // but without the trailing true.
                foreach (String OptionKeysSpName in SharedPropertyNames.OptionKeysSpNames)
                {
                    AddOptionSps(GetID, Channel, OptionKeysSpName, SPHandler_ProgramOption);
                }
                // Option values are handled exactly like option keys: same method, same handler
                // and same default trailing argument.
                foreach (String OptionValuesSpName in SharedPropertyNames.OptionValuesSpNames)
                {
                    AddOptionSps(GetID, Channel, OptionValuesSpName, SPHandler_ProgramOption);
                }
                // The active-program values are registered for every channel with no support
                // check, after all program and option entries. Each is an int under
                // "<ActivePrograms>" and has no handler. Their names come from event constants,
                // but they are filed under the active-programs tag rather than "<Events>".
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_BSH_Common_Event_ProgramProgress, "<ActivePrograms>"), typeof(int));

                // Elapsed program time is an int like progress. This registration only declares
                // the type and does not fix the unit the value is kept in.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_BSH_Common_Event_ElapsedProgramTime, "<ActivePrograms>"), typeof(int));
                // Remaining program time is registered the same way as elapsed time: an int with
                // no handler, added for every channel.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_BSH_Common_Event_RemainingProgramTime, "<ActivePrograms>"), typeof(int));
                // Duration completes the four unconditional active-program entries. Together with
                // Online, it makes five registrations that every channel receives, whatever it
                // supports.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(Channel.Name, SharedPropertyNames.SpName_BSH_Common_Event_Duration, "<ActivePrograms>"), typeof(int));
            }
        }
    }
}

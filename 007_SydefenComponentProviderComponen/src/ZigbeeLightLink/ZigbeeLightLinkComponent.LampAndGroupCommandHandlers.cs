/*
 * Turns incoming shared-property values into lamp and group changes for the Zigbee Light Link
 * driver, and rebuilds the shared-property set when the channel list changes. Every handler except
 * the driver switch follows the same path. It drops the value while _DriverOn is false, then
 * derives a lamp or group name from the property name. It checks that name against the channel or
 * group maps and validates the value's type. Under lockLamps or lockGroups it updates the cached
 * object in _Lamps or _Groups and queues a command through AddCommand or AddLampCommandDelayed.
 * The driver switch handler is what sets _DriverOn, and it starts initialization or cleanup on a
 * background task.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Sydefen.Definitions;
using Sydefen.Utils.Conversion;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Traits;
using Sydefen.Component.Definitions.Communication;


using Sydefen.Layer.Communication.Definitions;
using Sydefen.Definitions.DataPoint;

using Sydefen.Definitions.ZigbeeLightLink;
using Sydefen.ComponentUtils.ZigbeeLightLink;


namespace Sydefen.ComponentProvider.Components.ZigbeeLightLink
{
    public partial class ZigbeeLightLinkComponent : SydefenComponent
    {
        /// <summary>
        /// Update SharedProperties when adding or deleting channels.
        /// </summary>
        private bool SetDynamicSharedProperties(ZigbeeLightLinkChannelList newList)
        {
            // Starts out true and becomes false only if the trimmer throws, so a false return
            // always comes with an error trace entry.
            bool retval = true;
            try
            {
                // Passes the trimmer the component ID, the current SharedProperties collection,
                // one callback for each lamp property kind, the new list, the current
                // _Property_Channels and the communication facade singleton. The twelve callbacks
                // are the lamp-level handlers in this class. The group handlers and
                // SPHandler_DriverOnOff are not among them.
                ZigbeeLightLinkChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties,
                    SPHandler_OnOffReceived,
                    SPHandler_BrightnessReceived,
                    SPHandler_HueReceived,
                    SPHandler_SaturationReceived,
                    SPHandler_RedReceived,
                    SPHandler_GreenReceived,
                    SPHandler_BlueReceived,
                    SPHandler_LightAlertNoneReceived,
                    SPHandler_LightAlertSelectReceived,
                    SPHandler_LightAlertLSelectReceived,
                    SPHandler_LightEffectColorloopReceived,
                    SPHandler_ColorTemperaturepReceived,
                    newList, _Property_Channels, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                // Logs the whole exception text, including the stack trace, while the handlers
                // below log only ex.Message.
                SimpleTrace.Error(ex.ToString());
                retval = false;
            }
            return retval;
        }


        /// <summary>
        /// Callback for a lamp's on/off property, and the template for the lamp handlers that
        /// follow. If the value has the wrong type, the channel name is unknown or there is no lamp
        /// for the channel number, nothing happens and nothing is logged.
        /// </summary>
        private void SPHandler_OnOffReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Values that arrive while the driver is off are discarded and not kept anywhere here,
            // so switching the driver on later does not apply them.
            if (!_DriverOn)
            {
                return;
            }
            try
            {
                // Removes the on/off suffix from the property name and resolves the remainder
                // through _LampIdToChannelIdMap into a channel name, which is the key for
                // _ChannelMap.
                string channelname = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "SpNameSuffixOnOff", _LampIdToChannelIdMap);
                // Both lookups must succeed. The name must be a key of _ChannelMap, and the ID it
                // maps to must still be present in _Property_Channels, before the channel object
                // is fetched.
                if (_ChannelMap.ContainsKey(channelname) && _Property_Channels.Contains(_ChannelMap[channelname]))
                {
                    ZigbeeLightLinkChannel channel = _Property_Channels[_ChannelMap[channelname]];

                    // A value that is not boolean is ignored without any log entry.
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool state = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                        // lockLamps serializes updates to _Lamps with the other lamp handlers, so
                        // a state change and its queued command are not interleaved with another
                        // handler's update.
                        lock (lockLamps)
                        {
                            // This inner catch discards anything thrown while the lock is held and
                            // logs nothing, so only failures before the lock reach the trace.
                            try
                            {
                                // _Lamps is keyed by channel.Number, not by name, so a channel
                                // that is known by name but has no lamp entry gets no command.
                                if (_Lamps.ContainsKey(channel.Number))
                                {
                                    // The cache is updated first and the command queued second.
                                    // AddCommand receives only the command kind and the channel
                                    // number, so the new value reaches the lamp only through the
                                    // cached lamp object.
                                    _Lamps[channel.Number].SetOn(state);
                                    AddCommand(Commands.TURN_ON_OFF, channel.Number);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the lock, such as an exception from name resolution.
                // Only the message text is recorded.
                SimpleTrace.Error("ZigbeeLightLink SPHandler_OnOffReceived: " + ex.Message);
            }
        }
        /// <summary>
        /// Callback for a lamp's hue property. It follows the same lookup and lock path as the
        /// on/off handler but needs a numeric value.
        /// </summary>
        private void SPHandler_HueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }
            try
            {
                string channelname = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "SpNameSuffixHue", _LampIdToChannelIdMap);
                if (_ChannelMap.ContainsKey(channelname) && _Property_Channels.Contains(_ChannelMap[channelname]))
                {
                    ZigbeeLightLinkChannel channel = _Property_Channels[_ChannelMap[channelname]];

                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // The value is read as an unsigned 16-bit integer. Anything below 0 or
                        // above 65535 makes Convert.ToUInt16 throw, and the outer catch logs it,
                        // so the lamp is left unchanged.
                        ushort hue = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));

                        lock (lockLamps)
                        {
                            try
                            {
                                if (_Lamps.ContainsKey(channel.Number))
                                {
                                    // The received hue is not stored as it is. GetScaledHue
                                    // converts it first, and the scaled result is what the lamp
                                    // keeps.
                                    _Lamps[channel.Number].SetHue(HelperFunctions.GetScaledHue(hue));
                                    // Queues the same TURN_ON_OFF command kind as the on/off
                                    // handler. The new hue travels only in the cached lamp.
                                    AddCommand(Commands.TURN_ON_OFF, channel.Number);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("ZigbeeLightLink SPHandler_HueReceived: " + ex.Message);
            }
        }
        /// <summary>
        /// Callback for a lamp's saturation property. It needs a numeric value that fits in a byte.
        /// </summary>
        private void SPHandler_SaturationReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }
            try
            {
                string channelname = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "SpNameSuffixSatturation", _LampIdToChannelIdMap);
                if (_ChannelMap.ContainsKey(channelname) && _Property_Channels.Contains(_ChannelMap[channelname]))
                {
                    ZigbeeLightLinkChannel channel = _Property_Channels[_ChannelMap[channelname]];

                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // Convert.ToByte accepts only 0 to 255. A value of 300, for example,
                        // throws an OverflowException, which is logged by the outer catch, and the
                        // lamp keeps its previous saturation.
                        byte sat = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));

                        lock (lockLamps)
                        {
                            try
                            {
                                if (_Lamps.ContainsKey(channel.Number))
                                {
                                    // Stored after GetScaledSaturation has mapped the received
                                    // byte, and queued as TURN_ON_OFF like the other lamp colour
                                    // handlers.
                                    _Lamps[channel.Number].SetSaturation(HelperFunctions.GetScaledSaturation(sat));
                                    AddCommand(Commands.TURN_ON_OFF, channel.Number);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("ZigbeeLightLink SPHandler_SaturationReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// Callback for a lamp's colour temperature property. It is the one lamp handler that does
        /// not resolve the name through _LampIdToChannelIdMap.
        /// </summary>
        private void SPHandler_ColorTemperaturepReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }
            try
            {
                // channelname and spnamesuffix may be the same
                string spname = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#SpNameSuffixColorTemperature"));
                // The channel name is cut from the property name up to the last
                // '#SpNameSuffixColorTemperature', so 'Desk#SpNameSuffixColorTemperature' gives
                // 'Desk'. If the marker is absent, LastIndexOf returns -1, Substring throws, and
                // the outer catch logs it.
                if (_ChannelMap.ContainsKey(spname) && _Property_Channels.Contains(_ChannelMap[spname]))
                {
                    ZigbeeLightLinkChannel channel = _Property_Channels[_ChannelMap[spname]];

                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // Read as a 16-bit unsigned value, so inputs outside 0 to 65535 throw
                        // before the lock is taken.
                        ushort clrtemp = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));

                        lock (lockLamps)
                        {
                            try
                            {
                                if (_Lamps.ContainsKey(channel.Number))
                                {
                                    // Passed to the lamp unscaled, unlike hue, saturation and
                                    // brightness, which go through a HelperFunctions scaling call
                                    // first.
                                    _Lamps[channel.Number].SetColorTemperature(clrtemp);
                                    AddCommand(Commands.TURN_ON_OFF, channel.Number);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("PhillipsHue SPHandler_BrightnessReceived: " + ex.Message);
            }
        }





        /// <summary>
        /// Callback for a lamp's brightness property. The value must be numeric and fit in a byte.
        /// </summary>
        private void SPHandler_BrightnessReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }
            try
            {
                string channelname = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "SpNameSuffixBrightness", _LampIdToChannelIdMap);
                if (_ChannelMap.ContainsKey(channelname) && _Property_Channels.Contains(_ChannelMap[channelname]))
                {
                    ZigbeeLightLinkChannel channel = _Property_Channels[_ChannelMap[channelname]];

                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // Convert.ToByte throws for anything outside 0 to 255. The exception
                        // escapes to the outer catch and the lamp keeps its previous brightness.
                        byte brightness = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));

                        lock (lockLamps)
                        {
                            try
                            {
                                if (_Lamps.ContainsKey(channel.Number))
                                {
                                    // GetScaledBrightness maps the received byte before it is
                                    // stored, so the cached value may differ from what was sent.
                                    // The command queued afterwards is TURN_ON_OFF.
                                    _Lamps[channel.Number].SetBrightness(HelperFunctions.GetScaledBrightness(brightness));
                                    AddCommand(Commands.TURN_ON_OFF, channel.Number);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("ZigbeeLightLink SPHandler_BrightnessReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// Colour-loop callback for a group. The name is resolved through GetGroupNameFromeSpName
        /// and _GroupIdToChannelIdMap, then checked against _ChannelMapGroups and _Property_Groups.
        /// The cached group is never modified; the boolean only chooses the command argument.
        /// </summary>
        private void SPHandler_GroupEffectColorloopReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }
            try
            {
                string channelname = HelperFunctions.GetGroupNameFromeSpName(sharedProperty.Name, "SpNameSuffixEffectColorloop", _GroupIdToChannelIdMap);
                if (_ChannelMapGroups.ContainsKey(channelname) && _Property_Groups.Contains(_ChannelMapGroups[channelname]))
                {
                    ZigbeeLightLinkGroup channel = _Property_Groups[_ChannelMapGroups[channelname]];

                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool state = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                        lock (lockLamps)
                        {
                            try
                            {
                                // The group must also exist in _Groups under its number, otherwise
                                // no command is queued.
                                if (_Groups.ContainsKey(channel.Number))
                                {
                                    // True queues TURN_COLOR_LOOP with 'colorloop' and false
                                    // queues it with 'none', so turning the property off sends an
                                    // explicit command instead of doing nothing.
                                    if (state)
                                    {
                                        AddCommand(Commands.TURN_COLOR_LOOP, channel.Number, "colorloop");
                                    }
                                    else
                                    {
                                        AddCommand(Commands.TURN_COLOR_LOOP, channel.Number, "none");
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("ZigbeeLightLink SPHandler_GroupEffectColorloopReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// Colour-loop callback for a single lamp. It uses the lamp maps and queues
        /// TURN_ON_OFF_EFFECT. Like the group version, it leaves the cached lamp unchanged.
        /// </summary>
        private void SPHandler_LightEffectColorloopReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }
            try
            {
                string channelname = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "SpNameSuffixEffectColorloop", _LampIdToChannelIdMap);
                if (_ChannelMap.ContainsKey(channelname) && _Property_Channels.Contains(_ChannelMap[channelname]))
                {
                    ZigbeeLightLinkChannel channel = _Property_Channels[_ChannelMap[channelname]];

                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool state = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                        lock (lockLamps)
                        {
                            try
                            {
                                if (_Lamps.ContainsKey(channel.Number))
                                {
                                    // The boolean chooses the effect argument: true gives
                                    // 'colorloop' and false gives 'none'.
                                    if (state)
                                    {
                                        AddCommand(Commands.TURN_ON_OFF_EFFECT, channel.Number, "colorloop");
                                    }
                                    else
                                    {
                                        AddCommand(Commands.TURN_ON_OFF_EFFECT, channel.Number, "none");
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("ZigbeeLightLink SPHandler_LightEffectColorloopReceived: " + ex.Message);
            }
        }



        /// <summary>
        /// Alert callback for a lamp. The received value is never inspected, so any update to this
        /// property, whatever its type or content, queues TURN_LAMP_ALERT with 'select'.
        /// </summary>
        private void SPHandler_LightAlertSelectReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }
            try
            {
                string channelname = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "SpNameSuffixAlertSelect", _LampIdToChannelIdMap);
                if (_ChannelMap.ContainsKey(channelname) && _Property_Channels.Contains(_ChannelMap[channelname]))
                {
                    ZigbeeLightLinkChannel channel = _Property_Channels[_ChannelMap[channelname]];

                    // No value conversion happens here, so the only conditions are the channel
                    // lookups and the presence of the lamp in _Lamps.
                    lock (lockLamps)
                    {
                        try
                        {
                            if (_Lamps.ContainsKey(channel.Number))
                            {
                                AddCommand(Commands.TURN_LAMP_ALERT, channel.Number, "select");
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("ZigbeeLightLink SPHandler_LightAlertSelectReceived: " + ex.Message);
            }
        }
        /// <summary>
        /// Same as the select alert, except that the argument is 'none'. Writing any value to this
        /// property queues the command.
        /// </summary>
        private void SPHandler_LightAlertNoneReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }
            try
            {
                string channelname = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "SpNameSuffixAlertNone", _LampIdToChannelIdMap);
                if (_ChannelMap.ContainsKey(channelname) && _Property_Channels.Contains(_ChannelMap[channelname]))
                {
                    ZigbeeLightLinkChannel channel = _Property_Channels[_ChannelMap[channelname]];

                    lock (lockLamps)
                    {
                        try
                        {
                            if (_Lamps.ContainsKey(channel.Number))
                            {
                                AddCommand(Commands.TURN_LAMP_ALERT, channel.Number, "none");
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("ZigbeeLightLink SPHandler_LightAlertNoneReceived: " + ex.Message);
            }
        }
        /// <summary>
        /// Same pattern with the argument 'lselect'. The value is again ignored, and only the
        /// property name decides which alert is sent.
        /// </summary>
        private void SPHandler_LightAlertLSelectReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }
            try
            {
                string channelname = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "SpNameSuffixAlertLSelect", _LampIdToChannelIdMap);
                if (_ChannelMap.ContainsKey(channelname) && _Property_Channels.Contains(_ChannelMap[channelname]))
                {
                    ZigbeeLightLinkChannel channel = _Property_Channels[_ChannelMap[channelname]];

                    lock (lockLamps)
                    {
                        try
                        {
                            if (_Lamps.ContainsKey(channel.Number))
                            {
                                AddCommand(Commands.TURN_LAMP_ALERT, channel.Number, "lselect");
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("ZigbeeLightLink SPHandler_LightAlertLSelectReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// Group alert callback. It resolves through the group maps and takes lockGroups instead of
        /// lockLamps. The value is ignored, and TURN_GROUP_ALERT is queued with 'lselect'.
        /// </summary>
        private void SPHandler_GroupAlertLSelectReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }
            try
            {
                string channelname = HelperFunctions.GetGroupNameFromeSpName(sharedProperty.Name, "SpNameSuffixAlertLSelect", _GroupIdToChannelIdMap);
                if (_ChannelMapGroups.ContainsKey(channelname) && _Property_Groups.Contains(_ChannelMapGroups[channelname]))
                {
                    ZigbeeLightLinkGroup channel = _Property_Groups[_ChannelMapGroups[channelname]];

                    lock (lockGroups)
                    {
                        try
                        {
                            if (_Groups.ContainsKey(channel.Number))
                            {
                                AddCommand(Commands.TURN_GROUP_ALERT, channel.Number, "lselect");
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("ZigbeeLightLink SPHandler_GroupAlertLSelectReceived: " + ex.Message);
            }
        }
        /// <summary>
        /// Group alert with the argument 'select'. It needs the group to be present in
        /// _ChannelMapGroups, _Property_Groups and _Groups.
        /// </summary>
        private void SPHandler_GroupAlertSelectReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }
            try
            {
                string channelname = HelperFunctions.GetGroupNameFromeSpName(sharedProperty.Name, "SpNameSuffixAlertSelect", _GroupIdToChannelIdMap);
                if (_ChannelMapGroups.ContainsKey(channelname) && _Property_Groups.Contains(_ChannelMapGroups[channelname]))
                {
                    ZigbeeLightLinkGroup channel = _Property_Groups[_ChannelMapGroups[channelname]];

                    lock (lockGroups)
                    {
                        try
                        {
                            if (_Groups.ContainsKey(channel.Number))
                            {
                                AddCommand(Commands.TURN_GROUP_ALERT, channel.Number, "select");
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("ZigbeeLightLink SPHandler_GroupAlertSelectReceived: " + ex.Message);
            }
        }
        /// <summary>
        /// Group alert with the argument 'none'. As in the other alert handlers, the property's
        /// value plays no part.
        /// </summary>
        private void SPHandler_GroupAlertNoneReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }
            try
            {
                string channelname = HelperFunctions.GetGroupNameFromeSpName(sharedProperty.Name, "SpNameSuffixAlertNone", _GroupIdToChannelIdMap);
                if (_ChannelMapGroups.ContainsKey(channelname) && _Property_Groups.Contains(_ChannelMapGroups[channelname]))
                {
                    ZigbeeLightLinkGroup channel = _Property_Groups[_ChannelMapGroups[channelname]];

                    lock (lockGroups)
                    {
                        try
                        {
                            if (_Groups.ContainsKey(channel.Number))
                            {
                                AddCommand(Commands.TURN_GROUP_ALERT, channel.Number, "none");
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("ZigbeeLightLink SPHandler_GroupAlertLSelectReceived: " + ex.Message);
            }
        }


        /// <summary>
        /// Callback for a lamp's red component. It also keeps the lamp's on/off state consistent
        /// with the colour: the lamp counts as on when any of red, green or blue is nonzero.
        /// </summary>
        private void SPHandler_RedReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }
            try
            {
                string channelname = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "SpNameSuffixRed", _LampIdToChannelIdMap);
                if (_ChannelMap.ContainsKey(channelname) && _Property_Channels.Contains(_ChannelMap[channelname]))
                {
                    ZigbeeLightLinkChannel channel = _Property_Channels[_ChannelMap[channelname]];

                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // Red must fit in a byte. A value outside 0 to 255 throws before the lock
                        // is taken, and the outer catch logs it.
                        byte red = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        lock (lockLamps)
                        {
                            try
                            {
                                if (_Lamps.ContainsKey(channel.Number))
                                {
                                    // Combines the new red with the cached green and blue. With
                                    // red 0, green 0 and blue 0 the result is off. With red 0,
                                    // green 40 and blue 0 it stays on.
                                    bool onoff = (red != 0) || (_Lamps[channel.Number].Green != 0) || (_Lamps[channel.Number].Blue != 0);

                                    // The on/off property is written only when the derived state
                                    // differs from the cached State. Repeated colour changes that
                                    // keep the lamp lit therefore do not resend true.
                                    if (onoff != _Lamps[channel.Number].State)
                                    {
                                        // Builds the on/off property's internal name from the
                                        // channel and the on/off suffix. If no property with that
                                        // name exists, nothing is sent, but the lamp is still
                                        // updated below.
                                        SharedProperty onOffProp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetLampSpName(channel, "SpNameSuffixOnOff"));
                                        if (onOffProp != null)
                                        {
                                            onOffProp.SendValue(onoff);
                                        }
                                    }

                                    // State was compared before SetOn runs, so the comparison
                                    // above sees the old value. Swapping the order would suppress
                                    // the on/off notification.
                                    _Lamps[channel.Number].SetR(red);
                                    _Lamps[channel.Number].SetOn(onoff);

                                    // Queued through the delayed lamp path instead of AddCommand,
                                    // as in the green handler.
                                    AddLampCommandDelayed(channel.Number);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("ZigbeeLightLink SPHandler_RedReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// Callback for a lamp's green component. It mirrors the red handler, with green taken from
        /// the value and red and blue from the cache.
        /// </summary>
        private void SPHandler_GreenReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }
            try
            {
                string channelname = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "SpNameSuffixGreen", _LampIdToChannelIdMap);
                if (_ChannelMap.ContainsKey(channelname) && _Property_Channels.Contains(_ChannelMap[channelname]))
                {
                    ZigbeeLightLinkChannel channel = _Property_Channels[_ChannelMap[channelname]];

                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        byte green = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        lock (lockLamps)
                        {
                            try
                            {
                                if (_Lamps.ContainsKey(channel.Number))
                                {
                                    // The lamp is on when any channel is nonzero. For example,
                                    // cached red 0 and blue 0 with a new green of 0 gives off, and
                                    // the on/off property is told false if the lamp was on.
                                    bool onoff = (_Lamps[channel.Number].Red != 0) || (green != 0) || (_Lamps[channel.Number].Blue != 0);

                                    if (onoff != _Lamps[channel.Number].State)
                                    {
                                        SharedProperty onOffProp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetLampSpName(channel, "SpNameSuffixOnOff"));
                                        if (onOffProp != null)
                                        {
                                            onOffProp.SendValue(onoff);
                                        }
                                    }

                                    // The colour and the derived on state are both stored before
                                    // the delayed command is queued, so the command finds the
                                    // complete new state in the cached lamp.
                                    _Lamps[channel.Number].SetG(green);
                                    _Lamps[channel.Number].SetOn(onoff);

                                    AddLampCommandDelayed(channel.Number);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("ZigbeeLightLink SPHandler_GreenReceived: " + ex.Message);
            }
        }
        /// <summary>
        /// Switch for the whole driver. Unlike the other handlers it runs whether or not _DriverOn
        /// is set, because this is where _DriverOn is changed.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool state = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    // Work happens only on a change. True while off starts InitZigbeeLightLink on
                    // a background task. False while on reports the connection as down and then
                    // starts CleanUp on a task. Sending the current state again only reassigns
                    // _DriverOn.
                    if (state && !_DriverOn)
                    {
                        Task.Factory.StartNew(() =>
                        {
                            InitZigbeeLightLink();
                        });
                    }
                    else if (!state && _DriverOn)
                    {
                        // The connection state is set to false synchronously, before cleanup
                        // starts, so it already reads false while CleanUp is still running.
                        _SPOutConnectionState.SendValue(new DataPointBooleanValue(false));
                        Task.Factory.StartNew(() =>
                        {
                            CleanUp();
                        });
                    }
                    // Assigned as soon as the tasks are started, without waiting for them.
                    // Handlers begin accepting values possibly before InitZigbeeLightLink
                    // finishes, and begin dropping them before CleanUp ends.
                    _DriverOn = state;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("ZigBee Light Link SPHandler_DriverOnOff() Exception: " + ex.Message);
            }

        }

        /// <summary>
        /// On/off callback for a group. It resolves through the group maps, updates the cached
        /// group under lockGroups and queues TURN_GROUP_ON_OFF.
        /// </summary>
        private void SPHandler_GroupOnOffReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }
            try
            {
                string channelname = HelperFunctions.GetGroupNameFromeSpName(sharedProperty.Name, "SpNameSuffixOnOff", _GroupIdToChannelIdMap);
                if (_ChannelMapGroups.ContainsKey(channelname) && _Property_Groups.Contains(_ChannelMapGroups[channelname]))
                {
                    ZigbeeLightLinkGroup channel = _Property_Groups[_ChannelMapGroups[channelname]];

                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool state = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                        lock (lockGroups)
                        {
                            try
                            {
                                if (_Groups.ContainsKey(channel.Number))
                                {
                                    // As with lamps, the cached group is updated before the
                                    // command is queued. The command carries only the group
                                    // number.
                                    _Groups[channel.Number].SetOn(state);
                                    AddCommand(Commands.TURN_GROUP_ON_OFF, channel.Number);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("ZigbeeLightLink SPHandler_GroupOnOffReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// Colour temperature callback for a group. Unlike the lamp version, it resolves the name
        /// through GetGroupNameFromeSpName.
        /// </summary>
        private void SPHandler_GroupColorTemperatureReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }
            try
            {
                string channelname = HelperFunctions.GetGroupNameFromeSpName(sharedProperty.Name, "SpNameSuffixColorTemperature", _GroupIdToChannelIdMap);
                if (_ChannelMapGroups.ContainsKey(channelname) && _Property_Groups.Contains(_ChannelMapGroups[channelname]))
                {
                    ZigbeeLightLinkGroup channel = _Property_Groups[_ChannelMapGroups[channelname]];

                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // Read as a 16-bit unsigned value and stored unscaled. Values outside 0 to
                        // 65535 throw and are logged by the outer catch.
                        ushort clrtemp = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));

                        lock (lockGroups)
                        {
                            try
                            {
                                if (_Groups.ContainsKey(channel.Number))
                                {
                                    _Groups[channel.Number].SetColorTemperature(clrtemp);
                                    // Every group attribute change in this class queues the same
                                    // TURN_GROUP_ON_OFF command kind. The changed value is carried
                                    // only by the cached group.
                                    AddCommand(Commands.TURN_GROUP_ON_OFF, channel.Number);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("PhillipsHue SPHandler_GroupBrightnessReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// Brightness callback for a group. The numeric value must fit in a byte, and
        /// GetScaledBrightness maps it as in the lamp handler.
        /// </summary>
        private void SPHandler_GroupBrightnessReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }
            try
            {
                string channelname = HelperFunctions.GetGroupNameFromeSpName(sharedProperty.Name, "SpNameSuffixBrightness", _GroupIdToChannelIdMap);
                if (_ChannelMapGroups.ContainsKey(channelname) && _Property_Groups.Contains(_ChannelMapGroups[channelname]))
                {
                    ZigbeeLightLinkGroup channel = _Property_Groups[_ChannelMapGroups[channelname]];

                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // Convert.ToByte throws for values outside 0 to 255. The exception skips
                        // the lock, so the cached group is left as it was.
                        byte brightness = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));

                        lock (lockGroups)
                        {
                            try
                            {
                                if (_Groups.ContainsKey(channel.Number))
                                {
                                    _Groups[channel.Number].SetBrightness(HelperFunctions.GetScaledBrightness(brightness));
                                    AddCommand(Commands.TURN_GROUP_ON_OFF, channel.Number);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("ZigbeeLightLink SPHandler_GroupBrightnessReceived: " + ex.Message);
            }
        }
        /// <summary>
        /// Hue callback for a group. The value is read as a 16-bit unsigned number and passed
        /// through GetScaledHue before it is stored.
        /// </summary>
        private void SPHandler_GroupHueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }
            try
            {
                string channelname = HelperFunctions.GetGroupNameFromeSpName(sharedProperty.Name, "SpNameSuffixHue", _GroupIdToChannelIdMap);
                if (_ChannelMapGroups.ContainsKey(channelname) && _Property_Groups.Contains(_ChannelMapGroups[channelname]))
                {
                    ZigbeeLightLinkGroup channel = _Property_Groups[_ChannelMapGroups[channelname]];

                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        ushort hue = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));

                        lock (lockGroups)
                        {
                            try
                            {
                                if (_Groups.ContainsKey(channel.Number))
                                {
                                    // The scaled hue is written to the cached group and followed
                                    // by TURN_GROUP_ON_OFF, under lockGroups like the other group
                                    // handlers.
                                    _Groups[channel.Number].SetHue(HelperFunctions.GetScaledHue(hue));
                                    AddCommand(Commands.TURN_GROUP_ON_OFF, channel.Number);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("ZigbeeLightLink SPHandler_GroupHueReceived: " + ex.Message);
            }
        }
    }
}

/*
 * Turns values arriving on shared properties into changes of cached lamp and group state and into
 * commands for a Hue bridge, and rebuilds the channel lookup tables those handlers depend on. Each
 * light or group handler strips its suffix from the shared property name to get a channel, group
 * or scene name. It resolves that name through a name-to-ID map and then the configured property
 * collection, and updates the matching entry in _Lamps or _Groups while holding lockLamps or
 * lockGroups. It then queues work through AddCommand, AddLampCommandDelayed or
 * AddGroupCommandDelayed. Most handlers do nothing while _DriverOn is false, and the driver,
 * update and portal handlers pass bridge calls to _Hue and echo its message on
 * _SPOutSendResponses. FillChannelMap has to fill _ChannelMap and _Lamps before the lamp colour
 * handlers can find anything.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.ConfigDialog;
using Sydefen.Definitions;
using Sydefen.Definitions.Communication;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.PhillipsHue;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.PhillipsHue;
using ManagedUPnP;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using System.Web.UI.WebControls;

namespace Sydefen.ComponentProvider.Components.PhillipsHue
{
    public partial class PhillipsHueComponent : SydefenComponent
    {
        #region SharedPropertyHandler
        /// <summary>
        /// Handles a new red component for a single lamp; the green and blue handlers below follow
        /// the same steps and differ only in which component is replaced and which setter is
        /// called.
        /// </summary>
        private void SPHandler_RedReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Values that arrive while the driver is switched off are dropped, not stored, so
            // nothing is replayed when the driver is switched on again.
            if (!_DriverOn)
                return;

            try
            {
                // The channel name is everything before the last "#Red", so "Kitchen#Red" gives
                // "Kitchen". If the name has no "#Red", LastIndexOf returns -1, Substring throws,
                // and the outer catch logs the error.
                var spName = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#Red"));
                // _ChannelMap turns a channel name into the ID string that keys
                // _Property_Channels. Both lookups have to succeed, so a name left over from an
                // older configuration is ignored without a trace.
                if (_ChannelMap.ContainsKey(spName) && _Property_Channels.Contains(_ChannelMap[spName]))
                {
                    var channel = _Property_Channels[_ChannelMap[spName]];
                    // Non-numeric values are ignored silently. Convert.ToByte accepts only 0 to
                    // 255 and throws outside that range, for example on 300 or -1; that exception
                    // is raised before the lock is taken, so the outer catch logs it.
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        var redValue = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        // lockLamps serializes access to _Lamps, so that the other colour handlers
                        // and FillChannelMap cannot change the same Lamp between the state check
                        // and the setters.
                        lock (lockLamps)
                        {
                            try
                            {
                                if (_Lamps.ContainsKey(channel.Number))
                                {
                                    // Despite its name, this is the on/off state that results from
                                    // the new colour: the lamp counts as on if any of red, the
                                    // cached green or the cached blue is non-zero. Example: G=0
                                    // and B=0, red 128 arrives, so the value is true; red 0
                                    // arrives instead, so the value is false.
                                    var oldlampState = (redValue != 0 || _Lamps[channel.Number].Green != 0 || _Lamps[channel.Number].Blue != 0);
                                    // Feedback goes out only when the derived state differs from
                                    // the cached one, so repeated colour changes on a lamp that is
                                    // already on send nothing to the ONOFF property.
                                    if (oldlampState != _Lamps[channel.Number].State)
                                    {
                                        // on/off state has changed, for binary feedback the on/off state needs to be sent
                                        var spOnOff = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "ONOFF"));
                                        // The ONOFF property is looked up by the internal name
                                        // built from the channel name. If none exists the
                                        // null-conditional skips the send, and the colour is still
                                        // applied.
                                        spOnOff?.SendValue(oldlampState);
                                    }
                                    // The cache is changed first and the command is queued
                                    // afterwards, so the delayed command for this lamp number
                                    // works from the updated red value and on state.
                                    _Lamps[channel.Number].SetR(redValue);
                                    _Lamps[channel.Number].SetOn(oldlampState);
                                    AddLampCommandDelayed(channel.Number);
                                }
                            }
                            catch
                            { }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // This logs only exceptions from outside the lock, such as name parsing or byte
                // conversion. Errors inside the locked block are swallowed by the empty inner
                // catch and are never logged.
                SimpleTrace.Error("PhillipsHue SPHandler_RedReceived: " + ex.Message);
            }

        }
        /// <summary>
        /// Green counterpart of the red handler: same name parsing, on/off derivation and delayed
        /// lamp command, but it reads the suffix "#Green" and writes with SetG.
        /// </summary>
        private void SPHandler_GreenReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
                return;

            try
            {
                // Cuts at the last "#Green". A name without that suffix throws here and the
                // exception is logged with this handler's name.
                var spName = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#Green"));
                if (_ChannelMap.ContainsKey(spName) && _Property_Channels.Contains(_ChannelMap[spName]))
                {
                    var channel = _Property_Channels[_ChannelMap[spName]];
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        var greenValue = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        lock (lockLamps)
                        {
                            try
                            {
                                if (_Lamps.ContainsKey(channel.Number))
                                {
                                    // The on state combines the new green value with the cached
                                    // red and blue, so a lamp with red 0, green 0 and blue 0
                                    // reports off.
                                    var oldlampState = (_Lamps[channel.Number].Red != 0 || greenValue != 0 || _Lamps[channel.Number].Blue != 0);
                                    if (oldlampState != _Lamps[channel.Number].State)
                                    {
                                        // on/off state has changed, for binary feedback the on/off state needs to be sent
                                        var spOnOff = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "ONOFF"));
                                        spOnOff?.SendValue(oldlampState);
                                    }
                                    _Lamps[channel.Number].SetG(greenValue);
                                    _Lamps[channel.Number].SetOn(oldlampState);
                                    AddLampCommandDelayed(channel.Number);
                                }
                            }
                            catch
                            { }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("PhillipsHue SPHandler_GreenReceived: " + ex.Message);
            }
        }
        /// <summary>
        /// Passes a boolean portal services setting to the bridge object and publishes the text
        /// message the bridge returns. Non-boolean values are ignored.
        /// </summary>
        private void SPHandler_PortalServices(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
                return;

            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    var portalServices = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    // _DriverOn is checked again together with _Hue, because _Hue may be null even
                    // while the driver flag is set. Both true and false values are forwarded.
                    if (_DriverOn && _Hue != null)
                    {
                        _Hue.SetPortalServices(portalServices, out string message);
                        // The bridge message is published whatever it says. This handler does not
                        // check whether the call succeeded.
                        _SPOutSendResponses.SendValue(message);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("PhilipHue SPHandler_PortalServices() Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Works as a trigger: only a true value starts an update check on the bridge, and false is
        /// accepted and ignored.
        /// </summary>
        private void SPHandler_BridgeUpdateCheck(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
                return;

            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    var boolValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    if (boolValue && _DriverOn && _Hue != null)
                    {
                        _Hue.InitiateUpdateCheck(out string message);
                        // The message set by InitiateUpdateCheck is published on the responses
                        // property without inspection.
                        _SPOutSendResponses.SendValue(message);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("PhilipHue SPHandler_BridgeUpdateCheck() Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Also a trigger: a true value asks the bridge to start an update and publishes the
        /// message it returns, and false does nothing.
        /// </summary>
        private void SPHandler_StartUpdate(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
                return;

            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    var boolValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    if (boolValue && _DriverOn && _Hue != null)
                    {
                        _Hue.InitiateUpdate(out string message);
                        _SPOutSendResponses.SendValue(message);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("PhilipHue SPHandler_StartUpdate() Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// This handler does not check _DriverOn, so verbose tracing can be switched on or off even
        /// while the driver is stopped. Non-boolean values leave Verbose unchanged.
        /// </summary>
        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }
        /// <summary>
        /// The value is not inspected, so any write to this property triggers a reconfiguration,
        /// and it works while the driver is off as well.
        /// </summary>
        private void SPHandler_UpdateConfiguration(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // UpdateConfiguration runs on a thread-pool task, so the handler returns at once.
                // Exceptions thrown inside the task are not caught by this try block.
                Task.Factory.StartNew(() =>
                {
                    UpdateConfiguration();
                });
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("PhilipHue SPHandler_UpdateConfiguration() Exception: " + ex.Message);
            }
        }
        /// <summary>
        /// Starts or stops the driver. Only a change of state does work: true while off starts
        /// initialization, false while on sends a disconnected state and starts cleanup, and a
        /// repeated value only writes the flag again.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    var boolValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    if (boolValue && !_DriverOn)
                    {
                        // InitPhillipsHue runs in the background, and _DriverOn is set to true
                        // below without waiting for it, so other handlers may run while
                        // initialization is still in progress.
                        Task.Factory.StartNew(() =>
                        {
                            InitPhillipsHue();
                        });
                    }
                    else if (!boolValue && _DriverOn)
                    {
                        // The disconnected state is published synchronously before cleanup is
                        // started, so listeners see false even if CleanUp takes a while.
                        _SPOutConnectionState.SendValue(new DataPointBooleanValue(false));
                        Task.Factory.StartNew(() =>
                        {
                            CleanUp();
                        });
                    }
                    // The flag is written for every boolean value after the tasks are started.
                    // From here on the other handlers accept or drop values according to it.
                    _DriverOn = boolValue;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("PhilipHue SPHandler_DriverOnOff() Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// this SP handler is responsible for increasing/decreasing the lamp hue.
        /// Hue values can range from 0-65535 representing the whole colour spectrum.
        /// 
        /// https://developers.meethue.com/category/api/
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SPHandler_GroupIncrementHueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
                return;

            try
            {
                // The group name comes from the shared property name with the named suffix removed
                // by the helper. It resolves through _ChannelMapGroups to the key of
                // _Property_Groups.
                var spName = HelperFunctions.GetGroupNameFromeSpName(sharedProperty.Name, "SpNameSuffixGroupsIncreaseHue");
                if (_ChannelMapGroups.ContainsKey(spName) && _Property_Groups.Contains(_ChannelMapGroups[spName]))
                {
                    var group = _Property_Groups[_ChannelMapGroups[spName]];
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // The value is a signed step. The current group hue is read from the
                        // cache, converted back to the 0-65535 range, and the step is added.
                        var hueValue = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        // This read of _Groups happens before lockGroups is taken, and it indexes
                        // the dictionary directly. A group number missing from _Groups throws
                        // here, and the outer catch logs it.
                        var currentGroupHue = HelperFunctions.GetUnscaledHue(_Groups[group.Number].Hue);
                        var newGroupHue = currentGroupHue + hueValue;
                        // Clamping keeps the cached hue within the range of UInt16. Example: a
                        // current hue of 65000 plus 1000 gives 66000, which is stored as 65535;
                        // 200 minus 500 gives -300, which is stored as 0.
                        if (newGroupHue < 0)
                            newGroupHue = 0;
                        if (newGroupHue > UInt16.MaxValue)
                            newGroupHue = UInt16.MaxValue;

                        lock (lockGroups)
                        {
                            try
                            {
                                if (_Groups.ContainsKey(group.Number))
                                {
                                    // The cache keeps the clamped absolute hue in scaled form, but
                                    // the command receives the raw step hueValue, so the bridge is
                                    // asked to increment rather than to set a value.
                                    _Groups[group.Number].SetHue(HelperFunctions.GetScaledHue((UInt16)newGroupHue));
                                    AddCommand(Commands.IncrementHueValue, group.Number, hueValue);
                                }
                            }
                            catch
                            { }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("PhillipsHue SPHandler_GroupIncrementHueReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// this SP handler is responsible for increasing/decreasing the lamp Saturation.
        /// Saturation is a scale from 0 (white) to 255 (fully coloured).
        /// 
        /// https://developers.meethue.com/category/api/
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SPHandler_GroupIncrementSatturationReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
                return;

            try
            {
                // Same pattern as the hue increment, but for saturation: the unscaled 0-255 value
                // plus the signed step, clamped, and then written back in scaled form.
                var spName = HelperFunctions.GetGroupNameFromeSpName(sharedProperty.Name, "SpNameSuffixGroupsIncreaseSatturation");
                if (_ChannelMapGroups.ContainsKey(spName) && _Property_Groups.Contains(_ChannelMapGroups[spName]))
                {
                    var group = _Property_Groups[_ChannelMapGroups[spName]];
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // Example: an unscaled saturation of 200 plus a step of 100 gives 300,
                        // which is clamped to 255; 20 minus 50 gives -30, which becomes 0. The
                        // command still carries the unclamped step satValue.
                        var satValue = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        var currentGroupSat = HelperFunctions.GetUnscaledSaturation(_Groups[group.Number].Saturation);
                        var newGroupSat = currentGroupSat + satValue;
                        if (newGroupSat < 0)
                            newGroupSat = 0;
                        if (newGroupSat > 255)
                            newGroupSat = 255;

                        lock (lockGroups)
                        {
                            try
                            {
                                if (_Groups.ContainsKey(group.Number))
                                {
                                    // The cast to Byte is safe only because of the clamp above.
                                    // The cache holds the scaled value, and AddCommand gets the
                                    // step, not the new absolute saturation.
                                    _Groups[group.Number].SetSaturation(HelperFunctions.GetScaledSaturation((Byte)newGroupSat));
                                    AddCommand(Commands.IncrementSaturationValue, group.Number, satValue);
                                }
                            }
                            catch
                            { }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("PhillipsHue SPHandler_GroupIncrementSatturationReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// this SP handler is responsible for increasing/decreasing the lamp brightness.
        /// Brightness is a scale (in our case) from 0 to 255, where 255 is max brightness. 
        /// The Hue API has a scale from 0 - 254 however so be careful writing your own schedules/wake-up routines.
        /// 
        /// https://developers.meethue.com/category/api/
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SPHandler_GroupIncrementBrightnessReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
                return;

            try
            {
                // Brightness increment uses the same steps as saturation, with the cached
                // brightness unscaled to 0-255 before the step is added.
                var spName = HelperFunctions.GetGroupNameFromeSpName(sharedProperty.Name, "SpNameSuffixGroupsIncreaseBrightness");
                if (_ChannelMapGroups.ContainsKey(spName) && _Property_Groups.Contains(_ChannelMapGroups[spName]))
                {
                    var group = _Property_Groups[_ChannelMapGroups[spName]];
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        var brightnessValue = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        var currentGroupBrightness = HelperFunctions.GetUnscaledBrightness(_Groups[group.Number].Brightness);
                        var newGroupBrightness = currentGroupBrightness + brightnessValue;
                        if (newGroupBrightness < 0)
                            newGroupBrightness = 0;
                        // Example: a brightness of 250 plus 20 gives 270, which is stored as 255;
                        // the bridge command still receives +20 through IncrementBrightnessValue.
                        if (newGroupBrightness > 255)
                            newGroupBrightness = 255;

                        lock (lockGroups)
                        {
                            try
                            {
                                if (_Groups.ContainsKey(group.Number))
                                {
                                    // Only the local copy is rescaled with GetScaledBrightness.
                                    // The increment command passes brightnessValue unchanged.
                                    _Groups[group.Number].SetBrightness(HelperFunctions.GetScaledBrightness((Byte)newGroupBrightness));
                                    AddCommand(Commands.IncrementBrightnessValue, group.Number, brightnessValue);
                                }
                            }
                            catch
                            { }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("PhillipsHue SPHandler_GroupIncrementBrightnessReceived: " + ex.Message);
            }
        }
        /// <summary>
        /// Sets the on flag of a group from a boolean value and queues a full SetLightValues
        /// command for it. Non-boolean values are ignored.
        /// </summary>
        private void SPHandler_GroupOnOffReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
                return;

            try
            {
                // The suffix passed here must match the one used when the group's OnOff property
                // name was built, or the lookup finds no group and the value is dropped.
                var spName = HelperFunctions.GetGroupNameFromeSpName(sharedProperty.Name, "SpNameSuffixGroupsOnOff_");
                if (_ChannelMapGroups.ContainsKey(spName) && _Property_Groups.Contains(_ChannelMapGroups[spName]))
                {
                    var group = _Property_Groups[_ChannelMapGroups[spName]];
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        var boolValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                        lock (lockGroups)
                        {
                            try
                            {
                                if (_Groups.ContainsKey(group.Number))
                                {
                                    _Groups[group.Number].SetOn(boolValue);
                                    // SetLightValues gets null as its argument, so the values to
                                    // send are presumably taken from the cached group state that
                                    // was just changed.
                                    AddCommand(Commands.SetLightValues, group.Number, null);
                                }
                            }
                            catch
                            { }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("PhillipsHue SPHandler_GroupOnOffReceived: " + ex.Message);
            }
        }
        /// <summary>
        /// Sets an absolute colour temperature for a group. Unlike hue, saturation and brightness,
        /// the value is stored as it arrives, without a scaling helper.
        /// </summary>
        private void SPHandler_GroupColorTemperatureReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
                return;

            try
            {
                var spName = HelperFunctions.GetGroupNameFromeSpName(sharedProperty.Name, "SpNameSuffixGroupStateColorTemperature");
                if (_ChannelMapGroups.ContainsKey(spName) && _Property_Groups.Contains(_ChannelMapGroups[spName]))
                {
                    var group = _Property_Groups[_ChannelMapGroups[spName]];

                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // Convert.ToUInt16 accepts 0 to 65535. Values outside that range throw
                        // before the lock is taken, and the outer catch logs them.
                        var valueNum = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        lock (lockGroups)
                        {
                            try
                            {
                                if (_Groups.ContainsKey(group.Number))
                                {
                                    // The cached group now holds the new colour temperature, and
                                    // the queued SetLightValues command reads the group from the
                                    // cache.
                                    _Groups[group.Number].SetColorTemperature(valueNum);
                                    AddCommand(Commands.SetLightValues, group.Number, null);
                                }
                            }
                            catch
                            { }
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
        /// Sets an absolute group brightness from a value between 0 and 255. The value is scaled
        /// before it is cached, and a full SetLightValues command is queued.
        /// </summary>
        private void SPHandler_GroupBrightnessReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
                return;

            try
            {
                var spName = HelperFunctions.GetGroupNameFromeSpName(sharedProperty.Name, "SpNameSuffixGroupsBrightness_");
                if (_ChannelMapGroups.ContainsKey(spName) && _Property_Groups.Contains(_ChannelMapGroups[spName]))
                {
                    var group = _Property_Groups[_ChannelMapGroups[spName]];
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // Convert.ToByte throws for values such as 256 or -1, and this happens
                        // before the lock, so the outer catch logs it and the cache stays
                        // unchanged.
                        var valueNum = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        lock (lockGroups)
                        {
                            try
                            {
                                if (_Groups.ContainsKey(group.Number))
                                {
                                    // The incoming 0-255 value is stored in scaled form, the same
                                    // way the increment handler stores its clamped result.
                                    _Groups[group.Number].SetBrightness(HelperFunctions.GetScaledBrightness(valueNum));
                                    AddCommand(Commands.SetLightValues, group.Number, null);
                                }
                            }
                            catch
                            { }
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
        /// Sets an absolute group hue from a value between 0 and 65535. It is scaled with
        /// GetScaledHue and then sent through SetLightValues.
        /// </summary>
        private void SPHandler_GroupHueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
                return;

            try
            {
                var spName = HelperFunctions.GetGroupNameFromeSpName(sharedProperty.Name, "SpNameSuffixGroupsHue_");
                if (_ChannelMapGroups.ContainsKey(spName) && _Property_Groups.Contains(_ChannelMapGroups[spName]))
                {
                    var group = _Property_Groups[_ChannelMapGroups[spName]];
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // Out-of-range hues throw in Convert.ToUInt16, and the outer catch logs
                        // them.
                        var valueNum = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        lock (lockGroups)
                        {
                            try
                            {
                                if (_Groups.ContainsKey(group.Number))
                                {
                                    _Groups[group.Number].SetHue(HelperFunctions.GetScaledHue(valueNum));
                                    AddCommand(Commands.SetLightValues, group.Number, null);
                                }
                            }
                            catch
                            { }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("PhillipsHue SPHandler_GroupHueReceived: " + ex.Message);
            }
        }
        /// <summary>
        /// Sets an absolute group saturation from a value between 0 and 255. It is scaled with
        /// GetScaledSaturation before being cached, and a SetLightValues command is queued.
        /// </summary>
        private void SPHandler_GroupSaturationReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
                return;

            try
            {
                var spName = HelperFunctions.GetGroupNameFromeSpName(sharedProperty.Name, "SpNameSuffixGroupsSatturation_");
                if (_ChannelMapGroups.ContainsKey(spName) && _Property_Groups.Contains(_ChannelMapGroups[spName]))
                {
                    var group = _Property_Groups[_ChannelMapGroups[spName]];
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // Values that do not fit into a byte throw here and are logged.
                        // Non-numeric values were already dropped by the check above.
                        var valueNum = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        lock (lockGroups)
                        {
                            try
                            {
                                if (_Groups.ContainsKey(group.Number))
                                {
                                    _Groups[group.Number].SetSaturation(HelperFunctions.GetScaledSaturation(valueNum));
                                    AddCommand(Commands.SetLightValues, group.Number, null);
                                }
                            }
                            catch
                            { }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("PhillipsHue SPHandler_GroupSaturationReceived: " + ex.Message);
            }
        }
        /// <summary>
        /// Group counterpart of the lamp red handler. It derives the on state from the colour and
        /// also feeds a separate OnOffState property, optionally together with the bidirectional
        /// OnOff property.
        /// </summary>
        private void SPHandler_GroupRedReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
                return;

            try
            {
                var spName = HelperFunctions.GetGroupNameFromeSpName(sharedProperty.Name, "SpNameSuffixGroupsRed_");
                if (_ChannelMapGroups.ContainsKey(spName) && _Property_Groups.Contains(_ChannelMapGroups[spName]))
                {
                    var group = _Property_Groups[_ChannelMapGroups[spName]];
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        var redValue = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        lock (lockGroups)
                        {
                            try
                            {
                                if (_Groups.ContainsKey(group.Number))
                                {
                                    // Despite its name, this holds the state that results from the
                                    // new red and the cached green and blue: on when any of them
                                    // is non-zero. Example: green 0 and blue 0 with red 0 gives
                                    // false.
                                    var oldgroupState = (redValue != 0 || _Groups[group.Number].Green != 0 || _Groups[group.Number].Blue != 0);
                                    // Feedback is sent only when the derived state differs from
                                    // the cached group State, so colour changes on a group that
                                    // stays on send nothing.
                                    if (oldgroupState != _Groups[group.Number].State)
                                    {
                                        // on/off state has changed, for binary feedback the on/off state needs to be sent
                                        var spOnOffState = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGroupName(group.Name, "SpNameSuffixGroupsOnOffState_"));
                                        // The state-only property OnOffState is always updated
                                        // when the state changes and the property exists.
                                        spOnOffState?.SendValue(oldgroupState);
                                        // The OnOff property is updated as well only when
                                        // _Property_ReflectOnBidirectionalDatapoints is set, so
                                        // the switching property can mirror an on/off state that
                                        // came from a colour change.
                                        if (_Property_ReflectOnBidirectionalDatapoints)
                                        {
                                            var spOnOff = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGroupName(group.Name, "SpNameSuffixGroupsOnOff_"));
                                            spOnOff?.SendValue(oldgroupState);
                                        }
                                    }
                                    // The colour and the derived on state are written into the
                                    // cache before AddGroupCommandDelayed is called. The group
                                    // goes through the delayed path, while absolute hue and
                                    // brightness use AddCommand.
                                    _Groups[group.Number].SetR(redValue);
                                    _Groups[group.Number].SetOn(oldgroupState);
                                    AddGroupCommandDelayed(group.Number);
                                }
                            }
                            catch
                            { }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("PhillipsHue SPHandler_GroupRedReceived: " + ex.Message);
            }

        }
        /// <summary>
        /// Green counterpart of the group red handler. The suffix and setter differ, but the state
        /// derivation, feedback rules and delayed group command are the same.
        /// </summary>
        private void SPHandler_GroupGreenReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
                return;

            try
            {
                var spName = HelperFunctions.GetGroupNameFromeSpName(sharedProperty.Name, "SpNameSuffixGroupsGreen_");
                if (_ChannelMapGroups.ContainsKey(spName) && _Property_Groups.Contains(_ChannelMapGroups[spName]))
                {
                    var group = _Property_Groups[_ChannelMapGroups[spName]];
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        var greenValue = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        lock (lockGroups)
                        {
                            try
                            {
                                if (_Groups.ContainsKey(group.Number))
                                {
                                    // On state from cached red, new green and cached blue; it
                                    // becomes true as soon as any of the three is non-zero.
                                    var oldgroupState = (_Groups[group.Number].Red != 0 || greenValue != 0 || _Groups[group.Number].Blue != 0);
                                    if (oldgroupState != _Groups[group.Number].State)
                                    {
                                        // on/off state has changed, for binary feedback the on/off state needs to be sent
                                        var spOnOffState = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGroupName(group.Name, "SpNameSuffixGroupsOnOffState_"));
                                        spOnOffState?.SendValue(oldgroupState);
                                        if (_Property_ReflectOnBidirectionalDatapoints)
                                        {
                                            var spOnOff = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGroupName(group.Name, "SpNameSuffixGroupsOnOff_"));
                                            spOnOff?.SendValue(oldgroupState);
                                        }
                                    }
                                    _Groups[group.Number].SetG(greenValue);
                                    _Groups[group.Number].SetOn(oldgroupState);
                                    AddGroupCommandDelayed(group.Number);
                                }
                            }
                            catch
                            { }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("PhillipsHue SPHandler_GroupGreenReceived: " + ex.Message);
            }
        }
        /// <summary>
        /// Blue counterpart of the group red handler, with the same feedback to OnOffState and the
        /// optional OnOff property.
        /// </summary>
        private void SPHandler_GroupBlueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
                return;

            try
            {
                var spName = HelperFunctions.GetGroupNameFromeSpName(sharedProperty.Name, "SpNameSuffixGroupsBlue_");
                if (_ChannelMapGroups.ContainsKey(spName) && _Property_Groups.Contains(_ChannelMapGroups[spName]))
                {
                    var group = _Property_Groups[_ChannelMapGroups[spName]];
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        var blueValue = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        lock (lockGroups)
                        {
                            try
                            {
                                if (_Groups.ContainsKey(group.Number))
                                {
                                    // Cached red and green with the new blue decide the on state.
                                    // Example: R=0, G=0, B=200 gives on.
                                    var oldgroupState = (_Groups[group.Number].Red != 0 || _Groups[group.Number].Green != 0 || blueValue != 0);
                                    if (oldgroupState != _Groups[group.Number].State)
                                    {
                                        // on/off state has changed, for binary feedback the on/off state needs to be sent
                                        var spOnOffState = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGroupName(group.Name, "SpNameSuffixGroupsOnOffState_"));
                                        spOnOffState?.SendValue(oldgroupState);
                                        if (_Property_ReflectOnBidirectionalDatapoints)
                                        {
                                            var spOnOff = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGroupName(group.Name, "SpNameSuffixGroupsOnOff_"));
                                            spOnOff?.SendValue(oldgroupState);
                                        }
                                    }
                                    _Groups[group.Number].SetB(blueValue);
                                    _Groups[group.Number].SetOn(oldgroupState);
                                    AddGroupCommandDelayed(group.Number);
                                }
                            }
                            catch
                            { }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("PhillipsHue SPHandler_GroupBlueReceived: " + ex.Message);
            }
        }
        /// <summary>
        /// Recalls a configured scene. The value itself is never read, so any write to the scene
        /// call property triggers the scene while the driver is on.
        /// </summary>
        private void SPHandler_SceneCall(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
                return;

            // The scene name is resolved through _ChannelMapScenes to the key of _Property_Scenes.
            // This handler has no try block, so an exception here reaches whatever invoked it.
            var spName = HelperFunctions.GetSceneNameFromeSpName(sharedProperty.Name, "SpNameSuffixSceneCall");
            if (_ChannelMapScenes.ContainsKey(spName) && _Property_Scenes.Contains(_ChannelMapScenes[spName]))
            {
                var scene = _Property_Scenes[_ChannelMapScenes[spName]];
                // Scenes are not tied to a cached lamp or group, so 0 is passed as the number and
                // the bridge scene ID goes in the argument.
                AddCommand(Commands.SetSceneValue, 0, scene.SceneId);
            }
        }
        /// <summary>
        /// Blue counterpart of the lamp red handler. It cuts the name at "#Blue", derives the on
        /// state from the three components, and queues a delayed lamp command.
        /// </summary>
        private void SPHandler_BlueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
                return;

            try
            {
                // A shared property name without "#Blue" makes LastIndexOf return -1, Substring
                // throws, and the error is logged by the outer catch.
                var spName = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#Blue"));
                if (_ChannelMap.ContainsKey(spName) && _Property_Channels.Contains(_ChannelMap[spName]))
                {
                    var channel = _Property_Channels[_ChannelMap[spName]];
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        var blueValue = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        lock (lockLamps)
                        {
                            try
                            {
                                if (_Lamps.ContainsKey(channel.Number))
                                {
                                    // Cached red and green together with the new blue decide
                                    // whether the lamp is on.
                                    var oldlampState = (_Lamps[channel.Number].Red != 0 || _Lamps[channel.Number].Green != 0 || blueValue != 0);
                                    if (oldlampState != _Lamps[channel.Number].State)
                                    {
                                        // on/off state has changed, for binary feedback the on/off state needs to be sent
                                        var spOnOff = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "ONOFF"));
                                        spOnOff?.SendValue(oldlampState);
                                    }
                                    _Lamps[channel.Number].SetB(blueValue);
                                    _Lamps[channel.Number].SetOn(oldlampState);
                                    AddLampCommandDelayed(channel.Number);
                                }
                            }
                            catch
                            { }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("PhillipsHue SPHandler_BlueReceived: " + ex.Message);
            }

        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Rebuilds the lamp lookup tables and the lamp cache from the configured channels. Lamp
        /// colour handlers can resolve a channel only after this has filled _ChannelMap and _Lamps.
        /// </summary>
        private void FillChannelMap()
        {
            // All three collections are cleared first, so channels removed from the configuration
            // disappear from them. Every lamp's cached colour and on state is reset as well.
            _ChannelMap.Clear();
            _LampIdToChannelIdMap.Clear();
            _Lamps.Clear();
            foreach (var channel in _Property_Channels.Values)
            {
                // Duplicate channel names are skipped, so the first channel with a given name owns
                // the mapping from that name to its ID string.
                if (!_ChannelMap.ContainsKey(channel.Name))
                    _ChannelMap.Add(channel.Name, channel.ID.ToString());

                // The reverse table maps a lamp number back to a channel name. With duplicate
                // numbers, the first channel processed wins.
                if (!_LampIdToChannelIdMap.ContainsKey(channel.Number))
                    _LampIdToChannelIdMap.Add(channel.Number, channel.Name);

                // Each lamp number gets one fresh Lamp that starts switched off with red, green
                // and blue 0, and takes its color support, color temperature and type from the
                // channel. Until updates arrive, the colour handlers work against this zeroed
                // state.
                if (!_Lamps.ContainsKey(channel.Number))
                    _Lamps.Add(channel.Number, new Lamp(number: channel.Number, name: channel.LampName, state: false, r: 0, g: 0, b: 0, supportColor: channel.SupportColor, colorTemp: channel.ColorTemperature, type:channel.Type));
            }
        }
        #endregion
    }
}

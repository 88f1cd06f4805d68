/*
 * Turns configuration changes and incoming shared-property values for a Hue bridge component into
 * stored settings or queued bridge commands. Trigger methods cast the incoming object to the
 * expected type and store it in a _Property_ field. The list triggers also copy the list's server
 * data into all four property lists, rebuild the dynamic shared properties through a trimmer, and
 * refresh the matching name map. The trimmers receive the SPHandler methods as callbacks, so
 * values that arrive later for a lamp or group come back through those handlers. Each shown
 * handler does nothing while _DriverOn is false; otherwise it resolves the shared property name to
 * a lamp or group number and calls AddCommand.
 */
using System;
using System.Threading;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.PhillipsHue;
using Sydefen.Utils.PhillipsHue;
using Sydefen.Definitions;
using Sydefen.Utils.Conversion;
using System.Net.NetworkInformation;

namespace Sydefen.ComponentProvider.Components.PhillipsHue
{
    public partial class PhillipsHueComponent : SydefenComponent
    {
        /// <summary>
        /// Handles a new sensor list. Value must be a PhillipsHueSensorList; any other type raises
        /// InvalidCastException, which is logged and copied into ErrorMessage, and the method
        /// returns false. On a successful cast the result is whatever the sensor trimmer step
        /// reports.
        /// </summary>
        public Boolean TriggerSensors(Object Value, ref String ErrorMessage)
        {
            bool ret = false;
            try
            {
                PhillipsHueSensorList newlist = (PhillipsHueSensorList)Value;
                // Every list trigger copies its ServerData into all four property lists and the
                // user. Whichever list arrives last therefore decides the server data that all
                // four lists hold.
                _Property_Scenes.ServerData = newlist.ServerData;
                _Property_Channels.ServerData = newlist.ServerData;
                _Property_Groups.ServerData = newlist.ServerData;
                _Property_Sensors.ServerData = newlist.ServerData;
                // If ServerData is null, the four assignments above succeed with null and this
                // line throws NullReferenceException. The trimmer is then skipped and false is
                // returned.
                _Property_User = newlist.ServerData.User;
                // SetSensorsDynamicSharedProperties catches its own exceptions and returns false.
                // A trimmer failure therefore yields false here while ErrorMessage stays
                // untouched.
                ret = this.SetSensorsDynamicSharedProperties(newlist);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            // This runs outside the try, so the sensor map is rebuilt even when the cast or the
            // trimming failed. An exception thrown here is not caught by this method and reaches
            // the caller.
            FillSensorsChannelMap();

            return ret;
        }

        /// <summary>
        /// Handles a new group list with the same steps as TriggerSensors. Value must be a
        /// PhillipsHueGroupList, otherwise the cast fails and false is returned with ErrorMessage
        /// set.
        /// </summary>
        public Boolean TriggerGroups(Object Value, ref String ErrorMessage)
        {
            bool ret = false;
            try
            {
                PhillipsHueGroupList newlist = (PhillipsHueGroupList)Value;
                _Property_Scenes.ServerData = newlist.ServerData;
                _Property_Channels.ServerData = newlist.ServerData;
                _Property_Groups.ServerData = newlist.ServerData;
                _Property_Sensors.ServerData = newlist.ServerData;
                _Property_User = newlist.ServerData.User;
                // Binds the group handlers, such as on/off, colour, alert and effect, to the group
                // shared properties built from this list.
                ret = this.SetGroupsDynamicSharedProperties(newlist);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            // Called after the try whatever the outcome, so the group map follows the latest state
            // of the property lists even after a failed update.
            FillGroupsChannelMap();

            return ret;
        }

        /// <summary>
        /// Handles a new scene list. The scene list's ServerData replaces the server data of the
        /// channel, group and sensor lists as well.
        /// </summary>
        public Boolean TriggerScenes(Object Value, ref String ErrorMessage)
        {
            bool ret = false;
            try
            {
                PhillipsHueSceneList newlist = (PhillipsHueSceneList)Value;
                _Property_Scenes.ServerData = newlist.ServerData;
                _Property_Channels.ServerData = newlist.ServerData;
                _Property_Groups.ServerData = newlist.ServerData;
                _Property_Sensors.ServerData = newlist.ServerData;
                _Property_User = newlist.ServerData.User;
                // The scene trimmer is given a single callback, SPHandler_SceneCall, for every
                // scene shared property it creates.
                ret = this.SetScenesDynamicSharedProperties(newlist);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            // Like the other list triggers, the map refresh runs even when the steps above threw.
            FillScenesChannelMap();

            return ret;
        }

        /// <summary>
        /// Handles a new lamp (channel) list. This is where the lamp handlers in the region below
        /// get attached to their shared properties.
        /// </summary>
        public Boolean TriggerChannels(Object Value, ref String ErrorMessage)
        {
            bool ret = false;
            try
            {
                PhillipsHueChannelList newlist = (PhillipsHueChannelList)Value;
                _Property_Scenes.ServerData = newlist.ServerData;
                _Property_Channels.ServerData = newlist.ServerData;
                _Property_Groups.ServerData = newlist.ServerData;
                _Property_Sensors.ServerData = newlist.ServerData;
                _Property_User = newlist.ServerData.User;
                // Returns false if the channel trimmer throws. In that case ErrorMessage keeps its
                // previous value because the exception never reaches this catch.
                ret = this.SetDynamicSharedProperties(newlist);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            // Refreshes the lamp map after the try. A failed cast above still leads to this call.
            FillChannelMap();

            return ret;
        }

        /// <summary>
        /// Stores the server address and pushes it into the connection of each property list. A
        /// null Value passes the String cast and is stored and pushed as null.
        /// </summary>
        public Boolean TriggerServer(Object Value, ref String ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_Server = (String)Value;
                // The four writes run in order. If any list has a null ServerData or Connection,
                // NullReferenceException stops the sequence with the earlier lists already
                // updated, and false is returned.
                _Property_Channels.ServerData.Connection.Server = _Property_Server;
                _Property_Sensors.ServerData.Connection.Server = _Property_Server;
                _Property_Scenes.ServerData.Connection.Server = _Property_Server;
                _Property_Groups.ServerData.Connection.Server = _Property_Server;
                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ret;
        }

        /// <summary>
        /// Only stores the flag; nothing else is updated here. A null Value makes the unboxing
        /// throw NullReferenceException, and a boxed non-Boolean throws InvalidCastException; both
        /// are logged and return false.
        /// </summary>
        public Boolean TriggerIgnoreBrightnessIfOff(Object Value, ref String ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_IgnoreBrightnessIfOff = (Boolean)Value;

                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ret;
        }

        /// <summary>
        /// Stores the flag and changes nothing else. The same unboxing rules apply: Value must be a
        /// boxed Boolean.
        /// </summary>
        public Boolean TriggerReflectFeedbackOnBidirectionalDatapoints(Object Value, ref String ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_ReflectOnBidirectionalDatapoints = (Boolean)Value;

                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ret;
        }

        /// <summary>
        /// Stores the flag and pushes its inverse into every group currently held in _Groups.
        /// Groups added to _Groups later are not touched by this method.
        /// </summary>
        public Boolean TriggerSetIndividualLampOnGroupOn(Object Value, ref String ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_SetIndividualLampOnGroupOn = (Boolean)Value;

                // ret is set to true before the loop runs. A failure while walking the groups
                // still logs the error and fills ErrorMessage.
                ret = true;

                foreach (Group group in _Groups.Values)
                {
                    // Inverted on purpose relative to the flag. With the flag true, each group
                    // gets SendLastGroupBrightnesWithOnCommand false; with the flag false, each
                    // group gets true.
                    group.SendLastGroupBrightnesWithOnCommand = !_Property_SetIndividualLampOnGroupOn;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ret;
        }

        /// <summary>
        /// Value must be a boxed Int32 exactly. A boxed Int64 or Double fails to unbox with
        /// InvalidCastException even when the number fits in an int.
        /// </summary>
        public Boolean TriggerTransitionTime(Object Value, ref String ErrorMessage)
        {
            bool ret = false;

            try
            {
                _Property_TransitionTime = (Int32)Value;

                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return ret;
        }

        /// <summary>
        /// Only stores the interval; no timer or loop is restarted here. Unboxing rules match
        /// TriggerTransitionTime.
        /// </summary>
        public Boolean TriggerUpdateInterval(Object Value, ref String ErrorMessage)
        {
            bool ret = false;

            try
            {
                _Property_UpdateInterval = (Int32)Value;

                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return ret;
        }


        /// <summary>
        /// Stores the timeout and applies it to a connection. Value must be a boxed Int32.
        /// </summary>
        public Boolean TriggerTimeout(Object Value, ref String ErrorMessage)
        {
            bool ret = false;

            try
            {
                _Property_Timeout = (Int32)Value;
                // Only the channel list's connection receives the timeout here, while
                // TriggerServer writes the server into all four lists.
                _Property_Channels.ServerData.Connection.Timeout = _Property_Timeout;

                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ret;
        }

        /// <summary>
        /// Switches command handling on or off. The stored property and _DriverOn are set to the
        /// same value.
        /// </summary>
        public Boolean TriggerDriverOnOff(Object Value, ref String ErrorMessage)
        {
            bool ret = false;

            try
            {
                _Property_DriverOnOff = (Boolean)Value;

                // _DriverOn is the gate at the top of every handler in the region below. While it
                // is false, incoming values return at once and nothing is queued.
                _DriverOn = _Property_DriverOnOff;

                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ret;
        }

        /// <summary>
        /// Stores the user and copies it into the channel list's server data. A null Value passes
        /// the cast and is stored as null.
        /// </summary>
        public Boolean TriggerUser(Object Value, ref String ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_User = (String)Value;
                // Only the channel list's ServerData gets the new user here. The list triggers
                // above overwrite _Property_User from whatever list arrives next.
                _Property_Channels.ServerData.User = _Property_User;

                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ret;
        }

        /// <summary>
        /// Hands scene bookkeeping to the scene trimmer, passing this component's SharedProperties
        /// collection, the new list, the current _Property_Scenes and the communication facade. The
        /// result is true unless the trimmer throws, in which case the error is logged and false is
        /// returned.
        /// </summary>
        private Boolean SetScenesDynamicSharedProperties(PhillipsHueSceneList newList)
        {
            bool ret = true;

            try
            {
                PhillipsHueScenesSharedPropertyCandidateListTrimmer.Trim(
                    new GetComponentIDDelegate(this.GetID),
                    this.SharedProperties,
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_SceneCall),
                    newList,
                    _Property_Scenes,
                    ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Passes fifteen group callbacks positionally to the group trimmer. Their order must match
        /// the trimmer's parameter order, or values for one group property would reach the handler
        /// of another. Returns false only when the trimmer throws.
        /// </summary>
        private Boolean SetGroupsDynamicSharedProperties(PhillipsHueGroupList newList)
        {
            bool ret = true;

            try
            {
                PhillipsHueGroupsSharedPropertyCandidateListTrimmer.Trim(
                    new GetComponentIDDelegate(this.GetID),
                    this.SharedProperties,
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_GroupOnOffReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_GroupBrightnessReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_GroupHueReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_GroupSaturationReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_GroupRedReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_GroupGreenReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_GroupBlueReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_GroupAlertNoneReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_GroupAlertSelectReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_GroupAlertLSelectReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_GroupEffectColorloopReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_GroupIncrementBrightnessReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_GroupIncrementHueReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_GroupIncrementSatturationReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_GroupColorTemperatureReceived),
                    newList,
                    _Property_Groups,
                    ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// The sensor trimmer receives no receive callbacks, so this step attaches no handler to
        /// sensor shared properties. Any exception from the trimmer is logged and turned into
        /// false.
        /// </summary>
        private Boolean SetSensorsDynamicSharedProperties(PhillipsHueSensorList newList)
        {
            bool ret = true;

            try
            {
                PhillipsHueSensorSharedPropertyCandidateListTrimmer.Trim(
                    new GetComponentIDDelegate(this.GetID),
                    this.SharedProperties,
                    newList,
                    _Property_Sensors,
                    ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ret = false;
            }

            return ret;
        }


        /// <summary>
        /// Passes twelve lamp callbacks, from on/off to colour temperature, positionally to the
        /// channel trimmer. Keep their order aligned with the trimmer's parameters. Returns false
        /// only if the trimmer throws.
        /// </summary>
        private Boolean SetDynamicSharedProperties(PhillipsHueChannelList newList)
        {
            bool ret = true;

            try
            {
                PhillipsHueChannelSharedPropertyCandidateListTrimmer.Trim(
                    new GetComponentIDDelegate(this.GetID),
                    this.SharedProperties,
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_OnOffReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_BrightnessReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_HueReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_SaturationReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_RedReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_GreenReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_BlueReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_LightAlertNoneReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_LightAlertSelectReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_LightAlertLSelectReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_LightEffectColorloopReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_ColorTemperaturepReceived),
                    newList,
                    _Property_Channels,
                    ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ret = false;
            }

            return ret;
        }

        #region Channel Command Handler

        /// <summary>
        /// Receives an on/off value for one lamp and queues a state update for it. Lookups that
        /// miss, and values that are not Boolean, end the method without any effect or log entry.
        /// </summary>
        private void SPHandler_OnOffReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Incoming values are dropped, not deferred, while the driver is off.
            if (_DriverOn == false) return;
            try
            {
                // Cuts the name at the last occurrence of the suffix; for example "Kitchen#ONOFF"
                // becomes "Kitchen". If the suffix is absent, LastIndexOf gives -1 and Substring
                // throws ArgumentOutOfRangeException, which the outer catch logs.
                String channelname = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#ONOFF"));
                // Two-step resolution: _ChannelMap turns the channel name into a key into
                // _Property_Channels, and that channel's Number is then the key into _Lamps.
                if (_ChannelMap.ContainsKey(channelname) == true)
                {
                    if (_Property_Channels.Contains(_ChannelMap[channelname]) == true)
                    {
                        Sydefen.Definitions.PhillipsHue.PhillipsHueChannel newLamp = _Property_Channels[_ChannelMap[channelname]];

                        if (SydefenValueChecker.IsBoolean(value))
                        {
                            Boolean new_OnOff = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                            // The lamp update and the enqueue happen under lockLamps, so they are
                            // serialised with other lamp handlers that use the same lock.
                            lock (lockLamps)
                            {
                                // Exceptions inside this block are swallowed without logging. Only
                                // failures outside the lock reach the outer catch and SimpleTrace.
                                try
                                {
                                    if (_Lamps.ContainsKey(newLamp.Number) == true)
                                    {
                                        // The lamp object is updated first and the command carries
                                        // only the lamp number with a null argument. The queued
                                        // command therefore has to read the new state from the
                                        // lamp itself.
                                        _Lamps[newLamp.Number].SetOn(new_OnOff);

                                        this.AddCommand(Commands.SetState, newLamp.Number, null);
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs only the exception message, without the stack trace, unlike the trigger
                // methods.
                SimpleTrace.Error("PhillipsHue SPHandler_OnOffReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// Receives a hue value for one lamp, scales it and queues a state update. The name must
        /// end in "#HUE" for the lamp lookup to work.
        /// </summary>
        private void SPHandler_HueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false) return;
            try
            {
                String channelname = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#HUE"));
                if (_ChannelMap.ContainsKey(channelname) == true)
                {
                    if (_Property_Channels.Contains(_ChannelMap[channelname]) == true)
                    {
                        Sydefen.Definitions.PhillipsHue.PhillipsHueChannel newLamp = _Property_Channels[_ChannelMap[channelname]];

                        if (SydefenValueChecker.IsNumeric(value))
                        {
                            // Convert.ToUInt16 accepts 0 to 65535. A value such as 70000 or -1
                            // throws OverflowException, which is logged by the outer catch, and
                            // the lamp is left unchanged.
                            UInt16 new_Hue = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                            lock (lockLamps)
                            {
                                try
                                {
                                    if (_Lamps.ContainsKey(newLamp.Number) == true)
                                    {
                                        // The value is passed through HelperFunctions.GetScaledHue
                                        // before it is stored, so the lamp does not hold the raw
                                        // received number.
                                        _Lamps[newLamp.Number].SetHue(HelperFunctions.GetScaledHue(new_Hue));

                                        this.AddCommand(Commands.SetState, newLamp.Number, null);
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("PhillipsHue SPHandler_HueReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// Receives a saturation value for one lamp. The suffix is matched exactly as written,
        /// "#SATTURATION".
        /// </summary>
        private void SPHandler_SaturationReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false) return;
            try
            {
                String channelname = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#SATTURATION"));
                if (_ChannelMap.ContainsKey(channelname) == true)
                {
                    if (_Property_Channels.Contains(_ChannelMap[channelname]) == true)
                    {
                        Sydefen.Definitions.PhillipsHue.PhillipsHueChannel newLamp = _Property_Channels[_ChannelMap[channelname]];

                        if (SydefenValueChecker.IsNumeric(value))
                        {
                            // Convert.ToByte accepts 0 to 255. For example, 300 throws
                            // OverflowException, which is logged, and no command is queued.
                            Byte new_Saturation = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                            lock (lockLamps)
                            {
                                try
                                {
                                    if (_Lamps.ContainsKey(newLamp.Number) == true)
                                    {
                                        // Scaled through HelperFunctions.GetScaledSaturation
                                        // before it is stored on the lamp.
                                        _Lamps[newLamp.Number].SetSaturation(HelperFunctions.GetScaledSaturation(new_Saturation));

                                        this.AddCommand(Commands.SetState, newLamp.Number, null);
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("PhillipsHue SPHandler_SaturationReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// Receives a colour temperature for one lamp. Unlike hue, saturation and brightness, no
        /// scaling helper is applied before storing it.
        /// </summary>
        private void SPHandler_ColorTemperaturepReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false) return;
            try
            {
                // The suffix here is the literal text shown, including the leading '#'. Names
                // without it throw in Substring and are logged.
                String channelname = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#SpNameSuffixLampStateColorTemperature"));
                if (_ChannelMap.ContainsKey(channelname) == true)
                {
                    if (_Property_Channels.Contains(_ChannelMap[channelname]) == true)
                    {
                        Sydefen.Definitions.PhillipsHue.PhillipsHueChannel newLamp = _Property_Channels[_ChannelMap[channelname]];

                        if (SydefenValueChecker.IsNumeric(value))
                        {
                            // The value must fit in 0 to 65535 to pass Convert.ToUInt16. It is
                            // then widened to int for SetColorTemperature.
                            UInt16 new_CT = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                            lock (lockLamps)
                            {
                                try
                                {
                                    if (_Lamps.ContainsKey(newLamp.Number) == true)
                                    {
                                        _Lamps[newLamp.Number].SetColorTemperature((int)new_CT);

                                        this.AddCommand(Commands.SetState, newLamp.Number, null);
                                    }
                                }
                                catch
                                {
                                }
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
        /// Receives a brightness value for one lamp and queues a state update. It follows the same
        /// lookup chain as the on/off handler.
        /// </summary>
        private void SPHandler_BrightnessReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false) return;
            try
            {
                String channelname = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#BRIGHTNESS"));
                if (_ChannelMap.ContainsKey(channelname) == true)
                {
                    if (_Property_Channels.Contains(_ChannelMap[channelname]) == true)
                    {
                        Sydefen.Definitions.PhillipsHue.PhillipsHueChannel newLamp = _Property_Channels[_ChannelMap[channelname]];

                        if (SydefenValueChecker.IsNumeric(value))
                        {
                            // Byte range again: values above 255 or below 0 throw
                            // OverflowException, which is logged, and the lamp is left unchanged.
                            Byte new_Brightness = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                            lock (lockLamps)
                            {
                                try
                                {
                                    if (_Lamps.ContainsKey(newLamp.Number) == true)
                                    {
                                        // HelperFunctions.GetScaledBrightness converts the
                                        // received byte before it is stored on the lamp.
                                        _Lamps[newLamp.Number].SetBrightness(HelperFunctions.GetScaledBrightness(new_Brightness));

                                        this.AddCommand(Commands.SetState, newLamp.Number, null);
                                    }
                                }
                                catch
                                {
                                }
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
        /// Starts or stops the colour-loop effect on one group. The group's stored state is not
        /// modified; only a GroupSetEffect command is queued.
        /// </summary>
        private void SPHandler_GroupEffectColorloopReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false) return;
            try
            {
                // Group names are derived by HelperFunctions.GetGroupNameFromeSpName with a suffix
                // that has no '#', unlike the lamp handlers, which cut the name with Substring.
                String groupname = HelperFunctions.GetGroupNameFromeSpName(sharedProperty.Name, "SpNameSuffixGroupEffectColorloop");
                if (_ChannelMapGroups.ContainsKey(groupname) == true)
                {
                    // _ChannelMapGroups maps the group name to a key into _Property_Groups, and
                    // that group's Number is then the key into _Groups.
                    if (_Property_Groups.Contains(_ChannelMapGroups[groupname]) == true)
                    {
                        Sydefen.Definitions.PhillipsHue.PhillipsHueGroup newGroup = _Property_Groups[_ChannelMapGroups[groupname]];

                        if (SydefenValueChecker.IsBoolean(value))
                        {
                            Boolean effectactive = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                            lock (lockLamps)
                            {
                                try
                                {
                                    if (_Groups.ContainsKey(newGroup.Number) == true)
                                    {
                                        // A true value queues "colorloop" and a false value queues
                                        // "none", so the same shared property both starts and
                                        // stops the effect.
                                        if (effectactive == true)
                                        {
                                            this.AddCommand(Commands.GroupSetEffect, newGroup.Number, "colorloop");
                                        }
                                        else
                                        {
                                            this.AddCommand(Commands.GroupSetEffect, newGroup.Number, "none");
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
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("PhillipsHue SPHandler_GroupEffectColorloopReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// Starts or stops the colour-loop effect on one lamp. No lamp state is changed; the effect
        /// name travels as the command argument.
        /// </summary>
        private void SPHandler_LightEffectColorloopReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false) return;
            try
            {
                String channelname = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#SpNameSuffixLampEffectColorloop"));
                if (_ChannelMap.ContainsKey(channelname) == true)
                {
                    if (_Property_Channels.Contains(_ChannelMap[channelname]) == true)
                    {
                        Sydefen.Definitions.PhillipsHue.PhillipsHueChannel newLamp = _Property_Channels[_ChannelMap[channelname]];

                        if (SydefenValueChecker.IsBoolean(value))
                        {
                            Boolean effectactive = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                            lock (lockLamps)
                            {
                                try
                                {
                                    if (_Lamps.ContainsKey(newLamp.Number) == true)
                                    {
                                        // For example, true queues LampSetEffect with "colorloop"
                                        // and false queues it with "none". Non-Boolean values are
                                        // ignored by the check above.
                                        if (effectactive == true)
                                        {
                                            this.AddCommand(Commands.LampSetEffect, newLamp.Number, "colorloop");
                                        }
                                        else
                                        {
                                            this.AddCommand(Commands.LampSetEffect, newLamp.Number, "none");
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
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("PhillipsHue SPHandler_LightEffectColorloopReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// Triggers the "select" alert on one lamp. The received value is neither checked nor read,
        /// so any value arriving on this property fires the alert.
        /// </summary>
        private void SPHandler_LightAlertSelectReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false) return;
            try
            {
                String channelname = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#SpNameSuffixLampAlertSelect"));
                if (_ChannelMap.ContainsKey(channelname) == true)
                {
                    if (_Property_Channels.Contains(_ChannelMap[channelname]) == true)
                    {
                        Sydefen.Definitions.PhillipsHue.PhillipsHueChannel newLamp = _Property_Channels[_ChannelMap[channelname]];

                        lock (lockLamps)
                        {
                            try
                            {
                                if (_Lamps.ContainsKey(newLamp.Number) == true)
                                {
                                    // The alert name is the command argument, and the lamp object
                                    // is not modified.
                                    this.AddCommand(Commands.LampSetAlert, newLamp.Number, "select");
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
                SimpleTrace.Error("PhillipsHue SPHandler_LightAlertSelectReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// Queues the "none" alert for one lamp. Any received value, whatever its type, triggers
        /// it.
        /// </summary>
        private void SPHandler_LightAlertNoneReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false) return;
            try
            {
                String channelname = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#SpNameSuffixLampAlertNone"));
                if (_ChannelMap.ContainsKey(channelname) == true)
                {
                    if (_Property_Channels.Contains(_ChannelMap[channelname]) == true)
                    {
                        Sydefen.Definitions.PhillipsHue.PhillipsHueChannel newLamp = _Property_Channels[_ChannelMap[channelname]];

                        lock (lockLamps)
                        {
                            try
                            {
                                if (_Lamps.ContainsKey(newLamp.Number) == true)
                                {
                                    // Queued like the other alerts, with "none" as the argument.
                                    this.AddCommand(Commands.LampSetAlert, newLamp.Number, "none");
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
                SimpleTrace.Error("PhillipsHue SPHandler_LightAlertNoneReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// Queues the "lselect" alert for one lamp. The value is ignored, as in the other alert
        /// handlers.
        /// </summary>
        private void SPHandler_LightAlertLSelectReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false) return;
            try
            {
                String channelname = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#SpNameSuffixLampAlertLSelect"));
                if (_ChannelMap.ContainsKey(channelname) == true)
                {
                    if (_Property_Channels.Contains(_ChannelMap[channelname]) == true)
                    {
                        Sydefen.Definitions.PhillipsHue.PhillipsHueChannel newLamp = _Property_Channels[_ChannelMap[channelname]];

                        lock (lockLamps)
                        {
                            try
                            {
                                if (_Lamps.ContainsKey(newLamp.Number) == true)
                                {
                                    // Only checks that the lamp number exists in _Lamps before
                                    // queuing; nothing is written to the lamp.
                                    this.AddCommand(Commands.LampSetAlert, newLamp.Number, "lselect");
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
                SimpleTrace.Error("PhillipsHue SPHandler_LightAlertLSelectReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// Queues the "lselect" alert for one group. The received value is ignored.
        /// </summary>
        private void SPHandler_GroupAlertLSelectReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false) return;
            try
            {
                // The group name comes from the helper with this suffix. If the result is not a
                // key of _ChannelMapGroups, the method ends without a log entry.
                String groupname = HelperFunctions.GetGroupNameFromeSpName(sharedProperty.Name, "SpNameSuffixGroupAlertLSelect");
                if (_ChannelMapGroups.ContainsKey(groupname) == true)
                {
                    if (_Property_Groups.Contains(_ChannelMapGroups[groupname]) == true)
                    {
                        Sydefen.Definitions.PhillipsHue.PhillipsHueGroup newGroup = _Property_Groups[_ChannelMapGroups[groupname]];

                        // Group alert handlers take lockGroups, not lockLamps, while checking
                        // _Groups and queuing.
                        lock (lockGroups)
                        {
                            try
                            {
                                if (_Groups.ContainsKey(newGroup.Number) == true)
                                {
                                    // Only the group number and the alert name are passed to
                                    // AddCommand.
                                    this.AddCommand(Commands.GroupSetAlert, newGroup.Number, "lselect");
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
                SimpleTrace.Error("PhillipsHue SPHandler_GroupAlertLSelectReceived: " + ex.Message);
            }
        }
        /// <summary>
        /// Queues the "select" alert for one group. Any received value fires it.
        /// </summary>
        private void SPHandler_GroupAlertSelectReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false) return;
            try
            {
                String groupname = HelperFunctions.GetGroupNameFromeSpName(sharedProperty.Name, "SpNameSuffixGroupAlertSelect");
                if (_ChannelMapGroups.ContainsKey(groupname) == true)
                {
                    if (_Property_Groups.Contains(_ChannelMapGroups[groupname]) == true)
                    {
                        Sydefen.Definitions.PhillipsHue.PhillipsHueGroup newGroup = _Property_Groups[_ChannelMapGroups[groupname]];

                        lock (lockGroups)
                        {
                            try
                            {
                                if (_Groups.ContainsKey(newGroup.Number) == true)
                                {
                                    // The group is not modified; the alert name is the command
                                    // argument.
                                    this.AddCommand(Commands.GroupSetAlert, newGroup.Number, "select");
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
                SimpleTrace.Error("PhillipsHue SPHandler_GroupAlertSelectReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// Queues the "none" alert for one group. Any received value triggers it.
        /// </summary>
        private void SPHandler_GroupAlertNoneReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false) return;
            try
            {
                String groupname = HelperFunctions.GetGroupNameFromeSpName(sharedProperty.Name, "SpNameSuffixGroupAlertNone");
                if (_ChannelMapGroups.ContainsKey(groupname) == true)
                {
                    if (_Property_Groups.Contains(_ChannelMapGroups[groupname]) == true)
                    {
                        Sydefen.Definitions.PhillipsHue.PhillipsHueGroup newGroup = _Property_Groups[_ChannelMapGroups[groupname]];

                        lock (lockGroups)
                        {
                            try
                            {
                                if (_Groups.ContainsKey(newGroup.Number) == true)
                                {
                                    // Queued only when the group number is present in _Groups at
                                    // the moment of the check, under lockGroups.
                                    this.AddCommand(Commands.GroupSetAlert, newGroup.Number, "none");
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
                SimpleTrace.Error("PhillipsHue SPHandler_GroupAlertLSelectReceived: " + ex.Message);
            }
        }

        #endregion


    }
}

/*
 * Turns one incoming appliance event into shared property updates for the channel registered under
 * the event's appliance id. ProcessEvent first looks up that channel, then walks every key/value
 * item of the event's parsed JSON. Keys containing ".Option." are stored on the channel and passed
 * to UpdateOptionSps, and a long chain of exact key matches sends status, setting, program and
 * event items to their own shared properties. Most status and setting branches send a value only
 * when the channel's ValueChanged returns true, while the Event keys send true every time they
 * arrive. Program changes also refresh the program and option shared properties, sometimes after a
 * one second pause, and an operation state item can schedule a delayed UpdateAvailablePrograms
 * call.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.HomeConnect;
using Sydefen.ComponentUtils.HomeConnect.Event;
using Sydefen.Definitions.HomeConnect;

namespace Sydefen.ComponentProvider.Components.HomeConnect
{
    public partial class HomeConnectComponent : SydefenComponent
    {
        /// <summary>
        /// Handles one event object. The call returns without any output when the appliance id is
        /// null or empty or has no entry in _channelsByApplianceId, so events for unknown
        /// appliances are dropped without a message. Each item is handled on its own, but the whole
        /// body sits in one try block with an empty catch. If any item throws, the remaining items
        /// of the event are not processed and the exception is not reported.
        /// </summary>
        private void ProcessEvent(EventObject e)
        {
            try
            {
                // Stays null unless the lookup below succeeds. The null test that follows decides
                // whether any part of the event is processed.
                var selectedChannel = default(Sydefen.Definitions.HomeConnect.HomeConnectChannel);

                // The empty test runs first, so a null id never reaches the lookup. ContainsKey
                // runs before the indexer, so an id with no channel leaves selectedChannel null
                // instead of making the indexer fail.
                if (!string.IsNullOrEmpty(e.applianceId) && _channelsByApplianceId.ContainsKey(e.applianceId))
                {
                    selectedChannel = _channelsByApplianceId[e.applianceId];
                }

                if (selectedChannel != null)
                {
                    // A null dataJson is reported on the debug shared property as a possible parse
                    // error. The call then ends, so no item of this event is applied, not even
                    // items that might have been valid.
                    if (e.dataJson == null)
                    {
                        this.PrintMessageToDebugSp("Json Object of the event is null - possible parse Error", true, false);
                        return;
                    }

                    // Items are handled in payload order, and one event may carry several keys.
                    // Each item first goes through the option block and then through the
                    // exact-match chain below. Both of these can act on the same key.
                    foreach (var _event in e.dataJson.Items)
                    {
                        // Only the option block sets this flag. It keeps the final else from
                        // logging option keys that have no dedicated branch in the chain as
                        // unhandled.
                        bool handled = false;

                        // This is a substring test, not an exact match. Every key with ".Option."
                        // anywhere in it enters, including ProgramProgress, RemainingProgramTime,
                        // ElapsedProgramTime and Duration, which also have their own branches
                        // further down. Those four keys are therefore processed twice in one pass.
                        if (_event.Key.Contains(".Option."))
                        {
                            handled = true;

                            //set value for channel
                            object val = null;
                            // The value comes from whichever typed field is non-null. The three
                            // checks are not exclusive, so when more than one field is set the
                            // later one wins, in the order Bool, then Double, then String. If no
                            // field is set, val stays null and null is both stored and sent.
                            if (_event.Value.Bool != null)
                            {
                                val = _event.Value.Bool;
                            }
                            if (_event.Value.Double != null)
                            {
                                val = _event.Value.Double;
                            }
                            if (_event.Value.String != null)
                            {
                                val = _event.Value.String;
                            }

                            // Keys containing ProgramProgress, RemainingProgramTime or
                            // ElapsedProgramTime are not written to the channel with SetOption.
                            // They still reach the UpdateOptionSps call below (with false as its
                            // flag) and their -ProgState shared properties in the chain. Duration
                            // is not in this list, so it is both stored and mirrored.
                            if (!_event.Key.Contains("ProgramProgress") && !_event.Key.Contains("RemainingProgramTime") && !_event.Key.Contains("ElapsedProgramTime"))
                            {
                                // The channel keeps the value under the full option key. For
                                // example, a key ending in .Option.SetpointTemperature with val
                                // 180.0 is stored under that exact key string, and the third
                                // argument is null here.
                                selectedChannel.SetOption(_event.Key, val, null);
                            }

                            //update sp
                            UpdateOptionSps(selectedChannel, new Dictionary<string, object> { { _event.Key, val } }, false);
                        }

                        // The exact-match chain starts here. It is a separate if, so an option key
                        // has already been handled above before it is tested. The first four
                        // branches copy numeric option values onto -ProgState shared properties in
                        // the <ActivePrograms> group.
                        if (_event.Key.Equals("BSH.Common.Option.ProgramProgress"))
                        {
                            // Only a numeric value goes to the progress shared property. A String
                            // or Bool payload for this key is ignored here, although the option
                            // block above has already passed it to UpdateOptionSps.
                            if (_event.Value.Double != null)
                            {
                                // The shared property name is built from the channel name, the
                                // suffix "BSH.Common.Option.ProgramProgress-ProgState" and the
                                // "<ActivePrograms>" group. When no shared property has that
                                // internal name the lookup yields null, and the null-conditional
                                // send below does nothing.
                                var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "BSH.Common.Option.ProgramProgress-ProgState", "<ActivePrograms>"));
                                // There is no ValueChanged check, so repeated identical progress
                                // values are all forwarded. This differs from the status and
                                // setting branches further down.
                                _sp?.SendValue(_event.Value.Double);
                            }
                        }
                        else if (_event.Key.Equals("BSH.Common.Option.RemainingProgramTime"))
                        {
                            if (_event.Value.Double != null)
                            {
                                // Remaining time follows the same pattern. A numeric value is
                                // forwarded on every occurrence to the
                                // RemainingProgramTime-ProgState shared property, and a missing
                                // property is skipped through the null-conditional call.
                                var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "BSH.Common.Option.RemainingProgramTime-ProgState", "<ActivePrograms>"));
                                _sp?.SendValue(_event.Value.Double);
                            }
                        }
                        else if (_event.Key.Equals("BSH.Common.Option.ElapsedProgramTime"))
                        {
                            if (_event.Value.Double != null)
                            {
                                // Elapsed time is forwarded on every occurrence when it is
                                // numeric. A non-numeric payload reaches only the option block
                                // above.
                                var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "BSH.Common.Option.ElapsedProgramTime-ProgState", "<ActivePrograms>"));
                                _sp?.SendValue(_event.Value.Double);
                            }
                        }
                        else if (_event.Key.Equals("BSH.Common.Option.Duration"))
                        {
                            if (_event.Value.Double != null)
                            {
                                // Duration is not among the keys excluded from SetOption, so
                                // unlike the three progress keys its value is stored on the
                                // channel and also mirrored here to Duration-ProgState.
                                var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "BSH.Common.Option.Duration-ProgState", "<ActivePrograms>"));
                                _sp?.SendValue(_event.Value.Double);
                            }
                        }
                        else if (_event.Key.Equals("BSH.Common.Root.SelectedProgram"))
                        {
                            // A non-null value with an empty or missing string moves straight on
                            // to the next item, leaving the channel and its shared properties
                            // untouched. Only an explicit JSON null is taken to mean that no
                            // program is selected.
                            if (string.IsNullOrEmpty(_event.Value.String) && _event.Value.IsNull == false)
                            {
                                continue;
                            }
                            var newValue = _event.Value.String;
                            // JSON null becomes the empty string. The channel, the program shared
                            // properties and the option lookups below then all receive "" for "no
                            // selection" instead of null.
                            if (_event.Value.IsNull) { newValue = ""; }

                            // The new selection is stored on the channel before the shared
                            // properties are set. The calls that follow receive either newValue
                            // directly or the channel itself.
                            selectedChannel.SelectedProgram = newValue;

                            //Handle settings
                            foreach (var selectedSpName in Sydefen.Definitions.HomeConnect.SharedPropertyNames.ProgramSpNames)
                            {
                                // Each name in ProgramSpNames is given the new selection for this
                                // channel through SetSelectedSp. With newValue "" every one of
                                // them receives the empty selection.
                                this.SetSelectedSp(selectedSpName, newValue, selectedChannel);
                            }

                            //Refresh Option Sps
                            var availOptions = selectedChannel.GetAvailableOptionsForSelectedProgram(newValue);
                            // When GetAvailableOptionsForSelectedProgram returns null, the
                            // availability shared properties are not updated from it. The thread
                            // instead waits one second and then calls UpdateSelectedProgram for
                            // the channel.
                            if (availOptions == null)
                            {
                                // Thread.Sleep blocks the thread running ProcessEvent for that
                                // second. The remaining items of this event wait with it, and so
                                // does anything else queued behind this call on the same thread.
                                Thread.Sleep(1000);
                                UpdateSelectedProgram(selectedChannel);
                            }
                            else
                            {
                                // A non-null list of available options is passed straight on.
                                // UpdateOptionAvailabilitySps receives the channel and that list.
                                UpdateOptionAvailabilitySps(selectedChannel, availOptions);
                            }

                            // These lines run after both the null and the non-null availability
                            // paths, so option value shared properties are refreshed even when
                            // availability came back null. The true flag differs from the false
                            // passed for single option changes in the option block.
                            var availOptionsWithValues = selectedChannel.GetOptions(newValue);
                            UpdateOptionSps(selectedChannel, availOptionsWithValues, true);
                        }
                        else if (_event.Key.Equals("BSH.Common.Root.ActiveProgram"))
                        {
                            // Same rule as for the selected program: a non-null value with an
                            // empty string skips the item, while JSON null means no active
                            // program.
                            if (string.IsNullOrEmpty(_event.Value.String) && _event.Value.IsNull == false)
                            {
                                continue;
                            }
                            var newValue = _event.Value.String;
                            // JSON null becomes "" before it is stored on the channel and passed
                            // to SetActiveSp. An absent active program is therefore an empty
                            // string and never null.
                            if (_event.Value.IsNull) { newValue = ""; }
                            // The active program is stored on the channel before the program
                            // shared properties and option lookups below are updated.
                            selectedChannel.ActiveProgram = newValue;

                            //Handle settings
                            foreach (var selectedSpName in Sydefen.Definitions.HomeConnect.SharedPropertyNames.ProgramSpNames)
                            {
                                // Each name in ProgramSpNames receives the new active program for
                                // this channel through SetActiveSp.
                                this.SetActiveSp(selectedSpName, newValue, selectedChannel);
                            }

                            //Refresh Option Sps
                            var availOptions = selectedChannel.GetAvailableOptionsForActiveProgram(newValue);
                            // Unlike the selected program branch, option values here are refreshed
                            // only when availability is known. On the null path, only the one
                            // second wait and UpdateActiveProgram(selectedChannel, false) run.
                            if (availOptions == null)
                            {
                                Thread.Sleep(1000);
                                UpdateActiveProgram(selectedChannel, false);
                            }
                            else
                            {
                                UpdateOptionAvailabilitySps(selectedChannel, availOptions);

                                // Reached only after a non-null availability list. The option
                                // values for the active program are read from the channel and sent
                                // with the true flag.
                                var availOptionsWithValues = selectedChannel.GetOptions(newValue);
                                UpdateOptionSps(selectedChannel, availOptionsWithValues, true);
                            }
                        }
                        else if (_event.Key.Equals("BSH.Common.Status.RemoteControlActive"))
                        {
                            // Value.Bool is passed unchanged to ValueChanged and SendValue, with
                            // no null test in this branch. The same suffix string is used as the
                            // ValueChanged key and in the shared property name.
                            var newValue = _event.Value.Bool;
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.State.Common.RemoteControlActive", "<States>"));
                            // ValueChanged is consulted only when the shared property exists.
                            // Without the property, the channel is not asked about this key at
                            // all.
                            if (_sp != null)
                            {
                                // The value is sent only when ValueChanged returns true for this
                                // key and value.
                                if (selectedChannel.ValueChanged("SpNameSuffix.State.Common.RemoteControlActive", newValue))
                                {
                                    _sp.SendValue(newValue);
                                }
                            }
                        }
                        else if (_event.Key.Equals("BSH.Common.Status.RemoteControlStartAllowed"))
                        {
                            // Start-allowed status uses the same pattern: it is looked up in the
                            // <States> group, checked with its own ValueChanged key and sent only
                            // when that check returns true.
                            var newValue = _event.Value.Bool;
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.State.Common.RemoteControlStartAllowed", "<States>"));
                            if (_sp != null)
                            {
                                if (selectedChannel.ValueChanged("SpNameSuffix.State.Common.RemoteControlStartAllowed", newValue))
                                {
                                    _sp.SendValue(newValue);
                                }
                            }
                        }
                        else if (_event.Key.Equals("BSH.Common.Status.LocalControlActive"))
                        {
                            // Local-control status also goes through its own ValueChanged key and
                            // the <States> group. The Bool is passed through as read.
                            var newValue = _event.Value.Bool;
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.State.Common.LocalControlActive", "<States>"));
                            if (_sp != null)
                            {
                                if (selectedChannel.ValueChanged("SpNameSuffix.State.Common.LocalControlActive", newValue))
                                {
                                    _sp.SendValue(newValue);
                                }
                            }
                        }
                        else if (_event.Key.Equals("BSH.Common.Status.DoorState"))
                        {
                            // An empty or missing string skips the whole door branch. The enum
                            // string is cut to its last dot-separated segment, so
                            // "BSH.Common.EnumType.DoorState.Open" gives "Open". A string without
                            // a dot is kept whole, because LastIndexOf returns -1 and the start
                            // index becomes 0.
                            if (!string.IsNullOrEmpty(_event.Value.String))
                            {
                                var data = System.Convert.ToString(_event.Value.String);
                                var trenn = data.LastIndexOf(".");
                                trenn = trenn + 1;
                                // The substring runs from trenn to the end. Its length, Length -
                                // trenn, is at least 0, because trenn is at most Length even when
                                // the string ends with a dot. In that case the segment is empty.
                                var dataOut = data.Substring(trenn, data.Length - trenn);

                                {
                                    // The raw segment, with its original case, goes to the
                                    // DoorState shared property. The three flag blocks below
                                    // compare the same segment in lower case.
                                    var newValue = dataOut;

                                    var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.State.Common.DoorState", "<States>"));

                                    if (_sp != null)
                                    {
                                        if (selectedChannel.ValueChanged("SpNameSuffix.State.Common.DoorState", newValue))
                                        {
                                            _sp.SendValue(newValue);
                                        }
                                    }
                                }

                                {
                                    var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.State.Common.DoorState.Open", "<States>"));
                                    // The flags compare the lower-cased segment. Open, Closed and
                                    // Locked each set exactly one flag, and any other segment
                                    // makes all three false. Each flag has its own ValueChanged
                                    // key and is sent on its own.
                                    var newValue = dataOut.ToLower().Equals("open");

                                    if (_sp != null)
                                    {
                                        if (selectedChannel.ValueChanged("SpNameSuffix.State.Common.DoorState.Open", newValue))
                                        {
                                            _sp.SendValue(newValue);
                                        }
                                    }
                                }

                                {
                                    var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.State.Common.DoorState.Closed", "<States>"));
                                    // Example: "…DoorState.Closed" lower-cases to "closed", so
                                    // this flag becomes true. The Open and Locked flags for the
                                    // same item become false.
                                    var newValue = dataOut.ToLower().Equals("closed");

                                    if (_sp != null)
                                    {
                                        if (selectedChannel.ValueChanged("SpNameSuffix.State.Common.DoorState.Closed", newValue))
                                        {
                                            _sp.SendValue(newValue);
                                        }
                                    }
                                }

                                {
                                    var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.State.Common.DoorState.Locked", "<States>"));
                                    // The Locked flag is the last of the three door flags. Each
                                    // flag is sent only when its own change check returns true, so
                                    // a single door event can send anywhere from zero to three
                                    // flag updates.
                                    var newValue = dataOut.ToLower().Equals("locked");

                                    if (_sp != null)
                                    {
                                        if (selectedChannel.ValueChanged("SpNameSuffix.State.Common.DoorState.Locked", newValue))
                                        {
                                            _sp.SendValue(newValue);
                                        }
                                    }
                                }
                            }
                        }
                        else if (_event.Key.Equals("BSH.Common.Setting.PowerState"))
                        {
                            if (!string.IsNullOrEmpty(_event.Value.String))
                            {
                                // PowerState uses the same last-segment cut as the door state.
                                // "…PowerState.Standby" gives "Standby", and an empty or missing
                                // value skips the branch.
                                var data = System.Convert.ToString(_event.Value.String);
                                var trenn = data.LastIndexOf(".");
                                trenn = trenn + 1;
                                var dataOut = data.Substring(trenn, data.Length - trenn);

                                {
                                    // The raw segment, such as "On" or "Standby", goes to the
                                    // PowerState shared property in the <SettingsState> group. Its
                                    // case is kept, so only the flags below are case-insensitive.
                                    var newValue = dataOut;
                                    var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerState", "<SettingsState>"));

                                    if (_sp != null)
                                    {
                                        if (selectedChannel.ValueChanged("SpNameSuffix.BSH.Common.Setting.PowerState", newValue))
                                        {
                                            _sp.SendValue(newValue);
                                        }
                                    }
                                }

                                {
                                    var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateOn", "<SettingsState>"));

                                    // The three flags match "on", "off" and "standby" in lower
                                    // case. The segment "Standby" gives On false, Off false and
                                    // Standby true, and an unknown segment clears all three.
                                    var newValue = dataOut.ToLower().Equals("on");

                                    if (_sp != null)
                                    {
                                        if (selectedChannel.ValueChanged("SpNameSuffix.BSH.Common.Setting.PowerStateOn", newValue))
                                        {
                                            _sp.SendValue(newValue);
                                        }
                                    }
                                }

                                {
                                    var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateOff", "<SettingsState>"));
                                    var newValue = dataOut.ToLower().Equals("off");

                                    if (_sp != null)
                                    {
                                        if (selectedChannel.ValueChanged("SpNameSuffix.BSH.Common.Setting.PowerStateOff", newValue))
                                        {
                                            _sp.SendValue(newValue);
                                        }
                                    }
                                }

                                {
                                    var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateStandby", "<SettingsState>"));
                                    // The standby flag completes the power flags. As with the door
                                    // flags, each one is compared with ValueChanged under its own
                                    // suffix before it is sent.
                                    var newValue = dataOut.ToLower().Equals("standby");

                                    if (_sp != null)
                                    {
                                        if (selectedChannel.ValueChanged("SpNameSuffix.BSH.Common.Setting.PowerStateStandby", newValue))
                                        {
                                            _sp.SendValue(newValue);
                                        }
                                    }
                                }
                            }
                        }
                        else if (_event.Key.Equals("BSH.Common.Setting.AmbientLightEnabled"))
                        {
                            // The Bool value goes through ValueChanged and SendValue unchanged.
                            // There is no segment cut and no null test, unlike the enum-valued
                            // settings.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightEnabled", "<SettingsState>"));
                            if (_sp != null)
                            {
                                if (selectedChannel.ValueChanged("SpNameSuffix.BSH.Common.Setting.AmbientLightEnabled", _event.Value.Bool))
                                {
                                    _sp.SendValue(_event.Value.Bool);
                                }
                            }
                        }
                        else if (_event.Key.Equals("BSH.Common.Setting.AmbientLightBrightness"))
                        {
                            // Brightness is forwarded as the raw Double whenever ValueChanged
                            // returns true for it.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightBrightness", "<SettingsState>"));
                            if (_sp != null)
                            {
                                if (selectedChannel.ValueChanged("SpNameSuffix.BSH.Common.Setting.AmbientLightBrightness", _event.Value.Double))
                                {
                                    _sp.SendValue(_event.Value.Double);
                                }
                            }
                        }
                        else if (_event.Key.Equals("BSH.Common.Setting.AmbientLightColor"))
                        {
                            if (!string.IsNullOrEmpty(_event.Value.String))
                            {
                                // The value starts at -1, but no path keeps that value.
                                // CustomColor sets it to 0, and every other string goes through
                                // TryParse, which writes 0 when parsing fails.
                                int value = -1;
                                // The exact CustomColor enum string maps to 0. That is the same
                                // number a color string whose digits fail to parse also produces.
                                if (_event.Value.String.Equals("BSH.Common.EnumType.AmbientLightColor.CustomColor"))
                                {
                                    value = 0;
                                }
                                else
                                {
                                    var data = System.Convert.ToString(_event.Value.String);
                                    var trenn = data.LastIndexOf(".");
                                    trenn = trenn + 1;
                                    var dataOut = data.Substring(trenn, data.Length - trenn);
                                    // All occurrences of "Color" are removed from the last
                                    // segment. For example, a segment "Color42" becomes "42" and
                                    // TryParse yields 42. A segment that is not an integer after
                                    // the removal yields 0.
                                    dataOut = dataOut.Replace("Color", "");
                                    int.TryParse(dataOut, out value);
                                }


                                // The numeric code, not the enum string, is compared with
                                // ValueChanged and sent to the AmbientLightColor shared property.
                                var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightColor", "<SettingsState>"));
                                if (_sp != null)
                                {
                                    if (selectedChannel.ValueChanged("SpNameSuffix.BSH.Common.Setting.AmbientLightColor", value))
                                    {
                                        _sp.SendValue(value);
                                    }
                                }
                            }
                        }
                        else if (_event.Key.Equals("BSH.Common.Setting.AmbientLightCustomColor"))
                        {
                            // The custom color string is forwarded as received, without any
                            // parsing or null test, whenever ValueChanged returns true for it.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightCustomColor", "<SettingsState>"));
                            if (_sp != null)
                            {
                                if (selectedChannel.ValueChanged("SpNameSuffix.BSH.Common.Setting.AmbientLightCustomColor", _event.Value.String))
                                {
                                    _sp.SendValue(_event.Value.String);
                                }
                            }
                        }
                        else if (_event.Key.Equals("BSH.Common.Setting.TemperatureUnit"))
                        {
                            // The temperature unit is forwarded as the raw String. The whole enum
                            // name goes out, not just its last segment.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.BSH.Common.Setting.TemperatureUnit", "<SettingsState>"));
                            if (_sp != null)
                            {
                                if (selectedChannel.ValueChanged("SpNameSuffix.BSH.Common.Setting.TemperatureUnit", _event.Value.String))
                                {
                                    _sp.SendValue(_event.Value.String);
                                }
                            }
                        }
                        else if (_event.Key.Equals("BSH.Common.Setting.LiquidVolumeUnit"))
                        {
                            // The liquid volume unit is likewise sent as the raw String, with no
                            // segment cut.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.BSH.Common.Setting.LiquidVolumeUnit", "<SettingsState>"));
                            if (_sp != null)
                            {
                                if (selectedChannel.ValueChanged("SpNameSuffix.BSH.Common.Setting.LiquidVolumeUnit", _event.Value.String))
                                {
                                    _sp.SendValue(_event.Value.String);
                                }
                            }
                        }
                        else if (_event.Key.Equals("Refrigeration.FridgeFreezer.Setting.SetpointTemperatureRefrigerator"))
                        {
                            // From here on, the setpoint temperatures are Double values forwarded
                            // as received. Each compartment has its own suffix, which serves both
                            // as the shared property name part and as the ValueChanged key, so
                            // compartments never share a change check.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureRefrigerator", "<SettingsState>"));
                            if (_sp != null)
                            {
                                if (selectedChannel.ValueChanged("SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureRefrigerator", _event.Value.Double))
                                {
                                    _sp.SendValue(_event.Value.Double);
                                }
                            }
                        }
                        else if (_event.Key.Equals("Refrigeration.FridgeFreezer.Setting.SetpointTemperatureFreezer"))
                        {
                            // The freezer setpoint is handled separately from the refrigerator
                            // setpoint through its own suffix, even when the two values are equal.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureFreezer", "<SettingsState>"));
                            if (_sp != null)
                            {
                                if (selectedChannel.ValueChanged("SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureFreezer", _event.Value.Double))
                                {
                                    _sp.SendValue(_event.Value.Double);
                                }
                            }
                        }
                        else if (_event.Key.Equals("Refrigeration.Common.Setting.BottleCooler.SetpointTemperature"))
                        {
                            // The bottle cooler setpoint goes through the same Double
                            // check-and-send.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.BottleCooler.SetpointTemperature", "<SettingsState>"));
                            if (_sp != null)
                            {
                                if (selectedChannel.ValueChanged("SpNameSuffix.Refrigeration.Common.Setting.BottleCooler.SetpointTemperature", _event.Value.Double))
                                {
                                    _sp.SendValue(_event.Value.Double);
                                }
                            }
                        }
                        else if (_event.Key.Equals("Refrigeration.Common.Setting.ChillerLeft.SetpointTemperature"))
                        {
                            // The left chiller setpoint has its own suffix, separate from the
                            // common and right chillers.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerLeft.SetpointTemperature", "<SettingsState>"));
                            if (_sp != null)
                            {
                                if (selectedChannel.ValueChanged("SpNameSuffix.Refrigeration.Common.Setting.ChillerLeft.SetpointTemperature", _event.Value.Double))
                                {
                                    _sp.SendValue(_event.Value.Double);
                                }
                            }
                        }
                        else if (_event.Key.Equals("Refrigeration.Common.Setting.ChillerCommon.SetpointTemperature"))
                        {
                            // The common chiller setpoint is a Double, sent only when its own
                            // ValueChanged check returns true.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerCommon.SetpointTemperature", "<SettingsState>"));
                            if (_sp != null)
                            {
                                if (selectedChannel.ValueChanged("SpNameSuffix.Refrigeration.Common.Setting.ChillerCommon.SetpointTemperature", _event.Value.Double))
                                {
                                    _sp.SendValue(_event.Value.Double);
                                }
                            }
                        }
                        else if (_event.Key.Equals("Refrigeration.Common.Setting.ChillerRight.SetpointTemperature"))
                        {
                            // The right chiller setpoint follows the same Double pattern.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerRight.SetpointTemperature", "<SettingsState>"));
                            if (_sp != null)
                            {
                                if (selectedChannel.ValueChanged("SpNameSuffix.Refrigeration.Common.Setting.ChillerRight.SetpointTemperature", _event.Value.Double))
                                {
                                    _sp.SendValue(_event.Value.Double);
                                }
                            }
                        }
                        else if (_event.Key.Equals("Refrigeration.Common.Setting.WineCompartment.SetpointTemperature"))
                        {
                            // The first wine compartment setpoint uses the suffix without a
                            // number. The other two compartments use the suffixes ending in 2 and
                            // 3.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment.SetpointTemperature", "<SettingsState>"));
                            if (_sp != null)
                            {
                                if (selectedChannel.ValueChanged("SpNameSuffix.Refrigeration.Common.Setting.WineCompartment.SetpointTemperature", _event.Value.Double))
                                {
                                    _sp.SendValue(_event.Value.Double);
                                }
                            }
                        }
                        else if (_event.Key.Equals("Refrigeration.Common.Setting.WineCompartment2.SetpointTemperature"))
                        {
                            // The second wine compartment has its own suffix and change key.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment2.SetpointTemperature", "<SettingsState>"));
                            if (_sp != null)
                            {
                                if (selectedChannel.ValueChanged("SpNameSuffix.Refrigeration.Common.Setting.WineCompartment2.SetpointTemperature", _event.Value.Double))
                                {
                                    _sp.SendValue(_event.Value.Double);
                                }
                            }
                        }
                        else if (_event.Key.Equals("Refrigeration.Common.Setting.WineCompartment3.SetpointTemperature"))
                        {
                            // The third wine compartment closes the setpoint group. Like the
                            // others, a null Double is passed on unchanged.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment3.SetpointTemperature", "<SettingsState>"));
                            if (_sp != null)
                            {
                                if (selectedChannel.ValueChanged("SpNameSuffix.Refrigeration.Common.Setting.WineCompartment3.SetpointTemperature", _event.Value.Double))
                                {
                                    _sp.SendValue(_event.Value.Double);
                                }
                            }
                        }
                        else if (_event.Key.Equals("Refrigeration.FridgeFreezer.Setting.SuperModeRefrigerator"))
                        {
                            // The mode settings from here on are Bool values. Each has its own
                            // suffix and is sent only when ValueChanged returns true.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeRefrigerator", "<SettingsState>"));
                            if (_sp != null)
                            {
                                if (selectedChannel.ValueChanged("SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeRefrigerator", _event.Value.Bool))
                                {
                                    _sp.SendValue(_event.Value.Bool);
                                }
                            }
                        }
                        else if (_event.Key.Equals("Refrigeration.FridgeFreezer.Setting.SuperModeFreezer"))
                        {
                            // The freezer super mode is tracked apart from the refrigerator super
                            // mode.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeFreezer", "<SettingsState>"));
                            if (_sp != null)
                            {
                                if (selectedChannel.ValueChanged("SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeFreezer", _event.Value.Bool))
                                {
                                    _sp.SendValue(_event.Value.Bool);
                                }
                            }
                        }
                        else if (_event.Key.Equals("Refrigeration.Common.Setting.EcoMode"))
                        {
                            // The eco mode Bool goes through the same check-and-send.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.EcoMode", "<SettingsState>"));
                            if (_sp != null)
                            {
                                if (selectedChannel.ValueChanged("SpNameSuffix.Refrigeration.Common.Setting.EcoMode", _event.Value.Bool))
                                {
                                    _sp.SendValue(_event.Value.Bool);
                                }
                            }
                        }
                        else if (_event.Key.Equals("Refrigeration.Common.Setting.SabbathMode"))
                        {
                            // The sabbath mode Bool is handled the same way.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.SabbathMode", "<SettingsState>"));
                            if (_sp != null)
                            {
                                if (selectedChannel.ValueChanged("SpNameSuffix.Refrigeration.Common.Setting.SabbathMode", _event.Value.Bool))
                                {
                                    _sp.SendValue(_event.Value.Bool);
                                }
                            }
                        }
                        else if (_event.Key.Equals("Refrigeration.Common.Setting.VacationMode"))
                        {
                            // The vacation mode Bool is handled the same way.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.VacationMode", "<SettingsState>"));
                            if (_sp != null)
                            {
                                if (selectedChannel.ValueChanged("SpNameSuffix.Refrigeration.Common.Setting.VacationMode", _event.Value.Bool))
                                {
                                    _sp.SendValue(_event.Value.Bool);
                                }
                            }
                        }
                        else if (_event.Key.Equals("Refrigeration.Common.Setting.FreshMode"))
                        {
                            // The fresh mode Bool is the last of the refrigeration modes.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.Refrigeration.Common.Setting.FreshMode", "<SettingsState>"));
                            if (_sp != null)
                            {
                                if (selectedChannel.ValueChanged("SpNameSuffix.Refrigeration.Common.Setting.FreshMode", _event.Value.Bool))
                                {
                                    _sp.SendValue(_event.Value.Bool);
                                }
                            }
                        }
                        else if (_event.Key.Equals("ConsumerProducts.CleaningRobot.Setting.CurrentMap"))
                        {
                            if (!string.IsNullOrEmpty(_event.Value.String))
                            {
                                // Known map names become numbers: TempMap gives 0 and Map1 to Map3
                                // give 1 to 3. Any other non-empty string keeps -1, which is then
                                // compared and sent like a real map number.
                                int value = -1;
                                if (_event.Value.String.Equals("ConsumerProducts.CleaningRobot.EnumType.AvailableMaps.TempMap"))
                                {
                                    value = 0;
                                }
                                else if (_event.Value.String.Equals("ConsumerProducts.CleaningRobot.EnumType.AvailableMaps.Map1"))
                                {
                                    value = 1;
                                }
                                else if (_event.Value.String.Equals("ConsumerProducts.CleaningRobot.EnumType.AvailableMaps.Map2"))
                                {
                                    value = 2;
                                }
                                else if (_event.Value.String.Equals("ConsumerProducts.CleaningRobot.EnumType.AvailableMaps.Map3"))
                                {
                                    value = 3;
                                }
                                // The numeric map code goes to the CurrentMap shared property. An
                                // empty or missing value never reaches this point.
                                var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.CurrentMap", "<SettingsState>"));
                                if (_sp != null)
                                {
                                    if (selectedChannel.ValueChanged("SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.CurrentMap", value))
                                    {
                                        _sp.SendValue(value);
                                    }
                                }
                            }
                        }
                        else if (_event.Key.Equals("ConsumerProducts.CleaningRobot.Setting.NameOfMap1"))
                        {
                            // Map names are free text and are forwarded as the raw String. Each of
                            // the three maps has its own suffix and change key.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap1", "<SettingsState>"));
                            if (_sp != null)
                            {
                                if (selectedChannel.ValueChanged("SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap1", _event.Value.String))
                                {
                                    _sp.SendValue(_event.Value.String);
                                }
                            }
                        }
                        else if (_event.Key.Equals("ConsumerProducts.CleaningRobot.Setting.NameOfMap2"))
                        {
                            // The name of the second map is sent as received.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap2", "<SettingsState>"));
                            if (_sp != null)
                            {
                                if (selectedChannel.ValueChanged("SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap2", _event.Value.String))
                                {
                                    _sp.SendValue(_event.Value.String);
                                }
                            }
                        }
                        else if (_event.Key.Equals("ConsumerProducts.CleaningRobot.Setting.NameOfMap3"))
                        {
                            // The name of the third map is sent as received.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap3", "<SettingsState>"));
                            if (_sp != null)
                            {
                                if (selectedChannel.ValueChanged("SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap3", _event.Value.String))
                                {
                                    _sp.SendValue(_event.Value.String);
                                }
                            }
                        }
                        else if (_event.Key.Equals("Cooking.Common.Setting.Lighting"))
                        {
                            // The cooking lighting switch is a Bool forwarded through its own
                            // change check.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.Cooking.Common.Setting.Lighting", "<SettingsState>"));
                            if (_sp != null)
                            {
                                if (selectedChannel.ValueChanged("SpNameSuffix.Cooking.Common.Setting.Lighting", _event.Value.Bool))
                                {
                                    _sp.SendValue(_event.Value.Bool);
                                }
                            }
                        }
                        else if (_event.Key.Equals("Cooking.Common.Setting.LightingBrightness"))
                        {
                            // The lighting brightness is a Double forwarded through its own change
                            // check.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.Cooking.Common.Setting.LightingBrightness", "<SettingsState>"));
                            if (_sp != null)
                            {
                                if (selectedChannel.ValueChanged("SpNameSuffix.Cooking.Common.Setting.LightingBrightness", _event.Value.Double))
                                {
                                    _sp.SendValue(_event.Value.Double);
                                }
                            }
                        }
                        else if (_event.Key.Equals("BSH.Common.Status.OperationState"))
                        {
                            if (!string.IsNullOrEmpty(_event.Value.String))
                            {
                                // The operation state uses the same last-segment cut.
                                // "…OperationState.Run" gives "Run", and an empty or missing value
                                // skips all of the state shared properties below.
                                var data = System.Convert.ToString(_event.Value.String);
                                var trenn = data.LastIndexOf(".");
                                trenn = trenn + 1;
                                var dataOut = data.Substring(trenn, data.Length - trenn);

                                {
                                    // The OperationState shared property gets the raw segment in
                                    // its original case. The eight flags below use the lower-cased
                                    // copy.
                                    var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "SpNameSuffix.State.Common.OperationState", "<States>"));
                                    var newValue = dataOut;
                                    if (_sp != null)
                                    {

                                        if (selectedChannel.ValueChanged("SpNameSuffix.State.Common.OperationState", newValue))
                                        {
                                            _sp.SendValue(newValue);
                                        }
                                    }
                                }

                                {
                                    {
                                        // These flag properties use the full enum name, not a
                                        // SpNameSuffix form, both as the name suffix and as the
                                        // ValueChanged key. Their internal names therefore differ
                                        // in pattern from the DoorState and PowerState flags.
                                        var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "BSH.Common.EnumType.OperationState.ActionRequired", "<States>"));
                                        // Across the eight states, the flag matching the segment
                                        // becomes true and the other seven become false. Any other
                                        // segment makes all eight false, and each flag is sent
                                        // only when its own ValueChanged check returns true.
                                        var newValue = dataOut.ToLower().Equals("actionrequired");

                                        if (_sp != null)
                                        {
                                            if (selectedChannel.ValueChanged("BSH.Common.EnumType.OperationState.ActionRequired", newValue))
                                            {
                                                _sp.SendValue(newValue);
                                            }
                                        }
                                    }

                                    {
                                        var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "BSH.Common.EnumType.OperationState.DelayedStart", "<States>"));
                                        // "DelayedStart" lower-cases to "delayedstart", so the
                                        // match ignores the capital letters in the enum segment.
                                        var newValue = dataOut.ToLower().Equals("delayedstart");

                                        if (_sp != null)
                                        {
                                            if (selectedChannel.ValueChanged("BSH.Common.EnumType.OperationState.DelayedStart", newValue))
                                            {
                                                _sp.SendValue(newValue);
                                            }
                                        }
                                    }

                                    {
                                        var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "BSH.Common.EnumType.OperationState.Error", "<States>"));
                                        var newValue = dataOut.ToLower().Equals("error");

                                        if (_sp != null)
                                        {
                                            if (selectedChannel.ValueChanged("BSH.Common.EnumType.OperationState.Error", newValue))
                                            {
                                                _sp.SendValue(newValue);
                                            }
                                        }
                                    }

                                    {
                                        var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "BSH.Common.EnumType.OperationState.Finished", "<States>"));
                                        var newValue = dataOut.ToLower().Equals("finished");

                                        if (_sp != null)
                                        {
                                            if (selectedChannel.ValueChanged("BSH.Common.EnumType.OperationState.Finished", newValue))
                                            {
                                                _sp.SendValue(newValue);
                                            }
                                        }
                                    }

                                    {
                                        var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "BSH.Common.EnumType.OperationState.Inactive", "<States>"));
                                        var newValue = dataOut.ToLower().Equals("inactive");

                                        if (_sp != null)
                                        {
                                            if (selectedChannel.ValueChanged("BSH.Common.EnumType.OperationState.Inactive", newValue))
                                            {
                                                _sp.SendValue(newValue);
                                            }
                                        }
                                    }

                                    {
                                        var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "BSH.Common.EnumType.OperationState.Pause", "<States>"));
                                        var newValue = dataOut.ToLower().Equals("pause");

                                        if (_sp != null)
                                        {
                                            if (selectedChannel.ValueChanged("BSH.Common.EnumType.OperationState.Pause", newValue))
                                            {
                                                _sp.SendValue(newValue);
                                            }
                                        }
                                    }

                                    {
                                        var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "BSH.Common.EnumType.OperationState.Ready", "<States>"));
                                        var newValue = dataOut.ToLower().Equals("ready");

                                        if (_sp != null)
                                        {
                                            if (selectedChannel.ValueChanged("BSH.Common.EnumType.OperationState.Ready", newValue))
                                            {
                                                _sp.SendValue(newValue);
                                            }
                                        }
                                    }

                                    {
                                        var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "BSH.Common.EnumType.OperationState.Run", "<States>"));
                                        // Example: the segment "Run" lower-cases to "run", so this
                                        // flag becomes true. Ready, Pause and the other five flags
                                        // become false for the same item.
                                        var newValue = dataOut.ToLower().Equals("run");

                                        if (_sp != null)
                                        {
                                            if (selectedChannel.ValueChanged("BSH.Common.EnumType.OperationState.Run", newValue))
                                            {
                                                _sp.SendValue(newValue);
                                            }
                                        }
                                    }
                                }
                            }

                            // This check sits outside the string test, so it runs for every
                            // OperationState item, even one with an empty value. While
                            // ProgramAvailabilitiesReadDone is false, each such item schedules
                            // another UpdateAvailablePrograms call one second later through
                            // ExecuteIn.
                            if (!selectedChannel.ProgramAvailabilitiesReadDone)
                            {
                                // The lambda captures selectedChannel, so the delayed call always
                                // targets the channel of this event, even if later events select
                                // other channels.
                                this.ExecuteIn(1000, () => { UpdateAvailablePrograms(selectedChannel); });
                            }
                        }
                        else if (_event.Key.Equals("BSH.Common.Event.ProgramAborted"))
                        {
                            // Event keys carry no state to compare. True is sent on every
                            // occurrence without a ValueChanged check, so the shared property sees
                            // each event even when it repeats. The property lives in the <Events>
                            // group, and its suffix is the full event key.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "BSH.Common.Event.ProgramAborted", "<Events>"));
                            if (_sp != null)
                            {
                                _sp.SendValue(true);
                            }
                        }
                        else if (_event.Key.Equals("BSH.Common.Event.ProgramFinished"))
                        {
                            // ProgramFinished sends true to its <Events> property on every
                            // occurrence. No false value is sent from this method.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "BSH.Common.Event.ProgramFinished", "<Events>"));
                            if (_sp != null)
                            {
                                _sp.SendValue(true);
                            }
                        }
                        else if (_event.Key.Equals("BSH.Common.Event.AlarmClockElapsed"))
                        {
                            // The alarm clock event follows the same rule: true on every
                            // occurrence, and nothing at all when the property is missing.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "BSH.Common.Event.AlarmClockElapsed", "<Events>"));
                            if (_sp != null)
                            {
                                _sp.SendValue(true);
                            }
                        }
                        else if (_event.Key.Equals("Cooking.Oven.Event.PreheatFinished"))
                        {
                            // The preheat event sends true on every occurrence.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "Cooking.Oven.Event.PreheatFinished", "<Events>"));
                            if (_sp != null)
                            {
                                _sp.SendValue(true);
                            }
                        }
                        else if (_event.Key.Equals("ConsumerProducts.CoffeeMaker.Event.BeanContainerEmpty"))
                        {
                            // The bean container event sends true on every occurrence.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "ConsumerProducts.CoffeeMaker.Event.BeanContainerEmpty", "<Events>"));
                            if (_sp != null)
                            {
                                _sp.SendValue(true);
                            }
                        }
                        else if (_event.Key.Equals("ConsumerProducts.CoffeeMaker.Event.WaterTankEmpty"))
                        {
                            // The water tank event sends true on every occurrence.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "ConsumerProducts.CoffeeMaker.Event.WaterTankEmpty", "<Events>"));
                            if (_sp != null)
                            {
                                _sp.SendValue(true);
                            }
                        }
                        else if (_event.Key.Equals("ConsumerProducts.CoffeeMaker.Event.DripTrayFull"))
                        {
                            // The drip tray event sends true on every occurrence.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "ConsumerProducts.CoffeeMaker.Event.DripTrayFull", "<Events>"));
                            if (_sp != null)
                            {
                                _sp.SendValue(true);
                            }
                        }
                        else if (_event.Key.Equals("Refrigeration.FridgeFreezer.Event.DoorAlarmFreezer"))
                        {
                            // The freezer door alarm has its own event property, separate from the
                            // refrigerator door alarm.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "Refrigeration.FridgeFreezer.Event.DoorAlarmFreezer", "<Events>"));
                            if (_sp != null)
                            {
                                _sp.SendValue(true);
                            }
                        }
                        else if (_event.Key.Equals("Refrigeration.FridgeFreezer.Event.DoorAlarmRefrigerator"))
                        {
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "Refrigeration.FridgeFreezer.Event.DoorAlarmRefrigerator", "<Events>"));
                            if (_sp != null)
                            {
                                _sp.SendValue(true);
                            }
                        }
                        else if (_event.Key.Equals("Refrigeration.FridgeFreezer.Event.TemperatureAlarmFreezer"))
                        {
                            // The freezer temperature alarm sends true on every occurrence.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "Refrigeration.FridgeFreezer.Event.TemperatureAlarmFreezer", "<Events>"));
                            if (_sp != null)
                            {
                                _sp.SendValue(true);
                            }
                        }
                        else if (_event.Key.Equals("ConsumerProducts.CleaningRobot.Event.EmptyDustBoxAndCleanFilter"))
                        {
                            // The cleaning robot events send true the same way, each to its own
                            // <Events> property.
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "ConsumerProducts.CleaningRobot.Event.EmptyDustBoxAndCleanFilter", "<Events>"));
                            if (_sp != null)
                            {
                                _sp.SendValue(true);
                            }
                        }
                        else if (_event.Key.Equals("ConsumerProducts.CleaningRobot.Event.RobotIsStuck"))
                        {
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "ConsumerProducts.CleaningRobot.Event.RobotIsStuck", "<Events>"));
                            if (_sp != null)
                            {
                                _sp.SendValue(true);
                            }
                        }
                        else if (_event.Key.Equals("ConsumerProducts.CleaningRobot.Event.DockingStationNotFound"))
                        {
                            var _sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(selectedChannel.Name, "ConsumerProducts.CleaningRobot.Event.DockingStationNotFound", "<Events>"));
                            if (_sp != null)
                            {
                                _sp.SendValue(true);
                            }
                        }
                        else
                        {
                            // Any key without an exact branch ends up here, including option keys.
                            // The handled flag keeps option keys from being logged, so only
                            // unknown keys without ".Option." produce a message.
                            if (handled == false)
                            {
                                // The message carries the full key, for example "Unhandled event:
                                // " followed by the key string, and goes to the debug shared
                                // property.
                                this.PrintMessageToDebugSp("Unhandled event: " + _event.Key, true, false);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}

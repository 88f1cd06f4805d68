/*
 * Reads a Home Connect appliance's available programs and its settings through the _HomeConnect
 * client and copies the results onto the component's shared properties for one channel. Each value
 * goes to a shared property whose internal name is built from the channel name, a suffix and a
 * group tag. A value is sent only when that property exists and channel.ValueChanged accepts the
 * value under a per-channel key. Program availability is split into selectable and startable key
 * lists, which SetAvailableSp checks for each known program suffix; SetActiveSp and SetSelectedSp
 * follow the same look-up-then-send pattern. Read failures go through PrintMessageToDebugSp, and
 * FillChannelMap rebuilds the device-id lookup from the configured channels.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentModel;
using Sydefen.ComponentUtils.HomeConnect;
using Sydefen.ComponentUtils.HomeConnect.Appliances;
using Sydefen.ComponentUtils.HomeConnect.AvailablePrograms;
using Sydefen.ComponentUtils.HomeConnect.Connections;
using Sydefen.ComponentUtils.HomeConnect.Credentials;
using Sydefen.ComponentUtils.HomeConnect.DeviceCommands;
using Sydefen.ComponentUtils.HomeConnect.ErrorResponse;
using Sydefen.ComponentUtils.HomeConnect.OptionResponse;
using Sydefen.ComponentUtils.HomeConnect.SettingsResponse;
using Sydefen.Definitions;
using Sydefen.Definitions.HomeConnect;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Sydefen.ComponentProvider.Components.HomeConnect
{
    public partial class HomeConnectComponent : SydefenComponent
    {
        /// <summary>
        /// Reads the appliance's available programs for channel.DeviceId and turns each program's
        /// execution constraint into two key lists. It then writes a selectable flag and a
        /// startable flag for every known program suffix. A failed read is logged, except when the
        /// error response carries the unsupported-operation key, so appliances that offer no
        /// programs produce no message.
        /// </summary>
        private void UpdateAvailablePrograms(HomeConnectChannel channel)
        {
            string sMsg;
            AvailablePrograms resAvailablePrograms;
            ErrorResponse errorResponse;
            HttpStatusCode httpStatusCode;
            string responseString;

            // Success comes from the return value. The message, parsed programs, error response,
            // status code and raw text all come back as out values, and on failure only sMsg and
            // errorResponse are used.
            if (_HomeConnect.GetAvailableProgram(channel.DeviceId, out sMsg, out resAvailablePrograms, out errorResponse, out httpStatusCode, out responseString))
            {
                // This is set before parsing, so the flag is true even if the try block below
                // throws part way through.
                channel.ProgramAvailabilitiesReadDone = true;

                // Any exception inside is swallowed without logging. The flags for program
                // suffixes after the point of failure are then not written in this pass.
                try
                {
                    //get selectAndStartable props
                    List<string> selectAndStartablePRgKeys = new List<string>();
                    // The same program list is walked twice, once for each target list.
                    foreach (ComponentUtils.HomeConnect.AvailablePrograms.Program program in resAvailablePrograms.Data.Programs)
                    {                      
                        // Execution "selectandstart" puts a key in both lists, "startonly" puts it
                        // only in the startable list and "selectonly" only in the selectable list.
                        // Any other value leaves the key out of both. Example: a program with
                        // "startonly" ends up startable but not selectable.
                        if (program.Constraints.Execution == "selectandstart" || program.Constraints.Execution == "startonly")
                        {
                            selectAndStartablePRgKeys.Add(program.Key);
                        }  
                    }

                    //get selectable props
                    List<string> selectablePRgKeys = new List<string>();
                    foreach (ComponentUtils.HomeConnect.AvailablePrograms.Program program in resAvailablePrograms.Data.Programs)
                    {                        
                        // Mirror of the first pass: a program with "selectonly" is selectable but
                        // not startable, and one with "selectandstart" is both.
                        if (program.Constraints.Execution == "selectandstart" || program.Constraints.Execution == "selectonly")
                        {
                            selectablePRgKeys.Add(program.Key);
                        }                       
                    }

                    // write props
                    //program props
                    foreach (string spNameSuffix in SharedPropertyNames.ProgramSpNames)
                    {
                        // Both flags are written for every suffix in ProgramSpNames, so a suffix
                        // missing from the response reads as false rather than keeping an old
                        // true. A suffix counts only if it equals a program key exactly.
                        SetAvailableSp(spNameSuffix, selectablePRgKeys, selectAndStartablePRgKeys, channel);
                    }                    
                }
                catch (System.Exception)
                {
                    //system err
                }
            }
            else if (errorResponse == null || !errorResponse.Error.Key.Equals("SDK.Error.UnsupportedOperation"))
            {
                // Reached when the read fails and either no error response came back or its key is
                // anything other than SDK.Error.UnsupportedOperation. The false argument prints
                // the message regardless of Verbose, and the true argument also writes it to the
                // trace log.
                PrintMessageToDebugSp("Error reading program availibilities of appliance " + channel.Name + ": " + sMsg, true, false);
            }
        }

        /// <summary>
        /// Reads all settings of the appliance and walks them once, matching each setting key
        /// against a fixed set of known keys; unknown keys are ignored. Each match converts the
        /// value to a string, bool, double or int. The converted value is sent to the matching
        /// &lt;SettingsState&gt; shared property when that property exists and the channel reports
        /// a change. Unlike the program read, every failed settings read is logged, unsupported
        /// operations included.
        /// </summary>
        private void UpdateSettings(HomeConnectChannel channel)
        {
            string sMsg;
            SettingsResponse resSettings;
            ErrorResponse errorResponse;
            HttpStatusCode httpStatusCode;
            string responseString;
            // Same call pattern as the program read: success comes from the return value, and the
            // parsed data arrives in resSettings.
            if (_HomeConnect.GetSettings(channel.DeviceId, out sMsg, out resSettings, out errorResponse, out httpStatusCode, out responseString))
            {
                // One exception, for example from a missing Value, silently stops the whole loop,
                // so settings later in the list are not updated this time.
                try
                {
                    SharedProperty spTmp = null;
                    // Declared outside the loop and reused by every setting. Until a branch
                    // assigns it, value still holds the previous setting's value.
                    object value = null;

                    // Keys are compared with case-sensitive Equals in a single else-if chain, so
                    // each setting goes through at most one branch.
                    foreach (Setting setting in resSettings.Data.Settings)
                    {
                        if (setting.Key.Equals("BSH.Common.Setting.PowerState"))
                        {
                            // Empty or missing strings are skipped entirely, so the four power
                            // properties keep their last sent values.
                            if (!string.IsNullOrEmpty(setting.Value.String))
                            {
                                string s = Convert.ToString(setting.Value.String);
                                // Keeps only the text after the last dot; for example
                                // "BSH.Common.EnumType.PowerState.Standby" gives "Standby". With
                                // no dot, LastIndexOf returns -1, pos becomes 0 and the whole
                                // string is kept.
                                int pos = s.LastIndexOf(".");
                                pos = pos + 1;
                                string onState = s.Substring(pos, s.Length - pos);

                                // PowerState
                                value = onState;
                                // The raw last segment goes to PowerState with its original
                                // casing. The three properties below carry booleans derived from
                                // it.
                                spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.BSH.Common.Setting.PowerState", "<SettingsState>"));
                                // Each property uses its own suffix string as its change key, so
                                // the four power values are tracked independently.
                                if (spTmp != null && channel.ValueChanged("SpNameSuffix.BSH.Common.Setting.PowerState", value))
                                {
                                    spTmp.SendValue(value);
                                }

                                // PowerStateOn
                                spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateOn", "<SettingsState>"));
                                // Made case-insensitive by ToLower, so "On" and "ON" both give
                                // true. When the segment is On, Off or Standby, exactly one of the
                                // three flags is true; any other state makes all three false.
                                value = onState.ToLower().Equals("on");
                                if (spTmp != null && channel.ValueChanged("SpNameSuffix.BSH.Common.Setting.PowerStateOn", value))
                                {
                                    spTmp.SendValue(value);
                                }

                                // PowerStateOff
                                spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateOff", "<SettingsState>"));
                                value = onState.ToLower().Equals("off");
                                if (spTmp != null && channel.ValueChanged("SpNameSuffix.BSH.Common.Setting.PowerStateOff", value))
                                {
                                    spTmp.SendValue(value);
                                }

                                // PowerStateStandby
                                spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.BSH.Common.Setting.PowerStateStandby", "<SettingsState>"));
                                value = onState.ToLower().Equals("standby");
                                if (spTmp != null && channel.ValueChanged("SpNameSuffix.BSH.Common.Setting.PowerStateStandby", value))
                                {
                                    spTmp.SendValue(value);
                                }
                            }
                        }
                        else if (setting.Key.Equals("BSH.Common.Setting.TemperatureUnit"))
                        {
                            if (!string.IsNullOrEmpty(setting.Value.String))
                            {
                                // True only for the exact Celsius enum string; any other non-empty
                                // unit string sends false.
                                value = setting.Value.String.Equals("BSH.Common.EnumType.TemperatureUnit.Celsius");
                                spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.BSH.Common.Setting.TemperatureUnit", "<SettingsState>"));
                                if (spTmp != null && channel.ValueChanged("SpNameSuffix.BSH.Common.Setting.TemperatureUnit", value))
                                {
                                    spTmp.SendValue(value);
                                }
                            }
                        }
                        else if (setting.Key.Equals("BSH.Common.Setting.LiquidVolumeUnit"))
                        {
                            if (!string.IsNullOrEmpty(setting.Value.String))
                            {
                                // Same encoding as the temperature unit: true only for the exact
                                // MilliLiter string, false for any other non-empty value.
                                value = setting.Value.String.Equals("BSH.Common.EnumType.LiquidVolumeUnit.MilliLiter");
                                spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.BSH.Common.Setting.LiquidVolumeUnit", "<SettingsState>"));
                                if (spTmp != null && channel.ValueChanged("SpNameSuffix.BSH.Common.Setting.LiquidVolumeUnit", value))
                                {
                                    spTmp.SendValue(value);
                                }
                            }
                        }
                        else if (setting.Key.Equals("Refrigeration.FridgeFreezer.Setting.SetpointTemperatureRefrigerator"))
                        {
                            // Setpoint temperatures have no empty check and send
                            // setting.Value.Double boxed as object. The same shape repeats for
                            // each refrigeration setpoint below, with only the key and suffix
                            // changed.
                            spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureRefrigerator", "<SettingsState>"));
                            value = setting.Value.Double;
                            if (spTmp != null && channel.ValueChanged("SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureRefrigerator", value))
                            {
                                spTmp.SendValue(value);
                            }
                        }
                        else if (setting.Key.Equals("Refrigeration.FridgeFreezer.Setting.SetpointTemperatureFreezer"))
                        {
                            spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureFreezer", "<SettingsState>"));
                            value = setting.Value.Double;
                            if (spTmp != null && channel.ValueChanged("SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureFreezer", value))
                            {
                                spTmp.SendValue(value);
                            }
                        }
                        else if (setting.Key.Equals("Refrigeration.Common.Setting.BottleCooler.SetpointTemperature"))
                        {
                            spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.Refrigeration.Common.Setting.BottleCooler.SetpointTemperature", "<SettingsState>"));
                            value = setting.Value.Double;
                            if (spTmp != null && channel.ValueChanged("SpNameSuffix.Refrigeration.Common.Setting.BottleCooler.SetpointTemperature", value))
                            {
                                spTmp.SendValue(value);
                            }
                        }
                        else if (setting.Key.Equals("Refrigeration.Common.Setting.ChillerLeft.SetpointTemperature"))
                        {
                            spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerLeft.SetpointTemperature", "<SettingsState>"));
                            value = setting.Value.Double;
                            if (spTmp != null && channel.ValueChanged("SpNameSuffix.Refrigeration.Common.Setting.ChillerLeft.SetpointTemperature", value))
                            {
                                spTmp.SendValue(value);
                            }
                        }
                        else if (setting.Key.Equals("Refrigeration.Common.Setting.ChillerCommon.SetpointTemperature"))
                        {
                            spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerCommon.SetpointTemperature", "<SettingsState>"));
                            value = setting.Value.Double;
                            if (spTmp != null && channel.ValueChanged("SpNameSuffix.Refrigeration.Common.Setting.ChillerCommon.SetpointTemperature", value))
                            {
                                spTmp.SendValue(value);
                            }
                        }
                        else if (setting.Key.Equals("Refrigeration.Common.Setting.ChillerRight.SetpointTemperature"))
                        {
                            spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.Refrigeration.Common.Setting.ChillerRight.SetpointTemperature", "<SettingsState>"));
                            value = setting.Value.Double;
                            if (spTmp != null && channel.ValueChanged("SpNameSuffix.Refrigeration.Common.Setting.ChillerRight.SetpointTemperature", value))
                            {
                                spTmp.SendValue(value);
                            }
                        }
                        else if (setting.Key.Equals("Refrigeration.Common.Setting.WineCompartment.SetpointTemperature"))
                        {
                            spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment.SetpointTemperature", "<SettingsState>"));
                            value = setting.Value.Double;
                            if (spTmp != null && channel.ValueChanged("SpNameSuffix.Refrigeration.Common.Setting.WineCompartment.SetpointTemperature", value))
                            {
                                spTmp.SendValue(value);
                            }
                        }
                        else if (setting.Key.Equals("Refrigeration.Common.Setting.WineCompartment2.SetpointTemperature"))
                        {
                            spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment2.SetpointTemperature", "<SettingsState>"));
                            value = setting.Value.Double;
                            if (spTmp != null && channel.ValueChanged("SpNameSuffix.Refrigeration.Common.Setting.WineCompartment2.SetpointTemperature", value))
                            {
                                spTmp.SendValue(value);
                            }
                        }
                        else if (setting.Key.Equals("Refrigeration.Common.Setting.WineCompartment3.SetpointTemperature"))
                        {
                            spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment3.SetpointTemperature", "<SettingsState>"));
                            value = setting.Value.Double;
                            if (spTmp != null && channel.ValueChanged("SpNameSuffix.Refrigeration.Common.Setting.WineCompartment3.SetpointTemperature", value))
                            {
                                spTmp.SendValue(value);
                            }
                        }
                        else if (setting.Key.Equals("Refrigeration.FridgeFreezer.Setting.SuperModeRefrigerator"))
                        {
                            spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeRefrigerator", "<SettingsState>"));
                            // Boolean modes send setting.Value.Bool unchanged. The branches that
                            // follow for the other modes differ only in key and suffix.
                            value = setting.Value.Bool;
                            if (spTmp != null && channel.ValueChanged("SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeRefrigerator", value))
                            {
                                spTmp.SendValue(value);
                            }
                        }
                        else if (setting.Key.Equals("Refrigeration.FridgeFreezer.Setting.SuperModeFreezer"))
                        {
                            spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeFreezer", "<SettingsState>"));
                            value = setting.Value.Bool;
                            if (spTmp != null && channel.ValueChanged("SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeFreezer", value))
                            {
                                spTmp.SendValue(value);
                            }
                        }
                        else if (setting.Key.Equals("Refrigeration.Common.Setting.EcoMode"))
                        {
                            spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.Refrigeration.Common.Setting.EcoMode", "<SettingsState>"));
                            value = setting.Value.Bool;
                            if (spTmp != null && channel.ValueChanged("SpNameSuffix.Refrigeration.Common.Setting.EcoMode", value))
                            {
                                spTmp.SendValue(value);
                            }
                        }
                        else if (setting.Key.Equals("Refrigeration.Common.Setting.SabbathMode"))
                        {
                            spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.Refrigeration.Common.Setting.SabbathMode", "<SettingsState>"));
                            value = setting.Value.Bool;
                            if (spTmp != null && channel.ValueChanged("SpNameSuffix.Refrigeration.Common.Setting.SabbathMode", value))
                            {
                                spTmp.SendValue(value);
                            }
                        }
                        else if (setting.Key.Equals("Refrigeration.Common.Setting.VacationMode"))
                        {
                            spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.Refrigeration.Common.Setting.VacationMode", "<SettingsState>"));
                            value = setting.Value.Bool;
                            if (spTmp != null && channel.ValueChanged("SpNameSuffix.Refrigeration.Common.Setting.VacationMode", value))
                            {
                                spTmp.SendValue(value);
                            }
                        }
                        else if (setting.Key.Equals("Refrigeration.Common.Setting.FreshMode"))
                        {
                            spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.Refrigeration.Common.Setting.FreshMode", "<SettingsState>"));
                            value = setting.Value.Bool;
                            if (spTmp != null && channel.ValueChanged("SpNameSuffix.Refrigeration.Common.Setting.FreshMode", value))
                            {
                                spTmp.SendValue(value);
                            }
                        }
                        else if (setting.Key.Equals("ConsumerProducts.CleaningRobot.Setting.CurrentMap"))
                        {
                            if (!string.IsNullOrEmpty(setting.Value.String))
                            {
                                // Maps the four known map strings to 0 for TempMap through 3 for
                                // Map3. A string that matches none of them leaves value as
                                // whatever an earlier branch in this loop assigned, or null if
                                // none has. That leftover value is what gets checked and sent.
                                if (setting.Value.String.Equals("ConsumerProducts.CleaningRobot.EnumType.AvailableMaps.TempMap"))
                                {
                                    value = Convert.ToInt32(0);
                                }
                                else if (setting.Value.String.Equals("ConsumerProducts.CleaningRobot.EnumType.AvailableMaps.Map1"))
                                {
                                    value = Convert.ToInt32(1);
                                }
                                else if (setting.Value.String.Equals("ConsumerProducts.CleaningRobot.EnumType.AvailableMaps.Map2"))
                                {
                                    value = Convert.ToInt32(2);
                                }
                                else if (setting.Value.String.Equals("ConsumerProducts.CleaningRobot.EnumType.AvailableMaps.Map3"))
                                {
                                    value = Convert.ToInt32(3);
                                }
                                // The lookup happens after value is chosen, so the property gets
                                // the number and not the enum string.
                                spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.CurrentMap", "<SettingsState>"));
                                if (spTmp != null && channel.ValueChanged("SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.CurrentMap", value))
                                {
                                    spTmp.SendValue(value);
                                }
                            }
                        }
                        else if (setting.Key.Equals("ConsumerProducts.CleaningRobot.Setting.NameOfMap1"))
                        {
                            if (!string.IsNullOrEmpty(setting.Value.String))
                            {
                                // Map names are sent as the raw string. Empty names are skipped,
                                // so a cleared name leaves the old property value in place.
                                value = setting.Value.String;
                                spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap1", "<SettingsState>"));
                                if (spTmp != null && channel.ValueChanged("SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap1", value))
                                {
                                    spTmp.SendValue(value);
                                }
                            }
                        }
                        else if (setting.Key.Equals("ConsumerProducts.CleaningRobot.Setting.NameOfMap2"))
                        {
                            if (!string.IsNullOrEmpty(setting.Value.String))
                            {
                                value =setting.Value.String;
                                spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap2", "<SettingsState>"));
                                if (spTmp != null && channel.ValueChanged("SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap2", value))
                                {
                                    spTmp.SendValue(value);
                                }
                            }
                        }
                        else if (setting.Key.Equals("ConsumerProducts.CleaningRobot.Setting.NameOfMap3"))
                        {
                            if (!string.IsNullOrEmpty(setting.Value.String))
                            {
                                value = setting.Value.String;
                                spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap3", "<SettingsState>"));
                                if (spTmp != null && channel.ValueChanged("SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap3", value))
                                {
                                    spTmp.SendValue(value);
                                }
                            }
                        }
                        else if (setting.Key.Equals("Cooking.Common.Setting.Lighting"))
                        {
                            // Cooking lighting sends a bool and its brightness below sends a
                            // double; neither branch checks for a missing value.
                            spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.Cooking.Common.Setting.Lighting", "<SettingsState>"));
                            value = setting.Value.Bool;
                            if (spTmp != null && channel.ValueChanged("SpNameSuffix.Cooking.Common.Setting.Lighting", value))
                            {
                                spTmp.SendValue(value);
                            }
                        }
                        else if (setting.Key.Equals("Cooking.Common.Setting.LightingBrightness"))
                        {
                            spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.Cooking.Common.Setting.LightingBrightness", "<SettingsState>"));
                            value = setting.Value.Double;
                            if (spTmp != null && channel.ValueChanged("SpNameSuffix.Cooking.Common.Setting.LightingBrightness", value))
                            {
                                spTmp.SendValue(value);
                            }
                        }
                        else if (setting.Key.Equals("BSH.Common.Setting.AmbientLightEnabled"))
                        {
                            spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightEnabled", "<SettingsState>"));
                            value = setting.Value.Bool;
                            if (spTmp != null && channel.ValueChanged("SpNameSuffix.BSH.Common.Setting.AmbientLightEnabled", value))
                            {
                                spTmp.SendValue(value);
                            }
                        }
                        else if (setting.Key.Equals("BSH.Common.Setting.AmbientLightBrightness"))
                        {
                            spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightBrightness", "<SettingsState>"));
                            value = setting.Value.Double;
                            if (spTmp != null && channel.ValueChanged("SpNameSuffix.BSH.Common.Setting.AmbientLightBrightness", value))
                            {
                                spTmp.SendValue(value);
                            }
                        }
                        else if (setting.Key.Equals("BSH.Common.Setting.AmbientLightColor"))
                        {
                            if (!string.IsNullOrEmpty(setting.Value.String))
                            {
                                // CustomColor becomes 0; every other value is parsed from its last
                                // dotted segment.
                                int intValue = -1;
                                if (setting.Value.String.Equals("BSH.Common.EnumType.AmbientLightColor.CustomColor"))
                                {
                                    intValue = 0;
                                }
                                else
                                {
                                    // Example: "BSH.Common.EnumType.AmbientLightColor.Color43"
                                    // gives the segment "Color43", which becomes "43" once "Color"
                                    // is removed and parses to 43.
                                    string sValue = Convert.ToString(setting.Value.String);
                                    int pos = sValue.LastIndexOf(".");
                                    pos = pos + 1;
                                    string sColor = sValue.Substring(pos, sValue.Length - pos);
                                    sColor = sColor.Replace("Color", "");
                                    // Int32.TryParse sets intValue to 0 when the text is not a
                                    // number, so an unparseable color sends 0, the same as
                                    // CustomColor. Its return value is not checked.
                                    Int32.TryParse(sColor, out intValue);
                                }
                                spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightColor", "<SettingsState>"));
                                // Uses intValue directly rather than the shared value variable, so
                                // this branch leaves value unchanged for later branches.
                                if (spTmp != null && channel.ValueChanged("SpNameSuffix.BSH.Common.Setting.AmbientLightColor", intValue))
                                {
                                    spTmp.SendValue(intValue);
                                }
                            }
                        }
                        else if (setting.Key.Equals("BSH.Common.Setting.AmbientLightCustomColor"))
                        {
                            // The custom color string is sent as is, with no empty check, so a
                            // null or empty string is also passed to ValueChanged and may be sent.
                            spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.BSH.Common.Setting.AmbientLightCustomColor", "<SettingsState>"));
                            value = setting.Value.String;
                            if (spTmp != null && channel.ValueChanged("SpNameSuffix.BSH.Common.Setting.AmbientLightCustomColor", value))
                            {
                                spTmp.SendValue(value);
                            }
                        }
                    }
                }
                catch (System.Exception)
                {
                    //system err
                }
            }
            else
            {
                // Every settings failure is logged here, with no exception for unsupported
                // operations. The message goes to both the debug property and the trace log.
                PrintMessageToDebugSp("Error reading settings of appliance " + channel.Name + ": " + sMsg, true, false);
            }
        }

        /// <summary>
        /// Sets the &lt;ActivePrograms&gt; flag for one program suffix using a substring test. An
        /// activeKey of "X.Program.Cotton" makes the suffix "Cotton" true, and any other suffix
        /// contained in it would also be true. The change key ends in "_active", so it does not
        /// collide with the selected, selectable or startable entries for the same suffix.
        /// </summary>
        private void SetActiveSp(string spNameSuffix, string activeKey, HomeConnectChannel channel)
        {
            SharedProperty spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, spNameSuffix, "<ActivePrograms>"));
            bool value = activeKey.Contains(spNameSuffix);
            if (spTmp != null && channel.ValueChanged(spNameSuffix + "_active", value))
            {
                spTmp.SendValue(value);
            }
        }

        /// <summary>
        /// Sets the &lt;SelectedPrograms&gt; flag for one suffix by exact string equality. Only a
        /// suffix equal to the whole key becomes true, which is stricter than the substring test in
        /// SetActiveSp. The change key ends in "_selected".
        /// </summary>
        private void SetSelectedSp(string spNameSuffix, string activeKey, HomeConnectChannel channel)
        {
            SharedProperty spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, spNameSuffix, "<SelectedPrograms>"));
            bool value = activeKey.Equals(spNameSuffix);
            if (spTmp != null && channel.ValueChanged(spNameSuffix + "_selected", value))
            {
                spTmp.SendValue(value);
            }
        }

        /// <summary>
        /// Writes two flags for one program suffix. Membership in selectableKeys goes to the
        /// &lt;SelectablePrograms&gt; property, and membership in startableKeys goes to
        /// &lt;StartablePrograms&gt;. List.Contains compares whole strings, so the suffix and key
        /// must match exactly.
        /// </summary>
        private void SetAvailableSp(string spNameSuffix, List<string> selectableKeys, List<string> startableKeys, HomeConnectChannel channel)
        {
            SharedProperty spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, spNameSuffix, "<SelectablePrograms>"));
            bool value = selectableKeys.Contains(spNameSuffix);
            // Each flag has its own change key and its own property lookup. A missing selectable
            // property skips only this send, and the startable flag is still handled below.
            if (spTmp != null && channel.ValueChanged(spNameSuffix + "_selectable", value))
            {
                spTmp.SendValue(value);
            }
            spTmp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, spNameSuffix, "<StartablePrograms>"));
            bool value2 = startableKeys.Contains(spNameSuffix);
            if (spTmp != null && channel.ValueChanged(spNameSuffix + "_startable", value2))
            {
                spTmp.SendValue(value2);
            }
        }

        /// <summary>
        /// Sends a message to the debug output property and, optionally, to the trace log. With
        /// verboseOnly false it always runs; with verboseOnly true it runs only when Verbose is
        /// set.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog, bool verboseOnly)
        {
            if (!verboseOnly || Verbose)
            {
                string msg = message;
                // The property send is skipped when _spOutDebug is null, while the trace write
                // below depends only on traceLog.
                if (_spOutDebug != null)
                {
                    _spOutDebug.SendValue(msg);
                }

                if (traceLog)
                {
                    // The trace entry uses the original message with a "HomeConnect: " prefix,
                    // written at error level regardless of what the message contains.
                    SimpleTrace.Error("HomeConnect: " + message);
                }
            }
        }

        #region Runtime Data
        private void RuntimeValuesStore()
        {

        }

        private void RuntimeValuesLoad()
        {

        }
        #endregion

        /// <summary>
        /// Rebuilds the device-id lookup from the configured channels. Clearing it first drops
        /// entries for channels removed since the last build.
        /// </summary>
        private void FillChannelMap()
        {
            _channelsByApplianceId.Clear();

            foreach (HomeConnectChannel channel in this._Property_Channels.Values)
            {
                // If two channels share a DeviceId, the first one enumerated is kept and later
                // ones are skipped, which also keeps Add from seeing a duplicate key.
                if (!_channelsByApplianceId.ContainsKey(channel.DeviceId))
                {
                    _channelsByApplianceId.Add(channel.DeviceId, channel);
                }
            }
        }
    }
}

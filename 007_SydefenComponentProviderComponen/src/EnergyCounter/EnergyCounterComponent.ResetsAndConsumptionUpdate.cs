/*
 * Handles reset commands that arrive as shared property values, and publishes an energy counter's
 * energy, on-time, current and power statistics back to shared properties. Each reset handler
 * turns the incoming property's name into a channel name, finds the channel through _ChannelMap in
 * _Property_Channels, clears one statistic, sends the rounded new values and then saves runtime
 * values under fixed keys. UpdateChannelValue handles a fresh current reading: it updates energy,
 * stores the reading and refreshes power outputs. It then sends average, limit, overload and
 * maximum values only when their rounded values or signals change. UpdateAllEnergyConsumptions
 * walks every channel and then calls UpdateCombinedEnergyConsumptions, which sums totals per group
 * under lockOutputList, the lock object created in InitEnergyCounter.
 */
using Sydefen.Utils.Conversion;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Sydefen.ComponentProvider.Components.EnergyCounter
{
    public partial class EnergyCounterComponent : Component.Definitions.SydefenComponent
    {
        /// <summary>
        /// A reset happens only when the value is a boolean that converts to true; false or
        /// non-boolean values do nothing. The channel name is taken from the property name using
        /// the "DynSpResetOnTime" key, so each channel has its own reset property.
        /// </summary>
        private void SPHandler_ResetOnTime(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value) && SydefenValueConverter.ConvertToBooleanDotNetType(value))
                {
                    string channelName = Definitions.EnergyCounter.HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "DynSpResetOnTime");
                    if (_ChannelMap.ContainsKey(channelName))
                    {
                        Definitions.EnergyCounter.EnergyCounterChannel channel = _Property_Channels[_ChannelMap[channelName]];
                        // The total on-time is zeroed before UpdateOnTime runs. The hours output
                        // then becomes 0, the time string becomes "0:00:00", and the threshold
                        // flag is recomputed from the zeroed time.
                        channel.OnTime = TimeSpan.Zero;
                        UpdateOnTime(channel);
                    }
                    // The save sits outside the channel lookup, so every true command persists
                    // "OnTime", even when the name has no entry in _ChannelMap.
                    RuntimeValues_Save("OnTime");
                }
            }
            catch (Exception ex) { Definitions.SimpleTrace.Error(ex.ToString()); }
        }

        /// <summary>
        /// Clears a channel's maximum and average power and republishes them. Which properties are
        /// sent depends on whether the channel is a single line or covers all three lines.
        /// </summary>
        private void SPHandler_ResetMaxAvgPower(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value) && SydefenValueConverter.ConvertToBooleanDotNetType(value))
                {
                    string channelName = Definitions.EnergyCounter.HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "DynSpResetMaxAvgPower");
                    if (_ChannelMap.ContainsKey(channelName))
                    {
                        Definitions.EnergyCounter.EnergyCounterChannel channel = _Property_Channels[_ChannelMap[channelName]];
                        // The reset is given _Property_MainPowerChannels, the same collection
                        // UpdateEnergyConsumption receives elsewhere in this class.
                        channel.ResetMaxAvgPower(_Property_MainPowerChannels);
                        object newValue = null;
                        // A channel of type L1, L2 or L3 keeps one maximum and one average, read
                        // without a line index and sent to the property for its own line. Any
                        // other line type publishes all three lines by index.
                        if (channel.PowerLineType == Definitions.EnergyCounter.PowerLineType.L1 ||
                            channel.PowerLineType == Definitions.EnergyCounter.PowerLineType.L2 ||
                            channel.PowerLineType == Definitions.EnergyCounter.PowerLineType.L3)
                        {
                            // Exactly one of the three branches below assigns spName, because the
                            // enclosing condition allows only L1, L2 or L3.
                            string spName = "";
                            if (channel.PowerLineType == Definitions.EnergyCounter.PowerLineType.L1) spName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumPowerL1");
                            else if (channel.PowerLineType == Definitions.EnergyCounter.PowerLineType.L2) spName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumPowerL2");
                            else if (channel.PowerLineType == Definitions.EnergyCounter.PowerLineType.L3) spName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumPowerL3");

                            Component.Definitions.Communication.SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                            // A null result is sent as null without rounding. Otherwise the value
                            // is rounded to two decimals, for example 1234.5678 becomes 1234.57.
                            newValue = channel.GetMaxPower();
                            if (newValue != null) newValue = Math.Round((double)newValue, 2);
                            // A null property means no property exists under that name, and the
                            // value is not sent.
                            if (sp != null) sp.SendValue(newValue);

                            if (channel.PowerLineType == Definitions.EnergyCounter.PowerLineType.L1) spName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgPowerL1");
                            else if (channel.PowerLineType == Definitions.EnergyCounter.PowerLineType.L2) spName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgPowerL2");
                            else if (channel.PowerLineType == Definitions.EnergyCounter.PowerLineType.L3) spName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgPowerL3");

                            sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                            newValue = channel.GetAvgPower();
                            if (newValue != null) newValue = Math.Round((double)newValue, 2);
                            if (sp != null) sp.SendValue(newValue);
                        }
                        else
                        {
                            // Line indexes start at zero: 0 feeds the L1 properties, 1 the L2 and
                            // 2 the L3, so each index must pair with its matching suffix.
                            int lineNo = 0;
                            string tmpSpName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumPowerL1");
                            Component.Definitions.Communication.SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(tmpSpName);
                            newValue = channel.GetMaxPower(lineNo);
                            if (newValue != null) newValue = Math.Round((double)newValue, 2);
                            if (sp != null) sp.SendValue(newValue);
                            tmpSpName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgPowerL1");
                            sp = SharedProperties.GetSharedPropertyByInternalName(tmpSpName);
                            newValue = channel.GetAvgPower(lineNo);
                            if (newValue != null) newValue = Math.Round((double)newValue, 2);
                            if (sp != null) sp.SendValue(newValue);

                            lineNo = 1;
                            tmpSpName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumPowerL2");
                            sp = SharedProperties.GetSharedPropertyByInternalName(tmpSpName);
                            newValue = channel.GetMaxPower(lineNo);
                            if (newValue != null) newValue = Math.Round((double)newValue, 2);
                            if (sp != null) sp.SendValue(newValue);
                            tmpSpName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgPowerL2");
                            sp = SharedProperties.GetSharedPropertyByInternalName(tmpSpName);
                            newValue = channel.GetAvgPower(lineNo);
                            if (newValue != null) newValue = Math.Round((double)newValue, 2);
                            if (sp != null) sp.SendValue(newValue);

                            lineNo = 2;
                            tmpSpName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumPowerL3");
                            sp = SharedProperties.GetSharedPropertyByInternalName(tmpSpName);
                            newValue = channel.GetMaxPower(lineNo);
                            if (newValue != null) newValue = Math.Round((double)newValue, 2);
                            if (sp != null) sp.SendValue(newValue);
                            tmpSpName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgPowerL3");
                            sp = SharedProperties.GetSharedPropertyByInternalName(tmpSpName);
                            newValue = channel.GetAvgPower(lineNo);
                            if (newValue != null) newValue = Math.Round((double)newValue, 2);
                            if (sp != null) sp.SendValue(newValue);
                        }

                    }
                    // Both power keys are saved on every true command, whether or not the channel
                    // was found.
                    RuntimeValues_Save("MaxValuesPowerAll");
                    RuntimeValues_Save("AvgValuesPowerAll");
                }
            }
            catch (Exception ex) { Definitions.SimpleTrace.Error(ex.ToString()); }
        }

        /// <summary>
        /// Follows the power reset step for step but works on currents, and rounds to
        /// _DigitsToShowCurrent instead of a fixed two decimals.
        /// </summary>
        private void SPHandler_ResetMaxAvgCurrent(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value) && SydefenValueConverter.ConvertToBooleanDotNetType(value))
                {
                    string channelName = Definitions.EnergyCounter.HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "DynSpResetMaxAvgCurrent");
                    if (_ChannelMap.ContainsKey(channelName))
                    {
                        Definitions.EnergyCounter.EnergyCounterChannel channel = _Property_Channels[_ChannelMap[channelName]];
                        // Unlike the power reset, the current reset takes no main power channels.
                        channel.ResetMaxAvgCurrent(); object newValue = null;
                        if (channel.PowerLineType == Definitions.EnergyCounter.PowerLineType.L1 ||
                            channel.PowerLineType == Definitions.EnergyCounter.PowerLineType.L2 ||
                            channel.PowerLineType == Definitions.EnergyCounter.PowerLineType.L3)
                        {
                            string spName = "";
                            if (channel.PowerLineType == Definitions.EnergyCounter.PowerLineType.L1) spName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumCurrentL1");
                            else if (channel.PowerLineType == Definitions.EnergyCounter.PowerLineType.L2) spName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumCurrentL2");
                            else if (channel.PowerLineType == Definitions.EnergyCounter.PowerLineType.L3) spName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumCurrentL3");

                            Component.Definitions.Communication.SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                            newValue = channel.GetMaxCurrent();
                            // Rounding follows the configured current precision; for example, with
                            // _DigitsToShowCurrent of 1, 12.46 is sent as 12.5.
                            if (newValue != null) newValue = Math.Round((double)newValue, _DigitsToShowCurrent);
                            if (sp != null) sp.SendValue(newValue);

                            if (channel.PowerLineType == Definitions.EnergyCounter.PowerLineType.L1) spName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgCurrentL1");
                            else if (channel.PowerLineType == Definitions.EnergyCounter.PowerLineType.L2) spName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgCurrentL2");
                            else if (channel.PowerLineType == Definitions.EnergyCounter.PowerLineType.L3) spName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgCurrentL3");

                            sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                            newValue = channel.GetAvgCurrent();
                            if (newValue != null) newValue = Math.Round((double)newValue, _DigitsToShowCurrent);
                            if (sp != null) sp.SendValue(newValue);
                        }
                        else
                        {
                            // Sends the per-line maximum and average for index 0, 1 and 2, in the
                            // same order as the power handler.
                            string tmpSpName = "";
                            int lineNo = 0;
                            tmpSpName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumCurrentL1");
                            Component.Definitions.Communication.SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(tmpSpName);
                            newValue = channel.GetMaxCurrent(lineNo);
                            if (newValue != null) newValue = Math.Round((double)newValue, _DigitsToShowCurrent);
                            if (sp != null) sp.SendValue(newValue);
                            tmpSpName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgCurrentL1");
                            sp = SharedProperties.GetSharedPropertyByInternalName(tmpSpName);
                            newValue = channel.GetAvgCurrent(lineNo);
                            if (newValue != null) newValue = Math.Round((double)newValue, _DigitsToShowCurrent);
                            if (sp != null) sp.SendValue(newValue);

                            lineNo = 1;
                            tmpSpName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumCurrentL2");
                            sp = SharedProperties.GetSharedPropertyByInternalName(tmpSpName);
                            newValue = channel.GetMaxCurrent(lineNo);
                            if (newValue != null) newValue = Math.Round((double)newValue, _DigitsToShowCurrent);
                            if (sp != null) sp.SendValue(newValue);
                            tmpSpName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgCurrentL2");
                            sp = SharedProperties.GetSharedPropertyByInternalName(tmpSpName);
                            newValue = channel.GetAvgCurrent(lineNo);
                            if (newValue != null) newValue = Math.Round((double)newValue, _DigitsToShowCurrent);
                            if (sp != null) sp.SendValue(newValue);

                            lineNo = 2;
                            tmpSpName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumCurrentL3");
                            sp = SharedProperties.GetSharedPropertyByInternalName(tmpSpName);
                            newValue = channel.GetMaxCurrent(lineNo);
                            if (newValue != null) newValue = Math.Round((double)newValue, _DigitsToShowCurrent);
                            if (sp != null) sp.SendValue(newValue);
                            tmpSpName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgCurrentL3");
                            sp = SharedProperties.GetSharedPropertyByInternalName(tmpSpName);
                            newValue = channel.GetAvgCurrent(lineNo);
                            if (newValue != null) newValue = Math.Round((double)newValue, _DigitsToShowCurrent);
                            if (sp != null) sp.SendValue(newValue);
                        }
                    }
                    // Persists both current statistics keys whenever a true reset arrives, found
                    // channel or not.
                    RuntimeValues_Save("MaxValuesCurrentAll");
                    RuntimeValues_Save("AvgValuesCurrentAll");
                }
            }
            catch (Exception ex) { Definitions.SimpleTrace.Error(ex.ToString()); }
        }

        /// <summary>
        /// Works like the on-time reset but clears only the partial counter and saves under
        /// "OnTimePartial"; the total OnTime is left unchanged.
        /// </summary>
        private void SPHandler_ResetPartialOnTime(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value) && SydefenValueConverter.ConvertToBooleanDotNetType(value))
                {
                    string channelName = Definitions.EnergyCounter.HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "DynSpResetPartialOnTime");
                    if (_ChannelMap.ContainsKey(channelName))
                    {
                        Definitions.EnergyCounter.EnergyCounterChannel channel = _Property_Channels[_ChannelMap[channelName]];
                        channel.OnTimePartial = TimeSpan.Zero;
                        UpdateOnTimePartial(channel);
                    }
                    RuntimeValues_Save("OnTimePartial");
                }
            }
            catch (Exception ex) { Definitions.SimpleTrace.Error(ex.ToString()); }
        }

        /// <summary>
        /// Sends the channel's total energy rounded to _DigitsToShowEnergy. It does not recompute
        /// the value, so UpdateAllEnergyConsumptions calls UpdateEnergyConsumption on the channel
        /// first.
        /// </summary>
        private void UpdateConsumptionCounter(Definitions.EnergyCounter.EnergyCounterChannel channel)
        {
            string spName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpEnergy");
            Component.Definitions.Communication.SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
            if (sp != null) sp.SendValue(Math.Round(channel.EnergyConsumption, _DigitsToShowEnergy));
        }

        /// <summary>
        /// The partial counterpart of UpdateConsumptionCounter. It reads EnergyConsumptionPartial
        /// with the same rounding and does no recomputation.
        /// </summary>
        private void UpdateConsumptionCounterPartial(Definitions.EnergyCounter.EnergyCounterChannel channel)
        {
            string spName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpEnergyPartial");
            Component.Definitions.Communication.SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
            if (sp != null) sp.SendValue(Math.Round(channel.EnergyConsumptionPartial, _DigitsToShowEnergy));
        }

        /// <summary>
        /// Publishes three views of the total on-time: decimal hours to two places (1 hour 30
        /// minutes sends 1.5), the formatted string from GetTimeString, and the channel's threshold
        /// flag.
        /// </summary>
        private void UpdateOnTime(Definitions.EnergyCounter.EnergyCounterChannel channel)
        {
            string spName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpOnTimeHours");
            Component.Definitions.Communication.SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
            if (sp != null) sp.SendValue(Math.Round(channel.OnTime.TotalHours, 2));

            spName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpOnTimeTimespan");
            sp = SharedProperties.GetSharedPropertyByInternalName(spName);
            if (sp != null) sp.SendValue(GetTimeString(channel.OnTime));

            spName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpOnTimeThresholdReached");
            sp = SharedProperties.GetSharedPropertyByInternalName(spName);
            if (sp != null) sp.SendValue(channel.OnTimeThresholdReached());
        }

        /// <summary>
        /// Folds days into the hour field, so hours are not capped at 23. For example, 2 days 3
        /// hours 4 minutes 5 seconds gives hoursTotal 51 and the string "51:04:05". Milliseconds
        /// are dropped.
        /// </summary>
        private string GetTimeString(TimeSpan timeSpan)
        {
            System.Int32 hoursTotal = (timeSpan.Days * 24) + timeSpan.Hours;
            System.Int32 minutes = timeSpan.Minutes;
            System.Int32 seconds = timeSpan.Seconds;

            string retVal = "";
            // Each branch's width equals the digit count of its range, so hours are printed with
            // no zero padding: 7 gives "7" and 123 gives "123".
            if (hoursTotal < 10) retVal = hoursTotal.ToString("D1");
            else if (hoursTotal < 100) retVal = hoursTotal.ToString("D2");
            else if (hoursTotal < 1000) retVal = hoursTotal.ToString("D3");
            else if (hoursTotal < 10000) retVal = hoursTotal.ToString("D4");
            else if (hoursTotal < 100000) retVal = hoursTotal.ToString("D5");

            // Minutes and seconds are padded to two digits, so 5 minutes 9 seconds becomes
            // ":05:09".
            retVal = retVal + ":" + minutes.ToString("D2") + ":" + seconds.ToString("D2");
            return retVal;
        }

        /// <summary>
        /// The partial counterpart of UpdateOnTime. It sends hours, the time string and the partial
        /// threshold flag for OnTimePartial.
        /// </summary>
        private void UpdateOnTimePartial(Definitions.EnergyCounter.EnergyCounterChannel channel)
        {
            string spName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpOnTimePartialHours");
            Component.Definitions.Communication.SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
            if (sp != null) sp.SendValue(Math.Round(channel.OnTimePartial.TotalHours, 2));

            spName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpOnTimePartialTimespan");
            sp = SharedProperties.GetSharedPropertyByInternalName(spName);
            if (sp != null) sp.SendValue(GetTimeString(channel.OnTimePartial));

            spName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpOnTimePartialThresholdReached");
            sp = SharedProperties.GetSharedPropertyByInternalName(spName);
            if (sp != null) sp.SendValue(channel.OnTimePartialThresholdReached());
        }

        /// <summary>
        /// Sets up the lock and the update interval, starts the timer, and logs how long
        /// initialisation took.
        /// </summary>
        private void InitEnergyCounter()
        {
            Definitions.SimpleTrace.Info("Component Init started: " + Name);
            Int32 startTick = Environment.TickCount;

            try
            {
                // This object guards the channel walk in UpdateCombinedEnergyConsumptions, so it
                // has to exist before that method runs.
                lockOutputList = new object();
                // The configured interval is copied first, and debug mode then forces it to 1.
                // Both happen before UpdateConsumptionTimer_Start, so the timer starts with the
                // final value.
                _EnergyConsumptionUpdateIntervall = _Property_EnergyConsumptionUpdateIntervall;
                if (_DEBUGMODE) _EnergyConsumptionUpdateIntervall = 1;
                UpdateConsumptionTimer_Start();
            }
            catch (Exception ex)
            {
                // A failure is logged twice, with the message only and no stack trace. The
                // completion line below still runs.
                Definitions.SimpleTrace.Error("EnergyCounter: Error on Init" + Environment.NewLine + ex.Message);
                Definitions.SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);
            }
            // Elapsed time is the difference between two Environment.TickCount readings, in
            // milliseconds.
            Definitions.SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, Environment.TickCount - startTick));
        }

        /// <summary>
        /// Adds up total and partial energy per channel group. For example, channels in group "G"
        /// with 10.2 and 5.3 give a group total of 15.5. A group's value is sent only when it
        /// differs from the last value sent for it.
        /// </summary>
        private void UpdateCombinedEnergyConsumptions()
        {
            try
            {
                Dictionary<string, double> combinedEnergyConsumptionGroups = new Dictionary<string, double>();
                Dictionary<string, double> combinedEnergyConsumptionPartialGroups = new Dictionary<string, double>();

                // Only the summing runs under the lock; comparing and sending happen after it is
                // released, working on the local dictionaries.
                lock (lockOutputList)
                {
                    foreach (Definitions.EnergyCounter.EnergyCounterChannel channel in _Property_Channels.Values)
                    {
                        // The first channel of a group starts that group's entry, and later
                        // channels in the same group add to it.
                        if (!combinedEnergyConsumptionGroups.ContainsKey(channel.Group)) combinedEnergyConsumptionGroups.Add(channel.Group, channel.EnergyConsumption);
                        else combinedEnergyConsumptionGroups[channel.Group] += channel.EnergyConsumption;
                        if (!combinedEnergyConsumptionPartialGroups.ContainsKey(channel.Group)) combinedEnergyConsumptionPartialGroups.Add(channel.Group, channel.EnergyConsumptionPartial);
                        else combinedEnergyConsumptionPartialGroups[channel.Group] += channel.EnergyConsumptionPartial;
                    }
                }

                foreach (var v in combinedEnergyConsumptionGroups)
                {
                    // New groups are seeded with -1, so the first computed total differs from it
                    // and is sent, unless the total is exactly -1.
                    if (!_LastGroupEnergyConsumptionValues.ContainsKey(v.Key)) _LastGroupEnergyConsumptionValues.Add(v.Key, -1);
                    // The comparison uses the unrounded double. A change from 15.501 to 15.502
                    // therefore sends 15.5 again, even though the rounded value is the same.
                    if (_LastGroupEnergyConsumptionValues[v.Key] != v.Value)
                    {
                        _LastGroupEnergyConsumptionValues[v.Key] = v.Value;
                        Component.Definitions.Communication.SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(
                            Definitions.EnergyCounter.HelperFunctions.GetSpNameFromGroup(v.Key, "DynSpGroupCombined"));
                        // Group totals are rounded to a fixed two decimals, not to
                        // _DigitsToShowEnergy.
                        if (sp != null) sp.SendValue(Math.Round(v.Value, 2));
                    }
                }

                foreach (var v in combinedEnergyConsumptionPartialGroups)
                {
                    // Tracks partial group totals in their own dictionary, using the same -1 seed
                    // and send-on-change rule as the totals above.
                    if (!_LastGroupEnergyPartialConsumptionValues.ContainsKey(v.Key)) _LastGroupEnergyPartialConsumptionValues.Add(v.Key, -1);
                    if (_LastGroupEnergyPartialConsumptionValues[v.Key] != v.Value)
                    {
                        _LastGroupEnergyPartialConsumptionValues[v.Key] = v.Value;
                        Component.Definitions.Communication.SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(
                            Definitions.EnergyCounter.HelperFunctions.GetSpNameFromGroup(v.Key, "DynSpGroupCombinedPartial"));
                        if (sp != null) sp.SendValue(Math.Round(v.Value, 2));
                    }
                }
            }
            catch { }
        }

        private void SendChannelInfo(Definitions.EnergyCounter.EnergyCounterChannel channel)
        {

        }

        /// <summary>
        /// Handles one current reading for one line of a channel. It updates energy and power
        /// outputs, folds the reading into the average, and sends limit, overload and maximum
        /// outputs only when the rounded current changed.
        /// </summary>
        private void UpdateChannelValue(Definitions.EnergyCounter.EnergyCounterChannel channel, double value, int currentLine, bool doNotUpdatePowerSp = false)
        {
            try
            {
                string spName = "";
                Component.Definitions.Communication.SharedProperty sp = null;
                // Old and new currents are compared after rounding. With _DigitsToShowCurrent of
                // 1, an old 12.44 and a new 12.41 both become 12.4, so currentChanged is false and
                // the limit and maximum checks are skipped.
                double tmpValue = Math.Round(value, _DigitsToShowCurrent);
                // When no previous current exists, double.MinValue never equals a rounded reading,
                // so the first reading always counts as a change.
                double oldDigitalRoundedValue = double.MinValue;
                if (channel.GetCurrent(currentLine) != null)
                {
                    oldDigitalRoundedValue = Math.Round((double)channel.GetCurrent(currentLine), _DigitsToShowCurrent);
                }
                bool currentChanged = !oldDigitalRoundedValue.Equals(tmpValue);

                // Energy is updated before SetCurrent, so the channel still holds the previous
                // current while its consumption is updated.
                channel.UpdateEnergyConsumption(_Property_MainPowerChannels);
                channel.SetCurrent(value, currentLine);
                // The doNotUpdatePowerSp flag is passed through unchanged, and currentLine tells
                // which line's power to refresh.
                UpdatePowerSPsForChannel(channel, true, currentLine, doNotUpdatePowerSp);

                //avg
                bool avgWasEmpty = channel.GetAvgCurrent(currentLine) == null;
                // double.MinValue marks a missing previous average; the avgWasEmpty check sends
                // the first average anyway.
                double oldAvgRoundedValue = double.MinValue;
                if (!avgWasEmpty)
                {
                    oldAvgRoundedValue = Math.Round((double)channel.GetAvgCurrent(currentLine), _DigitsToShowCurrent);
                }
                // The average is fed the current just stored for this line, so the new average
                // includes this reading.
                channel.AddValueToAvgCurrent((double)channel.GetCurrent(currentLine), currentLine);
                // GetDoubleValue turns the channel's average into a double before rounding with
                // the same precision used for the comparison.
                double newAvgRoundedValue = Math.Round(channel.GetDoubleValue(channel.GetAvgCurrent(currentLine)), _DigitsToShowCurrent);
                // The average is sent and "AvgValuesCurrentAll" is saved only the first time or
                // when the rounded average moves. Saves therefore depend on change, not on every
                // reading.
                if (avgWasEmpty || !newAvgRoundedValue.Equals(oldAvgRoundedValue))
                {
                    if (currentLine == 0) spName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgCurrentL1");
                    if (currentLine == 1) spName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgCurrentL2");
                    if (currentLine == 2) spName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgCurrentL3");
                    sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                    if (sp != null) sp.SendValue(newAvgRoundedValue);
                    RuntimeValues_Save("AvgValuesCurrentAll");
                }

                if (currentChanged)
                {
                    // Limit results are nullable. Each is compared with the last signal stored on
                    // the channel, so only transitions, including to or from null, are sent and
                    // recorded.
                    bool? lowerLimitReached = channel.LowerCurrentLimitReached();
                    if (lowerLimitReached != channel.LastLowerCurrentLimitExceededSignal)
                    {
                        channel.LastLowerCurrentLimitExceededSignal = lowerLimitReached;
                        spName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpLowerLimit");
                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null) sp.SendValue(lowerLimitReached);
                    }

                    bool? upperLimitReached = channel.UpperCurrentLimitReached();
                    if (upperLimitReached != channel.LastUpperCurrentLimitExceededSignal)
                    {
                        channel.LastUpperCurrentLimitExceededSignal = upperLimitReached;
                        spName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpUpperLimit");
                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null) sp.SendValue(upperLimitReached);
                    }

                    // The overload signal follows the same rule: it is sent only when
                    // LineOverCurrent differs from the stored LastLineOverCurrentSignal.
                    bool? lineOverCurrent = channel.LineOverCurrent();
                    if (lineOverCurrent != channel.LastLineOverCurrentSignal)
                    {
                        channel.LastLineOverCurrentSignal = lineOverCurrent;
                        spName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpOverload");
                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null) sp.SendValue(lineOverCurrent);
                    }

                    //maximum
                    if (channel.GetMaxCurrent(currentLine) == null || (double)channel.GetMaxCurrent(currentLine) < value)
                    {
                        // The maximum rises only when the raw reading is above the stored one or
                        // none exists. Because this sits inside the currentChanged block, a
                        // reading whose rounded value matches the previous one cannot raise the
                        // maximum.
                        channel.SetMaxCurrent(value, currentLine);
                        if (currentLine == 0) spName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumCurrentL1");
                        if (currentLine == 1) spName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumCurrentL2");
                        if (currentLine == 2) spName = Definitions.EnergyCounter.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumCurrentL3");
                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        // The maximum is sent rounded to a fixed two decimals, while the average
                        // above uses _DigitsToShowCurrent.
                        if (sp != null) sp.SendValue(Math.Round((double)channel.GetDoubleValue(channel.GetMaxCurrent(currentLine)), 2));
                        RuntimeValues_Save("MaxValuesCurrentAll");
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, and any steps after the failing one are
                // skipped for this reading.
                Definitions.SimpleTrace.Error("EnergyCounter - UpdateChannelValue() Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Updates every channel's energy and sends its total and partial counters. The group
        /// totals are refreshed last, so they are summed from the values just updated.
        /// </summary>
        private void UpdateAllEnergyConsumptions()
        {
            foreach (Definitions.EnergyCounter.EnergyCounterChannel channel in _Property_Channels.Values)
            {
                channel.UpdateEnergyConsumption(_Property_MainPowerChannels);
                UpdateConsumptionCounter(channel);
                UpdateConsumptionCounterPartial(channel);
            }
            UpdateCombinedEnergyConsumptions();
        }
    }
}

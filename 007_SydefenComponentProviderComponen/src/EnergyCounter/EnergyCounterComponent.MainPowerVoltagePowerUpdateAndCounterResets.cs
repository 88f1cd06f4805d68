/*
 * Keeps the energy counter's derived values in step with incoming readings and settings.
 * UpdateChannel refreshes one channel and then re-sums the per-phase currents of every main power
 * line into that line's shared properties. The six voltage handlers store a changed voltage on the
 * matching main power channel through HandleVoltageChanged. That method then runs
 * UpdatePowerSPsForChannel for each channel on that line, which maintains running average power,
 * maximum power and limit signals and persists them with RuntimeValues_Save. Other handlers clamp
 * the consumption update interval and restart its timer, or zero a channel's full or partial
 * consumption counter when a true reset value arrives.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.EnergyCounter;
using Sydefen.Utils.Conversion;
using System;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Components.EnergyCounter
{
    public partial class EnergyCounterComponent : SydefenComponent
    {
        #region privat methods


        /// <summary>
        /// Applies a new reading to one channel and then recomputes the phase current sums of all
        /// main power lines, so the totals always reflect the channel's just-updated current. The
        /// sums are rebuilt from scratch on each call rather than adjusted by the difference.
        /// </summary>
        private void UpdateChannel(EnergyCounterChannel channel, double newValue, int currentLine, bool doNotUpdatePowerSp = false)
        {
            // Must run before the summing loop, because the sums read each channel's GetCurrent
            // and would otherwise still see this channel's previous value.
            UpdateChannelValue(channel, newValue, currentLine, doNotUpdatePowerSp);

            // Every main power line is recomputed, not only the one the updated channel belongs
            // to, so one call keeps all line totals consistent.
            foreach (MainPowerChannel mainPowerChannel in _Property_MainPowerChannels.Values)
            {
                // Sums start at zero for each line, so a line with no assigned channels, or whose
                // channels report only null currents, publishes 0 for all three phases.
                double mainPowerChannel_sumL1 = 0;
                double mainPowerChannel_sumL2 = 0;
                double mainPowerChannel_sumL3 = 0;

                foreach (EnergyCounterChannel channelItem in _Property_Channels.Values)
                {
                    // Only channels whose MainPowerLineId equals this line's ID contribute. A
                    // single-phase channel adds to its own phase; a three-phase channel adds its
                    // phase values 0, 1 and 2 to L1, L2 and L3. Example: an L1 channel with
                    // current 4.0 and a three-phase channel with 1.0, 2.0, 3.0 give L1 = 5.0, L2 =
                    // 2.0, L3 = 3.0.
                    if (channelItem.MainPowerLineId == mainPowerChannel.ID)
                    {
                        if (channelItem.PowerLineType == PowerLineType.OnePhaseL1)
                        {
                            // A null current means no value is known yet; it is skipped rather
                            // than counted as zero, and the cast is only reached after the null
                            // check.
                            if (channelItem.GetCurrent() != null)
                                mainPowerChannel_sumL1 += (double)channelItem.GetCurrent();
                        }
                        else if (channelItem.PowerLineType == PowerLineType.OnePhaseL2)
                        {
                            if (channelItem.GetCurrent() != null)
                                mainPowerChannel_sumL2 += (double)channelItem.GetCurrent();
                        }
                        else if (channelItem.PowerLineType == PowerLineType.OnePhaseL3)
                        {
                            if (channelItem.GetCurrent() != null)
                                mainPowerChannel_sumL3 += (double)channelItem.GetCurrent();
                        }
                        else if (channelItem.PowerLineType == PowerLineType.ThreePhase)
                        {
                            // Each phase of a three-phase channel is checked separately, so a
                            // missing value on one phase does not drop the other two from the
                            // sums.
                            if (channelItem.GetCurrent(0) != null)
                                mainPowerChannel_sumL1 += (double)channelItem.GetCurrent(0);
                            if (channelItem.GetCurrent(1) != null)
                                mainPowerChannel_sumL2 += (double)channelItem.GetCurrent(1);
                            if (channelItem.GetCurrent(2) != null)
                                mainPowerChannel_sumL3 += (double)channelItem.GetCurrent(2);
                        }
                    }
                }

                // The property name is built from the main power line's name, so each line has its
                // own set of three phase-sum properties.
                string spNamePhaseSumL1 = HelperFunctions.GetSpNameFromMainPower(mainPowerChannel.Name, "DynSpMainPowerPhaseSumL1");
                SharedProperty? spPhaseSumL1 = SharedProperties.GetSharedPropertyByInternalName(spNamePhaseSumL1);
                if (spPhaseSumL1 != null && Convert.ToDouble(spPhaseSumL1.GetCurrentNetValue()) != mainPowerChannel_sumL1)
                {
                    spPhaseSumL1.SendValue(mainPowerChannel_sumL1);
                }
                
                // Same lookup, compare and send as for L1, for the L2 sum.
                string spNamePhaseSumL2 = HelperFunctions.GetSpNameFromMainPower(mainPowerChannel.Name, "DynSpMainPowerPhaseSumL2");
                SharedProperty? spPhaseSumL2 = SharedProperties.GetSharedPropertyByInternalName(spNamePhaseSumL2);
                if (spPhaseSumL2 != null && Convert.ToDouble(spPhaseSumL2.GetCurrentNetValue()) != mainPowerChannel_sumL2)
                {
                    spPhaseSumL2.SendValue(mainPowerChannel_sumL2);
                }

                // Same lookup, compare and send as for L1, for the L3 sum.
                string spNamePhaseSumL3 = HelperFunctions.GetSpNameFromMainPower(mainPowerChannel.Name, "DynSpMainPowerPhaseSumL3");
                SharedProperty? spPhaseSumL3 = SharedProperties.GetSharedPropertyByInternalName(spNamePhaseSumL3);
                if (spPhaseSumL3 != null && Convert.ToDouble(spPhaseSumL3.GetCurrentNetValue()) != mainPowerChannel_sumL3)
                {
                    spPhaseSumL3.SendValue(mainPowerChannel_sumL3);
                }
            }
        }

        /// <summary>
        /// Receives the consumption update interval setting, limits it to 10 to 3600 and restarts
        /// the consumption timer with the result. Non-numeric values are ignored and leave the
        /// current interval and timer unchanged.
        /// </summary>
        private void SPHandler_EnergyConsumptionUpdateIntervall(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    // The value is stored before clamping. The clamp below then overwrites it, so
                    // the field never keeps an out-of-range value past this handler.
                    _EnergyConsumptionUpdateIntervall = Convert.ToInt32(SydefenValueConverter.ConvertToInt32(value));
                    //Max 1 Stunde - 3600 Sekunden
                    if (_EnergyConsumptionUpdateIntervall > 3600)
                    {
                        _EnergyConsumptionUpdateIntervall = 3600;
                        // The clamped value is written back to the property so its displayed value
                        // matches what is used. Example: 5000 becomes 3600 and 3600 is sent; 5
                        // becomes 10 and 10 is sent. Values from 10 to 3600 are kept and not sent
                        // back.
                        sharedProperty.SendValue(3600);
                    }
                    //Min 10 Sekunden
                    else if (_EnergyConsumptionUpdateIntervall < 10)
                    {
                        _EnergyConsumptionUpdateIntervall = 10;
                        sharedProperty.SendValue(10);
                    }

                    // Runs for every numeric value, in range or clamped, so the timer always
                    // restarts with the interval just stored.
                    UpdateConsumptionTimer_Start();
                }
            }
            catch (Exception ex)
            {
                // Any failure during conversion or the timer restart is logged and swallowed, so a
                // bad value never propagates out of the property callback.
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Handles a new L1-N voltage for whichever main power line owns the sending property.
        /// Non-numeric values are ignored, and the five handlers below follow the same flow for the
        /// other voltage properties.
        /// </summary>
        private void SPHandler_MainPowerVoltageL1NReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    // Voltages are kept as int. If the converter yields a floating value,
                    // Convert.ToInt32 rounds it to the nearest integer, with halves going to the
                    // even neighbour: 230.6 becomes 231 and 230.5 becomes 230.
                    int newVoltage = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));

                    foreach (MainPowerChannel mainPowerChannel in _Property_MainPowerChannels.Values)
                    {
                        // The owning line is found by rebuilding each line's expected property
                        // name and comparing it with the sender's name. If no line matches,
                        // nothing changes.
                        if (sharedProperty.Name == HelperFunctions.GetSpNameFromMainPower(mainPowerChannel.Name, "DynSpMainPowerViltageL1N"))
                        {
                            // The line's stored L1-N voltage is passed as the old value, so
                            // HandleVoltageChanged can skip all work when the reading has not
                            // changed.
                            HandleVoltageChanged(mainPowerChannel, mainPowerChannel.Voltage_L1_N, newVoltage, mainPowerChannel.ID, "DynSpMainPowerViltageL1N");
                            // Stops at the first matching line, so at most one line is updated per
                            // received value.
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Same flow as the L1-N handler, for the L2-N voltage property and field.
        /// </summary>
        private void SPHandler_MainPowerVoltageL2NReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    int newVoltage = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));

                    foreach (MainPowerChannel mainPowerChannel in _Property_MainPowerChannels.Values)
                    {
                        if (sharedProperty.Name == HelperFunctions.GetSpNameFromMainPower(mainPowerChannel.Name, "DynSpMainPowerViltageL2N"))
                        {
                            HandleVoltageChanged(mainPowerChannel, mainPowerChannel.Voltage_L2_N, newVoltage, mainPowerChannel.ID, "DynSpMainPowerViltageL2N");
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Same flow as the L1-N handler, for the L3-N voltage property and field.
        /// </summary>
        private void SPHandler_MainPowerVoltageL3NReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    int newVoltage = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));

                    foreach (MainPowerChannel mainPowerChannel in _Property_MainPowerChannels.Values)
                    {
                        if (sharedProperty.Name == HelperFunctions.GetSpNameFromMainPower(mainPowerChannel.Name, "DynSpMainPowerViltageL3N"))
                        {
                            HandleVoltageChanged(mainPowerChannel, mainPowerChannel.Voltage_L3_N, newVoltage, mainPowerChannel.ID, "DynSpMainPowerViltageL3N");
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Same flow as the L1-N handler, for the L1-L2 voltage property and field.
        /// </summary>
        private void SPHandler_MainPowerVoltageL1L2Received(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    int newVoltage = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));

                    foreach (MainPowerChannel mainPowerChannel in _Property_MainPowerChannels.Values)
                    {
                        if (sharedProperty.Name == HelperFunctions.GetSpNameFromMainPower(mainPowerChannel.Name, "DynSpMainPowerViltageL1L2"))
                        {
                            HandleVoltageChanged(mainPowerChannel, mainPowerChannel.Voltage_L1_L2, newVoltage, mainPowerChannel.ID, "DynSpMainPowerViltageL1L2");
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Same flow as the L1-N handler, for the L2-L3 voltage property and field.
        /// </summary>
        private void SPHandler_MainPowerVoltageL2L3Received(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    int newVoltage = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));

                    foreach (MainPowerChannel mainPowerChannel in _Property_MainPowerChannels.Values)
                    {
                        if (sharedProperty.Name == HelperFunctions.GetSpNameFromMainPower(mainPowerChannel.Name, "DynSpMainPowerViltageL2L3"))
                        {
                            HandleVoltageChanged(mainPowerChannel, mainPowerChannel.Voltage_L2_L3, newVoltage, mainPowerChannel.ID, "DynSpMainPowerViltageL2L3");
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Same flow as the L1-N handler, for the L3-L1 voltage property and field.
        /// </summary>
        private void SPHandler_MainPowerVoltageL3L1Received(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    int newVoltage = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));

                    foreach (MainPowerChannel mainPowerChannel in _Property_MainPowerChannels.Values)
                    {
                        if (sharedProperty.Name == HelperFunctions.GetSpNameFromMainPower(mainPowerChannel.Name, "DynSpMainPowerViltageL3L1"))
                        {
                            HandleVoltageChanged(mainPowerChannel, mainPowerChannel.Voltage_L3_L1 , newVoltage, mainPowerChannel.ID, "DynSpMainPowerViltageL3L1");
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Stores a changed voltage on the main power channel and recalculates power for every
        /// channel attached to that line. voltageType selects the field and must be one of the
        /// exact property suffixes the handlers pass; any other string stores nothing but still
        /// triggers the recalculation.
        /// </summary>
        private void HandleVoltageChanged(MainPowerChannel mpChannel, int oldVoltage, int newVoltage, int mainPowerId, string voltageType)
        {
            // Equal voltages return without any update, so repeating the same reading causes no
            // recalculation, sends or saves.
            if (newVoltage != oldVoltage)
            {
                Dictionary<string, double> voltages = new Dictionary<string, double>();
                // The voltage is written before the channels are recalculated. The power calls
                // below receive the main power channels, so they can see the new value.
                if (voltageType == "DynSpMainPowerViltageL1N")
                {
                    mpChannel.Voltage_L1_N = newVoltage;
                }
                if (voltageType == "DynSpMainPowerViltageL2N")
                {
                    mpChannel.Voltage_L2_N = newVoltage;
                }
                if (voltageType == "DynSpMainPowerViltageL3N")
                {
                    mpChannel.Voltage_L3_N = newVoltage;
                }
                if (voltageType == "DynSpMainPowerViltageL1L2")
                {
                    mpChannel.Voltage_L1_L2 = newVoltage;
                }
                if (voltageType == "DynSpMainPowerViltageL2L3")
                {
                    mpChannel.Voltage_L2_L3 = newVoltage;
                }
                if (voltageType == "DynSpMainPowerViltageL3L1")
                {
                    mpChannel.Voltage_L3_L1 = newVoltage;
                }
                
                // Only channels whose MainPowerLineId matches the changed line are recalculated;
                // channels on other lines keep their values.
                foreach (EnergyCounterChannel item in _Property_Channels.Values)
                {
                    if(item.MainPowerLineId == mainPowerId)
                    {
                        // A voltage change counts as a new power value, with -1 for all phases.
                        // This refreshes averages, live and maximum power, and limit signals for
                        // every phase of the channel.
                        UpdatePowerSPsForChannel(item, true, -1);
                    }
                }
            }
        }


        /// <summary>
        /// Updates the channel's power properties in two parts. The first part always runs: it adds
        /// a sample to the running average power and publishes it if the rounded value moved. The
        /// second part runs only when isNewPowerValue is true: it publishes live power, raises
        /// maximum power and updates the limit signals. currentLine selects the phase of a
        /// three-phase channel (0 = L1, 1 = L2, 2 = L3, -1 = all) and is ignored for single-phase
        /// channels.
        /// </summary>
        private void UpdatePowerSPsForChannel(EnergyCounterChannel channel, bool isNewPowerValue, int currentLine, bool doNotUpdatePowerSp = false)
        {
            string spName = "";
            SharedProperty? sp = null;
            double power = 0;

            //Aktuelle Leistung speichern und anzeigen
            if (channel.PowerLineType == PowerLineType.OnePhaseL1 ||
                    channel.PowerLineType == PowerLineType.OnePhaseL2 ||
                    channel.PowerLineType == PowerLineType.OnePhaseL3)
            {

                // Whether an average existed is captured before the new sample is added, because
                // afterwards the average is no longer null and the first value could not be told
                // apart.
                bool valueIsnull = channel.GetAvgPower() == null;
                // double.MinValue is only a placeholder for when no average existed; in that case
                // valueIsnull forces the send anyway.
                double oldValue = double.MinValue;

                if (!valueIsnull)
                    oldValue = System.Math.Round((double)channel.GetAvgPower(), _DigitsToShowPower);

                // Every call adds a sample, including calls with isNewPowerValue false, so each
                // call counts toward the average.
                channel.AddValueToAvgPower(channel.GetPowerAC(_Property_MainPowerChannels));
                // Both values are rounded to _DigitsToShowPower before comparing, so changes below
                // display precision cause no send or save. Example with 1 digit: an old value of
                // 230.04 and a new value of 230.03 both round to 230.0, so nothing is sent.
                double newValue = System.Math.Round((double)channel.GetAvgPower(), _DigitsToShowPower);

                if (valueIsnull || (newValue != oldValue))
                {
                    if (channel.PowerLineType == PowerLineType.OnePhaseL1)
                    {
                        // Wattageanzeige in W für Phase 1
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgPowerL1");
                    }
                    else if (channel.PowerLineType == PowerLineType.OnePhaseL2)
                    {
                        // Wattageanzeige in W für Phase 2
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgPowerL2");
                    }
                    else if (channel.PowerLineType == PowerLineType.OnePhaseL3)
                    {
                        // Wattageanzeige in W für Phase 3
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgPowerL3");
                    }
                    // A missing property is skipped, but the save below still runs because the
                    // average itself has changed.
                    sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                    if(sp != null)
                    {
                        sp.SendValue(System.Math.Round((double)channel.GetAvgPower(), _DigitsToShowPower));
                    }

                    // Persists all average power values after any visible change to this channel's
                    // average.
                    RuntimeValues_Save("AvgValuesPowerAll");
                }
            }
            else
            {
                // Every line type other than the three single-phase ones takes this branch. The
                // array holds one power value per phase, in the order L1, L2, L3.
                double[] avgEnergyL1L2L3 = channel.GetPower3Phase(_Property_MainPowerChannels);
                bool saveValue = false;
                int currentAvgValuePhase = 0;//0=L1, 1=L2, 2=L3
                power = System.Math.Round(channel.GetPowerAC(_Property_MainPowerChannels), _DigitsToShowPower);

                // -1 processes every phase; 0, 1 or 2 processes only that phase, so a single-phase
                // update adds no sample to the other phases' averages.
                if(currentLine == -1 || currentLine == 0)
                {
                    bool valueIsnull = channel.GetAvgPower(currentAvgValuePhase) == null;
                    double oldValue = double.MinValue;

                    if (!valueIsnull)
                        oldValue = System.Math.Round((double)channel.GetAvgPower(currentAvgValuePhase), _DigitsToShowPower);

                    channel.AddValueToAvgPower(avgEnergyL1L2L3[currentAvgValuePhase], currentAvgValuePhase);
                    double newValue = System.Math.Round((double)channel.GetAvgPower(currentAvgValuePhase), _DigitsToShowPower);

                    if (valueIsnull || (newValue != oldValue))
                    {
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgPowerL1");
                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                        {
                            sp.SendValue(System.Math.Round((double)channel.GetAvgPower(currentAvgValuePhase), _DigitsToShowPower));
                        }

                        saveValue = true;
                    }
                }
                // Same average handling as for L1, for phase index 1 and the L2 average property.
                if (currentLine == -1 || currentLine == 1)
                {
                    currentAvgValuePhase = 1;

                    bool valueIsnull = channel.GetAvgPower(currentAvgValuePhase) == null;
                    double oldValue = double.MinValue;

                    if (!valueIsnull)
                        oldValue = System.Math.Round((double)channel.GetAvgPower(currentAvgValuePhase), _DigitsToShowPower);

                    channel.AddValueToAvgPower(avgEnergyL1L2L3[currentAvgValuePhase], currentAvgValuePhase);
                    double newValue = System.Math.Round((double)channel.GetAvgPower(currentAvgValuePhase), _DigitsToShowPower);

                    if (valueIsnull || (newValue != oldValue))
                    {
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgPowerL2");
                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                        {
                            sp.SendValue(System.Math.Round((double)channel.GetAvgPower(currentAvgValuePhase), _DigitsToShowPower));
                        }

                        saveValue = true;
                    }
                }
                // Same average handling as for L1, for phase index 2 and the L3 average property.
                if (currentLine == -1 || currentLine == 2)
                {
                    currentAvgValuePhase = 2;

                    bool valueIsnull = channel.GetAvgPower(currentAvgValuePhase) == null;
                    double oldValue = double.MinValue;

                    if (!valueIsnull)
                        oldValue = System.Math.Round((double)channel.GetAvgPower(currentAvgValuePhase), _DigitsToShowPower);

                    channel.AddValueToAvgPower(avgEnergyL1L2L3[currentAvgValuePhase], currentAvgValuePhase);
                    double newValue = System.Math.Round((double)channel.GetAvgPower(currentAvgValuePhase), _DigitsToShowPower);

                    if (valueIsnull || (newValue != oldValue))
                    {
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgPowerL3");
                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                        {
                            sp.SendValue(System.Math.Round((double)channel.GetAvgPower(currentAvgValuePhase), _DigitsToShowPower));
                        }

                        saveValue = true;
                    }
                }

                // At most one save is done for the three phases, however many of them changed.
                if (saveValue)
                {
                    RuntimeValues_Save("AvgValuesPowerAll");
                }
            }

            // Live power, maximum power and limit signals are only touched for a real new power
            // value; a call that only feeds the average skips all of them.
            if (isNewPowerValue)
            {
                //Maximale Leistung speichern und anzeigen
                if (channel.PowerLineType == PowerLineType.OnePhaseL1)
                {
                    // For single-phase channels, doNotUpdatePowerSp suppresses only the live power
                    // send; the maximum and limit handling below still run.
                    if(!doNotUpdatePowerSp)
                        SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpPowerL1"))?.SendValue(System.Math.Round(channel.GetPowerAC(_Property_MainPowerChannels), _DigitsToShowPower));

                    // A new maximum is taken when none exists yet or the current power is strictly
                    // greater. An equal value keeps the old maximum and causes no send or save.
                    if (channel.GetMaxPower() == null || (channel.GetMaxPower() < channel.GetPowerAC(_Property_MainPowerChannels)))
                    {
                        // setzt neuen Maximalwert
                        channel.SetMaxPower(channel.GetPowerAC(_Property_MainPowerChannels));
                        // Wattageanzeige in W für Phase 1
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumPowerL1");
                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                        {
                            sp.SendValue(System.Math.Round((double)channel.GetMaxPower(), _DigitsToShowPower));
                        }

                        RuntimeValues_Save("MaxValuesPowerAll");
                    }
                }
                else if (channel.PowerLineType == PowerLineType.OnePhaseL2)
                {
                    // Same live power and maximum handling as for L1, using the L2 property names.
                    if (!doNotUpdatePowerSp)
                        SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpPowerL2"))?.SendValue(System.Math.Round(channel.GetPowerAC(_Property_MainPowerChannels), _DigitsToShowPower));

                    if (channel.GetMaxPower() == null || (channel.GetMaxPower() < channel.GetPowerAC(_Property_MainPowerChannels)))
                    {
                        // setzt neuen Maximalwert
                        channel.SetMaxPower(channel.GetPowerAC(_Property_MainPowerChannels));
                        // Wattageanzeige in W für Phase 2
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumPowerL2");
                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                        {
                            sp.SendValue(System.Math.Round((double)channel.GetMaxPower(), _DigitsToShowPower));
                        }

                        RuntimeValues_Save("MaxValuesPowerAll");
                    }
                }
                else if (channel.PowerLineType == PowerLineType.OnePhaseL3)
                {
                    // Same live power and maximum handling as for L1, using the L3 property names.
                    if (!doNotUpdatePowerSp)
                        SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpPowerL3"))?.SendValue(System.Math.Round(channel.GetPowerAC(_Property_MainPowerChannels), _DigitsToShowPower));

                    if (channel.GetMaxPower() == null || (channel.GetMaxPower() < channel.GetPowerAC(_Property_MainPowerChannels)))
                    {
                        // setzt neuen Maximalwert
                        channel.SetMaxPower(channel.GetPowerAC(_Property_MainPowerChannels));
                        // Wattageanzeige in W für Phase 3
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumPowerL3");
                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                        {
                            sp.SendValue(System.Math.Round((double)channel.GetMaxPower(), _DigitsToShowPower));
                        }

                        RuntimeValues_Save("MaxValuesPowerAll");
                    }
                }
                else
                {
                    // Live and maximum power are handled per phase with the same currentLine
                    // filter as the averages, and at most one save is done at the end.
                    bool saveValue = false;
                    double[] power3Phase = channel.GetPower3Phase(_Property_MainPowerChannels);
                    int currentMaxValuePhase = 0;//0=L1, 1=L2, 2=L3

                    //L1
                    if (currentLine == -1 || currentLine == 0)
                    {
                        // Wattageanzeige in W für Phase 1
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpPowerL1");
                        // In this branch doNotUpdatePowerSp is not consulted; the live power of
                        // each selected phase is sent whenever its property exists.
                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                        {
                            sp.SendValue(System.Math.Round(power3Phase[currentMaxValuePhase], _DigitsToShowPower));
                        }

                        // Same rule as the single-phase case: a null maximum or a strictly greater
                        // phase value replaces the stored maximum for this phase only.
                        if (channel.GetMaxPower(currentMaxValuePhase) == null || (channel.GetMaxPower(currentMaxValuePhase) < power3Phase[currentMaxValuePhase]))
                        {
                            // setzt neuen Maximalwert
                            channel.SetMaxPower(power3Phase[currentMaxValuePhase], currentMaxValuePhase);
                            // Wattageanzeige in W für Phase 1

                            spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumPowerL1");
                            sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                            if (sp != null)
                            {
                                sp.SendValue(System.Math.Round((double)channel.GetMaxPower(currentMaxValuePhase), _DigitsToShowPower));
                            }

                            saveValue = true;
                        }
                    }

                    //L2
                    if (currentLine == -1 || currentLine == 1)
                    {
                        // Same live and maximum handling as for L1, for phase index 1.
                        currentMaxValuePhase = 1;
                        // Wattageanzeige in W für Phase 2
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpPowerL2");
                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                        {
                            sp.SendValue(System.Math.Round(power3Phase[currentMaxValuePhase], _DigitsToShowPower));
                        }

                        if (channel.GetMaxPower(currentMaxValuePhase) == null || (channel.GetMaxPower(currentMaxValuePhase) < power3Phase[currentMaxValuePhase]))
                        {
                            // setzt neuen Maximalwert
                            channel.SetMaxPower(power3Phase[currentMaxValuePhase], currentMaxValuePhase);
                            // Wattageanzeige in W für Phase 2
                            spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumPowerL2");
                            sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                            if (sp != null)
                            {
                                sp.SendValue(System.Math.Round((double)channel.GetMaxPower(currentMaxValuePhase), _DigitsToShowPower));
                            }

                            saveValue = true;
                        }
                    }

                    //L3
                    if (currentLine == -1 || currentLine == 2)
                    {
                        // Same live and maximum handling as for L1, for phase index 2.
                        currentMaxValuePhase = 2;
                        // Wattageanzeige in W für Phase 3
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpPowerL3");
                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                        {
                            sp.SendValue(System.Math.Round(power3Phase[currentMaxValuePhase], _DigitsToShowPower));
                        }

                        if (channel.GetMaxPower(currentMaxValuePhase) == null || (channel.GetMaxPower(currentMaxValuePhase) < power3Phase[currentMaxValuePhase]))
                        {
                            // setzt neuen Maximalwert
                            channel.SetMaxPower(power3Phase[currentMaxValuePhase], currentMaxValuePhase);
                            // Wattageanzeige in W für Phase 3
                            spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumPowerL3");
                            sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                            if (sp != null)
                            {
                                sp.SendValue(System.Math.Round((double)channel.GetMaxPower(currentMaxValuePhase), _DigitsToShowPower));
                            }

                            saveValue = true;
                        }
                    }

                    // Persists all maximum power values once if any selected phase set a new
                    // maximum.
                    if (saveValue)
                    {
                        RuntimeValues_Save("MaxValuesPowerAll");
                    }
                }

                //Signale das Unterschreitung, Überschreitung oder Überlast erkannt wurde
                bool? signalValue;

                //Unterschreitung
                signalValue = channel.LowerPowerLimitReached(_Property_MainPowerChannels);
                // Each signal is a nullable bool and is sent only when it differs from the last
                // value sent for this channel. A change to or from null counts as a change, so the
                // property also learns when the state becomes unknown.
                if (channel.LastLowerPowerLimitExceededSignal != signalValue)
                {
                    // The last value is updated even when the property is missing, so a later
                    // matching property will not receive a stale transition.
                    channel.LastLowerPowerLimitExceededSignal = signalValue;
                    spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpLowerLimitPower");
                    sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                    if (sp != null)
                    {
                        sp.SendValue(signalValue);
                    }
                }

                //Uberschreitung
                signalValue = channel.UpperPowerLimitReached(_Property_MainPowerChannels);
                // Same change detection as for the lower limit, for the upper limit signal.
                if (channel.LastUpperPowerLimitExceededSignal != signalValue)
                {
                    channel.LastUpperPowerLimitExceededSignal = signalValue;
                    spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpUpperLimitPower");
                    sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                    if (sp != null)
                    {
                        sp.SendValue(signalValue);
                    }
                }

                //Überlast
                signalValue = channel.LineOverPower(_Property_MainPowerChannels);
                // Same change detection as for the lower limit, for the overload signal.
                if (channel.LastLineOverPowerSignal != signalValue)
                {
                    channel.LastLineOverPowerSignal = signalValue;
                    spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpOverloadPower");
                    sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                    if (sp != null)
                    {
                        sp.SendValue(signalValue);
                    }
                }
            }
        }

        /// <summary>
        /// Zeroes a channel's total consumption counter when its reset property receives true.
        /// Non-boolean and false values are ignored, so only a true value triggers a reset.
        /// </summary>
        private void SPHandler_ResetConsumptionCounter(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool consumptionReset = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                    if (consumptionReset == true)
                    {
                        // The channel name is recovered from the property name by removing the
                        // reset suffix, which ties each reset property to exactly one channel.
                        string channelName = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "DynSpResetConsumptionCounter");
                        // An unknown channel name makes the reset a no-op. _ChannelMap turns the
                        // name into the key used for _Property_Channels.
                        if (_ChannelMap.ContainsKey(channelName))
                        {
                            EnergyCounterChannel channel = _Property_Channels[_ChannelMap[channelName]];
                            // The counter is zeroed, then persisted, then republished. After that
                            // the combined consumptions are refreshed so they include the zeroed
                            // counter.
                            channel.EnergyConsumption = 0;
                            RuntimeValues_Save("EnergyConsumptionCounter");
                            UpdateConsumptionCounter(channel);
                            UpdateCombinedEnergyConsumptions();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Zeroes a channel's partial consumption counter when its reset property receives true. It
        /// follows the same lookup rules as the full reset but leaves the total counter untouched.
        /// </summary>
        private void SPHandler_ResetPartialConsumptionCounter(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool consumptionReset = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                    if (consumptionReset == true)
                    {
                        string channelName = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "DynSpResetConsumptionPartialCounter");
                        if (_ChannelMap.ContainsKey(channelName))
                        {
                            EnergyCounterChannel channel = _Property_Channels[_ChannelMap[channelName]];
                            channel.EnergyConsumptionPartial = 0;
                            RuntimeValues_Save("EnergyConsumptionCounterPartial");
                            // Only the partial counter is republished; unlike the full reset, the
                            // combined consumptions are not refreshed here.
                            UpdateConsumptionCounterPartial(channel);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        #endregion
    }
}

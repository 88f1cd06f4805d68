/*
 * Computes per-minute planning arrays for placing channel runs in a period that starts at
 * periodStart. Every array is indexed by minutes since periodStart (day * 1440 + hour * 60 +
 * minute). GetEnergyPriceMinuteArray supplies prices and GetAllowedTimes supplies permitted
 * minutes; GetAdditionalCosts combines these with forecast and already used power into the cost of
 * starting the channel at each minute. A blocked minute is marked with double.MaxValue, so a
 * search for the lowest cost never picks it.
 */
namespace Sydefen.ComponentUtils.SunForecast;

using System;
using System.Collections.Generic;

using Sydefen.Definitions;
using Sydefen.Definitions.Calendar;
using Sydefen.Definitions.SunForecast;

/// <summary>
/// Helper class for channel placement calculations
/// </summary>
public static class PlacerHelper
{
    /// <summary>
    /// Filter the given channels by their usage type
    /// </summary>
    /// <returns>List containing the filtered channels</returns>
    public static List<Channel> FilterChannels(ChannelList channels, ChannelFilter filter)
    {
        // Only the two mains filters add channels, so any other filter value yields an empty list.
        List<Channel> filteredChannels = [];

        foreach (Channel channel in channels.Values)
        {
            // On-request channels are left out of automatic placement unless placement is forced
            // for them.
            if (channel.OnlyOnRequest && !channel.ForcePlacement)
            {
                continue;
            }

            if (filter == ChannelFilter.CanUseMainsPower)
            {
                if (channel.CanUseMains)
                {
                    filteredChannels.Add(channel);
                }
            }
            else if (filter == ChannelFilter.NOTCanUseMainsPower)
            {
                if (!channel.CanUseMains)
                {
                    filteredChannels.Add(channel);
                }
            }
        }

        return filteredChannels;
    }

    /// <summary>
    /// Get the chosen channels temporary cost array for the total calculation period
    /// </summary>
    public static double[] GetAdditionalCosts(
        Channel channel,
        DateTime periodStart,
        int additionalDays,
        int totalMinutesToConsider,
        long[] forecastPowerPerMinute,
        long[] usedPower,
        double[] pricesPerMinute,
        bool[] allowedTimes,
        bool filter,
        DateTime now)
    {
        // The loops cover (additionalDays + 1) * 1440 indices; if totalMinutesToConsider is
        // smaller, the out-of-range write throws, and the catch below returns the array filled so
        // far.
        double[] channelAdditionalCosts = new double[totalMinutesToConsider];

        for (int day = 0; day <= additionalDays; day++)
        {
            for (int hour = 0; hour < 24; hour++)
            {
                for (int minute = 0; minute < 60; minute++)
                {
                    int minuteIndex = (day * 24 * 60) + (hour * 60) + minute;

                    try
                    {
                        // Day 0 is always costed, day 1 only for forced channels, and later days
                        // never; with additionalDays = 2 and no forced placement, every index from
                        // 1440 on is MaxValue.
                        if ((day > 0 && !channel.ForcePlacement) || day > 1)
                        {
                            channelAdditionalCosts[minuteIndex] = double.MaxValue;
                            continue;
                        }

                        // A splittable channel is costed one minute at a time; each minute stands
                        // on its own and does not depend on its neighbours.
                        if (channel.AllowSplit)
                        {
                            // Forecast minus used power is the solar power still free in that
                            // minute, clamped at zero; with a forecast of 3000 and 3500 used, it
                            // becomes 0 and not -500.
                            long alreadyUsedPower = forecastPowerPerMinute[minuteIndex] - usedPower[minuteIndex];
                            if (alreadyUsedPower < 0)
                            {
                                alreadyUsedPower = 0;
                            }

                            // A channel that cannot draw mains power needs at least its own power
                            // free in that minute; otherwise the minute is blocked.
                            if (!channel.CanUseMains && alreadyUsedPower < channel.Power)
                            {
                                channelAdditionalCosts[minuteIndex] = double.MaxValue;
                                continue;
                            }
                            else if (!allowedTimes[minuteIndex])
                            {
                                channelAdditionalCosts[minuteIndex] = double.MaxValue;
                                continue;
                            }

                            // Only the part of the channel's power not covered by free solar power
                            // is costed.
                            channelAdditionalCosts[minuteIndex] = GetEnergyCostsForOneMinute(minuteIndex, (channel.Power - alreadyUsedPower), pricesPerMinute);
                        }
                        else
                        {
                            // A non-splittable run must be contiguous, so the cost of starting at
                            // minuteIndex is the sum over the next Duration minutes; one blocked
                            // minute blocks the whole start.
                            for (int durationMinute = minuteIndex; durationMinute < minuteIndex + (channel.Duration); durationMinute++)
                            {
                                // A run that would pass the end of the arrays is blocked; with
                                // Duration 30 and 1440-long arrays, a start at 1430 reaches index
                                // 1440 and gets MaxValue.
                                if (durationMinute < forecastPowerPerMinute.Length && durationMinute < allowedTimes.Length)
                                {
                                    long alreadyUsedPower = forecastPowerPerMinute[durationMinute] - usedPower[durationMinute];
                                    if (alreadyUsedPower < 0)
                                    {
                                        alreadyUsedPower = 0;
                                    }

                                    if (!channel.CanUseMains && alreadyUsedPower < channel.Power)
                                    {
                                        channelAdditionalCosts[minuteIndex] = double.MaxValue;
                                        break;
                                    }
                                    else if (!allowedTimes[durationMinute])
                                    {
                                        channelAdditionalCosts[minuteIndex] = double.MaxValue;
                                        break;
                                    }

                                    channelAdditionalCosts[minuteIndex] += GetEnergyCostsForOneMinute(durationMinute, channel.Power - alreadyUsedPower, pricesPerMinute);
                                }
                                else
                                {
                                    channelAdditionalCosts[minuteIndex] = double.MaxValue;
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception eCalc)
                    {
                        SimpleTrace.Error("SolarForcast Placer Helper Exception in GetAdditionalCosts() processing day " + day + ", hour " + hour + ", minute " + minute + " -> MinuteIndex = " + minuteIndex + ": " + eCalc.Message);
                        return channelAdditionalCosts;
                    }
                }
            }
        }

        if (filter)
        {
            //filter double costs
            int minFilter = 10;
            // Smoothing: a change in cost at an index is kept only when each of the next 10 values
            // that exist equals the new value; otherwise the previous value is copied forward. For
            // example, 5, 5, 7, 5 becomes 5, 5, 5, 5.
            for (int minuteIndex = 1; minuteIndex < channelAdditionalCosts.Length; minuteIndex++)
            {
                if (channelAdditionalCosts[minuteIndex] != channelAdditionalCosts[minuteIndex - 1])
                {
                    // At the last index the flag starts false, so a change there is always
                    // replaced by the previous value.
                    bool isExtendedFilter = !(minuteIndex == channelAdditionalCosts.Length - 1);
                    for (int i = 1; i <= minFilter; i++)
                    {
                        if (minuteIndex + i < channelAdditionalCosts.Length && channelAdditionalCosts[minuteIndex] != channelAdditionalCosts[minuteIndex + i])
                        {
                            isExtendedFilter = false;
                        }
                    }

                    if (!isExtendedFilter)
                    {
                        // The loop runs forward, so a copied value becomes the reference for the
                        // next index.
                        channelAdditionalCosts[minuteIndex] = channelAdditionalCosts[minuteIndex - 1];
                    }
                }
            }
        }

        return channelAdditionalCosts;
    }

    /// <summary>
    /// Generate minute array for energy prices
    /// </summary>
    public static double[] GetEnergyPriceMinuteArray(SortedDictionary<DateTime, double> energyPrices, SortedDictionary<DateTime, double>? delayedEnergyPrices, int additionalDays)
    {
        // Prices depend only on time of day; the day offset only chooses the slice of the array
        // being filled.
        double[] energyPricesMinuteArray = new double[1440 * (additionalDays + 1)];
        SortedDictionary<DateTime, double> usedEnergyPrice = energyPrices;

        for (int additionalDay = 0; additionalDay <= additionalDays; additionalDay++)
        {
            // Once delayed prices are taken for day 1, they stay in use for every later day.
            if (additionalDay > 0 && delayedEnergyPrices != null)
            {
                usedEnergyPrice = delayedEnergyPrices;
            }

            for (int hour = 0; hour < 24; hour++)
            {
                for (int minute = 0; minute < 60; minute++)
                {
                    // Dates are dropped from both sides to year 1, so price keys on any date match
                    // by hour, minute and second.
                    DateTime minuteTime = new(1, 1, 1, hour, minute, 0);
                    // Each minute takes the price of the last key at or before it, or 1 when none
                    // precedes it; with 00:00 = 0.30 and 06:00 = 0.20, 05:59 gets 0.30 and 06:00
                    // gets 0.20.
                    double lastPrice = 1;
                    foreach (DateTime priceTime in usedEnergyPrice.Keys)
                    {
                        DateTime tmpPriceTime = new(1, 1, 1, priceTime.Hour, priceTime.Minute, priceTime.Second);

                        if (tmpPriceTime == minuteTime)
                        {
                            lastPrice = usedEnergyPrice[priceTime];
                            break;
                        }
                        else if (tmpPriceTime >= minuteTime)
                        {
                            break;
                        }

                        lastPrice = usedEnergyPrice[priceTime];
                    }

                    energyPricesMinuteArray[(additionalDay * 24 * 60) + (hour * 60) + minute] = lastPrice;
                }
            }
        }

        return energyPricesMinuteArray;
    }

    /// <summary>
    /// Generate minute array for allowed placement tims
    /// </summary>
    public static bool[] GetAllowedTimes(Channel channel, DateTime periodStart, int totalMinutesToConsider, CalendarAppointmentList? channelRestrictions, DateTime now)
    {
        // Returns true for each minute at which the channel may run. Minutes covered by its own
        // appointments and minutes already past are held back, forced placement opens a window,
        // and calendar restriction limits the rest.
        bool[] times = new bool[totalMinutesToConsider];

        // With periodStart at midnight and now at 10:00, this gives 600.
        int minutesAlreadyPassed = (int)(now - periodStart).TotalMinutes;

        //ignore already passed minutes
        bool[] alreadyUsedMinutes = new bool[totalMinutesToConsider];
        foreach (SimpleAppointment a in channel.PreservedAppointments)
        {
            SetUsedMinutes(ref alreadyUsedMinutes, a, periodStart);
        }

        foreach (SimpleAppointment a in channel.NewAppointments)
        {
            SetUsedMinutes(ref alreadyUsedMinutes, a, periodStart);
        }

        // lastUsedMinute ends one past the last minute covered by any appointment; for an
        // appointment from 11:00 to 12:00 with a midnight start, it is 720.
        int lastUsedMinute = 0;
        for (int minute = 0; minute < alreadyUsedMinutes.Length; minute++)
        {
            if (alreadyUsedMinutes[minute])
            {
                lastUsedMinute = minute + 1;
            }
        }

        // If no appointment reaches past now, everything before now is still held back.
        if (lastUsedMinute < minutesAlreadyPassed)
        {
            lastUsedMinute = minutesAlreadyPassed;
        }

        // Placing before lastUsedMinute is allowed only for channels with AllowPostPlaning and no
        // preserved appointment ending today.
        bool channelCanFallbackFromExternalZero = channel.AllowPostPlaning;
        foreach (SimpleAppointment appointment in channel.PreservedAppointments)
        {
            if (appointment.End.Date == now.Date)
            {
                channelCanFallbackFromExternalZero = false;
            }
        }

        // An exception, such as a missing latest start for a forced channel, is swallowed, and the
        // minutes set so far are returned.
        try
        {
            for (int minute = 0; minute < times.Length; minute++)
            {
                // Forced placement only applies when the period starts at today's midnight.
                if (channel.ForcePlacement)
                {
                    DateTime day = now.Date;
                    if (day.Equals(periodStart))
                    {
                        //time for the channel to start in relation to the period starting point
                        int minutesBeforeStart = (int)(now - periodStart).TotalMinutes;
                        // The window runs from now up to the latest start plus Duration; with now
                        // at 14:00, latest start 16:00 and Duration 30, minutes 840 to 989 are
                        // allowed.
                        int minuteStartForcedPlacement = minutesBeforeStart + (int)(channel.TemporarryForcePlacementLatestStart!.Value - now).TotalMinutes + channel.Duration;

                        if (minute >= minutesBeforeStart && minute < minuteStartForcedPlacement)
                        {
                            times[minute] = true;
                            continue;
                        }
                    }
                }

                // For today's period, minutes before lastUsedMinute stay false unless fallback is
                // allowed.
                if (!channelCanFallbackFromExternalZero && periodStart.Equals(now.Date) && minute < lastUsedMinute)
                {
                    continue;
                }

                // A channel with calendar restriction and no restriction list gets no minutes
                // other than a forced window.
                if (!channel.RestrictByCalendar)
                {
                    times[minute] = true;
                    continue;
                }
                else if (channelRestrictions != null)
                {
                    DateTime timestamp = periodStart.AddMinutes(minute);
                    DateTime start = DateTime.Now;
                    DateTime end = DateTime.Now;

                    foreach (CalendarAppointment schedule in channelRestrictions.Values)
                    {
                        // Appointments count for this channel when they name its GUID or the
                        // shared all-channels GUID.
                        if (schedule.Appointment.OutputId == channel.GUID || schedule.Appointment.OutputId == MiscValues.AllChannelsGuid)
                        {
                            if (schedule.IsCurrentlyRunning(timestamp, out _, out start, out end))
                            {
                                //minute is within a calendar appointment of the channel -> allow placement
                                times[minute] = true;
                                break;
                            }
                        }
                    }
                }
            }
        }
        catch (Exception)
        {
        }

        return times;
    }

    /// <summary>
    /// Mark minutes blocked by already planned or running channels  as blocked
    /// </summary>
    /// <param name="alreadyUsedMinutes">Array that contains dictates if the minute for this index is used or not</param>
    /// <param name="appointment">Appointment that currently uses the channel</param>
    /// <param name="periodStart">Calculation periodplannin start time</param>
    private static void SetUsedMinutes(ref bool[] alreadyUsedMinutes, SimpleAppointment appointment, DateTime periodStart)
    {
        // Minutes are cut toward zero and clamped at 0, and the end is exclusive; an appointment
        // from 23:30 the day before to 00:45 marks indices 0 to 44.
        int startIndex = (int)(appointment.Start - periodStart).TotalMinutes;
        int endIndex = (int)(appointment.End - periodStart).TotalMinutes;
        if (startIndex < 0)
        {
            startIndex = 0;
        }

        if (endIndex < 0)
        {
            endIndex = 0;
        }

        for (int i = startIndex; i < endIndex; i++)
        {
            // Minutes beyond the array are ignored, so long appointments cannot overflow it.
            if (i < alreadyUsedMinutes.Length)
            {
                alreadyUsedMinutes[i] = true;
            }
        }
    }

    /// <summary>
    /// Converte momentan power into energy costs for one minute
    /// </summary>
    /// <returns></returns>
    public static double GetEnergyCostsForOneMinute(DateTime time, long power, SortedDictionary<DateTime, double>? energyPrices)
    {
        double costs;

        //fetch time as today datetime only -> date gets ignored, seconds defined as 0
        DateTime minuteTime = new(1, 1, 1, time.Hour, time.Minute, time.Second);

        // Without prices, the raw power is returned as the cost, so ranking falls back to power
        // alone.
        if (energyPrices == null || energyPrices.Count == 0)
        {
            //simple minute comparison
            costs = power;
        }
        else
        {
            //complex costs calculation based on prices
            double lastPrice = 1;
            // Keys are compared by time of day only; the loop keeps the price of the last key
            // whose time is before the given time.
            foreach (DateTime priceTime in energyPrices.Keys)
            {
                DateTime tmpPriceTime = new(1, 1, 1, priceTime.Hour, priceTime.Minute, priceTime.Second);

                if (tmpPriceTime >= minuteTime)
                {
                    break;
                }

                lastPrice = energyPrices[priceTime];
            }

            // Price times power divided by 1000 and by 60; for example, price 0.30 with 2000 gives
            // 0.01.
            costs = (lastPrice * power) / 1000 / 60;
        }

        return costs;
    }

    /// <summary>
    /// Converte momentan power into energy costs for one minute
    /// </summary>
    /// <returns></returns>
    public static double GetEnergyCostsForOneMinute(int minuteOfTheDay, long power, double[] pricesPerMinute)
    {
        double costs;

        // The index counts from periodStart across all days. Past the price array, the raw power
        // is returned instead of a priced cost.
        if (minuteOfTheDay >= pricesPerMinute.Length)
        {
            //simple minute comparison
            costs = power;
        }
        else
        {
            //complex costs calculation based on prices
            costs = ((pricesPerMinute[minuteOfTheDay] * power) / 1000) / 60;
        }

        return costs;
    }
}

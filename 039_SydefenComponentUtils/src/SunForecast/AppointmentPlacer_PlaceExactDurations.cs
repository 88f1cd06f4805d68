/*
 * Plans appointments for energy-consuming channels over one or more days at one-minute resolution,
 * choosing minutes by a per-minute cost from PlacerHelper. PlaceChannels expands the sparse power
 * forecast into a minute array and starts a shared used-power array at the baseline load. It then
 * calls PlaceChannel for each channel that can use mains power and afterwards for each solar-only
 * channel, so each placement sees the load added by the ones before it. PlaceChannel picks either
 * the cheapest start for one contiguous run or, when splitting is allowed, the cheapest single
 * minutes, adds the channel's power into the shared array, and turns each contiguous run of chosen
 * minutes into an appointment through AddAppointment.
 */
using System;

using Sydefen.Definitions.Calendar;
using Sydefen.Definitions.SunForecast;
using System.Collections.Generic;
using System.Linq;

namespace Sydefen.ComponentUtils.SunForecast
{
    public class AppointmentPlacer_PlaceExactDurations : IAppointmentPlacer
    {
        public void PlaceChannels(ChannelList channels,
            SortedDictionary<DateTime, long> forcast,
            DateTime periodStart,
            int additionalDays,
            DateTime now,
            int baselinePower = 0,
            CalendarAppointmentList channelRestrictions = null,
            SortedDictionary<DateTime, double> energyPrices = null,
            SortedDictionary<DateTime, double> delayedPrices = null)
        {
            // One slot per minute: with additionalDays = 1 the arrays cover 2880 minutes starting
            // at periodStart.
            int minutesPerPeriod = 1440 * (additionalDays + 1);
            // Any exception in placement is passed on to the caller; appointments already added to
            // channels stay and the rest are skipped.
            try
            { 
                // Step-hold expansion: each forecast value holds from its own minute until the
                // next key, and minutes before the first key get 0. Example with periodStart at
                // midnight and keys 06:00 → 100 and 07:00 → 300: minutes 0–359 get 0, 360–419 get
                // 100, and 420 to the end get 300.
                long[] forecastPowerPerMinute = new long[minutesPerPeriod];
            
                int cpMinute = 0;
                long last = 0;
                foreach (DateTime key in forcast.Keys)
                {
                    TimeSpan span = key - periodStart;

                    // A key before periodStart gives a negative span, so it fills nothing but
                    // still updates last; the length check keeps keys beyond the period from
                    // writing past the array.
                    while (cpMinute < span.TotalMinutes && cpMinute < forecastPowerPerMinute.Length)
                    {
                        forecastPowerPerMinute[cpMinute++] = last;
                    }
                    last = forcast[key];
                }

                // Minutes after the last key keep the last forecast value; with an empty forecast
                // the whole array stays 0.
                while (cpMinute < forecastPowerPerMinute.Length)
                {
                    forecastPowerPerMinute[cpMinute++] = last;
                }

                // Shared load per minute: it starts at the baseline, and PlaceChannel adds each
                // placed channel's power to it, so the placement order below decides which channel
                // sees which load.
                long[] usedPower = new long[minutesPerPeriod];
                for (int cp = 0; cp < usedPower.Length; cp++)
                {
                    usedPower[cp] = baselinePower;
                }

                double[] pricesPerMinute = PlacerHelper.GetEnergyPriceMinuteArray(energyPrices, delayedPrices, additionalDays);
                
                // Place all power-channels
                List<Channel> channelList = PlacerHelper.FilterChannels(channels, ChannelFilter.CanUseMainsPower);

                // Groups mains-capable channels by consumption; reading the keys in reverse places
                // the largest consumers first, and channels with equal consumption keep their list
                // order.
                SortedDictionary<int, List<Channel>> channelsOrderedPower = new SortedDictionary<int, List<Channel>>();
                foreach (Channel channel in channelList)
                {
                    int power = channel.GetEnergyConsumption();
                    if (channelsOrderedPower.ContainsKey(power) == false)
                    {
                        channelsOrderedPower.Add(power, new List<Channel>());
                    }
                    channelsOrderedPower[power].Add(channel);
                }
                
                foreach(int power in channelsOrderedPower.Keys.Reverse())
                {
                    foreach(Channel channel in channelsOrderedPower[power])
                    {
                        PlaceChannel(channel, periodStart, additionalDays, forecastPowerPerMinute, ref usedPower, pricesPerMinute, now, channelRestrictions);
                    }
                }

                List<Channel> solarChannelList = PlacerHelper.FilterChannels(channels, ChannelFilter.OnlySolarPower);

                // Solar-only channels are placed after all mains channels, by descending Priority
                // and, within one priority, by descending consumption.
                SortedDictionary<int, SortedDictionary<int, List<Channel>>> channelsOrderedPowerByPriority = new SortedDictionary<int, SortedDictionary<int, List<Channel>>>();
                foreach (Channel channel in solarChannelList)
                {
                    int power = channel.GetEnergyConsumption();
                    if(channelsOrderedPowerByPriority.ContainsKey(channel.Priority) == false)
                    {
                        channelsOrderedPowerByPriority.Add(channel.Priority, new SortedDictionary<int, List<Channel>>());
                    }
                    if (channelsOrderedPowerByPriority[channel.Priority].ContainsKey(power) == false)
                    {
                        channelsOrderedPowerByPriority[channel.Priority].Add(power, new List<Channel>());
                    }
                    channelsOrderedPowerByPriority[channel.Priority][power].Add(channel);
                }

                foreach (int priority in channelsOrderedPowerByPriority.Keys.Reverse())
                {
                    foreach(int power in channelsOrderedPowerByPriority[priority].Keys.Reverse())
                    {
                        foreach (Channel channel in channelsOrderedPowerByPriority[priority][power])
                        {
                            PlaceChannel(channel, periodStart, additionalDays, forecastPowerPerMinute, ref usedPower, pricesPerMinute, now, channelRestrictions);
                        }
                    }
                }

                    
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Marks the minutes the channel should run, counts preserved appointments that start on
        /// periodStart's date toward its load, and emits appointments for the marked runs.
        /// usedPower is changed in place and is read by every later call.
        /// </summary>
        private void PlaceChannel(Channel channel, DateTime periodStart, int additionalDays, 
            long[] forecastPowerPerMinute, ref long[] usedPower, double[] pricesPerMinute, 
            DateTime now, CalendarAppointmentList channelRestrictions = null)
        {
            // A zero Duration is skipped too, so it produces no appointment.
            if (channel.Deactivated || channel.Duration == 0)
            {
                // Onlyselect activated channels
                return;
            }

            // Limits the window to the first day: allowedTimes and the marks shrink to 1440
            // minutes, while usedPower keeps its full length.
            if(channel.AllowDayCrossing == false)
            {
                // No day crossing allowed
                additionalDays = 0;
            }

            int minutesPerPeriod = 1440 * (additionalDays + 1);


            if (channel.LockForToday)
            {
                DateTime date = System.DateTime.Now;
                date = date.Date;

                // The check uses the system clock's local date, not the now argument, and matches
                // only when periodStart is exactly midnight of that date; ForcePlacement overrides
                // the lock.
                if (date.Equals(periodStart) && channel.ForcePlacement == false)
                {
                    // Lock for today and it its today. Normally thats a manual scheduled task.
                    return;
                }
            }

            bool[] allowedTimes = PlacerHelper.GetAllowedTimes(channel, periodStart, minutesPerPeriod, channelRestrictions, now);

            // double.MaxValue marks that nothing was placed; step 3 runs only when the value was
            // lowered.
            double bestAdditionalCost = double.MaxValue;
            int bestStart = 0;
            
            bool[] addAppointment = new bool[minutesPerPeriod];

            

            if (channel.AllowSplit == true)
            {
                // Split mode treats each minute on its own: minutes are bucketed by cost in
                // ascending order and, within a bucket, by ascending index, so equal costs favour
                // the earliest minute.
                double[] additionalCosts = PlacerHelper.GetAdditionalCosts(channel, periodStart, additionalDays, minutesPerPeriod, forecastPowerPerMinute, usedPower, pricesPerMinute, allowedTimes, true, now);

                SortedDictionary<double, List<int>> sortedAdditionalCosts = new SortedDictionary<double, List<int>>();

                for(int cp = 0; cp < addAppointment.Length; cp++)
                {
                    double cost = additionalCosts[cp];
                    if(sortedAdditionalCosts.ContainsKey(cost) == false)
                    {
                        sortedAdditionalCosts.Add(cost, new List<int>());
                    }
                    sortedAdditionalCosts[cost].Add(cp);
                }

                // Minutes of preserved appointments that start on periodStart's date count toward
                // Duration. Example: Duration 30 and a preserved 10-minute appointment leave 20
                // minutes to choose.
                int count = 0;
                foreach(SimpleAppointment sapp in channel.PreservedAppointments)
                {
                    DateTime date = sapp.Start.Date;
                    if (date.Equals(periodStart))
                    {
                        int index_start = (int)(sapp.Start - periodStart).TotalMinutes;
                        int index_end = (int)(sapp.End - periodStart).TotalMinutes;
                        count += index_end - index_start;
                    }
                }

                // Buckets are read from cheapest up; reaching the double.MaxValue bucket ends the
                // selection even if fewer than Duration minutes were found, so a split channel may
                // get only part of its duration.
                foreach (double cost in sortedAdditionalCosts.Keys)
                {
                    if (cost == double.MaxValue)
                    {
                        // Don't place the channel at all
                        break;
                    }
                    if (count >= channel.Duration)
                    {
                        // Enough space allocated
                        break;
                    }
                    foreach(int cp in sortedAdditionalCosts[cost])
                    {
                        if (count >= channel.Duration)
                        {
                            // Enough space allocated
                            break;
                        }
                        addAppointment[cp] = true;
                        count++;
                    }
                }
                // Setting 0 lets step 3 run for every split channel; if no minute was marked, no
                // appointment results.
                bestAdditionalCost = 0;
            }
            else
            {
                double[] additionalCosts = PlacerHelper.GetAdditionalCosts(channel, periodStart, additionalDays, minutesPerPeriod, forecastPowerPerMinute, usedPower, pricesPerMinute, allowedTimes, false, now);

                for (int day = 0; day <= additionalDays; day++)
                {
                    // 1) Find allowed time-frame with the fewest costs
                    for (int hour = 0; hour < 24; hour++)
                    {
                        for (int minute = 0; minute < 60; minute++)
                        {
                            int minuteIndex = day * 60 * 24 + hour * 60 + minute;
                            // The strict less-than keeps the earliest minute among equal costs; if
                            // every cost is double.MaxValue the sentinel stays, and neither
                            // usedPower nor the appointments get the new run.
                            if (additionalCosts[minuteIndex] < bestAdditionalCost)
                            {
                                bestAdditionalCost = additionalCosts[minuteIndex];
                                bestStart = minuteIndex;
                            }
                        }
                    }
                }

                // 2) Determine other channel costs
                for (int cp = bestStart; cp < bestStart + channel.Duration; cp++)
                {
                    addAppointment[cp] = true;
                }
            }

            // addedPower records the minutes already loaded by preserved appointments, so step 3
            // does not add the channel's power twice to a minute that is both preserved and
            // chosen.
            long[] addedPower = new long[usedPower.Length];

            // Preserved appointments are loaded into usedPower whether or not a new run is placed;
            // their minute indexes are measured from periodStart.
            foreach(SimpleAppointment sapp in channel.PreservedAppointments)
            {
                DateTime date = sapp.Start.Date;
                if (date.Equals(periodStart))
                {
                    int index_start = (int)(sapp.Start - periodStart).TotalMinutes;
                    int index_end = (int)(sapp.End - periodStart).TotalMinutes;
                    for (int cp = index_start; cp < index_end; cp++)
                    {
                        usedPower[cp] += channel.Power;
                        addedPower[cp] = channel.Power;
                    }
                }
            }

            // 3) Add appointment if one is placed
            if (bestAdditionalCost < double.MaxValue)
            {
                // Update power usage array
                for (int cp = 0; cp < addAppointment.Length; cp++)
                {
                    if(addAppointment[cp] == true && addedPower[cp] == 0)
                    {
                        // Not yet added by a preserved appointment
                        usedPower[cp] += channel.Power;
                    }
                }

                // Turns marks into runs, with DateTime.MinValue meaning no open run. Example with
                // periodStart 00:00 and minutes 60–89 and 120–129 marked: appointments 01:00–01:30
                // and 02:00–02:10, each ending at the first unmarked minute.
                DateTime blockStart = DateTime.MinValue;
                int partCounter = 0;

                for(int cp = 0; cp < addAppointment.Length; cp++)
                {
                    // An exception while handling one minute is dropped and the scan goes on with
                    // the next minute.
                    try
                    {
                        if (addAppointment[cp] == true)
                        {
                            if (blockStart == DateTime.MinValue)
                            {
                                blockStart = periodStart.AddMinutes(cp);
                            }
                        }
                        else if (blockStart != DateTime.MinValue)
                        {
                            DateTime endTime = periodStart.AddMinutes(cp);

                            AddAppointment(channel, blockStart, endTime, partCounter);
                            blockStart = DateTime.MinValue;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // A run still open at the last minute ends at the end of the window.
                if (blockStart != DateTime.MinValue)
                {
                    AddAppointment(channel, blockStart, periodStart.AddMinutes(addAppointment.Length), partCounter);
                }
            }
        }

        /// <summary>
        /// Appends one appointment with a new GUID as id, a name such as "Pump (500W / 60min)" for
        /// a channel named Pump with Power 500 and Duration 60, and Forced copied from
        /// ForcePlacement.
        /// </summary>
        private void AddAppointment(Channel channel, DateTime startTime, DateTime endTime, int partCounter)
        {
            string guid = Guid.NewGuid().ToString();
            string name = string.Format("{0} ({1}W / {2}min)", channel.Name, channel.Power, channel.Duration);
            if (partCounter++ > 1)
            {
                name += string.Format(" - Part {0}", partCounter);
            }
            string description = string.Format("Appointment for channel {0}. Power={1}W Duration={2}min", channel.Name, channel.Power, channel.Duration);

            channel.NewAppointments.Add(new SimpleAppointment(startTime, endTime, guid, name, description)
            { Forced = channel.ForcePlacement });
        }
    }
}

/*
 * Places channel appointments by walking the forecast entries in time order and deciding at each
 * one which channels run within the forecast power: higher Priority first, and larger Power first
 * within one priority. Each step keeps those channels of the previous step that have not reached
 * their Duration and still fit, then fills the remaining power with more channels through
 * AddMoreChannels. A run becomes an appointment once its channel drops out after reaching
 * Duration, or when the forecast ends; a run dropped earlier yields nothing. ChannelData carries
 * each run's channel, start and end between steps.
 */
using System;
using System.Collections.Generic;

using Sydefen.Definitions.Calendar;
using Sydefen.Definitions.SunForecast;
using System.Linq;

namespace Sydefen.ComponentUtils.SunForecast
{
    public class AppointmentPlacer_StrictPriorityBased : IAppointmentPlacer
    {
        public void PlaceChannels(ChannelList channels, 
            SortedDictionary<DateTime, long> dayForecast, 
            DateTime dayStart,
            int additionalDays,
            DateTime now,
            int baselinePower = 0,
            CalendarAppointmentList channelRestrictions = null, 
            SortedDictionary<DateTime, double> energyPrices = null, 
            SortedDictionary<DateTime, double> delayedPrices = null)
        {
            // Sort all channels by priority and power
            SortedDictionary<int, SortedDictionary<int, List<Channel>>> channelsByPriority = new SortedDictionary<int, SortedDictionary<int, List<Channel>>>();
            channelsByPriority.Clear();
            // All channels are grouped here, deactivated ones included; AddMoreChannels skips
            // those.
            foreach (Channel channel in channels.Values)
            {
                if(channelsByPriority.ContainsKey(channel.Priority) == false)
                {
                    channelsByPriority.Add(channel.Priority, new SortedDictionary<int, List<Channel>>());
                }
                if (channelsByPriority[channel.Priority].ContainsKey(channel.Power) == false)
                {
                    channelsByPriority[channel.Priority].Add(channel.Power, new List<Channel>());
                }
                channelsByPriority[channel.Priority][channel.Power].Add(channel);
            }

            //
            // Using the state-machine-like approach for placing the appointments.
            // This approach just considers the current timepoint and decides stateful which channels
            // should be considered active for the next minute.
            //

            DateTime lastTime = DateTime.MaxValue;

            // Active channels are keyed by Name, so two channels with the same name cannot run at
            // the same time.
            Dictionary<string, ChannelData> currentActiveChannels = new Dictionary<string, ChannelData>();
            Dictionary<string, ChannelData> lastActiveChannels = new Dictionary<string, ChannelData>();

            List<ChannelData> channelsToPlacw = new List<ChannelData>();

            // Each forecast key is one step; a run's length is measured in minutes between key
            // times, so the step size follows the forecast spacing.
            foreach (DateTime currentDateTime in dayForecast.Keys)
            {

                long powerInMinute = dayForecast[currentDateTime];
                
                lastTime = currentDateTime;

                // Get last active channels
                lastActiveChannels = new Dictionary<string, ChannelData>(currentActiveChannels);
                // The previous set is copied before clearing. PreAddChannels then gets the whole
                // forecast power, so a kept channel that no longer fits after the power drops is
                // cut off.
                currentActiveChannels.Clear();
                // Keep channels that have not yet reached their duration
                PreAddChannels(lastActiveChannels, currentActiveChannels, powerInMinute, currentDateTime);

                // Determine how much power has been used by channels that can't be replaces
                long usedPower = 0;
                foreach (ChannelData channelData in currentActiveChannels.Values)
                {
                    usedPower += channelData.channel.Power;
                }

                // Try to put new channels into the used place of the array
                AddMoreChannels(currentActiveChannels, powerInMinute - usedPower, currentDateTime, channelsByPriority);

                // Now check the diff of channels active in the diff and not in the current minute
                foreach (ChannelData channelData in lastActiveChannels.Values)
                {
                    // A channel gone now after running at least Duration minutes completes its
                    // run, ending at this step's time. A channel gone sooner matches neither
                    // branch and is discarded without an appointment.
                    if (currentActiveChannels.ContainsKey(channelData.channel.Name) == false
                        && (currentDateTime - channelData.startTime).TotalMinutes >= channelData.channel.Duration)
                    {
                        channelData.endTime = currentDateTime;
                        channelsToPlacw.Add(channelData);
                    }
                    else if (currentActiveChannels.ContainsKey(channelData.channel.Name) == true)
                    {
                        // A channel that reached Duration can be re-added by AddMoreChannels with
                        // a new start time; restoring the old start lets it go on with the same
                        // run while power allows.
                        currentActiveChannels[channelData.channel.Name].startTime = channelData.startTime;
                    }
                }
            }

            // Remaining active channels
            foreach (ChannelData channelData in currentActiveChannels.Values)
            {
                // Runs still open when the forecast ends close at the last key, even if they have
                // not reached their Duration.
                channelData.endTime = lastTime;
                channelsToPlacw.Add(channelData);
            }

            // Each collected run becomes an appointment of its channel
            foreach (ChannelData channelData in channelsToPlacw)
            {
                Channel channel = channelData.channel;
                // A channel can get several appointments here if it completes a run and is picked
                // again later.
                channel.NewAppointments.Add(new SimpleAppointment(channelData.startTime, channelData.endTime, Guid.NewGuid().ToString(),
                    string.Format("{0} ({1}W / {2}min)", channel.Name, channel.Power, channel.Duration),
                    string.Format("Appointment for channel {0}. Power={1}W Duration={2}min", channel.Name, channel.Power, channel.Duration))
                    { Forced = channel.ForcePlacement });
            }
        }

        /// <summary>
        /// Re-selects those channels of the previous step that are still short of their Duration
        /// and fit availablePower, in the same priority and power order as new channels. Their
        /// original start times are then copied back, because AddMoreChannels stamps each channel
        /// it adds with currentTime.
        /// </summary>
        private void PreAddChannels(Dictionary<string, ChannelData> lastActiveChannels, Dictionary<string, ChannelData> currentActiveChannels,
            long availablePower, DateTime currentTime)
        {
            SortedDictionary<int, SortedDictionary<int, List<Channel>>> channelsByPriority = new SortedDictionary<int, SortedDictionary<int, List<Channel>>>();


            foreach (ChannelData channelData in lastActiveChannels.Values)
            {
                Channel channel = channelData.channel;
                int priority = channel.Priority;
                int channelPower = channel.Power;
                if((currentTime - channelData.startTime).TotalMinutes < channelData.channel.Duration)
                {
                    
                    if(channelsByPriority.ContainsKey(priority) == false)
                    {
                        channelsByPriority.Add(priority, new SortedDictionary<int, List<Channel>>());
                    }
                    if (channelsByPriority[priority].ContainsKey(channelPower) == false)
                    {
                        channelsByPriority[priority][channelPower] = new List<Channel>();
                    }
                    channelsByPriority[priority][channelPower].Add(channel);
                }
            }

            AddMoreChannels(currentActiveChannels, availablePower, currentTime, channelsByPriority);

            // Update the start time
            foreach (ChannelData channelData in currentActiveChannels.Values)
            {
                if (lastActiveChannels.ContainsKey(channelData.channel.Name) == true)
                {
                    channelData.startTime = lastActiveChannels[channelData.channel.Name].startTime;
                }
            }
        }

        /// <summary>
        /// Adds each fitting, inactive, non-deactivated channel of the first priority/power bucket
        /// (highest first) that has one, then recurses with the power left. Example: 1000 W left,
        /// priority 2 with 800 W and 300 W channels, priority 1 with 150 W: the first call adds 800
        /// W (200 left), the second skips 300 W and adds 150 W (50 left), the third adds nothing.
        /// </summary>
        private bool AddMoreChannels(Dictionary<string, ChannelData> currentActiveChannels, 
            long remainingPower,
            DateTime currentDateTime,
            SortedDictionary<int, SortedDictionary<int, List<Channel>>> channelsByPriority)
        {
            // Take one channel for each priority
            bool anyAdded = false;
            foreach (int priority in channelsByPriority.Keys.Reverse())
            {
                foreach (int channelPower in channelsByPriority[priority].Keys.Reverse())
                {
                    foreach (Channel channel in channelsByPriority[priority][channelPower])
                    {
                        if (channel.Deactivated == false 
                            && channelPower <= remainingPower
                            && currentActiveChannels.ContainsKey(channel.Name) == false)
                        {
                            anyAdded = true;
                            currentActiveChannels.Add(channel.Name, new ChannelData() { channel = channel, startTime = currentDateTime });
                            remainingPower -= channelPower;
                        }
                    }
                    if (anyAdded == true)
                    {
                        break;
                    }
                }
                if (anyAdded == true)
                {
                    break;
                }
            }

            // Recursion ends because each deeper call either adds a channel not yet active or
            // returns false.
            if(remainingPower > 0 & anyAdded == true)
            {
                AddMoreChannels(currentActiveChannels, remainingPower, currentDateTime, channelsByPriority);
            }

            return anyAdded;
        }

        /// <summary>
        /// Mutable run record: startTime is carried across steps by copying it into the new
        /// ChannelData of the same name, and endTime is set only when the run is collected.
        /// </summary>
        private class ChannelData
        {
            public Channel channel;
            public DateTime startTime;
            public DateTime endTime;
        }
    }
}

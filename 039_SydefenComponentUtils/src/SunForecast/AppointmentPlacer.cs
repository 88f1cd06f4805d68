using System;
using System.Collections.Generic;
using Sydefen.Definitions.Calendar;
using Sydefen.Utils;
using Sydefen.Definitions.Xml;
using Sydefen.Utils.OutputChannel;
using Sydefen.Utils.Serialization;
using Sydefen.Definitions.SunForecast;

namespace Sydefen.ComponentUtils.SunForecast
{
    /// <summary>
    /// Explicit values keep each filter's number fixed if members are reordered.
    /// </summary>
    public enum ChannelFilter
    {
        OnlySolarPower = 0,
        CanUseMainsPower = 1,
        // The name the placer's helper gives the solar-only filter.
        NOTCanUseMainsPower = OnlySolarPower,
    }

    /// <summary>
    /// dayForecast, energyPrices and delayedPrices are all keyed by timestamp. additionalDays of 0
    /// places only the current day. Restrictions and both price tables default to null, and
    /// baselinePower defaults to 0.
    /// </summary>
    public interface IAppointmentPlacer
    {
        /// <summary>
        /// Method to place channels on the timeline
        /// </summary>
        /// <param name="channels">channlist to bre placed</param>
        /// <param name="dayForecast">Sun-forecast of the day</param>
        /// <param name="dayStart">Start of the day</param>
        /// <param name="additionalDays">number of days to be placed in addition to current day</param>
        /// <param name="now">timestamp of now</param>
        /// <param name="baselinePower">Additional base-power</param>
        /// <param name="channelRestrictions">Optional calendar built up of channelrestriction appoints</param>
        void PlaceChannels(ChannelList channels, SortedDictionary<DateTime, long> dayForecast, DateTime dayStart, int additionalDays, DateTime now, int baselinePower = 0, CalendarAppointmentList channelRestrictions = null, SortedDictionary<DateTime, double> energyPrices = null, SortedDictionary<DateTime, double> delayedPrices = null);
    }
}

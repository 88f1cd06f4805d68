/*
 * Restores runtime values saved earlier and builds the lists that the calendar editor and the
 * price logic work with. RuntimeValuesLoad reads each value by key through GetRTValue and places
 * it in the component's fields and channels. Each value is loaded in its own try block, so a bad
 * entry is logged and the rest still load. GenerateResourceListForCalendar and FillChannelMap
 * rebuild two calendar lists from _Property_Channels, and PreparePriceList rebuilds _prices from
 * _Property_EnergyPrices.
 */
using Sydefen.Component.Definitions;
using Sydefen.Definitions.Calendar;
using Sydefen.Definitions;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Sydefen.Definitions.SunForecast;
using Sydefen.ComponentUtils.SunForecast.ForecastResponse;
using Sydefen.ComponentUtils.SunForecast.ApiRequest;
using Sydefen.ComponentUtils.SunForecast;
using Sydefen.ComponentUtils.Price;
using Sydefen.ComponentUtils.SunForecast.PriceRequest;

namespace Sydefen.ComponentProvider.Components.SunForecast
{
    public partial class SunForecastComponent : SydefenComponent, IDataConfigAccess
    {
        #region ComponentsLogic

        /// <summary>
        /// A field is overwritten only when a stored value exists and has the expected type.
        /// Appointments, the first forecast and measured values are also accepted only when they
        /// belong to today.
        /// </summary>
        private void RuntimeValuesLoad()
        {
        
            try
            {
                SerializableIntBoolKeyValuePairList deactivatedKeyValuePairs = new SerializableIntBoolKeyValuePairList();
                // A stored object of another type makes the cast throw, and the error is logged. A
                // null result leaves each channel's Deactivated flag as it is.
                deactivatedKeyValuePairs = (SerializableIntBoolKeyValuePairList)GetRTValue("Deactivated");
                if (deactivatedKeyValuePairs != null)
                {
                    foreach (var channel in _Property_Channels.Values)
                    {
                        // Pairs are matched by channel ID and the first matching pair wins, so a
                        // duplicated ID in the stored list applies only its first value.
                        foreach (var kvp in deactivatedKeyValuePairs)
                        {
                            if (kvp.Key == channel.ID)
                            {
                                channel.Deactivated = kvp.Value;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error("EnergyManager - RuntimeValuesLoad() Exception loading deactivated states: " + e.Message);
            }

            try
            {
                {
                    object calendarObj = GetRTValue("Appointments");
                    // The GetType comparison requires exactly CalendarAppointmentList, so a
                    // derived type is ignored.
                    if (calendarObj != null && calendarObj.GetType() == typeof(CalendarAppointmentList))
                    {
                        _Appointments = (CalendarAppointmentList)calendarObj;

                        // Dictionary.Add throws on a duplicate channel GUID. That ends this block
                        // through the catch, after _Appointments has already been assigned.
                        Dictionary<Guid, Channel> channelLookup = new Dictionary<Guid, Channel>();
                        foreach (var channel in _Property_Channels.Values)
                        {
                            channelLookup.Add(channel.GUID, channel);
                        }

                        foreach (var appointment in _Appointments.Values)
                        {
                            ExtendedAppointment extAppointment = appointment.Appointment;
                            DevExpress.XtraScheduler.Appointment devAppointment = extAppointment.DevXpressAppointment;
                            if (channelLookup.ContainsKey(extAppointment.OutputId))
                            {
                                // Appointments that ended before today's date are not attached.
                                // One ending earlier today is still attached, because only the
                                // date parts are compared.
                                if (appointment.Appointment.DevXpressAppointment.End.Date >= DateTime.Now.Date)
                                    channelLookup[extAppointment.OutputId].Appointments.Add(new SimpleAppointment(devAppointment.Start, devAppointment.End, extAppointment.Name, devAppointment.Subject, devAppointment.Description));
                            }
                }
                    }
            }
            }

            catch (Exception e)
            {
                SimpleTrace.Error("EnergyManager - RuntimeValuesLoad() Exception loading appointments: " + e.Message);
            }

            try
            {
            object priceListObj = GetRTValue("DelayedPriceList");
            if (priceListObj != null && priceListObj.GetType() == typeof(EnergyPriceChannelList))
            {
                _delayedPriceImportList = (EnergyPriceChannelList)priceListObj;
            }
            }
            catch (Exception e)
            {
            SimpleTrace.Error("EnergyManager - RuntimeValuesLoad() Exception loading delayed price list: " + e.Message);
            }

            try
            {
            object validDateObj = GetRTValue("DelayedPriceListValidDate");
            if (validDateObj != null && validDateObj.GetType() == typeof(DateTime))
            {
                _delayedPriceImportValidDate = (DateTime)validDateObj;
            }
            // Called whether or not a valid date was found, using whatever
            // _delayedPriceImportValidDate holds, and any exception it throws lands in this
            // block's catch.
            ImportDelayedPricelistIfRequired();
            }
            catch (Exception e)
            {
            SimpleTrace.Error("EnergyManager - RuntimeValuesLoad() Exception loading price list: " + e.Message);
            }

            try
            {
                object firstForecastDateObj = GetRTValue("FirstDataOfTodayDate");
                if (firstForecastDateObj != null && firstForecastDateObj.GetType() == typeof(DateTime))
                {
                    DateTime firstForecastDate = (DateTime)firstForecastDateObj;
                    // The first forecast is reused only on the day it was stored. A stored date
                    // from an earlier day leaves FirstValuesDate and OriginalValuesOfToday
                    // untouched.
                    if (firstForecastDate.Equals(DateTime.Now.Date))
                    {
                        try
                        {
                            FirstValuesDate = (DateTime)firstForecastDateObj;
                            firstForecastDateObj = GetRTValue("FirstDataOfToday");
                            if (firstForecastDateObj != null && firstForecastDateObj.GetType() == typeof(string) && !string.IsNullOrEmpty((string)firstForecastDateObj))
                            {
                                // The stored text holds one time;value pair per line, and each
                                // part is parsed with the current culture. A line that fails to
                                // parse, such as an empty trailing line after a final newline, is
                                // skipped silently by the inner catch.
                                var splitted1 = ((string)firstForecastDateObj).Split('\n');
                                foreach (var line in splitted1)
                                {
                                    try
                                    {
                                        var splitted = line.Split(';');
                                        OriginalValuesOfToday.Add(DateTime.Parse(splitted[0]), double.Parse(splitted[1]));
                                    }
                                    catch { }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            SimpleTrace.Error("EnergyManager - RuntimeValuesLoad() Exception loading first forecast of today: " + e.Message);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error("EnergyManager - RuntimeValuesLoad() Exception loading first forecast of today: " + e.Message);
            }

            try
            {
                SerializableStringDoubleKeyValuePairList deactivatedKeyValuePairs = new SerializableStringDoubleKeyValuePairList();
            deactivatedKeyValuePairs = (SerializableStringDoubleKeyValuePairList)GetRTValue("MeassuredValues");
            if (deactivatedKeyValuePairs != null)
            {
                foreach (var kvp in deactivatedKeyValuePairs)
                {
                    DateTime measureTime;
                    // Keys are timestamps stored as text, and keys that cannot be parsed or
                    // measurements from other days are dropped.
                    if (DateTime.TryParse(kvp.Key, out measureTime))
                    {
                        if (measureTime.Date.Equals(DateTime.Now.Date))
                        {
                            MeassuredValues.Add(measureTime, kvp.Value);
                }
            }
                }
                // CurrentImageDate is set to today whenever MeassuredValues holds any entry after
                // the load.
                if(MeassuredValues.Count > 0)
                {
                    CurrentImageDate = DateTime.Now.Date;
                }
                    }
            }
            catch (Exception e)
            {
                SimpleTrace.Error("EnergyManager - RuntimeValuesLoad() Exception loading deactivated states: " + e.Message);
            }

            try
            {
            object lastForecastObj = GetRTValue("LastForecast");
            if (lastForecastObj != null && lastForecastObj.GetType() == typeof(string))
            {
                    // The last forecast is kept as JSON text and rebuilt with
                    // ForecastResponse.FromJson. The timestamp below is read even when no forecast
                    // was stored, but an exception from FromJson skips it.
                    _lastForecast = ForecastResponse.FromJson((string)lastForecastObj);
            }
            lastForecastObj = GetRTValue("LastForecastTimestamp");
            if (lastForecastObj != null && lastForecastObj.GetType() == typeof(DateTime))
            {
                _LastUpdate = (DateTime)lastForecastObj;
                _lastUpdateDate = _LastUpdate.Date;
            }
            }
            catch (Exception e)
            {
                SimpleTrace.Error("EnergyManager - RuntimeValuesLoad() Exception loading delayed price list: " + e.Message);
            }
        }

        #endregion
        #region Calendar

        /// <summary>
        /// The list starts with an ALL entry under MiscValues.AllChannelsGuid. It is followed by
        /// one entry for each channel with RestrictByCalendar set, in the order _Property_Channels
        /// yields them.
        /// </summary>
        private void GenerateResourceListForCalendar()
        {
            _ChannelRestrictionListForCalendarEditor.Clear();

            CalendarOutput interpreterOutput = new CalendarOutput();
            interpreterOutput.ID = MiscValues.AllChannelsGuid;
            interpreterOutput.Name = "ALL";
            var color = System.Drawing.Color.Pink;
            // The pink is converted from a System.Drawing color to a WPF color by copying its
            // alpha, red, green and blue bytes.
            interpreterOutput.OutputColor = System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
            _ChannelRestrictionListForCalendarEditor.AddCandidate(interpreterOutput);

            foreach (Channel channel in _Property_Channels.Values)
            {
                if (channel.RestrictByCalendar)
                {
                    try
                    {
                        interpreterOutput = new CalendarOutput();
                        // A null channel name becomes an empty string. A failure while adding one
                        // channel is logged, and the remaining channels are still added.
                        interpreterOutput.Name = channel.Name ?? "";
                        interpreterOutput.ID = channel.GUID;
                        interpreterOutput.OutputColor = channel.OutputColor;
                        _ChannelRestrictionListForCalendarEditor.AddCandidate(interpreterOutput);
                    }
            catch (System.Exception exc)
            {
                        SimpleTrace.Error("OCPP Component GenerateIdTagListForCalendar() Exception: " + exc.Message);
            }
                }
            }
        }

        #endregion
        #region DataStructure

        /// <summary>
        /// Unlike the restriction list, this one has no ALL entry and includes every channel
        /// regardless of RestrictByCalendar.
        /// </summary>
        private void FillChannelMap()
        {
            _ChannelListForCalendarEditor.Clear();
            foreach (Channel channel in _Property_Channels.Values)
            {
                CalendarOutput interpreterOutput = new CalendarOutput();
                interpreterOutput.Name = channel.Name ?? "";
                interpreterOutput.ID = channel.GUID;
                interpreterOutput.OutputColor = channel.OutputColor;
                _ChannelListForCalendarEditor.AddCandidate(interpreterOutput);
            }
        }


        #endregion

        /// <summary>
        /// Keeps the first price seen for each time. It then adds an entry at the midnight that
        /// starts the day of the latest time, carrying that latest price, unless that midnight
        /// already has an entry. For example, prices of 0.30 at 10:00 and 0.25 at 14:00 on one day
        /// give those two entries plus 00:00 of that day at 0.25. With no prices at all,
        /// DateTime.MinValue is added with price 1.
        /// </summary>
        private void PreparePriceList()
        {
            _prices.Clear();
            double lastPrice = 1;
            DateTime lastDate = DateTime.MinValue;
            foreach (var channel in _Property_EnergyPrices.Values)
            {
                if (!_prices.ContainsKey(channel.Time))
                {
                    _prices.Add(channel.Time, channel.Price);
                }
                // The strict comparison keeps the first entry among several that share the latest
                // time.
                if (channel.Time > lastDate)
                {
                    lastDate = channel.Time;
                    lastPrice = channel.Price;
                }
            }
            var lastmidnight = new DateTime(lastDate.Year, lastDate.Month, lastDate.Day, 0, 0, 0);
            if (!_prices.ContainsKey(lastmidnight))
            {
                _prices.Add(lastmidnight, lastPrice);
            }
        }

        #region Overrideables
        public override bool IsConnection()
        {
            return true;
        }

        /// <summary>
        /// A constant, the same for every instance and configuration.
        /// </summary>
        public override int GetComponentLicenseValue()
        {
            return 200;
        }

        #endregion
    }
}

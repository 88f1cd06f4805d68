/*
 * Fetches the solar forecast, pushes its values to the component's shared-property outputs, and
 * rebuilds each channel's calendar appointments from that forecast. Update() requests the
 * forecast, stores it in _lastForecast and hands it to ProcessResponse(), which spreads daily,
 * quarter-hourly and derived power values over the output dictionaries. UpdateCalendar() later
 * reads _lastForecast, keeps appointments that must not move, lets the chosen placer plan new ones
 * day by day, and merges both into the channels. It then rebuilds _Appointments and sends them out
 * through SendAppointmentsToCalendar(). The key-parsing helpers map forecast timestamp keys to
 * day, hour and quarter-hour slots, and RuntimeValuesStore() persists selected state under fixed
 * names.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Attributes;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.SunForecast;
using Sydefen.ComponentUtils.SunForecast.ForecastResponse;
using Sydefen.Definitions;
using Sydefen.Definitions.Calendar;
using Sydefen.Definitions.SerializableKeyValuePairs;
using Sydefen.Definitions.SharedProperty;
using Sydefen.Definitions.SunForecast;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Sydefen.ComponentProvider.Components.SunForecast
{
    public partial class SunForecastComponent : SydefenComponent, Sydefen.Component.Definitions.IDataConfigAccess
    {
        /// <summary>
        /// Runs one forecast request cycle, guarded by the UpdateActive flag and by a rate-limit
        /// block time; every exception is caught so that the flag is always cleared at the end.
        /// </summary>
        private void Update()
        {
            if (UpdateActive == true)
                return;

            // A 429 reply sets _blockUpdateUntil to the service's retry time, and calls before
            // that time return here without a request.
            if (_blockUpdateUntil > DateTime.Now)
                return;

            if (UpdateActive == true)
                return;

            UpdateActive = true;

            try
            {
                // Set before the request, so a failed request also counts as an update attempt;
                // LastForecastTimestamp persists this value.
                _LastUpdate = DateTime.Now;

                // With no settings nothing is requested, but _LastUpdate has still been moved to
                // now.
                if (_settings.Keys.Count != 0)
                {

                    string messageSent;
                    string responseHumanReadable;
                    ForecastResponse response;
                    HttpStatusCode httpStatusCode;
                    string error;
                    // The wrapper reports success through its return value and passes the sent
                    // message, readable response, parsed response, HTTP status and error text back
                    // through out parameters.
                    if (true == SunForecastWrapper.RequestForecast(_settings, out messageSent, out responseHumanReadable, out response, out httpStatusCode, out error))
                    {
                        PrintMessageToDebugSp("Request done.");

                        if (response != null)
                        {
                            // A usable response lifts any earlier rate-limit block.
                            _blockUpdateUntil = DateTime.MinValue;

                            _lastForecast = response;
                            // Only the date part is kept, so _lastUpdateDate marks the day the
                            // current forecast was fetched.
                            _lastUpdateDate = _LastUpdate.Date;

                            _spOutResponse?.SendValue(responseHumanReadable);

                            // Persists the forecast as JSON together with _LastUpdate, so it can
                            // be restored from the runtime values.
                            RuntimeValuesStore("LastForecast");

                            ProcessResponse(response);
                        }

                        // Reached after every successful request, even when the parsed response is
                        // null.
                        UpdatePlacements_Delayed(1000);
                    }
                    else
                    {
                        // The failure path logs the sent message and raw response, then looks at
                        // the HTTP status for a rate-limit reply.
                        PrintMessageToDebugSp("Error requesting forecast " + messageSent + ". Error = " + error + "\t\nResponse: " + responseHumanReadable, true);

                        try
                        {
                            if (httpStatusCode.GetType() == typeof(HttpStatusCode))
                            {
                                HttpStatusCode statusCode = (HttpStatusCode)httpStatusCode;

                                // 429 is Too Many Requests; its body is parsed as an error
                                // response to read the retry time.
                                if ((int)statusCode == 429)
                                {
                                    Sydefen.ComponentUtils.SunForecast.ErrorResponse.ErrorResponse errorResponse = Sydefen.ComponentUtils.SunForecast.ErrorResponse.ErrorResponse.FromJson(responseHumanReadable);

                                    PrintMessageToDebugSp(String.Format("Rate limit exceded - block updates until {0}", errorResponse.Message.Ratelimit.RetryAt));

                                    // Updates stay blocked until this time, checked at the top of
                                    // Update().
                                    _blockUpdateUntil = errorResponse.Message.Ratelimit.RetryAt.DateTime;
                                }

                            }
                        }
                        catch (Exception ex)
                        {
                            // Parsing the error body has its own catch, so a malformed body only
                            // logs here and does not stop the cycle.
                            PrintMessageToDebugSp("Update() Exception parsing error response: " + ex.Message, true);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Update() Exception: " + ex.Message, true);
            }

            // Reached on every path past the guards because all exceptions above are caught.
            UpdateActive = false;
        }

        /// <summary>
        /// Sends one forecast to the outputs: place, timezone and rate-limit counters from Message,
        /// then energy and power values from Result keyed by day offset, hour and quarter hour.
        /// Each section is skipped when its part is null, and UpdateCurrentData() runs last in all
        /// cases.
        /// </summary>
        private void ProcessResponse(ForecastResponse forecast)
        {
            if (forecast.Message != null)
            {
                if (forecast.Message.Info != null)
                {
                    _spOutPlace?.SendValue(forecast.Message.Info.Place);
                    _spOutTimezone?.SendValue(forecast.Message.Info.Timezone);
                }

                if (forecast.Message.Ratelimit != null)
                {
                    _spOutLimit?.SendValue(forecast.Message.Ratelimit.Limit);
                    _spOutLimitPeriod?.SendValue(forecast.Message.Ratelimit.Period);
                    _spOutLimitRemaining?.SendValue(forecast.Message.Ratelimit.Remaining);
                }
            }

            if (forecast.Result != null)
            {
                if (forecast.Result.WattHoursDay != null)
                {
                    // Each key is a timestamp string; GetDayIndexFromKey turns it into a day
                    // offset from today (0 today, 1 tomorrow), and days with no output entry are
                    // ignored.
                    foreach (var Reading in forecast.Result.WattHoursDay)
                    {
                        PrintMessageToDebugSp("Got Data for day " + Reading.Key, false, true);

                        int day = GetDayIndexFromKey(Reading.Key);

                        if (EnergyDaylyForcastSps.ContainsKey(day))
                        {
                            EnergyDaylyForcastSps[day]?.SendValue(Reading.Value);
                        }
                    }
                }

                if (forecast.Result.WattHours != null)
                {
                    foreach (var Reading in forecast.Result.WattHours)
                    {
                        // Each key selects a slot in a three-level dictionary, day offset then
                        // hour then quarter-hour start; for example a tomorrow 13:45 key gives
                        // [1][13][45].
                        int day = GetDayIndexFromKey(Reading.Key);
                        int hour = GetHourIndexFromKey(Reading.Key);
                        int min = GetMinuteIndexFromKey(Reading.Key);

                        // Readings whose slot has no output are dropped; an unparsable key gives
                        // -1 for all three indexes.
                        if (EnergyForcastHourSps.ContainsKey(day))
                        {
                            if (EnergyForcastHourSps[day].ContainsKey(hour))
                            {
                                if (EnergyForcastHourSps[day][hour].ContainsKey(min))
                                {
                                    EnergyForcastHourSps[day][hour][min]?.SendValue(Reading.Value);
                                }
                            }
                        }
                    }
                }

                if (forecast.Result.Watts != null)
                {
                    // Two per-day aggregates are built while sending the quarter-hour power
                    // values: the highest reading of each day and the day's readings sorted by
                    // time for the mean calculations below.
                    Dictionary<int, Double> dailyMaxima = new Dictionary<int, double>();
                    Dictionary<int, SortedDictionary<DateTime, Double>> dailyRadiations = new Dictionary<int, SortedDictionary<DateTime, double>>();
                    foreach (var Reading in forecast.Result.Watts)
                    {
                        int day = GetDayIndexFromKey(Reading.Key);
                        int hour = GetHourIndexFromKey(Reading.Key);
                        int min = GetMinuteIndexFromKey(Reading.Key);

                        // First reading of a day seeds the maximum; later ones replace it only
                        // when larger.
                        if (!dailyMaxima.ContainsKey(day))
                        {
                            dailyMaxima.Add(day, Reading.Value);
                        }
                        else if (dailyMaxima[day] < Reading.Value)
                        {
                            dailyMaxima[day] = Reading.Value;
                        }

                        if (!dailyRadiations.ContainsKey(day))
                        {
                            dailyRadiations.Add(day, new SortedDictionary<DateTime, double>());
                        }
                        // Keys that do not parse as a timestamp are left out of the sorted series
                        // but still count toward the maximum.
                        if (DateTime.TryParse(Reading.Key, out var date))
                        {
                            dailyRadiations[day].Add(date, Reading.Value);
                        }

                        if (PowerForcastHourSps.ContainsKey(day))
                        {
                            if (PowerForcastHourSps[day].ContainsKey(hour))
                            {
                                if (PowerForcastHourSps[day][hour].ContainsKey(min))
                                {
                                    PowerForcastHourSps[day][hour][min]?.SendValue(Reading.Value);
                                }
                            }
                        }
                    }

                    foreach (int day in dailyMaxima.Keys)
                    {
                        // Days without an entry in PowerMaxDaylyForcastSps are skipped, like the
                        // ContainsKey checks above.
                        if (PowerMaxDaylyForcastSps.ContainsKey(day))
                            PowerMaxDaylyForcastSps[day]?.SendValue(dailyMaxima[day]);
                    }

                    // Each day's readings are turned into a per-minute series where every minute
                    // takes the value of the last reading strictly before it, so the curve is held
                    // flat between readings.
                    foreach (int day in dailyRadiations.Keys)
                    {
                        // One slot per minute of the day, 24 × 60 = 1440.
                        long[] minutesValue = new long[1440];

                        // Starts at 0, so minutes before the day's first reading count as zero,
                        // and after the last reading its value is held until midnight.
                        double latest = 0;
                        // The day is anchored at midnight of the first reading's date, and
                        // minute_index counts from there.
                        DateTime start = dailyRadiations[day].Keys.ElementAt(0).Date;
                        for (int h = 0; h < 24; h++)
                        {
                            for (int m = 0; m < 60; m++)
                            {
                                int minute_index = h * 60 + m;

                                // Keys are in ascending order, so the last match in this loop is
                                // the newest reading before the minute; a reading exactly at the
                                // minute is used only from the next minute on.
                                foreach (DateTime timestamp in dailyRadiations[day].Keys)
                                {
                                    if (start.AddMinutes(minute_index) > timestamp)
                                    {
                                        latest = dailyRadiations[day][timestamp];
                                    }
                                }

                                minutesValue[minute_index] = (long)latest;
                            }
                        }

                        // Mean over the whole day in integer arithmetic; for example readings
                        // 06:00 = 0, 12:00 = 3000, 18:00 = 0 fill minutes 12:01–18:00 with 3000,
                        // giving 360 × 3000 / 1440 = 750.
                        if (PowerMeanDaylyForcastSps.ContainsKey(day))
                            PowerMeanDaylyForcastSps[day]?.SendValue(minutesValue.Sum() / minutesValue.Count());

                        // The first and last reading times of the day mark the sunrise and sunset
                        // span used for the second mean.
                        DateTime sunrise = dailyRadiations[day].Keys.ElementAt(0);
                        DateTime sunset = dailyRadiations[day].Keys.ElementAt(dailyRadiations[day].Keys.Count - 1);
                        // Same sum divided by the span in minutes, as a double; in the example
                        // above the span is 12:00 hours = 720 minutes, so 1,080,000 / 720 = 1500.
                        if (PowerMeanSunHoursDaylyForcastSps.ContainsKey(day))
                            PowerMeanSunHoursDaylyForcastSps[day]?.SendValue(minutesValue.Sum() / (sunset - sunrise).TotalMinutes);
                    }
                }
            }

            // Runs after all forecast outputs have been sent, including when Message or Result is
            // null.
            UpdateCurrentData();
        }

        /// <summary>
        /// Rebuilds every channel's appointments under ChannelAppointmentsLock in four steps: keep
        /// appointments that must stay, place new ones for each forecast day, merge kept and new
        /// ones, and rebuild and send the calendar list. A failure in one channel, day or
        /// appointment is logged and clears the success flag without stopping the other steps; the
        /// result is also sent to the status outputs.
        /// </summary>
        private Boolean UpdateCalendar()
        {
            DateTime now = DateTime.Now;

            // In time-simulation mode the simulated time replaces the clock for all running,
            // finished and current-day checks below.
            if (TimeSimulation_Mode == true)
                now = TimeSimulation_Time;

            // TickCount is in milliseconds; the difference is sent at the end as the update
            // duration.
            int tickStart = System.Environment.TickCount;

            _spOutUpdateInProgressAppointments?.SendValue(true);

            Boolean success = true;

            // The lock covers the whole rebuild, so the channel lists are never seen half cleared.
            lock (ChannelAppointmentsLock)
            {
                try
                {
                    IAppointmentPlacer placer;
                    // An unknown algorithm value returns false at once, before any channel is
                    // changed.
                    switch (_Property_AppointmentAlgorithm)
                    {
                        case PlacerAlgorithm.eStrictPriorityBased:
                            placer = new AppointmentPlacer_StrictPriorityBased();
                            break;
                        case PlacerAlgorithm.ePlaceExactDurations:
                            placer = new AppointmentPlacer_PlaceExactDurations();
                            break;
                        default:
                            return false;
                    }


                    // Don't move appointments already running
                    foreach (Channel channel in _Property_Channels.Values)
                    {
                        try
                        {
                            List<SimpleAppointment> preserved = new List<SimpleAppointment>();

                            // Cleared for each channel and set again by any of the cases below, so
                            // it reflects only this run.
                            channel.LockForToday = false;

                            foreach (SimpleAppointment appointment in channel.Appointments)
                            {
                                try
                                {
                                    // A running appointment in a channel that may move it is cut
                                    // to end now and kept; otherwise it is kept whole and the
                                    // channel is locked for today.
                                    if (appointment.IsCurrentlyRunning(now))
                                    {
                                        if (channel.AllowMoveIfRunning == true || channel.ForcePlacement == true || channel.Deactivated == true)
                                        {
                                            // An appointment with End not after Start is neither
                                            // cropped nor kept.
                                            if (appointment.End > appointment.Start)
                                            {
                                                appointment.End = now;
                                                preserved.Add(appointment);

                                                PrintMessageToDebugSp("Preserve croped appointment " + appointment.Subject + " of Channel " + channel.Name + " (is currently running, move allowed/force triggered/deactivate) ["+ appointment.Start.ToString("HH:mm") + " - " + appointment.End.ToString("HH:mm") + "]", false, true);

                                            }

                                        }
                                        else
                                        {
                                            channel.LockForToday = true;

                                            preserved.Add(appointment);

                                            PrintMessageToDebugSp("Preserve appointment " + appointment.Subject + " of Channel " + channel.Name + " (is currently running, move not allowed) [" + appointment.Start.ToString("HH:mm") + " - " + appointment.End.ToString("HH:mm") + "]", false, true);
                                        }
                                    }
                                    else if (appointment.IsAlreadyFinished(now))
                                    {
                                        // Finished before today's midnight: kept as history with
                                        // no lock. Finished today: kept, and the channel is locked
                                        // unless force placement or splitting is allowed.
                                        if (appointment.End <= now.Date)
                                        {
                                            preserved.Add(appointment);
                                        }
                                        else
                                        {
                                            if (!channel.ForcePlacement && !channel.AllowSplit)
                                            {
                                                channel.LockForToday = true;
                                            }

                                            preserved.Add(appointment);

                                            PrintMessageToDebugSp("Preserve appointment " + appointment.Subject + " of Channel " + channel.Name + " (already finihed) [" + appointment.Start.ToString("HH:mm") + " - " + appointment.End.ToString("HH:mm") + "]", false, true);
                                        }

                                    }
                                    else if (appointment.Forced == true && channel.ForcePlacement == false)
                                    {
                                        // An appointment marked Forced is kept and locks the
                                        // channel, unless the channel itself is in force-placement
                                        // mode.
                                        channel.LockForToday = true;
                                        preserved.Add(appointment);

                                        PrintMessageToDebugSp("Preserve appointment " + appointment.Subject + " of Channel " + channel.Name + " (was explicitly requested) [" + appointment.Start.ToString("HH:mm") + " - " + appointment.End.ToString("HH:mm") + "]", false, true);
                                    }

                                    // Checked for every appointment apart from the cases above;
                                    // any appointment that starts today or ends after today's
                                    // midnight and no later than tomorrow's keeps the channel
                                    // locked and is kept once.
                                    if (channel.LockCurrentDay == true)
                                    {
                                        if (appointment.Start.Date == now.Date || (appointment.End > now.Date && appointment.End <= now.Date.AddDays(1)))
                                        {
                                            channel.LockForToday = true;

                                            if (preserved.Contains(appointment) == false)
                                            {
                                                preserved.Add(appointment);

                                                PrintMessageToDebugSp("Preserve appointment " + appointment.Subject + " of Channel " + channel.Name + " (current day appointments should be locked) [" + appointment.Start.ToString("HH:mm") + " - " + appointment.End.ToString("HH:mm") + "]", false, true);
                                            }
                                            else
                                            {
                                                PrintMessageToDebugSp("Appointment " + appointment.Subject + " of Channel " + channel.Name + " (current day appointments should be locked) [" + appointment.Start.ToString("HH:mm") + " - " + appointment.End.ToString("HH:mm") + "] already preserved.", false, true);
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    PrintMessageToDebugSp("UpdateCalendar() Exception during preservation of the appointment " + appointment.Subject + " of channel " + channel.Name + ": " + ex.Message, true);
                                    success = false;
                                }
                            }

                            if (channel.LockForToday == true)
                            {
                                PrintMessageToDebugSp("Channel " + channel.Name + " is locked for today", false, true);
                            }

                            // Appointments not added to preserved are dropped here and left to the
                            // placer to plan again; the kept ones move to PreservedAppointments
                            // for the merge step.
                            channel.Appointments.Clear();
                            channel.NewAppointments.Clear();
                            channel.PreservedAppointments.Clear();
                            channel.PreservedAppointments.AddRange(preserved);

                        }
                        catch (Exception ex)
                        {
                            PrintMessageToDebugSp("UpdateCalendar() Exception during appointment preservation of channel " + channel.Name + ": " + ex.Message, true);
                            success = false;
                        }
                    }

                    // Placement runs once per forecast day, each time on a window of that day plus
                    // AdditionalDaysToConsiderForPlacement further days.
                    for (int day = 0; day < NumberOfForcastDays; day++)
                    {
                        try
                        {
                            // A null _lastForecast throws here; the catch below records it and the
                            // loop goes on with the next day.
                            SortedDictionary<DateTime, long> forecast = GetForecastForDay(_lastForecast.Result.Watts, day, AdditionalDaysToConsiderForPlacement, out DateTime start);

                            // NewAppointments were cleared above, so whatever the merge step finds
                            // in them comes from these placement calls.
                            placer.PlaceChannels(_Property_Channels, forecast, start, AdditionalDaysToConsiderForPlacement, now, _Property_BasePowerConsumption, _ChannelRestrictionAppointments, _prices, GetDelayedPrices());

                            // reset force placement for next day
                            foreach (Channel channel in _Property_Channels.Values)
                            {
                                // Because this runs after the first successful day, force
                                // placement only affects that day; if that day throws, the reset
                                // is skipped and the flag stays set for the next day.
                                channel.ForcePlacement = false;
                            }

                        }
                        catch (Exception ex)
                        {
                            success = false;
                            PrintMessageToDebugSp($"UpdateCalendar() Exception placing for day {day}: {ex.Message}", true);
                        }

                    }

                    // Merge back preserved appointments into the new appointments
                    foreach (Channel channel in _Property_Channels.Values)
                    {
                        try
                        {
                            // Each kept appointment absorbs at most one new appointment, the first
                            // that either starts within a minute of its end or starts inside it;
                            // for example kept 10:00–10:30 and new 10:30–12:00 become 10:00–12:00.
                            foreach (SimpleAppointment existingAppointment in channel.PreservedAppointments)
                            {
                                List<SimpleAppointment> merged = new List<SimpleAppointment>();
                                foreach (SimpleAppointment newAppointment in channel.NewAppointments)
                                {
                                    if (Math.Abs((newAppointment.Start - existingAppointment.End).TotalMinutes) < 1 || (newAppointment.Start >= existingAppointment.Start && newAppointment.Start <= existingAppointment.End))
                                    {
                                        merged.Add(newAppointment);
                                        if (existingAppointment.End < newAppointment.End)
                                        {
                                            existingAppointment.End = newAppointment.End;
                                        }

                                        PrintMessageToDebugSp($"Channel {channel} -> Merge new [{newAppointment.Start.ToString("HH:mm")} - {newAppointment.End.ToString("HH:mm")}] with preserved [{existingAppointment.Start.ToString("HH:mm")} - {existingAppointment.End.ToString("HH:mm")}] appointments ({existingAppointment.Subject}) of Channel {channel.Name}", false, true);

                                        break;
                                    }
                                    else if ((existingAppointment.Start >= newAppointment.Start && existingAppointment.Start <= newAppointment.End))
                                    {
                                        // Second case: the kept appointment starts inside the new
                                        // one, so its start moves back to the new start and its
                                        // end grows if the new one ends later.
                                        merged.Add(newAppointment);
                                        existingAppointment.Start = newAppointment.Start;

                                        if (existingAppointment.End < newAppointment.End)
                                        {
                                            existingAppointment.End = newAppointment.End;
                                        }

                                        PrintMessageToDebugSp($"Channel {channel} ->Merge new [{newAppointment.Start.ToString("HH:mm")} - {newAppointment.End.ToString("HH:mm")}] with preserved [{existingAppointment.Start.ToString("HH:mm")} - {existingAppointment.End.ToString("HH:mm")}] appointments ({existingAppointment.Subject}) of Channel {channel.Name}", false, true);

                                        break;
                                    }
                                }

                                // Absorbed appointments are removed after the inner loop, since
                                // changing NewAppointments while iterating over it would throw.
                                foreach (SimpleAppointment appointment in merged)
                                {
                                    channel.NewAppointments.Remove(appointment);
                                }

                                // Kept appointments are added whether or not they absorbed a new
                                // one.
                                channel.Appointments.Add(existingAppointment);
                            }

                            // Add all remaining new appointments
                            foreach (SimpleAppointment appointment in channel.NewAppointments)
                            {
                                // New appointments not absorbed by any kept appointment are added
                                // as they are.
                                PrintMessageToDebugSp($"Channel {channel} -> Add new appointment ({appointment.Subject}) for Channel {channel.Name} [{appointment.Start} - {appointment.End}]", false, true);

                                channel.Appointments.Add(appointment);
                            }
                        }
                        catch (Exception ex)
                        {
                            success = false;
                            PrintMessageToDebugSp("UpdateCalendar() Exception during appointment merging for channel " + channel.Name + ": " + ex.Message, true);
                        }
                    }

                    // _Appointments is rebuilt from scratch out of every channel's final list, so
                    // appointments from earlier runs do not remain.
                    _Appointments.Clear();

                    foreach (Channel channel in _Property_Channels.Values)
                    {
                        foreach (SimpleAppointment appointment in channel.Appointments)
                        {
                            try
                            {
                                CalendarAppointment calendarAppointment = new CalendarAppointment();

                                calendarAppointment.Name = appointment.Name;

                                calendarAppointment.Appointment.DevXpressAppointment.Subject = appointment.Subject;
                                calendarAppointment.Appointment.DevXpressAppointment.Description = appointment.Description;
                                calendarAppointment.Appointment.DevXpressAppointment.Start = appointment.Start;
                                calendarAppointment.Appointment.DevXpressAppointment.End = appointment.End;
                                calendarAppointment.Appointment.SendStartValue = true;
                                calendarAppointment.Appointment.SendEndValue = true;

                                // The channel GUID links each calendar entry to its output
                                // channel.
                                calendarAppointment.Appointment.OutputId = channel.GUID;

                                _Appointments.AddCandidate(calendarAppointment);
                            }
                            catch (Exception ex)
                            {
                                success = false;
                                PrintMessageToDebugSp("UpdateCalendar() Exception adding appointment " + appointment.Subject + " of channel " + channel.Name + ": " + ex.Message, true);
                            }
                        }


                    }

                    // Persisted before sending, so the stored runtime value and the sent calendar
                    // come from the same list.
                    RuntimeValuesStore("Appointments");

                    SendAppointmentsToCalendar();


                }
                catch (Exception ex)
                {
                    success = false;
                    PrintMessageToDebugSp("UpdateCalendar() Exception:" + ex.Message, true);
                }
            }

            // Sent even when steps above failed; success is false if any catch ran.
            _spOutUpdateDurationAppointments?.SendValue(System.Environment.TickCount - tickStart);
            _spOutUpdateInProgressAppointments?.SendValue(false);
            _spOutUpdateSucceededAppointments?.SendValue(success);

            return success;
        }

        /// <summary>
        /// Sends the calendar in two forms: one packet with the clone of the full _Appointments
        /// list to the main calendar property, then one packet per channel holding only that
        /// channel's appointments. The per-channel lists are built from channel.Appointments again,
        /// not from _Appointments.
        /// </summary>
        private void SendAppointmentsToCalendar()
        {
            CalendarToEditorData editorData = new CalendarToEditorData() { IgnoreUserManagement = true };

            editorData.IsSimpleCalendarPacket = false;
            editorData.Sender = CalendarDataSender.enResourceOverview;
            editorData.Outputs = _ChannelListForCalendarEditor;
            // The packet gets a clone of _Appointments rather than the list itself.
            editorData.Appointments = (CalendarAppointmentList)_Appointments.Clone();

            _spInOutCalendar?.SendValue(editorData);


            // One failing channel or appointment is logged and the rest are still sent.
            foreach (Channel channel in _Property_Channels.Values)
            {
                try
                {
                    CalendarAppointmentList channelAppointments = new CalendarAppointmentList();

                    foreach (SimpleAppointment appointment in channel.Appointments)
                    {
                        try
                        {
                            CalendarAppointment calendarAppointment = new CalendarAppointment();

                            calendarAppointment.Name = appointment.Name;

                            calendarAppointment.Appointment.DevXpressAppointment.Subject = appointment.Subject;
                            calendarAppointment.Appointment.DevXpressAppointment.Description = appointment.Description;
                            calendarAppointment.Appointment.DevXpressAppointment.Start = appointment.Start;
                            calendarAppointment.Appointment.DevXpressAppointment.End = appointment.End;
                            calendarAppointment.Appointment.SendStartValue = true;
                            calendarAppointment.Appointment.SendEndValue = true;

                            calendarAppointment.Appointment.OutputId = channel.GUID;

                            channelAppointments.AddCandidate(calendarAppointment);
                        }
                        catch (Exception ex)
                        {
                            PrintMessageToDebugSp("SendAppointmentsToCalendar() exception adding appointment " + appointment.Name + " of channel " + channel.Name + ": " + ex.Message, true);
                        }
                    }

                    editorData = new CalendarToEditorData() { IgnoreUserManagement = true };

                    editorData.IsSimpleCalendarPacket = false;
                    editorData.Sender = CalendarDataSender.enResourceOverview;
                    editorData.Outputs = _ChannelListForCalendarEditor;
                    editorData.Appointments = channelAppointments;

                    // The target property is looked up by a name built from the channel name and a
                    // suffix; when none is found the packet is not sent.
                    Sydefen.Component.Definitions.Communication.SharedProperty channelAppointmentSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixCalendarEditor"));

                    channelAppointmentSp?.SendValue(editorData);
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp("SendAppointmentsToCalendar() exception processing channel " + channel.Name + ": " + ex.Message, true);
                }
            }
        }

        /// <summary>
        /// Rounds a timestamp key's minute down to its quarter-hour start (0, 15, 30 or 45), or
        /// returns -1 when the key does not parse.
        /// </summary>
        private int GetMinuteIndexFromKey(String key)
        {
            int ret = -1;

            List<int> minAxis = new List<int>() { 0, 15, 30, 45 };

            if (DateTime.TryParse(key, out var date))
            {
                // Searching from the top finds the largest start not above the minute; for example
                // minute 37 skips 45 and returns 30.
                for (int i = minAxis.Count - 1; i >= 0; i--)
                {
                    if (minAxis[i] <= date.Minute)
                    {
                        ret = minAxis[i];
                        break;
                    }
                }
            }

            return ret;
        }
        /// <summary>
        /// Returns the whole days between today's midnight and the key's timestamp, or -1 when the
        /// key does not parse.
        /// </summary>
        private int GetDayIndexFromKey(String key)
        {
            int ret = -1;

            if (DateTime.TryParse(key, out var date))
            {
                DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                TimeSpan timeSpan = date.Subtract(now);

                // TimeSpan.Days keeps only whole days, so tomorrow 14:00 gives 1 day 14 hours,
                // which becomes 1.
                ret = timeSpan.Days;
            }

            return ret;
        }

        /// <summary>
        /// Returns the key's hour, 0 to 23, or -1 when it does not parse.
        /// </summary>
        private int GetHourIndexFromKey(String key)
        {
            int ret = -1;

            if (DateTime.TryParse(key, out var date))
            {
                ret = date.Hour;
            }

            return ret;
        }

        /// <summary>
        /// Picks the forecast entries in a half-open window [start, end) and returns them sorted by
        /// time, with start set to midnight dayOffset days after today.
        /// </summary>
        private SortedDictionary<DateTime, long> GetForecastForDay(Dictionary<string, long> forecast, int dayOffset, int additionalDays, out DateTime start)
        {
            SortedDictionary<DateTime, long> ret = new SortedDictionary<DateTime, long>();

            start = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0).AddDays(dayOffset);
            // The window covers the day itself plus additionalDays more; for example dayOffset 1
            // and additionalDays 1 run from tomorrow 00:00 up to, but not including, 00:00 three
            // days from today.
            DateTime end = start.AddDays(additionalDays + 1);

            foreach (String key in forecast.Keys)
            {
                if (DateTime.TryParse(key, out DateTime dateTime))
                {
                    if (start <= dateTime && dateTime < end)
                    {
                        // Two keys that parse to the same instant make Add throw; UpdateCalendar
                        // catches this per day.
                        ret.Add(dateTime, forecast[key]);
                    }
                }
            }

            return ret;
        }

        public override bool ShowInDataPointListWindow()
        {
            return false; // no hardware input or output so no appearance in overview server input output overview list
        }

        /// <summary>
        /// Writes a message to the debug output and, when traceLog is set, also to the error trace
        /// with a "SunForecast: " prefix.
        /// </summary>
        private void PrintMessageToDebugSp(String message, Boolean traceLog = false, Boolean verboseOnly = false)
        {
            // Messages marked verboseOnly are dropped entirely, trace included, unless Verbose is
            // on.
            if (verboseOnly == false || Verbose == true)
            {
                String message2 = message;

                if (_spOutDebug != null)
                {
                    _spOutDebug.SendValue(message2);
                }

                if (traceLog == true)
                {
                    Sydefen.Definitions.SimpleTrace.Error($"SunForecast: {message}");
                }
            }
        }

        /// <summary>
        /// Persists one named piece of state as runtime values; the key selects what is stored, and
        /// a key matching none of the branches stores nothing.
        /// </summary>
        private void RuntimeValuesStore(string what)
        {
            // Stores a channel ID to Deactivated flag pair for every channel.
            if (what == "Deactivated")
            {
                SerializableIntBoolKeyValuePairList newDeactivatedList = new SerializableIntBoolKeyValuePairList();
                foreach (Channel channel in _Property_Channels.Values)
                {
                    newDeactivatedList.Add(new SerializableIntBoolKeyValuePair(new KeyValuePair<int, bool>(channel.ID, channel.Deactivated)));
                }

                SetRTValue("Deactivated", newDeactivatedList);
            }
            else if (what == "Appointments")
            {
                // Stores a clone of _Appointments, as SendAppointmentsToCalendar does.
                CalendarAppointmentList rtAppointments = (CalendarAppointmentList)_Appointments.Clone();
                SetRTValue("Appointments", rtAppointments);
            }
            else if (what == "DelayedPriceList")
            {
                EnergyPriceChannelList clone = null;

                // With no delayed price list, null is stored, and the valid date is stored in
                // either case.
                if (_delayedPriceImportList != null)
                {
                    clone = (EnergyPriceChannelList)_delayedPriceImportList.Clone();
                }

                SetRTValue("DelayedPriceList", clone);
                SetRTValue("DelayedPriceListValidDate", _delayedPriceImportValidDate);
            }
            else if (what == "FirstDataOfToday")
            {
                // Only stored with more than one entry; each entry becomes one "key;value" line,
                // and today's date is stored with it.
                if (OriginalValuesOfToday.Count > 1)
                {
                    List<String> tmp = new List<string>();

                    foreach (var obj in OriginalValuesOfToday)
                    {
                        tmp.Add(String.Format("{0};{1}", obj.Key, obj.Value));
                    }

                    SetRTValue("FirstDataOfToday", String.Join("\n", tmp));
                    SetRTValue("FirstDataOfTodayDate", DateTime.Now.Date);
                }
            }
            else if (what == "MeassuredValues")
            {
                SerializableStringDoubleKeyValuePairList tmp = new SerializableStringDoubleKeyValuePairList();

                foreach (var obj in MeassuredValues)
                {
                    tmp.Add(new SerializableStringDoubleKeyValuePair(new KeyValuePair<string, double>(obj.Key.ToString(), obj.Value)));
                }

                SetRTValue("MeassuredValues", tmp);
            }
            else if (what == "LastForecast")
            {
                // Nothing is stored until a forecast exists; the timestamp and the JSON form are
                // written together.
                if (_lastForecast != null)
                {
                    SetRTValue("LastForecastTimestamp", _LastUpdate);
                    SetRTValue("LastForecast", Serialize.ToJson(_lastForecast));
                }
            }
        }
    }
}

/*
 * Turns a BACnet schedule into calendar outputs and appointments for a calendar editor, and
 * handles shared-property requests that relinquish channels or write schedule settings to devices.
 * SendDataToDisplay gives each distinct schedule value a color and Guid stored on the channel, so
 * a value keeps the same output across calls. It then builds one weekly recurring appointment per
 * switching time, and fills the gaps before and after with the schedule default. The handlers look
 * up the target channel from the shared property's name and do nothing while the driver is not
 * activated. The start and end date handlers store one bound on the channel and then write the
 * whole effective period through WriteEffectivePeriod.
 */
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Compatibility;
using DevExpress.XtraScheduler.Xml;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Attributes;
using Sydefen.Component.Definitions.Attributes.Validation;
using Sydefen.Component.Definitions.CommandPackets.BacNetClientCommands;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Enumerations.BacNetClient;
using Sydefen.Component.Definitions.Export;
using Sydefen.Component.Definitions.Export.Enumerations;
using Sydefen.Component.Definitions.Result;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.BacNetClient;
using Sydefen.Definitions.Calendar;
using HelperFunctions = Sydefen.Definitions.BacNetClient.HelperFunctions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Drawing;
using System.IO.BACnet;
using System.IO.BACnet.Serialize;
using System.IO.BACnet.Storage;
using System.Linq;
using Sydefen.Utils.Conversion;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Component.Definitions.Hub;

namespace Sydefen.ComponentProvider.Components.BacNetClient
{
    public partial class BacNetClientComponent : SydefenComponent
    {
        /// <summary>
        /// Builds a sample schedule and passes it to SendDataToDisplay without a channel.
        /// </summary>
        private void TEST_SendScheduleDataToDisplay()
        {
            // The braces that follow only group the field assignments; they add no scope.
            BacnetScheduleData testScheduleData = new BacnetScheduleData();
            {
                testScheduleData.description = "example Schedule text";
                testScheduleData.effectivePeriod.start = new DateTime(2015, 3, 15);
                testScheduleData.effectivePeriod.end = new DateTime(2018, 4, 15);
                testScheduleData.instance = 7;
                testScheduleData.listOfObjectPropReferences = new List<Tuple<uint, BacnetObjectTypes, uint, BacnetPropertyIds>>();
                testScheduleData.listOfObjectPropReferences.Add(new Tuple<uint, BacnetObjectTypes, uint, BacnetPropertyIds>(1, BacnetObjectTypes.OBJECT_BINARY_OUTPUT, 2, BacnetPropertyIds.PROP_PRESENT_VALUE));
                testScheduleData.listOfObjectPropReferences.Add(new Tuple<uint, BacnetObjectTypes, uint, BacnetPropertyIds>(1, BacnetObjectTypes.OBJECT_BINARY_OUTPUT, 7, BacnetPropertyIds.PROP_PRESENT_VALUE));
                testScheduleData.objectName = "scheduleName";
                testScheduleData.presentValue = new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_BOOLEAN, false);
                testScheduleData.scheduleDefaultValue = new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_BOOLEAN, false);

                // Only slots 0 and 3 get entries, which SendDataToDisplay maps to Monday and
                // Thursday. The other five days stay null and each becomes one all-day default
                // appointment.
                testScheduleData.weeklySchedule[0] = new List<Tuple<TimeSpan, object>>();
                testScheduleData.weeklySchedule[0].Add(new Tuple<TimeSpan, object>(new TimeSpan(8, 30, 00), true));
                testScheduleData.weeklySchedule[0].Add(new Tuple<TimeSpan, object>(new TimeSpan(18, 30, 00), false));
                // Thursday's four switching times give three value blocks that end at the next
                // time, a last block that runs to midnight, and an automatic default block from
                // 00:00 to 08:30.
                testScheduleData.weeklySchedule[3] = new List<Tuple<TimeSpan, object>>();
                testScheduleData.weeklySchedule[3].Add(new Tuple<TimeSpan, object>(new TimeSpan(8, 30, 00), true));
                testScheduleData.weeklySchedule[3].Add(new Tuple<TimeSpan, object>(new TimeSpan(15, 45, 00), false));
                testScheduleData.weeklySchedule[3].Add(new Tuple<TimeSpan, object>(new TimeSpan(18, 00, 00), true));
                testScheduleData.weeklySchedule[3].Add(new Tuple<TimeSpan, object>(new TimeSpan(22, 22, 00), false));
            }
            SendDataToDisplay(null, testScheduleData);
        }

        /// <summary>
        /// Makes calendar outputs from the channel's value-to-color map, and weekly recurring
        /// appointments from the weekly schedule. It sends a plain-text summary and a
        /// CalendarToEditorData packet to two shared properties named after the channel.
        /// IsSimpleCalendarPacket is only copied into the packet. An exception in one schedule
        /// entry is logged and that entry is skipped. An exception anywhere else is logged, and
        /// nothing more is sent.
        /// </summary>
        private void SendDataToDisplay(BacNetClientChannel channel, BacnetScheduleData scheduleData, bool IsSimpleCalendarPacket = false)
        {
            // Serializes calls, so two calls cannot add to the channel's color and Guid maps at
            // the same time.
            lock (testLock)
            {
                try
                {
                    // Every appointment is created as a pattern, and ApplyRecurrenceInfo then
                    // makes it recur weekly.
                    AppointmentType appointmentType = AppointmentType.Pattern;

                    CalendarAppointmentList appointments = new CalendarAppointmentList();
                    CalendarOutputList outputs = new CalendarOutputList();


                    //////////////////// Text representation

                    List<string> strList = new List<string>();

                    // Formatted now but appended only near the end, after the per-day lines, so
                    // the summary lists the references last.
                    List<string> objectReferences = new List<string>();
                    if (scheduleData.listOfObjectPropReferences != null)
                    {
                        foreach (var pReference in scheduleData.listOfObjectPropReferences)
                        {
                            objectReferences.Add(string.Format("Device {0} - {1}:{2} ({3})", pReference.Item1, pReference.Item2, pReference.Item3, pReference.Item4));
                        }
                    }

                    Random RG = new Random();

                    // The "default" and "unknown" keys are made once per channel with fixed grey
                    // colors. Later runs reuse them, so the default output's Guid stays stable.
                    if (!channel.Scheduling_ValuesOutputColors.ContainsKey("default"))
                    {
                        Color cTemp = Color.FromArgb(200, 200, 200);
                        System.Windows.Media.Color mediaColor = System.Windows.Media.Color.FromArgb(cTemp.A, cTemp.R, cTemp.G, cTemp.B);
                        channel.Scheduling_ValuesOutputColors.Add("default", mediaColor);
                        channel.Scheduling_ValuesOutputGuids.Add("default", Guid.NewGuid());
                    }
                    if (!channel.Scheduling_ValuesOutputColors.ContainsKey("unknown"))
                    {
                        Color cTemp = Color.FromArgb(180, 180, 180);
                        System.Windows.Media.Color mediaColor = System.Windows.Media.Color.FromArgb(cTemp.A, cTemp.R, cTemp.G, cTemp.B);
                        channel.Scheduling_ValuesOutputColors.Add("unknown", mediaColor);
                        channel.Scheduling_ValuesOutputGuids.Add("unknown", Guid.NewGuid());
                    }
                    // First pass: registers a color and Guid for each value not seen before. This
                    // must finish before the appointment loop, which reads the Guid of every value
                    // from the map.
                    for (int i = 0; i <= 6; ++i)
                    {
                        if (scheduleData.weeklySchedule[i] != null)
                        {
                            foreach (var dataTuple in scheduleData.weeklySchedule[i])
                            {
                                // A null value becomes the string "null" so that it can be a
                                // dictionary key. Strings are trimmed so that "on" and " on "
                                // share one output. The appointment loop applies the same
                                // normalization, so its Guid lookups match these keys.
                                object eventValue = (dataTuple.Item2 != null) ? dataTuple.Item2 : "null";
                                if (eventValue.GetType() == typeof(string))
                                {
                                    eventValue = ((string)eventValue).Trim();
                                }
                                bool isPresent = false;
                                if (channel.Scheduling_ValuesOutputColors.ContainsKey(eventValue))
                                {
                                    isPresent = true;
                                }
                                if (!isPresent)
                                {
                                    // Colors and Guids are added together. This keeps both maps
                                    // with the same keys, which the output loop below relies on
                                    // when it indexes the Guid map by the color map's keys.
                                    channel.Scheduling_ValuesOutputColors.Add(eventValue, GetRandomColor(RG));
                                    channel.Scheduling_ValuesOutputGuids.Add(eventValue, Guid.NewGuid());
                                }

                            }
                        }
                    }

                    // One output is published for every value the channel has ever seen, not just
                    // the values in this schedule, together with "default" and "unknown".
                    foreach (var val in channel.Scheduling_ValuesOutputColors.Keys)
                    {
                        CalendarOutput co = new CalendarOutput();
                        co.ID = channel.Scheduling_ValuesOutputGuids[val];
                        co.Name = string.Format("Dummy for value {0}", val);
                        co.OutputColor = channel.Scheduling_ValuesOutputColors[val];
                        outputs.AddCandidate(co);
                    }


                    strList.Add(string.Format("Valid from {0} to {1}", scheduleData.effectivePeriod.start, scheduleData.effectivePeriod.end));

                    DateTime currentWeekMondayDate = DateTime.Now.Date;
                    int MonToSundayModifier = (int)DateTime.Now.DayOfWeek - 1;
                    if (MonToSundayModifier < 0)
                    {
                        MonToSundayModifier = 6;
                    }
                    currentWeekMondayDate = currentWeekMondayDate.AddDays(-MonToSundayModifier);


                    // Slot i of weeklySchedule is read as Monday-first: i = 0 gives Monday
                    // (DayOfWeek 1), i = 5 gives Saturday (6), and i = 6 gives Sunday (DayOfWeek
                    // 0).
                    for (int i = 0; i <= 6; ++i)
                    {
                        System.DayOfWeek dayOfWeek;
                        if (i != 6)
                        {
                            dayOfWeek = (System.DayOfWeek)(i + 1);
                        }
                        else
                        {
                            dayOfWeek = System.DayOfWeek.Sunday;
                        }


                        // Converts the .NET day into the scheduler's WeekDays flag, which
                        // ApplyRecurrenceInfo uses to pick the day the appointment repeats on.
                        WeekDays weekday = WeekDays.Monday;
                        switch (dayOfWeek)
                        {
                            case System.DayOfWeek.Monday:
                                weekday = WeekDays.Monday;
                                break;
                            case System.DayOfWeek.Tuesday:
                                weekday = WeekDays.Tuesday;
                                break;
                            case System.DayOfWeek.Wednesday:
                                weekday = WeekDays.Wednesday;
                                break;
                            case System.DayOfWeek.Thursday:
                                weekday = WeekDays.Thursday;
                                break;
                            case System.DayOfWeek.Friday:
                                weekday = WeekDays.Friday;
                                break;
                            case System.DayOfWeek.Saturday:
                                weekday = WeekDays.Saturday;
                                break;
                            case System.DayOfWeek.Sunday:
                                weekday = WeekDays.Sunday;
                                break;
                        }



                        strList.Add(string.Format("{0} Schedules:", dayOfWeek));

                        if (scheduleData.weeklySchedule[i] != null)
                        {
                            // Sorting by time lets each entry end where the next one starts. Two
                            // entries with the same time make Add throw here, outside the
                            // per-entry try, so the outer handler logs the error and nothing is
                            // sent for the whole schedule.
                            SortedDictionary<TimeSpan, object> tmpSchedulesForDay = new SortedDictionary<TimeSpan, object>();
                            foreach (var dataTuple in scheduleData.weeklySchedule[i])
                            {
                                tmpSchedulesForDay.Add(dataTuple.Item1, dataTuple.Item2);
                            }

                            List<Tuple<TimeSpan, object>> tupleList = new List<Tuple<TimeSpan, object>>();
                            foreach (var key in tmpSchedulesForDay.Keys)
                            {
                                tupleList.Add(new Tuple<TimeSpan, object>(key, tmpSchedulesForDay[key]));
                            }

                            // Each entry becomes an appointment from its own time to the next
                            // entry's time, or to midnight for the last one.
                            for (int k = 0; k < tupleList.Count; ++k)
                            {
                                try
                                {
                                    var dataTuple = tupleList[k];
                                    var time = dataTuple.Item1;
                                    object eventValue = (dataTuple.Item2 != null) ? dataTuple.Item2 : "null";
                                    if (eventValue.GetType() == typeof(string))
                                    {
                                        eventValue = ((string)eventValue).Trim();
                                    }
                                    strList.Add(string.Format("{0} -> {1}", time, eventValue));

                                    // Every appointment is placed on the effective start date,
                                    // whatever the weekday. The weekday comes only from the
                                    // recurrence set below.
                                    DateTime dt = scheduleData.effectivePeriod.start.Date;
                                    dt = dt.Add(time);

                                    DateTime start = dt.Date;
                                    // Adding TotalMinutes keeps fractional minutes, so seconds
                                    // survive in start. ApplyRecurrenceInfo, however, uses only
                                    // hour and minute.
                                    start = start.AddMinutes(time.TotalMinutes);
                                    DateTime end = dt.Date.AddDays(1);

                                    // For the last entry, defaulEnd stays at midnight after the
                                    // start date. Example: with Monday 08:30 true and 18:30 false,
                                    // the first entry gets 08:30 to 18:30 and the second gets
                                    // 18:30 to midnight.
                                    DateTime defaulEnd = scheduleData.effectivePeriod.start.Date.AddDays(1);


                                    if ((k + 1) < tupleList.Count)
                                    {
                                        defaulEnd = start.Date.Add(tupleList[k + 1].Item1);
                                    }

                                    string appointmentLabel = string.Format("{0} schedule {1}", dayOfWeek, k);


                                    ExtendedAppointment eApp = new ExtendedAppointment(appointmentLabel, StaticAppointmentFactory.CreateAppointment(appointmentType, start, defaulEnd, string.Format("SetValue = {0}", eventValue)));

                                    eApp.DevXpressAppointment.Description = string.Format("{0}", eventValue);
                                    ApplyRecurrenceInfo(eApp, scheduleData.effectivePeriod, start, defaulEnd, weekday);

                                    // The Guid links the appointment to the output registered for
                                    // this value in the first pass, so the appointment takes that
                                    // value's color.
                                    CalendarAppointment ca = new CalendarAppointment(appointmentLabel, eApp, true, false, channel.Scheduling_ValuesOutputGuids[eventValue], "", "", "");

                                    appointments.AddCandidate(ca);

                                    // If the first switching time is after midnight, a
                                    // default-valued block covers 00:00 up to it. With a first
                                    // entry at 08:30, this adds 00:00 to 08:30 using the "default"
                                    // output.
                                    if (k == 0 && start != start.Date)
                                    {
                                        appointmentLabel = string.Format("{0} schedule _auto_daystart_", dayOfWeek);
                                        eApp = new ExtendedAppointment(appointmentLabel, StaticAppointmentFactory.CreateAppointment(appointmentType, start.Date, start, string.Format("SetValue(Default) = {0}", scheduleData.scheduleDefaultValue)));
                                        eApp.DevXpressAppointment.Description = string.Format("{0}", scheduleData.scheduleDefaultValue);
                                        ApplyRecurrenceInfo(eApp, scheduleData.effectivePeriod, start.Date, start, weekday);
                                        ca = new CalendarAppointment(appointmentLabel, eApp, true, false, channel.Scheduling_ValuesOutputGuids["default"], "", "", "");
                                        appointments.AddCandidate(ca);
                                    }
                                    // Adds a default-valued block from the last entry's end to
                                    // midnight when the two differ. This check compares k with the
                                    // count of the unsorted source list, not with tupleList.
                                    if (k == scheduleData.weeklySchedule[i].Count - 1 && defaulEnd != end)
                                    {
                                        appointmentLabel = string.Format("{0} schedule _auto_dayend_", dayOfWeek);
                                        eApp = new ExtendedAppointment(appointmentLabel, StaticAppointmentFactory.CreateAppointment(appointmentType, defaulEnd, end, string.Format("SetValue(Default) = {0}", scheduleData.scheduleDefaultValue)));
                                        eApp.DevXpressAppointment.Description = string.Format("{0}", scheduleData.scheduleDefaultValue);
                                        ApplyRecurrenceInfo(eApp, scheduleData.effectivePeriod, defaulEnd, end, weekday);
                                        ca = new CalendarAppointment(appointmentLabel, eApp, true, false, channel.Scheduling_ValuesOutputGuids["default"], "", "", "");
                                        appointments.AddCandidate(ca);
                                    }
                                }
                                catch (Exception e)
                                {
                                    // Logs the day slot and the sorted index, and goes on with the
                                    // next entry of the same day.
                                    PrintRuntimeDebugMessage(string.Format("SendDataToDisplay() Exception processing day {0}, ScheduleData nr {1}: ", i , k) + e.Message);
                                }
                            }
                        }
                        else
                        {

                            // A day with no entry list gets a single default appointment for the
                            // whole day, from midnight to midnight.
                            string appointmentLabel = string.Format("{0} default schedule", dayOfWeek);
                            DateTime start = scheduleData.effectivePeriod.start.Date;




                            DateTime defaulEnd = start.AddDays(1);

                            ExtendedAppointment eApp = new ExtendedAppointment(appointmentLabel, StaticAppointmentFactory.CreateAppointment(appointmentType, start, defaulEnd, string.Format("SetValue(Default) = {0}", scheduleData.scheduleDefaultValue)));
                            eApp.DevXpressAppointment.Description = string.Format("{0}", scheduleData.scheduleDefaultValue);
                            ApplyRecurrenceInfo(eApp, scheduleData.effectivePeriod, start, defaulEnd, weekday);

                            CalendarAppointment ca = new CalendarAppointment(appointmentLabel, eApp, true, false, channel.Scheduling_ValuesOutputGuids["default"], "", "", "");

                            appointments.AddCandidate(ca);

                        }
                    }

                    if (scheduleData.listOfObjectPropReferences != null)
                    {
                        strList.Add("Object References:");
                        strList.AddRange(objectReferences);
                    }

                    // The summary lines are joined with CRLF. The null-conditional means nothing
                    // is sent if no shared property has the derived name.
                    SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "DynSpTextRepresentation"))?.SendValue(string.Join("\r\n", strList));

                    // IgnoreUserManagement is set to true for this packet.
                    CalendarToEditorData calendarToEditorData = new CalendarToEditorData() { IgnoreUserManagement = true };
                    calendarToEditorData.IsSimpleCalendarPacket = IsSimpleCalendarPacket;
                    calendarToEditorData.Sender = CalendarDataSender.BacNet;

                    calendarToEditorData.Outputs = outputs;
                    // The packet gets a clone of the appointment list rather than the working
                    // list.
                    calendarToEditorData.Appointments = (CalendarAppointmentList)appointments.Clone();

                    SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "SpSuffixCalendarEditor"))?.SendValue(calendarToEditorData);


                }
                catch (Exception e)
                {
                    PrintRuntimeDebugMessage("SendDataToDisplay() Exception: " + e.Message);
                }
            }
        }


        /// <summary>
        /// Makes an appointment repeat weekly on the given weekday, from the effective period's
        /// start date to its end date. The recurrence start and end are those dates with the hour
        /// and minute of start and end; seconds are dropped. An end at midnight therefore gives
        /// 00:00 on the effective end date. The recurrence is also stored as XML on the extended
        /// appointment.
        /// </summary>
        private void ApplyRecurrenceInfo(ExtendedAppointment extApp, DateRange effectivePeriod, DateTime start, DateTime end, WeekDays weekdays)
        {
            extApp.DevXpressAppointment.RecurrenceInfo.Type = DevExpress.XtraScheduler.RecurrenceType.Weekly;
            extApp.DevXpressAppointment.RecurrenceInfo.Range = DevExpress.XtraScheduler.RecurrenceRange.EndByDate;
            extApp.DevXpressAppointment.RecurrenceInfo.Start = effectivePeriod.start.Date.AddHours(start.Hour).AddMinutes(start.Minute);
            extApp.DevXpressAppointment.RecurrenceInfo.End = effectivePeriod.end.Date.AddHours(end.Hour).AddMinutes(end.Minute);
            extApp.DevXpressAppointment.RecurrenceInfo.OccurrenceCount = 1;
            extApp.DevXpressAppointment.RecurrenceInfo.WeekDays = weekdays;
            // Must run last, so that the XML holds every recurrence field set above.
            extApp.ReccurrenceInfoXml = extApp.DevXpressAppointment.RecurrenceInfo.ToXml();
        }

        /// <summary>
        /// Picks random red, green and blue bytes for a value that has no color yet. The color is
        /// opaque because the alpha of the System.Drawing color is carried into the WPF color.
        /// </summary>
        private System.Windows.Media.Color GetRandomColor(Random rnd)
        {
            byte r, g, b;
            r = (byte)rnd.Next(0, 255);
            g = (byte)rnd.Next(0, 255);
            b = (byte)rnd.Next(0, 255);

            Color c = Color.FromArgb(r, g, b);
            return System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B);
        }

        /// <summary>
        /// Non-commandable object types are skipped entirely. For commandable types, the command at
        /// the channel's write priority is relinquished. Then the cached value and limit flag are
        /// cleared, and null is sent to the value, text and limit shared properties.
        /// </summary>
        private void Relinquish(BacNetClientChannel channel)
        {
            var isCommandable = CommonHelperFunctions.ObjectTypeCommandable(channel.ObjectType);
            if (isCommandable)
            {
                uint writePriority = GetWritePriority(channel);
                RelinquishBacnetValue(channel.DeviceID, new BacnetObjectId(channel.ObjectType, channel.ObjectInstance), writePriority);
                channel.LastValue = null;
                channel.LimitExceeded = false;
                SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "DynSpValue"))?.SendValue(null);
                SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "DynSpTextRepresentation"))?.SendValue(null);
                SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "DynSpLimitExceeded"))?.SendValue(null);
            }
        }

        /// <summary>
        /// Only numeric values are accepted. The value is converted to Int32 and then to UInt32, so
        /// a negative number makes Convert.ToUInt32 throw OverflowException.
        /// </summary>
        private void SPHandler_DebugDevId(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                DeviceToDebug = Convert.ToUInt32(SydefenValueConverter.ConvertToInt32(value));
            }
        }

        /// <summary>
        /// The incoming value is ignored. Any write to this property relinquishes every channel.
        /// </summary>
        private void SPHandler_RelinquishAll(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;
            }

            foreach (BacNetClientChannel channel in _Property_Channels.Values)
            {
                Relinquish(channel);
            }
        }
        private void SPHandler_RelinquishDevice(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;
            }
            // The device id is read from the shared property's name. A result of -1 means no id
            // was found, and no channel is touched.
            var id = HelperFunctions.GetDeviceIdFromSpName(sharedProperty.Name, "SpNameSuffixDeviceRelinquisch");
            if (id != -1)
            {
                foreach (BacNetClientChannel channel in _Property_Channels.Values)
                {
                    if (id == channel.DeviceID)
                    {
                        Relinquish(channel);
                    }
                }
            }
        }

        private void SPHandler_Relinquish(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;
            }

            // The channel name is read from the shared property's name. Both the name-to-id map
            // and the channel collection are checked, so a stale name or id is ignored.
            var ChannelName = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "DynSpRelinquish");
            if (_channelMapNameToId.ContainsKey(ChannelName))
            {
                if (_Property_Channels.Contains(_channelMapNameToId[ChannelName]))
                {
                    var channel = _Property_Channels[_channelMapNameToId[ChannelName]];
                    Relinquish(channel);
                }
            }
        }

        /// <summary>
        /// Writes the schedule default value of the channel's schedule object to the device, and
        /// calls UpdateChannel only when the write reports success. Any exception, from parsing or
        /// from the write, ends the handler silently.
        /// </summary>
        private void SPHandler_ScheduleDefaultValue(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;
            }

            var ChannelName = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "SpSuffixScheduleDefaultValue");
            if (_channelMapNameToId.ContainsKey(ChannelName))
            {
                if (_Property_Channels.Contains(_channelMapNameToId[ChannelName]))
                {
                    var channel = _Property_Channels[_channelMapNameToId[ChannelName]];
                    try
                    {
                        var valueList = new BacnetValue[1];
                        {
                            // Null is written as a null BacnetValue. Any other value is turned
                            // into a string and parsed using the channel's ScheduleType as the
                            // application tag.
                            if (value == null)
                            {
                                valueList[0] = new BacnetValue(null);
                            }
                            else
                            {
                                valueList[0] = Property.DeserializeValue(value.ToString(), (BacnetApplicationTags)channel.ScheduleType);
                            }
                        }
                        if (_client.WritePropertyRequest(DeviceAddr(channel.DeviceID), new BacnetObjectId(channel.ObjectType, channel.ObjectInstance),
                            BacnetPropertyIds.PROP_SCHEDULE_DEFAULT,
                            valueList))
                        {
                            UpdateChannel(channel);
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Accepts a DateTime, or a string that is either "always" (any case) or something
        /// DateTime.TryParse can read in the current culture. Null, unparseable strings and other
        /// types change nothing.
        /// </summary>
        private void SPHandler_ScheduleStartDate(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;
            }

            var ChannelName = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "SpSuffixScheduleStartDate");
            if (_channelMapNameToId.ContainsKey(ChannelName))
            {
                if (_Property_Channels.Contains(_channelMapNameToId[ChannelName]))
                {
                    var channel = _Property_Channels[_channelMapNameToId[ChannelName]];
                    if (value != null)
                    {
                        DateTime? dt = null;
                        if (value.GetType() == typeof(DateTime))
                        {
                            dt = (DateTime)value;
                        }
                        else if (SydefenValueChecker.IsString(value))
                        {
                            string sRepresentation = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                            if (sRepresentation.ToLower().Equals("always"))
                            {
                                // "always" is stored as DateTime with zero ticks, the smallest
                                // DateTime value.
                                dt = new DateTime(0);
                            }
                            else
                            {
                                if (DateTime.TryParse(sRepresentation, out DateTime refDt))
                                {
                                    dt = refDt;
                                }
                            }
                        }


                        if (dt != null)
                        {
                            channel.ScheduleEffectivePeriodStart = dt.Value;
                            // The whole stored period is written, so the end date kept on the
                            // channel is sent again along with the new start date.
                            WriteEffectivePeriod(channel);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same rules as the start date handler, but this one sets the end of the effective period.
        /// </summary>
        private void SPHandler_ScheduleEndDate(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;
            }

            var ChannelName = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "SpSuffixScheduleEndDate");
            if (_channelMapNameToId.ContainsKey(ChannelName))
            {
                if (_Property_Channels.Contains(_channelMapNameToId[ChannelName]))
                {
                    var channel = _Property_Channels[_channelMapNameToId[ChannelName]];
                    if (value != null)
                    {
                        DateTime? dt = null;
                        if (value.GetType() == typeof(DateTime))
                        {
                            dt = (DateTime)value;
                        }
                        else if (SydefenValueChecker.IsString(value))
                        {
                            string sRepresentation = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                            if (sRepresentation.ToLower().Equals("always"))
                            {
                                dt = new DateTime(0);
                            }
                            else
                            {
                                if (DateTime.TryParse(sRepresentation, out DateTime refDt))
                                {
                                    dt = refDt;
                                }
                            }
                        }


                        if (dt != null)
                        {
                            channel.ScheduleEffectivePeriodEnd = dt.Value;
                            // The whole stored period is written, so the start date kept on the
                            // channel is sent again along with the new end date.
                            WriteEffectivePeriod(channel);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Encodes the channel's stored start and end dates as a BACnet date range. It sends them
        /// in a confirmed WriteProperty for the effective period, and calls UpdateChannel only when
        /// the request reports success. It does nothing when there is no client.
        /// </summary>
        private void WriteEffectivePeriod(BacNetClientChannel channel)
        {
            if (_client == null)
            {
                return;
            }
            EncodeBuffer buffer = _client.GetEncodeBuffer(0);

            // The two application dates must sit between the opening and closing date-range tags,
            // start first and then end.
            ASN1.encode_opening_tag(buffer, (byte)BacnetOpeningAndClosingTags.TAG_DATE_RANGE);
            ASN1.encode_application_date(buffer, channel.ScheduleEffectivePeriodStart);
            ASN1.encode_application_date(buffer, channel.ScheduleEffectivePeriodEnd);
            ASN1.encode_closing_tag(buffer, (byte)BacnetOpeningAndClosingTags.TAG_DATE_RANGE);

            // The encode buffer can be longer than the encoded data. Cutting it to offset sends
            // only the bytes that were written.
            Array.Resize(ref buffer.buffer, buffer.offset);
            var rawEncodedBytes = buffer.buffer;


            if (_client.RawEncodedDecodedPropertyConfirmedRequest(DeviceAddr(channel.DeviceID), new BacnetObjectId(channel.ObjectType, channel.ObjectInstance),
                    BacnetPropertyIds.PROP_EFFECTIVE_PERIOD, BacnetConfirmedServices.SERVICE_CONFIRMED_WRITE_PROPERTY, ref rawEncodedBytes))
            {
                UpdateChannel(channel);
            }
        }
    }
}

/*
 * Turns values arriving on shared properties into BACnet writes and file transfers, and relays
 * channel values to and from an MQTT driver-connect link. Each handler except the display,
 * cyclic-check and on/off ones returns at once while _DriverActivated is false, and the channel
 * handlers find their channel by stripping a suffix from the property name and checking it in
 * _channelMapNameToId and _Property_Channels. Present-value writes go through WriteToBacnetServer,
 * which converts and clamps the value, picks a priority with GetWritePriority and sends it through
 * WriteScalarValue. File reads and writes share the one _FilePosition field, so a position must
 * arrive through SPHandler_FilePositionReceived before either can run. SPHandler_DriverOnOff flips
 * _DriverActivated and starts initialisation or cleanup on a background task.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Attributes;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.BacNetClient;
using Sydefen.Definitions.Calendar;
using HelperFunctions = Sydefen.Definitions.BacNetClient.HelperFunctions;
using Sydefen.Definitions.Common;
using CommonHelperFunctions = Sydefen.Definitions.BacNet.CommonHelperFunctions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Interfaces;
using Sydefen.Utils.Conversion;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using System.Xml.Serialization;
using DevExpress.XtraScheduler;

namespace Sydefen.ComponentProvider.Components.BacNetClient
{
    public partial class BacNetClientComponent : SydefenComponent
    {
        /// <summary>
        /// Builds a BACnet weekly schedule from calendar-editor data and writes it to the channel's
        /// PROP_WEEKLY_SCHEDULE as raw encoded bytes, then calls UpdateChannel only if the device
        /// confirmed the write. An unknown channel name is ignored without a message.
        /// </summary>
        private void SPHandler_CalendarEditor(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;   /* exit if driver not activated */
            }
            // The suffix key passed here must match the one used when the shared property was
            // named, or the lookup below finds no channel and the value is dropped.
            string channelname = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "SpSuffixCalendarEditor");

            if (_channelMapNameToId.ContainsKey(channelname) && _Property_Channels.Contains(_channelMapNameToId[channelname]))
            {
                BacNetClientChannel channel = _Property_Channels[_channelMapNameToId[channelname]];
                // The direct cast means a value of any other type throws here, and nothing in this
                // method catches it.
                CalendarToEditorData calendarToEditorData = (CalendarToEditorData)value;

                // One bucket per weekday, keyed by start time of day, so each day's entries come
                // out in ascending time order, which is the order the time-value pairs are
                // encoded. For example, appointments at 18:00 and 07:30 on Monday are written as
                // 07:30 first, then 18:00.
                Dictionary<WeekDays, SortedDictionary<TimeSpan, CalendarAppointment>> weekDaysAppointments = new Dictionary<WeekDays, SortedDictionary<TimeSpan, CalendarAppointment>>();

                foreach (CalendarAppointment calendarAppointment in calendarToEditorData.Appointments.Values)
                {
                    // Only recurring pattern appointments take part; any other appointment type is
                    // left out of the schedule.
                    if (calendarAppointment.Appointment.DevXpressAppointment.Type == AppointmentType.Pattern)
                    {
                        // The recurrence is rebuilt from the stored XML before WeekDays is read,
                        // so the day mask comes from the saved recurrence rather than from
                        // whatever the DevExpress appointment currently holds.
                        calendarAppointment.Appointment.DevXpressAppointment.RecurrenceInfo.FromXml(calendarAppointment.Appointment.ReccurrenceInfoXml);

                        // Appointments bound to the output stored under the "default" key are
                        // skipped; the cast expects Scheduling_ValuesOutputGuids to be a
                        // Dictionary<object, Guid> holding that key, or the lookup throws.
                        if (!calendarAppointment.Appointment.OutputId.Equals(((System.Collections.Generic.Dictionary<object, Guid>)channel.Scheduling_ValuesOutputGuids)["default"]))
                        {
                            WeekDays weekDays = calendarAppointment.Appointment.DevXpressAppointment.RecurrenceInfo.WeekDays;
                            // A pattern spanning several days, such as Monday plus Tuesday, is
                            // placed in the bucket of each single day it contains, so the per-day
                            // lookup further down reads it. For the same day and start time, the
                            // later appointment replaces the earlier one.
                            foreach (WeekDays day in new WeekDays[] { WeekDays.Monday, WeekDays.Tuesday, WeekDays.Wednesday, WeekDays.Thursday, WeekDays.Friday, WeekDays.Saturday, WeekDays.Sunday })
                            {
                                // Bitmask test: with a mask of Monday|Wednesday, Tuesday AND the
                                // mask gives zero, which is not Tuesday, so Tuesday is skipped.
                                if ((weekDays & day) != day)
                                {
                                    continue;
                                }
                                if (!weekDaysAppointments.ContainsKey(day))
                                {
                                    weekDaysAppointments.Add(day, new SortedDictionary<TimeSpan, CalendarAppointment>());
                                }
                                weekDaysAppointments[day][calendarAppointment.Appointment.DevXpressAppointment.Start.TimeOfDay] = calendarAppointment;
                            }
                        }
                    }
                }

                // The encode buffer comes from the client and is filled from offset 0; its length
                // is trimmed to the bytes actually written before sending.
                System.IO.BACnet.Serialize.EncodeBuffer buffer = _client.GetEncodeBuffer(0);

                // Context tag 3 wraps the whole weekly-schedule value; the matching closing tag
                // after the day loop ends it.
                System.IO.BACnet.Serialize.ASN1.encode_opening_tag(buffer, 3);

                // This list fixes the encoding order, Monday first and Sunday last, which is the
                // order in which the device reads the seven day entries; reordering it shifts
                // every day's schedule.
                List<WeekDays> listWeekDay = new List<WeekDays>();
                listWeekDay.Add(WeekDays.Monday);
                listWeekDay.Add(WeekDays.Tuesday);
                listWeekDay.Add(WeekDays.Wednesday);
                listWeekDay.Add(WeekDays.Thursday);
                listWeekDay.Add(WeekDays.Friday);
                listWeekDay.Add(WeekDays.Saturday);
                listWeekDay.Add(WeekDays.Sunday);

                foreach (WeekDays weekday in listWeekDay)
                {
                    // Every day gets an opening and closing tag 0 even with no appointments, so
                    // the encoded array always has seven entries and each stays in its position.
                    System.IO.BACnet.Serialize.ASN1.encode_opening_tag(buffer, 0); // day open 

                    if (weekDaysAppointments.ContainsKey(weekday))
                    {
                        foreach (CalendarAppointment calendarAppointment in weekDaysAppointments[weekday].Values)
                        {
                            // Only the time of day of Start is used; its date part is dropped.
                            string timeString = calendarAppointment.Appointment.DevXpressAppointment.Start.ToString("HH:mm:ss");
                            // The appointment's Description carries the value to be scheduled at
                            // that time.
                            string valueString = calendarAppointment.Appointment.DevXpressAppointment.Description;

                            System.IO.BACnet.BacnetValue bacnetValueTime = System.IO.BACnet.Storage.Property.DeserializeValue(timeString, BacnetApplicationTags.BACNET_APPLICATION_TAG_TIME);
                            System.IO.BACnet.BacnetValue bacnetValueValue;
                            // An empty description, or one containing "null" or "unknown" in any
                            // letter case, becomes a BACnet null value. Because Contains is used,
                            // a text such as "Unknown state" also counts.
                            if (string.IsNullOrEmpty(valueString) || valueString.ToLower().Contains("null") || valueString.ToLower().Contains("unknown"))
                            {
                                bacnetValueValue = new System.IO.BACnet.BacnetValue(null);
                            }
                            else
                            {
                                // The channel's ScheduleType is cast through int to an application
                                // tag, and the description text is parsed as that type.
                                bacnetValueValue = System.IO.BACnet.Storage.Property.DeserializeValue(valueString, (BacnetApplicationTags)(int)channel.ScheduleType);
                            }

                            // Each entry is written as a time followed by its value, and that pair
                            // order must be kept for the schedule to decode.
                            System.IO.BACnet.Serialize.ASN1.bacapp_encode_application_data(buffer, bacnetValueTime);
                            System.IO.BACnet.Serialize.ASN1.bacapp_encode_application_data(buffer, bacnetValueValue);
                        }
                    }

                    System.IO.BACnet.Serialize.ASN1.encode_closing_tag(buffer, 0); // day close
                }

                System.IO.BACnet.Serialize.ASN1.encode_closing_tag(buffer, 3);

                // Resizing to buffer.offset cuts the array down to the encoded bytes, so unused
                // capacity past the data is not sent with the request.
                System.Array.Resize(ref buffer.buffer, buffer.offset);
                byte[] buf = buffer.buffer;
                // Sends the prebuilt bytes as a confirmed WriteProperty; buf is passed by
                // reference to the client call.
                bool ret = _client.RawEncodedDecodedPropertyConfirmedRequest(
                    DeviceAddr(channel.DeviceID), new System.IO.BACnet.BacnetObjectId(channel.ObjectType, channel.ObjectInstance),
                    BacnetPropertyIds.PROP_WEEKLY_SCHEDULE, System.IO.BACnet.BacnetConfirmedServices.SERVICE_CONFIRMED_WRITE_PROPERTY,
                    ref buf);

                if (ret)
                {
                    UpdateChannel(channel);
                }
            }
        }

        /// <summary>
        /// Handles a value written to a channel's value property: it is queued for
        /// _handleValuesFromNetQueue and also forwarded to driver gateways.
        /// </summary>
        private void SPHandler_ValueChannelReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;   /* exit if driver not activated */
            }
            string channelname = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "DynSpValue");
            if (_channelMapNameToId.ContainsKey(channelname) && _Property_Channels.Contains(_channelMapNameToId[channelname]))
            {
                BacNetClientChannel channel = _Property_Channels[_channelMapNameToId[channelname]];
                // The null-conditional call skips queueing when the queue does not exist, but the
                // gateway forwarding on the next line still runs.
                _handleValuesFromNetQueue?.Enqueue(new HandleValueFromNetData(channel, value));
                SendValueToDriverGateways(channel, value);
            }
        }

        /// <summary>
        /// Any value arriving on the trend-log-clear property triggers the clear; the value itself
        /// is not read, and channels that are not trend logs are ignored.
        /// </summary>
        private void SPHandler_TrendLogClear(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;   /* exit if driver not activated */
            }
            string channelname = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "SpNameSuffixTrendlogClear");
            if (_channelMapNameToId.ContainsKey(channelname) && _Property_Channels.Contains(_channelMapNameToId[channelname]))
            {
                BacNetClientChannel channel = _Property_Channels[_channelMapNameToId[channelname]];
                if (channel.ObjectType == BacnetObjectTypes.OBJECT_TRENDLOG)
                {
                    System.IO.BACnet.BacnetValue valueXml = new System.IO.BACnet.BacnetValue();
                    valueXml.Value = 0;
                    valueXml.Tag = BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT;
                    // Writing 0 to PROP_RECORD_COUNT at priority 16 is the request used to empty
                    // the trend log's buffer.
                    WriteScalarValue(channel.DeviceID, new System.IO.BACnet.BacnetObjectId(channel.ObjectType, channel.ObjectInstance), BacnetPropertyIds.PROP_RECORD_COUNT, valueXml, 16);                    
                }
            }
        }

        /// <summary>
        /// Converts an incoming value to the BACnet type that fits the channel's object type and
        /// writes it to PROP_PRESENT_VALUE. Numeric types are first clamped to MinPresentValue and
        /// MaxPresentValue, and the clamped value is then checked against LowerLimit and UpperLimit
        /// to drive the limit-exceeded property. Object types for which ObjectTypeSupportWrite
        /// returns false produce no write.
        /// </summary>
        private void WriteToBacnetServer(BacNetClientChannel channel, object value)
        {
            bool channelSupportWrite = CommonHelperFunctions.ObjectTypeSupportWrite(channel.ObjectType);
            if (channelSupportWrite)
            {
                // Stays false for every type whose case does not check limits, so those writes
                // clear a previously raised limit flag.
                bool limitExceeded = false;
                // For object types whose case only breaks, and for types with no case, valueXml
                // stays default-constructed and is still passed on to the write below.
                System.IO.BACnet.BacnetValue valueXml=new System.IO.BACnet.BacnetValue();

                switch (channel.ObjectType)
                {
                    case BacnetObjectTypes.OBJECT_INTEGER_VALUE:
                        {
                            object numericValue = SydefenValueConverter.ConvertToNumericDotNetType(value);
                            // Clamp first, then check limits on the clamped value. With
                            // MaxPresentValue 100, MinPresentValue 0 and UpperLimit 80, an input
                            // of 150 becomes 100, and because 100 > 80 the limit is flagged.
                            if (Convert.ToInt32(numericValue) > channel.MaxPresentValue)
                            {
                                numericValue = channel.MaxPresentValue;
                            }
                            else if (Convert.ToInt32(numericValue) < channel.MinPresentValue)
                            {
                                numericValue = channel.MinPresentValue;
                            }
                            limitExceeded = Convert.ToInt32(numericValue) > channel.UpperLimit || Convert.ToInt32(numericValue) < channel.LowerLimit;
                            valueXml.Value = Convert.ToInt32(numericValue);
                            valueXml.Tag = BacnetApplicationTags.BACNET_APPLICATION_TAG_SIGNED_INT;
                        }
                        break;

                    case BacnetObjectTypes.OBJECT_POSITIVE_INTEGER_VALUE:
                        {
                            object numericValue = SydefenValueConverter.ConvertToNumericDotNetType(value);
                            // Same clamp and limit check as for signed integers, but in 64-bit, so
                            // values beyond the int range compare correctly before the unsigned
                            // conversion.
                            if (Convert.ToInt64(numericValue) > channel.MaxPresentValue)
                            {
                                numericValue = channel.MaxPresentValue;
                            }
                            else if (Convert.ToInt64(numericValue) < channel.MinPresentValue)
                            {
                                numericValue = channel.MinPresentValue;
                            }
                            limitExceeded = Convert.ToInt64(numericValue) > channel.UpperLimit || Convert.ToInt64(numericValue) < channel.LowerLimit;
                            Int64 value1 = Convert.ToInt64(numericValue);
                            // A value still negative after clamping, for example when
                            // MinPresentValue is below zero, is not sent at all: the method
                            // returns before LastValue, the write and the limit property are
                            // touched.
                            if (value1 < 0)
                            {
                                PrintRuntimeDebugMessage("value for object type <POSITIVE INTEGER> should be greater than 0. Do not send value.");
                                return;
                            }
                            // Encoded as unsigned int, as the positive-integer object type
                            // requires.
                            valueXml.Value = Convert.ToUInt32(numericValue);
                            valueXml.Tag = BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT;
                        }
                        break;

                    case BacnetObjectTypes.OBJECT_OCTETSTRING_VALUE:
                        {
                            // Stored as a string for now; it is turned into UTF-8 bytes only after
                            // LastValue has been set below.
                            object stringValue = SydefenValueConverter.ConvertToStringDotNetType(value);
                            valueXml.Value = Convert.ToString(stringValue);
                            valueXml.Tag = BacnetApplicationTags.BACNET_APPLICATION_TAG_OCTET_STRING;
                        }
                        break;

                    case BacnetObjectTypes.OBJECT_CHARACTERSTRING_VALUE:
                        {
                            object stringValue = SydefenValueConverter.ConvertToStringDotNetType(value);
                            valueXml.Value = Convert.ToString(stringValue);
                            valueXml.Tag = BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING;
                        }
                        break;

                    case BacnetObjectTypes.OBJECT_BINARY_OUTPUT:
                    case BacnetObjectTypes.OBJECT_BINARY_VALUE:
                    case BacnetObjectTypes.OBJECT_BINARY_INPUT:
                        {
                            // Binary objects take a boolean. _Property_UseBooleanForBinaryObjects
                            // chooses a BOOLEAN tag, or an ENUMERATED tag carrying 1 for true and
                            // 0 for false.
                            value = Sydefen.Utils.Conversion.SydefenValueConverter.ConvertToBooleanDotNetType(value);
                            if (_Property_UseBooleanForBinaryObjects)
                            {
                                valueXml.Tag = BacnetApplicationTags.BACNET_APPLICATION_TAG_BOOLEAN;                       
                                valueXml.Value = value;
                            }
                            else
                            {
                                valueXml.Tag = BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED;                               
                                if (Convert.ToBoolean(value))
                                {
                                    valueXml.Value = Convert.ToUInt32(1);
                                }
                                else
                                {
                                    valueXml.Value = Convert.ToUInt32(0);
                                }
                            }
                        }
                        break;
                
                    case BacnetObjectTypes.OBJECT_ANALOG_INPUT:
                    case BacnetObjectTypes.OBJECT_ANALOG_VALUE:
                    case BacnetObjectTypes.OBJECT_ANALOG_OUTPUT:
                        {
                            object numericValue = SydefenValueConverter.ConvertToNumericDotNetType(value);
                            // Clamping and limits use the unscaled value. The factor is applied
                            // afterwards in the to-server direction, so with Factor 10 a value of
                            // 25 is checked as 25 but written as 2.5.
                            if (Convert.ToSingle(numericValue) > channel.MaxPresentValue)
                            {
                                numericValue = channel.MaxPresentValue;
                            }
                            else if (Convert.ToSingle(numericValue) < channel.MinPresentValue)
                            {
                                numericValue = channel.MinPresentValue;
                            }
                            limitExceeded = Convert.ToSingle(numericValue) > channel.UpperLimit || Convert.ToSingle(numericValue) < channel.LowerLimit;
                            valueXml.Tag = BacnetApplicationTags.BACNET_APPLICATION_TAG_REAL;
                            valueXml.Value = Convert.ToSingle(ApplyFactor(channel, Convert.ToSingle(numericValue), false));
                        }
                        break;

                    case BacnetObjectTypes.OBJECT_LARGE_ANALOG_VALUE:
                        {
                            object numericValue = SydefenValueConverter.ConvertToNumericDotNetType(value);
                            // Same as the analog case but in double precision with a DOUBLE tag,
                            // so large values are not rounded to float.
                            if (Convert.ToDouble(numericValue) > channel.MaxPresentValue)
                            {
                                numericValue = channel.MaxPresentValue;
                            }
                            else if (Convert.ToDouble(numericValue) < channel.MinPresentValue)
                            {
                                numericValue = channel.MinPresentValue;
                            }
                            limitExceeded = Convert.ToDouble(numericValue) > channel.UpperLimit || Convert.ToDouble(numericValue) < channel.LowerLimit;
                            valueXml.Tag = BacnetApplicationTags.BACNET_APPLICATION_TAG_DOUBLE;
                            valueXml.Value = ApplyFactor(channel, Convert.ToDouble(numericValue), false);
                        }
                        break;

                    case BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT:
                    case BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT:
                    case BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE:
                        {
                            // Multi-state values are written as unsigned state numbers with no
                            // clamping or limit check.
                            valueXml.Tag = BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT;
                            object numericValue = SydefenValueConverter.ConvertToNumericDotNetType(value);
                            valueXml.Value = Convert.ToUInt32(numericValue);
                        }
                        break;

                    case BacnetObjectTypes.OBJECT_DATETIME_VALUE:
                        {
                            valueXml.Tag = BacnetApplicationTags.BACNET_APPLICATION_TAG_DATETIME;
                            // Convert.ToDateTime is applied to the raw value, without the Sydefen
                            // converter used by the other cases.
                            valueXml.Value = Convert.ToDateTime(value);
                        }
                        break;

                    case BacnetObjectTypes.OBJECT_CALENDAR:
                        break;
                    case BacnetObjectTypes.OBJECT_COMMAND:
                        break;
                    case BacnetObjectTypes.OBJECT_DEVICE:                        
                        break;
                    case BacnetObjectTypes.OBJECT_EVENT_ENROLLMENT:
                        break;
                    case BacnetObjectTypes.OBJECT_FILE:
                        break;
                    case BacnetObjectTypes.OBJECT_GROUP:
                        break;
                    case BacnetObjectTypes.OBJECT_LOOP:
                        break;
                    case BacnetObjectTypes.OBJECT_DATE_PATTERN_VALUE:
                        break;
                    case BacnetObjectTypes.OBJECT_DATE_VALUE:
                        break;
                    case BacnetObjectTypes.OBJECT_DATETIME_PATTERN_VALUE:
                        break;
                }
                // LastValue records the converted value before the write is attempted, so it is
                // set even if the device rejects the write. For analog types it holds the factored
                // value.
                channel.LastValue = valueXml.Value;

                if (channel.ObjectType == BacnetObjectTypes.OBJECT_OCTETSTRING_VALUE)
                {
                    // Octet-string objects need raw bytes, so the string kept in LastValue is sent
                    // as its UTF-8 encoding.
                    valueXml.Value = Encoding.UTF8.GetBytes(Convert.ToString(valueXml.Value));
                }

                // Priority is resolved per write from channel, device and component settings.
                uint writePriority = GetWritePriority(channel);

                WriteScalarValue(channel.DeviceID, new System.IO.BACnet.BacnetObjectId(channel.ObjectType, channel.ObjectInstance), BacnetPropertyIds.PROP_PRESENT_VALUE, valueXml, writePriority);
                // The text representation receives the value as it was encoded, which for octet
                // strings is the byte array.
                UpdateTextRepresentation(channel, valueXml.Value);

                // The limit property is notified only on a change of state compared with
                // channel.LimitExceeded. With false before and true now, true is sent; on the next
                // out-of-range write nothing is sent; back in range, false is sent once.
                SharedProperty sharedPropertyLimitExceeded = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "DynSpLimitExceeded"));
                if (limitExceeded && channel.LimitExceeded == false)
                {
                    if (sharedPropertyLimitExceeded != null)
                        sharedPropertyLimitExceeded.SendValue(new DataPointBooleanValue(true));
                }
                else if (!limitExceeded && channel.LimitExceeded == true)
                {
                    if (sharedPropertyLimitExceeded != null)
                        sharedPropertyLimitExceeded.SendValue(new DataPointBooleanValue(false));
                }
                // Stored last so the next call compares against this write's outcome.
                channel.LimitExceeded = limitExceeded;
            }
        }


        /// <summary>
        /// Scales a value by the channel's Factor: it multiplies for values coming from the BACnet
        /// server and divides for values going to it, so a round trip returns the original. With
        /// Factor 0.1, a read of 235 becomes 23.5, and writing 23.5 sends 235. A Factor of exactly
        /// 1.0 skips the work, and any exception inside leaves the value unchanged. The result is a
        /// boxed double that callers convert.
        /// </summary>
        private object ApplyFactor(BacNetClientChannel channel, double value, bool fromBacNetServer)
        {
            if (!channel.Factor.Equals(1.0) && SydefenValueChecker.IsNumeric(value))
            {
                try
                {
                    if (fromBacNetServer)
                    {
                        value = SydefenValueConverter.ConvertToDouble(value) * channel.Factor;
                    }
                    else
                    {
                        value = SydefenValueConverter.ConvertToDouble(value) / channel.Factor;
                    }
                }
                catch
                { }
            }
            return value;
        }


        /// <summary>
        /// Forwards a channel value over the MQTT driver-connect property, but only when that
        /// property has a nonzero NETID and the channel's SendToGateway call returns true for the
        /// MQTT gateway.
        /// </summary>
        private void SendValueToDriverGateways(BacNetClientChannel channel, object value)
        {
            if (_spDriverConnectMqtt.NETID != 0u)
            {
                if (channel.SendToGateway(Gateways.MQTT, value))
                {
                    DriverConnectNetPacket driverConnectNetPacket = new DriverConnectNetPacket();
                    driverConnectNetPacket.AutoIdSender = AutoIncrementID;
                    driverConnectNetPacket.Name = channel.Name;
                    // The packet carries device instance, object type and object instance so a
                    // receiver can route it with the three-level lookup used in
                    // SpDriverConnectMqttRecievedHandler.
                    driverConnectNetPacket.Value = new DriverInterconnectObject()
                    {
                        DeviceInstanceNumber = channel.DeviceID,
                        ObjectInstanceNumber = channel.ObjectInstance,
                        ObjectType = channel.ObjectType,
                        Value = value
                    };
                    _spDriverConnectMqtt.SendValue(driverConnectNetPacket);
                }
            }
        }


        /// <summary>
        /// Picks the write priority in three levels, with a negative value meaning the level is
        /// unset: the channel's Priority if it is 0 or more, otherwise the device's, otherwise the
        /// component's _Property_Priority. For example, a channel at -1 with its device at 8 gives
        /// 8.
        /// </summary>
        private uint GetWritePriority(BacNetClientChannel channel)
        {
            uint writePriority = 0;
            if (channel.Priority >= 0)
            {
                writePriority = (uint)channel.Priority;
            }
            else
            {
                BacNetClientDevice device = GetBacnetDevice(channel.DeviceID);
                if (device.Priority >= 0)
                {
                    writePriority = (uint)device.Priority;
                }
                else
                {
                    writePriority = (uint)_Property_Priority;
                }
            }
            return writePriority;
        }

        /// <summary>
        /// Reads a block of a BACnet file object. The incoming number is the octet count to
        /// request, and reading starts at the shared _FilePosition. On success it publishes the
        /// bytes as a hex string on the channel's buffer property and the advanced position on its
        /// position property. Non-numeric values are ignored, and exceptions are logged rather than
        /// thrown.
        /// </summary>
        private void SPHandler_FileReadTriggerReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;   /* exit if driver not activated */
            }
            try
            {

                string channelname = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "DynSpSpNameSuffixFile_ReadTrigger");
                if (_channelMapNameToId.ContainsKey(channelname) && _Property_Channels.Contains(_channelMapNameToId[channelname]))
                {
                    BacNetClientChannel channel = _Property_Channels[_channelMapNameToId[channelname]];
                    uint DeviceID = channel.DeviceID;

                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        System.UInt32 requestedOctetCount = Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        bool readEof = false;
                        byte[] fileData = null;
                        int FileStartIndex = 0;
                        // A negative _FilePosition means no position has been set, so the read is
                        // refused until SPHandler_FilePositionReceived stores a non-negative one.
                        if (_FilePosition >= 0)
                        {
                            // The position, the octet count, the EOF flag, the data and its start
                            // index are all passed by reference and updated by the request, so the
                            // values below are those the reply returned.
                            if (_client.ReadFileRequest(DeviceAddr(DeviceID), new System.IO.BACnet.BacnetObjectId(channel.ObjectType, channel.ObjectInstance),
                                ref _FilePosition, ref requestedOctetCount, ref readEof, ref fileData, ref FileStartIndex))
                            {
                                SharedProperty spFileContent = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "DynSpSpNameSuffixFile_Buffer"));
                                // The result is sized from the count as updated by the request,
                                // and the copy starts at FileStartIndex within the returned data.
                                byte[] result = new byte[requestedOctetCount];
                                if (fileData != null)
                                {
                                    Array.Copy(fileData, FileStartIndex, result, 0, requestedOctetCount);

                                    if (spFileContent != null)
                                    {
                                        // BitConverter.ToString gives uppercase hex pairs joined
                                        // by hyphens, so the bytes 0x0A and 0xFF are sent as
                                        // "0A-FF".
                                        spFileContent.SendValue(BitConverter.ToString(result, 0));
                                    }
                                }
                                // The updated position is published even when no data came back,
                                // so the next read continues from where the device left off.
                                spFileContent = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "DynSpSpNameSuffixFile_Position"));
                                if (spFileContent != null)
                                {
                                    spFileContent.SendValue(_FilePosition);
                                }
                            }
                            else
                            {
                                PrintRuntimeDebugMessage("Error reading file");
                            }
                        }
                        else
                        {
                            PrintRuntimeDebugMessage("File position not set");
                        }
                    }                    
                }
            }
            catch (Exception exc)
            {
                Sydefen.Definitions.SimpleTrace.Error("BacNetClient SPHandler_FileReadTriggerReceived() Exception: " + exc.Message);
                PrintRuntimeDebugMessage("SPHandler_FileReadTriggerReceived() Exception: " + exc.Message);
            }
        }

        /// <summary>
        /// Writes the received bytes to a BACnet file object at the shared _FilePosition and
        /// publishes the position the request returns. The value must be a DataPointByteArrayValue,
        /// since the cast fails for any other type; that failure and any other exception are caught
        /// and logged.
        /// </summary>
        private void SPHandler_FileContentReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;   /* exit if driver not activated */
            }
            try
            {
                string channelname = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "DynSpSpNameSuffixFile_Buffer");
                if (_channelMapNameToId.ContainsKey(channelname) && _Property_Channels.Contains(_channelMapNameToId[channelname]))
                {
                    BacNetClientChannel channel = _Property_Channels[_channelMapNameToId[channelname]];
                    
                    DataPointByteArrayValue dataPointValue = (DataPointByteArrayValue)value;

                    byte[] fileData = dataPointValue.Data;
                    
                    // check whether the file operation are allowed
                    if (_FilePosition >= 0)
                    {
                        // The whole Data array is written in one request; _FilePosition is updated
                        // by reference so later reads and writes continue after it.
                        if (_client.WriteFileRequest(DeviceAddr(channel.DeviceID), new System.IO.BACnet.BacnetObjectId(channel.ObjectType, channel.ObjectInstance),
                            ref _FilePosition, fileData.Length, fileData))
                        {
                            SharedProperty spFileContent = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "DynSpSpNameSuffixFile_Position"));
                            if (spFileContent != null)
                            {
                                spFileContent.SendValue(_FilePosition);
                            }
                        }
                        else
                        {
                            PrintRuntimeDebugMessage("Error writing file");
                        }
                    }
                    else
                    {
                        PrintRuntimeDebugMessage("File position not set");
                    }
                }
            }
            catch (Exception exc)
            {
                Sydefen.Definitions.SimpleTrace.Error("BacNetClient SPHandler_FileContentReceived() Exception: " + exc.Message);
                PrintRuntimeDebugMessage("SPHandler_FileContentReceived() Exception: " + exc.Message);
            }
        }

        /// <summary>
        /// Sets the shared file position used by both file handlers. There is one _FilePosition for
        /// the component, so the last position received on any file channel applies to all of them.
        /// A negative value turns file reads and writes off until a non-negative one arrives.
        /// </summary>
        private void SPHandler_FilePositionReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;   /* exit if driver not activated */
            }
            string channelname = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "DynSpSpNameSuffixFile_Position");
            if (_channelMapNameToId.ContainsKey(channelname) && _Property_Channels.Contains(_channelMapNameToId[channelname]))
            {
                BacNetClientChannel channel = _Property_Channels[_channelMapNameToId[channelname]];
                // The unboxing cast expects the value to arrive as a double; the channel looked up
                // above is only used to confirm that the name belongs to a known channel.
                int position = (int)Math.Floor((double)value);
                if (SydefenValueChecker.IsInteger(position))
                {
                    _FilePosition = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
                }
            }
        }

        /// <summary>
        /// Writes one value to a property of a device's object. It returns false if the driver is
        /// off, the device address cannot be resolved, or an exception is thrown and logged;
        /// otherwise it returns the result of the client's WritePropertyRequest.
        /// </summary>
        private bool WriteScalarValue(uint device_id, System.IO.BACnet.BacnetObjectId BacnetObject, BacnetPropertyIds Propriete, System.IO.BACnet.BacnetValue Value, uint writePriority)
        {
            if (!_DriverActivated)
            {
                return false;   /* exit if driver not activated */
            }
            bool ret = false;
            try
            {
                System.IO.BACnet.BacnetAddress adr = DeviceAddr(device_id);

                if (adr == null)
                {
                    return false;
                }

                System.IO.BACnet.BacnetValue[] valueXml = new System.IO.BACnet.BacnetValue[1] { Value };
                // The priority is a setting on the shared client, so it is set immediately before
                // each request to apply to that request only.
                _client.WritePriority = writePriority;
                ret = _client.WritePropertyRequest(adr, BacnetObject, Propriete, valueXml
                    );


            }
            catch (Exception exc)
            {
                Sydefen.Definitions.SimpleTrace.Error("BacNetClient WriteScalarValue() Exception: " + exc.Message);
                PrintRuntimeDebugMessage("WriteScalarValue() Exception: " + exc.Message);
            }
            return ret;
        }


        /// <summary>
        /// Relinquishes the given priority slot of an object's present value by writing a BACnet
        /// NULL at that priority. It returns true whenever the request is issued without an
        /// exception, and false if the driver is off or the device address is unknown.
        /// </summary>
        private bool RelinquishBacnetValue(uint device_id, System.IO.BACnet.BacnetObjectId BacnetObject, uint writePriority)
        {
            if (!_DriverActivated)
            {
                return false;   /* exit if driver not activated */
            }
            bool ret = false;
            try
            {
                System.IO.BACnet.BacnetAddress adr = DeviceAddr(device_id);

                if (adr == null)
                {
                    Sydefen.Definitions.SimpleTrace.Error("BacNetClient RelinquishBacnetValue() error: bacnet device with device id " + device_id.ToString() + " not found");
                    PrintRuntimeDebugMessage("BacNetClient RelinquishBacnetValue() error: bacnet device with device id " + device_id.ToString() + " not found");
                    return false;
                }

                // A NULL present value is how BACnet releases a command priority, after which the
                // device falls back to the next lower active priority or its relinquish default.
                System.IO.BACnet.BacnetValue Value = new System.IO.BACnet.BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_NULL, null);

                System.IO.BACnet.BacnetValue[] valueXml = new System.IO.BACnet.BacnetValue[1] { Value };
                _client.WritePriority = writePriority;
                ret = _client.WritePropertyRequest(adr, BacnetObject, BacnetPropertyIds.PROP_PRESENT_VALUE, valueXml);
                ret = true;
            }
            catch (Exception exc)
            {
                Sydefen.Definitions.SimpleTrace.Error("BacNetClient RelinquishBacnetValue() Exception: " + exc.Message);
                PrintRuntimeDebugMessage("RelinquishBacnetValue() Exception: " + exc.Message);
            }
            return ret;
        }

        /// <summary>
        /// Handles values arriving from the MQTT driver-connect link. Packets whose device
        /// instance, object type and object instance all match an entry in
        /// _mapBacnetObjectToChannel are stored as gateway data, handled as a local value and
        /// written to the BACnet server. Anything else is ignored, and exceptions are only traced.
        /// </summary>
        private void SpDriverConnectMqttRecievedHandler(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                DriverConnectNetPacket driverConnectNetPacket = value as DriverConnectNetPacket;
                if (driverConnectNetPacket == null)
                {
                    return;
                }

                DriverInterconnectObject driverInterconnectObject = driverConnectNetPacket.Value as DriverInterconnectObject;
                // Each of the three lookup levels is checked before indexing, because a missing
                // device, type or instance would otherwise throw on the dictionary access.
                if (_mapBacnetObjectToChannel.ContainsKey(driverInterconnectObject.DeviceInstanceNumber) && _mapBacnetObjectToChannel[driverInterconnectObject.DeviceInstanceNumber].ContainsKey(driverInterconnectObject.ObjectType))
                {
                    if (_mapBacnetObjectToChannel[driverInterconnectObject.DeviceInstanceNumber][driverInterconnectObject.ObjectType].ContainsKey(driverInterconnectObject.ObjectInstanceNumber))
                    {
                        BacNetClientChannel channel = _mapBacnetObjectToChannel[driverInterconnectObject.DeviceInstanceNumber][driverInterconnectObject.ObjectType][driverInterconnectObject.ObjectInstanceNumber];
                        channel.SetGatewayData(Gateways.MQTT, driverInterconnectObject.Value);
                        HandleValue(channel, driverInterconnectObject.Value, false);
                        WriteToBacnetServer(channel, driverInterconnectObject.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Handles display traffic; it runs even while the driver is off. The sender's ClientID is
        /// stored on the shared property, and the test text is logged with a prefix chosen by the
        /// sender kind.
        /// </summary>
        private void SPHandler_Display(object value, DateTime timestamp, SharedProperty sharedProperty)
        {            
            BACnetClientToDisplayData bACnetClientToDisplayData = null;
            try
            {
                bACnetClientToDisplayData = (BACnetClientToDisplayData)value;

                if (bACnetClientToDisplayData != null)
                {
                    sharedProperty.ClientID = bACnetClientToDisplayData.ClientID;

                    if (bACnetClientToDisplayData.Sender == BACnetClientDataSender.Display)
                    {
                        PrintRuntimeDebugMessage("Data received from display: " + bACnetClientToDisplayData.TestText, true);
                    }
                    if (bACnetClientToDisplayData.Sender == BACnetClientDataSender.Otherclient)
                    {
                        PrintRuntimeDebugMessage("Data received from (other) client: " + bACnetClientToDisplayData.TestText, true);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            
        }

        #region driver state handling
        /// <summary>
        /// Accepts only boolean values; anything else leaves _CyclicServerStateCheck unchanged.
        /// </summary>
        private void SPHandler_CyclicConnectionCheck(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                _CyclicServerStateCheck = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        /// <summary>
        /// Starts or stops the driver on a boolean value, acting only on a real change. Turning it
        /// on runs InitBacNetClient on a background task. Turning it off reports the driver state
        /// as false and runs CleanUp on a background task with a clone of the channel list.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool on = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                try
                {
                    if (on && !_DriverActivated)
                    {
                        Task.Factory.StartNew(() =>
                        {
                            InitBacNetClient();
                        });
                    }
                    else if (!on && _DriverActivated)
                    {
                        _AtLeastOneServerConnected = false;
                        _spOutDriverState.SendValue(false);

                        BacNetClientChannelList lst = null;
                        if (_Property_Channels != null)
                            lst = (BacNetClientChannelList)_Property_Channels.Clone();

                        Task.Factory.StartNew(() =>
                        {
                            CleanUp(lst);
                        });
                    }
                    // The flag changes as soon as the work is scheduled, so gated handlers start
                    // or stop at once, before initialisation or cleanup has finished. If
                    // scheduling throws, the flag is left as it was.
                    _DriverActivated = on;
                }
                catch (Exception ex)
                {
                    PrintRuntimeDebugMessage("Error while stopping component: " + ex.Message);
                }
            }
        }

        #endregion
    }
}

/*
 * Polls BACnet devices cyclically and publishes what they return. PollDevice walks one device's
 * channels and picks those that are due by their polling interval, or all of them on a manual
 * request, and passes each to UpdateChannel. UpdateChannel reads schedule objects property by
 * property, fetches trend logs in chunks through DownloadFullTrendLog and ReadRangeSize, and sends
 * every other present value through HandleValue, which converts, clamps, checks limits and pushes
 * changes to shared properties. State carried across calls lives on the channels
 * (LastPollingTimestamp, LastValue, LimitExceeded), in the PollCount and PollErrorCount counters
 * and in device.IsCurrentlyPolled, which PollDevice clears when it finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Definitions.BacNetClient;
using System.IO.BACnet;
using System.Diagnostics;
using System.IO.BACnet.Serialize;
using System.IO.BACnet.Storage;
using Sydefen.Utils;
using Sydefen.Definitions.DataPoint;
using Newtonsoft.Json.Linq;
using System.Collections;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions;
using Sydefen.Component.Definitions.Communication;

namespace Sydefen.ComponentProvider.Components.BacNetClient
{
    public partial class BacNetClientComponent
    {
        /// <summary>
        /// Runs one polling pass over a device. An unknown deviceId returns at once and touches no
        /// state. Otherwise the pass ends when the channels are exhausted, when a stop is
        /// requested, or when too many reads fail in a row, and it then reports polling time and
        /// result to per-device shared properties.
        /// </summary>
        private void PollDevice(UInt32 deviceId, Boolean manualUpdateRequest)
        {
            if (!Devices.ContainsKey(deviceId))
            {
                return;
            }
            BacnetDevice device = Devices[deviceId];

            // The stopwatch starts before the loop, so the reported time covers the whole pass,
            // including channels that were skipped before the first real read.
            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            // Tracks whether any channel was actually read, so the in-progress, time and result
            // properties are sent only for passes that did some work.
            bool pollingIltWasStarted = false;
            try
            {
                sw?.Start();
                int pollingCounter = 0;
                // The tick count is taken once per pass, so every channel read in this pass gets
                // the same LastPollingTimestamp and is judged against the same "now".
                int currentTimestamp = System.Environment.TickCount;
                int errorsInSuccession = 0;
                foreach (BacNetClientChannel channel in device.Objects.Values)
                {
                    if (_StopRequested)
                    {
                        break;
                    }
                    // The check runs at the top of the next iteration, and any successful read
                    // resets the streak. With a limit of 3, three failed reads in a row stop the
                    // pass before a fourth channel is tried. A limit of 0 stops the pass before
                    // any channel.
                    if (errorsInSuccession >= _Property_StopAfterXSucessiveErrors)
                    {
                        PrintRuntimeDebugMessage(string.Format("PollDevice() break after {0} sucessive read errors.", _Property_StopAfterXSucessiveErrors));
                        break;
                    }
                    if (!channel.Use)
                    {
                        continue;
                    }
                    
                    try
                    {
                        // Channels that are only subscribed are skipped here; only Polled and
                        // PolledAndSubscribed channels are read by this loop.
                        if ((channel.ValueReadUpdateType == ValueUpdateTypes.Polled) ||
                            (channel.ValueReadUpdateType == ValueUpdateTypes.PolledAndSubscribed))
                        {
                            // ignore unused channels.
                            if (!_Property_SubscripeAllObjects)
                            {
                                // Unless every object is configured to be subscribed, only
                                // channels that CheckIsNodeUsed reports as used are polled.
                                if (!CheckIsNodeUsed(channel))
                                {
                                    continue;
                                }
                            }

                            Int32 channelPollingInterval = channel.PollingIntervalSeconds;

                            // A channel interval of 0 means the device's UpdateInterval applies.
                            // For example, a channel with 0 on a device with 10 gets a timeout of
                            // 10 * 1000 = 10000 ms.
                            if (channelPollingInterval == 0)
                            {
                                channelPollingInterval = device.UpdateInterval;
                            }
                            bool doUpdate = false;

                            doUpdate = TimeFunctions.IsTimeoutEllapsed(channel.LastPollingTimestamp, channelPollingInterval * 1000, currentTimestamp);

                            // A manual request makes the channel due whatever its interval is, but
                            // the object type checks below still apply.
                            if(manualUpdateRequest)
                            {
                                doUpdate = true;
                            }

                            // File objects and object types that do not support reading are never
                            // polled, even on a manual request.
                            if ((doUpdate) && (CommonHelperFunctions.ObjectTypeSupportRead((int)channel.ObjectType)) && (channel.ObjectType != BacnetObjectTypes.OBJECT_FILE))
                            {
                                // The in-progress flag is raised just once, on the first channel
                                // actually read, and lowered after the loop.
                                if(pollingIltWasStarted == false)
                                {
                                    SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(deviceId, "SpNameSuffixDevicePollingInProgress"))?.SendValue(true);
                                    pollingIltWasStarted = true;
                                }

                                pollingCounter++;

                                // The timestamp is stored before the read, so a failed read also
                                // waits a full interval before the channel is tried again.
                                channel.LastPollingTimestamp = currentTimestamp;
                                PollCount++;

                                // A successful update clears the failure streak and marks the
                                // device as reachable since the last check.
                                if (UpdateChannel(channel))
                                {
                                    errorsInSuccession = 0;
                                    device.ReachedSinceLastCheck = true;
                                }
                                else
                                {
                                    // A failed update adds to both the per-pass streak and the
                                    // component-wide PollErrorCount.
                                    errorsInSuccession++;

                                    PollErrorCount++;
                                    PrintRuntimeDebugMessage("Device " + deviceId.ToString() + ": Error update channel " + channel.Name);
                                    SimpleTrace.Info("BacNetClient: Error update channel " + channel.Name);
                                }
                            }
                        }
                    }
                    catch
                    {
                        // An exception thrown for one channel is only logged. It increments
                        // neither errorsInSuccession nor PollErrorCount, and the loop moves on to
                        // the next channel.
                        PrintRuntimeDebugMessage("Error update channel " + channel.Name);
                        SimpleTrace.Error("BacNetClient: Error update channel " + channel.Name);
                    }                        
                }
                if (pollingCounter > 0)
                {
                    // Reports how many channels were read out of all channels of the device,
                    // including unused and subscribed-only ones.
                    PrintRuntimeDebugMessage("Polled " + pollingCounter.ToString() + " (out of " + device.Objects.Values.Count + ") channels for device " + deviceId.ToString(), true,true);
                }
            }
            catch
            {
                // Errors outside the per-channel handling end the loop, but the closing signals
                // below and the reset of IsCurrentlyPolled still run.
                PrintRuntimeDebugMessage("Error update device " + deviceId.ToString());
                SimpleTrace.Error("BacNetClient: Error update device " + deviceId.ToString());
            }

            if(pollingIltWasStarted == true)
            {
                sw?.Stop();
                SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(deviceId, "SpNameSuffixDevicePollingInProgress"))?.SendValue(false);
                SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(deviceId, "SpNameSuffixDevicePollingTime"))?.SendValue(sw.ElapsedMilliseconds);
                // The result reports true only while PollErrorCount is zero at this point; it does
                // not count the failures of this pass alone.
                SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(deviceId, "SpNameSuffixDevicePollingResult"))?.SendValue(PollErrorCount == 0);
            }

            // Cleared at the end of every pass for a known device, whether it succeeded, failed or
            // was stopped early.
            device.IsCurrentlyPolled = false;
        }
        

        /// <summary>
        /// Sends a debug line prefixed with the device id, but only when the output property
        /// exists, the device is the one selected in DeviceToDebug, and the verbosity flags allow
        /// it. If both level flags are set, both _DebugVeryVerbose and _DebugVerbose must be on.
        /// </summary>
        private void PrintSpecialDebug(UInt32 deviceId, string v, bool verboseOnly = false, bool veryVerboseOnly = false)
        {
            if (_spOutDebugUpdateText == null)
            {
                return;
            }
            if(veryVerboseOnly && !_DebugVeryVerbose)
            {
                return;
            }
            if (verboseOnly && !_DebugVerbose)
            {
                return;
            }
            if (deviceId == DeviceToDebug)
            {
                _spOutDebugUpdateText.SendValue(deviceId.ToString() + ": " + v);
            }
        }

        /// <summary>
        /// Reads one channel and publishes the result. Device and file objects report success
        /// without any read. Schedule, trend log and all other objects each take their own branch,
        /// and retVal stays false unless that branch sets it, so an exception caught below yields
        /// false.
        /// </summary>
        private bool UpdateChannel(BacNetClientChannel channel)
        {
            BacnetValue only_present_value = new BacnetValue();
            bool retVal = false;
            try
            {
                if (channel.ObjectType == BacnetObjectTypes.OBJECT_DEVICE)
                {
                    return true;
                }
                if(channel.ObjectType == BacnetObjectTypes.OBJECT_FILE)
                {
                    return true;
                }
                // special handling for schedule objects
                if (channel.ObjectType == BacnetObjectTypes.OBJECT_SCHEDULE)
                {
                    // Schedules are read in several separate requests. A missing address, or an
                    // absent present value, aborts before anything is published.
                    var addrSchedule = DeviceAddr(channel.DeviceID);
                    if (addrSchedule == null)
                    {
                        SimpleTrace.Error("BacNetClientComponent:UpdateChannel() Device address not found trying to read schedule");
                        return false;
                    }

                    try
                    {
                        BacnetScheduleData readBackData = new BacnetScheduleData();

                        IList<BacnetValue> presentValue;
                        _client.ReadPropertyRequest(
                                  addrSchedule,
                                  new BacnetObjectId((BacnetObjectTypes)channel.ObjectType, channel.ObjectInstance),
                                  BacnetPropertyIds.PROP_PRESENT_VALUE, out presentValue, 0, UInt32.MaxValue); //use default value for arrayindex
                        if ((presentValue != null) && (presentValue.Count > 0))
                        {
                            // The application tag of the present value is kept on the channel as
                            // the schedule's value type, so later code knows how the schedule's
                            // values are encoded.
                            channel.ScheduleType = (uint)(int)presentValue[0].Tag;
                            readBackData.presentValue = presentValue[0].Value;
                        }
                        else
                        {
                            SimpleTrace.Error("BacNetClientComponent:UpdateChannel() Error Redading Present value of schedule.");
                            return false;
                        }

                        IList<BacnetValue> scheduleDefault;
                        _client.ReadPropertyRequest(
                                  addrSchedule,
                                  new BacnetObjectId((BacnetObjectTypes)channel.ObjectType, channel.ObjectInstance),
                                  BacnetPropertyIds.PROP_SCHEDULE_DEFAULT, out scheduleDefault);
                        // An empty answer or a NULL tag becomes the text "unknown". Otherwise the
                        // value is turned into a string by concatenation, and a null Value gives
                        // an empty string.
                        if ((scheduleDefault != null) && (scheduleDefault.Count > 0) && (scheduleDefault[0].Tag != BacnetApplicationTags.BACNET_APPLICATION_TAG_NULL))
                        {
                            readBackData.scheduleDefaultValue = scheduleDefault[0].Value + "";
                        }
                        else
                        {
                            readBackData.scheduleDefaultValue = "unknown";
                        }

                        IList<BacnetValue> effectivePeriod = null;
                        try
                        {
                            // The effective period starts out fully open, from DateTime.MinValue
                            // to DateTime.MaxValue. A returned date with zero ticks keeps that
                            // open end, and the channel fields are updated only when this read
                            // succeeds. A failure here is logged and the schedule is still
                            // published.
                            if (_client.ReadPropertyRequest(
                                      addrSchedule,
                                      new BacnetObjectId((BacnetObjectTypes)channel.ObjectType, channel.ObjectInstance),
                                      BacnetPropertyIds.PROP_EFFECTIVE_PERIOD, out effectivePeriod))
                            {
                                DateTime start = (DateTime)effectivePeriod[0].Value;
                                readBackData.effectivePeriod.start = DateTime.MinValue;
                                readBackData.effectivePeriod.end = DateTime.MaxValue;
                                if (start.Ticks != 0)
                                {
                                    readBackData.effectivePeriod.start = start;
                                }
                                DateTime end = (DateTime)effectivePeriod[1].Value;
                                if (end.Ticks != 0)
                                {
                                    readBackData.effectivePeriod.end = end;
                                }
                                channel.ScheduleEffectivePeriodStart = readBackData.effectivePeriod.start;
                                channel.ScheduleEffectivePeriodEnd = readBackData.effectivePeriod.end;
                            }
                        }
                        catch(Exception e)
                        {
                            SimpleTrace.Error("Error reading effective period of schedule: " + e.Message);
                        }
                        byte[] internal_buffer = null;
                        try
                        {
                            // The weekly schedule is fetched as raw encoded bytes and decoded by
                            // hand below. Only a complete decode sets retVal, so a schedule is
                            // reported as updated only when this step succeeds.
                            if (_client.RawEncodedDecodedPropertyConfirmedRequest(
                               addrSchedule,
                               new BacnetObjectId((BacnetObjectTypes)channel.ObjectType, channel.ObjectInstance),
                               BacnetPropertyIds.PROP_WEEKLY_SCHEDULE, BacnetConfirmedServices.SERVICE_CONFIRMED_READ_PROPERTY, ref internal_buffer))
                            {
                                int pos = 0;
                                byte a;
                                pos += ASN1.decode_tag_number(internal_buffer, pos, out a);
                                // The buffer must begin with the opening tag numbered 3 that
                                // encloses the property value. Any other tag number aborts with
                                // false before anything is published.
                                if (a != 3)
                                {
                                    SimpleTrace.Error("BacnetClientComponent: tag number of weekly schedule is not 3.");
                                    return false;
                                }
                                // Seven days are decoded in order, stored at indices 0 through 6.
                                // Each day is enclosed by its own opening and closing tag, and
                                // between them come (time, value) pairs until the closing tag
                                // appears.
                                for (uint weekday = 1; weekday < 8; weekday++)
                                {
                                    pos += ASN1.decode_tag_number(internal_buffer, pos, out a);
                                    while (!ASN1.IS_CLOSING_TAG(internal_buffer[pos]))
                                    {
                                        uint len_value;
                                        pos += ASN1.decode_tag_number_and_value(internal_buffer, pos, out a, out len_value);
                                        pos += ASN1.bacapp_decode_data(internal_buffer, pos, internal_buffer.Length, (BacnetApplicationTags)a, len_value, out only_present_value);
                                        // Only the time of day of the decoded time is kept as the
                                        // entry's key.
                                        DateTime dtime = (DateTime)only_present_value.Value;

                                        pos += ASN1.decode_tag_number_and_value(internal_buffer, pos, out a, out len_value);
                                        pos += ASN1.bacapp_decode_data(internal_buffer, pos, internal_buffer.Length, (BacnetApplicationTags)a, len_value, out only_present_value);
                                        // A day's list is created on its first entry, so a day
                                        // with no entries keeps its initial slot.
                                        if (readBackData.weeklySchedule[weekday - 1] == null)
                                        {
                                            readBackData.weeklySchedule[weekday - 1] = new List<Tuple<TimeSpan, object>>();
                                        }
                                        // NULL values are kept as null entries so the time slot is
                                        // not lost. All other values are stored in the form
                                        // Property.SerializeValue gives for their tag.
                                        if (only_present_value.Tag != BacnetApplicationTags.BACNET_APPLICATION_TAG_NULL)
                                        {
                                            readBackData.weeklySchedule[weekday - 1].Add(new Tuple<TimeSpan, object>(dtime.TimeOfDay, Property.SerializeValue(only_present_value, only_present_value.Tag)));
                                        }
                                        else
                                        {
                                            readBackData.weeklySchedule[weekday - 1].Add(new Tuple<TimeSpan, object>(dtime.TimeOfDay, null));
                                        }
                                    }
                                    pos++; //skip closing tag
                                }
                                // Consumes the outer closing tag 3 after the seventh day.
                                pos += ASN1.decode_tag_number(internal_buffer, pos, out a);
                                retVal = true;
                            }
                        }
                        catch (Exception e)
                        {
                            SimpleTrace.Error("Error reading Weekly Schedule: " + e.Message);
                        }
                        try
                        {
                            IList<BacnetValue> listOfPropRef;
                            // Each referenced property becomes a tuple of device instance, object
                            // type, object instance and property id. A failure here is only
                            // logged.
                            if (_client.ReadPropertyRequest(
                                addrSchedule,
                                new BacnetObjectId((BacnetObjectTypes)channel.ObjectType, channel.ObjectInstance),
                                BacnetPropertyIds.PROP_LIST_OF_OBJECT_PROPERTY_REFERENCES, out listOfPropRef))
                            {
                                foreach (var v in listOfPropRef)
                                {
                                    BacnetDeviceObjectPropertyReference devObjPropRef = (BacnetDeviceObjectPropertyReference)v.Value;
                                    readBackData.listOfObjectPropReferences.Add(new Tuple<uint, BacnetObjectTypes, uint, BacnetPropertyIds>(
                                        devObjPropRef.deviceIndentifier.instance, devObjPropRef.objectIdentifier.type, devObjPropRef.objectIdentifier.instance, (BacnetPropertyIds)devObjPropRef.propertyIdentifier));
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            SimpleTrace.Error("Error Reading List of Object Property references: " + e.Message);
                        }
                        // These properties are published whenever the earlier required reads
                        // passed, even if the weekly schedule or the references failed.
                        // SendDataToDisplay then gets the whole collected schedule.
                        SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "SpSuffixScheduleDefaultValue"))?.SendValue(readBackData.scheduleDefaultValue);
                        SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "SpSuffixScheduleStartDate"))?.SendValue(readBackData.effectivePeriod.start);
                        SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "SpSuffixScheduleEndDate"))?.SendValue(readBackData.effectivePeriod.end);
                        SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "SpSuffixSchedulePresentValue"))?.SendValue(readBackData.presentValue);
                        SendDataToDisplay(channel, readBackData, false);
                    }
                    catch(Exception e)
                    {
                        PrintRuntimeDebugMessage($"Exception updating channel {channel.Name}: {e.Message}");
                    }

                }
                // special handling for trend log objects
                else if (channel.ObjectType == BacnetObjectTypes.OBJECT_TRENDLOG)
                {
                    // A null result means the log could not be fetched or decoded. An empty
                    // dictionary, which also results when the record count cannot be read, counts
                    // as success and reports a count of 0.
                    Dictionary<DateTime, object> trendLog = DownloadFullTrendLog(channel.DeviceID, new BacnetObjectId(BacnetObjectTypes.OBJECT_TRENDLOG, channel.ObjectInstance));

                    if (trendLog != null)
                    {
                        retVal = true;

                        var trendLogEntries = new List<string>();

                        foreach (var tlEntry in trendLog)
                        {
                            // Each entry becomes "timestamp;value" using default string
                            // formatting, and the entries are joined with CRLF. Two entries give
                            // "t1;v1\r\nt2;v2".
                            trendLogEntries.Add($"{tlEntry.Key};{tlEntry.Value}");
                        }

                        SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixTrendlogCount"))?.SendValue(trendLog.Count);
                        SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixTrendlog"))?.SendValue(String.Join("\r\n", trendLogEntries));                            
                            
                    }
                }
                else
                {
                    BacnetValue value;

                    // If ReadValue returns no value, retVal keeps ReadValue's own result. If a
                    // value is returned, HandleValue's conversion result replaces it.
                    retVal = ReadValue(channel.DeviceID, new BacnetObjectId(channel.ObjectType, channel.ObjectInstance), BacnetPropertyIds.PROP_PRESENT_VALUE, out value);
                    PrintRuntimeDebugMessage("ReadValue() for channel " + channel.DeviceID.ToString() + ":" + channel.ObjectType + ":" + channel.ObjectInstance + " -> " + value.Value, true, true);
                    if (value.Value != null)
                    {
                        retVal = HandleValue(channel, value.Value, true);
                        // Gateways get the raw value as read, not the converted and clamped value
                        // that HandleValue publishes.
                        SendValueToDriverGateways(channel, value.Value);
                    }
                    else
                    {
                        PrintRuntimeDebugMessage(string.Format("Device {0} ReadValue({1}) -> no value received.", channel.DeviceID, channel.Name));
                    }
                }
            }
            catch (Exception ex)
            {
                PrintRuntimeDebugMessage("UpdateChannel() Exception" + channel.DeviceID.ToString() + ":" + channel.ObjectType + ":" + channel.ObjectInstance + " -> " + ex.Message);
                SimpleTrace.Error("BacNetclient UpdateChannel() Error: " + ex.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Returns a list of date-value-pairs from the trendlog with the passed device_id and object_id.
        /// Each readRequest reads a maximum of 55 log entries.
        /// </summary>
        private Dictionary<DateTime, object> DownloadFullTrendLog(UInt32 device_id, BacnetObjectId object_id)
        {
            Int32 max_records_per_read_request = 55;
            UInt32 max_number_of_records_to_read = 0;
            Int32 buffer_size = 0;
            Dictionary<DateTime, object> resultingValues = new Dictionary<DateTime, object>();

            BacnetAddress addr = DeviceAddr(device_id);
            if (addr == null)
            {
                return null;
            }

            try
            {
                byte[] internal_buffer;

                buffer_size = ReadRangeSize(device_id, object_id);

                // A record count of 0, or -1 from a failed size read, skips the loop and returns
                // an empty dictionary.
                if (buffer_size > 0)
                {
                    // loop until all records have been transfered...
                    Int32 current_index = 1; // NOTE: arrays in BACnet are 1-limited!!
                    do
                    {
                        max_number_of_records_to_read = (UInt32)System.Math.Min(max_records_per_read_request, buffer_size - current_index + 1);

                        // max_number_of_records_to_read is passed by ref and comes back as the
                        // number of records actually delivered. A failed request or zero records
                        // discards everything read so far and returns null.
                        if (!_client.ReadRangeRequest(addr, object_id, (uint)current_index, ref max_number_of_records_to_read, out internal_buffer) || max_number_of_records_to_read <= 0)
                        {
                            SimpleTrace.Error($"BacnetStack: Couldn't load log data");
                            return null; // at least 1 value should be returned
                        }

                        // dissect buffer now...
                        int off = 0;
                        for (int i = 0; i < (Int32)max_number_of_records_to_read; i++)
                        {
                            BacnetLogRecord[] logDataRetrieved;
                            int len;

                            // Records are decoded one at a time from the running offset. A
                            // negative length means decoding failed, and the whole result is
                            // discarded.
                            len = Services.DecodeLogRecord(internal_buffer, off, internal_buffer.Length - off, 1, out logDataRetrieved);

                            if (len < 0)
                            {
                                SimpleTrace.Error($"BacnetStack: Couldn't decode log data");
                                return null; // decoding failed somewhere, throw the lot away
                            }
                            off += len;

                            // BACnetLogRecord[] always has at least 1 entry, but potentially multiple timestamp-value-pairs - process them all
                            for (Int32 record_count = 0; record_count < logDataRetrieved.Length; record_count++)
                            {
                                // Unsigned, signed, real and enumerated entries are stored as
                                // Double. Every other entry type is kept with its timestamp and
                                // the value NaN.
                                if (logDataRetrieved[record_count].type == BacnetTrendLogValueType.TL_TYPE_UNSIGN ||
                                    logDataRetrieved[record_count].type == BacnetTrendLogValueType.TL_TYPE_SIGN ||
                                    logDataRetrieved[record_count].type == BacnetTrendLogValueType.TL_TYPE_REAL ||
                                    logDataRetrieved[record_count].type == BacnetTrendLogValueType.TL_TYPE_ENUM)
                                {
                                    // Dictionary.Add throws on a repeated timestamp. The catch
                                    // below then logs the error and the entries collected so far
                                    // are returned rather than null.
                                    resultingValues.Add(logDataRetrieved[record_count].timestamp, Convert.ChangeType(logDataRetrieved[record_count].Value, typeof(Double)));
                                }
                                else
                                {
                                    resultingValues.Add(logDataRetrieved[record_count].timestamp, Double.NaN);
                                }
                                // The index advances once per decoded record, so the next request
                                // starts right after the last record received.
                                current_index++;
                            }
                        }
                    } while (current_index <= buffer_size);

                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error($"BacnetStack: Error during log data: {ex.Message}");
            }

            return resultingValues;
        }
        /// <summary>
        /// Returns the current size of the buffer on the requested object_id
        /// </summary>
        private Int32 ReadRangeSize(UInt32 device_id, BacnetObjectId object_id)
        {
            BacnetAddress addr = DeviceAddr(device_id);
            if (addr == null)
            {
                return -1;
            }
            try
            {
                IList<BacnetValue> only_value;

                if (!_client.ReadPropertyRequest(addr, object_id, BacnetPropertyIds.PROP_RECORD_COUNT, out only_value))
                {
                    return -1;
                }

                if (only_value == null || only_value.Count == 0)
                {
                    return -1;
                }

                return (Int32)Convert.ChangeType(only_value[0].Value, typeof(Int32));
            }
            catch
            {
                SimpleTrace.Error($"BacnetStack: Couldn't load PROP_RECORD_COUNT from TendLog object");
                return -1;
            }
        }

        /// <summary>
        /// Converts a raw value according to the channel's object type, clamps it to
        /// MinPresentValue and MaxPresentValue, and tests it against LowerLimit and UpperLimit.
        /// Shared properties are published only when the value differs from the previous one. The
        /// return value reports conversion success only; publishing errors are logged but do not
        /// change it.
        /// </summary>
        private bool HandleValue(BacNetClientChannel channel, object value, bool fromServer)
        {
            // Placeholder replaced by every case that converts. It is still in place where a case
            // sets conversionOk without assigning a value.
            object valueToSend = new object();
            bool conversionOk = false;
            bool limitVioloation = false;
            bool conversionError = false;

            if (value == null)
            {
                PrintRuntimeDebugMessage("HandleValue() for channel " + channel.Name + " failed - value is null.");
                return false;
            }

            switch (channel.ObjectType)
            {
                // Integer types
                case BacnetObjectTypes.OBJECT_INTEGER_VALUE:
                    try
                    {
                        valueToSend = Convert.ToInt32(value);
                        // Clamping takes effect before the limit test. With MaxPresentValue 100
                        // and UpperLimit 80, a read of 120 becomes 100 and is flagged as a limit
                        // violation.
                        if (((Int32)valueToSend) > channel.MaxPresentValue)
                        {
                            valueToSend = channel.MaxPresentValue;
                        }
                        else if (((Int32)valueToSend) < channel.MinPresentValue)
                        {
                            valueToSend = channel.MinPresentValue;
                        }


                        limitVioloation = ((Int32)valueToSend > channel.UpperLimit) || ((Int32)valueToSend < channel.LowerLimit);
                        conversionOk = true;
                    }
                    catch
                    {
                        conversionError = true;
                    }
                    break;
                case BacnetObjectTypes.OBJECT_POSITIVE_INTEGER_VALUE:
                    try
                    {
                        // Converted as unsigned but compared as Int64, so the whole UInt32 range
                        // compares correctly against the channel bounds.
                        valueToSend = Convert.ToUInt32(value);
                        if (Convert.ToInt64(valueToSend) > channel.MaxPresentValue)
                        {
                            valueToSend = channel.MaxPresentValue;
                        }
                        else if (Convert.ToInt64(valueToSend) < channel.MinPresentValue)
                        {
                            valueToSend = channel.MinPresentValue;
                        }


                        limitVioloation = (Convert.ToInt64(valueToSend) > channel.UpperLimit) || (Convert.ToInt64(valueToSend) < channel.LowerLimit);
                        conversionOk = true;
                    }
                    catch
                    {
                        conversionError = true;
                    }
                    break;


                // String
                case BacnetObjectTypes.OBJECT_CHARACTERSTRING_VALUE:
                    valueToSend = Convert.ToString(value);
                    conversionOk = true;
                    break;

                case BacnetObjectTypes.OBJECT_OCTETSTRING_VALUE:
                    try
                    {
                        // Only byte and char arrays are turned into text. Any other runtime type
                        // leaves valueToSend as the placeholder and still marks the conversion as
                        // successful.
                        if (value.GetType() == typeof(byte[]))
                        {
                            valueToSend = GetStringFromByteArray((byte[])value);
                        }
                        else if (value.GetType() == typeof(char[]))
                        {
                            valueToSend = GetStringFromCharArray((char[])value);
                        }
                        conversionOk = true;
                    }
                    catch
                    {
                        conversionError = true;
                    }
                    break;

                // Binary types
                case BacnetObjectTypes.OBJECT_BINARY_INPUT:
                case BacnetObjectTypes.OBJECT_BINARY_OUTPUT:
                case BacnetObjectTypes.OBJECT_BINARY_VALUE:
                    try
                    {
                        // The configuration decides between bool and UInt32 here, but the value is
                        // published as bool in both cases further down.
                        if (_Property_UseBooleanForBinaryObjects)
                        {
                            valueToSend = Convert.ToBoolean(value);
                        }
                        else
                        {
                            valueToSend = Convert.ToUInt32(value);
                        }
                        conversionOk = true;
                    }
                    catch
                    {
                        conversionError = true;
                    }
                    break;

                // Analog types         
                case BacnetObjectTypes.OBJECT_ANALOG_INPUT:
                case BacnetObjectTypes.OBJECT_ANALOG_OUTPUT:
                case BacnetObjectTypes.OBJECT_ANALOG_VALUE:
                    try
                    {
                        valueToSend = Convert.ToSingle(value);
                        if (Convert.ToSingle(valueToSend) > channel.MaxPresentValue)
                        {
                            valueToSend = channel.MaxPresentValue;
                        }
                        else if (Convert.ToSingle(valueToSend) < channel.MinPresentValue)
                        {
                            valueToSend = channel.MinPresentValue;
                        }


                        // The limit test uses the clamped raw value. The factor applies only
                        // afterwards and only to values coming from the server, so limits are in
                        // device units.
                        limitVioloation = (Convert.ToSingle(valueToSend) > channel.UpperLimit) || (Convert.ToSingle(valueToSend) < channel.LowerLimit);
                        conversionOk = true;
                        if (fromServer)
                        {
                            valueToSend = Convert.ToSingle(ApplyFactor(channel, Convert.ToSingle(valueToSend), fromServer));
                        }
                    }
                    catch
                    {
                        conversionError = true;
                    }
                    break;
                case BacnetObjectTypes.OBJECT_LARGE_ANALOG_VALUE:
                    try
                    {
                        valueToSend = Convert.ToDouble(value);
                        if (Convert.ToDouble(valueToSend) > channel.MaxPresentValue)
                        {
                            valueToSend = channel.MaxPresentValue;
                        }
                        else if (Convert.ToDouble(valueToSend) < channel.MinPresentValue)
                        {
                            valueToSend = channel.MinPresentValue;
                        }
                        limitVioloation = (Convert.ToDouble(valueToSend) > channel.UpperLimit) || (Convert.ToDouble(valueToSend) < channel.LowerLimit);
                        conversionOk = true;
                        if (fromServer)
                        {
                            valueToSend = ApplyFactor(channel, Convert.ToDouble(valueToSend), fromServer);
                        }
                    }
                    catch
                    {
                        conversionError = true;
                    }
                    break;
                // Multistate types
                case BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT:
                case BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT:
                case BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE:
                    try
                    {
                        // Multistate values are clamped and limit-tested as Int64 to compare
                        // unsigned state numbers with the channel bounds.
                        object valueUint = Convert.ToUInt32(value);
                        if (Convert.ToInt64(valueUint) > channel.MaxPresentValue)
                        {
                            valueUint = channel.MaxPresentValue;
                        }
                        else if (Convert.ToInt64(valueUint) < channel.MinPresentValue)
                        {
                            valueUint = channel.MinPresentValue;
                        }


                        limitVioloation = (Convert.ToInt64(valueUint) > channel.UpperLimit) || (Convert.ToInt64(valueUint) < channel.LowerLimit);
                        valueToSend = valueUint;
                        conversionOk = true;
                    }
                    catch
                    {
                        conversionError = true;
                    }
                    break;

                case BacnetObjectTypes.OBJECT_DATE_VALUE:
                case BacnetObjectTypes.OBJECT_DATETIME_VALUE:
                case BacnetObjectTypes.OBJECT_TIME_VALUE:
                    try
                    {
                        // A direct cast: a value that is not a boxed DateTime throws and counts as
                        // a conversion error.
                        valueToSend = (DateTime)value;
                        conversionOk = true;
                    }
                    catch
                    {
                        conversionError = true;
                    }
                    break;
                case BacnetObjectTypes.OBJECT_DATETIME_PATTERN_VALUE:
                    try
                    {
                        valueToSend = (DateTime)value;
                        conversionOk = true;
                    }
                    catch
                    {
                        conversionError = true;
                    }
                    break;

                // Object types not listed here return false without publishing anything and
                // without reporting a conversion error.
                default:   // alles andere rausfischen (noch)
                    break;
            }


            if (conversionOk)
            {
                try
                {
                    // The first value always counts as changed. After that, Equals compares the
                    // boxed values, so the same number stored as a different type counts as a
                    // change.
                    bool valueHasChanged = true;
                    if (channel.LastValue != null)
                    {
                        valueHasChanged = !channel.LastValue.Equals(valueToSend);
                    }

                    if (valueHasChanged)
                    {
                        channel.LastValue = valueToSend;
                        SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "DynSpValue"));
                        if (sp != null)
                        {
                            if ((channel.ObjectType == BacnetObjectTypes.OBJECT_BINARY_VALUE) || (channel.ObjectType == BacnetObjectTypes.OBJECT_BINARY_INPUT) || (channel.ObjectType == BacnetObjectTypes.OBJECT_BINARY_OUTPUT))
                            {

                                // Binary objects always reach the value property as bool, whatever
                                // the boolean-for-binary setting chose above.
                                sp.SendValue(Convert.ToBoolean(valueToSend));
                            }
                            else
                            {
                                sp.SendValue(valueToSend);
                            }

                        }
                        // DateTime objects also publish a time part, a date part and the full
                        // DateTime to their own properties.
                        if ((channel.ObjectType == BacnetObjectTypes.OBJECT_DATETIME_VALUE) ||
                            (channel.ObjectType == BacnetObjectTypes.OBJECT_DATETIME_PATTERN_VALUE))
                        {

                            DataPointTimeValue dbvTime = new DataPointTimeValue((DateTime)valueToSend);
                            DateTime dv = (DateTime)valueToSend;
                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "DynSpSpNameSuffixDateTime_Time"));
                            if (sp != null)
                            {
                                sp.SendValue(dbvTime);
                            }
                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "DynSpSpNameSuffixDateTime_Date"));
                            if (sp != null)
                            {
                                sp.SendValue(new DataPointDateValue(dv));
                            }
                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "DynSpSpNameSuffixDateTime_DateTime"));
                            if (sp != null)
                            {
                                sp.SendValue(dv);
                            }
                        }


                        int unitId = channel.UnitCode;
                        string unitSymbol = GetUnitFromUnitId(unitId);

                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "DynSpUnit"));
                        if (sp != null)
                        {
                            sp.SendValue(unitSymbol);
                        }

                        // TEXT REPRESENTATION
                        string textRepresentation = "n.a.";
                        int id = channel.TextReferenceId;
                        // A TextReferenceId of -1 means no text table, and the value's own string
                        // form is used. Otherwise the value is converted to UInt32 for the lookup;
                        // if that conversion throws, the catch below skips the remaining
                        // publishing for this value.
                        if (id != -1)
                        {
                            textRepresentation = GetMultiStateRepresentation(Convert.ToUInt32(valueToSend), id, channel.ObjectType);
                        }
                        else
                        {
                            textRepresentation = valueToSend.ToString();
                        }

                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "DynSpTextRepresentation"));
                        if (sp != null)
                        {
                            sp.SendValue(textRepresentation);
                        }

                        // The limit property is sent only on a change of state: true when a
                        // violation starts and false when it ends. A repeated violation sends
                        // nothing more.
                        if (limitVioloation && !channel.LimitExceeded)
                        {
                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "DynSpLimitExceeded"));
                            if (sp != null)
                            {
                                sp.SendValue(new DataPointBooleanValue(true));
                            }
                        }
                        else
                        {
                            if (!limitVioloation && channel.LimitExceeded)
                            {
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, "DynSpLimitExceeded"));
                                if (sp != null)
                                {
                                    sp.SendValue(new DataPointBooleanValue(false));
                                }
                            }
                        }

                        // The stored flag is updated only when the value changed, because
                        // unchanged values skip this whole block.
                        channel.LimitExceeded = limitVioloation;
                    }
                }
                catch
                {
                    PrintRuntimeDebugMessage("Error sending new value to SP.");
                }
            }
            else
            {
                if (conversionError)
                {
                    PrintRuntimeDebugMessage("Conversion error.");
                }
            }

            return conversionOk;
        }



    }
}

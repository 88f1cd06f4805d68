/*
 * Handles values arriving on shared properties for date/time channels and for switching cyclic
 * polling. The three date/time handlers ignore input while the driver is not activated, and find
 * the channel from the shared property name through _channelMapNameToId and then
 * _Property_Channels. A date received on its own is only stored on the channel; a later time input
 * is merged with it and written to the device as one DATETIME present value. A full datetime input
 * is written at once for DateTime Value objects and stored on the channel otherwise.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.BacNetClient;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Scripting;
using Sydefen.Utils.Conversion;
using System;
using static Sydefen.Definitions.BacNet.CommonHelperFunctions;

namespace Sydefen.ComponentProvider.Components.BacNetClient
{
    /// <summary>
    /// Class BacNetClientComponent
    /// </summary>
    public partial class BacNetClientComponent
    {
        /// <summary>
        /// SP handler for input of datetime object. Updates the date and/or the time value of a datetime object.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SPHandler_DatetimeReceived(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            // The channel name is taken from the shared property name using this suffix. The
            // channel must be found in both maps, or the input is dropped.
            string channelName = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "DynSpSpNameSuffixDateTime_DateTime");
            if (_channelMapNameToId.ContainsKey(channelName))
            {
                if (_Property_Channels.Contains(_channelMapNameToId[channelName]))
                {
                    BacNetClientChannel channelInfo = _Property_Channels[_channelMapNameToId[channelName]];

                    // DateTime.MinValue marks "not parsed". A null or unsupported value, a failed
                    // string parse, or an exception during conversion all leave it in place, and
                    // nothing is written.
                    DateTime parsedDateTime = DateTime.MinValue;

                    try
                    {
                        if (value.GetType() == typeof(DataPointTimeValue))
                            parsedDateTime = ((DataPointTimeValue)value).ToDateTime();
                        else if (value.GetType() == typeof(DataPointDateValue))
                            parsedDateTime = ((DataPointDateValue)value).ToDateTime();
                        else if (value.GetType() == typeof(DateTime))
                            parsedDateTime = (DateTime)value;
                        else if (value.GetType() == typeof(string))
                            DateTime.TryParse(Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value)), out parsedDateTime);
                    }
                    catch(Exception e)
                    {

                    }

                    // Only DateTime Value objects are written right away. For other object types
                    // the parsed value is only kept in _LastDateTimeValue.
                    if(parsedDateTime != DateTime.MinValue) 
                    { 
                        if (channelInfo.ObjectType == BacnetObjectTypes.OBJECT_DATETIME_VALUE)
                        {
                            System.IO.BACnet.BacnetValue bacnetValue = new System.IO.BACnet.BacnetValue { Tag = BacnetApplicationTags.BACNET_APPLICATION_TAG_DATETIME, Value = parsedDateTime };

                            uint writePriority = GetWritePriority(channelInfo);
                            WriteScalarValue(channelInfo.DeviceID, new System.IO.BACnet.BacnetObjectId(channelInfo.ObjectType, channelInfo.ObjectInstance), BacnetPropertyIds.PROP_PRESENT_VALUE, bacnetValue, writePriority);

                            // The text representation is updated after the write call, with the
                            // same DateTime that was sent.
                            UpdateTextRepresentation(channelInfo, bacnetValue.Value);
                        }
                        else
                        { 
                            channelInfo._LastDateTimeValue = parsedDateTime;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// SP handler for input of date object.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SPHandler_DatetimeDateReceived(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            // Stores only the date part for the time handler to use later. Nothing is written to
            // the device here.
            if(!_DriverActivated)
                return;

            string channelName = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "DynSpSpNameSuffixDateTime_Date");
            if (_channelMapNameToId.ContainsKey(channelName))
            {
                if (_Property_Channels.Contains(_channelMapNameToId[channelName]))
                {
                    BacNetClientChannel channelInfo = _Property_Channels[_channelMapNameToId[channelName]];

                    DateTime parsedDateTime = DateTime.MinValue;

                    try
                    {
                        // Only time and date data point values are accepted here. Strings and
                        // plain DateTime values leave MinValue, so they are ignored.
                        if (value.GetType() == typeof(DataPointTimeValue))
                            parsedDateTime = ((DataPointTimeValue)value).ToDateTime();
                        else if (value.GetType() == typeof(DataPointDateValue))
                            parsedDateTime = ((DataPointDateValue)value).ToDateTime();
                    }
                    catch (Exception e)
                    {

                    }

                    if (parsedDateTime != DateTime.MinValue)
                    {
                        channelInfo._LastDateValue = new DataPointDateValue(parsedDateTime);
                    }
                }
            }
        }

        /// <summary>
        /// SP handler for input of time object.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SPHandler_DatetimeTimeReceived(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            string channelName = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "DynSpSpNameSuffixDateTime_Time");
            if (_channelMapNameToId.ContainsKey(channelName))
            {
                if (_Property_Channels.Contains(_channelMapNameToId[channelName]))
                {
                    BacNetClientChannel channelInfo = _Property_Channels[_channelMapNameToId[channelName]];

                    // If no date has been received yet, the day defaults to the earliest one
                    // DateTime can hold.
                    DateTime lastDate = new DateTime(1, 1, 1);
                    if (channelInfo._LastDateValue != null)
                    {
                        lastDate = channelInfo._LastDateValue.ToDateTime();
                    }

                    // There is no try block here, so a value that is not a DataPointTimeValue
                    // throws out of this handler.
                    DateTime parsedTime = ((DataPointTimeValue)value).ToDateTime();
                    // Combines the stored year, month and day with the received hour, minute,
                    // second and millisecond. For example, a time of 14:30:05.250 with no stored
                    // date produces 14:30:05.250 on that earliest day.
                    DateTime newDate = new DateTime(lastDate.Year, lastDate.Month, lastDate.Day, parsedTime.Hour, parsedTime.Minute, parsedTime.Second, parsedTime.Millisecond);
                                         

                    System.IO.BACnet.BacnetValue bacnetValue = new System.IO.BACnet.BacnetValue { Tag = BacnetApplicationTags.BACNET_APPLICATION_TAG_DATETIME, Value = newDate };

                    uint writePriority = GetWritePriority(channelInfo);
                    // The combined value is written as the present value whatever the channel's
                    // object type is, using the channel's own write priority.
                    WriteScalarValue(channelInfo.DeviceID, new System.IO.BACnet.BacnetObjectId(channelInfo.ObjectType, channelInfo.ObjectInstance), BacnetPropertyIds.PROP_PRESENT_VALUE, bacnetValue, writePriority);

                    UpdateTextRepresentation(channelInfo, bacnetValue.Value);
                }
            }
        }

        /// <summary>
        /// SP handler for cyclic polling activation
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SPHandler_PerformCyclicPolling(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            // Switches cyclic polling on or off. Unlike the date/time handlers, it is not gated on
            // _DriverActivated.
            try
            {
                // Values that are not recognised as boolean are ignored and leave the current
                // polling state unchanged.
                if (SydefenValueChecker.IsBoolean(value))
                {
                    _CyclicPollingActive = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }
    }
}

/*
 * Builds readable labels for dynamic shared properties, registers those properties for each
 * channel and each device, rebuilds the communication settings after loading, and tears down the
 * BACnet client when simulation is switched off. InitDynamicProperties names every property
 * through HelperFunctions, and CleanUp looks up the device status properties by the same names to
 * clear them. AfterLoad then links each channel to the property whose internal name matches the
 * channel name, and rebuilds the settings object and lookup maps from the stored properties.
 * SimulationOff hands a cloned channel list to CleanUp on a background task. CleanUp stops timers,
 * waits a bounded time for each worker thread, clears status outputs, unsubscribes online devices,
 * and detaches and disposes the client while holding initCloseLock.
 */
using Sydefen.DataPackets.BacNetClient;
using System;
using System.Collections.Generic;
using System.IO.BACnet;
using System.IO.BACnet.Storage;
using System.Threading;
using Sydefen.Communication;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Resources;
using Sydefen.DataPackets.Communication;
using Sydefen.Component.Definitions.DataPacket;
using Sydefen.Utils;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using System.IO.BACnet.Serialize;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;
using Sydefen.Component.Definitions.UIPoint;
using System.Xml.Serialization;
using Sydefen.Definitions.BacNetClient;
using Sydefen.Component.Definitions.Json;
using Sydefen.Component.Definitions.Json.JsonNode;
using Sydefen.Utils.NodeCalculator;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Sydefen.Definitions.Calendar;
using HelperFunctions = Sydefen.Definitions.BacNetClient.HelperFunctions;
using System.Linq;
using Newtonsoft.Json.Converters;
using Sydefen.DataPackets;
using Sydefen.Component.Definitions.Json.UIPoint;
using Sydefen.Definitions.DataPoint;
using System.Net.Sockets;

namespace Sydefen.ComponentProvider.Components.BacNetClient
{
    public partial class BacNetClientComponent : SydefenComponent
    {
        /// <summary>
        /// ersetzt nur gerätespezifische propertys => Gerät#FC#DeviceStatus
        /// </summary>
        private string TranslateDynDeviceSpecificSpName(string spName, string resKey)
        {
            // Both the success path and the catch assign ret, so the caller always gets a string
            // back.
            string ret;
            try
            {
                // LastIndexOf finds the final '#', so only the text after it (the property suffix)
                // is dropped and replaced. For "Dev5#FC#DeviceStatus" the kept part is "Dev5#FC".
                // If there is no '#', lPos is -1, Substring throws, and the catch returns the name
                // unchanged.
                int lPos = spName.LastIndexOf("#", StringComparison.Ordinal);
                ret = spName.Substring(0, lPos)+"#";
                // The result is the localized device word, a space, the kept prefix ending in '#',
                // and the localized text for resKey. For example: "<Device> Dev5#FC#<text for
                // resKey>".
                ret = PDRes.GetString("BacNetClient.Device") + " " + ret + PDRes.GetString(resKey);
            }
            catch (Exception e)
            {
                // Any failure is logged and the raw name is used as the label, so translation
                // never stops the caller.
                SimpleTrace.Error(e.ToString());
                ret = spName;
            }
            return ret;
        }
        private string TranslateDynSpName(string spName, string spSuffix, string resKey)
        {
            // Starts with the raw name, so a name that does not resolve to a known channel comes
            // back unchanged.
            string ret = spName;
            try
            {
                // The channel name is taken from the property name by removing the given suffix.
                // It must match a key of _channelMapNameToId for the lookup below to succeed.
                string channelName = HelperFunctions.GetChannelNameFromSpName(spName,spSuffix);

                // Both checks must pass before either indexer is used. The name has to map to an
                // id, and that id has to still exist in _Property_Channels; otherwise the raw name
                // is kept.
                if (_channelMapNameToId.ContainsKey(channelName)
                    && _Property_Channels.Contains(_channelMapNameToId[channelName]))
                {
                    var channel = _Property_Channels[_channelMapNameToId[channelName]];
                    int lPos = spName.LastIndexOf("#", StringComparison.Ordinal);

                    var msg = PDRes.GetString(resKey);

                    // Object types that have no case below give an empty string, so the label then
                    // contains "##" between the device ID and the object name.
                    var typeString = GetObjectTypeString(channel.ObjectType);
                    // Builds "<Device> {DeviceID}#{type}#{object name} ({instance})#{message}".
                    // For device 12, an analog input named Temp with instance 3, this gives
                    // "<Device> 12#<analog input text>#Temp (3)#<message>".
                    ret = PDRes.GetString("BacNetClient.Device") + " "+ channel.DeviceID.ToString() + "#"
                        + typeString + "#"
                        + channel.BacNetObjectName + " (" + channel.ObjectInstance.ToString() + ")#"
                        + msg;
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ret = spName;
            }
            return ret;
        }
        /// <summary>
        /// Maps the listed BACnet object types to their resource text. Any type without a case
        /// returns an empty string rather than throwing.
        /// </summary>
        private string GetObjectTypeString(Sydefen.Definitions.BacNet.BacnetObjectTypes type)
        {
            // Stays empty when no case matches the type.
            string resType = "";
            switch (type)
            {
                case Definitions.BacNet.BacnetObjectTypes.OBJECT_BINARY_INPUT:
                    resType = InvisibleRes.ENUM_BACNET_OBJECTTYPE_BINARY_INPUT;
                    break;

                case Definitions.BacNet.BacnetObjectTypes.OBJECT_BINARY_OUTPUT:
                    resType = InvisibleRes.ENUM_BACNET_OBJECTTYPE_BINARY_OUTPUT;
                    break;

                case Definitions.BacNet.BacnetObjectTypes.OBJECT_BINARY_VALUE:
                    resType = InvisibleRes.ENUM_BACNET_OBJECTTYPE_BINARY_VALUE;
                    break;

                case Definitions.BacNet.BacnetObjectTypes.OBJECT_ANALOG_INPUT:
                    resType = InvisibleRes.ENUM_BACNET_OBJECTTYPE_ANALOG_INPUT;
                    break;

                case Definitions.BacNet.BacnetObjectTypes.OBJECT_ANALOG_OUTPUT:
                    resType = InvisibleRes.ENUM_BACNET_OBJECTTYPE_ANALOG_OUTPUT;
                    break;

                case Definitions.BacNet.BacnetObjectTypes.OBJECT_ANALOG_VALUE:
                    resType = InvisibleRes.ENUM_BACNET_OBJECTTYPE_ANALOG_VALUE;
                    break;

                case Definitions.BacNet.BacnetObjectTypes.OBJECT_TRENDLOG:
                    resType = InvisibleRes.ENUM_BACNET_OBJECTTYPE_TRENDLOG;
                    break;

                case Definitions.BacNet.BacnetObjectTypes.OBJECT_LARGE_ANALOG_VALUE:
                    resType = InvisibleRes.ENUM_BACNET_OBJECTTYPE_LARGE_ANALOG_VALUE;
                    break;

                case Definitions.BacNet.BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT:
                    resType = InvisibleRes.ENUM_BACNET_OBJECTTYPE_MULTI_STATE_INPUT;
                    break;

                case Definitions.BacNet.BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT:
                    resType = InvisibleRes.ENUM_BACNET_OBJECTTYPE_MULTI_STATE_OUTPUT;
                    break;

                case Definitions.BacNet.BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE:
                    resType = InvisibleRes.ENUM_BACNET_OBJECTTYPE_MULTI_STATE_VALUE;
                    break;

                case Definitions.BacNet.BacnetObjectTypes.OBJECT_INTEGER_VALUE:
                    resType = InvisibleRes.ENUM_BACNET_OBJECTTYPE_INTEGER_VALUE;
                    break;

                case Definitions.BacNet.BacnetObjectTypes.OBJECT_POSITIVE_INTEGER_VALUE:
                    resType = InvisibleRes.ENUM_BACNET_OBJECTTYPE_POSITIVE_INTEGER_VALUE;
                    break;

                case Definitions.BacNet.BacnetObjectTypes.OBJECT_OCTETSTRING_VALUE:
                    resType = InvisibleRes.ENUM_BACNET_OBJECTTYPE_OCTETSTRING_VALUE;
                    break;

                case Definitions.BacNet.BacnetObjectTypes.OBJECT_CHARACTERSTRING_VALUE:
                    resType = InvisibleRes.ENUM_BACNET_OBJECTTYPE_CHARACTERSTRING_VALUE;
                    break;

                case Definitions.BacNet.BacnetObjectTypes.OBJECT_TIME_PATTERN_VALUE:
                    resType = InvisibleRes.ENUM_BACNET_OBJECTTYPE_TIME_PATTERN_VALUE;
                    break;

                case Definitions.BacNet.BacnetObjectTypes.OBJECT_TIME_VALUE:
                    resType = InvisibleRes.ENUM_BACNET_OBJECTTYPE_TIME_VALUE;
                    break;

                case Definitions.BacNet.BacnetObjectTypes.OBJECT_DATE_PATTERN_VALUE:
                    resType = InvisibleRes.ENUM_BACNET_OBJECTTYPE_DATE_PATTERN_VALUE;
                    break;

                case Definitions.BacNet.BacnetObjectTypes.OBJECT_DATE_VALUE:
                    resType = InvisibleRes.ENUM_BACNET_OBJECTTYPE_DATE_VALUE;
                    break;

                case Definitions.BacNet.BacnetObjectTypes.OBJECT_DATETIME_PATTERN_VALUE:
                    resType = InvisibleRes.ENUM_BACNET_OBJECTTYPE_DATETIME_PATTERN_VALUE;
                    break;

                case Definitions.BacNet.BacnetObjectTypes.OBJECT_DATETIME_VALUE:
                    resType = InvisibleRes.ENUM_BACNET_OBJECTTYPE_DATETIME_VALUE;
                    break;

                case Definitions.BacNet.BacnetObjectTypes.OBJECT_LIGHTING_VALUE:
                    resType = InvisibleRes.ENUM_BACNET_OBJECTTYPE_LIGHTING_VALUE;
                    break;

                case Definitions.BacNet.BacnetObjectTypes.OBJECT_FILE:
                    resType = InvisibleRes.ENUM_BACNET_OBJECTTYPE_FILE;
                    break;

                case Definitions.BacNet.BacnetObjectTypes.OBJECT_NOTIFICATION_CLASS:
                    resType = InvisibleRes.ENUM_BACNET_OBJECTTYPE_NOTIFICATION_CLASS;
                    break;

                case Definitions.BacNet.BacnetObjectTypes.OBJECT_SCHEDULE:
                    resType = InvisibleRes.ENUM_BACNET_OBJECTTYPE_SCHEDULE;
                    break;
            }
            return resType;
        }

        /// <summary>
        /// Runs CleanUp in the background only if the driver was activated, and then always calls
        /// the base implementation.
        /// </summary>
        public override void SimulationOff()
        {
            // Stays null when there are no channels; CleanUp then skips resetting the per-device
            // status properties.
            BacNetClientChannelList bacNetClientChannel = null;
            if(_Property_Channels != null)
            {
                // The background task receives the object returned by Clone() rather than the live
                // _Property_Channels collection.
                bacNetClientChannel = (BacNetClientChannelList)_Property_Channels.Clone();                
            }
            if(_DriverActivated)
            {
                // Started on a task, so SimulationOff does not block for the thread waits in
                // CleanUp, which can take about two seconds per worker thread. base.SimulationOff
                // may therefore run before the clean-up has finished.
                Task.Factory.StartNew(() =>CleanUp(bacNetClientChannel));                
            }
            base.SimulationOff();
        }

        /// <summary>
        /// Stops all periodic work and worker threads, clears the driver and device status outputs,
        /// unsubscribes online devices, and releases the BACnet client. Failures inside are logged
        /// or ignored so that the remaining steps still run.
        /// </summary>
        private void CleanUp(BacNetClientChannelList channelListCopy)
        {
            // Returns at once if a clean-up is already in progress or there is no client. In that
            // case even the status resets below are skipped.
            if (_cleanupRunning || _client == null)
            {
                return;
            }

            // The flag is set before the lock is taken and cleared only after the lock is
            // released. A call that arrives meanwhile sees it and returns at the check above.
            _cleanupRunning = true;
                        

            // Holding initCloseLock keeps this teardown from interleaving with any other block
            // locked on the same object.
            lock (initCloseLock)
            {
                try
                {
                    // Timers are stopped first, so no resubscription, connection check, WhoIs, or
                    // second-timer callback starts new work while the threads and the client are
                    // being shut down.
                    _cyclicTimerProvider?.UnregisterRegisterTimer(_secondTimerGuid);
                    Timer_Resubscription_Stop();
                    Timer_ConnectionCheck_Stop();
                    Timer_WhoIs_Stop();
                    // Signals the worker threads to stop. The loops below only wait for their
                    // working flags to drop.
                    _StopRequested = true;
                    // Polls every 100 ms until the update thread is gone, is no longer working, or
                    // 2000 ms have passed since this tick count.
                    int ticks = Environment.TickCount;
                    try
                    {
                        while (_UpdateThread != null
                            && _UpdateThreadWorking
                            && !TimeFunctions.IsTimeoutEllapsed(ticks, 2000))
                        {
                            Thread.Sleep(100);
                        }

                        if(_UpdateThreadWorking && _UpdateThread != null)
                        {                            
                            // Aborted only if the thread is still marked as working after the wait
                            // has timed out. The empty catch swallows any exception from waiting
                            // or aborting, so the teardown continues.
                            _UpdateThread?.Abort();
                        }
                    }
                    catch
                    {

                    }

                    // The reference is dropped whether the thread ended by itself, was aborted, or
                    // the abort failed.
                    _UpdateThread = null;
                    // The network value thread gets its own fresh 2000 ms budget, so the two waits
                    // together can last about four seconds.
                    ticks = Environment.TickCount;
                    try
                    {
                        while (_UpdateValuesFromNetThread != null
                            && _UpdateValuesFromNetThreadWorking
                            && !TimeFunctions.IsTimeoutEllapsed(ticks, 2000))
                        {
                            Thread.Sleep(100);
                        }

                        if (_UpdateValuesFromNetThreadWorking && _UpdateValuesFromNetThread != null)
                        {
                            _UpdateValuesFromNetThread?.Abort();
                        }
                    }
                    catch
                    {

                    }
                    _UpdateValuesFromNetThread = null;

                    // Sends null on the driver state output to clear it; the null-conditional
                    // skips this if that property was never set.
                    _spOutDriverState?.SendValue(null);

                    if (channelListCopy != null)
                    {
                        try
                        {
                            // Several channels can share one DeviceID. The list makes sure each
                            // device's status property is cleared only once.
                            List<uint> deviceList = new List<uint>();
                            foreach (var kvp in channelListCopy.Values)
                            {
                                try
                                {
                                    if (!deviceList.Contains(kvp.DeviceID))
                                    {
                                        deviceList.Add(kvp.DeviceID);
                                        // The name is built from the same device ID and suffix
                                        // used in InitDynamicProperties, so this lookup finds the
                                        // status property registered there.
                                        string tmpName = Sydefen.Definitions.BacNetClient.HelperFunctions.GetSpNameFromDeviceName(kvp.DeviceID, "SpNameSuffixDeviceStatus");
                                        var tmpSp = base.SharedProperties.GetSharedPropertyByInternalName(tmpName);
                                        // A missing property is skipped. An exception for one
                                        // device is caught per item, so the other devices are
                                        // still reset.
                                        tmpSp?.SendValue(null);
                                    }

                                }
                                catch
                                {
                                }
                            }
                        }
                        catch
                        {
                        }
                    }

                    if (_client != null)
                    {
                        try
                        {
                            // Only devices marked online are unsubscribed from COV for their
                            // channels. Every device is then set offline, because that assignment
                            // sits outside the inner try and runs even if the unsubscribe throws.
                            foreach (var kvp in Devices)
                            {
                                try
                                {
                                    if (kvp.Value.Online == true)
                                    {
                                        SubscribeCOV4AllChannels(kvp.Value.DeviceChannel.DeviceID, SubscriptionType.Unsubscribe, _Property_SubscripeAllObjects, false);
                                    }
                                }
                                catch
                                {

                                }
                                kvp.Value.Online = false;
                            }
                        }
                        catch
                        {

                        }
                        // The handlers are detached before Dispose. Removing with a new delegate
                        // works because delegates compare equal when they have the same target and
                        // method.
                        _client.OnWhoIs -= new BacnetClient.WhoIsHandler(handler_OnWhoIs);
                        _client.OnIam -= new BacnetClient.IamHandler(handler_OnIam);
                        _client.OnCOVNotification -= new BacnetClient.COVNotificationHandler(handler_OnCOVNotification);
                        _client.OnEventNotify -= new BacnetClient.EventNotificationCallbackHandler(handler_OnEventNotify);
                        _client.OnReadPropertyRequest -= new BacnetClient.ReadPropertyRequestHandler(handler_OnReadPropertyRequest);
                        _client.OnReadPropertyMultipleRequest -= new BacnetClient.ReadPropertyMultipleRequestHandler(handler_OnReadPropertyMultipleRequest);
                        _client?.Dispose();
                        // With _client null, any later CleanUp call returns at the entry check
                        // until a new client is assigned.
                        _client = null;
                    }

                }
                catch (Exception e)
                {
                    // An unexpected error is logged. The lock is still released, and the flag
                    // below is still cleared.
                    SimpleTrace.Error(e.ToString());
                }
            }
            PrintRuntimeDebugMessage("Component stopped");
            // Cleared last, after the stop message, so a new clean-up can run afterwards.
            _cleanupRunning = false;
        }

        /// <summary>
        /// Registers the dynamic shared properties after the base ones. The per-channel set depends
        /// on the object type: file, schedule, trend log, or value object. A second pass then adds
        /// the per-device status and control properties.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            // Channels whose object type is not supported get no per-channel properties, but the
            // second loop still creates properties for their device.
            foreach (var kvp in _Property_Channels.Values)
            {
                if(kvp.ObjectTypeSupported())
                {
                    if (kvp.ObjectType == Definitions.BacNet.BacnetObjectTypes.OBJECT_FILE)
                    {
                        // Each registration passes the component ID delegate, the name built from
                        // channel and suffix, a declared type, the types accepted from the
                        // framework, and a receive handler. Entries with null in the last three
                        // places only declare a type.
                        base.SharedProperties.AddSharedProperty(new Sydefen.Component.Definitions.Communication.GetComponentIDDelegate(base.GetID)
                            , HelperFunctions.GetSpNameFromChannelName(kvp,"DynSpSpNameSuffixFile_Buffer")
                            , typeof(byte[]), new Type[] { typeof(byte[]) }
                            , new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_FileContentReceived)
                            , null);
                        base.SharedProperties.AddSharedProperty(new Sydefen.Component.Definitions.Communication.GetComponentIDDelegate(base.GetID)
                            , HelperFunctions.GetSpNameFromChannelName(kvp,"DynSpSpNameSuffixFile_Position")
                            , typeof(int), new Type[] { typeof(int) }
                            , new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_FilePositionReceived)
                            , null);
                        // The read trigger declares no type of its own and only accepts an int,
                        // which SPHandler_FileReadTriggerReceived handles.
                        base.SharedProperties.AddSharedProperty(new Sydefen.Component.Definitions.Communication.GetComponentIDDelegate(base.GetID)
                            , HelperFunctions.GetSpNameFromChannelName(kvp,"DynSpSpNameSuffixFile_ReadTrigger")
                            , null, new Type[] { typeof(int) }//int, weil boolean als event nicht gesendet werden kann.
                            , new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_FileReadTriggerReceived)
                            , null);
                    }
                    else if (kvp.ObjectType == Definitions.BacNet.BacnetObjectTypes.OBJECT_SCHEDULE)
                    {
                        // Schedules get a text view, a calendar editor link, present and default
                        // values, and start and end dates. The date properties accept either a
                        // DateTime or a string.
                        base.SharedProperties.AddSharedProperty(new Sydefen.Component.Definitions.Communication.GetComponentIDDelegate(base.GetID)
                            , HelperFunctions.GetSpNameFromChannelName(kvp,"DynSpTextRepresentation")
                            , typeof(string), null, null, null);
                        base.SharedProperties.AddSharedProperty(new Sydefen.Component.Definitions.Communication.GetComponentIDDelegate(base.GetID)
                            , HelperFunctions.GetSpNameFromChannelName(kvp,"SpSuffixCalendarEditor")
                            , typeof(CalendarToEditorData), new Type[] { typeof(CalendarToEditorData) }
                            , new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_CalendarEditor), null);
                        base.SharedProperties.AddSharedProperty(new Sydefen.Component.Definitions.Communication.GetComponentIDDelegate(base.GetID)
                            , HelperFunctions.GetSpNameFromChannelName(kvp,"SpSuffixSchedulePresentValue")
                            , typeof(object), null, null, null);
                        base.SharedProperties.AddSharedProperty(new Sydefen.Component.Definitions.Communication.GetComponentIDDelegate(base.GetID)
                            , HelperFunctions.GetSpNameFromChannelName(kvp,"SpSuffixScheduleDefaultValue")
                            , typeof(object), new Type[] { typeof(object) }
                            , new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ScheduleDefaultValue), null);
                        base.SharedProperties.AddSharedProperty(new Sydefen.Component.Definitions.Communication.GetComponentIDDelegate(base.GetID)
                            , HelperFunctions.GetSpNameFromChannelName(kvp,"SpSuffixScheduleStartDate")
                            , typeof(DateTime), new Type[] { typeof(DateTime), typeof(string) }
                            , new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ScheduleStartDate), null);
                        base.SharedProperties.AddSharedProperty(new Sydefen.Component.Definitions.Communication.GetComponentIDDelegate(base.GetID)
                            , HelperFunctions.GetSpNameFromChannelName(kvp,"SpSuffixScheduleEndDate")
                            , typeof(DateTime), new Type[] { typeof(DateTime), typeof(string) }
                            , new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ScheduleEndDate), null);
                    }
                    else if(kvp.ObjectType == Definitions.BacNet.BacnetObjectTypes.OBJECT_TRENDLOG)
                    {
                        // Trend logs get a string with the log data, an int count, and a clear
                        // trigger that accepts any object.
                        base.SharedProperties.AddSharedProperty(new Sydefen.Component.Definitions.Communication.GetComponentIDDelegate(base.GetID)
                            , HelperFunctions.GetSpNameFromChannelName(kvp, "SpNameSuffixTrendlog")
                            , typeof(string), null, null, null);
                        base.SharedProperties.AddSharedProperty(new Sydefen.Component.Definitions.Communication.GetComponentIDDelegate(base.GetID)
                            , HelperFunctions.GetSpNameFromChannelName(kvp, "SpNameSuffixTrendlogCount")
                            , typeof(int), null, null, null);
                        base.SharedProperties.AddSharedProperty(new Sydefen.Component.Definitions.Communication.GetComponentIDDelegate(base.GetID)
                            , HelperFunctions.GetSpNameFromChannelName(kvp, "SpNameSuffixTrendlogClear")
                            , null, new Type[] { typeof(object) }
                            , new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_TrendLogClear), null);
                    }
                    else
                    {
                        /** Main channel communication */
                        base.SharedProperties.AddSharedProperty(new Sydefen.Component.Definitions.Communication.GetComponentIDDelegate(base.GetID)
                            , HelperFunctions.GetSpNameFromChannelName(kvp,"DynSpValue")
                            , kvp.GetTypeSending(), kvp.GetTypeReceiving()
                            , new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ValueChannelReceived), null);

                        // Besides the value property above, which takes its send and receive types
                        // from the channel, every other supported object gets a read-only text
                        // representation.
                        base.SharedProperties.AddSharedProperty(new Sydefen.Component.Definitions.Communication.GetComponentIDDelegate(base.GetID)
                            , HelperFunctions.GetSpNameFromChannelName(kvp,"DynSpTextRepresentation")
                            , typeof(string), null, null, null);

                        // Relinquish is only offered for object types that CommonHelperFunctions
                        // reports as commandable.
                        if(Definitions.BacNet.CommonHelperFunctions.ObjectTypeCommandable(kvp.ObjectType))
                        {
                            base.SharedProperties.AddSharedProperty(new Sydefen.Component.Definitions.Communication.GetComponentIDDelegate(base.GetID)
                                , HelperFunctions.GetSpNameFromChannelName(kvp,"DynSpRelinquish")
                                , null, new Type[] { typeof(object) }
                                , new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_Relinquish), null);
                        }

                        // Date-time objects get separate time, date, and combined properties, each
                        // with its own handler. All other value objects get unit and
                        // limit-exceeded properties instead.
                        if (kvp.ObjectType == Definitions.BacNet.BacnetObjectTypes.OBJECT_DATETIME_VALUE ||
                            kvp.ObjectType == Definitions.BacNet.BacnetObjectTypes.OBJECT_DATETIME_PATTERN_VALUE)
                        {
                            base.SharedProperties.AddSharedProperty(new Sydefen.Component.Definitions.Communication.GetComponentIDDelegate(base.GetID)
                                        , HelperFunctions.GetSpNameFromChannelName(kvp,"DynSpSpNameSuffixDateTime_Time")
                                        , typeof(DataPointTimeValue), new Type[] { typeof(DataPointTimeValue) }
                                        , new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_DatetimeTimeReceived), null);
                            base.SharedProperties.AddSharedProperty(new Sydefen.Component.Definitions.Communication.GetComponentIDDelegate(base.GetID)
                                        , HelperFunctions.GetSpNameFromChannelName(kvp,"DynSpSpNameSuffixDateTime_Date")
                                        , typeof(DataPointDateValue), new Type[] { typeof(DataPointDateValue) }
                                        , new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_DatetimeDateReceived), null);
                            base.SharedProperties.AddSharedProperty(new Sydefen.Component.Definitions.Communication.GetComponentIDDelegate(base.GetID)
                                        , HelperFunctions.GetSpNameFromChannelName(kvp,"DynSpSpNameSuffixDateTime_DateTime")
                                        , typeof(DataPointDateValue), new Type[] { typeof(DataPointDateValue) }
                                        , new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_DatetimeReceived), null);
                        }
                        else
                        {
                            base.SharedProperties.AddSharedProperty(new Sydefen.Component.Definitions.Communication.GetComponentIDDelegate(base.GetID)
                                        , HelperFunctions.GetSpNameFromChannelName(kvp, "DynSpUnit")
                                        , typeof(string), null, null, null);
                            base.SharedProperties.AddSharedProperty(new Sydefen.Component.Definitions.Communication.GetComponentIDDelegate(base.GetID)
                                        , HelperFunctions.GetSpNameFromChannelName(kvp, "DynSpLimitExceeded")
                                        , typeof(DataPointBooleanValue), null, null, null);
                        }
                    }                    
                }     
            }

            // This pass covers all channels, supported or not. devicesAlreadyAdded creates the
            // five device properties once per distinct DeviceID. For channels on devices 5, 5 and
            // 7, only devices 5 and 7 get them, ten properties in total.
            List<uint> devicesAlreadyAdded = new List<uint>();
            foreach (var kvp in _Property_Channels.Values)
            {
                if (!devicesAlreadyAdded.Contains(kvp.DeviceID))
                {
                    base.SharedProperties.AddSharedProperty(new Sydefen.Component.Definitions.Communication.GetComponentIDDelegate(base.GetID)
                                    , HelperFunctions.GetSpNameFromDeviceName(kvp.DeviceID, "SpNameSuffixDeviceStatus")
                                    , typeof(DataPointBooleanValue), null, null, null);

                    base.SharedProperties.AddSharedProperty(new Sydefen.Component.Definitions.Communication.GetComponentIDDelegate(base.GetID)
                                    , HelperFunctions.GetSpNameFromDeviceName(kvp.DeviceID, "SpNameSuffixDeviceRelinquisch")
                                    , null, new Type[] { typeof(object) },
                                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_RelinquishDevice), null);

                    base.SharedProperties.AddSharedProperty(new Sydefen.Component.Definitions.Communication.GetComponentIDDelegate(base.GetID)
                                    , HelperFunctions.GetSpNameFromDeviceName(kvp.DeviceID, "SpNameSuffixDevicePollingInProgress")
                                    , typeof(bool), null, null, null);

                    base.SharedProperties.AddSharedProperty(new Sydefen.Component.Definitions.Communication.GetComponentIDDelegate(base.GetID)
                                    , HelperFunctions.GetSpNameFromDeviceName(kvp.DeviceID, "SpNameSuffixDevicePollingTime")
                                    , typeof(UInt16), null, null, null);

                    base.SharedProperties.AddSharedProperty(new Sydefen.Component.Definitions.Communication.GetComponentIDDelegate(base.GetID)
                                    , HelperFunctions.GetSpNameFromDeviceName(kvp.DeviceID, "SpNameSuffixDevicePollingResult")
                                    , typeof(bool), null, null, null);

                    // The device is recorded after its properties are added, so later channels of
                    // the same device skip this block.
                    devicesAlreadyAdded.Add(kvp.DeviceID);
                }
            }
        }

        /// <summary>
        /// Runs after the stored configuration is loaded. It links channels to their properties,
        /// copies the driver state, rebuilds the settings object, and refreshes the maps.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            // Each channel takes the SPID of the shared property whose internal name equals the
            // channel name. A channel with no match keeps the SPID it already had.
            foreach (var item in _Property_Channels.Values)
            {
                var sp = SharedProperties.GetSharedPropertyByInternalName(item.Name);
                if (sp != null)
                {
                    item.SPID = sp.SPID;
                }
            }

            // The persisted on/off setting decides whether SimulationOff will start a clean-up.
            _DriverActivated = _Property_DriverOnOff;
            // A new settings object is built from the individual stored properties. MaxSegments is
            // cast to int and ProposedWindowSize to byte to fit the settings fields.
            _Property_CommunicationSettings = new Definitions.BacNetCommon.BacNetCommunicationSettings()
            {
                BacnetMaxSegments = (int)_Property_MaxSegments,
                CommunicationType = _Property_CommunicationType,
                DirectedBroadCasts = _Property_DirectedBroadcasts,
                IPAddress = _Property_IPAddress,
                Port = _Property_Port,
                SecureConnectionConfig = _Property_SecureConfiguration,
                TcpInterfaceFriendlyName = _Property_TcpInterfaceFriendlyName,
                DontFragment = _Property_DontFragment,
                ExclusivePort = _Property_ExclusivePort,
                MaxPayload = _Property_MaxPayload,
                Timeout= _Property_Timeout,
                ProposedWindowSize = (byte)_Property_ProposedWindowSize,
                Retries = _Property_Retries
            };
            // The channel list gets the same settings object that is stored in
            // _Property_CommunicationSettings.
            _Property_Channels.BacNetCommunicationSettings = _Property_CommunicationSettings;
            // These three calls run last, after the SPIDs and settings above are in place.
            MapChannelSettingsToDeviceConfigList();
            FillChannelMaps();
            UpdateDictionaries();
        }
    }
}

/*
 * Keeps the lookup maps for a BACnet client component and runs its read, write and polling loops.
 * FillChannelMaps rebuilds Devices, _channelMapNameToId and _mapBacnetObjectToChannel from the
 * configured channels and devices. ReadValue resolves a device's address through the BacNode
 * stored on its Devices entry, sends ReadPropertyRequest and joins a date and time pair into one
 * DATETIME value. One loop drains queued channel/value pairs into WriteToBacnetServer every 10 ms.
 * The other calls UpdateAllChannels about once per second while polling or a manual read is
 * requested. Both loops end once _StopRequested is set.
 */
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.BacNetClient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Collections.Concurrent;

using System.IO.BACnet;
using System.IO.BACnet.Base;
using System.IO.BACnet.Serialize;
using System.Collections;

using Sydefen.Definitions.BacNet;

namespace Sydefen.ComponentProvider.Components.BacNetClient
{
    public partial class BacNetClientComponent
    {
        /// <summary>
        /// Filled elsewhere and drained only by UpdateValuesFromNetThreadFunction. Being
        /// concurrent, producers and the writer loop can use it without a lock.
        /// </summary>
        private ConcurrentQueue<HandleValueFromNetData> _handleValuesFromNetQueue = new ConcurrentQueue<HandleValueFromNetData>();

        private object m_lockDevicesList = new object();
        bool _CyclicServerStateCheck = true;

        bool _DriverActivated = true;

        /// <summary>
        /// Keyed by device id and rebuilt in FillChannelMaps. An entry can exist without a
        /// DeviceChannel when only a channel refers to that id.
        /// </summary>
        private Dictionary<uint, BacnetDevice> Devices = new Dictionary<uint, BacnetDevice>();
        /// <summary>
        /// Maps a channel name to its ID text. When names repeat, the first channel enumerated
        /// keeps the entry and later ones are skipped.
        /// </summary>
        private Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();

        /// <summary>
        /// Nested as device id, then object type, then instance, then channel. The first channel
        /// seen for a given triple wins.
        /// </summary>
        private Dictionary<uint, Dictionary<BacnetObjectTypes, Dictionary<uint, Sydefen.Definitions.BacNetClient.BacNetClientChannel>>> _mapBacnetObjectToChannel = new Dictionary<uint, Dictionary<BacnetObjectTypes, Dictionary<uint, Sydefen.Definitions.BacNetClient.BacNetClientChannel>>>();

        Dictionary<Sydefen.Definitions.BacNet.BacnetObjectTypes, Int32> _ObjectTypeIds = new Dictionary<BacnetObjectTypes, int>();
        Dictionary<Int64, string> _Units = new Dictionary<Int64, string>();
        Dictionary<Int64, List<string>> _MultiStateRepresentations = new Dictionary<Int64, List<string>>();

        string compId = "";
        string compName = "";

        private object initCloseLock = new object();
        private object testLock = new object();

        /// <summary>
        /// getAdd gives the address only for the device id it was built with, otherwise null.
        /// Example: a BacNode built with id 5 returns its address for getAdd(5) and null for
        /// getAdd(6).
        /// </summary>
        private class BacNode
        {
            private BacnetAddress adr;
            private uint device_id;
            public BacNode(BacnetAddress adr, uint device_id)
            {
                this.adr = adr;
                this.device_id = device_id;
            }
            public BacnetAddress getAdd(uint device_id)
            {
                if (this.device_id == device_id)
                    return adr;
                else
                    return null;
            }
        }
        int _FilePosition = -1;

        ulong LastCovNotificationCount = UInt64.MaxValue;
        ulong LastPollCount = UInt64.MaxValue;
        ulong LastPollErrorCount = UInt64.MaxValue;
        ulong LastSubscriptionCount = UInt64.MaxValue;
        ulong LastSubscriptionErrorCount = UInt64.MaxValue;

        private enum SubscriptionType
        {
            Subscribe,
            Renew,
            Unsubscribe
        }

        private DateTime LastServerCheck = DateTime.MinValue;

        private UInt32 DeviceToDebug = 2098179;

        /// <summary>
        /// Any failure returns false and leaves Value as BacnetValue(null). Failures are: driver
        /// off with no cleanup running, no client, no known address, a failed or throwing request,
        /// an empty result, or a NULL-tagged first value. Otherwise it returns the first value,
        /// except for the two date-time object types.
        /// </summary>
        private bool ReadValue(uint device_id, BacnetObjectId BacnetObject, BacnetPropertyIds Property, out BacnetValue Value)
        {
            Value = new BacnetValue(null);

            try
            {
                // Reads are still allowed while cleanup runs, even after the driver is
                // deactivated.
                if ((_DriverActivated == false) && (_cleanupRunning == false))
                    return false;
                if (_client == null)
                    return false;
                BacnetAddress adr = DeviceAddr(device_id);
                if (adr == null)
                    return false;

                IList<BacnetValue> NewValues;

                try
                {
                    if (!_client.ReadPropertyRequest(adr, BacnetObject, Property, out NewValues))
                    {
                        PrintRuntimeDebugMessage(String.Format("ReadValue({0} - {1}) : ReadPropertyRequest() failed", adr, BacnetObject), false, false);
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    PrintRuntimeDebugMessage(String.Format("ReadValue({0} - {1}) : ReadPropertyRequest() Exception: {2}", adr, BacnetObject, ex.Message), false, false);
                    return false;
                }

                // A NULL tag in the first element counts as no value, just like an empty list.
                if (NewValues == null || NewValues.Count == 0 || NewValues[0].Tag == BacnetApplicationTags.BACNET_APPLICATION_TAG_NULL)
                {
                    PrintRuntimeDebugMessage(String.Format("ReadValue({0} - {1}) : ReadPropertyRequest() got no value", adr, BacnetObject), false, false);
                    return false;
                }

                // Change format of BacDate to datetime, because it is not supported by other bacnet components
                if (BacnetObject.type == BacnetObjectTypes.OBJECT_DATETIME_VALUE)
                {
                    // The date comes from the first element. If that element is not a DateTime,
                    // the cast throws and the outer catch returns false. With only one element the
                    // time stays 00:00:00.000.
                    var d = NewValues[0];
                    DateTime Date = (DateTime)d.Value;
                    DateTime Time = new DateTime();

                    if (NewValues.Count >= 2)
                    {
                        var t = NewValues[1];
                        if (t.Value != null && t.Value.GetType() == typeof(DateTime))
                        {
                            Time = (DateTime)t.Value;
                        }
                        else
                        {
                            PrintRuntimeDebugMessage(String.Format("ReadValue({0} - {1}) : ReadPropertyRequest() got no DateTime value", adr, BacnetObject), false, false);
                            return false;
                        }
                    }

                    // Year, month and day come from the date element; hour, minute, second and
                    // millisecond come from the time element. A second element that is not a
                    // DateTime fails the read instead of falling back to midnight.
                    DateTime NewDate = new DateTime(Date.Year, Date.Month, Date.Day, Time.Hour, Time.Minute, Time.Second, Time.Millisecond);
                    Value = new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_DATETIME, NewDate);
                }
                else if (BacnetObject.type == BacnetObjectTypes.OBJECT_DATETIME_PATTERN_VALUE)
                {
                    var d = NewValues[0];
                    DateTime Date = (DateTime)d.Value;
                    DateTime Time = new DateTime();

                    if (NewValues.Count >= 2)
                    {
                        var t = NewValues[1];
                        if (t.Value != null && t.Value.GetType() == typeof(DateTime))
                        {
                            Time = (DateTime)t.Value;
                        }
                        else
                        {
                            PrintRuntimeDebugMessage(String.Format("ReadValue({0} - {1}) : ReadPropertyRequest() got no DateTime value", adr, BacnetObject), false, false);
                            return false;
                        }
                    }

                    DateTime NewDate = new DateTime(Date.Year, Date.Month, Date.Day, Time.Hour, Time.Minute, Time.Second, Time.Millisecond);
                    Value = new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_DATETIME, NewDate);
                }
                else
                {
                    Value = NewValues[0];
                }

                return true;
            }
            catch (Exception ex)
            {
                // Logged to both the trace and the debug output, then control falls through to the
                // final return false.
                string msg = $"BacNetClient - ReadValue(Device={device_id} Obj={ BacnetObject.type}:{ BacnetObject.instance}, Prop={ Property}) Exception: { ex.Message}";
                SimpleTrace.Error(msg);
                PrintRuntimeDebugMessage(msg, false, false);
            }
            return false;
        }

        /// <summary>
        /// Returns null for an unknown id, or when BacnetDeviceObject is not a BacNode, null
        /// included.
        /// </summary>
        private BacnetAddress DeviceAddr(uint device_id)
        {
            if (Devices.ContainsKey(device_id))
            {
                if (Devices[device_id].BacnetDeviceObject is BacNode)
                    return (Devices[device_id].BacnetDeviceObject as BacNode).getAdd(device_id);
            }

            return null;
        }

        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        public override Sydefen.Definitions.Info.ConnectionComponentInfo GetConnectionDatapoints(Lazy<Sydefen.Definitions.Info.SharedPropertyInfoList> lst)
        {
            return BacNetClientConnectionComponentInfoCreator.Create(this, lst);
        }

        /// <summary>
        /// Runs until _StopRequested is set and marks itself as working while it runs. Each pass
        /// empties the queue and then sleeps 10 ms. An exception from WriteToBacnetServer is
        /// swallowed and ends that pass, so the remaining items are written on the next pass.
        /// </summary>
        public void UpdateValuesFromNetThreadFunction()
        {
            _UpdateValuesFromNetThreadWorking = true;
            while (!_StopRequested)
            {
                try
                {
                    while (!_handleValuesFromNetQueue.IsEmpty)
                    {
                        HandleValueFromNetData HandleData = null;
                        if (_handleValuesFromNetQueue.TryDequeue(out HandleData))
                        {
                            WriteToBacnetServer(HandleData.Channel, HandleData.Value);
                        }
                        else
                        {
                            // Stops the inner loop if another consumer empties the queue between
                            // the IsEmpty check and TryDequeue.
                            break;
                        }
                    }

                    Thread.Sleep(10);
                }
                catch (Exception)
                {
                }
            }
            _UpdateValuesFromNetThreadWorking = false;
        }

        /// <summary>
        /// One queued write: the target channel and the value to send to the server.
        /// </summary>
        class HandleValueFromNetData
        {
            public BacNetClientChannel Channel;
            public object Value;

            public HandleValueFromNetData(BacNetClientChannel channel, object value)
            {
                Channel = channel;
                Value = value;
            }
        }

        /// <summary>
        /// Passes run about once per second. _UpdateThreadWorking is true only while
        /// UpdateAllChannels runs.
        /// </summary>
        public void UpdateThreadFunction()
        {
            UInt32 i = 0;

            // The null-conditional call makes this debug signal optional.
            _spOutDebugUpdateThreadRunning?.SendValue(true);
            while (!_StopRequested)
            {
                _UpdateThreadWorking = true;

                if (_CyclicPollingActive || _ManualChannelReadRequested)
                {
                    try
                    {
                        // A manual request is passed on so UpdateAllChannels can tell a forced
                        // read from a cyclic one.
                        UpdateAllChannels(_ManualChannelReadRequested);
                    }
                    catch (Exception)
                    {
                        SimpleTrace.Error("BACnet Client: Error updating channels");
                    }

                    // Cleared after the pass whether or not it succeeded, so a failed manual read
                    // is not retried on its own.
                    _ManualChannelReadRequested = false;
                }

                _UpdateThreadWorking = false;

                Thread.Sleep(1000);
            }
            _spOutDebugUpdateThreadRunning?.SendValue(false);
        }

        /// <summary>
        /// Example: 300 channels gives 2500, and 301 gives 3000.
        /// </summary>
        public override int GetComponentLicenseValue()
        {
            if (_Property_Channels.Count <= 300)
                return 2500;
            else
                return 3000;
        }

        /// <summary>
        /// Clears all three maps and refills them: configured devices first, then any device ids
        /// that only channels use. Each channel copies update settings onto its device entry.
        /// Settings come from the configured device when GetBacnetDevice finds one, otherwise from
        /// the channel itself. Example: two channels on an unconfigured device 7 with intervals 10
        /// and 30 leave 30, because the last channel processed wins.
        /// </summary>
        void FillChannelMaps()
        {
            _channelMapNameToId.Clear();
            foreach (BacNetClientChannel Channel in _Property_Channels.Values)
            {
                if (!(_channelMapNameToId.ContainsKey(Channel.Name)))
                {
                    _channelMapNameToId.Add(Channel.Name, Channel.ID.ToString());
                }
            }

            Devices.Clear();
            foreach (BacNetClientDevice clientDevice in _Property_Devices.Values)
            {
                // With duplicate device ids the first one enumerated is kept. GetBacnetDevice also
                // returns that first match, so both stay consistent.
                if (!Devices.ContainsKey(clientDevice.DeviceID))
                    Devices.Add(clientDevice.DeviceID, new BacnetDevice() { DeviceChannel = clientDevice });
            }

            _mapBacnetObjectToChannel.Clear();

            // create null-objects to store summary information like worktime, null-values or null-data-values of channels and devices.
            foreach (BacNetClientChannel channel in _Property_Channels.Values)
            {
                // Covers channels whose device id has no configured device, so the Devices[...]
                // accesses below cannot miss.
                if(!Devices.ContainsKey(channel.DeviceID))
                    Devices.Add(channel.DeviceID, new BacnetDevice());

                // Take update information of device if available.
                var bacnetDevice = GetBacnetDevice(channel.DeviceID);
                if (bacnetDevice != null)
                {
                    Devices[channel.DeviceID].UpdateType = bacnetDevice.ValueReadUpdateType;
                    Devices[channel.DeviceID].UpdateInterval = bacnetDevice.PollingIntervalSeconds;
                    Devices[channel.DeviceID].Priority = bacnetDevice.Priority;
                }
                // Take update information of channel if available. (If device could not be created, for example, because of an double of an existing device with same device id. )
                else
                {
                    Devices[channel.DeviceID].UpdateType = channel.ValueReadUpdateType;
                    Devices[channel.DeviceID].UpdateInterval = channel.PollingIntervalSeconds;
                    Devices[channel.DeviceID].Priority = channel.Priority;
                }

                try
                {
                    // Exceptions here are ignored, so the channel still goes into
                    // _mapBacnetObjectToChannel below.
                    string ObjectName = GetChannelSpecificString(channel.ObjectType, channel.ObjectTypeId, channel.ObjectInstance);
                    if (!Devices[channel.DeviceID].Objects.ContainsKey(ObjectName))
                        Devices[channel.DeviceID].Objects.Add(ObjectName, channel);
                    else
                        PrintRuntimeDebugMessage("object name " + ObjectName + " already exists in the channel map.", false, false);
                }
                catch (Exception ex)
                {
                }

                // fill channel map for faster and easier access via bacnet_object_. 
                if (!_mapBacnetObjectToChannel.ContainsKey(channel.DeviceID))
                    _mapBacnetObjectToChannel.Add(channel.DeviceID, new Dictionary<BacnetObjectTypes, Dictionary<uint, BacNetClientChannel>>());

                if (!_mapBacnetObjectToChannel[channel.DeviceID].ContainsKey(channel.ObjectType))
                    _mapBacnetObjectToChannel[channel.DeviceID].Add(channel.ObjectType, new Dictionary<uint, BacNetClientChannel>());

                if (!_mapBacnetObjectToChannel[channel.DeviceID][channel.ObjectType].ContainsKey(channel.ObjectInstance))
                    _mapBacnetObjectToChannel[channel.DeviceID][channel.ObjectType].Add(channel.ObjectInstance, channel);
            }
        }

        /// <summary>
        /// Linear search that returns the first match, or null. Because FillChannelMaps calls it
        /// once per channel, that loop costs channels times devices.
        /// </summary>
        BacNetClientDevice GetBacnetDevice(UInt32 devId)
        {
            foreach (BacNetClientDevice Device in _Property_Devices.Values)
            {
                if (Device.DeviceID == devId)
                {
                    return Device;
                }
            }
            return null;
        }

        /// <summary>
        /// Proprietary objects share one enum value, so typeId is added to keep the keys apart.
        /// Example: OBJECT_DATETIME_VALUE instance 3 gives "OBJECT_DATETIME_VALUE-3", and a
        /// proprietary object with typeId 600, instance 1 gives "OBJECT_PROPRIETARY_MIN(600)-1".
        /// </summary>
        string GetChannelSpecificString(BacnetObjectTypes type, Int32 typeId, uint objectId)
        {
            if (type == BacnetObjectTypes.OBJECT_PROPRIETARY_MIN)
                return type.ToString() + "(" + typeId.ToString() + ")-" + objectId.ToString();
            else
                return type.ToString() + "-" + objectId.ToString();
        }

        public override bool IsConnection()
        {
            return true;
        }
    }
}

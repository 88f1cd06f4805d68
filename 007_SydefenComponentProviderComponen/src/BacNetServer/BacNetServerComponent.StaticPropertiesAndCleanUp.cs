/*
 * Registers the BACnet server component's configuration properties with their defaults and its
 * shared properties, which are inputs handled by SPHandler_* methods and outputs for state, debug
 * and statistics. It then derives working state from those properties: the channel list, the
 * combined communication settings and three lookup dictionaries. After all components are on, it
 * caches the component id and name, rebuilds the channel map and dictionaries, and starts the
 * server on a background task when _DriverActivated is set. It then publishes unit names and
 * driver state. SimulationOff runs CleanUp in the background, and CleanUp stops the worker threads
 * and detaches the BACnet client under initLock. GetAdditionalInfo and TranslateDynSpName build
 * readable display names for the per-channel shared properties.
 */
using Sydefen.Definitions;
using System;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using System.IO.BACnet;
using Sydefen.Definitions.Aggregator;
using System.Threading;
using System.IO.BACnet.Extended;
using System.Threading.Tasks;
using System.ComponentModel;
using Sydefen.Definitions.Advice.Triggerpoint;
using Sydefen.Definitions.Info;
using System.IO.BACnet.Storage;
using Object = System.Object;
using System.IO.BACnet.Base_Types.BACnet_Array;
using Sydefen.Utils;
using System.IO.BACnet.EventNotification;
using Ionic.Zlib;
using Sydefen.Definitions.BacNetServer.PropertyContainer;
using System.Net.Sockets;
using Sydefen.Definitions.BacNetServer;
using Sydefen.Definitions.Communication;
using System.Net;
using System.IO.BACnet.Serialize;
using Sydefen.Definitions.BacNet;
using System.Text;
using System.Diagnostics;
using Sydefen.Definitions.BacNetServer.ExtendedChannels.Interface;
using Sydefen.Definitions.BacNetServer.ExtendedChannels;
using System.Diagnostics.Eventing.Reader;
using Sydefen.Definitions.BacNetCommon;
using Sydefen.Definitions.SerializableKeyValuePairs;
using Sydefen.Definitions.DataPoint;

namespace Sydefen.ComponentProvider.Components.BacNetServer
{
    public partial class BacNetServerComponent : SydefenComponent, IDataConfigAccess
    {
        /// <summary>
        /// Registers every configuration property, then every shared property, and only then builds
        /// derived state from the _Property_* fields. The checks at the seeding steps and the
        /// settings assembly at the end read those fields after their AddProperty calls, so moving
        /// a read above its AddProperty would make it see a different value.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            #region configuration properties

            // This default object is replaced further down by a settings object assembled from the
            // individual driver properties, so changes to the individual properties are what take
            // effect at init.
            AddProperty(BacNetServerProperties.CommunicationSettings, typeof(BacNetCommunicationSettings), 0, new BacNetCommunicationSettings());

            var def_props = Sydefen.Definitions.BacNetServer.HelperFunctions.CreatePropertyList
                (Sydefen.Definitions.BacNetServer.MiscValues.Properties);
            AddProperty(BacNetServerProperties.Properties, typeof(Sydefen.Definitions.BacNetServer.BacNetServerPropertyList),
                ComponentPropertyFlags.Unset, def_props);
            AddProperty(BacNetServerProperties.UseUtcTime, typeof(Boolean), ComponentPropertyFlags.Unset, false);
            AddProperty(BacNetServerProperties.Channels, typeof(BacNetServerChannelList),
                ComponentPropertyFlags.V2DataConfigurationCenterSupported, new BacNetServerChannelList());
            AddProperty(BacNetServerProperties.UseBooleanForBinaryObjects, typeof(Boolean), ComponentPropertyFlags.Unset, false);
            AddProperty(BacNetServerProperties.PropertyObjectTypes, typeof(SerializableBacNetObjectTypeIntKeyValuePairList),
                ComponentPropertyFlags.Unset, new SerializableBacNetObjectTypeIntKeyValuePairList());
            // The count check runs right after the object-types property is added. If the list is
            // empty, it is seeded with every member of BacnetObjectTypes paired with its own
            // integer value. A non-empty list is kept as it is, and members missing from it are
            // not added.
            if (((List<SerializableBacNetObjectTypeIntKeyValuePair>)_Property_ObjectTypes).Count == 0)
            {
                // Enum.GetValues yields one entry per distinct enum value, so the seeded list
                // holds one pair per object type.
                foreach (Sydefen.Definitions.BacNet.BacnetObjectTypes b in (Sydefen.Definitions.BacNet.BacnetObjectTypes[])Enum.GetValues(typeof(Sydefen.Definitions.BacNet.BacnetObjectTypes)))
                {
                    var o = (int)b;
                    ((List<SerializableBacNetObjectTypeIntKeyValuePair>)_Property_ObjectTypes).Add(new SerializableBacNetObjectTypeIntKeyValuePair(
                        new KeyValuePair<Sydefen.Definitions.BacNet.BacnetObjectTypes, int>(b, o)));
                }
            }
            AddProperty(BacNetServerProperties.PropertyUnits, typeof(SerializableStringLongKeyValuePairList),
                ComponentPropertyFlags.Unset, new SerializableStringLongKeyValuePairList());
            // Seeds the units list in the same way when it is empty. Each BacnetUnitsId member
            // becomes a pair of its name string and its integer value widened to Int64.
            // UpdateDictionaries later inverts this into a lookup from number to name.
            if (((List<SerializableStringLongKeyValuePair>)_Property_Units).Count == 0)
            {
                foreach (Sydefen.Definitions.BacNet.BacnetUnitsId b in (Sydefen.Definitions.BacNet.BacnetUnitsId[])Enum.GetValues(typeof(Sydefen.Definitions.BacNet.BacnetUnitsId)))
                {
                    var o = (int)b;
                    ((List<SerializableStringLongKeyValuePair>)_Property_Units).Add(new SerializableStringLongKeyValuePair(
                        new KeyValuePair<String, Int64>(b.ToString(), o)));
                }
            }

            // The communication type, IP address, port and the other driver settings below are
            // copied into _Property_CommunicationSettings at the end of this method.
            AddProperty(BacNetServerProperties.CommunicationType, typeof(CommunicationType), ComponentPropertyFlags.Unset, CommunicationType.@internal);
            AddProperty(BacNetServerProperties.PropertyTextStrings, typeof(SerializableIntStringListKeyValuePairList),
                ComponentPropertyFlags.Unset, new SerializableIntStringListKeyValuePairList());

            #region driver
            AddProperty(BacNetServerProperties.TcpInterfaceFriendlyName, typeof(String), ComponentPropertyFlags.Unset, "");
            AddProperty(BacNetServerProperties.PropertyDriverOnOff, typeof(Boolean), ComponentPropertyFlags.Unset, false);
            AddProperty(BacNetServerProperties.PropertyIPAddress, typeof(String), ComponentPropertyFlags.Unset, "127.0.0.1");
            AddProperty(BacNetServerProperties.StartDelay, typeof(int), ComponentPropertyFlags.Unset, 2);
            AddProperty(BacNetServerProperties.Timeout, typeof(int), ComponentPropertyFlags.Unset, 1000);
            AddProperty(BacNetServerProperties.Retries, typeof(int), ComponentPropertyFlags.Unset, 3);
            // 47808 is the standard BACnet/IP UDP port.
            AddProperty(BacNetServerProperties.PropertyPort, typeof(int), ComponentPropertyFlags.Unset, 47808);
            AddProperty(BacNetServerProperties.PropertyExclusivePort, typeof(bool), ComponentPropertyFlags.Unset, true);
            AddProperty(BacNetServerProperties.SecureConfiguration, typeof(SecureConnectionConfig), ComponentPropertyFlags.Unset, new SecureConnectionConfig());
            AddProperty(BacNetServerProperties.MaxPayload, typeof(int), ComponentPropertyFlags.Unset, 1472);
            AddProperty(BacNetServerProperties.DontFragment, typeof(bool), ComponentPropertyFlags.Unset, false);
            // Stored as the BacnetMaxSegments enum and cast to int when the communication settings
            // are assembled.
            AddProperty(BacNetServerProperties.MaxSegments, typeof(BacnetMaxSegments), ComponentPropertyFlags.Unset, BacnetMaxSegments.MAX_SEG65);
            // Cast to byte when the settings are assembled. In the default unchecked context a
            // value above 255 is truncated, so 300 would become 44.
            AddProperty(BacNetServerProperties.ProposedWindowSize, typeof(int), ComponentPropertyFlags.Unset, 10);

            AddProperty(BacNetServerProperties.CytezaQueueSize, typeof(int), ComponentPropertyFlags.Unset, 1000);
            AddProperty(BacNetServerProperties.CytezaDelay, typeof(int), ComponentPropertyFlags.Unset, 0);
            AddProperty(BacNetServerProperties.PropertyDirectedBroadcast, typeof(bool), ComponentPropertyFlags.Unset, true);

            // Device instance and object name are copied onto the channel list after all
            // properties are registered. The instance id is also published through
            // _spInOutInstanceId once all components are on.
            AddProperty(BacNetServerProperties.DeviceInstanceId, typeof(UInt32), ComponentPropertyFlags.Unset, 1u);
            AddProperty(BacNetServerProperties.DeviceInstanceObjectName, typeof(String), ComponentPropertyFlags.Unset, "Sydefen Server");
            AddProperty(BacNetServerProperties.DeviceInstanceModelName, typeof(String), ComponentPropertyFlags.Unset, "Sydefen Dataset Collection");
            AddProperty(BacNetServerProperties.CovSupport, typeof(Boolean), ComponentPropertyFlags.Unset, true);
            AddProperty(BacNetServerProperties.SingleThreadCovHandling, typeof(Boolean), ComponentPropertyFlags.Unset, true);
            AddProperty(BacNetServerProperties.PriorizeRemotePropertyRequests, typeof(Boolean), ComponentPropertyFlags.Unset, false);
            AddProperty(BacNetServerProperties.AllowOnlyOneSubscriptionProcessPerClientAndObject, typeof(Boolean), ComponentPropertyFlags.Unset, false);
            #endregion
            #endregion configuration properties
            #region SharedProperties
            #region State/Access
            // The in/out shared properties take an output type plus a list of accepted input
            // types, and values received on them go to the given handler. This one is registered
            // under a literal name, so other components must use exactly that string.
            _spInOutDriverOnOff = base.SharedProperties.AddSharedProperty(GetID, "SPDriverOnOff",
                        typeof(Boolean), new Type[] { typeof(Boolean) }, SPHandler_DriverOnOff, null, true);
            _spInOutInstanceId = base.SharedProperties.AddSharedProperty(GetID, BacNetServerSharedProperties.SpDeviceInstanceId,
                typeof(UInt32), new Type[] { typeof(UInt32) }, SPHandler_InstanceId, null, true);

            #endregion State/Access
            #region Debug
            // Input-only: it has no output type, and any Object received is passed to
            // SPHandler_DebugAlterObjectValues.
            _spIn_DebugAlterObjectValues = base.SharedProperties.AddSharedProperty(GetID, BacNetServerSharedProperties.DebugAlterObjectValues,
                new Type[] { typeof(Object) }, SPHandler_DebugAlterObjectValues, null, true);
            // Output-only shared properties, like this one, have a type and no handler. The
            // component only pushes values through them.
            _spOutDebug = base.SharedProperties.AddSharedProperty(GetID, BacNetServerSharedProperties.Debug, typeof(string), null, true);
            _spOutCytezaQueueSize = base.SharedProperties.AddSharedProperty(GetID, "CytezaQueuedObjects",
                typeof(Int64), null, true);
            _spOutCytezaQueueClear = base.SharedProperties.AddSharedProperty(GetID, BacNetServerSharedProperties.CytezaQueueClear,
                new Type[] { typeof(Object) }, SPHandler_CytezaQueueClear, null, true);
            // Accepts either a plain Boolean or a DataPointBooleanValue, and both go to
            // SPHandler_DebugVerbose.
            _spInDebugVerbose = base.SharedProperties.AddSharedProperty(GetID, BacNetServerSharedProperties.DebugVerbose
                , new Type[] { typeof(Boolean), typeof(DataPointBooleanValue) },
                SPHandler_DebugVerbose, null, true);

            #region CovStatistics
            // Any Object received here triggers SPHandler_CovStatsReset. The statistics outputs
            // that follow are only published through SendValue elsewhere.
            _spOutCovStatsReset = base.SharedProperties.AddSharedProperty(GetID, BacNetServerSharedProperties.CovStatsMaxReset
                , new Type[] { typeof(Object) },
                SPHandler_CovStatsReset, null, true);
            _spOutCovStatsTimeInProcessing = base.SharedProperties.AddSharedProperty(GetID, BacNetServerSharedProperties.TimeInCovProcessing, typeof(Double), null, true);
            _spOutCovStatsTimeInProcessingPercentage = base.SharedProperties.AddSharedProperty(GetID, BacNetServerSharedProperties.TimeInCovProcessingPercentage, typeof(Double), null, true);
            _spOutCovStatsTimeInProcessingPercentageMax = base.SharedProperties.AddSharedProperty(GetID, BacNetServerSharedProperties.TimeInCovProcessingPercentageMax, typeof(Double), null, true);
            _spOutCovStatsEventsPerSecond = base.SharedProperties.AddSharedProperty(GetID, BacNetServerSharedProperties.NumberOfCovEventsPerSecond, typeof(Int32), null, true);
            _spOutCovStatsMessagesSent = base.SharedProperties.AddSharedProperty(GetID, BacNetServerSharedProperties.NumberOfCovMessagesSent, typeof(Int64), null, true);
            _spOutCovStatsEventsPerSecondMax = base.SharedProperties.AddSharedProperty(GetID, BacNetServerSharedProperties.NumberOfCovEventsPerSecondMax, typeof(Int32), null, true);
            _spOutCovStatsMessagesPerSecond = base.SharedProperties.AddSharedProperty(GetID, BacNetServerSharedProperties.NumberOfCovMessagesPerSecond, typeof(Int32), null, true);
            _spOutCovStatsMessagesPerSecondMax = base.SharedProperties.AddSharedProperty(GetID, BacNetServerSharedProperties.NumberOfCovMessagesPerSecondMax, typeof(Int32), null, true);
            _spOutCovStatsSubscriptionsTotal = base.SharedProperties.AddSharedProperty(GetID, BacNetServerSharedProperties.NumberOfCovSubscriptionsTotal, typeof(int), null, true);
            _spOutCovStatsSubscriptionsPerSecond = base.SharedProperties.AddSharedProperty(GetID, BacNetServerSharedProperties.NumberOfCovSubscriptionsPerSecond, typeof(Int32), null, true);
            _spOutCovStatsSubscriptionsPerSecondMax = base.SharedProperties.AddSharedProperty(GetID, BacNetServerSharedProperties.NumberOfCovSubscriptionsPerSecondMax, typeof(Int32), null, true);
            _spOutCovStatsSubscriptionUpdatesPerSecond = base.SharedProperties.AddSharedProperty(GetID, BacNetServerSharedProperties.NumberOfCovSubscriptionUpdatesPerSecond, typeof(Int32), null, true);
            _spOutCovStatsSubscriptionUpdatesPerSecondMax = base.SharedProperties.AddSharedProperty(GetID, BacNetServerSharedProperties.NumberOfCovSubscriptionUpdatesPerSecondMax, typeof(Int32), null, true);
            _spOutReadPropertyStatsTimeInProcessing = base.SharedProperties.AddSharedProperty(GetID, BacNetServerSharedProperties.ReadPropertyStatsTimeInProcessing, typeof(Double), null, true);
            _spOutReadPropertyStatsTimeInProcessingPercentage = base.SharedProperties.AddSharedProperty(GetID, BacNetServerSharedProperties.ReadPropertyStatsTimeInProcessingPercentage, typeof(Double), null, true);
            _spOutReadPropertyStatsTimeInProcessingPercentageMax = base.SharedProperties.AddSharedProperty(GetID, BacNetServerSharedProperties.ReadPropertyStatsTimeInProcessingPercentageMax, typeof(Double), null, true);
            _spOutReadPropertyStatsEventsPerSecond = base.SharedProperties.AddSharedProperty(GetID, BacNetServerSharedProperties.ReadPropertyStatsEventsPerSecond, typeof(Int32), null, true);
            // Registered under a literal name instead of a BacNetServerSharedProperties constant,
            // so consumers must match this exact string.
            _spOutReadPropertyStatsEventsPerSecondMax = base.SharedProperties.AddSharedProperty(GetID, "NumberOfCovSuReadPropertyStatsEventsPerSecondMaxbscriptionUpdatesPerSecondMax", typeof(Int32), null, true);
            #endregion

            #endregion Debug

            #region DataConfigurator

            #region CYTEZA Driver

            // The driver-connect properties, here and in the next two registrations, each accept a
            // DriverConnectNetPacket and route it to their own received handler. They can also
            // emit a packet of the same type.
            _spDriverConnectCYTEZA = base.SharedProperties.AddSharedProperty(
              GetID,
              "SpCytezaDriverConnect",
              typeof(DriverConnectNetPacket),
              new Type[] { typeof(DriverConnectNetPacket) },
              SpDriverConnectCytezaRecievedHandler,
              null,
              true);

            _spDriverConnectMqtt = base.SharedProperties.AddSharedProperty(
              GetID,
              BacNetServerSharedProperties.SpDriverConnectMqtt,
              typeof(DriverConnectNetPacket),
              new Type[] { typeof(DriverConnectNetPacket) },
              SpDriverConnectMqttRecievedHandler,
              null,
              true);

            _spDriverConnectModbus = base.SharedProperties.AddSharedProperty(
              GetID,
              BacNetServerSharedProperties.SpDriverConnectModbus,
              typeof(DriverConnectNetPacket),
              new Type[] { typeof(DriverConnectNetPacket) },
              SpDriverConnectModbusRecievedHandler,
              null,
              true);
            #endregion
            #endregion
            #endregion

            // Copies the device instance id and object name onto the channel list so it has them
            // before any channel is used.
            _Property_Channels.DeviceInstanceID = _Property_DeviceInstanceId;
            _Property_Channels.InstanceObjectName = _Property_DeviceInstanceObjectName;
            // Builds the settings object from the individual driver properties, replacing the
            // default assigned when CommunicationSettings was registered. BacnetMaxSegments goes
            // in as an int and ProposedWindowSize as a byte.
            _Property_CommunicationSettings = new BacNetCommunicationSettings()
            {
                BacnetMaxSegments = (int)_Property_MaxSegments,
                CommunicationType = _Property_CommunicationType,
                DirectedBroadCasts = _Property_DirectedBroadcast,
                IPAddress = _Property_IPAddress,
                Port = _Property_Port,
                SecureConnectionConfig = _Property_SecureConfiguration,
                TcpInterfaceFriendlyName = _Property_TcpInterfaceFriendlyName,
                DontFragment = _Property_DontFragment,
                ExclusivePort = _Property_ExclusivePort,
                MaxPayload = _Property_MaxPayload,
                Timeout = _Property_Timeout,
                ProposedWindowSize = (byte)_Property_ProposedWindowSize,
                Retries = _Property_Retries
            };
            // Builds the lookup dictionaries from the lists, including any list seeded above, so
            // the channel list has them from the start.
            UpdateDictionaries();
        }
        /// <summary>
        /// Clears and refills three dictionaries from the configured lists, then assigns each one
        /// to the channel list. Duplicate keys do not throw: a later entry overwrites an earlier
        /// one.
        /// </summary>
        private void UpdateDictionaries()
        {
            _ObjectTypeIds.Clear();
            // Object types are keyed by the BacnetObjectTypes member, with the configured integer
            // as the value.
            foreach (var _temp in _Property_ObjectTypes)
            {
                if (!_ObjectTypeIds.ContainsKey(_temp.Key))
                    _ObjectTypeIds.Add(_temp.Key, _temp.Value);
                else _ObjectTypeIds[_temp.Key] = _temp.Value;
            }
            _Property_Channels.ObjectTypeIds = _ObjectTypeIds;

            _MultiStateRepresentations.Clear();
            // Text strings are keyed by the integer key of each pair. The value is that pair's
            // string-list value.
            foreach (var _temp in _Property_TextStrings)
            {
                if (!_MultiStateRepresentations.ContainsKey(_temp.Key))
                    _MultiStateRepresentations.Add(_temp.Key, _temp.Value);
                else _MultiStateRepresentations[_temp.Key] = _temp.Value;
            }
            _Property_Channels.MultiStateRepresentations = _MultiStateRepresentations;

            // The units are inverted: the numeric value becomes the key and the name the value.
            // Pairs ("A", 95) and ("B", 95) end with _Units[95] = "B", because the later pair
            // overwrites.
            _Units.Clear();
            foreach (var _temp in _Property_Units)
            {
                if (!_Units.ContainsKey(_temp.Value))
                    _Units.Add(_temp.Value, _temp.Key);
                else _Units[_temp.Value] = _temp.Key;
            }
            _Property_Channels.Units = _Units;
        }
        /// <summary>
        /// Runs after every component is on. It caches id and name, rebuilds the channel map and
        /// dictionaries, starts the server if activated, and then publishes the initial
        /// shared-property values.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            compId = base.ID.ToString();
            compName = base.Name.ToString();
            FillChannelMap();
            // Rebuilds the dictionaries from the current property lists, since those lists may
            // have changed after InitStaticProperties.
            UpdateDictionaries();
            if (_DriverActivated)
            {
                // InitBacNetServer runs on a thread-pool task that is not awaited. This method
                // goes on to publish values while the server is still starting, and exceptions
                // from the task are not observed here.
                var t = Task.Factory.StartNew(() =>
                {
                    InitBacNetServer();
                });
            }

            // For each channel, converts its UnitCode to a name through GetUnitFromUnitId and
            // sends it on the channel's unit shared property. The property name comes from the
            // channel name and the DynSpUnit suffix, and channels without such a property are
            // skipped.
            foreach (var val in _Property_Channels.Values)
            {
                var unitCode = (int)val.UnitCode;
                var unitName = GetUnitFromUnitId(unitCode);
                var sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(val.Name, BacNetServerProperties.DynSpUnit));
                if (sp != null)
                    sp.SendValue(unitName);
            }
            // Publishes the current driver on/off state and device instance id so connected
            // components start from these values.
            _spInOutDriverOnOff.SendValue(_DriverActivated);
            _spInOutInstanceId.SendValue(_Property_DeviceInstanceId);
        }
        /// <summary>
        /// CleanUp is started on a background task and not awaited, so base.SimulationOff runs at
        /// once and may finish before the threads are stopped and the client is disposed.
        /// </summary>
        public override void SimulationOff()
        {
            var t = Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.SimulationOff();
        }
        /// <summary>
        /// Holds initLock for the whole teardown, so it cannot interleave with other code that
        /// takes the same lock. The outer empty catch swallows anything thrown outside the inner
        /// try, including by the trace calls.
        /// </summary>
        private void CleanUp()
        {
            lock (initLock)
            {
                try
                {
                    // Unregisters the cyclic timer first so no further timer callbacks are raised
                    // during teardown. The null-conditional skips this when no provider was set.
                    _cyclicTimerProvider?.UnregisterRegisterTimer(_secondTimerGuid);
                    SimpleTrace.Info("Component CleanUp started: " + base.Name);
                    var startTick = Environment.TickCount;
                    // Sets the stop flag before waiting, so worker loops that poll _StopRequested
                    // can leave on their own.
                    _StopRequested = true;
                    try
                    {
                        var st = Environment.TickCount;
                        // Polls every 100 ms for the COV thread to clear _CovThreadWorking, giving
                        // up after 2000 ms. Only if the flag is still set after that is the thread
                        // aborted.
                        while (_CovThread != null && _CovThreadWorking)
                        { if (Sydefen.Utils.TimeFunctions.IsTimeoutEllapsed(st, 2000)) break; Thread.Sleep(100); }// timeout wegen clean up.
                        if (_CovThreadWorking && _CovThread != null)
                            _CovThread.Abort();
                        _CovThread = null;

                        // Unlike the COV thread, the write-request, values-changed and queue
                        // threads get no grace period. Each is aborted at once if its working flag
                        // is set, and every reference is set to null either way.
                        if (_WriteRequestThreadWorking && _WriteRequestThread != null)
                            _WriteRequestThread.Abort();
                        _WriteRequestThread = null;

                        if (_ValueschangedBySpThreadWorking && _ValuesChangedBySpThread != null)
                            _ValuesChangedBySpThread.Abort();
                        _ValuesChangedBySpThread = null;

                        if (_CytezaQueueThreadWorking && _CytezaQueueThread != null)
                            _CytezaQueueThread.Abort();
                        _CytezaQueueThread = null;

                        // Detaches the change-of-value handler so storage changes no longer reach
                        // this component.
                        if (m_storage != null)
                        {

                            m_storage.ChangeOfValue -= m_storage_ChangeOfValue;
                        }
                        if (m_ip_server != null)
                        {
                            // Each removal passes a new delegate for the same method. Delegate
                            // equality compares target and method, so this detaches the handler
                            // added earlier. The client is then disposed and set to null, so a
                            // repeated CleanUp skips this block.
                            m_ip_server.OnWhoIs -= new BacnetClient.WhoIsHandler(OnWhoIs);
                            m_ip_server.OnReadPropertyRequest -= new BacnetClient.ReadPropertyRequestHandler(OnReadPropertyRequest);
                            m_ip_server.OnWritePropertyRequest -= new BacnetClient.WritePropertyRequestHandler(OnWritePropertyRequest);
                            m_ip_server.OnReadPropertyMultipleRequest -= new BacnetClient.ReadPropertyMultipleRequestHandler(OnReadPropertyMultipleRequest);
                            m_ip_server.OnWritePropertyMultipleRequest -= new BacnetClient.WritePropertyMultipleRequestHandler(OnWritePropertyMultipleRequest);
                            m_ip_server.OnAtomicWriteFileRequest -= new BacnetClient.AtomicWriteFileRequestHandler(OnAtomicWriteFileRequest);
                            m_ip_server.OnAtomicReadFileRequest -= new BacnetClient.AtomicReadFileRequestHandler(OnAtomicReadFileRequest);
                            m_ip_server.OnWhoHas -= new BacnetClient.WhoHasHandler(OnWhoHas);
                            m_ip_server.OnSubscribeCOV -= new BacnetClient.SubscribeCOVRequestHandler(OnSubscribeCOV);
                            m_ip_server.OnSubscribeCOVProperty -= new BacnetClient.SubscribeCOVPropertyRequestHandler(OnSubscribeCOVProperty);
                            m_ip_server.OnTimeSynchronize -= new BacnetClient.TimeSynchronizeHandler(OnTimeSynchronize);
                            m_ip_server.OnDeviceCommunicationControl -= new BacnetClient.DeviceCommunicationControlRequestHandler(OnDeviceCommunicationControl);
                            m_ip_server.OnReinitializedDevice -= new BacnetClient.ReinitializedRequestHandler(OnReinitializedDevice);
                            m_ip_server.OnIam -= new BacnetClient.IamHandler(OnIam);
                            m_ip_server.OnReadRange -= new BacnetClient.ReadRangeHandler(OnReadRange);
                            m_ip_server.Dispose();
                            m_ip_server = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception here aborts the remaining steps of the inner block and is
                        // only logged, after which the completion message is still written.
                        SimpleTrace.Info("Component CleanUp Exception: " + base.Name + " -> " + ex.Message);
                    }
                    // Elapsed time is the difference of Environment.TickCount values in
                    // milliseconds since startTick.
                    SimpleTrace.Info(String.Format("Component CleanUp done: {0} -> {1}ms", base.Name, Environment.TickCount - startTick));
                    PrintRuntimeDebugMessage("CleanUp done.");
                }
                catch { }
            }
        }
        /// <summary>
        /// Sets a readable display name for per-channel shared properties by matching the name's
        /// suffix. It returns without changes when the name is null or empty or spinf is null.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (String.IsNullOrEmpty(spName) || spinf == null)
                return;
            var sp = base.SharedProperties.GetSharedPropertyByInternalName(spName);
            // Suffixes are tested in this order and the first match wins. A name matching none of
            // them leaves spinf.DisplayName as the caller supplied it.
            if (spName.EndsWith(BacNetServerProperties.DynSpSpNameSuffixDateTime_Time)) //DataTimeTime
                spinf.DisplayName = TranslateDynSpName(spName, BacNetServerProperties.DynSpSpNameSuffixDateTime_Time, "BacNetServer.ChannelSuffixDateTimeTime");
            else if (spName.EndsWith(BacNetServerProperties.DynSpSpNameSuffixDateTime_Date)) //DataTimeDate
                spinf.DisplayName = TranslateDynSpName(spName, BacNetServerProperties.DynSpSpNameSuffixDateTime_Date, "BacNetServer.ChannelSuffixDateTimeDate");
            else if (spName.EndsWith(BacNetServerProperties.DynSpValue))
                spinf.DisplayName = TranslateDynSpName(spName, BacNetServerProperties.DynSpValue, "BacNetServer.ChannelSuffixValue");
            else if (spName.EndsWith(BacNetServerProperties.DynSpUnit))
                spinf.DisplayName = TranslateDynSpName(spName, BacNetServerProperties.DynSpUnit, "BacNetServer.ChannelSuffixUnit");
            else if (spName.EndsWith("DynSpTextRepresentation"))
                spinf.DisplayName = TranslateDynSpName(spName, "DynSpTextRepresentation", "BacNetServer.ChannelSuffixTextRepresentation");
            else if (spName.EndsWith(BacNetServerProperties.DynSpLimitExceeded))
                spinf.DisplayName = TranslateDynSpName(spName, BacNetServerProperties.DynSpLimitExceeded, "BacNetServer.ChannelSuffixLimitExceeded");

            //set displayname in deep
            if (sp != null && !String.IsNullOrEmpty(spinf.DisplayName))
                sp.DisplayName = spinf.DisplayName;
        }
        /// <summary>
        /// Builds "ObjectType#ObjectName (Instance)#TranslatedSuffix" for the channel that owns the
        /// shared property. If GetObjectTypeString gives "T", the object name is "Temp", the
        /// instance is 3 and resKey translates to "Value", the result is "T#Temp (3)#Value". It
        /// returns spName unchanged when the channel name is not in _channelMapNameToId, when the
        /// id is not in the channel list, or when any step throws.
        /// </summary>
        string TranslateDynSpName(string spName, string spSuffix, string resKey)
        {
            var spOut = spName;
            try
            {
                // Strips the given suffix to recover the channel name, which is then resolved to a
                // channel id through _channelMapNameToId.
                string channelName = HelperFunctions.GetChannelNameFromSpName(spName, spSuffix);
                if (_channelMapNameToId.ContainsKey(channelName))
                {
                    var channelId = _channelMapNameToId[channelName];
                    if (_Property_Channels.Contains(channelId))
                    {
                        var chan = _Property_Channels[channelId];
                        // The resource key selects the localized text for the suffix part, so each
                        // suffix branch in GetAdditionalInfo passes its own key.
                        string translate = PDRes.GetString(resKey);
                        string objectType = GetObjectTypeString(chan.ObjectType);
                        StringBuilder sb = new StringBuilder(objectType);
                        sb.Append("#");
                        sb.Append(chan.BacNetObjectName);
                        sb.Append(" (");
                        sb.Append(chan.ObjectInstanceNumber);
                        sb.Append(")#");
                        sb.Append(translate);
                        spOut = sb.ToString();
                    }
                }
            }
            catch (Exception err)
            {
                // The error is logged and the untranslated name returned, so a failed lookup never
                // blocks the caller.
                SimpleTrace.Error(err.ToString());
                spOut = spName;
            }
            return spOut;
        }
    }
}

/*
 * Runs the BACnet server side of the component. It starts the server with its transport, request
 * handlers and worker threads, answers selected device and group property reads itself, turns
 * values from MQTT and Modbus driver packets into channel updates, and publishes processing
 * statistics on every timer tick. InitBacNetServer must run first, because it builds m_storage,
 * m_subscriptions and m_ip_server, which the read override and the handlers use. It also registers
 * the timer that calls _secondTimerCallback. The counters are reset only by init and by that
 * callback, so each published rate covers the time since the previous tick.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.BacNet;
using System;
using System.Collections.Generic;
using System.IO.BACnet;
using System.IO.BACnet.Storage;
using System.Linq;
using System.Threading;

namespace Sydefen.ComponentProvider.Components.BacNetServer
{
    public partial class BacNetServerComponent : Sydefen.Component.Definitions.SydefenComponent, Sydefen.Component.Definitions.IDataConfigAccess
    {
        /// <summary>
        /// Handles a driver packet received over MQTT. The packet's value is read as a
        /// DriverInterconnectObject, and its object type and instance number select a channel
        /// through the two-level _mapBacnetObjectToChannel lookup; a pair that is not mapped is
        /// ignored.
        /// </summary>
        private void SpDriverConnectMqttRecievedHandler(object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            try
            {
                // A value that is not a DriverConnectNetPacket, including null, is dropped without
                // any trace.
                var dc = value as Definitions.DriverConnectNetPacket;
                if (dc == null)
                    return;

                // The cast uses as, so a payload of another type gives null and the member access
                // below throws into the catch.
                var dio = dc.Value as Definitions.BacNetServer.DriverInterconnectObject;

                // Both levels are checked before indexing, so an unmapped type or instance does
                // nothing instead of throwing KeyNotFoundException.
                if (_mapBacnetObjectToChannel.ContainsKey(dio.ObjectType) && _mapBacnetObjectToChannel[dio.ObjectType].ContainsKey(dio.ObjectInstanceNumber))
                {
                    var channel = _mapBacnetObjectToChannel[dio.ObjectType][dio.ObjectInstanceNumber];

                    // The channel's dynamic value shared property is found by its derived internal
                    // name; if none exists, the null-conditional call skips the send, but the
                    // value is still handled below.
                    var spName = Definitions.BacNetServer.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpValue");
                    var sp = base.SharedProperties.GetSharedPropertyByInternalName(spName);
                    sp?.SendValue(dio.Value);

                    // The shared property is updated before HandleValue, and MQTT is passed as the
                    // source gateway so HandleValue receives where the value came from.
                    HandleValue(channel, dio.Value, Definitions.Common.Gateways.MQTT);

                }
            }
            catch (Exception ex)
            {
                // Exceptions are only traced, so one bad packet does not stop the handling of
                // later ones.
                Definitions.SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Handles a driver packet from Modbus. Unlike the MQTT handler, it finds the channel by
        /// the packet's Name through _mapDriverReferenceToChannel and forwards the packet value
        /// unchanged.
        /// </summary>
        private void SpDriverConnectModbusRecievedHandler(object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            try
            {
                var dc = value as Definitions.DriverConnectNetPacket;
                if (dc == null)
                    return;

                var dioValue = dc.Value;

                // Names that map to no channel are ignored.
                if (_mapDriverReferenceToChannel.ContainsKey(dc.Name))
                {
                    var channel = _mapDriverReferenceToChannel[dc.Name];

                    var spName = Definitions.BacNetServer.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpValue");
                    var sp = base.SharedProperties.GetSharedPropertyByInternalName(spName);
                    sp?.SendValue(dioValue);

                    // The order matches the MQTT path: the shared property is updated first, then
                    // HandleValue runs, tagged with the Modbus gateway.
                    HandleValue(channel, dioValue, Definitions.Common.Gateways.Modbus);

                }
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Builds and starts the BACnet server under initLock. It resets statistics, creates the
        /// storage and timer, waits the start delay, wires storage and client events, opens the
        /// transport chosen by the communication type, announces the device and starts the worker
        /// threads.
        /// </summary>
        private void InitBacNetServer()
        {
            // Timeouts under 500 ms are raised to 1000 ms; for example 200 becomes 1000, while 500
            // is kept.
            if (_Property_Timeout < 500)
                _Property_Timeout = 1000;

            // The lock keeps two init runs from interleaving their resets and object creation.
            lock (initLock)
            {
                try
                {
                    // All COV and read-property statistics start from zero, including the recorded
                    // maxima, so peaks from an earlier run are not carried over.
                    covStats_processingTimeTicks = 0;
                    covStats_processingTimeTicksMax = 0;
                    covStats_eventCountPerSecond = 0;
                    covStats_eventCountPerSecondMax = 0;
                    covStats_messagesCountPerSecond = 0;
                    covStats_messagesCountPerSecondMax = 0;
                    covStats_subscriptionsPerSecond = 0;
                    covStats_subscriptionsPerSecondMax = 0;
                    covStats_subscriptionUpdatesPerSecond = 0;
                    covStats_subscriptionUpdatesPerSecondMax = 0;
                    covStats_messagesCount = 0;

                    readPropertyStats_processingTimeTicks = 0;
                    readPropertyStats_processingTimeTicksMax = 0;
                    readPropertyStats_eventCountPerSecond = 0;
                    readPropertyStats_eventCountPerSecondMax = 0;

                    SimpleTrace.Info("Component Init started: " + this.Name);

                    // Start tick for the elapsed-time trace written when init finishes.
                    int ticks = Environment.TickCount;

                    stopwatch_processing_HandleCov.Reset();

                    _cyclicTimerProvider = new Sydefen.Utils.TimeTools.CyclicTimerProvider();
                    // Registers _secondTimerCallback, which publishes and then resets the
                    // statistics counters on each tick.
                    _secondTimerGuid = _cyclicTimerProvider.RegisterTimer(1, _secondTimerCallback);

                    _StopRequested = false;

                    try
                    {
                        _commandableTypes.Add(BacnetObjectTypes.OBJECT_ANALOG_OUTPUT);
                        _commandableTypes.Add(BacnetObjectTypes.OBJECT_BINARY_OUTPUT);
                        _commandableTypes.Add(BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT);
                        _commandableTypes.Add(BacnetObjectTypes.OBJECT_ANALOG_VALUE);
                        _commandableTypes.Add(BacnetObjectTypes.OBJECT_LARGE_ANALOG_VALUE);
                        _commandableTypes.Add(BacnetObjectTypes.OBJECT_BINARY_VALUE);
                        _commandableTypes.Add(BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE);

                        // The storage is created before the start delay, but its ChangeOfValue and
                        // ReadOverride events are attached only after the delay.
                        m_storage = GenerateServerStorage();

                        // The start delay is given in seconds and waited out in 50 ms sleeps; for
                        // example a delay of 3 blocks this thread for about 3000 ms while it still
                        // holds initLock.
                        int initDelay = _Property_StartDelay;
                        if (initDelay > 0)
                        {
                            var waitTickStart = Environment.TickCount;
                            while (!Sydefen.Utils.TimeFunctions.IsTimeoutEllapsed(waitTickStart, initDelay * 1000))
                            {
                                Thread.Sleep(50);
                            }
                        }

                        m_storage.ChangeOfValue += m_storage_ChangeOfValue;
                        m_storage.ReadOverride += m_storage_ReadOverride;

                        // A fresh subscription table replaces any previous one, and
                        // CountSubscriptions runs on it while it is still empty.
                        m_subscriptions = new Dictionary<BacnetObjectId, List<Subscription>>();
                        CountSubscriptions();

                        if (_Property_CommunicationType == Sydefen.Definitions.BacNet.CommunicationType.BacNetIP)
                        {
                            // An address that contains a colon is treated as IPv6 and gets the
                            // IPv6 UDP transport; any other address uses the IPv4 UDP transport
                            // with the same port, fragment and payload settings.
                            if (_Property_IPAddress.Contains(':'))
                            {
                                m_ip_server = new BacnetClient(
                                        new BacnetIpV6UdpProtocolTransport(
                                            _Property_Port,
                                            -1,
                                            _Property_ExclusivePort,
                                            _Property_DontFragment,
                                            _Property_MaxPayload,
                                            _Property_IPAddress
                                        ), _Property_Timeout, _Property_Retries);
                            }
                            else
                            {
                                m_ip_server = new BacnetClient(
                                        new BacnetIpUdpProtocolTransport(
                                            _Property_Port,
                                            _Property_ExclusivePort,
                                            _Property_DontFragment,
                                            _Property_MaxPayload,
                                            _Property_IPAddress
                                        ), _Property_Timeout, _Property_Retries);
                            }
                        }
                        else if (_Property_CommunicationType == Sydefen.Definitions.BacNet.CommunicationType.BacNetEthernet)
                        {
                            // The Ethernet transport is bound by the interface's friendly name
                            // rather than by address and port.
                            m_ip_server = new BacnetClient(
                                    new BacnetEthernetProtocolTransport(
                                        _Property_TcpInterfaceFriendlyName
                                    ), _Property_Timeout, _Property_Retries);
                        }
                        else if (_Property_CommunicationType == Sydefen.Definitions.BacNet.CommunicationType.BacnetSC)
                        {
                            // The secure connect channel copies its hub, failover hub,
                            // certificate, password, UUID and validation settings from the secure
                            // configuration; empty certificate file names become null rather than
                            // empty strings.
                            var scConfig = new BACnetSCConfigChannel()
                            {
                                DirectConnect = _Property_SecureConfiguration.DirectConnect,
                                primaryHubURI = _Property_SecureConfiguration.HubUri,
                                failoverHubURI = _Property_SecureConfiguration.FailoverHubUri,
                                OwnCertificateFile = string.IsNullOrEmpty(_Property_SecureConfiguration.Certificatefile) ? null : _Property_SecureConfiguration.Certificatefile,
                                OwnCertificateFilePassword = _Property_SecureConfiguration.CertificatefilePassword,
                                UUID = _Property_SecureConfiguration.UUID,
                                ValidateHubCertificate = _Property_SecureConfiguration.VerifyRemoteCertificate,
                                ThrustedCertificatesFile = string.IsNullOrEmpty(_Property_SecureConfiguration.HubOrCaCertificatefile) ? null : _Property_SecureConfiguration.HubOrCaCertificatefile
                            };
                            var transport = new BACnetTransportSecureConnect(scConfig);
                            // For secure connect, the client gets a fixed timeout of 1000 and 3
                            // retries instead of _Property_Timeout and _Property_Retries.
                            m_ip_server = new BacnetClient(transport, 1000, 3);
                        }

                        m_ip_server.MaxSegments = _Property_MaxSegments;
                        // The cast to byte keeps only the low eight bits, so for example 300 would
                        // become 44.
                        m_ip_server.ProposedWindowSize = (byte)_Property_ProposedWindowSize;
                        
                        // All request handlers are attached before Start, so they are already in
                        // place when the client begins receiving.
                        m_ip_server.OnWhoIs += new BacnetClient.WhoIsHandler(OnWhoIs);
                        m_ip_server.OnWhoHas += new BacnetClient.WhoHasHandler(OnWhoHas);
                        m_ip_server.OnReadPropertyRequest += new BacnetClient.ReadPropertyRequestHandler(OnReadPropertyRequest);
                        m_ip_server.OnWritePropertyRequest += new BacnetClient.WritePropertyRequestHandler(OnWritePropertyRequest);
                        m_ip_server.OnReadPropertyMultipleRequest += new BacnetClient.ReadPropertyMultipleRequestHandler(OnReadPropertyMultipleRequest);
                        m_ip_server.OnWritePropertyMultipleRequest += new BacnetClient.WritePropertyMultipleRequestHandler(OnWritePropertyMultipleRequest);
                        m_ip_server.OnAtomicWriteFileRequest += new BacnetClient.AtomicWriteFileRequestHandler(OnAtomicWriteFileRequest);
                        m_ip_server.OnAtomicReadFileRequest += new BacnetClient.AtomicReadFileRequestHandler(OnAtomicReadFileRequest);
                        m_ip_server.OnSubscribeCOV += new BacnetClient.SubscribeCOVRequestHandler(OnSubscribeCOV);
                        m_ip_server.OnSubscribeCOVProperty += new BacnetClient.SubscribeCOVPropertyRequestHandler(OnSubscribeCOVProperty);
                        m_ip_server.OnTimeSynchronize += new BacnetClient.TimeSynchronizeHandler(OnTimeSynchronize);
                        m_ip_server.OnDeviceCommunicationControl += new BacnetClient.DeviceCommunicationControlRequestHandler(OnDeviceCommunicationControl);
                        m_ip_server.OnReinitializedDevice += new BacnetClient.ReinitializedRequestHandler(OnReinitializedDevice);
                        m_ip_server.OnIam += new BacnetClient.IamHandler(OnIam);
                        m_ip_server.OnReadRange += OnReadRange;

                        m_ip_server.Start();

                        // The I-Am for m_storage.DeviceId, with m_supported_segmentation, is sent
                        // half a second after Start.
                        Thread.Sleep(500);
                        m_ip_server.Iam(m_storage.DeviceId, m_supported_segmentation, 260, null);

                        // Each worker thread is created only while its field is null, so a
                        // repeated init does not start a second copy; the COV thread exists only
                        // when single-thread COV handling is enabled.
                        if (_Property_SingleThreadCovHandling && _CovThread == null)
                        {
                            _CovThread = new Thread(CovThreadFunction);
                            _CovThread.Priority = ThreadPriority.Lowest;
                            _CovThread.Start();
                        }
                        if (_WriteRequestThread == null)
                        {
                            _WriteRequestThread = new Thread(WriteRequestThreadFunction);
                            // The write request thread runs above normal priority, while the COV,
                            // shared-property and CYTEZA queue threads run at the lowest priority.
                            _WriteRequestThread.Priority = ThreadPriority.AboveNormal;
                            _WriteRequestThread.Start();
                        }

                        if (_ValuesChangedBySpThread == null)
                        {
                            _ValuesChangedBySpThread = new Thread(ValuesChangedBySpThreadFunction);
                            _ValuesChangedBySpThread.Priority = ThreadPriority.Lowest;
                            _ValuesChangedBySpThread.Start();
                        }

                        // The CYTEZA queue thread runs only for a CYTEZA shared property with a positive
                        // NETID, a queue size above 1 and a positive delay.
                        if (_spDriverConnectCYTEZA.NETID > 0 && _Property_CytezaQueuesize > 1 && _Property_CytezaDelay > 0 && _CytezaQueueThread == null)
                        {
                            _CytezaQueueThread = new Thread(CytezaQueueThreadFunction);
                            _CytezaQueueThread.Priority = ThreadPriority.Lowest;
                            _CytezaQueueThread.Start();
                        }

                        // Sets bits 0 to 6 of the bit string passed as the first argument of the
                        // reporting recipient.
                        var segmentation = new BacnetBitString();
                        for (int x = 0; x < 7; x++)
                            segmentation.SetBit((byte)x, true);

                        var transitions = new BacnetBitString();

                        //we only need to subscribe for todetect in -> out transitions
                        transitions.SetBit(0, true);
                        transitions.SetBit(1, true);
                        transitions.SetBit(2, true);

                        DevReportRecipient = new DeviceReportingRecipient(
                            segmentation,
                            DateTime.MinValue.AddDays(10), // 11.1.0001
                            DateTime.MaxValue,
                            new BacnetAddress(BacnetAddressTypes.IP, 0, new byte[] { 255, 255, 255, 255, (byte)((_Property_Port & 0xFF00) >> 8), (byte)(_Property_Port & 0xFF) }),
                            4, // (Process Identifier)
                            true, // Issue Confirmed Notifactions
                            transitions);

                        PrintRuntimeDebugMessage("Init done.", false);
                    }
                    catch (Exception e)
                    {
                        // Init failures are traced and printed but not rethrown; the completion
                        // trace below is written either way, with the milliseconds elapsed since
                        // init started.
                        SimpleTrace.Error("Component Init exception: " + this.Name + " -> " + e.Message);
                        PrintRuntimeDebugMessage("InitBacNetServer() Exception: " + e.Message, false);
                    }
                    SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", this.Name, Environment.TickCount - ticks));
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Answers selected property reads from live state before the storage does. Every case it
        /// fills keeps handled true with status Good, and it sets handled to false to leave a read
        /// to m_storage. The value starts as an empty array, so a handled branch that adds nothing
        /// returns an empty result.
        /// </summary>
        private void m_storage_ReadOverride(BacnetObjectId object_id, BacnetPropertyIds property_id, uint array_index, out IList<BacnetValue> value, out DeviceStorage.ErrorCodes status, out bool handled)
        {
            handled = true;

            value = new BacnetValue[0];
            status = DeviceStorage.ErrorCodes.Good;

            if (object_id.type == BacnetObjectTypes.OBJECT_DEVICE && property_id == BacnetPropertyIds.PROP_OBJECT_LIST)
            {
                // Array index 0 returns the element count, as BACnet arrays define; for example 25
                // objects give 25.
                if (array_index == 0)
                {
                    value = new BacnetValue[] {
                            new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT, (uint)m_storage.Objects.Length)
                        };
                }
                else if (array_index != uint.MaxValue)
                {
                    // A specific index is 1-based: index 1 returns Objects[0], and an index equal
                    // to Length returns the last object. Any larger index returns an
                    // invalid-array-index error value.
                    if (array_index > (uint)m_storage.Objects.Length)
                    {
                        value = new BacnetValue[] { new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_ERROR, new BacnetError(BacnetErrorClasses.ERROR_CLASS_PROPERTY, BacnetErrorCodes.ERROR_CODE_INVALID_ARRAY_INDEX)) };
                        return;
                    }
                    value = new BacnetValue[] {
                            new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_OBJECT_ID, new BacnetObjectId((m_storage.Objects[array_index-1]).Type, (m_storage.Objects[array_index-1]).Instance))
                        };
                }
                else
                {
                    // uint.MaxValue requests the whole list, so every object is returned as an
                    // object identifier in storage order.
                    var val = new BacnetValue[(m_storage.Objects.Length)];
                    for (int i = 0; i < val.Length; i++)
                    {
                        val[i].Tag = BacnetApplicationTags.BACNET_APPLICATION_TAG_OBJECT_ID;
                        val[i].Value = new BacnetObjectId((m_storage.Objects[i]).Type, (m_storage.Objects[i]).Instance);
                    }
                    value = val;
                }
            }

            else if (object_id.type == BacnetObjectTypes.OBJECT_DEVICE && property_id == BacnetPropertyIds.PROP_LOCAL_DATE)
            {
                var val = new BacnetValue();
                val.Tag = BacnetApplicationTags.BACNET_APPLICATION_TAG_DATE;
                // The date always comes from local time.
                val.Value = DateTime.Now;
                value = new BacnetValue[] {
                            val
                    };
            }
            else if (object_id.type == BacnetObjectTypes.OBJECT_DEVICE && property_id == BacnetPropertyIds.PROP_LOCAL_TIME)
            {
                var val = new BacnetValue();
                val.Tag = BacnetApplicationTags.BACNET_APPLICATION_TAG_TIME;
                // With UTC time enabled, the device reports UTC as its local time.
                if (_Property_UseUtcTime)
                    val.Value = DateTime.UtcNow;
                else
                    val.Value = DateTime.Now;
                value = new BacnetValue[] {
                            val
                    };
            }
            else if (object_id.type == BacnetObjectTypes.OBJECT_DEVICE && property_id == BacnetPropertyIds.PROP_UTC_OFFSET)
            {
                // When UTC time is used, this branch and the daylight-saving branch both return
                // the empty array with status Good.
                if (!_Property_UseUtcTime)
                {
                    var val = new BacnetValue();
                    val.Tag = BacnetApplicationTags.BACNET_APPLICATION_TAG_SIGNED_INT;
                    // The offset is given in minutes as an int. For example, a local offset of
                    // one hour gives 60.
                    val.Value = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalMinutes;
                    value = new BacnetValue[] {
                            val
                    };
                }                        
            }
            else if (object_id.type == BacnetObjectTypes.OBJECT_DEVICE && property_id == BacnetPropertyIds.PROP_DAYLIGHT_SAVINGS_STATUS)
            {
                if (!_Property_UseUtcTime)
                {
                    var val = new BacnetValue();
                    val.Tag = BacnetApplicationTags.BACNET_APPLICATION_TAG_BOOLEAN;
                    // Reports whether the current local time falls in daylight saving time.
                    val.Value = TimeZoneInfo.Local.IsDaylightSavingTime(DateTime.Now);
                    value = new BacnetValue[] {
                            val
                    };
                }
            }
            else if (object_id.type == BacnetObjectTypes.OBJECT_DEVICE && object_id.instance == m_storage.DeviceId && property_id == BacnetPropertyIds.PROP_PROTOCOL_OBJECT_TYPES_SUPPORTED)
            {
                // Supported object types and services for this device are left to the storage.
                // Reads of these properties for other device instances reach the last branch,
                // which also leaves them to the storage.
                handled = false;
            }
            else if (object_id.type == BacnetObjectTypes.OBJECT_DEVICE && object_id.instance == m_storage.DeviceId && property_id == BacnetPropertyIds.PROP_PROTOCOL_SERVICES_SUPPORTED)
            {
                handled = false;
            }
            else if (object_id.type == BacnetObjectTypes.OBJECT_DEVICE && object_id.instance == m_storage.DeviceId && property_id == BacnetPropertyIds.PROP_SEGMENTATION_SUPPORTED)
            {
                var val = new BacnetValue();
                val.Tag = BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED;
                // Enumerated 0, which is segmented-both in the BACnet segmentation enumeration.
                val.Value = (uint)0;
                value = new BacnetValue[] {
                        val
                };

            }
            else if (object_id.type == BacnetObjectTypes.OBJECT_DEVICE && object_id.instance == m_storage.DeviceId && property_id == BacnetPropertyIds.PROP_SYSTEM_STATUS)
            {
                var val = new BacnetValue();
                val.Tag = BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED;
                // Enumerated 0, the operational value of the BACnet device status enumeration.
                val.Value = (uint)0;
                value = new BacnetValue[] {
                        val
                };
            }
            else if (object_id.type == BacnetObjectTypes.OBJECT_DEVICE && object_id.instance == m_storage.DeviceId && property_id == BacnetPropertyIds.PROP_ACTIVE_COV_SUBSCRIPTIONS)
            {
                // Builds one COV subscription entry for each subscription in m_subscriptions,
                // across all monitored objects.
                List<BacnetValue> heis = new List<BacnetValue>();

                foreach (var kvp in m_subscriptions)
                {
                    foreach (var cov in kvp.Value)
                    {
                        var val = new BacnetCOVSubscription();

                        val.Recipient = cov.reciever_address;
                        val.subscriptionProcessIdentifier = cov.subscriberProcessIdentifier;
                        val.monitoredObjectIdentifier = cov.monitoredObjectIdentifier;
                        val.monitoredProperty = cov.monitoredProperty;
                        val.IssueConfirmedNotifications = cov.issueConfirmedNotifications;
                        // A lifetime of 0 is reported as 0. Otherwise the remaining time is the
                        // lifetime minus the seconds since start; for example a lifetime of 300
                        // started 120 seconds ago gives 180.
                        val.TimeRemaining = cov.lifetime == 0 ? 0 : cov.lifetime - (uint)(DateTime.Now - cov.start).TotalSeconds;
                        val.COVIncrement = cov.covIncrement;
                        heis.Add(new BacnetValue(val));
                    }
                }

                value = heis;
            }
            else if (object_id.type == BacnetObjectTypes.OBJECT_OCTETSTRING_VALUE && object_id.instance == 0 && property_id == BacnetPropertyIds.PROP_PRESENT_VALUE)
            {
                var val = new BacnetValue();
                val.Tag = BacnetApplicationTags.BACNET_APPLICATION_TAG_OCTET_STRING;

                // Octet string value 0 reports a fixed 2000-byte array in which even indexes hold
                // one byte value and odd indexes hold another.
                var array = new byte[2000];
                for (int i = 0; i < array.Length; i++)
                {
                    if (i % 2 == 0)
                        array[i] = 0x41;
                    else
                        array[i] = 0x42;
                }
                val.Value = array;
                value = new BacnetValue[] {
                        val
                };

            }
            else if (object_id.type == BacnetObjectTypes.OBJECT_GROUP && property_id == BacnetPropertyIds.PROP_PRESENT_VALUE)
            {
                IList<BacnetValue> tempValue;
                // A group's present value is built by reading its list of group members and then
                // reading each referenced property. If the member list cannot be read, a single
                // internal-error value is returned.
                var status2 = m_storage.ReadProperty(object_id, BacnetPropertyIds.PROP_LIST_OF_GROUP_MEMBERS, uint.MaxValue, out tempValue);
                if (status2 != DeviceStorage.ErrorCodes.Good)
                {
                    value = new BacnetValue[] { new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_ERROR, new BacnetError(BacnetErrorClasses.ERROR_CLASS_DEVICE, BacnetErrorCodes.ERROR_CODE_INTERNAL_ERROR)) };
                    return;
                }

                List<BacnetValue> resultPresentValue = new List<BacnetValue>();
                foreach (var item in tempValue)
                {
                    // Members that are not read access specifications are skipped.
                    if (item.Value is BacnetReadAccessSpecification)
                    {
                        var readAccessSpecification = (BacnetReadAccessSpecification)item.Value;
                        BacnetReadAccessResult bacnetReadAccessResult = new BacnetReadAccessResult();
                        bacnetReadAccessResult.objectIdentifier = readAccessSpecification.objectIdentifier;
                        List<BacnetPropertyValue> bacnetPropertyValues = new List<BacnetPropertyValue>();
                        foreach (var propertyReference in readAccessSpecification.propertyReferences)
                        {
                            BacnetPropertyValue bacnetPropertyValue = new BacnetPropertyValue();
                            bacnetPropertyValue.property = propertyReference;
                            var valueStatus = m_storage.ReadProperty(readAccessSpecification.objectIdentifier, (BacnetPropertyIds)propertyReference.propertyIdentifier, propertyReference.propertyArrayIndex, out bacnetPropertyValue.value);
                            // A failed member property read puts an internal-error value in that
                            // property's slot instead of failing the whole group read.
                            if (valueStatus != DeviceStorage.ErrorCodes.Good)
                            {
                                bacnetPropertyValue.value = new BacnetValue[] { new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_ERROR, new BacnetError(BacnetErrorClasses.ERROR_CLASS_DEVICE, BacnetErrorCodes.ERROR_CODE_INTERNAL_ERROR)) };
                            }
                            bacnetPropertyValues.Add(bacnetPropertyValue);
                        }
                        bacnetReadAccessResult.values = bacnetPropertyValues;
                        resultPresentValue.Add(new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_READ_ACCESS_RESULT, bacnetReadAccessResult));
                    }
                }
                // The result holds one read access result for each member specification, in member
                // order.
                value = resultPresentValue;
            }
            else
            {
                // We do not handle this property, so let the storage handle it

                 handled = false;
            }
        }

        /// <summary>
        /// Timer callback that publishes the queue size and the COV and read-property statistics to
        /// their output shared properties. It also records and publishes new maxima, then zeroes
        /// the rate counters so the next tick counts afresh.
        /// </summary>
        private void _secondTimerCallback(string obj)
        {
            // The queue count is read under the queue's lock.
            lock (_cytezaQueue)
            {
                _spOutCytezaQueueSize?.SendValue(_cytezaQueue.Count);
            }

            // Time measured by the COV stopwatch is added to the accumulated ticks and the
            // stopwatch restarts, so each tick covers processing done since the previous one.
            if(stopwatch_processing_HandleCov.Elapsed.Ticks > 0)
            {
                covStats_processingTimeTicks += stopwatch_processing_HandleCov.Elapsed.Ticks;
                stopwatch_processing_HandleCov.Restart();
            }

            var processingTimeTicks_local = covStats_processingTimeTicks;
            covStats_processingTimeTicks = 0;

            // One second is 10,000,000 ticks, and anything above that within one tick is capped at
            // one second before the values are derived.
            if(processingTimeTicks_local > 10000000L)// there is something wrong
            {
                processingTimeTicks_local = 10000000L;
                // 10000000L == 1sec
                Console.WriteLine(string.Format(
                    "BACnetServer - _secondTimerCallback() limit processingTimeTicks_local({0}) to 1000ms",
                    processingTimeTicks_local));
            }

            // Ticks divided by 10,000 give milliseconds; for example 2,500,000 ticks give 250.0
            // ms.
            double processingTimeTicksPercentage_local = processingTimeTicks_local / 10.0 / 1000.0;

            if (stopwatch_processing_HandleReadProperty.Elapsed.Ticks > 0 )
            {
                readPropertyStats_processingTimeTicks += stopwatch_processing_HandleReadProperty.Elapsed.Ticks;
                stopwatch_processing_HandleReadProperty.Restart();
            }

            var processingTimeTicks_local_readProperty = readPropertyStats_processingTimeTicks;
            readPropertyStats_processingTimeTicks = 0;
            if(processingTimeTicks_local_readProperty > 10000000L)// there is something wrong
            {
                // Used only for the trace message: the uncapped ticks are converted to
                // milliseconds before the cap below.
                var processingTimeTicksPercentage_local_readProperty_daebug = processingTimeTicks_local_readProperty / 10000.0;
                Console.WriteLine(string.Format(
                    "BACnetServer - _secondTimerCallback() limit processingTimeTicks_local_readProperty({0}) to 1000ms",
                    processingTimeTicksPercentage_local_readProperty_daebug));
                // 10000000L == 1sec
                processingTimeTicks_local_readProperty = 10000000L;
            }
            double processingTimeTicksPercentage_local_readProperty = processingTimeTicks_local_readProperty / 10.0 / 1000.0;

            _spOutCovStatsMessagesSent?.SendValue(covStats_messagesCount);

            _spOutCovStatsTimeInProcessing?.SendValue(processingTimeTicksPercentage_local);
            // Milliseconds divided by 10 give the share of one second in percent, so 250 ms gives
            // 25. The cap above limits this to 100.
            _spOutCovStatsTimeInProcessingPercentage?.SendValue(
                processingTimeTicksPercentage_local / 10);
            _spOutCovStatsEventsPerSecond?.SendValue(covStats_eventCountPerSecond);
            _spOutCovStatsMessagesPerSecond?.SendValue(covStats_messagesCountPerSecond);
            _spOutCovStatsSubscriptionsPerSecond?.SendValue(covStats_subscriptionsPerSecond);
            _spOutCovStatsSubscriptionUpdatesPerSecond?.SendValue(covStats_subscriptionUpdatesPerSecond);

            
            _spOutReadPropertyStatsTimeInProcessing?.SendValue(processingTimeTicksPercentage_local_readProperty);
            _spOutReadPropertyStatsTimeInProcessingPercentage?.SendValue(
                processingTimeTicksPercentage_local_readProperty / 10);
            _spOutReadPropertyStatsEventsPerSecond?.SendValue(readPropertyStats_eventCountPerSecond);

            // Maxima are sent only when a new peak occurs, so these outputs receive a value only
            // on a new peak.
            if (processingTimeTicks_local > covStats_processingTimeTicksMax)
            {
                covStats_processingTimeTicksMax = processingTimeTicks_local;

                var processingTimeTicksPercentage_local_max = covStats_processingTimeTicksMax / 10.0 / 1000.0;
                _spOutCovStatsTimeInProcessingPercentageMax?.SendValue(
                    processingTimeTicksPercentage_local_max / 10);
            }
            if(covStats_eventCountPerSecond > covStats_eventCountPerSecondMax)
            {
                covStats_eventCountPerSecondMax = covStats_eventCountPerSecond;
                _spOutCovStatsEventsPerSecondMax?.SendValue(covStats_eventCountPerSecondMax);
            }
            if(covStats_messagesCountPerSecond > covStats_messagesCountPerSecondMax)
            {
                covStats_messagesCountPerSecondMax = covStats_messagesCountPerSecond;
                _spOutCovStatsMessagesPerSecondMax?.SendValue(covStats_messagesCountPerSecondMax);
            }
            if (covStats_subscriptionsPerSecond > covStats_subscriptionsPerSecondMax)
            {
                covStats_subscriptionsPerSecondMax = covStats_subscriptionsPerSecond;
                _spOutCovStatsSubscriptionsPerSecondMax?.SendValue(covStats_subscriptionsPerSecondMax);
            }
            if (covStats_subscriptionUpdatesPerSecond > covStats_subscriptionUpdatesPerSecondMax)
            {
                covStats_subscriptionUpdatesPerSecondMax = covStats_subscriptionUpdatesPerSecond;
                _spOutCovStatsSubscriptionUpdatesPerSecondMax?.SendValue(covStats_subscriptionUpdatesPerSecondMax);
            }
            // Readproperty
            if (processingTimeTicks_local_readProperty > readPropertyStats_processingTimeTicksMax)
            {
                readPropertyStats_processingTimeTicksMax = processingTimeTicks_local_readProperty;

                var processingTimeTicksPercentage_local_readProperty_max = readPropertyStats_processingTimeTicksMax / 10.0 / 1000.0;
                // 100 times the milliseconds over 1000 equals the milliseconds over 10, so a peak
                // of 400 ms gives 40.
                _spOutReadPropertyStatsTimeInProcessingPercentageMax?.SendValue(
                    100 * processingTimeTicksPercentage_local_readProperty_max/ 1000.0);
            }
            if (readPropertyStats_eventCountPerSecond > readPropertyStats_eventCountPerSecondMax)
            {
                readPropertyStats_eventCountPerSecondMax = readPropertyStats_eventCountPerSecond;
                _spOutReadPropertyStatsEventsPerSecondMax?.SendValue(readPropertyStats_eventCountPerSecondMax);
            }
            
            // The rate counters are cleared after publishing, so each published rate counts only
            // events since the previous tick; the message total published above is not cleared
            // here.
            covStats_eventCountPerSecond = 0;
            covStats_messagesCountPerSecond = 0;
            covStats_subscriptionsPerSecond = 0;
            covStats_subscriptionUpdatesPerSecond = 0;

            readPropertyStats_eventCountPerSecond = 0;
        }


        /// <summary>
        /// Returns a one-line banner with the version, the solution and the active project name,
        /// and also passes those three parts back through the out parameters.
        /// </summary>
        private string GetProjectInfo(out string version, out string solution, out string project)
        {
            var solutionInfo = Sydefen.ComponentModel.Facade.ComponentModelFacade.Singleton.SolutionInfo;

            version = solutionInfo.CurrentVersion;
            solution = solutionInfo.Name;

            var projects = solutionInfo.Projects;
            var currentPPCId = Sydefen.ComponentModel.Facade.ComponentModelFacade.Singleton.GetActiveProject();
            string currentProject = "";
            // The project whose ID matches the active project supplies the name; if none matches,
            // the project stays an empty string.
            foreach (var proj in projects)
            {
                if (proj.ID == currentPPCId)
                {
                    currentProject = proj.Name;
                    break;
                }
            }
            project = currentProject;

            return $"Contoso Automation - Sydefen SCADA v{version} - Solution={solutionInfo.Name}; Project={currentProject}";
        }
    }
}

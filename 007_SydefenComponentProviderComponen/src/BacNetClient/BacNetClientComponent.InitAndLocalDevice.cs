/*
 * Sets up the BACnet client and the local device it presents to the network, and holds the helpers
 * for debug output and the periodic timers. InitBacNetClient runs under initCloseLock: it clears
 * the counters and per-device state, picks a status object for each device, builds a transport for
 * the configured communication type, fills m_storage from GenerateClientStorage, hooks the event
 * handlers, starts the client and broadcasts WhoIs, then starts the worker threads and timers and
 * runs a first connection check. The read request handlers answer other devices from m_storage and
 * lock on it. _secondTimerCallback pushes statistics counters to shared properties when they
 * change.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.BACnetDatabase;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.BacNet.Codec;
using Sydefen.Definitions.BacNetClient;
using Sydefen.Utils.TimeTools;
using Sydefen.Utils.Exports;
using System;
using System.Collections.Generic;
using System.Threading;
using static Sydefen.Definitions.BacNet.CommonHelperFunctions;
using static Sydefen.Utils.Conversion.SydefenValueConverter;
using System.Runtime.Remoting.Channels;
using System.Collections.Specialized;
using System.Configuration;
using System.Linq;
using static System.Collections.Specialized.BitVector32;
using System.Xml.Serialization;
using System.Timers;

using Sydefen.Layer.Communication.BacNetClient;
using Sydefen.Component.Definitions.Communication.Endpoint;
using Sydefen.Layer.Communication.Definitions.BacNetClient;

namespace Sydefen.ComponentProvider.Components.BacNetClient
{
    /// <summary>
    /// Class BacNetClientComponent
    /// </summary>
    public partial class BacNetClientComponent
    {
        /// <summary>
        /// Brings the component into a running state; the whole sequence is one try block, so an
        /// exception part way through is logged and leaves whatever was already started in place.
        /// </summary>
        private void InitBacNetClient()
        {
            // initCloseLock serializes init with any other code that locks it, so two inits cannot
            // build clients or timers at the same time.
            lock (initCloseLock)
            {
                try
                {
                    // Statistics start from zero on each init; _secondTimerCallback publishes them
                    // only when they differ from the Last* snapshots.
                    CovNotificationCount = 0;
                    PollCount = 0;
                    PollErrorCount = 0;
                    SubscriptionCount = 0;
                    SubscriptionErrorCount = 0;

                    // Any configured timeout under 500 is replaced by 1000, so 300 becomes 1000
                    // while 500 stays 500.
                    _Property_Timeout = _Property_Timeout < 500 ?  1000 : _Property_Timeout;

                    _StopRequested = false;

                    PrintRuntimeDebugMessage("Perform init...", false);

                    // Clears the runtime state of every known device so the status is rebuilt from
                    // fresh replies; Online and ReachedSinceLastCheck go to null rather than
                    // false.
                    foreach (BacnetDevice device in Devices.Values)
                    {
                        device.Online = null;
                        device.Subscribed = false;
                        device.IsCurrentlyPolled = false;
                        device.SubscriptionRunning = false;
                        device.BacnetDeviceObject = null;
                        device.ReachedSinceLastCheck = null;



                        // A status object is chosen only when the device object itself is not read
                        // as the status indicator. StatusObject is not cleared above, so a value
                        // from an earlier init stays unless one of the loops below replaces it.
                        if (!device.DeviceChannel.ReadDeviceObjectAsStatusIndicator)
                        {
                            // Only the channels of this device are searched, so the first flagged
                            // channel of this device becomes its status object.
                            foreach (BacNetClientChannel objectInfo in device.Objects.Values)
                            {
                                if (objectInfo.UseAsStatusIndicator)
                                {
                                    device.StatusObject = objectInfo;
                                    break;
                                }
                            }

                            // This fallback runs only when no channel of this device is flagged
                            // and no StatusObject is already set.
                            if (device.StatusObject == null)
                            {
                                // Fallback: the first channel of this device whose object type supports reading.
                                foreach (BacNetClientChannel objectInfo in device.Objects.Values)
                                {
                                    if (ObjectTypeSupportRead((int)objectInfo.ObjectType))
                                    {
                                        device.StatusObject = objectInfo;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // The transport depends on the communication type. If none of the three
                    // branches matches, _client is not reassigned here.
                    if (_Property_CommunicationType == CommunicationType.Ip)
                    {
                        // An address containing a colon is treated as IPv6 and any other address
                        // as IPv4. Both get the same port, exclusive-port, don't-fragment and
                        // payload settings.
                        if(_Property_IPAddress.Contains(":"))
                            _client = new System.IO.BACnet.BacnetClient(new System.IO.BACnet.BacnetIpV6UdpProtocolTransport(_Property_Port, -1, _Property_ExclusivePort, _Property_DontFragment, _Property_MaxPayload, _Property_IPAddress), _Property_Timeout, _Property_Retries);
                        else
                            _client = new System.IO.BACnet.BacnetClient(new System.IO.BACnet.BacnetIpUdpProtocolTransport(_Property_Port, _Property_ExclusivePort, _Property_DontFragment, _Property_MaxPayload, _Property_IPAddress), _Property_Timeout, _Property_Retries);

                    }
                    else if (_Property_CommunicationType == CommunicationType.Ethernet)
                    {
                        // The Ethernet transport is bound by the interface's friendly name and
                        // takes no port settings.
                        _client = new System.IO.BACnet.BacnetClient(new System.IO.BACnet.BacnetEthernetProtocolTransport(_Property_TcpInterfaceFriendlyName), _Property_Timeout, _Property_Retries);
                    }
                    else if (_Property_CommunicationType == CommunicationType.SecureConnect)
                    {
                        // Copies the secure configuration into the channel config. Empty
                        // certificate file paths become null rather than empty strings.
                        System.IO.BACnet.BACnetSCConfigChannel configChannel = new System.IO.BACnet.BACnetSCConfigChannel();
                        configChannel.DirectConnect = _Property_SecureConfiguration.DirectConnect;
                        configChannel.primaryHubURI = _Property_SecureConfiguration.HubUri;
                        configChannel.failoverHubURI = _Property_SecureConfiguration.FailoverHubUri;
                        configChannel.OwnCertificateFile = String.IsNullOrEmpty(_Property_SecureConfiguration.Certificatefile) ? null : _Property_SecureConfiguration.Certificatefile;
                        configChannel.OwnCertificateFilePassword = _Property_SecureConfiguration.CertificatefilePassword;
                        configChannel.UUID = _Property_SecureConfiguration.UUID;
                        configChannel.ValidateHubCertificate = _Property_SecureConfiguration.VerifyRemoteCertificate;
                        configChannel.ThrustedCertificatesFile = String.IsNullOrEmpty(_Property_SecureConfiguration.HubOrCaCertificatefile) ? null : _Property_SecureConfiguration.HubOrCaCertificatefile;                        
                        // Unlike the other transports, this client uses a fixed 1000 timeout and 3
                        // retries instead of _Property_Timeout and _Property_Retries.
                        _client = new System.IO.BACnet.BacnetClient(new System.IO.BACnet.BACnetTransportSecureConnect(configChannel), 1000, 3);
                    }

                    // Segmentation, window size and write priority are set on the client after it
                    // is built and before Start.
                    _client.MaxSegments = _Property_MaxSegments;
                    _client.ProposedWindowSize = (byte)_Property_ProposedWindowSize;

                    _client.WritePriority = (uint)_Property_Priority;

                    // The local storage must exist before the read request handlers are hooked,
                    // because both handlers lock on and read from m_storage.
                    m_storage = GenerateClientStorage();

                    // BACnet event handlers
                    _client.OnWhoIs += new System.IO.BACnet.BacnetClient.WhoIsHandler(handler_OnWhoIs);
                    _client.OnIam += new System.IO.BACnet.BacnetClient.IamHandler(handler_OnIam);
                    _client.OnCOVNotification += new System.IO.BACnet.BacnetClient.COVNotificationHandler(handler_OnCOVNotification);
                    _client.OnEventNotify += new System.IO.BACnet.BacnetClient.EventNotificationCallbackHandler(handler_OnEventNotify);
                    _client.OnReadPropertyRequest += new System.IO.BACnet.BacnetClient.ReadPropertyRequestHandler(handler_OnReadPropertyRequest);
                    _client.OnReadPropertyMultipleRequest += new System.IO.BACnet.BacnetClient.ReadPropertyMultipleRequestHandler(handler_OnReadPropertyMultipleRequest);

                    // Starts the client only after every handler is attached, so no incoming
                    // message arrives before its handler is in place.
                    _client.Start();

                    PrintRuntimeDebugMessage("Sending WhoIs() ", false);
                    // Broadcasts WhoIs once at startup. Later broadcasts come from the WhoIs timer
                    // started below.
                    _client.WhoIs();

                    // Clears the cached value of every configured channel, so the first value read
                    // after init is not compared with a stale one.
                    foreach (BacNetClientChannel bacNetInObj in _Property_Channels.Values)
                    {
                       bacNetInObj.LastValue = null;
                    }
                                                           
                    // Blocks for one second, still holding initCloseLock, between the WhoIs
                    // broadcast and the start of the worker threads and timers.
                    Thread.Sleep(1000);

                    // Each worker thread is created only if none exists, so a repeated init reuses
                    // the threads already running.
                    if (_UpdateThread == null)
                    {
                        _UpdateThread = new Thread(UpdateThreadFunction);
                        _UpdateThread.Priority = ThreadPriority.Lowest;
                        _UpdateThread.Start();
                    }

                    if (_UpdateValuesFromNetThread == null)
                    {
                        _UpdateValuesFromNetThread = new Thread(UpdateValuesFromNetThreadFunction);
                        _UpdateValuesFromNetThread.Priority = ThreadPriority.Lowest;
                        _UpdateValuesFromNetThread.Start();
                    }

                    // Registers _secondTimerCallback with an interval argument of 1 on a new
                    // CyclicTimerProvider. The returned id is kept in _secondTimerGuid.
                    _cyclicTimerProvider = new CyclicTimerProvider();
                    _secondTimerGuid = _cyclicTimerProvider.RegisterTimer(1, _secondTimerCallback);

                    // Connection and driver state are set to unknown (null) until the
                    // CheckConnection call below evaluates them.
                    _AtLeastOneServerConnected = null;
                    _spOutDriverState.SendValue(null);

                    // Each Start method stops and replaces any timer of its kind that already
                    // exists, so re-init does not stack timers.
                    Timer_ConnectionCheck_Start();
                    Timer_Resubscription_Start();
                    Timer_WhoIs_Start();

                    CheckConnection();

                    PrintRuntimeDebugMessage("Init done.", false);
                }
                catch (Exception ex)
                {
                    // Exceptions are logged to the trace and to the debug output only. The caller
                    // is not told that init failed.
                    SimpleTrace.Error("BacNetClient - InitBacNetClient() Exception: " + ex.Message);
                    PrintRuntimeDebugMessage("InitBacNetClient() Exception: " + ex.Message, false);
                }
            }
        }

        /// <summary>
        /// Timer callback. A counter is sent only when it differs from the value seen on the
        /// previous tick. For example, if PollCount goes from 5 to 7 between ticks, 7 is sent once
        /// and nothing is sent on the next tick while it stays 7.
        /// </summary>
        private void _secondTimerCallback(string obj)
        {
            if (LastCovNotificationCount != CovNotificationCount)
            {
                _spOutStatisticsCovNotificationsCount?.SendValue(CovNotificationCount);
            }

            if (LastPollCount != PollCount)
            {
                _spOutStatisticsPollCount?.SendValue(PollCount);
            }

            if (LastPollErrorCount != PollErrorCount)
            {
                _spOutStatisticsPollErrorCount?.SendValue(PollErrorCount);
            }

            if (LastSubscriptionCount != SubscriptionCount)
            {
                _spOutStatisticsSubscriptionCount?.SendValue(SubscriptionCount);
            }

            if (LastSubscriptionErrorCount != SubscriptionErrorCount)
            {
                _spOutStatisticsSubscriptionErrorCount?.SendValue(SubscriptionErrorCount);
            }

            // The snapshots are taken after the sends, so a change that happens between a send and
            // this line is reported on the next tick.
            LastCovNotificationCount = CovNotificationCount;
            LastPollCount = PollCount;
            LastPollErrorCount = PollErrorCount;
            LastSubscriptionCount = SubscriptionCount;
            LastSubscriptionErrorCount = SubscriptionErrorCount;
        }


        /// <summary>
        /// Answers ReadPropertyMultiple requests from the local storage. Holding the lock on
        /// m_storage serializes this handler with the single-property handler.
        /// </summary>
        private void handler_OnReadPropertyMultipleRequest(System.IO.BACnet.BacnetClient sender, System.IO.BACnet.BacnetAddress adr, byte invoke_id, IList<System.IO.BACnet.BacnetReadAccessSpecification> properties, System.IO.BACnet.BacnetMaxSegments max_segments)
        {
            lock (m_storage)
            {
                try
                {
                    List<System.IO.BACnet.BacnetReadAccessResult> lstReadAccessResult = new List<System.IO.BACnet.BacnetReadAccessResult>();

                    // Builds one result per read access specification, in the order in which they
                    // were requested.
                    foreach (System.IO.BACnet.BacnetReadAccessSpecification p in properties)
                    {
                        IList<System.IO.BACnet.BacnetPropertyValue> value;

                        // if all properties are requested, read all supported ones, otherwise return error
                        if (p.propertyReferences.Count == 1 && p.propertyReferences[0].propertyIdentifier == ((int)BacnetPropertyIds.PROP_ALL))
                        {
                            // If any specification asks for all properties of an unknown object,
                            // the whole request gets one unknown-object error. Results already
                            // gathered for earlier specifications are discarded.
                            if (!m_storage.ReadPropertyAll(p.objectIdentifier, out value))
                            {
                                sender.ErrorResponse(adr, System.IO.BACnet.BacnetConfirmedServices.SERVICE_CONFIRMED_READ_PROP_MULTIPLE, invoke_id, System.IO.BACnet.BacnetErrorClasses.ERROR_CLASS_OBJECT, System.IO.BACnet.BacnetErrorCodes.ERROR_CODE_UNKNOWN_OBJECT);
                                return;
                            }
                        }
                        else
                        {
                            // For explicit property lists, the return value is not checked;
                            // whatever value the storage fills in is sent back.
                            m_storage.ReadPropertyMultiple(p.objectIdentifier, p.propertyReferences, out value);
                        }

                        lstReadAccessResult.Add(new System.IO.BACnet.BacnetReadAccessResult(p.objectIdentifier, value));
                    }

                    // The segment buffer is sized from the requester's max_segments.
                    sender.ReadPropertyMultipleResponse(adr, invoke_id, sender.GetSegmentBuffer(max_segments), lstReadAccessResult);
                }
                catch (Exception e)
                {
                    SimpleTrace.Error("BacNetServer - OnReadPropertyMultipleRequest() Exception: " + e.Message);
                    PrintRuntimeDebugMessage("OnReadPropertyMultipleRequest() Exception: " + e.Message, false);
                    // Any exception during the lookup or the response is answered with a
                    // services-class error, so the requester still gets a reply.
                    sender.ErrorResponse(adr, System.IO.BACnet.BacnetConfirmedServices.SERVICE_CONFIRMED_READ_PROP_MULTIPLE, invoke_id, System.IO.BACnet.BacnetErrorClasses.ERROR_CLASS_SERVICES, System.IO.BACnet.BacnetErrorCodes.ERROR_CODE_OTHER);
                }
            }
        }

        /// <summary>
        /// Builds a one-line description from fixed vendor text, the current version, the solution
        /// name and the active project's name. The version, solution and project are also returned
        /// through the out parameters.
        /// </summary>
        private string GetProjectInfo(out string version, out string solution, out string project)
        {
            Sydefen.Definitions.Info.SolutionInfo solutionInfo = ComponentModel.Facade.ComponentModelFacade.Singleton.SolutionInfo;

            version = solutionInfo.CurrentVersion;
            solution = solutionInfo.Name;

            List<Sydefen.Definitions.Info.ProjectInfo> projInfos = solutionInfo.Projects;
            Definitions.IDs.PPCID activeProject = ComponentModel.Facade.ComponentModelFacade.Singleton.GetActiveProject();
            string projectName = "";
            // Takes the name of the first project whose ID equals the active project. If none
            // matches, the project name stays empty.
            foreach (Sydefen.Definitions.Info.ProjectInfo info in projInfos)
            {
                if (info.ID == activeProject)
                {
                    projectName = info.Name;
                    break;
                }
            }

            project = projectName;

            return "Fabrikam Controls - Sydefen SCADA v" + version + " - Solution=" + solutionInfo.Name + "; Project=" + projectName;
        }

        /// <summary>
        /// Appends one single-valued property to the object. The array is copied into a new one
        /// that is longer by one on each call, so obj.Properties must not be null.
        /// </summary>
        private void AddPropertyToObject(System.IO.BACnet.Storage.Object obj, BacnetPropertyIds bacnetPropertyId, BacnetApplicationTags bacnetApplicationTag, string value)
        {
            System.IO.BACnet.Storage.Property[] tmp = obj.Properties;

            System.IO.BACnet.Storage.Property p = new System.IO.BACnet.Storage.Property();
            p.Id = (BacnetPropertyIds)bacnetPropertyId;
            p.Tag = bacnetApplicationTag;
            p.Value = new string[] { value };

            Array.Resize(ref tmp, tmp.Length + 1);
            tmp[tmp.Length - 1] = p;
            obj.Properties = tmp;
        }

        /// <summary>
        /// Appends an object to the device storage in the same grow-by-one way as
        /// AddPropertyToObject.
        /// </summary>
        private void AddObjectToStorage(System.IO.BACnet.Storage.Object obj, System.IO.BACnet.Storage.DeviceStorage devstore)
        {
            System.IO.BACnet.Storage.Object[] tmp = devstore.Objects;
            Array.Resize(ref tmp, tmp.Length + 1);
            tmp[tmp.Length - 1] = obj;
            devstore.Objects = tmp;
        }

        /// <summary>
        /// Builds the local device that other BACnet devices can read: one device object, with the
        /// configured device id as its instance, whose properties are stored as tagged strings. If
        /// an exception occurs, the storage built so far is still returned and the two closing
        /// debug lines are still printed.
        /// </summary>
        private System.IO.BACnet.Storage.DeviceStorage GenerateClientStorage()
        {
            uint device_id = (uint)_Property_DeviceId;

            System.IO.BACnet.Storage.DeviceStorage ds = new System.IO.BACnet.Storage.DeviceStorage();

            try
            {
                ds.DeviceId = device_id;

                string version;
                string solution;
                string project;
                string info = GetProjectInfo(out version, out solution, out project);

                // Nothing is ever added to this list, so the object list property written below
                // has no entries.
                List<string> lstStructure = new List<string>();

                System.IO.BACnet.Storage.Object device_object = new System.IO.BACnet.Storage.Object();
                device_object.Type = BacnetObjectTypes.OBJECT_DEVICE;
                device_object.Instance = device_id;

                // The object identifier is written as the text "OBJECT_DEVICE:" followed by the
                // configured id, matching the instance set above.
                AddPropertyToObject(device_object, (BacnetPropertyIds)BacnetPropertyIds.PROP_OBJECT_IDENTIFIER, (BacnetApplicationTags)BacnetApplicationTags.BACNET_APPLICATION_TAG_OBJECT_ID, "OBJECT_DEVICE:" + _Property_DeviceId.ToString());
                AddPropertyToObject(device_object, (BacnetPropertyIds)BacnetPropertyIds.PROP_OBJECT_NAME, (BacnetApplicationTags)BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING, "Sydefen SCADA");
                AddPropertyToObject(device_object, (BacnetPropertyIds)BacnetPropertyIds.PROP_OBJECT_TYPE, (BacnetApplicationTags)BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED, "8");
                AddPropertyToObject(device_object, (BacnetPropertyIds)BacnetPropertyIds.PROP_VENDOR_NAME, (BacnetApplicationTags)BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING, "Fabrikam Controls");
                AddPropertyToObject(device_object, (BacnetPropertyIds)BacnetPropertyIds.PROP_VENDOR_IDENTIFIER, (BacnetApplicationTags)BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT, "1021");
                AddPropertyToObject(device_object, (BacnetPropertyIds)BacnetPropertyIds.PROP_MODEL_NAME, (BacnetApplicationTags)BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING, "Sydefen SCADA");
                AddPropertyToObject(device_object, (BacnetPropertyIds)BacnetPropertyIds.PROP_APPLICATION_SOFTWARE_VERSION, (BacnetApplicationTags)BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING, ("v" + version));

                AddPropertyToObject(device_object, BacnetPropertyIds.PROP_PROTOCOL_REVISION, BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT, "14");
                AddPropertyToObject(device_object, BacnetPropertyIds.PROP_DESCRIPTION, BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING, info);
                AddPropertyToObject(device_object, BacnetPropertyIds.PROP_SYSTEM_STATUS, BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED, ((int)BacnetDeviceStatus.STATUS_OPERATIONAL).ToString());
                AddPropertyToObject(device_object, BacnetPropertyIds.PROP_OUT_OF_SERVICE, BacnetApplicationTags.BACNET_APPLICATION_TAG_BOOLEAN, "false");   
                AddPropertyToObject(device_object, BacnetPropertyIds.PROP_DATABASE_REVISION, BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT, "1");
                // Local date and time are fixed placeholder strings here.
                AddPropertyToObject(device_object, BacnetPropertyIds.PROP_LOCAL_DATE, BacnetApplicationTags.BACNET_APPLICATION_TAG_DATE, "1.1.1990");
                AddPropertyToObject(device_object, BacnetPropertyIds.PROP_LOCAL_TIME, BacnetApplicationTags.BACNET_APPLICATION_TAG_TIME, "00:00:00.00");
                AddPropertyToObject(device_object, BacnetPropertyIds.PROP_DAYLIGHT_SAVINGS_STATUS, BacnetApplicationTags.BACNET_APPLICATION_TAG_BOOLEAN, "false");
                AddPropertyToObject(device_object, BacnetPropertyIds.PROP_STATUS_FLAGS, BacnetApplicationTags.BACNET_APPLICATION_TAG_BIT_STRING, "FFFF");
                AddPropertyToObject(device_object, BacnetPropertyIds.PROP_RELIABILITY, BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED, "0");
                AddPropertyToObject(device_object, BacnetPropertyIds.PROP_SEGMENTATION_SUPPORTED, BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED, "0");

                // Builds a 65-character bit string in which character i is '1' when i is one of
                // the 22 positions listed below. The order of the checks does not matter.
                string protocol_supported = "";
                for (int i = 0; i < 65; i++)
                {
                    bool isBitset = false;

                    if (i == 3)
                        isBitset = true;
                    if (i == 4)
                        isBitset = true;
                    if (i == 5)
                        isBitset = true;
                    if (i == 0)
                        isBitset = true;
                    if (i == 1)
                        isBitset = true;
                    if (i == 2)
                        isBitset = true;
                    if (i == 46)
                        isBitset = true;
                    if (i == 13)
                        isBitset = true;
                    if (i == 14)
                        isBitset = true;
                    if (i == 19)
                        isBitset = true;
                    if (i == 48)
                        isBitset = true;
                    if (i == 45)
                        isBitset = true;
                    if (i == 10)
                        isBitset = true;
                    if (i == 47)
                        isBitset = true;
                    if (i == 40)
                        isBitset = true;
                    if (i == 8)
                        isBitset = true;
                    if (i == 49)
                        isBitset = true;
                    if (i == 50)
                        isBitset = true;
                    if (i == 41)
                        isBitset = true;
                    if (i == 42)
                        isBitset = true;
                    if (i == 43)
                        isBitset = true;
                    if (i == 44)
                        isBitset = true;

                    if (isBitset)
                        protocol_supported += "1";
                    else
                        protocol_supported += "0";
                }

                AddPropertyToObject(device_object, BacnetPropertyIds.PROP_PROTOCOL_SERVICES_SUPPORTED, BacnetApplicationTags.BACNET_APPLICATION_TAG_BIT_STRING, protocol_supported);

                // Builds a 41-character bit string in the same way, with '1' only at positions 12,
                // 14, 26 and 34.
                string object_types_supported = "";
                for (int i = 0; i < 41; i++)
                {
                    bool isBitset = false;
                    if (i == 26)
                        isBitset = true;
                    if (i == 12)
                        isBitset = true;
                    if (i == 34)
                        isBitset = true;
                    if (i == 14)
                        isBitset = true;
                    if (isBitset)
                        object_types_supported += "1";
                    else
                        object_types_supported += "0";
                }

                AddPropertyToObject(device_object, BacnetPropertyIds.PROP_OBJECT_TYPES_SUPPORTED, BacnetApplicationTags.BACNET_APPLICATION_TAG_BIT_STRING, object_types_supported);
                AddPropertyToObject(device_object, BacnetPropertyIds.PROP_MAX_APDU_LENGTH_ACCEPTED, BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT, "1476");

                // The object list is added by hand rather than through AddPropertyToObject,
                // because it takes an array of values rather than a single string.
                System.IO.BACnet.Storage.Property[] tmp = device_object.Properties;

                System.IO.BACnet.Storage.Property p = new System.IO.BACnet.Storage.Property();
                string[] value_array = lstStructure.ToArray();
                p.Value = value_array;
                p.Id = BacnetPropertyIds.PROP_OBJECT_LIST;
                p.Tag = BacnetApplicationTags.BACNET_APPLICATION_TAG_OBJECT_ID;

                Array.Resize(ref tmp, tmp.Length + 1);
                tmp[tmp.Length - 1] = p;
                device_object.Properties = tmp;

                AddObjectToStorage(device_object, ds);
            }
            catch(Exception e)
            {
                PrintRuntimeDebugMessage("Internal Storage generation exception: " + e.Message, false);
            }

            PrintRuntimeDebugMessage(string.Format("Added Device Instance {0} to Storage.", device_id), false);

            PrintRuntimeDebugMessage("Internal Storage generation done.", false);

            return ds;
        }


        /// <summary>
        /// Answers a single ReadProperty from m_storage under the same lock as the multiple-read
        /// handler, with the array index passed through. Every non-Good storage result and every
        /// exception becomes the same device-class error response.
        /// </summary>
        private void handler_OnReadPropertyRequest(System.IO.BACnet.BacnetClient sender, System.IO.BACnet.BacnetAddress adr, byte invoke_id, System.IO.BACnet.BacnetObjectId object_id, System.IO.BACnet.BacnetPropertyReference property, System.IO.BACnet.BacnetMaxSegments max_segments)
        {
            lock (m_storage)
            {
                try
                {
                    IList<System.IO.BACnet.BacnetValue> value;
                    System.IO.BACnet.Storage.DeviceStorage.ErrorCodes x = m_storage.ReadProperty(object_id, (BacnetPropertyIds)(int)property.propertyIdentifier, property.propertyArrayIndex, out value);
                    if (x == System.IO.BACnet.Storage.DeviceStorage.ErrorCodes.Good)
                    {
                        // Return property value
                        sender.ReadPropertyResponse(adr, invoke_id, sender.GetSegmentBuffer(max_segments), object_id, property, value);
                    }
                    else
                        sender.ErrorResponse(adr, System.IO.BACnet.BacnetConfirmedServices.SERVICE_CONFIRMED_READ_PROPERTY, invoke_id, System.IO.BACnet.BacnetErrorClasses.ERROR_CLASS_DEVICE, System.IO.BACnet.BacnetErrorCodes.ERROR_CODE_OTHER);
                }
                catch
                {
                    sender.ErrorResponse(adr, System.IO.BACnet.BacnetConfirmedServices.SERVICE_CONFIRMED_READ_PROPERTY, invoke_id, System.IO.BACnet.BacnetErrorClasses.ERROR_CLASS_DEVICE, System.IO.BACnet.BacnetErrorCodes.ERROR_CODE_OTHER);
                }
            }
        }

        /// <summary>
        /// handler for event notifications
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="adr"></param>
        /// <param name="invoke_id"></param>
        /// <param name="EventData"></param>
        /// <param name="need_confirm"></param>
        private void handler_OnEventNotify(System.IO.BACnet.BacnetClient sender, System.IO.BACnet.BacnetAddress adr, byte invoke_id, System.IO.BACnet.BacnetEventNotificationData EventData, bool need_confirm)
        {
            try
            {
                // The device is looked up by the initiating object's instance. An unknown device
                // makes Devices throw, and the catch below then skips both publishing and the
                // acknowledgement.
                uint device_id = EventData.initiatingObjectIdentifier.instance;
                System.IO.BACnet.BacnetObjectId EventObjID = EventData.eventObjectIdentifier;

                string event_name = EventObjID.ToString();
                // The key into the device's Objects is built from the event object's type and
                // instance. If a configured channel matches, its name replaces the object id text
                // in the message.
                string object_id = GetChannelSpecificString(EventData.eventObjectIdentifier.type, (int)EventObjID.type, EventObjID.instance);
                if (Devices[device_id].Objects.ContainsKey(object_id))
                {
                    event_name = Devices[device_id].Objects[object_id].Name;
                }

                List<string> messages = new List<string>();
                messages.Add("Received event notification:");
                messages.Add("Initiating device instance: " + string.Format("{0}", device_id));
                messages.Add("Event object id: " + string.Format("{0}", EventObjID));
                messages.Add("Event object name: " + event_name);
                messages.Add("Event object type: " + string.Format("{0}", EventData.eventObjectIdentifier.type));
                messages.Add("Event old state: " + string.Format("{0}", EventData.fromState));
                messages.Add("Event new state: " + string.Format("{0}", EventData.toState));
                messages.Add("Event time stamp: " + string.Format("{0}", EventData.timeStamp.Time));
                messages.Add("Event notify type: " + string.Format("{0}", EventData.notifyType));
                // The final element adds an extra blank line after the joined message.
                messages.Add("\r\n");

                _spOutEventNotification?.SendValue(string.Join("\r\n", messages));

                // The acknowledgement is sent only when the sender asked for confirmation, and
                // only after the message has been published.
                if (need_confirm)
                {
                    //Send confirmation
                    sender.SimpleAckResponse(adr, System.IO.BACnet.BacnetConfirmedServices.SERVICE_CONFIRMED_EVENT_NOTIFICATION, invoke_id);
                }
            }
            catch (System.Exception e)
            {
                // exception does stem from class input parameters. generate no further createlog entries
            }
        }

        /// <summary>
        /// Helper function for debugging: Prints runtime debug message.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="verboseOnly"></param>
        /// <param name="veryVerboseOnly"></param>
        private void PrintRuntimeDebugMessage(string message, bool verboseOnly = false, bool veryVerboseOnly = false)
        {
            // The very-verbose check comes first, so a message flagged with both options needs
            // both debug levels switched on.
            if (veryVerboseOnly)
            {
                if (!_DebugVeryVerbose)
                    return;
            }

            if (verboseOnly)
            {
                if (!_DebugVerbose)
                    return;
            }

            // The text is prefixed with the component name and id and a fixed separator before
            // "Debug", then sent on the debug shared property.
            string toSend = compName + " (" + compId + ") Debug$%&" + message;
            _spOutDebug.SendValue(toSend);
        }

        /// <summary>
        /// Starts the timer for resubscriptions with the configured interval.
        /// </summary>
        private void Timer_Resubscription_Start()
        {
            // The interval is in minutes. Zero or negative settings fall back to 60, and for
            // example 15 gives 15 × 60 × 1000 = 900000 ms.
            int resubcriptionIntervall = 60; //minutes, 60 is a good default but may be subject to chnage.
            if (_Property_ResubscriptionIntervall > 0)
                resubcriptionIntervall = _Property_ResubscriptionIntervall;

            // An existing timer is stopped and unhooked before a new one is created, so only one
            // resubscription timer is active.
            if (_TimerResubscription != null)
            {
                Timer_Resubscription_Stop();
            }

            _TimerResubscription = new System.Timers.Timer();
            _TimerResubscription.Interval = resubcriptionIntervall * 60 * 1000; // Setting the interval is important. Use smaller timer and measure time only if u expectet long intervals (2 days).
            _TimerResubscription.Elapsed += _Timer_Resubscription_Elapsed;
            
            _TimerResubscription.Start();
        }

        /// <summary>
        /// Stops the timer for resbuscriptions.
        /// </summary>
        private void Timer_Resubscription_Stop()
        {
            if (_TimerResubscription != null)
            {
                // The handler is unhooked before Stop, and the field is cleared, so a later Start
                // builds a fresh timer.
                _TimerResubscription.Elapsed -= _Timer_Resubscription_Elapsed;
                _TimerResubscription.Stop();
                _TimerResubscription = null;
            }
        }

        /// <summary>
        /// Starts the timer for repeated WhoIs commands on the network.
        /// </summary>
        private void Timer_WhoIs_Start()
        {
            if (_TimerWhoIs != null)
            {
                Timer_WhoIs_Stop();
            }

            _TimerWhoIs = new System.Timers.Timer();
            // _PropertyWhoIsInterval is also taken in minutes, but unlike the resubscription timer
            // there is no fallback for zero or negative values.
            _TimerWhoIs.Interval = _PropertyWhoIsInterval * 60 * 1000; // Setting the interval is important. Use smaller timer and measure time only if u expectet long intervals (2 days)..
            _TimerWhoIs.Elapsed += _TimerWhois_Elapsed;

            _TimerWhoIs.Start();
        }

        /// <summary>
        /// Stops the timer for repeated WhoIs commands.
        /// </summary>
        private void Timer_WhoIs_Stop()
        {
            if (_TimerWhoIs != null)
            {
                _TimerWhoIs.Elapsed -= _TimerWhois_Elapsed;
                _TimerWhoIs.Stop();
                _TimerWhoIs = null;
            }
        }

    }
}

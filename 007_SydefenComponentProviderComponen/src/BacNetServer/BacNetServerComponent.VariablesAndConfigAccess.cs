/*
 * Holds the BACnet server component's runtime state and its configuration-store access. Lookup
 * maps find a channel by channel name, type ID, driver reference or BACnet object type plus
 * instance. Concurrent queues hold COV changes, values from the network, driver packets and
 * captured property or subscription requests until they are processed. A dictionary of
 * subscriptions is kept per object. OnWhoIs answers discovery requests under m_lockObject.
 * IDataConfigAccess keeps one ConfigDbAccessManager in _RTConfigValues, which
 * ConnectToRTConfigDataStore must set before ConfigValuesLoad is used.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.BACnet;
using System.IO.BACnet.Storage;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.BacNetServer;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.IDs;
using Sydefen.Utils.Conversion;
using System.Linq;
using Sydefen.Utils.ConfigDBManager;
using BacnetObjectTypes = Sydefen.Definitions.BacNet.BacnetObjectTypes;
using BacnetPropertyIds = Sydefen.Definitions.BacNet.BacnetPropertyIds;

namespace Sydefen.ComponentProvider.Components.BacNetServer
{
    public partial class BacNetServerComponent : SydefenComponent, IDataConfigAccess
    {
        #region BACNet Server Variables
        // Test-Toggle: "true" = Driver is working, "false" = Driver is not processing requests
        private bool _DriverActivated = true;

        /// <summary>
        /// The monitor that OnWhoIs holds while it checks the device id and replies.
        /// </summary>
        private object m_lockObject = new object();
        /// <summary>
        /// Each BACnet object id maps to a list, so several subscriptions can watch the same object
        /// at once.
        /// </summary>
        private Dictionary<BacnetObjectId, List<Subscription>> m_subscriptions = new Dictionary<BacnetObjectId, List<Subscription>>();
        #endregion

        private Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>(); // key=channelname, value=channelid, used to sendback feedback after dataupdate

        private List<BacnetObjectTypes> _commandableTypes = new List<BacnetObjectTypes>();
        private Dictionary<BacnetObjectTypes, int> _ObjectTypeIds = new Dictionary<BacnetObjectTypes, int>();
        private Dictionary<long, string> _Units = new Dictionary<long, string>();
        private Dictionary<long, List<string>> _MultiStateRepresentations = new Dictionary<long, List<string>>();

        private string compId = "";
        private string compName = "";

        /// <summary>
        /// Driver packets are queued together with the channel they resolved to, or with a null
        /// channel when none was found.
        /// </summary>
        private ConcurrentQueue<CytezaQueueObject> _cytezaQueue = new ConcurrentQueue<CytezaQueueObject>();
        private class CytezaQueueObject
        {
            public DriverConnectNetPacket packet;
            public BacNetServerChannel channel;
            
            /// <summary>
            /// Formats an entry for trace output. For example, packet Name "Temp" with Value 21 and
            /// no channel gives "Temp (n.a.) &lt;- 21".
            /// </summary>
            public string ToString()
            {
                return string.Format("{0} ({1}) <- {2}", packet.Name, channel != null ? channel.Name : "n.a.", packet.Value);
            }
        }
        /// <summary>
        /// A type ID resolves to at most one channel, because adding a duplicate key to a
        /// Dictionary throws.
        /// </summary>
        private Dictionary<string, BacNetServerChannel> channelMapTypeIdToChannel = new Dictionary<string, BacNetServerChannel>(); // key=TypeID, value = channel, is used to store command/request values to the shared properties
        private Dictionary<string, BacNetServerChannel> _mapDriverReferenceToChannel = new Dictionary<string, BacNetServerChannel>(); // Key=drivers channel name, value = channels
        /// <summary>
        /// A two-level lookup: first by object type, then by instance number, to reach the channel
        /// behind a BACnet object.
        /// </summary>
        private Dictionary<BacnetObjectTypes, Dictionary<uint, BacNetServerChannel>> _mapBacnetObjectToChannel = new Dictionary<BacnetObjectTypes, Dictionary<uint, BacNetServerChannel>>();
        /// <summary>
        /// A separate monitor from m_lockObject.
        /// </summary>
        private object initLock = new object();

        /// <summary>
        /// Queued COV changes let the storage change notification return before the change is
        /// processed.
        /// </summary>
        private ConcurrentQueue<CovData> _covQueue = new ConcurrentQueue<CovData>();
        /// <summary>
        /// Captures the arguments of a device-storage property change: the object, the property,
        /// the array index and the new value list.
        /// </summary>
        private class CovData
        {
            public DeviceStorage Sender;
            public BacnetObjectId Object_id;
            public BacnetPropertyIds Property_id;
            public uint Array_index;
            public IList<BacnetValue> Value;

            public CovData(DeviceStorage sender, BacnetObjectId object_id, BacnetPropertyIds property_id, uint array_index, IList<BacnetValue> value)
            {
                Sender = sender;
                Object_id = object_id;
                Property_id = property_id;
                Array_index = array_index;
                Value = value;
            }
        }
        /// <summary>
        /// Pairs an incoming value with its target channel so the queue consumer knows where to
        /// apply it.
        /// </summary>
        private ConcurrentQueue<HandleValueFromNetData> _handleValuesFromNetQueue = new ConcurrentQueue<HandleValueFromNetData>();
        private class HandleValueFromNetData
        {
            public BacNetServerChannel Channel;
            public object Value;
            public HandleValueFromNetData(BacNetServerChannel channel, object value)
            {
                Channel = channel;
                Value = value;
            }
        }
        /// <summary>
        /// This class and the request classes below it copy the arguments of a BACnet service
        /// request, including sender, address and invoke id. That lets the reply be sent later to
        /// the right peer with the matching invoke id.
        /// </summary>
        private class HandleWritePropertyRequestData
        {
            public BacnetClient Sender;
            public BacnetAddress Adr;
            public byte Invoke_id;
            public BacnetObjectId Object_id;
            public BacnetPropertyValue Value;
            public BacnetMaxSegments Max_segments;
        }
        private class HandleWritePropertyMultipleRequestData
        {
            public BacnetClient Sender;
            public BacnetAddress Adr;
            public byte Invoke_id;
            public IList<BacnetWriteAccessSpecification> Properties;
            public BacnetMaxSegments Max_segments;
        }
        private class HandleReadPropertyRequestData
        {
            public BacnetClient Sender;
            public BacnetAddress Adr;
            public byte Invoke_id;
            public BacnetObjectId Object_id;
            public BacnetPropertyReference Property;
            public BacnetMaxSegments Max_segments;
        }
        private class HandleReadPropertyMultipleRequestData
        {
            public BacnetClient Sender;
            public BacnetAddress Adr;
            public byte Invoke_id;
            public IList<BacnetReadAccessSpecification> Properties;
            public BacnetMaxSegments Max_segments;
        }
        private class HandleSubscribeCovRequestData
        {
            public BacnetClient Sender;
            public BacnetAddress Adr;
            public byte Invoke_id;
            public uint subscriberProcessIdentifier;
            public BacnetObjectId monitoredObjectIdentifier;
            public bool cancellationRequest;
            public bool issueConfirmedNotifications;
            public uint lifetime;
            public BacnetMaxSegments max_segments;
        }
        private class HandleSubscribeCovPropertyRequestData
        {
            public BacnetClient Sender;
            public BacnetAddress Adr;
            public byte Invoke_id;
            public uint subscriberProcessIdentifier;
            public BacnetObjectId monitoredObjectIdentifier;
            public BacnetPropertyReference monitoredProperty;
            public bool cancellationRequest;
            public bool issueConfirmedNotifications;
            public uint lifetime;
            public float covIncrement;
            public BacnetMaxSegments max_segments;
        }

        /// <summary>
        /// Typed as object because it holds instances of all the Handle*RequestData classes, so a
        /// consumer must check the runtime type of each item.
        /// </summary>
        private ConcurrentQueue<object> _handlePropertyRequestsQueue = new ConcurrentQueue<object>();

        /// <summary>
        /// These stopwatches time the COV and ReadProperty handling.
        /// </summary>
        private Stopwatch stopwatch_processing_HandleCov = new Stopwatch();
        private Stopwatch stopwatch_processing_HandleReadProperty = new Stopwatch();


        #region Helper methods

        /// <summary>
        /// Replies to a Who-Is only when this device id lies inside the requested range. A limit of
        /// -1 means that side is open.
        /// </summary>
        private void OnWhoIs(BacnetClient sender, BacnetAddress adr, int low_limit, int high_limit)
        {
            // Driver not working right now. So ignore anything.
            if (!_DriverActivated)
            {
                // While the test toggle is off, no I-Am is sent, so the device is not
                // discoverable.
                return;
            }
            lock (m_lockObject)
            {
                try
                {
                    // For example, with DeviceId 1000 and limits 500 to 900, the high-limit check
                    // returns early. With both limits at -1, the reply is always sent.
                    if (low_limit != -1 && (m_storage.DeviceId < low_limit))
                        return;
                    if (high_limit != -1 && (m_storage.DeviceId > high_limit))
                        return;
                    // Announces the device id together with the supported segmentation.
                    sender.Iam(m_storage.DeviceId, m_supported_segmentation, 260, null);
                    return;
                }
                catch (Exception ex)
                {
                    // The exception is logged to the trace and to the runtime debug output, and it
                    // is not rethrown to the BACnet stack.
                    SimpleTrace.Error("BacNetServer - OnWhoIs() Exception: " + ex.Message);
                    PrintRuntimeDebugMessage("OnWhoIs() Exception: " + ex.Message, false);
                }
            }
        }

        #endregion

        #region Overrides
        public override bool ShowInDataPointListWindow()
        {
            return true;
        }
        #endregion

        #region Overrides
        public override Sydefen.Definitions.Info.ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return BacNetServerConnectionComponentInfoCreator.Create(this, lst);
        }
        #endregion

        /// <summary>
        /// The license value depends only on the channel count. Up to and including 300 channels
        /// give 2500, and 301 or more give 3000.
        /// </summary>
        public override int GetComponentLicenseValue()
        {
            if (_Property_Channels.Count<=300)
            {
                return 2500;
            }
            else
            {
                return 3000;
            }
        }

        public override bool IsConnection()
        {
            return true;
        }

        #region Implementation of IDataConfigAccess
        /// <summary>
        /// Connect to a running data base
        /// </summary>
        /// <param name="acc">Database access manager</param>
        public void ConnectToRTConfigDataStore(ConfigDbAccessManager acc)
        {
            // Required before ConfigValuesLoad.
            _RTConfigValues = acc;
        }
        /// <summary>
        /// Disconnect from currently running data base
        /// </summary>
        public void DisconnectFromRTConfigDataStore()
        {
            _RTConfigValues = null;
        }
        /// <summary>
        /// Load a single extra value suppressed from the component during its runtime configuration.
        /// When writing your own code please only load single values in order to keep the bandwidth reserved for transferring the configuration small!
        /// Those cases normally are very special cases of a single component.
        /// </summary>
        /// <param name="sName">The name the value was stored before</param>
        /// <returns>the value</returns>
        public object ConfigValuesLoad(string sName)
        {
            // Unlike ConfigValuesStore, this dereferences _RTConfigValues without a null check, so
            // it needs a connected store. Values are keyed by this component's AutoIncrementID
            // plus the name.
            return _RTConfigValues.GetValue(AutoIncrementID, sName);
        }

        /// <summary>
        /// The component lets the manager store a single extra value suppressed from the component.
        /// Normally those cases will be very special cases of a single component.
        /// </summary>
        /// <param name="sName">Name of the extra value</param>
        /// <param name="Value">Value of the extra value</param>
        public void ConfigValuesStore(string sName, object Value)
        {
            // When no store is connected, the null-conditional call skips the write silently.
            _RTConfigValues?.SetValue(AutoIncrementID, sName, Value);
        }
        /// <summary>
        /// Get the ConfigDbAccessManager
        /// </summary>
        public ConfigDbAccessManager GetConfigManager()
        {
            return _RTConfigValues;
        }
        #endregion
        /// <summary>
        /// Exposes exactly one property name.
        /// </summary>
        public StringList GetPropertyNames()
        {
            StringList l = new StringList();
            l.Add("DeviceInstanceId");
            return l;
        }
    }
}

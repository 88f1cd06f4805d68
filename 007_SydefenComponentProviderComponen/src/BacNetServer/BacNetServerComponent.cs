/*
 * Holds the state of a BACnet server component: four worker Thread references each paired with a
 * volatile working flag, the device object storage and BacnetClient, SharedProperty handles for
 * inputs, outputs and statistics, and long counters for COV and ReadProperty statistics. The
 * public properties are typed accessors over the component's keyed value store: each getter passes
 * a fixed string key to GetValue and casts the result, and each setter hands the value to SetValue
 * under the same key. The counters come in pairs of a running value and its recorded maximum, and
 * most of them sit behind a matching statistics SharedProperty.
 */
using Sydefen.Classes;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentProvider.Components.BacNetServer.BacNetProperties.GeneralComponents;
using Sydefen.ComponentProvider.Components.BacNetServer.BacNetProperties.MetaComponents;
using Sydefen.Containers;
using Sydefen.Definitions;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.BacNetCommon;
using Sydefen.Definitions.BacNetServer;
using Sydefen.DevicePortMapManagers.FullComponents;
using Sydefen.Helpers.BacNet;
using Sydefen.CYTEZA.Net;
using Sydefen.Layer.Communication.Definitions.PortMapping;
using Sydefen.Layer.Component.Definitions.Communication.PropertyMapping;
using Sydefen.Logging;
using Sydefen.NetworkConnectionManager;
using Sydefen.PropertyMapping;
using Sydefen.Resources.Excpetions;
using Sydefen.StorageServices;
using Sydefen.SystemManager.EventManager.Events;
using Sydefen.Utils;
using Sydefen.Utils.Encryption;
using Sydefen.Utils.Files;
using Sydefen.Utils.TimeTools;
using System;
using System.CodeDom;
using System.Collections.Concurrent;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Diagnostics.Eventing.Reader;
using System.IO.BACnet;
using System.IO.BACnet.BACnetHelpers;
using System.IO.BACnet.EventArgs;
using System.IO.BACnet.GenericMapping;
using System.IO.BACnet.Storage;
using System.Net.NetworkInformation;
using System.Runtime.Remoting.Proxies;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace Sydefen.ComponentProvider.Components.BacNetServer
{
    public partial class BacNetServerComponent : SydefenComponent, IDataConfigAccess
    {

        #region Fields
        /// <summary>
        /// Both debug settings are ordinary instance fields, not constants, so every instance
        /// starts with false and 5000 and code in the class can change them at runtime.
        /// </summary>
        private Boolean DEBUG_MODE = false;
        private int DEBUG_COV_SUB_DELAY = 5000;

        private bool _DebugMessagesEnabled = false;
        private Boolean _StopRequested = false;

        /// <summary>
        /// Each worker Thread reference is paired with a volatile bool. Volatile makes a write on
        /// one thread visible to reads on other threads without a lock, but it does not make a
        /// check-then-set sequence atomic.
        /// </summary>
        private System.Threading.Thread _CovThread;
        private volatile bool _CovThreadWorking;

        private System.Threading.Thread _WriteRequestThread;
        private volatile bool _WriteRequestThreadWorking;

        private System.Threading.Thread _ValuesChangedBySpThread;
        private volatile bool _ValueschangedBySpThreadWorking;

        private System.Threading.Thread _CytezaQueueThread;
        private volatile bool _CytezaQueueThreadWorking;

        private DeviceReportingRecipient DevReportRecipient;

        /// <summary>
        /// Created with the instance, so it is non-null from construction onward unless it is
        /// reassigned.
        /// </summary>
        private DeviceStorage m_storage = new DeviceStorage(); //hold a list of all objects of this device
        private BacnetClient m_ip_server;
        /// <summary>
        /// SEGMENTATION_BOTH is the BACnet value for handling segmented messages in both
        /// directions, and it stays the default until it is reassigned.
        /// </summary>
        private BacnetSegmentations m_supported_segmentation = BacnetSegmentations.SEGMENTATION_BOTH;

        private CyclicTimerProvider _cyclicTimerProvider;

        /// <summary>
        /// Holds Guid.Empty until assigned, so an unassigned handle can be told apart by comparing
        /// with Guid.Empty.
        /// </summary>
        private Guid _secondTimerGuid;

        /// <summary>
        /// These SharedProperty handles are null until assigned, so any code that dereferences one
        /// must run after it is set.
        /// </summary>
        private SharedProperty _spIn_DebugAlterObjectValues;
        private SharedProperty _spDriverConnectCYTEZA;
        private SharedProperty _spDriverConnectMqtt;
        private SharedProperty _spDriverConnectModbus;
        private SharedProperty _spOutDebug;
        private SharedProperty _spInDebugVerbose;
        private SharedProperty _spInOutDriverOnOff;
        private SharedProperty _spInOutInstanceId;
        private SharedProperty _spOutCytezaQueueSize;
        private SharedProperty _spOutCytezaQueueClear;

        /// <summary>
        /// Each statistic has a current-value handle, and most have a matching Max handle for its
        /// peak.
        /// </summary>
        private SharedProperty _spOutCovStatsTimeInProcessingPercentageMax;
        private SharedProperty _spOutCovStatsTimeInProcessingPercentage;
        private SharedProperty _spOutCovStatsTimeInProcessing;
        private SharedProperty _spOutCovStatsMessagesSent;
        private SharedProperty _spOutCovStatsEventsPerSecond;
        private SharedProperty _spOutCovStatsEventsPerSecondMax;
        private SharedProperty _spOutCovStatsMessagesPerSecond;
        private SharedProperty _spOutCovStatsMessagesPerSecondMax;
        private SharedProperty _spOutCovStatsSubscriptionsTotal;
        private SharedProperty _spOutCovStatsSubscriptionsPerSecond;
        private SharedProperty _spOutCovStatsSubscriptionsPerSecondMax;
        private SharedProperty _spOutCovStatsSubscriptionUpdatesPerSecond;
        private SharedProperty _spOutCovStatsSubscriptionUpdatesPerSecondMax;
        private SharedProperty _spOutReadPropertyStatsTimeInProcessing;
        private SharedProperty _spOutReadPropertyStatsTimeInProcessingPercentage;
        private SharedProperty _spOutReadPropertyStatsTimeInProcessingPercentageMax;
        private SharedProperty _spOutReadPropertyStatsEventsPerSecond;
        private SharedProperty _spOutReadPropertyStatsEventsPerSecondMax;

        /// <summary>
        /// Stands apart from the statistic outputs because it is a single handle with no
        /// value-and-maximum pair.
        /// </summary>
        private SharedProperty _spOutCovStatsReset;

        private Boolean _DebugVerbose = false;

        /// <summary>
        /// These counters pair a running value with its maximum. A long read or written from
        /// several threads is not guaranteed atomic by C#, so cross-thread updates need Interlocked
        /// or a lock to avoid torn values.
        /// </summary>
        private long covStats_processingTimeTicks = 0;
        private long covStats_processingTimeTicksMax = 0;

        private long covStats_eventCountPerSecond = 0;
        private long covStats_eventCountPerSecondMax = 0;

        private long covStats_messagesCountPerSecond = 0;
        private long covStats_messagesCountPerSecondMax = 0;

        private long covStats_subscriptionsPerSecond = 0;
        private long covStats_subscriptionsPerSecondMax = 0;

        private long covStats_subscriptionUpdatesPerSecond = 0;
        private long covStats_subscriptionUpdatesPerSecondMax = 0;

        /// <summary>
        /// Has no explicit initializer and no per-second or maximum companion, so it starts at the
        /// default of 0.
        /// </summary>
        private long covStats_messagesCount;

        /// <summary>
        /// Mirrors the COV processing-time and per-second pairs for ReadProperty handling.
        /// </summary>
        private long readPropertyStats_processingTimeTicks = 0;
        private long readPropertyStats_processingTimeTicksMax = 0;

        private long readPropertyStats_eventCountPerSecond = 0;
        private long readPropertyStats_eventCountPerSecondMax = 0;

        #endregion // Fields

        #region Configuration

        /// <summary>
        /// Starts as null, so callers must check it or assign it before use.
        /// </summary>
        private Sydefen.Utils.ConfigDBManager.ConfigDbAccessManager _RTConfigValues = null;

        #endregion Configuration

        #region Properties
        /// <summary>
        /// The string passed to GetValue and SetValue is the identity of the stored value. Renaming
        /// the C# property is harmless, but changing the key string makes the getter read a
        /// different entry.
        /// </summary>
        public BacNetServerChannelList _Property_Channels
        {
            // A reference-type cast lets a stored null through as null, but a stored object of
            // another type throws InvalidCastException.
            get { return (BacNetServerChannelList)GetValue("Channels"); }
            set { SetValue("Channels", value); }
        }

        public BacNetServerPropertyList _Property_Properties
        {
            get { return (BacNetServerPropertyList)GetValue("Properties"); }
            set { SetValue("Properties", value); }
        }

        public Boolean _Property_UseUtcTime
        {
            // Unboxing to Boolean throws NullReferenceException when the stored value is null, and
            // InvalidCastException when it is any type other than a boxed bool.
            get { return (Boolean)GetValue("UseUtcTime"); }
            set { SetValue("UseUtcTime", value); }
        }

        public Boolean _Property_UseBooleanForBinaryObjects
        {
            get { return (Boolean)GetValue("UseBooleanForBinaryObjects"); }
            set { SetValue("UseBooleanForBinaryObjects", value); }
        }

        public BacNetCommunicationSettings _Property_CommunicationSettings
        {
            get { return (BacNetCommunicationSettings)GetValue("CommunicationSettings"); }
            set { SetValue("CommunicationSettings", value); }
        }

        /// <summary>
        /// The key "PropertyObjectTypes" differs from the property name, so search by the key
        /// string when tracing where this value is stored.
        /// </summary>
        public SerializableBacNetObjectTypeIntKeyValuePairList _Property_ObjectTypes
        {
            get { return (SerializableBacNetObjectTypeIntKeyValuePairList)GetValue("PropertyObjectTypes"); }
            set { SetValue("PropertyObjectTypes", value); }
        }

        public SerializableStringLongKeyValuePairList _Property_Units
        {
            get { return (SerializableStringLongKeyValuePairList)GetValue("PropertyUnits"); }
            set { SetValue("PropertyUnits", value); }
        }

        public SerializableIntStringListKeyValuePairList _Property_TextStrings
        {
            get { return (SerializableIntStringListKeyValuePairList)GetValue("PropertyTextStrings"); }
            set { SetValue("PropertyTextStrings", value); }
        }

        /// <summary>
        /// Like several keys below, this one carries a "Property" prefix that the accessor name
        /// does not show.
        /// </summary>
        public Boolean _Property_DriverOnOff
        {
            get { return (Boolean)GetValue("PropertyDriverOnOff"); }
            set { SetValue("PropertyDriverOnOff", value); }
        }

        public Boolean _Property_ExclusivePort
        {
            get { return (Boolean)GetValue("PropertyExclusivePort"); }
            set { SetValue("PropertyExclusivePort", value); }
        }

        public SecureConnectionConfig _Property_SecureConfiguration
        {
            get { return (SecureConnectionConfig)GetValue("SecureConfiguration"); }
            set { SetValue("SecureConfiguration", value); }
        }

        public CommunicationType _Property_CommunicationType
        {
            get { return (CommunicationType)GetValue("CommunicationType"); }
            set { SetValue("CommunicationType", value); }
        }
        /// <summary>
        /// A String cast returns null for a stored null, so callers must handle a missing interface
        /// name themselves.
        /// </summary>
        public String _Property_TcpInterfaceFriendlyName
        {
            get { return (String)GetValue("TcpInterfaceFriendlyName"); }
            set { SetValue("TcpInterfaceFriendlyName", value); }
        }

        /// <summary>
        /// Unboxing requires the exact boxed type. A stored Int32 of 1500 reads back as 1500, but a
        /// stored long 1500 throws InvalidCastException instead of converting.
        /// </summary>
        public Int32 _Property_MaxPayload
        {
            get { return (Int32)GetValue("MaxPayload"); }
            set { SetValue("MaxPayload", value); }
        }

        public Boolean _Property_DontFragment
        {
            get { return (Boolean)GetValue("DontFragment"); }
            set { SetValue("DontFragment", value); }
        }

        public BacnetMaxSegments _Property_MaxSegments
        {
            get { return (BacnetMaxSegments)GetValue("MaxSegments"); }
            set { SetValue("MaxSegments", value); }
        }

        public Int32 _Property_ProposedWindowSize
        {
            get { return (Int32)GetValue("ProposedWindowSize"); }
            set { SetValue("ProposedWindowSize", value); }
        }

        /// <summary>
        /// The key's capitalization differs from the property name (Queuesize against QueueSize),
        /// so a search on the property name will not find this key string.
        /// </summary>
        public Int32 _Property_CytezaQueuesize
        {
            get { return (Int32)GetValue("CytezaQueueSize"); }
            set { SetValue("CytezaQueueSize", value); }
        }

        public Int32 _Property_CytezaDelay
        {
            get { return (Int32)GetValue("CytezaDelay"); }
            set { SetValue("CytezaDelay", value); }
        }

        public Boolean _Property_DirectedBroadcast
        {
            get { return (Boolean)GetValue("PropertyDirectedBroadcast"); }
            set { SetValue("PropertyDirectedBroadcast", value); }
        }

        public String _Property_IPAddress
        {
            get { return (String)GetValue("PropertyIPAddress"); }
            set { SetValue("PropertyIPAddress", value); }
        }

        public Int32 _Property_Port
        {
            get { return (Int32)GetValue("PropertyPort"); }
            set { SetValue("PropertyPort", value); }
        }

        /// <summary>
        /// Must hold a boxed UInt32. A boxed int of 47 throws InvalidCastException here even though
        /// 47 fits in the unsigned range.
        /// </summary>
        public UInt32 _Property_DeviceInstanceId
        {
            get { return (UInt32)GetValue("DeviceInstanceId"); }
            set { SetValue("DeviceInstanceId", value); }
        }

        public Int32 _Property_StartDelay
        {
            get { return (Int32)GetValue("StartDelay"); }
            set { SetValue("StartDelay", value); }
        }

        public Int32 _Property_Timeout
        {
            get { return (Int32)GetValue("Timeout"); }
            set { SetValue("Timeout", value); }
        }

        public Int32 _Property_Retries
        {
            get { return (Int32)GetValue("Retries"); }
            set { SetValue("Retries", value); }
        }

        public String _Property_DeviceInstanceObjectName
        {
            get { return (String)GetValue("DeviceInstanceObjectName"); }
            set { SetValue("DeviceInstanceObjectName", value); }
        }

        public String _Property_DeviceInstanceModelName
        {
            get { return (String)GetValue("DeviceInstanceModelName"); }
            set { SetValue("DeviceInstanceModelName", value); }
        }

        /// <summary>
        /// The key is spelled "CovSupport" while the accessor is COVSupport, so searches for the
        /// key must use the stored spelling.
        /// </summary>
        public Boolean _Property_COVSupport
        {
            get { return (Boolean)GetValue("CovSupport"); }
            set { SetValue("CovSupport", value); }
        }

        /// <summary>
        /// Shares its key string exactly with the property suffix, so a rename of one without the
        /// other desynchronizes the two.
        /// </summary>
        public Boolean _Property_AllowOnlyOneSubscriptionProcessPerClientAndObject
        {
            get { return (Boolean)GetValue("AllowOnlyOneSubscriptionProcessPerClientAndObject"); }
            set { SetValue("AllowOnlyOneSubscriptionProcessPerClientAndObject", value); }
        }

        /// <summary>
        /// Like the other Boolean accessors, this getter throws if the store holds null under
        /// "SingleThreadCovHandling" instead of returning false.
        /// </summary>
        public Boolean _Property_SingleThreadCovHandling
        {
            get { return (Boolean)GetValue("SingleThreadCovHandling"); }
            set { SetValue("SingleThreadCovHandling", value); }
        }

        /// <summary>
        /// The key keeps the spelling "PriorizeRemotePropertyRequests", and it must be reproduced
        /// exactly wherever this value is read or written by key.
        /// </summary>
        public Boolean _Property_PriorizeRemotePropertyRequests
        {
            get { return (Boolean)GetValue("PriorizeRemotePropertyRequests"); }
            set { SetValue("PriorizeRemotePropertyRequests", value); }
        }

        #endregion // Properties
    }
}

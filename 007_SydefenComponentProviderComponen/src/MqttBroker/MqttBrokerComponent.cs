/*
 * Holds the state of a component that runs an MQTT broker alongside a bridge client. It provides
 * typed accessors over the component's stored settings, lookup tables from topics and from Modbus
 * or BACnet identifiers to broker channels, and many shared properties for exchanging inputs and
 * outputs. Each accessor reads or writes a named entry through GetValue and SetValue, so the
 * string key, not the property name, decides which stored setting is touched. Every field here
 * starts as null, false, zero or Guid.Empty and keeps that value until it is assigned, so code
 * that reads these fields must run after that setup.
 */
using Sydefen.Component.Communication.Facade;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.MqttBridge;
using Sydefen.Definitions.MqttBroker;
using Sydefen.DMX;
using Sydefen.EIB_Protocol;
using Sydefen.Utils.Common;
using Sydefen.Utils.ConfigDBManager;
using Sydefen.Utils.EventLogger;
using Sydefen.Utils.EventManager;
using Sydefen.Utils.TimeTools;
using Sydefen.Utils.Types;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.Timers;
using Sydefen.Utils.Log;
using System.Runtime.ExceptionServices;
using System.Security.Policy;
using System.Web;
using Sydefen.Utils.Events;
using System.Security.Cryptography;
using Sydefen.ComponentUtils.Mqtt;
using Sydefen.Definitions.MqttClient;
using ICSharpCode.SharpZipLib.Zip.Compression;
using Sydefen.Utils.TimeSpanExtensions;
using System.Runtime;
using Sydefen.Definitions.BacNet;

namespace Sydefen.ComponentProvider.Components.MqttBroker
{
    public partial class MqttBrokerComponent : SydefenComponent, IDataConfigAccess
    {
        /// <summary>
        /// Both wrappers start as null, so any call through them must follow the point where they
        /// are created.
        /// </summary>
        private MqttBrokerWrapper _mqtt = null;
        private MqttClientWrapper _mqttBridgeClient = null;

        #region component property members

        /// <summary>
        /// The getter casts whatever object is stored under the key. A stored null comes back as
        /// null, and a value of another type throws InvalidCastException.
        /// </summary>
        public MqttBrokerChannelList _Property_Channels
        {
            get { return (MqttBrokerChannelList)GetValue("Channels"); }
            set { SetValue("Channels", value); }
        }

        /// <summary>
        /// The stored key is "PayloadProfiles" rather than "Profiles", so renaming the property
        /// does not change which setting it reaches.
        /// </summary>
        public DeviceProfileList _Property_Profiles
        {
            get { return (DeviceProfileList)GetValue("PayloadProfiles"); }
            set { SetValue("PayloadProfiles", value); }
        }

        public MqttBridgeChannelList _Property_BridgeChannels
        {
            get { return (MqttBridgeChannelList)GetValue("BridgeChannels"); }
            set { SetValue("BridgeChannels", value); }
        }

        /// <summary>
        /// This accessor reads and writes the key "ClientAccessControl", which is shorter than the
        /// property name.
        /// </summary>
        public MqttClientAccessControlChannelList _Property_ClientAccessControlList
        {
            get { return (MqttClientAccessControlChannelList)GetValue("ClientAccessControl"); }
            set { SetValue("ClientAccessControl", value); }
        }

        /// <summary>
        /// The key is "MaxMessagesPerHour". Unboxing to int needs a stored boxed int. A null throws
        /// NullReferenceException, and a boxed long such as 5000L throws InvalidCastException even
        /// though 5000 fits in an int.
        /// </summary>
        public int _Property_MessagesPerHour
        {
            get { return (int)GetValue("MaxMessagesPerHour"); }
            set { SetValue("MaxMessagesPerHour", value); }
        }

        /// <summary>
        /// This follows the same unboxing rule as the hourly limit: only a boxed int can be read
        /// back without an exception.
        /// </summary>
        public int _Property_MaxNumberOfTopics
        {
            get { return (int)GetValue("MaxNumberOfTopics"); }
            set { SetValue("MaxNumberOfTopics", value); }
        }

        public MqttBrokerClientList _Property_Clients
        {
            get { return (MqttBrokerClientList)GetValue("Clients"); }
            set { SetValue("Clients", value); }
        }

        public MqttUserList _Property_Users
        {
            get { return (MqttUserList)GetValue("Users"); }
            set { SetValue("Users", value); }
        }

        /// <summary>
        /// The broker's own settings sit under "Connection", while the bridge client's settings sit
        /// under "BridgeConnection" with a different config type.
        /// </summary>
        public MqttBrokerConnectionConfig _Property_BrokerConnection
        {
            get { return (MqttBrokerConnectionConfig)GetValue("Connection"); }
            set { SetValue("Connection", value); }
        }

        public MqttClientConnectionConfig _Property_ClientConnection
        {
            get { return (MqttClientConnectionConfig)GetValue("BridgeConnection"); }
            set { SetValue("BridgeConnection", value); }
        }

        /// <summary>
        /// Unboxing to bool throws if nothing has been stored under "DriverOnOff" yet.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get { return (bool)GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }

        public bool _Property_PublishSystemStatistics
        {
            get { return (bool)GetValue("PublishSystemStatistics"); }
            set { SetValue("PublishSystemStatistics", value); }
        }

        public bool _Property_ActivatePlotter
        {
            get { return (bool)GetValue("ActivatePlotter"); }
            set { SetValue("ActivatePlotter", value); }
        }

        /// <summary>
        /// This is another int unbox. A stored value of any other numeric type fails on read.
        /// </summary>
        public int _Property_ValuesPerTopic
        {
            get { return (int)GetValue("ValuesPerTopic"); }
            set { SetValue("ValuesPerTopic", value); }
        }

        #endregion //component property members

        /// <summary>
        /// The value starts false, so verbose behaviour stays off until something sets it.
        /// </summary>
        private bool Verbose = false;

        /// <summary>
        /// The three counters are separate fields. All of them are null until they are assigned.
        /// </summary>
        private StatisticsCounter _publishCountStatistics_Component = null;
        private StatisticsCounter _publishCountStatistics_Clients = null;
        private StatisticsCounter _publishCountStatistics_Users = null;

        #region timer

        private CyclicTimerProvider _cyclicTimerProvider = null;
        /// <summary>
        /// Both ids stay Guid.Empty until a value is stored, so Guid.Empty marks an id that has not
        /// been set.
        /// </summary>
        private Guid _secondTimerGuid = Guid.Empty;
        private Guid _minuteTimerGuid = Guid.Empty;

        /// <summary>
        /// All lookup tables start as null. An indexer or TryGetValue call on one before it is
        /// built throws NullReferenceException.
        /// </summary>
        private Dictionary<string, MqttBrokerChannel> _mapTopicToChannel = null;
        private Dictionary<string, MqttBrokerChannel> _mapFullTopicToChannel = null;
        private Dictionary<string, MqttBrokerChannel> _mapModbusNameToChannel = null;
        /// <summary>
        /// A lookup needs two keys in order, first a BacnetObjectTypes and then a uint. The inner
        /// dictionary must exist for the first key before the second key can be looked up.
        /// </summary>
        private Dictionary<BacnetObjectTypes, Dictionary<uint, MqttBrokerChannel>> _mapBacnetServerObjectToChannel = null;
        /// <summary>
        /// This table adds an outer uint level in front of the same two keys, so a lookup passes
        /// through three dictionaries. A missing key at any level ends the search.
        /// </summary>
        private Dictionary<uint, Dictionary<BacnetObjectTypes, Dictionary<uint, MqttBrokerChannel>>> _mapBacnetClientObjectToChannel = null;

        #endregion //timer

        #region component communication - shared properties

        /// <summary>
        /// The field prefixes mark the direction of each property: In, Out, or InOut for one
        /// property that is both read and written.
        /// </summary>
        private SharedProperty _spOutDebug;
        private SharedProperty _spInVerbose;
        private SharedProperty _spOutEncryptedEpValid;
        private SharedProperty _spOutUnencryptedEpValid;
        private SharedProperty _spOutState;
        private SharedProperty _spOutBridgeState;
        private SharedProperty _spInOutDriverOnOff;
        private SharedProperty _spInClearRetainStorage;
        private SharedProperty _spOutNumberOfClients;
        private SharedProperty _spInSendClientList;
        private SharedProperty _spInSendExtendedClientList;
        private SharedProperty _spOutClientList;
        private SharedProperty _spInSendUserStats;
        private SharedProperty _spOutUserStats;
        private SharedProperty _spInSendExtendedUserStats;
        private SharedProperty _spOutExtendedUserStats;
        private SharedProperty _spInExportExtendedUserStats;
        private SharedProperty _spInExportSubscriptions;
        private SharedProperty _spOutNumberOfSubscripedTopics;
        private SharedProperty _spOutNumberOfSubscripedTopicsUnique;
        private SharedProperty _spOutQuotaEvents;
        private SharedProperty _spInResetQuotas;
        private SharedProperty _spOutAtLeastOneUserQuotaActive;
        private SharedProperty _spOutTopicLimitReached;
        private SharedProperty _spOutAtLeastOneUserTopicLimitReached;
        /// <summary>
        /// The "LastX" fields cover a trailing window, while the "CurrentX" fields below cover the
        /// running calendar unit of the same size.
        /// </summary>
        private SharedProperty _spOutNumberOfPublishedMessagesLastMinute;
        private SharedProperty _spOutNumberOfPublishedMessagesLastHour;
        private SharedProperty _spOutNumberOfPublishedMessagesLastDay;
        private SharedProperty _spOutNumberOfPublishedMessagesLastWeek;
        private SharedProperty _spOutNumberOfPublishedMessagesLastMonth;
        private SharedProperty _spOutNumberOfPublishedMessagesLastYear;
        private SharedProperty _spOutNumberOfPublishedMessagesCurrentMinute;
        private SharedProperty _spOutNumberOfPublishedMessagesCurrentHour;
        private SharedProperty _spOutNumberOfPublishedMessagesCurrentDay;
        private SharedProperty _spOutNumberOfPublishedMessagesCurrentWeek;
        private SharedProperty _spOutNumberOfPublishedMessagesCurrentMonth;
        private SharedProperty _spOutNumberOfPublishedMessagesCurrentYear;
        private SharedProperty _spOutNumberOfPublishedMessagesTotal;
        private SharedProperty _spOutMessageCountPerHour;

        /// <summary>
        /// This is the only input in the message-count group.
        /// </summary>
        private SharedProperty _spInNumberOfPublishedMessagesReset;

        private SharedProperty _spOutLastMessage;
        private SharedProperty _spOutLastMessageClient;
        private SharedProperty _spOutLastMessageTimestamp;
        private SharedProperty _spOutLastMessageTopic;
        private SharedProperty _spOutLastMessagePayload;
        private SharedProperty _spOutLastMessageQos;
        private SharedProperty _spOutLastMessageRetain;

        private SharedProperty _spOutKnownTopicsCount;
        private SharedProperty _spOutKnownTopics;
        private SharedProperty _spOutKnownTopicsForListView;

        private SharedProperty _spInSelectedTopicForPlotting;

        private SharedProperty _spOutPlotData;

        /// <summary>
        /// These four have no In or Out prefix, unlike the other shared properties.
        /// </summary>
        private SharedProperty _spDriverConnectCyteza;
        private SharedProperty _spDriverConnectModbus;
        private SharedProperty _spDriverConnectBacnetServer;
        private SharedProperty _spDriverConnectBacnetClient;

        private SharedProperty _spOutRetainedMessages;

        /// <summary>
        /// Each uptime output has a raw field and a Formatted field, for both the broker and the
        /// bridge.
        /// </summary>
        private SharedProperty _spOutUpTime;
        private SharedProperty _spOutUptimeBridge;
        private SharedProperty _spOutUpTimeFormatted;
        private SharedProperty _spOutUptimeBridgeFormatted;

        private SharedProperty _spInImportUserFile;
        private SharedProperty _spInExportUserFile;
        private SharedProperty _spInImportUserCsv;
        private SharedProperty _spInExportUserCsvTrigger;
        /// <summary>
        /// The CSV export is split into an input trigger and an output that carries the exported
        /// content. The ACL export below uses the same pattern.
        /// </summary>
        private SharedProperty _spOutExportUserCsv;

        private SharedProperty _spInImportAclFile;
        private SharedProperty _spInExportAclFile;
        private SharedProperty _spInImportAclCsv;
        private SharedProperty _spInExportAclCsvTrigger;
        private SharedProperty _spOutExportAclCsv;

        // system statistics

        private SharedProperty _spOutSysLoadBytesReceived;
        private SharedProperty _spOutSysLoadBytesSent;

        private SharedProperty _spOutSysClientsConnected;
        private SharedProperty _spOutSysClientsMaximum;

        private SharedProperty _spOutSysMessagesPublishReceived;
        private SharedProperty _spOutSysMessagesPublishSend;
        private SharedProperty _spOutSysMessagesPublishDropped;

        private SharedProperty _spOutSysRetainedCount;
        private SharedProperty _spOutSysSubscriptionsCount;

        /// <summary>
        /// The system-statistics fields use the Sys prefix to keep them apart from the component's
        /// own counters of the same kind.
        /// </summary>
        private SharedProperty _spOutSysTime;
        private SharedProperty _spOutSysUptime;

        private SharedProperty _spOutSysVersion;



        #endregion //component communication - shared properties

        #region definition for own configuration storage

        /// <summary>
        /// This storage stays null until it is assigned, so reads through it must come later.
        /// </summary>
        private ConfigDbAccessManager _RTConfigValues = null;

        #endregion //definition for own configuration storage

        private bool extendedClientList = false;
        /// <summary>
        /// The flag starts false and marks whether initialization has finished.
        /// </summary>
        private bool _initializationDone = false;

        /// <summary>
        /// Both flags start false, so no topic limit or quota counts as active at start.
        /// </summary>
        private bool topicLimitReachedComponent = false;
        private bool quotaWasActive = false;

        /// <summary>
        /// These are nullable so that the first stored state, true or false, always differs from
        /// the initial null, and a comparison against the last sent value sees it as a change.
        /// </summary>
        private bool? lastConnectionState = null;
        private bool? lastRunningState = null;
        /// <summary>
        /// The null start means no uptime has been sent yet, so an uptime of 0 still differs from
        /// the last value sent.
        /// </summary>
        private int? lastUptimeSent = null;
        private int? lastUptimeSentBridge = null;

        /// <summary>
        /// Uptime is counted in int seconds. The largest int, 2,147,483,647 seconds, is about 68
        /// years, and one more step wraps to a negative value in an unchecked context.
        /// </summary>
        private int _uptimeSeconds = 0;
        private int _uptimeBridgeSeconds = 0;

        /// <summary>
        /// The volatile flags make every read fetch the latest written value, so a flag set on one
        /// thread is seen by a loop polling it on another.
        /// </summary>
        private volatile bool mqttQueueRunning = false;
        private volatile bool cytezaTaskRunning = false;
    }
}

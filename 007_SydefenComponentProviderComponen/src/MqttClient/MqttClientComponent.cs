/*
 * Declares the configuration accessors and the working state of an MQTT client component. Each
 * _Property_ accessor reads or writes one entry of the component's keyed value store through
 * GetValue and SetValue. The getter casts the stored object to the expected type, so configuration
 * lives in that store and not in fields. The private fields hold two connection wrappers and
 * lookup tables from topics, Modbus names and BACnet objects to channels. They also hold a thread
 * and flags for a CYTEZA queue, a cyclic timer, and shared properties for state, debug output and
 * traffic statistics. Two of the flags are volatile because they are used across threads.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Sydefen.Utils.Logging;
using Sydefen.Utils.Tools;
using Sydefen.Utils.Memory;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.Mqtt;
using Sydefen.DataPackets.MqttClient;

using Sydefen.Definitions.MqttClient;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.MqttCommon;
using Sydefen.Utils.TimeTools;
using Sydefen.Definitions.BacNet;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sydefen.Definitions;
using Sydefen.Utils.Mqtt;
using Sydefen.Definitions.Cyteza;
using Sydefen.DataPackets.Layer.Application.DataPoint;
using Sydefen.Definitions.Reminder;
using Sydefen.DataPackets;

namespace Sydefen.ComponentProvider.Components.MqttClient
{
    public partial class MqttClientComponent : SydefenComponent
    {
        #region Property shortcuts

        public MqttClientChannelList _Property_Channels
        {
            get
            {
                // Reads the "Channels" entry, and a null entry is handed back as null without
                // reaching the cast.
                object value = GetValue(@"Channels");

                if (null == value)
                {
                    return null;
                }

                // The cast throws InvalidCastException if the stored object is not an
                // MqttClientChannelList.
                return (MqttClientChannelList)value;
            }

            set
            {
                SetValue(@"Channels", value);
            }
        }

        public DeviceProfileList _Property_Profiles
        {
            get
            {
                // The store key is "PayloadProfiles", not "Profiles". If the property is renamed,
                // the key string must stay the same, or the stored value is no longer found.
                return (DeviceProfileList)GetValue("PayloadProfiles");
            }

            set
            {
                SetValue("PayloadProfiles", value);
            }
        }

        public MqttClientConnectionConfig _Property_Connection
        {
            get
            {
                return (MqttClientConnectionConfig)GetValue("Connection");
            }

            set
            {
                SetValue("Connection", value);
            }
        }

        public MqttConnectionChannelList _Property_AdditionalConnections
        {
            get
            {
                // The store key is "ConnectionList", which differs from the property name, so the
                // two can't be matched by name.
                return (MqttConnectionChannelList)GetValue("ConnectionList");
            }

            set
            {
                SetValue("ConnectionList", value);
            }
        }

        public MqttClientLastWill _Property_LastWill
        {
            get
            {
                return (MqttClientLastWill)GetValue("LastWill");
            }

            set
            {
                SetValue("LastWill", value);
            }
        }

        public bool _Property_DriverOnOff
        {
            get
            {
                // Unboxing to bool needs a stored value. If GetValue returns null, this cast
                // throws NullReferenceException, so "DriverOnOff" must be set before the getter
                // runs. The same holds for every bool and int accessor below.
                return (bool)GetValue("DriverOnOff");
            }

            set
            {
                SetValue("DriverOnOff", value);
            }
        }

        public bool _Property_AppendNameToTopic
        {
            get
            {
                // The store key is "AddNameToTopic", while the property says "Append". Keep the
                // key as written.
                return (bool)GetValue("AddNameToTopic");
            }

            set
            {
                SetValue("AddNameToTopic", value);
            }
        }

        public string _Property_BaseTopic
        {
            get
            {
                return (string)GetValue("BaseTopic");
            }

            set
            {
                SetValue("BaseTopic", value);
            }
        }

        public bool _Property_PublishAllTopicsOnReconnect
        {
            get
            {
                return (bool)GetValue("PublishAllTopicsOnReconnect");
            }

            set
            {
                SetValue("PublishAllTopicsOnReconnect", value);
            }
        }

        public bool _Property_DisableSubscriptionDebugMessages
        {
            get
            {
                return (bool)GetValue("DisableSubscriptionDebugMessages");
            }

            set
            {
                SetValue("DisableSubscriptionDebugMessages", value);
            }
        }

        public bool _Property_DisablePublicationDebugMessages
        {
            get
            {
                return (bool)GetValue("DisablePublicationDebugMessages");
            }

            set
            {
                SetValue("DisablePublicationDebugMessages", value);
            }
        }

        public bool _Property_DisableReceivedDebugMessages
        {
            get
            {
                return (bool)GetValue("DisableReceivedDebugMessages");
            }

            set
            {
                SetValue("DisableReceivedDebugMessages", value);
            }
        }

        public int _Property_CytezaQueuesize
        {
            get
            {
                // Unboxing needs a boxed int exactly. A boxed long or short would throw
                // InvalidCastException even when the number fits in an int.
                return (int)GetValue("CytezaQueueSize");
            }

            set
            {
                SetValue("CytezaQueueSize", value);
            }
        }

        public int _Property_CytezaDelay
        {
            get
            {
                return (int)GetValue("CytezaDelay");
            }

            set
            {
                SetValue("CytezaDelay", value);
            }
        }

        public int _Property_StartupIgnoreDuration
        {
            get
            {
                // The store key is "StartIgnoreMessagesDelay", which differs from the property
                // name. No unit is given here.
                return (int)GetValue("StartIgnoreMessagesDelay");
            }

            set
            {
                SetValue("StartIgnoreMessagesDelay", value);
            }
        }

        public bool _Property_DisableCyclicHeartbeat
        {
            get
            {
                return (bool)GetValue("DisableCyclicHeartbeat");
            }

            set
            {
                SetValue("DisableCyclicHeartbeat", value);
            }
        }

        public bool _Property_DirectUpdateJson
        {
            get
            {
                return (bool)GetValue("DirectUpdateJson");
            }

            set
            {
                SetValue("DirectUpdateJson", value);
            }
        }

        #endregion


        
        private MqttClientWrapper _primaryMqttConnection;
        private MqttClientWrapper _currentMaster;

        private bool StopRequested;

        private int LastExplicitPublishCheck;
        private int ExplicitPublishCheckInterval;

        private bool Verbose;

        /// <summary>
        /// Both topic maps use string keys with the default comparer, which is ordinal and
        /// case-sensitive. Topics that differ only in case therefore map to different channels.
        /// </summary>
        private Dictionary<string, MqttClientChannel> _mapTopicToChannel;
        private Dictionary<string, MqttClientChannel> _mapFullTopicToChannel;
        private Dictionary<string, MqttClientChannel> _mapModbusNameToChannel;
        /// <summary>
        /// A two-level lookup, by object type first and then by a uint key. Finding a channel needs
        /// both keys, and a missing object type means there is no inner dictionary to search.
        /// </summary>
        private Dictionary<BacnetObjectTypes, Dictionary<uint, MqttClientChannel>> _mapBacnetServerObjectToChannel;
        /// <summary>
        /// A three-level lookup: an outer uint key, then the object type, then an inner uint key.
        /// Each level must exist before the next can be read.
        /// </summary>
        private Dictionary<uint, Dictionary<BacnetObjectTypes, Dictionary<uint, MqttClientChannel>>> _mapBacnetClientObjectToChannel;

        /// <summary>
        /// Starts null and holds a thread only once one is assigned, so any code that touches it
        /// has to allow for null.
        /// </summary>
        Thread _CytezaQueueThread=null;
        /// <summary>
        /// Volatile because it is set and read across threads to control the CYTEZA queue loop;
        /// without it a loop could keep reading a cached value.
        /// </summary>
        volatile bool _CytezaQueueThreadWorking = false;
        private CyclicTimerProvider _cyclicTimerProvider;
        private Guid _secondTimerGuid;

        private SharedProperty _spDriverConnectCyteza;
        private SharedProperty _spDriverConnectModbus;
        private SharedProperty _spDriverConnectBacnetServer;
        private SharedProperty _spDriverConnectBacnetClient;

        private SharedProperty _SpInOutCommonGateway;
        private SharedProperty _spOutDebug;
        private SharedProperty _spInVerbose;
        private SharedProperty _spOutState;
        private SharedProperty _spOutUptime;
        private SharedProperty _spOutUptimeFormatted;
        private SharedProperty _spInOutDriverOnOff;
        private SharedProperty _spPublishAll;
        private SharedProperty _spInSendTopic;
        private SharedProperty _spOutMasterBroker;
        private SharedProperty _spOutPrimaryIsMasterBroker;
        private SharedProperty _spOutCytezaQueueSize;
        private SharedProperty _spOutCytezaQueueClear;

        // Statistics
        private SharedProperty _spOutNumberOfPublishedMessagesLastMinute;
        private SharedProperty _spOutNumberOfPublishedMessagesLastHour;
        private SharedProperty _spOutNumberOfPublishedMessagesLastDay;
        private SharedProperty _spOutNumberOfPublishedMessagesCurrentMinute;
        private SharedProperty _spOutNumberOfPublishedMessagesCurrentHour;
        private SharedProperty _spOutNumberOfPublishedMessagesCurrentDay;
        private SharedProperty _spOutNumberOfPublishedMessagesTotal;

        /// <summary>
        /// Received messages use the same seven slots as published messages: the last and the
        /// current minute, hour and day, plus a total.
        /// </summary>
        private SharedProperty _spOutNumberOfReceivedMessagesLastMinute;
        private SharedProperty _spOutNumberOfReceivedMessagesLastHour;
        private SharedProperty _spOutNumberOfReceivedMessagesLastDay;
        private SharedProperty _spOutNumberOfReceivedMessagesCurrentMinute;
        private SharedProperty _spOutNumberOfReceivedMessagesCurrentHour;
        private SharedProperty _spOutNumberOfReceivedMessagesCurrentDay;
        private SharedProperty _spOutNumberOfReceivedMessagesTotal;

        /// <summary>
        /// Byte counts repeat that seven-slot layout for published and for received traffic. With
        /// the two message groups, that makes 28 statistic properties in all.
        /// </summary>
        private SharedProperty _spOutNumberOfPublishedBytesLastMinute;
        private SharedProperty _spOutNumberOfPublishedBytesLastHour;
        private SharedProperty _spOutNumberOfPublishedBytesLastDay;
        private SharedProperty _spOutNumberOfPublishedBytesCurrentMinute;
        private SharedProperty _spOutNumberOfPublishedBytesCurrentHour;
        private SharedProperty _spOutNumberOfPublishedBytesCurrentDay;
        private SharedProperty _spOutNumberOfPublishedBytesTotal;

        private SharedProperty _spOutNumberOfReceivedBytesLastMinute;
        private SharedProperty _spOutNumberOfReceivedBytesLastHour;
        private SharedProperty _spOutNumberOfReceivedBytesLastDay;
        private SharedProperty _spOutNumberOfReceivedBytesCurrentMinute;
        private SharedProperty _spOutNumberOfReceivedBytesCurrentHour;
        private SharedProperty _spOutNumberOfReceivedBytesCurrentDay;
        private SharedProperty _spOutNumberOfReceivedBytesTotal;

        private SharedProperty _spInMessagesReset;

        /// <summary>
        /// The delimiter is three characters long, so any split or join on it must use a string
        /// separator, not a single char.
        /// </summary>
        private const string TopicDelimiter = @"$%&";

        bool _initializationDone;

        /// <summary>
        /// Volatile for the same reason as _CytezaQueueThreadWorking, since it is read by a thread
        /// other than the one that writes it.
        /// </summary>
        private volatile bool mqttQueueRunning;

        /// <summary>
        /// A nullable bool, so besides true and false it can hold null, which is its value until
        /// something is assigned.
        /// </summary>
        bool? primaryWasMaster;

        private int _uptimeSeconds;
        /// <summary>
        /// Starts as null, which is different from every int, 0 included. A comparison of null with
        /// _uptimeSeconds is false, so the first check cannot match by accident.
        /// </summary>
        int? _lastUptimeSent;

    }
}

/*
 * Builds and starts the MQTT broker part of the component, then turns the broker's and bridge
 * client's events into shared-property outputs. InitMqttBroker resets every output and
 * per-client/per-user state, builds the user, client and access-control maps, starts the broker
 * wrapper and wires its events, replays retained messages, then sets up the per-second timer,
 * publish-count statistics and the optional bridge client. The event handlers share the tracking
 * sets topicLimitReachedUser, _blockedUsers and _skipBridgedtopics, along with the LastValues
 * cache used by ValueChanged, so each output is only resent when its state actually changes. The
 * handlers expect InitMqttBroker to have created _mqtt and the output properties first.
 */
#region Imports

using Sydefen.Definitions.Computation;
using System.Collections.Generic;
using System;
using Sydefen.Component.Definitions;
using System.Linq;
using System.Timers;
using Sydefen.Utils.Common;
using Sydefen.Utils.TimeTools;
using System.Threading;
using System.Text;
using Sydefen.Utils.Encryption;
using Sydefen.Utils.Text;
using Sydefen.ComponentUtils.Mqtt;
using MQTTnet.Protocol;
using Sydefen.Utils.Http;
using System.Net.NetworkInformation;

#endregion


namespace Sydefen.ComponentProvider.Components.MqttBroker
{
    public partial class MqttBrokerComponent : SydefenComponent, Component.Definitions.IDataConfigAccess
    {

        #region Init
        /// <summary>
        /// Runs the whole start-up sequence in a fixed order: reset state, build the maps, start
        /// the broker, replay retained messages, then start timers, statistics and the bridge. Any
        /// exception inside the try block is reported to the debug output and the trace and then
        /// swallowed. _initializationDone is set to true even when an exception stopped the
        /// sequence part-way.
        /// </summary>
        private void InitMqttBroker()
        {
            Definitions.SimpleTrace.Info("Component Init started: " + base.Name);
            int tickInitStart = Environment.TickCount;
            // Resetting both states to null makes the first running and connection events after a
            // restart count as changes, so their outputs get sent again.
            lastRunningState = null;
            lastConnectionState = null;

            // Topic-limit tracking starts empty, so the aggregate outputs reset below match the
            // new broker, which has reached no limits yet.
            topicLimitReachedComponent = false;
            topicLimitReachedUser.Clear();

            Dictionary<string, Definitions.MqttBroker.MqttUser> users = GetUsers(_Property_Users);
            Dictionary<string, Definitions.MqttBroker.MqttBrokerClient> clients = GetClients(_Property_Clients);
            // Users and clients are keyed by their Name; if two entries share a name, only the
            // first one is kept.
            _ProfilesById = Definitions.Common.CommonHelperFunctions.DeviceProfiles_GetProflesById(_Property_Profiles);

            try
            {
                // The assembly's code base is a URI, so it goes through UriBuilder and unescaping
                // to get a plain filesystem path. The broker certificate file is then looked up
                // next to the executing assembly.
                string path = System.Reflection.Assembly.GetExecutingAssembly().CodeBase;

                UriBuilder uri = new UriBuilder(path);
                string myPath = Uri.UnescapeDataString(uri.Path);
                string myAssemblyPath = System.IO.Path.GetDirectoryName(myPath);

                string fileCertificate = myAssemblyPath + @"\" + "mqttbroker.pfx";

                string storageFilePath = null;
                // A retain storage file is only used when retain support is on; otherwise null is
                // passed to the wrapper. The component ID in the file name gives each broker
                // instance its own file.
                if (_Property_BrokerConnection.RetainMessageSupport)
                {
                    storageFilePath = Definitions.Paths.PathDef.SydefenServiceFolder + @"\" + "mqttBrokerRetainFile_" + GetID().ToString();
                }

                // clear connection boolean state to ensure an always correct after initialization.
                foreach (Definitions.MqttBroker.MqttBrokerClient client in _Property_Clients.Values)
                {
                    Component.Definitions.Communication.SharedProperty spConnected = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForClient(client.Name, "_dynConnected"));
                    if (spConnected != null)
                    {
                        spConnected.SendValue(false);
                    }
                }

                // clear blocked and topic limit states to ensure an always correct state after initialization.
                foreach (Definitions.MqttBroker.MqttUser user in _Property_Users.Values)
                {
                    Component.Definitions.Communication.SharedProperty spBlocked = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(user.Name, "_dynBlocked"));
                    if (spBlocked != null)
                    {
                        spBlocked.SendValue(false);
                    }

                    spBlocked = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(user.Name, "_dynTopicLimitReached"));
                    if (spBlocked != null)
                    {
                        spBlocked.SendValue(false);
                    }
                }

                // Both restriction maps are null when no channel is restricted, and they are
                // passed to the wrapper in that form.
                Dictionary<string, List<string>> ucList = GetSubscripeRestrictions(_Property_ClientAccessControlList);
                Dictionary<string, List<string>> pubList = GetPublishRestrictions(_Property_ClientAccessControlList);

                // The -1 argument and the topic limit are passed straight to the wrapper. Event
                // handlers are attached right after construction and before Start, so no events
                // raised during start-up are missed.
                _mqtt = new MqttBrokerWrapper(_Property_BrokerConnection.ClientId, -1, _Property_MaxNumberOfTopics, clients, users, fileCertificate, storageFilePath, _Property_BrokerConnection.ClearRetainStorageOnStartup, ucList, pubList, _Property_PublishSystemStatistics);
                _mqtt.OnUserQuota += OnQuotaEvent;
                _mqtt.OnTopicLimitReached += OnTopicLimitReached;
                _mqtt.OnServerStateChanged += OnServerStateChanged;
                _mqtt.OnSubscriptionChanged += OnSubscriptionChanged;
                _mqtt.OnDebug += OnDebug;
                _mqtt.OnConnectionChanged += OnConnectionChanged;
                _mqtt.OnMessage += OnMessage;
                _mqtt.OnTopicCount += OnTopicCount;
                _mqtt.OnBrokerStats += OnBrokerStats;


                // Outputs are cleared before Start because Start can already raise events that
                // write to them.
                _spOutState.SendValue(null);

                PrintMessageToDebugSp("Initialize connection.");

                _spOutTopicLimitReached.SendValue(false);
                _spOutAtLeastOneUserTopicLimitReached.SendValue(false);
                _spOutAtLeastOneUserQuotaActive.SendValue(false);

                _spOutKnownTopicsCount.SendValue(0);
                _spOutKnownTopics.SendValue("");

                // small break required to ensure constructor was called.
                Thread.Sleep(100);

                bool securedB = false;
                bool unsecuredB = false;

                // Start reports through the two out flags whether the encrypted and unencrypted
                // endpoints came up. Each flag is only published when its endpoint is enabled, so
                // the output for a disabled endpoint keeps its previous value.
                _mqtt.Start(_Property_BrokerConnection, out securedB, out unsecuredB);


                if (_Property_BrokerConnection.UnencryptedEndpointEnabled)
                {
                    _spOutUnencryptedEpValid.SendValue(unsecuredB);
                }

                if (_Property_BrokerConnection.EncryptedEndpointEnabled)
                {
                    _spOutEncryptedEpValid.SendValue(securedB);
                }

                // Each retained message is replayed through UpdateSPs as if it had just been
                // received, so the mapped shared properties start out with the retained state. A
                // null payload is decoded as an empty string.
                List<MQTTnet.MqttApplicationMessage> retainedMsg = _mqtt.GetRetainedMessages();

                foreach (MQTTnet.MqttApplicationMessage message in retainedMsg)
                {
                    MqttBrokerWrapper.MessageReceivedArgs args = new MqttBrokerWrapper.MessageReceivedArgs();
                    args.Topic = message.Topic;
                    args.Payload = message.Payload;
                    args.Qos = (byte)message.QualityOfServiceLevel;
                    args.Retain = message.Retain;
                    args.PayloadString = Encoding.UTF8.GetString(message.Payload ?? new byte[] { });

                    UpdateSPs(args);
                }

                // timer callbac for evaluating 
                _cyclicTimerProvider = new CyclicTimerProvider();
                // Registers a callback that runs every 1 second. The returned Guid is stored in
                // _secondTimerGuid.
                _secondTimerGuid = _cyclicTimerProvider.RegisterTimer(1, _secondTimerCallback);


                // statistics init
                _publishCountStatistics_Component = new StatisticsCounter("Component", _runtimeDbStoreRequestCallback);
                // Three counters keep separate publish counts for the component, for each client
                // name and for each user name. All three send persistence requests through
                // _runtimeDbStoreRequestCallback.
                _publishCountStatistics_Clients = new StatisticsCounter("Clients", _runtimeDbStoreRequestCallback, clients.Keys.ToList());
                _publishCountStatistics_Users = new StatisticsCounter("Users", _runtimeDbStoreRequestCallback, users.Keys.ToList());

                _publishCountStatistics_Component.OnUpdate += _publishCountStatistics_Component_OnUpdate;
                _publishCountStatistics_Clients.OnUpdate += _publishCountStatistics_Clients_OnUpdate;
                _publishCountStatistics_Users.OnUpdate += _publishCountStatistics_Users_OnUpdate;

                // Each counter reports which runtime keys it needs; those stored values are read
                // back and loaded, so counts carry on from the last stored values.
                _publishCountStatistics_Component.LoadRuntimeData(ReadRuntimeData(_publishCountStatistics_Component.GetRuntimeValueKeys()));
                _publishCountStatistics_Clients.LoadRuntimeData(ReadRuntimeData(_publishCountStatistics_Clients.GetRuntimeValueKeys()));
                _publishCountStatistics_Users.LoadRuntimeData(ReadRuntimeData(_publishCountStatistics_Users.GetRuntimeValueKeys()));


                // The bridge client is only built when enabled. It subscribes to the topic of each
                // configured bridge channel, and its skip and topic lists are cleared first so a
                // re-init does not keep entries from an earlier run.
                if (_Property_ClientConnection.EnableClient)
                {
                    _skipBridgedtopics.Clear();
                    _topicsToBridge.Clear();
                    // collect topics for bridges
                    foreach (Definitions.MqttBridge.MqttBridgeChannel ch in _Property_BridgeChannels.Values)
                    {
                       _topicsToBridge.Add(ch.Topic);
                    }

                    _mqttBridgeClient = new MqttClientWrapper(_Property_ClientConnection, _topicsToBridge, null, false, true, 60);
                    _mqttBridgeClient.OnDebug += OnBridgeClientDebug;
                    _mqttBridgeClient.OnConnectionChanged += OnBridgeClientConnectionChanged;
                    _mqttBridgeClient.OnMessageReceived += OnBridgeClientMessage;

                    _spOutBridgeState.SendValue(null);
                    // The bridge state output is cleared before Connect, so a stale value is not
                    // shown while the connection is being made.
                    _mqttBridgeClient.Connect();
                }


                _spOutClientList.SendValue(null);
                _spOutNumberOfClients.SendValue(0);
                _spOutNumberOfSubscripedTopics.SendValue(0);
                _spOutMessageCountPerHour.SendValue(0);

                // With AutoReset false, the JSON-generation timer fires once each time it is
                // started instead of repeating.
                delayTimerJsonGeneration.AutoReset = false;
                delayTimerJsonGeneration.Elapsed += DelayTimerJsonGeneration_Elapsed;

                PrintMessageToDebugSp("Init done.");
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Error initializing MqttBroker: " + ex.Message);

                Definitions.SimpleTrace.Error("Component Init exception: " + base.Name + " -> " + ex.Message);
            }

            Definitions.SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", base.Name, Environment.TickCount - tickInitStart));

            _initializationDone = true;
        }

        /// <summary>
        /// Reads each requested runtime value on its own. A key whose read throws is logged and
        /// left out, so the result can hold fewer entries than keys; an empty key list gives an
        /// empty dictionary.
        /// </summary>
        private Dictionary<string, object> ReadRuntimeData(List<string> rtValueKeys)
        {
            Dictionary<string, object> result = new Dictionary<string, object>();

            foreach (string rtValueKey in rtValueKeys)
            {
                try
                {
                    result.Add(rtValueKey, GetRTValue(rtValueKey));
                }
                catch (Exception)
                {
                    Definitions.SimpleTrace.Error("MQTT Broker - Exception loading runtime value " + rtValueKey);
                }
            }

            return result;
        }

        /// <summary>
        /// Called by the statistics counters to persist values. The lock keeps writes from the
        /// three counters from overlapping. A null list is ignored, and a failed write only goes to
        /// the debug output.
        /// </summary>
        private void _runtimeDbStoreRequestCallback(Dictionary<string, object> rtValuesList)
        {
            lock (runtimeDbLock)
            {
                try
                {
                    if (rtValuesList != null)
                    {
                        Definitions.Lists.RTValuesList rtvl = new Definitions.Lists.RTValuesList();
                        rtvl.AddRange(rtValuesList);
                        SetRTValueList(rtvl);
                    }
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp("Exception during SetRTValueList: " + ex.Message, true);
                }
            }
        }

        /// <summary>
        /// Builds a map keyed by client name; on duplicate names the first client wins.
        /// </summary>
        private Dictionary<string, Definitions.MqttBroker.MqttBrokerClient> GetClientIds(Definitions.MqttBroker.MqttBrokerClientList clientList)
        {
            Dictionary<string, Definitions.MqttBroker.MqttBrokerClient> ids = new Dictionary<string, Definitions.MqttBroker.MqttBrokerClient>();

            foreach (Definitions.MqttBroker.MqttBrokerClient client in clientList.Values)
            {
                if (!ids.ContainsKey(client.Name))
                {
                    ids.Add(client.Name, client);
                }
            }

            return ids;
        }

        /// <summary>
        /// Builds a map keyed by client name; on duplicate names the first client wins. The result
        /// is the client map passed to the broker wrapper and used for the client statistics keys.
        /// </summary>
        private Dictionary<string, Definitions.MqttBroker.MqttBrokerClient> GetClients(Definitions.MqttBroker.MqttBrokerClientList clientList)
        {
            Dictionary<string, Definitions.MqttBroker.MqttBrokerClient> clients = new Dictionary<string, Definitions.MqttBroker.MqttBrokerClient>();

            foreach (Definitions.MqttBroker.MqttBrokerClient client in clientList.Values)
            {
                if (!clients.ContainsKey(client.Name))
                {
                    clients.Add(client.Name, client);
                }
            }

            return clients;
        }

        /// <summary>
        /// Builds a map keyed by user name; on duplicate names the first user wins. The result
        /// feeds the broker wrapper and the user statistics keys.
        /// </summary>
        private Dictionary<string, Definitions.MqttBroker.MqttUser> GetUsers(Definitions.MqttBroker.MqttUserList userList)
        {
            Dictionary<string, Definitions.MqttBroker.MqttUser> users = new Dictionary<string, Definitions.MqttBroker.MqttUser>();

            foreach (Definitions.MqttBroker.MqttUser user in userList.Values)
            {
                if (!users.ContainsKey(user.Name))
                {
                    users.Add(user.Name, user);
                }
            }

            return users;
        }

        /// <summary>
        /// Maps each restricted channel name to the users allowed to publish on it. A channel whose
        /// allowed list contains NO_CLIENT_RESTRICTION gets no entry. Any other channel gets an
        /// entry even if no names remain after filtering.
        /// </summary>
        private Dictionary<string, List<string>> GetPublishRestrictions(Definitions.MqttBroker.MqttClientAccessControlChannelList aclList)
        {
            Dictionary<string, List<string>> pubList = new Dictionary<string, List<string>>();

            foreach (Definitions.MqttBroker.MqttClientAccessControlChannel channel in aclList.Values)
            {
                if (!channel.UsersPublishAllowed.Contains(Definitions.MqttBroker.MiscValues.NO_CLIENT_RESTRICTION))
                {
                    if (!pubList.ContainsKey(channel.Name))
                    {
                        pubList.Add(channel.Name, new List<string>());
                    }

                    // Names come from the channel's GetUsers and are trimmed; blank names and
                    // duplicates are dropped.
                    List<string> userNames = channel.GetUsers(channel.UsersPublishAllowed);
                    foreach (string userName in userNames)
                    {
                        string trimmedName = userName.Trim();
                        if ((!string.IsNullOrEmpty(trimmedName)) && (!pubList[channel.Name].Contains(trimmedName)))
                        {
                            pubList[channel.Name].Add(trimmedName);
                        }
                    }
                }
            }

            // Returning null instead of an empty map shows that no channel has a publish
            // restriction.
            if (pubList.Count == 0)
            {
                pubList = null;
            }

            return pubList;
        }

        /// <summary>
        /// Same rules as GetPublishRestrictions, but for subscribe permissions, and the names come
        /// from splitting the raw string on commas. For example, " u1, u2,,u1" becomes [u1, u2]:
        /// entries are trimmed, the empty entry is dropped and the repeated u1 is skipped.
        /// </summary>
        private Dictionary<string, List<string>> GetSubscripeRestrictions(Definitions.MqttBroker.MqttClientAccessControlChannelList aclList)
        {
            Dictionary<string, List<string>> subList = new Dictionary<string, List<string>>();

            foreach (Definitions.MqttBroker.MqttClientAccessControlChannel channel in aclList.Values)
            {
                if (!channel.UsersSubscribeAllowed.Contains(Definitions.MqttBroker.MiscValues.NO_CLIENT_RESTRICTION))
                {
                    if (!subList.ContainsKey(channel.Name))
                    {
                        subList.Add(channel.Name, new List<string>());
                    }

                    // An empty or null allowed string still leaves the channel in the map with an
                    // empty list.
                    if (!string.IsNullOrEmpty(channel.UsersSubscribeAllowed))
                    {
                        string[] userNames = channel.UsersSubscribeAllowed.Split(',');

                        foreach (string userName in userNames)
                        {
                            string trimmedName = userName.Trim();
                            if ((!string.IsNullOrEmpty(trimmedName)) && (!subList[channel.Name].Contains(trimmedName)))
                            {
                                subList[channel.Name].Add(trimmedName);
                            }
                        }
                    }
                }
            }

            if (subList.Count == 0)
            {
                subList = null;
            }

            return subList;
        }

        /// <summary>
        /// Reports whether value differs from the last value seen under valueName, and stores it
        /// when it does. An unseen name is stored and counts as changed. A change between null and
        /// non-null counts as changed. Null followed by null counts as unchanged. Otherwise Equals
        /// decides. For example, 5 then 5 gives false; 5 then 6 gives true and stores 6.
        /// </summary>
        public bool ValueChanged(string valueName, object value)
        {
            bool result = true;

            if (LastValues.ContainsKey(valueName))
            {
                if (LastValues[valueName] == null && value != null)
                {
                    result = true;
                    LastValues[valueName] = value;
                }
                else if (LastValues[valueName] != null && value == null)
                {
                    result = true;
                    LastValues[valueName] = value;
                }
                else if (LastValues[valueName] == null && value == null)
                {
                    result = false;
                }
                else if (LastValues[valueName].Equals(value))
                {
                    result = false;
                }
                else
                {
                    LastValues[valueName] = value;
                }
            }
            else
            {
                LastValues.Add(valueName, value);
            }

            return result;
        }

        #endregion

        #region MQTT

        /// <summary>
        /// Forwards each broker statistic to its output only when that output exists and the value
        /// changed since the last event, so the first event sends every statistic. Any exception is
        /// swallowed, which stops the remaining statistics for that event.
        /// </summary>
        private void OnBrokerStats(MqttBrokerWrapper.BrokerStatsReceivedArgs Args)
        {
            if (Args.stats != null)
            {
                try
                {
                    // The string keys are the LastValues cache names and must stay unique per
                    // statistic. Reusing a key would make two statistics suppress each other's
                    // updates.
                    if ((_spOutSysLoadBytesReceived != null) && ValueChanged("SpSysLoadBytesReceived", Args.stats.bytesReceived))
                    {
                        _spOutSysLoadBytesReceived.SendValue(Args.stats.bytesReceived);
                    }

                    if ((_spOutSysLoadBytesSent != null) && ValueChanged("SpSysLoadBytesSent", Args.stats.bytesSent))
                    {
                        _spOutSysLoadBytesSent.SendValue(Args.stats.bytesSent);
                    }

                    if ((_spOutSysClientsConnected != null) && ValueChanged("SpSysClientsConnected", Args.stats.clientsConnected))
                    {
                        _spOutSysClientsConnected.SendValue(Args.stats.clientsConnected);
                    }

                    if ((_spOutSysClientsMaximum != null) && ValueChanged("SpSysClientsMaximum", Args.stats.clientsMaximum))
                    {
                        _spOutSysClientsMaximum.SendValue(Args.stats.clientsMaximum);
                    }

                    if ((_spOutSysMessagesPublishReceived != null) && ValueChanged("SpSysMessagesPublishReceived", Args.stats.messagesReceived))
                    {
                        _spOutSysMessagesPublishReceived.SendValue(Args.stats.messagesReceived);
                    }

                    if ((_spOutSysMessagesPublishSend != null) && ValueChanged("SpSysMessagesPublishSend", Args.stats.messagesSent))
                    {
                        _spOutSysMessagesPublishSend.SendValue(Args.stats.messagesSent);
                    }

                    if ((_spOutSysMessagesPublishDropped != null) && ValueChanged("SpSysMessagesPublishDropped", Args.stats.messagesDroped))
                    {
                        _spOutSysMessagesPublishDropped.SendValue(Args.stats.messagesDroped);
                    }

                    if ((_spOutSysRetainedCount != null) && ValueChanged("SpSysRetainedCount", Args.stats.retainedCount))
                    {
                        _spOutSysRetainedCount.SendValue(Args.stats.retainedCount);
                    }

                    if ((_spOutSysSubscriptionsCount != null) && ValueChanged("SpSysSubscriptionsCount", Args.stats.subscriptionCount))
                    {
                        _spOutSysSubscriptionsCount.SendValue(Args.stats.subscriptionCount);
                    }

                    if ((_spOutSysTime != null) && ValueChanged("SpSysTime", Args.stats.time))
                    {
                        _spOutSysTime.SendValue(Args.stats.time);
                    }

                    if ((_spOutSysUptime != null) && ValueChanged("SpSysUptime", Args.stats.uptime))
                    {
                        _spOutSysUptime.SendValue(Args.stats.uptime);
                    }

                    if ((_spOutSysVersion != null) && ValueChanged("SpSysVersion", Args.stats.version))
                    {
                        _spOutSysVersion.SendValue(Args.stats.version);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Routes a topic count by user: the component user also gets the sorted topic list,
        /// ALL_USERS sends the same count to every configured user, and any other name updates only
        /// that user's property.
        /// </summary>
        private void OnTopicCount(MqttBrokerWrapper.TopicCountArgs Args)
        {
            if (Args.user.Equals(Definitions.MqttBroker.MiscValues.COMPONENT_USER))
            {
                _spOutKnownTopicsCount?.SendValue(Args.knownTopicsCount);
                // The topic list is sorted in place and joined with CRLF. A null list gives an
                // empty string.
                Args.topics?.Sort();
                _spOutKnownTopics?.SendValue(string.Join("\r\n", Args.topics ?? new List<string>()));
            }
            else if (Args.user.Equals(Definitions.MqttBroker.MiscValues.ALL_USERS))
            {
                foreach (Definitions.MqttBroker.MqttUser user in _Property_Users.Values)
                {
                    Component.Definitions.Communication.SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(user.Name, "_dynKnownTopicsCount"));
                    if (sp != null)
                    {
                        sp.SendValue(Args.knownTopicsCount);
                    }
                }
            }
            else
            {
                Component.Definitions.Communication.SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(Args.user, "_dynKnownTopicsCount"));
                if (sp != null)
                {
                    sp.SendValue(Args.knownTopicsCount);
                }
            }
        }

        /// <summary>
        /// Tracks topic-limit state for the component, for all users, or for one user, then always
        /// republishes whether at least one user is at the limit.
        /// </summary>
        private void OnTopicLimitReached(MqttBrokerWrapper.TopicLimitReachedEventArgs Args)
        {
            if (Args.user.Equals(Definitions.MqttBroker.MiscValues.COMPONENT_USER))
            {
                // The component output is only resent when its flag actually flips.
                if (topicLimitReachedComponent != Args.limitReached)
                {
                    topicLimitReachedComponent = Args.limitReached;

                    PrintMessageToDebugSp($"Topic limit event for the component received.  Topic limit reached will be set to {Args.limitReached}.", true);

                    if (_spOutTopicLimitReached != null)
                    {
                        _spOutTopicLimitReached.SendValue(Args.limitReached);
                    }
                }
            }
            else if (Args.user.Equals(Definitions.MqttBroker.MiscValues.ALL_USERS))
            {
                PrintMessageToDebugSp($"Topic limit event for all users. Topic limit reached will be set to {Args.limitReached}.", true);

                foreach (Definitions.MqttBroker.MqttUser user in _Property_Users.Values)
                {
                    Component.Definitions.Communication.SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(user.Name, "_dynTopicLimitReached"));

                    if(sp != null)
                    {
                        sp.SendValue(Args.limitReached);
                    }
                }

                // An ALL_USERS event clears the per-user tracking set whatever limitReached holds,
                // so the aggregate output sent below is false after it.
                topicLimitReachedUser.Clear();
            }
            else
            {
                // The set holds each user at most once and only while that user's last event said
                // the limit was reached. The user's own property is sent on every event, whether
                // or not the state changed.
                if ((!topicLimitReachedUser.Contains(Args.user)) && (Args.limitReached))
                {
                    topicLimitReachedUser.Add(Args.user);
                }
                else if ((topicLimitReachedUser.Contains(Args.user)) && (!Args.limitReached))
                {
                    topicLimitReachedUser.Remove(Args.user);
                }

                PrintMessageToDebugSp($"Topic limit event for user {Args.user} received. Topic limit reached will be set to {Args.limitReached}.", true);

                Component.Definitions.Communication.SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(Args.user, "_dynTopicLimitReached"));

                if (sp != null)
                {
                    sp.SendValue(Args.limitReached);
                }
            }

            if (_spOutAtLeastOneUserTopicLimitReached != null)
            {
                _spOutAtLeastOneUserTopicLimitReached.SendValue(topicLimitReachedUser.Count > 0);
            }
        }

        /// <summary>
        /// Keeps _blockedUsers in step with quota events and publishes blocked and unblocked
        /// notices. The lock stops concurrent quota events from changing the set while it is being
        /// enumerated or updated.
        /// </summary>
        private void OnQuotaEvent(MqttBrokerWrapper.UserQuotaEventArgs Args)
        {
            lock (_blockedUsers)
            {
                try
                {
                    Component.Definitions.Communication.SharedProperty sp = null;

                    // An ALL_USERS unblock releases every tracked user. It clears each one's
                    // blocked flag, resets their hourly publish count output to 0, and then
                    // empties the set.
                    if (Args.user.Equals(Definitions.MqttBroker.MiscValues.ALL_USERS) && !Args.blocked)
                    {
                        foreach (string user in _blockedUsers)
                        {
                            if (_spOutQuotaEvents != null)
                            {
                                _spOutQuotaEvents.SendValue($"{user} unblocked.");
                            }

                            sp = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(user, "_dynBlocked"));
                            if (sp != null)
                            {
                                sp.SendValue(false);
                            }

                            sp = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(user, "_dynNumberOfPublishedMessagesPerHour"));
                            if (sp != null)
                            {
                                sp.SendValue(0);
                            }
                        }

                        _blockedUsers.Clear();
                    }
                    else
                    {
                        sp = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(Args.user, "_dynBlocked"));

                        // Only real transitions are acted on. A repeated block for an already
                        // blocked user, or an unblock for a user who is not blocked, sends
                        // nothing.
                        if (Args.blocked && !_blockedUsers.Contains(Args.user))
                        {
                            _blockedUsers.Add(Args.user);

                            if (_spOutQuotaEvents != null)
                            {
                                _spOutQuotaEvents.SendValue($"{Args.user} blocked.");
                            }

                            if (sp != null)
                            {
                                sp.SendValue(Args.blocked);
                            }
                        }
                        else if (!Args.blocked && _blockedUsers.Contains(Args.user))
                        {
                            _blockedUsers.Remove(Args.user);
                            if (_spOutQuotaEvents != null)
                            {
                                _spOutQuotaEvents.SendValue($"{Args.user} unblocked.");
                            }
                            if (sp != null)
                            {
                                sp.SendValue(Args.blocked);
                            }

                            sp = SharedProperties.GetSharedPropertyByInternalName(
                                Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(Args.user, "_dynNumberOfPublishedMessagesPerHour"));
                            if (sp != null)
                            {
                                sp.SendValue(0);
                            }
                        }
                    }

                    // The aggregate output is only sent on a transition. For example, the first
                    // blocked user takes the count from 0 to 1 and sends true; a second blocked
                    // user sends nothing; the last unblock takes the count back to 0 and sends
                    // false.
                    if (!quotaWasActive && _blockedUsers.Count > 0)
                    {
                        if (_spOutAtLeastOneUserQuotaActive != null)
                        {
                            _spOutAtLeastOneUserQuotaActive.SendValue(true);
                        }
                    }
                    else if (quotaWasActive && _blockedUsers.Count == 0)
                    {
                        if (_spOutAtLeastOneUserQuotaActive != null)
                        {
                            _spOutAtLeastOneUserQuotaActive.SendValue(false);
                        }
                    }

                    quotaWasActive = _blockedUsers.Count > 0;
                }
                catch { }
            }
        }
        #endregion

        #region Mqtt Client
        /// <summary>
        /// Forwards a message from the remote broker to the local broker. The QoS number is cast
        /// straight to the MQTTnet level, and a retain text that cannot be parsed counts as false.
        /// </summary>
        private void OnBridgeClientMessage(MqttClientWrapper.MessageReceivedArgs Args)
        {
            PrintMessageToDebugSp($"BridgeClient: Message received from remote broker for topic {Args.topic}: {Args.payloadString} (retain = {Args.retain}, QOS={Args.qos})", false, true);

            if (_mqtt != null)
            {
                MqttQualityOfServiceLevel qos = (MqttQualityOfServiceLevel)Args.qos;

                bool retain = false;
                bool.TryParse(Args.retain, out retain);

                // _skipBridgedtopics toggles per topic. The first message on a topic is published
                // and the topic is marked; the next message on that topic is dropped and the mark
                // removed. For three messages on one topic, the first and third are published and
                // the second is dropped.
                lock (_skipBridgedtopics)
                {
                    try
                    {
                        if (!_skipBridgedtopics.Contains(Args.topic))
                        {
                            _skipBridgedtopics.Add(Args.topic);
                            _mqtt.Publish(Args.topic, Args.payload, qos, retain);
                        }
                        else
                        {
                            _skipBridgedtopics.Remove(Args.topic);
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Acts only when the connected state differs from the last one; lastConnectionState is
        /// null after init, so the first event always counts.
        /// </summary>
        private void OnBridgeClientConnectionChanged(MqttClientWrapper.ConnectionChangedEventArgs Args)
        {
            if (lastConnectionState != Args.connected)
            {
                PrintMessageToDebugSp($"Bridge connection changed -> {Args.connected}");

                _spOutBridgeState.SendValue(Args.connected);
                // A disconnect resets the uptime start and clears the uptime output.
                if (!Args.connected)
                {
                    _bridgeStart = DateTime.MinValue;
                    _uptimeBridgeSeconds = 0;
                    _spOutUptimeBridge.SendValue(null);
                }
                else if ((lastConnectionState == null) || (lastConnectionState == false))
                {
                    _bridgeStart = DateTime.Now;
                    _uptimeBridgeSeconds = 0;
                    _spOutUptimeBridge.SendValue(0);
                    _spOutUptimeBridgeFormatted.SendValue(TimeSpan.FromSeconds(_uptimeBridgeSeconds).ToString(@"dd\.hh\:mm\:ss"));
                }
            }

            // Stored on every event, so the next event is compared against this one.
            lastConnectionState = Args.connected;
        }
        /// <summary>
        /// A non-verbose message is passed with the second flag set; a verbose one is passed with
        /// the third flag set.
        /// </summary>
        private void OnBridgeClientDebug(MqttClientWrapper.DebugEventArgs Args)
        {
            PrintMessageToDebugSp("Bridge Debug Message: " + Args.message, !Args.verbose, Args.verbose);
        }

        #endregion
    }
}

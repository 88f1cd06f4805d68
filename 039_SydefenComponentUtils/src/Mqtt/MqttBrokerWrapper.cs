/*
 * Runs an MQTTnet server as an embedded broker with its own admission, quota and ACL rules. The
 * constructor creates the server and attaches handlers for message, connect, disconnect,
 * subscribe, unsubscribe, start and stop events. These handlers keep shared dictionaries of
 * clients, users, subscriptions and published topics under locks, and report changes through the
 * public delegate fields. Start builds the options: a connection validator, a subscription
 * interceptor, a publish interceptor and the endpoints. It then starts the server and a
 * five-second timer that resets hourly counters and emits statistics. The intended order is
 * construct, Start, then Close; the reset and update methods may be called at any point in
 * between.
 */
using MQTTnet;
using MQTTnet.Client.Receiving;
using MQTTnet.Protocol;
using MQTTnet.Server;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using Sydefen.Definitions;
using Sydefen.Definitions.MqttBroker;
using System.IO;
using System.Security.Authentication;
using System.Net;
using System.Threading.Tasks;
using System.Reflection;
using System.Text;

namespace Sydefen.ComponentUtils.Mqtt
{
    /// <summary>
    /// Holds all broker state in instance fields that MQTTnet handler threads and the timer thread
    /// share. Each shared collection is guarded by locking on the collection itself or on a
    /// dedicated lock object. Statistics counters and the component message counter are updated
    /// without a lock.
    /// </summary>
    public class MqttBrokerWrapper
    {
        /// <summary>
        /// The delegate types below each take one event-args object. Callbacks are invoked
        /// synchronously on the thread running the MQTTnet handler, interceptor or timer, so a slow
        /// subscriber delays that path.
        /// </summary>
        public delegate void MessageRecivedDelegate(MessageReceivedArgs Args);

        public delegate void DebugDelegate(DebugEventArgs Args);
        public delegate void UserQuotaDelegate(UserQuotaEventArgs Args);
        public delegate void TopicLimitReachedDelegate(TopicLimitReachedEventArgs Args);
        public delegate void TopicCountDelegate(TopicCountArgs Args);
        public delegate void BrokerStatsRecivedDelegate(BrokerStatsReceivedArgs Args);

        public delegate void ServerStateChangedDelegate(ServerStateChangedEventArgs Args);
        public delegate void ConnectionChangedDelegate(ConnectionChangedEventArgs Args);
        public delegate void SubscriptionChangedDelegate(SubscriptionChangedEventArgs Args);

        /// <summary>
        /// Counters that the publish interceptor, UpdateBrokerStats and the timer fill in. One
        /// shared instance is handed out by reference through OnBrokerStats and UpdateBrokerStats,
        /// so receivers see it keep changing.
        /// </summary>
        public class BrokerStatistics
        {
            /// <summary>
            /// Sum of payload lengths of publishes that are not from the configured broker client
            /// ID. A null payload adds nothing.
            /// </summary>
            public int bytesReceived;
            /// <summary>
            /// Estimate only: for each subscribed filter matching a publish, subscriber count times
            /// payload length. It is updated only when _publishSysMessages is set.
            /// </summary>
            public int bytesSent;
            /// <summary>
            /// Copied from the number of keys in _clientsAndSubscribedTopics each time
            /// UpdateBrokerStats runs.
            /// </summary>
            public int clientsConnected;
            /// <summary>
            /// High-water mark of clientsConnected. It is raised in UpdateBrokerStats and is not
            /// lowered anywhere in this class.
            /// </summary>
            public int clientsMaximum;
            /// <summary>
            /// Incremented once per publish that reaches the interceptor from a client ID other
            /// than the configured broker client ID, whether accepted or refused.
            /// </summary>
            public int messagesReceived;
            /// <summary>
            /// Subscriber deliveries counted per matching filter. A client whose two filters both
            /// match one topic is counted twice.
            /// </summary>
            public int messagesSent;
            /// <summary>
            /// Incremented whenever the publish interceptor finishes with AcceptPublish false.
            /// </summary>
            public int messagesDroped;
            /// <summary>
            /// Number of retained messages the server reported at the last UpdateBrokerStats call;
            /// 0 if the query failed.
            /// </summary>
            public int retainedCount;
            /// <summary>
            /// Number of distinct subscribed topic filters (keys of
            /// _subscribedTopicsAndSubscribingClients), not the total across clients.
            /// </summary>
            public int subscriptionCount;
            /// <summary>
            /// Whole seconds since the StartedHandler recorded _startTicks. For example, with a
            /// start tick of 1,000,000 and a current tick of 1,090,500, the value is 90. It is 0
            /// while stopped.
            /// </summary>
            public int uptime;
            /// <summary>
            /// Local wall-clock time formatted "HH:mm:ss" when the stats were last updated.
            /// </summary>
            public string time = "";
            /// <summary>
            /// Version of the assembly containing this class, as returned by
            /// Assembly.GetExecutingAssembly.
            /// </summary>
            public string version = "";
        }

        /// <summary>
        /// Payload for OnBrokerStats. It references the live statistics object rather than a
        /// snapshot.
        /// </summary>
        public class BrokerStatsReceivedArgs : EventArgs
        {
            public BrokerStatistics stats;
        }

        /// <summary>
        /// Built by the message-received handler for each delivered application message. The user
        /// and count fields are filled from the connection and quota tables.
        /// </summary>
        public class MessageReceivedArgs : EventArgs
        {
            public string ClientId;
            public string User;
            /// <summary>
            /// Shows how many messages have been published this hour on this component
            /// </summary>
            public int MessageCountPerHourComponent;
            /// <summary>
            /// Shows how many messages have been published this hours by all clients of this user
            /// </summary>
            public int MessageCountPerHourUser;
            public string Topic;
            /// <summary>
            /// Raw payload as received; may be null when the message carried none.
            /// </summary>
            public byte[] Payload;
            /// <summary>
            /// UTF-8 decoding of Payload; a null payload becomes an empty string because an empty
            /// array is decoded instead.
            /// </summary>
            public string PayloadString;
            /// <summary>
            /// MQTT QoS level (0, 1 or 2) cast from the MQTTnet enum.
            /// </summary>
            public byte Qos;
            public bool Retain;
        }

        /// <summary>
        /// Reports how many distinct topics a user (or the component as a whole) has published
        /// since the last reset.
        /// </summary>
        public class TopicCountArgs : EventArgs
        {
            /// <summary>
            /// Count of known topics after the change. The reset methods send 0 here to signal a
            /// cleared state.
            /// </summary>
            public long knownTopicsCount;
            /// <summary>
            /// Defaults to the component-wide key, so events raised without an explicit user refer
            /// to the component-level limit.
            /// </summary>
            public string user = MiscValues.COMPONENT_USER;
            /// <summary>
            /// Snapshot of the user's known topic names, set only when CheckMaxTopics admitted a
            /// new topic. The reset methods leave it null.
            /// </summary>
            public List<string> topics;
        }

        /// <summary>
        /// Diagnostic message passed to OnDebug. verboseOnly false marks refusals and
        /// inconsistencies; true marks routine accept decisions.
        /// </summary>
        public class DebugEventArgs : EventArgs
        {
            public string message;
            public bool trace;
            /// <summary>
            /// When set true, than the message are only displayed when additional debugging messages should be displayed
            /// </summary>
            public bool verboseOnly = true;
            /// <summary>
            /// Verbose levels between 1 and 3
            /// </summary>
            public int verboseLevel = 1;
        }

        /// <summary>
        /// Tells the host that a user's hourly message quota blocked a publish (blocked true) or
        /// was reset (blocked false). user may be the component key or the all-users key.
        /// </summary>
        public class UserQuotaEventArgs : EventArgs
        {
            public string user;
            public bool blocked;
        }

        /// <summary>
        /// Raised when a distinct-topic limit refuses a publish (limitReached true) and by the
        /// reset methods (false). The default user marks the component-wide limit.
        /// </summary>
        public class TopicLimitReachedEventArgs : EventArgs
        {
            public string user = MiscValues.COMPONENT_USER;
            public int limit;
            public bool limitReached;
        }

        /// <summary>
        /// Raised from the started and stopped handlers, and with running false from Start when
        /// configuration or startup fails.
        /// </summary>
        public class ServerStateChangedEventArgs : EventArgs
        {
            public bool running;
        }

        /// <summary>
        /// On connect only clientId, connected and clientCount are set, so both subscription counts
        /// stay 0. On disconnect all counts are filled.
        /// </summary>
        public class ConnectionChangedEventArgs : EventArgs
        {
            public string clientId;
            public string user;
            public bool connected;
            /// <summary>
            /// Number of client IDs in _clientsAndSubscribedTopics after the change.
            /// </summary>
            public int clientCount;
            /// <summary>
            /// Sum of subscribed filters over the clients still connected, computed on disconnect.
            /// </summary>
            public uint subscriptionCount;
            public uint uniqueSubscriptionCount;
        }

        /// <summary>
        /// Raised after each subscribe or unsubscribe event, with counts taken from both
        /// subscription indexes.
        /// </summary>
        public class SubscriptionChangedEventArgs : EventArgs
        {
            public string clientId;
            public string topic;
            public bool subscribed;
            /// <summary>
            /// Sum of per-client filter list lengths. A filter held by two clients counts twice.
            /// </summary>
            public uint totalSubscriptionCount;
            /// <summary>
            /// Number of distinct filters with at least one subscriber.
            /// </summary>
            public uint uniqueSubscriptionCount;
        }

        public class UserData
        {
            public string User;
            public string Password;
            public bool restrictToSpecificClients;
            public List<string> Clients = new List<string>();
        }

        #region Callbacks

        /// <summary>
        /// Public delegate fields, not events. Assigning with = replaces any earlier handler, and
        /// each call site uses ?.Invoke, so an unassigned callback is skipped.
        /// </summary>
        public TopicCountDelegate OnTopicCount;
        public MessageRecivedDelegate OnMessage;
        public DebugDelegate OnDebug;
        public UserQuotaDelegate OnUserQuota;
        public TopicLimitReachedDelegate OnTopicLimitReached;
        public BrokerStatsRecivedDelegate OnBrokerStats;

        /// <summary>
        /// State and connection callbacks. OnServerStateChanged can fire twice with running false
        /// if startup fails after the server itself reported stopping.
        /// </summary>
        public ServerStateChangedDelegate OnServerStateChanged;
        public ConnectionChangedDelegate OnConnectionChanged;
        public SubscriptionChangedDelegate OnSubscriptionChanged;
        #endregion Callbacks

        /// <summary>
        /// Created in the constructor and set to null by Close. After Close, Start throws inside
        /// its outer try, which reports both endpoints as not ok.
        /// </summary>
        private IMqttServer _mqttServer;
        /// <summary>
        /// JSON-file storage for retained messages when a retained file was given; otherwise null,
        /// which is passed unchanged to WithStorage.
        /// </summary>
        private IClearableStorage _storage;
        private string _clientId;
        /// <summary>
        /// Path to the certificate file read as raw bytes for the encrypted endpoint. File.Exists
        /// on it decides whether TLS is configured.
        /// </summary>
        private string _certificatePath;
        /// <summary>
        /// Component-wide count of accepted publishes this hour, excluding topics ending in
        /// "heartbeat" or starting with "$SYS". The timer resets it to 0 when the hour changes.
        /// </summary>
        private int _messageCount = 0;
        /// <summary>
        /// A negative value disables the component message limit because the check requires &gt;=
        /// 0. A value of 0 refuses every publish that runs through the limit checks.
        /// </summary>
        private int _maxMessagesPerHour = -1;
        /// <summary>
        /// A negative value disables the component-wide distinct-topic limit. A value of 0 admits
        /// no topic, because CheckMaxTopics only adds while the count is below the limit.
        /// </summary>
        private int _maxNumberOfTopics = -1;

        /// <summary>
        /// User name to (topic to publish count). The component-wide limit is tracked under the
        /// COMPONENT_USER key in the same dictionary.
        /// </summary>
        private Dictionary<string, Dictionary<string, int>> _publishedTopicsPerUser = new Dictionary<string, Dictionary<string, int>>();
        /// <summary>
        /// User name to filters that passed the subscription ACL. Entries are only added, and only
        /// while the ACL check is active.
        /// </summary>
        private Dictionary<string, List<string>> _subscriptionsByUser = new Dictionary<string, List<string>>();
        /// <summary>
        /// Users already reported through OnTopicLimitReached. It keeps that callback to one call
        /// per user until a quota reset clears the entry.
        /// </summary>
        private List<string> _usersNewTopicsBlocked = new List<string>();
        /// <summary>
        /// Client ID to subscribed filters. Its key count is the connected-client count, and it is
        /// the inverse of _subscribedTopicsAndSubscribingClients. Both are updated by the
        /// subscribe, unsubscribe and disconnect handlers.
        /// </summary>
        private Dictionary<string, List<string>> _clientsAndSubscribedTopics = new Dictionary<string, List<string>>();
        /// <summary>
        /// Filter to subscribing client IDs. A filter is removed when its last client leaves, so
        /// Count is the number of distinct active filters.
        /// </summary>
        private Dictionary<string, List<string>> _subscribedTopicsAndSubscribingClients = new Dictionary<string, List<string>>();
        /// <summary>
        /// User name to publishes counted this hour. It also serves as the lock object for the
        /// quota reset methods. The empty user name gets its own entry.
        /// </summary>
        private Dictionary<string, int> _publishedMessagesPerUserCurrentHour = new Dictionary<string, int>();
        /// <summary>
        /// Client IDs that may be admitted; AllowAny admits an ID without credentials. May be null,
        /// which the validator checks before use.
        /// </summary>
        private Dictionary<string, Sydefen.Definitions.MqttBroker.MqttBrokerClient> _definedClients;
        /// <summary>
        /// Login name to user record, guarded by _definedUsersLock and replaced wholesale by
        /// UpdateUserList. When null, lookups throw inside their try blocks and the user is treated
        /// as unknown.
        /// </summary>
        private Dictionary<string,Sydefen.Definitions.MqttBroker.MqttUser> _definedUsers;

        /// <summary>
        /// Subscribe ACL: topic pattern to the user names allowed for it. A null dictionary
        /// disables the subscribe check.
        /// </summary>
        private Dictionary<string, List<string>> _topicSubscribeRestrictions;
        /// <summary>
        /// Publish ACL with the same shape as the subscribe ACL. It is swapped by UpdateAcl and
        /// read under _aclLock.
        /// </summary>
        private Dictionary<string, List<string>> _topicPublishRestrictions;

        private readonly object _definedUsersLock = new object();
        private readonly object _aclLock = new object();

        private BrokerStatistics _BrokerStatistics = new BrokerStatistics();

        /// <summary>
        /// Despite its name, this timer is set to a 5-second interval in StartMinuteTimer. The
        /// minute-based $SYS publishing is gated separately by lastMinute.
        /// </summary>
        private System.Timers.Timer _minuteTimer = null;

        /// <summary>
        /// Client ID to the user who logged in with it. Entries are written when the validator
        /// accepts and are kept after disconnect with Connected false, so later lookups by that ID
        /// still resolve the user.
        /// </summary>
        private Dictionary<string, ClientConnectionData> _connectedClientUsers;

        /// <summary>
        /// Enables the sent-message tally in the publish interceptor, plus the timer's
        /// OnBrokerStats callback and $SYS topics.
        /// </summary>
        private bool _publishSysMessages;

        /// <summary>
        /// Environment.TickCount captured when the server started; 0 marks a stopped server so
        /// uptime reads 0.
        /// </summary>
        private int _startTicks;

        /// <summary>
        /// Serializes the connect and disconnect handlers. Each reported clientCount then reflects
        /// one change applied at a time.
        /// </summary>
        private object connectionChangedLock = new object();

        /// <summary>
        /// Initialised to the current hour so the first timer tick does not reset quotas. It is
        /// compared on each tick to detect an hour change.
        /// </summary>
        private int lastHour;
        /// <summary>
        /// Starts at -1, which matches no real minute, so the first tick with $SYS publishing
        /// enabled publishes at once.
        /// </summary>
        private int lastMinute;

        /// <summary>
        /// Per-client login record in _connectedClientUsers. User is the empty string for clients
        /// that connected without a user name.
        /// </summary>
        public class ClientConnectionData
        {
            public string User;
            public bool Connected;

            /// <summary>
            /// Created only when the validator accepts a connection, hence Connected starts true.
            /// </summary>
            public ClientConnectionData(string user)
            {
                Connected = true;
                User = user;
            }
        }

        /// <summary>
        /// Konstruktor / Initialisierung
        /// </summary>
        /// <param name="clientId"></param>
        /// <param name="certificatePath"></param>
        /// <param name="retainedFile"></param>
        /// <param name="clearRetainedFile"></param>
        /// <param name="maxMessagesPerHour"></param>
        /// <param name="clients">
        /// Liste von Erlaubten Client IDs mit Erklärung wieso die ID erlaubt ist
        /// </param>
        /// <param name="users">
        /// Liste Erlaubter Anmeldenamen mit Passwort.
        /// Eine Anmeldung ist auch ohne Anmeldename möglich, sofern die Client ID gelistet wird
        /// </param>
        public MqttBrokerWrapper(
            string clientId,
            int maxMessagesPerHour = -1,
            int maxNumberOfTopics = -1,
            Dictionary<string, MqttBrokerClient> clients = null,
            Dictionary<string, MqttUser> users = null,
            string certificatePath = null,
            string retainedFile = null,
            bool clearRetainedFile = false,
            Dictionary<string, List<string>> topicSubscribeRestrictions = null,
            Dictionary<string, List<string>> topicPublsihRestrictions = null,
            bool publishSysMessages = false)
        {
            // Replaces the instance created by the field initialiser, so each wrapper begins with
            // zeroed counters and empty time and version strings.
            _BrokerStatistics = new BrokerStatistics();

            // Seeds the hour comparison used by _timer_Elapsed. Without this, a first tick before
            // any hour change would treat hour 0 as the previous hour.
            lastHour = System.DateTime.Now.Hour;
            lastMinute = -1;

            // Created here rather than in a field initialiser. The validator and all handlers lock
            // on this instance, so it must exist before the server starts.
            _connectedClientUsers = new Dictionary<string, ClientConnectionData>();

            _publishedTopicsPerUser = new Dictionary<string, Dictionary<string, int>>();

            _clientId = clientId;
            _certificatePath = certificatePath;

            // The restriction and user dictionaries are stored by reference. Later changes the
            // caller makes to them take effect in the next check.
            _topicSubscribeRestrictions = topicSubscribeRestrictions;
            _topicPublishRestrictions = topicPublsihRestrictions;
            _definedClients = clients;
            _definedUsers = users;

            _maxMessagesPerHour = maxMessagesPerHour;
            _maxNumberOfTopics = maxNumberOfTopics;

            _publishSysMessages = publishSysMessages;

            // If anything below throws, the exception is only traced. _mqttServer may then be null
            // or lack handlers, and Start will fail inside its own try.
            try
            {
                MqttFactory factory = new MqttFactory();
                // Handlers are attached to this server instance before Start builds options, so
                // they are in place when the server starts.
                _mqttServer = factory.CreateMqttServer();

                //--------------------------------------------

                _mqttServer.ApplicationMessageReceivedHandler = new MqttApplicationMessageReceivedHandlerDelegate(
                    e =>
                {


                    // Stays empty for unknown clients or clients without a login. The message is
                    // still delivered to OnMessage with an empty user.
                    string user = "";
                    // -1 signals that no client ID was present, so no per-user count was looked
                    // up.
                    int count = -1;

                    // Reads the user registered by the connection validator for this client ID,
                    // under the same lock the validator uses to write it.
                    if (e.ClientId != null)
                    {
                        lock (_connectedClientUsers)
                        {
                            try
                            {
                                if (_connectedClientUsers.ContainsKey(e.ClientId))
                                {
                                    user = _connectedClientUsers[e.ClientId].User;
                                }
                            }
                            catch
                            {
                            }
                        }
                        // Reads this hour's per-user count maintained by the publish interceptor.
                        // An unseen user gets a 0 entry, which the hourly reset clears.
                        lock (_publishedMessagesPerUserCurrentHour)
                        {
                            try
                            {
                                if (!_publishedMessagesPerUserCurrentHour.ContainsKey(user))
                                {
                                    _publishedMessagesPerUserCurrentHour.Add(user, 0);
                                }
                                count = _publishedMessagesPerUserCurrentHour[user];
                            }
                            catch { }
                        }
                    }

                    // Forwards the message to the host. MessageCountPerHourComponent reads
                    // _messageCount without a lock, so it is a point-in-time value.
                    OnMessage?.Invoke(new MessageReceivedArgs()
                    {
                        ClientId = e.ClientId,
                        Payload = e.ApplicationMessage.Payload,
                        PayloadString = Encoding.UTF8.GetString(e.ApplicationMessage.Payload ?? new byte[0]),
                        Qos = (byte)e.ApplicationMessage.QualityOfServiceLevel,
                        Retain = e.ApplicationMessage.Retain,
                        Topic = e.ApplicationMessage.Topic,
                        User = user,
                        MessageCountPerHourUser = count,
                        MessageCountPerHourComponent = _messageCount
                    });
                });

                // Registers a newly connected client in the subscription index and reports the new
                // client count. The user record is not touched here because the validator already
                // wrote it.
                _mqttServer.ClientConnectedHandler = new MqttServerClientConnectedHandlerDelegate(
                    e =>
                    {
                        OnDebug?.Invoke(new DebugEventArgs()
                        {
                            message = $"ClientConnectedHandler()",
                            verboseOnly = false
                        });

                        // Shares connectionChangedLock with the disconnect handler, so a connect
                        // and disconnect for the same ID cannot interleave their count updates.
                        lock (connectionChangedLock)
                        {
                            try
                            {
                                int clientCount = 0;
                                lock (_clientsAndSubscribedTopics)
                                {
                                    // A client normally starts with an empty filter list. If a
                                    // subscription event already added it, the existing list is
                                    // kept and only a debug message is raised.
                                    if (!_clientsAndSubscribedTopics.ContainsKey(e.ClientId))
                                    {
                                        _clientsAndSubscribedTopics.Add(e.ClientId, new List<string>());
                                    }
                                    else
                                    {
                                        OnDebug?.Invoke(new DebugEventArgs()
                                        {
                                            message = $"New connected client {e.ClientId} was already in the client list.",
                                            verboseOnly = false
                                        });
                                    }
                                    // Count is taken inside the lock, after the insert. For
                                    // example, two clients connected plus this one gives 3.
                                    clientCount = _clientsAndSubscribedTopics.Count;
                                }

                                // Subscription counts are not computed on connect and stay 0 in
                                // this event.
                                OnConnectionChanged?.Invoke(new ConnectionChangedEventArgs()
                                {
                                    clientId = e.ClientId,
                                    connected = true,
                                    clientCount = clientCount
                                });
                            }
                            catch
                            {
                            }
                        }
                    });

                // Removes a disconnecting client from both subscription indexes and reports the
                // remaining counts. Its user record is kept but marked disconnected.
                _mqttServer.ClientDisconnectedHandler = new MqttServerClientDisconnectedHandlerDelegate(
                    e =>
                    {
                        lock (connectionChangedLock)
                        {
                            try
                            {
                                // The entry stays in _connectedClientUsers so the client ID still
                                // maps to a user, while GetUserClients stops listing it.
                                lock (_connectedClientUsers)
                                {
                                    if (_connectedClientUsers.ContainsKey(e.ClientId))
                                    {
                                        _connectedClientUsers[e.ClientId].Connected = false;
                                    }
                                }

                                int clientCount = 0;
                                uint subscriptionCount = 0;
                                uint uniqueSubscriptionCount = 0;
                                List<string> subscribedTopics = new List<string>();

                                // Takes the client's filter list out of the forward index before
                                // the reverse index is updated. That list drives the removal
                                // below.
                                lock (_clientsAndSubscribedTopics)
                                {
                                    try
                                    {
                                        if (_clientsAndSubscribedTopics.ContainsKey(e.ClientId))
                                        {
                                            subscribedTopics = _clientsAndSubscribedTopics[e.ClientId];   // List of topics subscribed by this client.
                                            _clientsAndSubscribedTopics.Remove(e.ClientId);
                                        }
                                        else
                                        {
                                            OnDebug?.Invoke(new DebugEventArgs()
                                            {
                                                message = $"Disconnected client {e.ClientId} was not in the client list.",
                                                verboseOnly = false
                                            });
                                        }

                                        clientCount = _clientsAndSubscribedTopics.Count;

                                        // Total over the remaining clients. For example, if A had
                                        // {t1,t2}, B had {t1}, and A leaves, clientCount is 1 and
                                        // subscriptionCount is 1.
                                        foreach (var key in _clientsAndSubscribedTopics.Values)
                                        {
                                            subscriptionCount += (uint)key.Count();
                                        }
                                    }
                                    catch { }
                                }

                                // Removes this client from each filter it held and drops filters
                                // left with no subscriber. Continuing the example, t2 disappears,
                                // t1 keeps B, and the unique count is 1.
                                lock (_subscribedTopicsAndSubscribingClients)
                                {
                                    try
                                    {
                                        foreach (string topic in subscribedTopics)
                                        {
                                            if (_subscribedTopicsAndSubscribingClients.ContainsKey(topic) && _subscribedTopicsAndSubscribingClients[topic].Contains(e.ClientId))
                                            {
                                                _subscribedTopicsAndSubscribingClients[topic].Remove(e.ClientId);
                                                if (_subscribedTopicsAndSubscribingClients[topic].Count == 0)
                                                {
                                                    _subscribedTopicsAndSubscribingClients.Remove(topic);
                                                }
                                            }
                                        }

                                        uniqueSubscriptionCount = (uint)_subscribedTopicsAndSubscribingClients.Count;
                                    }
                                    catch { }
                                }

                                // Reports the disconnect with counts captured inside the two locks
                                // above. Another handler may have changed the indexes since then.
                                OnConnectionChanged?.Invoke(new ConnectionChangedEventArgs()
                                {
                                    clientId = e.ClientId,
                                    connected = false,
                                    clientCount = clientCount,
                                    subscriptionCount = subscriptionCount,
                                    uniqueSubscriptionCount = uniqueSubscriptionCount
                                });
                            }
                            catch
                            {
                            }
                        }
                    });

                // Adds a filter to both subscription indexes. This runs after the subscription
                // interceptor has accepted it, and is not serialized with connects and
                // disconnects.
                _mqttServer.ClientSubscribedTopicHandler = new MqttServerClientSubscribedHandlerDelegate(
                    e =>
                    {
                        uint subscriptionCount = 0;
                        uint uniqueSubscriptionCount = 0;

                        lock (_clientsAndSubscribedTopics)
                        {
                            try
                            {
                                // Duplicate subscriptions to the same filter by the same client
                                // are not added twice. This keeps the total count equal to
                                // distinct client-filter pairs.
                                if (_clientsAndSubscribedTopics.ContainsKey(e.ClientId))
                                {
                                    if (!_clientsAndSubscribedTopics[e.ClientId].Contains(e.TopicFilter.Topic))
                                    {
                                        _clientsAndSubscribedTopics[e.ClientId].Add(e.TopicFilter.Topic);
                                    }
                                    else
                                    {
                                        OnDebug?.Invoke(new DebugEventArgs()
                                        {
                                            message = $"Subscription received for topic {e.TopicFilter.Topic} from client {e.ClientId}. Topic already subscribed. Do not update client list.",
                                            verboseOnly = false
                                        });
                                    }
                                }
                                else
                                {
                                    OnDebug?.Invoke(new DebugEventArgs()
                                    {
                                        message = $"Subscription received from client {e.ClientId} which is not in the connection list.",
                                        verboseOnly = false
                                    });
                                    // A subscription from an ID missing from the index, for
                                    // example one arriving before the connect handler ran, creates
                                    // the entry with this filter. The connect handler then keeps
                                    // that list.
                                    _clientsAndSubscribedTopics.Add(e.ClientId, (new List<string>() { e.TopicFilter.Topic }));

                                }

                                // Recomputes the total by summing every client's filter count, so
                                // the value is correct even after the duplicate or missing-client
                                // branches.
                                foreach (var key in _clientsAndSubscribedTopics.Values)
                                {
                                    subscriptionCount += (uint)key.Count();
                                }
                            }
                            catch { }
                        }

                        lock (_subscribedTopicsAndSubscribingClients)
                        {
                            try
                            {
                                // Creates the reverse entry on the first subscription to a filter,
                                // then adds the client once.
                                if (!_subscribedTopicsAndSubscribingClients.ContainsKey(e.TopicFilter.Topic))
                                {
                                    _subscribedTopicsAndSubscribingClients.Add(e.TopicFilter.Topic, new List<string>());
                                }

                                if (!_subscribedTopicsAndSubscribingClients[e.TopicFilter.Topic].Contains(e.ClientId))
                                {
                                    _subscribedTopicsAndSubscribingClients[e.TopicFilter.Topic].Add(e.ClientId);
                                }
                                else
                                {
                                    OnDebug?.Invoke(new DebugEventArgs()
                                    {
                                        message = $"Subscription received for topic {e.TopicFilter.Topic} from client {e.ClientId}. Topic already subscribed. Do not update subscription list",
                                        verboseOnly = false
                                    });
                                }

                                // Unique count after the change. For example, three clients on the
                                // same filter give 1.
                                uniqueSubscriptionCount = (uint)_subscribedTopicsAndSubscribingClients.Count;
                            }
                            catch { }
                        }

                        // The counts come from two separate locked sections, so they describe the
                        // indexes at slightly different moments.
                        OnSubscriptionChanged?.Invoke(new SubscriptionChangedEventArgs()
                        {
                            clientId = e.ClientId,
                            topic = e.TopicFilter.Topic,
                            subscribed = true,
                            totalSubscriptionCount = subscriptionCount,
                            uniqueSubscriptionCount = uniqueSubscriptionCount
                        });
                    });

                // Here TopicFilter is the filter string itself, used directly as the dictionary
                // key. The subscribe handler reads the filter's Topic property instead.
                _mqttServer.ClientUnsubscribedTopicHandler = new MqttServerClientUnsubscribedTopicHandlerDelegate(
                    e =>
                    {
                        uint subscriptionCount = 0;
                        uint uniqueSubscriptionCount = 0;

                        lock (_clientsAndSubscribedTopics)
                        {
                            try
                            {
                                if (_clientsAndSubscribedTopics.ContainsKey(e.ClientId))
                                {
                                    // Only an exact string match of the filter is removed. Unknown
                                    // filters or unknown clients produce a debug message and leave
                                    // the indexes unchanged.
                                    if (_clientsAndSubscribedTopics[e.ClientId].Contains(e.TopicFilter))
                                    {
                                        _clientsAndSubscribedTopics[e.ClientId].Remove(e.TopicFilter);
                                    }
                                    else
                                    {
                                        OnDebug?.Invoke(new DebugEventArgs()
                                        {
                                            message = $"Unsubscription of topic {e.TopicFilter} received from client {e.ClientId} - but topic is not in the subscription list of that device. Can not do anything",
                                            verboseOnly = false
                                        });
                                    }
                                }
                                else
                                {
                                    OnDebug?.Invoke(new DebugEventArgs()
                                    {
                                        message = $"Unsubscription of topic {e.TopicFilter} received from client {e.ClientId} which is not in the connection list. Can not do anything",
                                        verboseOnly = false
                                    });
                                }

                                foreach (var key in _clientsAndSubscribedTopics.Values)
                                {
                                    subscriptionCount += (uint)key.Count();
                                }
                            }
                            catch { }
                        }

                        lock (_subscribedTopicsAndSubscribingClients)
                        {
                            try
                            {
                                // Removes the client from the filter's subscriber list, and
                                // removes the filter once no subscriber remains, keeping the
                                // unique count accurate.
                                if (_subscribedTopicsAndSubscribingClients.ContainsKey(e.TopicFilter))
                                {
                                    if (_subscribedTopicsAndSubscribingClients[e.TopicFilter].Contains(e.ClientId))
                                    {
                                        _subscribedTopicsAndSubscribingClients[e.TopicFilter].Remove(e.ClientId);
                                        if (_subscribedTopicsAndSubscribingClients[e.TopicFilter].Count == 0)
                                        {
                                            _subscribedTopicsAndSubscribingClients.Remove(e.TopicFilter);
                                        }
                                    }
                                    else
                                    {
                                        OnDebug?.Invoke(new DebugEventArgs()
                                        {
                                            message = $"Unsubscription of topic {e.TopicFilter} received from client {e.ClientId} - but the client is not in the client list of that subscription. Can not do anything",
                                            verboseOnly = false
                                        });
                                    }
                                }
                                else
                                {
                                    OnDebug?.Invoke(new DebugEventArgs()
                                    {
                                        message = $"Unsubscription of topic {e.TopicFilter} received from client {e.ClientId} - but topic is not in the overall subscription list. Can not do anything",
                                        verboseOnly = false
                                    });
                                }

                                uniqueSubscriptionCount = (uint)_subscribedTopicsAndSubscribingClients.Count;
                            }
                            catch { }
                        }

                        // Raised even when nothing was removed, with the recomputed counts.
                        OnSubscriptionChanged?.Invoke(new SubscriptionChangedEventArgs()
                        {
                            clientId = e.ClientId,
                            topic = e.TopicFilter,
                            subscribed = false,
                            totalSubscriptionCount = subscriptionCount,
                            uniqueSubscriptionCount = uniqueSubscriptionCount
                        });
                    });

                // Signals the host that the server is running and records the start tick that
                // uptime is measured from.
                _mqttServer.StartedHandler = new MqttServerStartedHandlerDelegate(
                    e =>
                    {
                        OnServerStateChanged?.Invoke(new ServerStateChangedEventArgs()
                        {
                            running = true
                        });

                        _startTicks = Environment.TickCount;
                    });

                // Clears _startTicks so UpdateBrokerStats reports uptime 0 while stopped.
                _mqttServer.StoppedHandler = new MqttServerStoppedHandlerDelegate(
                    e =>
                    {
                        OnServerStateChanged?.Invoke(new ServerStateChangedEventArgs()
                        {
                            running = false
                        });
                        _startTicks = 0;
                    });

                // Without a retained file, retained messages are held only by the server in
                // memory, and ClearRetainStorage reports an error.
                _storage = null;

                // An empty or null path means no persistent storage. Otherwise the JSON storage is
                // created, and the file is cleared first if requested; the clear's error text is
                // discarded.
                if (!string.IsNullOrEmpty(retainedFile))
                {
                    _storage = new ServerStorageJson(retainedFile);
                    if (clearRetainedFile)
                    {
                        string errorMessage;
                        _storage.Clear(out errorMessage);
                    }
                }

            }
            catch (Exception ex)
            {
                // Construction errors surface only through SimpleTrace, not through OnDebug,
                // because the host cannot have assigned callbacks yet.
                SimpleTrace.Error($"MQTT Constructor Exception: {ex.Message}");
            }
        }

        /// <summary>
        /// Runs synchronously despite its async signature and completes before returning its task.
        /// Stop errors are swallowed, and the server reference is dropped so later calls cannot
        /// reuse it.
        /// </summary>
        public async Task Close()
        {
            // The timer is stopped first, so a tick cannot try to publish $SYS messages into a
            // server that is stopping or already null.
            StopMinuteTimer();
            if (_mqttServer != null)
            {
                try
                {
                    // Blocks the caller until MQTTnet has stopped, which also triggers the stopped
                    // handler.
                    _mqttServer.StopAsync().GetAwaiter().GetResult();
                }
                catch
                {
                }
                _mqttServer = null;
            }

        }

        /// <summary>
        /// Startet den Broker
        /// </summary>
        public void Start(MqttBrokerConnectionConfig config, out bool encryptedEndpointOk, out bool unencryptedEndpointOk)
        {
            // Both results start as the configured enable flags and are cleared by each endpoint
            // problem below. A disabled endpoint therefore reports false from the start.
            encryptedEndpointOk = config.EncryptedEndpointEnabled;
            unencryptedEndpointOk = config.UnencryptedEndpointEnabled;

            try
            {
                // The timer starts before any configuration is checked, so it runs even if the
                // server later fails to start.
                StartMinuteTimer();

                // Maximum pending messages and the communication timeout, in seconds, come from
                // config. A null _storage is passed through as well.
                MqttServerOptionsBuilder optionsBuilder = new MqttServerOptionsBuilder()
                    .WithClientId(config.ClientId)
                    .WithMaxPendingMessagesPerClient(config.MaximumPendingMessagesPerClient)
                    .WithDefaultCommunicationTimeout(TimeSpan.FromSeconds(config.CommunicationTimeout))
                    .WithStorage(_storage);

                // Decides each connection in a fixed order: reject a null or short client ID;
                // accept everything if authentication is not restricted; otherwise try admin
                // credentials, then an ID marked AllowAny, then user name, password and client
                // list.
                optionsBuilder.WithConnectionValidator(
                   delegate (MqttConnectionValidatorContext c)
                   {
                       try
                       {
                           // A missing client ID is refused with IdentifierRejected before any
                           // other check.
                           if (c.ClientId == null)
                           {
                               OnDebug?.Invoke(new DebugEventArgs()
                               {
                                   message = $"Connection refused for client from ip {c.Endpoint} (no client id defined)",
                                   verboseOnly = false
                               });
                               c.ReturnCode = MqttConnectReturnCode.ConnectionRefusedIdentifierRejected;
                               return;
                           }


                           // IDs shorter than 10 characters are refused; for example "sensor1" (7
                           // chars) is rejected and "sensor0001" (10 chars) passes. The else
                           // branch skips all later checks.
                           if (c.ClientId.Length < 10)
                           {
                               OnDebug?.Invoke(new DebugEventArgs()
                               {
                                   message = $"Connection refused from ip {c.Endpoint} - No valid client id given (must at least 10 chars long).",
                                   verboseOnly = false
                               });
                               c.ReturnCode = MqttConnectReturnCode.ConnectionRefusedIdentifierRejected;
                           }
                           else
                           {
                               bool connectionAccepted = false;
                               #region ConnectionCheck

                               #region accessToAll
                               // With RestrictAuthenticationOnConnect false, any client whose ID
                               // has at least 10 characters is accepted, without a user name.
                               if (!config.RestrictAuthenticationOnConnect)
                               {
                                   OnDebug?.Invoke(new DebugEventArgs()
                                   {
                                       message = $"Connection permitted for client {c.ClientId} from ip {c.Endpoint} (authentication check is disabled)",
                                       verboseOnly = true
                                   });

                                   connectionAccepted = true;
                               }
                               else
                               {
                                   #endregion


                                   #region adminAccess
                                   // Admin access needs both admin fields configured and an exact,
                                   // case-sensitive match of user name and password.
                                   if (
                                       (!string.IsNullOrEmpty(config.AdminUser)) &&
                                       (!string.IsNullOrEmpty(config.AdminPassword)) &&
                                       (config.AdminUser.Equals(c.Username)) &&
                                       (config.AdminPassword.Equals(c.Password))
                                       )
                                   {
                                       OnDebug?.Invoke(new DebugEventArgs()
                                       {
                                           message = $"Connection permitted for client {c.ClientId} from ip {c.Endpoint} (admin credentials valid)",
                                           verboseOnly = true
                                       });
                                       connectionAccepted = true;
                                   }

                                   #endregion


                                   #region accessByClientID
                                   // A client ID listed with AllowAny is admitted without a user
                                   // name or password.
                                   if (!connectionAccepted)
                                   {
                                       // The null check covers a wrapper built without a client
                                       // list. Missing keys and AllowAny false fall through to the
                                       // user check.
                                       if ((_definedClients != null) && (_definedClients.ContainsKey(c.ClientId)) && (_definedClients[c.ClientId].AllowAny))
                                       {
                                           OnDebug?.Invoke(new DebugEventArgs()
                                           {
                                               message = $"Connection permitted for client {c.ClientId} from ip {c.Endpoint} (without further credential requirements): ",
                                               verboseOnly = true
                                           });

                                           connectionAccepted = true;
                                       }
                                   }
                                   #endregion



                                   #region accessByUser
                                   // The last path: a user name is required, and the user's
                                   // password must match. The client ID must also be in the user's
                                   // client list unless AllowAnyClient is set.
                                   if (!connectionAccepted)
                                   {
                                       if (!string.IsNullOrEmpty(c.Username))
                                       {
                                           Sydefen.Definitions.MqttBroker.MqttUser user = null;

                                           lock (_definedUsersLock)
                                           {
                                               try
                                               {
                                                   // Looked up under _definedUsersLock so
                                                   // UpdateUserList cannot swap the dictionary
                                                   // mid-read. If the dictionary is null, the exception
                                                   // is caught and the user counts as not defined.
                                                   if (_definedUsers.ContainsKey(c.Username))
                                                   {
                                                       user = _definedUsers[c.Username];
                                                   }
                                               }
                                               catch
                                               {
                                               }
                                           }


                                           // A found user can still be refused below for a wrong
                                           // password or a client ID outside its list.
                                           if (user != null)
                                           {
                                               // Case-sensitive comparison against the stored
                                               // password. A null stored password throws here, and
                                               // the outer catch then refuses the connection.
                                               if (user.Password.Equals(c.Password))
                                               {
                                                   // AllowAnyClient admits the user on any client ID.
                                                   // Otherwise the ID must appear in the user's
                                                   // GetClients() list.
                                                   if (user.AllowAnyClient)
                                                   {
                                                       OnDebug?.Invoke(new DebugEventArgs()
                                                       {
                                                           message = $"Connection permitted for user {c.Username} from ip {c.Endpoint} (without further client requirements): ",
                                                           verboseOnly = true
                                                       });
                                                       connectionAccepted = true;
                                                   }
                                                   else if (user.GetClients().Contains(c.ClientId))
                                                   {
                                                       OnDebug?.Invoke(new DebugEventArgs()
                                                       {
                                                           message = $"Connection permitted for user {c.Username} on client {c.ClientId} from ip {c.Endpoint} ",
                                                           verboseOnly = true
                                                       });
                                                       connectionAccepted = true;
                                                   }
                                                   else
                                                   {
                                                       // Correct credentials on an unlisted client ID are
                                                       // refused with the same return code as a bad
                                                       // password.
                                                       OnDebug?.Invoke(new DebugEventArgs()
                                                       {
                                                           message =
                                                                 $"Connection refused for client {c.ClientId} from ip {c.Endpoint} (user {c.Username} not allowed for client)",
                                                           verboseOnly = false
                                                       });
                                                   }
                                               }
                                               else
                                               {
                                                   // Wrong password for a defined user.
                                                   OnDebug?.Invoke(new DebugEventArgs()
                                                   {
                                                       message =
                                                             $"Connection refused for client {c.ClientId} from ip {c.Endpoint} (password for user {c.Username} not valid)",
                                                       verboseOnly = false
                                                   });
                                               }
                                           }
                                           else
                                           {
                                               // The user name is not in _definedUsers, or that
                                               // dictionary was null.
                                               OnDebug?.Invoke(new DebugEventArgs()
                                               {
                                                   message =
                                                           $"Connection refused for client {c.ClientId} from ip {c.Endpoint} (user {c.Username} not defined)",
                                                   verboseOnly = false
                                               });
                                           }
                                       }
                                       else
                                       {
                                           // With authentication restricted, neither admin, nor an
                                           // AllowAny ID, nor a user name applied.
                                           OnDebug?.Invoke(new DebugEventArgs()
                                           {
                                               message =
                                                       $"Connection refused for client {c.ClientId} from ip {c.Endpoint} (no user given)",
                                               verboseOnly = false
                                           });
                                       }
                                   }
                                   #endregion
                               }
                               #endregion

                               // On acceptance, records which user owns this client ID so the
                               // interceptors can apply per-user quotas and ACLs. Admins and
                               // AllowAny IDs are recorded too.
                               if (connectionAccepted)
                               {
                                   OnDebug?.Invoke(new DebugEventArgs()
                                   {
                                       message = $"WithConnectionValidator() -> connection allowed",
                                       verboseOnly = true
                                   });

                                   // A client that connected without a user name is recorded with
                                   // the empty user. That name is later used as a quota key and
                                   // ACL identity.
                                   lock (_connectedClientUsers)
                                   {
                                       try
                                       {
                                           string user = "";
                                           if (!string.IsNullOrEmpty(c.Username))
                                           {
                                               user = c.Username;
                                           }
                                           // A reconnect with the same ID replaces the record,
                                           // which resets Connected to true and updates the user.
                                           if (!_connectedClientUsers.ContainsKey(c.ClientId))
                                           {
                                               _connectedClientUsers.Add(c.ClientId,
                                                       new ClientConnectionData(user));
                                           }
                                           else
                                           {
                                               _connectedClientUsers[c.ClientId] = new ClientConnectionData(user);
                                           }
                                       }
                                       catch
                                       {
                                       }
                                   }

                                   // Accepted connections get ConnectionAccepted explicitly; every
                                   // refusal path below sets BadUsernameOrPassword.
                                   c.ReturnCode = MqttConnectReturnCode.ConnectionAccepted;
                               }
                               else
                               {
                                   OnDebug?.Invoke(new DebugEventArgs()
                                   {
                                       message = $"WithConnectionValidator() -> connection refused",
                                       verboseOnly = true
                                   });

                                   // All non-identifier refusals share this code, so the cause is
                                   // visible only through OnDebug.
                                   c.ReturnCode = MqttConnectReturnCode.ConnectionRefusedBadUsernameOrPassword;
                               }
                           }
                       }
                       catch (Exception ex1)
                       {
                           OnDebug?.Invoke(new DebugEventArgs()
                           {
                               message = $"WithConnectionValidator() Exception for client {c.ClientId}",
                               verboseOnly = false
                           });
                           // Any exception during validation refuses the client instead of letting
                           // the connection proceed.
                           c.ReturnCode = MqttConnectReturnCode.ConnectionRefusedBadUsernameOrPassword;
                       }
                   });

                // Checks each subscription against the subscribe ACL. When CheckAuthoriztation is
                // off or no ACL is set, the interceptor makes no change and the subscription is
                // not recorded in _subscriptionsByUser.
                optionsBuilder.WithSubscriptionInterceptor(
                     delegate (MqttSubscriptionInterceptorContext context)
                     {
                         // The check reads the current restriction dictionary reference, so an
                         // UpdateAcl call takes effect from the next subscription.
                         if (config.CheckAuthoriztation && _topicSubscribeRestrictions != null)
                         {
                             // Holding _aclLock keeps UpdateAcl from replacing the dictionary
                             // while its keys are iterated.
                             lock (_aclLock)
                             {
                                 try
                                 {
                                     bool subscriptionAccepted = true;

                                     string user = "";
                                     // Unknown client IDs map to the empty user, which must then
                                     // be listed explicitly in a rule to be allowed.
                                     lock (_connectedClientUsers)
                                     {
                                         user = (_connectedClientUsers.ContainsKey(context.ClientId)) ? _connectedClientUsers[context.ClientId].User : "";
                                     }

                                     // The configured admin user skips the ACL. If no admin user
                                     // is configured, nobody is exempt.
                                     if (string.IsNullOrEmpty(config.AdminUser) || !user.Equals(config.AdminUser))
                                     {
                                         foreach (string topicEntry in _topicSubscribeRestrictions.Keys)
                                         {
                                             // TopicMatch is tried in both argument orders. A rule
                                             // applies when the rule pattern matches the requested
                                             // filter or the filter matches the rule pattern.
                                             if ((
                                                     (HelperFunctions.TopicMatch(topicEntry, context.TopicFilter.Topic)) ||
                                                     (HelperFunctions.TopicMatch(context.TopicFilter.Topic, topicEntry))
                                                 ))
                                             {
                                                 bool match = false;
                                                 // The user must be named in every matching rule. The
                                                 // first matching rule that lacks the user refuses
                                                 // the subscription, and a rule with an empty allowed
                                                 // list refuses everyone.
                                                 foreach (string allowed in _topicSubscribeRestrictions[topicEntry])
                                                 {
                                                     if (allowed.Equals(user))
                                                     {
                                                         match = true;
                                                         break;
                                                     }
                                                 }
                                                 // Stops scanning at the first failing rule; later
                                                 // rules cannot override a refusal.
                                                 if (!match)
                                                 {
                                                     subscriptionAccepted = false;
                                                     break;
                                                 }
                                             }
                                         }
                                     }
                                     // Subscriptions that match no rule at all are accepted; the
                                     // ACL only restricts topics it names.
                                     if (!subscriptionAccepted)
                                     {
                                         OnDebug?.Invoke(new DebugEventArgs()
                                         {
                                             message =
                                                 $"Subscription refused - Client {context.ClientId} is not allowed for topic {context.TopicFilter.Topic}",
                                             verboseOnly = true
                                         });
                                         // A refused subscription does not reach
                                         // ClientSubscribedTopicHandler, so it stays out of both
                                         // subscription indexes.
                                         context.AcceptSubscription = false;
                                     }
                                     else
                                     {
                                         //-----------------------------------
                                         //Register accepted subscription

                                         if (!_subscriptionsByUser.ContainsKey(user))
                                         {
                                             // Records the accepted filter for the user, keyed by
                                             // user name. Duplicate filters are not added twice.
                                             _subscriptionsByUser.Add(user, new List<string>());
                                         }
                                         if (!_subscriptionsByUser[user].Contains(context.TopicFilter.Topic))
                                         {
                                             _subscriptionsByUser[user].Add(context.TopicFilter.Topic);
                                         }
                                         //-----------------------------------
                                     }
                                 }
                                 catch
                                 {
                                     // Any exception during the check refuses the subscription.
                                     context.AcceptSubscription = false;
                                 }
                             }
                         }
                     });


                // Runs for each publish before delivery. Checks apply in order: per-user hourly
                // quota, per-user topic limit, topic-base prefixing, publish ACL, component
                // message quota, and component topic limit. The refusals accumulate on
                // AcceptPublish, with no early return.
                optionsBuilder.WithApplicationMessageInterceptor(
                    delegate (MqttApplicationMessageInterceptorContext context)
                    {
                        // Publishes from the configured broker client ID skip statistics, quotas,
                        // prefixing and ACLs. They still reach the accounting after the checks.
                        if (!context.ClientId.Equals(config.ClientId))
                        {
                            // Counts received publishes and bytes before any check, so refused
                            // publishes are included.
                            _BrokerStatistics.messagesReceived++;
                            if (context.ApplicationMessage.Payload != null)
                            {
                                _BrokerStatistics.bytesReceived += context.ApplicationMessage.Payload.Length;
                            }

                            string userName = "";
                            int messages = -1;
                            if (context.ClientId != null)
                            {
                                //--------------------------------------------------
                                //Hole User-Namen, der zu geschriebener Quelle gehört
                                lock (_connectedClientUsers)
                                {
                                    // The user name comes from the validator's record for this
                                    // client ID, or is empty when none exists.
                                    userName = _connectedClientUsers.ContainsKey(context.ClientId) ? _connectedClientUsers[context.ClientId].User : "";
                                }
                                //--------------------------------------------------
                            }

                            //--------------------------------------------------
                            //Ermittle Eigenschaften des Nutzers

                            MqttUser user = null;
                            // -1 means no hourly limit for the user; users missing from
                            // _definedUsers skip all per-user checks because user stays null.
                            int Quota = -1;
                            // -1 means unlimited distinct topics, although topics are still
                            // recorded by CheckMaxTopics.
                            int MaxTopics = -1;

                            // Copies the user record and both limits in one locked read, so a
                            // concurrent UpdateUserList cannot mix old and new values.
                            lock (_definedUsersLock)
                            {
                                try
                                {
                                    if (_definedUsers.ContainsKey(userName))
                                    {
                                        user = _definedUsers[userName];
                                        Quota = _definedUsers[userName].Quota;
                                        MaxTopics = _definedUsers[userName].MaxTopics;
                                    }
                                }
                                catch
                                {
                                }
                            }
                            //--------------------------------------------------


                            if (user != null)
                            {
                                //--------------------------------------------------------------
                                //Analysiere Quota des Nutzers

                                int cnt = 0;


                                // cnt is the count before this publish. With Quota 3, the first
                                // three publishes see 0, 1 and 2 and pass, and the fourth sees 3
                                // and is refused. Refused publishes still increment the counter.
                                lock (_publishedMessagesPerUserCurrentHour)
                                {
                                    try
                                    {
                                        if (!_publishedMessagesPerUserCurrentHour.ContainsKey(userName))
                                        {
                                            _publishedMessagesPerUserCurrentHour.Add(userName, 0);
                                        }
                                        else
                                        {
                                            cnt = _publishedMessagesPerUserCurrentHour[userName];
                                        }

                                        //Last Will Request nicht mitzählen
                                        if (!context.ApplicationMessage.Topic.EndsWith("heartbeat"))
                                        {
                                            // Topics ending in "heartbeat" are not counted toward
                                            // the user's hourly quota.
                                            _publishedMessagesPerUserCurrentHour[userName]++;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }

                                // A user quota of -1 disables this check. Any other value,
                                // including 0, is compared.
                                if (Quota != -1)
                                {
                                    if (cnt >= Quota)
                                    {
                                        // Fires on each refused publish while the user is over
                                        // quota, not just the first.
                                        OnUserQuota?.Invoke(new UserQuotaEventArgs()
                                        {
                                            user = userName,
                                            blocked = true
                                        });

                                        OnDebug?.Invoke(new DebugEventArgs()
                                        {
                                            message = $"Publication refused for Client {context.ClientId}. The quota for user {userName} exceeded the limit of {Quota} publications per hour",
                                            verboseOnly = true
                                        });
                                        // Refusal is recorded but processing continues, so topic
                                        // counts and ACL debug messages can still be produced for
                                        // this message.
                                        context.AcceptPublish = false;
                                    }
                                }
                                //--------------------------------------------------------------


                                //--------------------------------------------------------------
                                //Analysiere ob aktuelle Anzahl an registrierten Topics überschritten wird
                                int topicCount;
                                bool countChanged;
                                List<string> topics;

                                // The topic is checked before any TopicBase prefix is applied
                                // below. The per-user topic list therefore holds topics as the
                                // client sent them.
                                bool validTopic = CheckMaxTopics(context.ApplicationMessage.Topic, user.Name, MaxTopics, out topicCount, out countChanged, out topics);

                                // Fires only when a new topic was admitted; the topics snapshot
                                // lists the user's known topics at that moment.
                                if (countChanged)
                                {
                                    OnTopicCount?.Invoke(new TopicCountArgs()
                                    {
                                        knownTopicsCount = topicCount,
                                        user = user.Name,
                                        topics = topics
                                    });
                                }

                                // Only limits of 0 or more refuse. For a MaxTopics of -2,
                                // CheckMaxTopics reports the topic as invalid, but nothing is
                                // refused here.
                                if ((MaxTopics > -1) && (!validTopic))
                                {
                                    // True only on the first refusal since the user's blocked flag
                                    // was last cleared. It limits OnTopicLimitReached to one call
                                    // per user per reset.
                                    bool newben = false;
                                    lock (_usersNewTopicsBlocked)
                                    {
                                        newben = !_usersNewTopicsBlocked.Contains(userName);
                                        if (!_usersNewTopicsBlocked.Contains(userName))
                                        {
                                            _usersNewTopicsBlocked.Add(userName);
                                        }
                                    }

                                    if (newben)
                                    {
                                        OnTopicLimitReached?.Invoke(new TopicLimitReachedEventArgs()
                                        {
                                            user = user.Name,
                                            limit = MaxTopics,
                                            limitReached = true
                                        });
                                    }
                                    // The debug message is raised on each refused publish, at
                                    // verbose level 2.
                                    OnDebug?.Invoke(new DebugEventArgs()
                                    {
                                        message = $"Publication refused - user quota exceeded (max {MaxTopics} different topics)",
                                        verboseOnly = true,
                                        verboseLevel = 2
                                    });
                                    context.AcceptPublish = false;
                                }
                                //--------------------------------------------------------------
                            }

                            //--------------------------------------------------------------
                            //Für User definierte Topic-Basis hinzufügen
                            if ((user != null) && (!string.IsNullOrEmpty(user.TopicBase)))
                            {
                                // Prefixes the user's TopicBase when the topic does not already
                                // start with it; for example base "site1" and topic "temp" give
                                // "site1/temp". The changed topic is what subscribers receive and
                                // what the later checks see.
                                if (!context.ApplicationMessage.Topic.StartsWith(user.TopicBase))
                                {
                                    context.ApplicationMessage.Topic = user.TopicBase + "/" + context.ApplicationMessage.Topic;
                                }
                            }
                            //--------------------------------------------------------------

                            #region ACL Publish Check
                            #region PublishCheck
                            //--------------------------------------------------------------
                            //Authorisation check
                            if (config.CheckAuthoriztation && _topicPublishRestrictions != null)
                            {
                                // Same locking reason as the subscribe check. Unlike that check,
                                // TopicMatch is called only with the rule pattern first and the
                                // concrete topic second.
                                lock (_aclLock)
                                {
                                    try
                                    {
                                        string restriction = "";
                                        bool topicMatch = true;

                                        // Here the admin comparison uses the user name from the
                                        // connection record, which is empty for anonymous clients.
                                        if (string.IsNullOrEmpty(config.AdminUser) || !userName.Equals(config.AdminUser))
                                        {
                                            foreach (string topicEntry in _topicPublishRestrictions.Keys)
                                            {
                                                // The first matching rule that does not list the
                                                // user refuses. Its pattern is kept in restriction
                                                // for the debug message.
                                                if ((HelperFunctions.TopicMatch(topicEntry, context.ApplicationMessage.Topic)))
                                                {
                                                    bool match = false;
                                                    foreach (string allowed in _topicPublishRestrictions[topicEntry])
                                                    {
                                                        if (allowed.Equals(userName))
                                                        {
                                                            match = true;
                                                            break;
                                                        }
                                                    }
                                                    if (!match)
                                                    {
                                                        restriction = topicEntry;
                                                        topicMatch = false;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        // Topics matching no rule are allowed, so the publish ACL
                                        // restricts only the patterns it names.
                                        if (!topicMatch)
                                        {
                                            OnDebug?.Invoke(new DebugEventArgs()
                                            {
                                                message =
                                                $"Publication refused - Client {context.ClientId} (user=\"{userName}\") is not allowed for topic {context.ApplicationMessage.Topic}. (Failed topic pattern = \"{restriction}\")",
                                                verboseOnly = true
                                            });
                                            context.AcceptPublish = false;
                                        }
                                    }
                                    catch
                                    {
                                        // An exception during the ACL check refuses the publish.
                                        context.AcceptPublish = false;
                                    }
                                }
                            }
                            //--------------------------------------------------------------
                            #endregion PublishCheck
                            #endregion ACL Publish Check

                            if (_maxMessagesPerHour >= 0)
                            {
                                // Compares the accepted count before this message. With a limit of
                                // 100, after 100 counted publishes the next one is refused, until
                                // the hourly reset zeroes the counter.
                                if (_messageCount >= _maxMessagesPerHour)
                                {

                                    // Reported under the component user key, separate from
                                    // per-user quota events.
                                    OnUserQuota?.Invoke(new UserQuotaEventArgs()
                                    {
                                        user = MiscValues.COMPONENT_USER,
                                        blocked = true
                                    });
                                    OnDebug?.Invoke(new DebugEventArgs()
                                    {
                                        message = $"Publication refused - component quoata exceeded ({_messageCount} > {_maxMessagesPerHour})",
                                        verboseOnly = true
                                    });
                                    context.AcceptPublish = false;
                                }
                            }

                            //--------------------------------------------------------------
                            //Analysiere ob globale aktuelle Anzahl an registrierten Topics überschritten wird
                            if (_maxNumberOfTopics >= 0)
                            {
                                int topicCount;
                                bool countChanged;
                                List<string> topics;

                                // The component-wide topic limit shares CheckMaxTopics with the
                                // per-user limit, under the COMPONENT_USER key. It sees the topic
                                // after TopicBase prefixing.
                                bool validTopic = CheckMaxTopics(context.ApplicationMessage.Topic, MiscValues.COMPONENT_USER, _maxNumberOfTopics, out topicCount, out countChanged, out topics);

                                if (countChanged)
                                {
                                    OnTopicCount?.Invoke(new TopicCountArgs()
                                    {
                                        knownTopicsCount = topicCount,
                                        user = MiscValues.COMPONENT_USER,
                                        topics = topics
                                    });
                                }

                                // Unlike the per-user path, OnTopicLimitReached fires on each
                                // refused publish here, because there is no blocked-list guard.
                                if (!validTopic)
                                {

                                    OnTopicLimitReached?.Invoke(new TopicLimitReachedEventArgs()
                                    {
                                        limit = _maxNumberOfTopics,
                                        limitReached = true
                                    });
                                    OnDebug?.Invoke(new DebugEventArgs()
                                    {
                                        message = $"Publication refused - component quoata exceeded (max {_maxNumberOfTopics} different topics)",
                                        verboseOnly = true
                                    });
                                    context.AcceptPublish = false;
                                }
                            }
                            //--------------------------------------------------------------
                        }

                        // Reached for every publish, including the broker client's own. Counting
                        // happens only when no earlier check refused the message.
                        if (context.AcceptPublish)
                        {
                            if ((!context.ApplicationMessage.Topic.EndsWith("heartbeat")) &&
                                (!context.ApplicationMessage.Topic.StartsWith("$SYS")))
                            {
                                // Heartbeat topics and $SYS statistics do not count toward the
                                // component hourly quota.
                                _messageCount++;
                            }


                            // Estimates fan-out for the statistics by summing subscriber counts of
                            // each subscribed filter that matches the topic.
                            if (_publishSysMessages)
                            {
                                lock (_subscribedTopicsAndSubscribingClients)
                                {
                                    try
                                    {
                                        foreach (string topicEntry in _subscribedTopicsAndSubscribingClients.Keys)
                                        {
                                            if ((HelperFunctions.TopicMatch(topicEntry, context.ApplicationMessage.Topic, false)))
                                            {
                                                // A client with two matching filters is counted
                                                // twice, so messagesSent can exceed the actual
                                                // deliveries.
                                                _BrokerStatistics.messagesSent += _subscribedTopicsAndSubscribingClients[topicEntry].Count;
                                                // A null payload throws on Length, and the catch
                                                // then ends the tally for this message.
                                                _BrokerStatistics.bytesSent += _subscribedTopicsAndSubscribingClients[topicEntry].Count * context.ApplicationMessage.Payload.Length;
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Counts every refused publish once, however many checks refused it.
                            _BrokerStatistics.messagesDroped++;
                        }
                    });


                // Persistent sessions are enabled only when configured; otherwise MQTTnet's
                // default applies.
                if (config.AllowPersistantSessions)
                {
                    optionsBuilder.WithPersistentSessions();
                }


                // The plain endpoint is enabled first, then bound to the configured IP and port. A
                // bad IP or non-positive port only clears the result flag; the endpoint stays
                // enabled with its default binding.
                if (config.UnencryptedEndpointEnabled)
                {
                    optionsBuilder.WithDefaultEndpoint();

                    IPAddress ipaddress;
                    // An unparsable address leaves MQTTnet's default bound address in place.
                    if (IPAddress.TryParse(config.UnencryptedEndpointIp, out ipaddress))
                    {
                        optionsBuilder.WithDefaultEndpointBoundIPAddress(ipaddress);
                    }
                    else
                    {
                        unencryptedEndpointOk = false;
                        OnDebug?.Invoke(new DebugEventArgs()
                        {
                            message = $"Error parsing unecnryptied endpoint ip: {config.UnencryptedEndpointIp}",
                            verboseOnly = false
                        });
                    }


                    // A port of 0 or less keeps the default port and reports the endpoint as not
                    // ok.
                    if (config.UnencryptedEndpointPort > 0)
                    {
                        optionsBuilder.WithDefaultEndpointPort(config.UnencryptedEndpointPort);
                    }
                    else
                    {
                        unencryptedEndpointOk = false;
                        OnDebug?.Invoke(new DebugEventArgs()
                        {
                            message = $"Error parsing unecnryptied endpoint port: {config.UnencryptedEndpointPort}",
                            verboseOnly = false
                        });
                    }


                }
                else
                {
                    // Explicitly disables the plain endpoint when unencrypted access is off.
                    optionsBuilder.WithoutDefaultEndpoint();
                }


                // TLS is configured only if the certificate file exists. File.Exists returns false
                // for a null or empty path, so that case reports the file as missing.
                if (config.EncryptedEndpointEnabled)
                {
                    if (File.Exists(_certificatePath))
                    {
                        // Restricts the encrypted endpoint to TLS 1.2.
                        optionsBuilder.WithEncryptedEndpoint().WithEncryptionSslProtocol(SslProtocols.Tls12);

                        if (!string.IsNullOrEmpty(_certificatePath))
                        {
                            // The certificate is passed as the raw file bytes; ReadCertificate
                            // throws if the path or file is missing, which the outer catch
                            // handles.
                            optionsBuilder.WithEncryptionCertificate(ReadCertificate());
                        }
                        else
                        {
                            encryptedEndpointOk = false;

                            OnDebug?.Invoke(new DebugEventArgs()
                            {
                                message = $"Certificate file path is empty.",
                                verboseOnly = false
                            });
                        }



                        IPAddress ipaddress;
                        // As with the plain endpoint, a bad IP or port only clears
                        // encryptedEndpointOk; the encrypted endpoint stays enabled on the
                        // builder.
                        if (IPAddress.TryParse(config.EncryptedEndpointIp, out ipaddress))
                        {
                            optionsBuilder.WithEncryptedEndpointBoundIPAddress(ipaddress);
                        }
                        else
                        {
                            encryptedEndpointOk = false;
                            OnDebug?.Invoke(new DebugEventArgs()
                            {
                                message = $"Error parsing ecnryptied endpoint ip: {config.EncryptedEndpointIp}",
                                verboseOnly = false
                            });
                        }


                        if (config.EncryptedEndpointPort > 0)
                        {
                            optionsBuilder.WithEncryptedEndpointPort(config.EncryptedEndpointPort);
                        }
                        else
                        {
                            encryptedEndpointOk = false;
                            OnDebug?.Invoke(new DebugEventArgs()
                            {
                                message = $"Error parsing ecnryptied endpoint port: {config.EncryptedEndpointPort}",
                                verboseOnly = false
                            });
                        }
                    }
                    else
                    {
                        // Without a certificate file, the encrypted endpoint is neither enabled
                        // nor explicitly disabled here, and it is reported as not ok.
                        encryptedEndpointOk = false;
                        OnDebug?.Invoke(new DebugEventArgs()
                        {
                            message = $"Certificate file is missing: {_certificatePath}",
                            verboseOnly = false
                        });
                    }

                }
                else
                {
                    // Explicitly disables the TLS endpoint when it is not wanted.
                    optionsBuilder.WithoutEncryptedEndpoint();
                }


                // The server starts if at least one endpoint passed its checks. For example, a
                // good plain endpoint with a missing certificate still starts, and
                // encryptedEndpointOk is false.
                if (encryptedEndpointOk || unencryptedEndpointOk)
                {
                    try
                    {
                        var options = optionsBuilder.Build();
                        // Blocks until MQTTnet has started; the started handler fires during this
                        // call.
                        _mqttServer.StartAsync(options).GetAwaiter().GetResult();
                    }
                    catch (Exception exc)
                    {
                        // A start failure clears both result flags and reports the server as not
                        // running.
                        unencryptedEndpointOk = encryptedEndpointOk = false;
                        OnDebug?.Invoke(new DebugEventArgs()
                        {
                            message = $"Connect() failed: {exc.Message}",
                            verboseOnly = false
                        });
                        OnServerStateChanged?.Invoke(new ServerStateChangedEventArgs()
                        {
                            running = false
                        });
                    }
                }
                else
                {
                    // With neither endpoint usable, the server is not started and the host is told
                    // it is not running. The timer started above keeps running.
                    unencryptedEndpointOk = encryptedEndpointOk = false;
                    OnDebug?.Invoke(new DebugEventArgs()
                    {
                        message = $"Configuration() failed.",
                        verboseOnly = false
                    });
                    OnServerStateChanged?.Invoke(new ServerStateChangedEventArgs()
                    {
                        running = false
                    });
                }
            }
            catch (Exception ex)
            {
                // Any failure while building options, including a null server, lands here and
                // reports both endpoints as failed.
                unencryptedEndpointOk = encryptedEndpointOk = false;
                SimpleTrace.Error($"MQTT ConnectAsync Exception: {ex.Message}");
            }

        }

        /// <summary>
        /// Returns true when the topic is already known or was just admitted. A new topic is
        /// admitted while the known count is below the limit, or when the limit is -1. With limit 2
        /// and known {a,b}: publishing a gives true with cnt 2, publishing c gives false with cnt
        /// 2.
        /// </summary>
        private bool CheckMaxTopics(string topic, string user, int maxNumberOfTopics, out int cnt, out bool countChanged, out List<string> userTopics)
        {
            // Empty unless a topic is admitted, so callers get a list only together with
            // countChanged true.
            userTopics = new List<string>();
            countChanged = false;
            bool Ok = false;

            cnt = 0;
            lock (_publishedTopicsPerUser)
            {
                try
                {
                    if (!_publishedTopicsPerUser.ContainsKey(user))
                    {
                        _publishedTopicsPerUser.Add(user, new Dictionary<string, int>());
                    }

                    // Count before any addition; it is incremented below when the topic is added,
                    // so cnt reports the size after the change.
                    cnt = _publishedTopicsPerUser[user].Count;
                    Ok = _publishedTopicsPerUser[user].ContainsKey(topic);

                    // Limits other than -1 are compared directly. A negative limit other than -1
                    // therefore admits no new topic.
                    if ((!Ok) && ((cnt < maxNumberOfTopics) || (maxNumberOfTopics == -1)))
                    {
                        _publishedTopicsPerUser[user].Add(topic, 0);
                        countChanged = true;
                        Ok = true;
                        cnt++;

                        // Snapshot copy of the topic names, safe to hand to OnTopicCount outside
                        // the lock.
                        userTopics = _publishedTopicsPerUser[user].Keys.ToList();
                    }

                    // Counts publishes per known topic, including publishes that a later check in
                    // the interceptor refuses.
                    if (Ok)
                    {
                        _publishedTopicsPerUser[user][topic]++;
                    }

                }
                catch
                {
                }
            }
            // If the user key or topic dictionary throws, the catch leaves Ok as it was, and the
            // topic counts as not admitted if that happened before admission.
            return Ok;
        }

        /// <summary>
        /// Returns the internal dictionary itself, not a copy. Changes by the interceptor show
        /// through, and caller edits affect the limit checks.
        /// </summary>
        public Dictionary<string, Dictionary<string, int>> GetUserTopics()
        {
            return _publishedTopicsPerUser;
        }

        /// <summary>
        /// Also returns the live forward subscription index that the handlers modify under their
        /// locks.
        /// </summary>
        public Dictionary<string, List<string>> GetClientSubscriptions()
        {
            return _clientsAndSubscribedTopics;
        }

        /// <summary>
        /// Builds a fresh map from user name to currently connected client IDs. Clients without a
        /// login are grouped under the empty user name.
        /// </summary>
        public Dictionary<string, List<string>> GetUserClients()
        {
            Dictionary<string, List<string>> ret = new Dictionary<string, List<string>>();

            lock (_connectedClientUsers)
            {
                try
                {
                    foreach (string client in _connectedClientUsers.Keys)
                    {
                        // Disconnected clients keep their record, but the Connected flag excludes
                        // them here.
                        if (_connectedClientUsers[client].Connected)
                        {
                            string user = _connectedClientUsers[client].User;

                            if (!ret.ContainsKey(user))
                            {
                                ret.Add(user, new List<string>());
                            }
                            ret[user].Add(client);
                        }
                    }
                }
                catch
                {
                }
            }

            return ret;
        }

        /// <summary>
        /// Restarts cleanly if called again by Start: the old timer is detached and dropped before
        /// a new one is created.
        /// </summary>
        private void StartMinuteTimer()
        {
            if (_minuteTimer != null)
            {
                StopMinuteTimer();
            }

            _minuteTimer = new System.Timers.Timer();

            _minuteTimer.Elapsed += _timer_Elapsed;

            // A 5-second interval bounds how late the hourly reset and the per-minute $SYS
            // publishing can be, to about five seconds.
            _minuteTimer.Interval = 5000;
            _minuteTimer.Start();
        }

        /// <summary>
        /// Detaches the handler before dropping the timer. A tick already running may still
        /// complete.
        /// </summary>
        private void StopMinuteTimer()
        {
            if (_minuteTimer != null)
            {
                _minuteTimer.Stop();
                _minuteTimer.Elapsed -= _timer_Elapsed;
                _minuteTimer = null;
            }
        }

        /// <summary>
        /// Runs on a timer thread. It resets hourly quotas on an hour change, then, if $SYS
        /// publishing is on, refreshes stats each tick and publishes them once per new minute.
        /// </summary>
        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Detects the hour change by comparing hour numbers. A tick at 14:00:03 after lastHour
            // 13 resets all user quotas and the component counter.
            if (DateTime.Now.Hour != lastHour)
            {
                ResetUserQuotas(true);
            }

            // Updated after the check, so the reset happens once per hour change.
            lastHour = DateTime.Now.Hour;

            // After Close nulls the server, stats and $SYS messages stop, while the quota reset
            // above still runs if a tick arrives.
            if (_mqttServer != null)
            {
                if (_publishSysMessages)
                {
                    // Refreshes counts every 5 seconds and pushes the shared statistics object to
                    // OnBrokerStats.
                    UpdateBrokerStats();

                    OnBrokerStats?.Invoke(new BrokerStatsReceivedArgs()
                    {
                        stats = _BrokerStatistics
                    });

                    // Publishes at most once per distinct minute value. A tick within the same
                    // minute skips publishing.
                    if (lastMinute != DateTime.Now.Minute)
                    {
                        lastMinute = DateTime.Now.Minute;

                        // Each statistic is published as UTF-8 text, retained, at QoS 0. The
                        // returned tasks are not awaited; Publish reports its own failures through
                        // OnDebug. $SYS topics are excluded from _messageCount.
                        Publish("$SYS/broker/load/bytes/received", System.Text.Encoding.UTF8.GetBytes(_BrokerStatistics.bytesReceived.ToString()), MqttQualityOfServiceLevel.AtMostOnce, true);
                        Publish("$SYS/broker/load/bytes/sent", System.Text.Encoding.UTF8.GetBytes(_BrokerStatistics.bytesSent.ToString()), MqttQualityOfServiceLevel.AtMostOnce, true);
                        Publish("$SYS/broker/clients/connected", System.Text.Encoding.UTF8.GetBytes(_BrokerStatistics.clientsConnected.ToString()), MqttQualityOfServiceLevel.AtMostOnce, true);
                        Publish("$SYS/broker/clients/maximum", System.Text.Encoding.UTF8.GetBytes(_BrokerStatistics.clientsMaximum.ToString()), MqttQualityOfServiceLevel.AtMostOnce, true);
                        Publish("$SYS/broker/messages/publish/received", System.Text.Encoding.UTF8.GetBytes(_BrokerStatistics.messagesReceived.ToString()), MqttQualityOfServiceLevel.AtMostOnce, true);
                        Publish("$SYS/broker/messages/publish/sent", System.Text.Encoding.UTF8.GetBytes(_BrokerStatistics.messagesSent.ToString()), MqttQualityOfServiceLevel.AtMostOnce, true);
                        Publish("$SYS/broker/messages/publish/dropped", System.Text.Encoding.UTF8.GetBytes(_BrokerStatistics.messagesDroped.ToString()), MqttQualityOfServiceLevel.AtMostOnce, true);
                        Publish("$SYS/broker/messages/retained/count", System.Text.Encoding.UTF8.GetBytes(_BrokerStatistics.retainedCount.ToString()), MqttQualityOfServiceLevel.AtMostOnce, true);
                        Publish("$SYS/broker/subscriptions/count", System.Text.Encoding.UTF8.GetBytes(_BrokerStatistics.subscriptionCount.ToString()), MqttQualityOfServiceLevel.AtMostOnce, true);
                        Publish("$SYS/broker/time", System.Text.Encoding.UTF8.GetBytes(_BrokerStatistics.time), MqttQualityOfServiceLevel.AtMostOnce, true);
                        Publish("$SYS/broker/uptime", System.Text.Encoding.UTF8.GetBytes(_BrokerStatistics.uptime.ToString()), MqttQualityOfServiceLevel.AtMostOnce, true);
                        Publish("$SYS/broker/version", System.Text.Encoding.UTF8.GetBytes(_BrokerStatistics.version), MqttQualityOfServiceLevel.AtMostOnce, true);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the derived fields from the live indexes and the server, then returns the shared
        /// statistics object, not a copy.
        /// </summary>
        public BrokerStatistics UpdateBrokerStats()
        {
            lock (_subscribedTopicsAndSubscribingClients)
            {
                // Distinct filters, not the per-client total, are published as the subscription
                // count.
                _BrokerStatistics.subscriptionCount = _subscribedTopicsAndSubscribingClients.Count;
            }
            lock (_clientsAndSubscribedTopics)
            {
                // Clients are counted from the subscription index, so a client that was refused
                // entry never appears.
                _BrokerStatistics.clientsConnected = _clientsAndSubscribedTopics.Count;
            }

            // Keeps the highest client count seen since construction.
            if (_BrokerStatistics.clientsMaximum < _BrokerStatistics.clientsConnected)
            {
                _BrokerStatistics.clientsMaximum = _BrokerStatistics.clientsConnected;
            }

            // Queries the server synchronously, which blocks the calling thread until the retained
            // messages are listed.
            _BrokerStatistics.retainedCount = GetRetainedMessagesCount();
            _BrokerStatistics.time = DateTime.Now.ToString("HH:mm:ss");
            _BrokerStatistics.uptime = 0;

            // A stopped server has _startTicks 0, so uptime stays at the 0 set just above.
            if (_startTicks != 0)
            {
                // Tick difference in milliseconds divided by 1000, truncated to whole seconds.
                _BrokerStatistics.uptime = (Environment.TickCount - _startTicks) / 1000;
            }

            // Reports this library's assembly version, not the host application's.
            _BrokerStatistics.version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

            return _BrokerStatistics;
        }

        /// <summary>
        /// Returns 0 when the server is null or the query fails, because the exception is swallowed
        /// and the list stays empty.
        /// </summary>
        public int GetRetainedMessagesCount()
        {
            List<MqttApplicationMessage> msgs = new List<MqttApplicationMessage>();
            try
            {
                msgs = _mqttServer.GetRetainedApplicationMessagesAsync().GetAwaiter().GetResult().ToList();
            }
            catch (Exception exc)
            {
            }

            // The list is initialised empty, so this returns its count, which is 0 if the query
            // failed.
            if (msgs != null)
            {
                return msgs.Count;
            }
            return 0;
        }

        /// <summary>
        /// Returns an empty list when the server is null or the query fails, so callers cannot tell
        /// failure from no retained messages.
        /// </summary>
        public List<MqttApplicationMessage> GetRetainedMessages()
        {
            List<MqttApplicationMessage> msgs = new List<MqttApplicationMessage>();
            try
            {
                msgs = _mqttServer.GetRetainedApplicationMessagesAsync().GetAwaiter().GetResult().ToList();
            }
            catch (Exception exc)
            {
            }
            return msgs;
        }

        /// <summary>
        /// Throws FileNotFoundException for a blank path or a missing file. Otherwise it returns
        /// the file's bytes as loaded by Start for the TLS endpoint.
        /// </summary>
        public byte[] ReadCertificate()
        {
            // IsNullOrWhiteSpace also covers null and empty strings, so a path of only spaces is
            // rejected as unset.
            if (string.IsNullOrEmpty(_certificatePath)
                || string.IsNullOrWhiteSpace(_certificatePath))
            {
                throw new FileNotFoundException("No path set");
            }

            // Checked separately so the exception message names the missing path.
            if (!File.Exists(_certificatePath))
            {
                throw new FileNotFoundException($"Could not find Certificate in path: {_certificatePath}");
            }

            return File.ReadAllBytes(_certificatePath);
        }


        /// <summary>
        /// Publishes from the broker itself. Errors are reported through OnDebug and never
        /// rethrown, so callers may ignore the returned task.
        /// </summary>
        public async Task Publish(string topic, byte[] payload, MqttQualityOfServiceLevel qos, bool retain)
        {
            try
            {
                MqttApplicationMessage message = new MqttApplicationMessageBuilder()
                    .WithTopic(topic)
                    .WithPayload(payload)
                    .WithRetainFlag(retain)
                    .Build();

                // QoS is set on the built message rather than through the builder.
                message.QualityOfServiceLevel = qos;

                await _mqttServer.PublishAsync(message);
            }
            catch (Exception exc)
            {
                // A null _mqttServer after Close also ends here as a failed publish.
                OnDebug?.Invoke(new DebugEventArgs()
                {
                    message = $"Publish() failed: {exc.Message}",
                    verboseOnly = false
                });
            }
        }

        /// <summary>
        /// Clears the JSON retained-message file when storage was configured. Returns false with
        /// "Storage is null." when no retained file was given.
        /// </summary>
        public bool ClearRetainStorage(out string error)
        {
            bool Ok = false;
            error = "";

            // Result and error text come straight from the storage's Clear call.
            if (_storage != null)
            {
                Ok = _storage.Clear(out error);
            }
            else
            {
                error = "Storage is null.";
            }

            return Ok;
        }

        /// <summary>
        /// Unblocks all users: sends the all-users reset callbacks, clears the hourly per-user
        /// counts and the blocked list, and zeroes the component count when called for an hour
        /// change.
        /// </summary>
        public void ResetUserQuotas(bool hourEllapsed)
        {
            lock (_publishedMessagesPerUserCurrentHour)
            {
                try
                {
                    // Callbacks fire before the tables are cleared, while the quota lock is held,
                    // so a publish cannot slip in between.
                    OnUserQuota?.Invoke(new UserQuotaEventArgs()
                    {
                        user = MiscValues.ALL_USERS,
                        blocked = false
                    });
                    OnTopicLimitReached?.Invoke(new TopicLimitReachedEventArgs()
                    {
                        user = MiscValues.ALL_USERS,
                        limitReached = false
                    });

                    OnTopicCount?.Invoke(new TopicCountArgs()
                    {
                        user = MiscValues.ALL_USERS,
                        knownTopicsCount = 0
                    });

                    // Known topic lists in _publishedTopicsPerUser are not cleared here;
                    // ResetKnownTopics does that.
                    _publishedMessagesPerUserCurrentHour.Clear();


                    // Lock order is the quota table then the blocked list, the same order
                    // ResetUserQuota uses.
                    lock (_usersNewTopicsBlocked)
                    {
                        _usersNewTopicsBlocked.Clear();
                    }
                }
                catch
                {
                }
            }
            // The component message counter is reset only on the hourly path; a manual call with
            // false leaves it unchanged.
            if (hourEllapsed)
            {
                _messageCount = 0;
            }
        }

        /// <summary>
        /// Resets one user: sends the reset callbacks for that name, zeroes its hourly count, and
        /// removes it from the blocked list so the next topic-limit hit is reported again.
        /// </summary>
        public void ResetUserQuota(string user)
        {
            lock (_publishedMessagesPerUserCurrentHour)
            {

                try
                {
                    OnUserQuota?.Invoke(new UserQuotaEventArgs()
                    {
                        user = user,
                        blocked = false
                    });

                    OnTopicLimitReached?.Invoke(new TopicLimitReachedEventArgs()
                    {
                        limitReached = false,
                        user = user
                    });

                    OnTopicCount?.Invoke(new TopicCountArgs()
                    {
                        user = user,
                        knownTopicsCount = 0
                    });

                    // Users with no entry yet are left alone; their first publish creates the
                    // entry at 0.
                    if (_publishedMessagesPerUserCurrentHour.ContainsKey(user))
                    {
                        _publishedMessagesPerUserCurrentHour[user] = 0;
                    }
                }
                catch
                {
                }
                // Runs outside the try, still under the quota lock, so the unblock happens even if
                // a callback threw.
                lock (_usersNewTopicsBlocked)
                {
                    if (_usersNewTopicsBlocked.Contains(user))
                    {
                        _usersNewTopicsBlocked.Remove(user);
                    }
                }
            }
        }


        /// <summary>
        ///Setzt die Topic Limitierung zurück.
        ///</summary>
        ///<param name="component">
        ///Globales Limit auf Komponentenseite
        ///</param>
        public void ResetKnownTopics(bool component)
        {
            // With true, clears only the component-wide topic list; with false, clears every
            // user's list except the component's. Keys are kept, so the users stay known with
            // empty lists.
            lock (_publishedTopicsPerUser)
            {
                try
                {
                    // The component list is cleared only if a component-limited publish created
                    // it.
                    if (component)
                    {
                        if (_publishedTopicsPerUser.ContainsKey(MiscValues.COMPONENT_USER))
                        {
                            _publishedTopicsPerUser[MiscValues.COMPONENT_USER].Clear();
                        }
                    }
                    else
                    {
                        // Iterating Keys while clearing inner dictionaries is allowed, because the
                        // outer dictionary itself is not modified.
                        foreach (string user in _publishedTopicsPerUser.Keys)
                        {
                            if (!user.Equals(MiscValues.COMPONENT_USER))
                            {
                                _publishedTopicsPerUser[user].Clear();
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        ///Setzt die Topic Limitierung zurück.
        ///</summary>
        ///<param name="user">
        ///Welcher User zurückgesetzt wird
        ///</param>
        public void ResetKnownTopics(string user)
        {
            // Clears one user's known topics so that user can publish new topics up to the limit
            // again. Unknown names do nothing.
            lock (_publishedTopicsPerUser)
            {
                try
                {
                    if (_publishedTopicsPerUser.ContainsKey(user))
                    {
                        _publishedTopicsPerUser[user].Clear();
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Replaces the user table used by the validator and the publish interceptor. Existing
        /// connections keep their recorded user, and the new table applies from the next lookup.
        /// </summary>
        public void UpdateUserList(Dictionary<string, MqttUser> users)
        {
            lock (_definedUsersLock)
            {
                try
                {
                    // Passing null makes later lookups throw inside their try blocks. All users
                    // then count as undefined, so user logins are refused and per-user limits are
                    // skipped.
                    _definedUsers = users;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Replaces both ACL dictionaries. Passing null for one disables that check from the next
        /// subscription or publish.
        /// </summary>
        public void UpdateAcl(Dictionary<string, List<string>> topicRestrictionsSubscribe, Dictionary<string, List<string>> topicRestrictionsPublish)
        {
            // Each swap takes _aclLock separately, so a check may briefly see the new subscribe
            // rules with the old publish rules.
            lock (_aclLock)
            {
                try
                {
                    _topicSubscribeRestrictions = topicRestrictionsSubscribe;
                }
                catch { }
            }
            lock (_aclLock)
            {
                try
                {
                    _topicPublishRestrictions = topicRestrictionsPublish;
                }
                catch { }
            }
        }

        /// <summary>
        /// Mirrors the message-received lambda set in the constructor, reading user and hourly
        /// count under their locks before invoking OnMessage.
        /// </summary>
        private void _mqttServer_ApplicationMessageReceivedHandler(MqttApplicationMessageReceivedEventArgs e)
        {
            string user = "";
            int count = -1;

            // Without a client ID, the user stays empty and the count stays -1, as in the lambda
            // version.
            if (e.ClientId != null)
            {
                lock (_connectedClientUsers)
                {
                    try
                    {
                        if (_connectedClientUsers.ContainsKey(e.ClientId))
                        {
                            user = _connectedClientUsers[e.ClientId].User;
                        }
                    }
                    catch
                    {
                    }
                }
                // Adds a 0 entry for users not seen this hour, so the reported count is never
                // missing for a known client.
                lock (_publishedMessagesPerUserCurrentHour)
                {
                    try
                    {
                        if (!_publishedMessagesPerUserCurrentHour.ContainsKey(user))
                        {
                            _publishedMessagesPerUserCurrentHour.Add(user, 0);
                        }
                        count = _publishedMessagesPerUserCurrentHour[user];
                    }
                    catch
                    {
                    }
                }
            }


            // Payload null still produces an empty PayloadString through the empty-array fallback.
            OnMessage?.Invoke(new MessageReceivedArgs()
            {
                ClientId = e.ClientId,
                Payload = e.ApplicationMessage.Payload,
                PayloadString = Encoding.UTF8.GetString(e.ApplicationMessage.Payload ?? new byte[0]),
                Qos = (byte)e.ApplicationMessage.QualityOfServiceLevel,
                Retain = e.ApplicationMessage.Retain,
                Topic = e.ApplicationMessage.Topic,
                User = user,
                MessageCountPerHourUser = count,
                MessageCountPerHourComponent = _messageCount
            });
        }

        /// <summary>
        /// Mirrors the client-connected lambda: adds the client to the forward index under
        /// connectionChangedLock and reports the new count.
        /// </summary>
        private void _mqttServer_ClientConnectedHandler(MqttServerClientConnectedEventArgs e)
        {
            OnDebug?.Invoke(new DebugEventArgs()
            {
                message = $"ClientConnectedHandler()",
                verboseOnly = false
            });

            // Uses the same lock as the disconnect method and the disconnect lambda, so connect
            // and disconnect counts stay ordered.
            lock (connectionChangedLock)
            {
                try
                {
                    int clientCount = 0;
                    lock (_clientsAndSubscribedTopics)
                    {
                        // A client already present, for example added by an early subscription,
                        // keeps its filter list.
                        if (!_clientsAndSubscribedTopics.ContainsKey(e.ClientId))
                        {
                            _clientsAndSubscribedTopics.Add(e.ClientId, new List<string>());
                        }
                        else
                        {
                            OnDebug?.Invoke(new DebugEventArgs()
                            {
                                message = $"New connected client {e.ClientId} was already in the client list.",
                                verboseOnly = false
                            });
                        }
                        clientCount = _clientsAndSubscribedTopics.Count;
                    }

                    OnConnectionChanged?.Invoke(new ConnectionChangedEventArgs()
                    {
                        clientId = e.ClientId,
                        connected = true,
                        clientCount = clientCount
                    });
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Mirrors the disconnect lambda: marks the user record disconnected, removes the client
        /// from both indexes, and reports the remaining counts.
        /// </summary>
        private void _mqttServer_ClientDisconnectedHandler(MqttServerClientDisconnectedEventArgs e)
        {
            lock (connectionChangedLock)
            {
                try
                {
                    // The user record is kept so the client ID still maps to a user; only
                    // Connected changes.
                    lock (_connectedClientUsers)
                    {
                        if (_connectedClientUsers.ContainsKey(e.ClientId))
                        {
                            _connectedClientUsers[e.ClientId].Connected = false;
                        }
                    }

                    int clientCount = 0;
                    uint subscriptionCount = 0;
                    uint uniqueSubscriptionCount = 0;
                    List<string> subscribedTopics = new List<string>();

                    // Captures the client's filters before removing its entry; they drive the
                    // reverse-index cleanup below.
                    lock (_clientsAndSubscribedTopics)
                    {
                        try
                        {
                            if (_clientsAndSubscribedTopics.ContainsKey(e.ClientId))
                            {
                                subscribedTopics = _clientsAndSubscribedTopics[e.ClientId];   // List of topics subscribed by this client.
                                _clientsAndSubscribedTopics.Remove(e.ClientId);
                            }
                            else
                            {
                                OnDebug?.Invoke(new DebugEventArgs()
                                {
                                    message = $"Disconnected client {e.ClientId} was not in the client list.",
                                    verboseOnly = false
                                });
                            }

                            clientCount = _clientsAndSubscribedTopics.Count;

                            // Total over the clients that remain after removal.
                            foreach (var key in _clientsAndSubscribedTopics.Values)
                            {
                                subscriptionCount += (uint)key.Count();
                            }
                        }
                        catch { }
                    }

                    // Drops this client from each of its filters and deletes filters left empty.
                    // For example, if the client held {x} alone, x disappears and the unique count
                    // drops by one.
                    lock (_subscribedTopicsAndSubscribingClients)
                    {
                        try
                        {
                            // Iterates the captured list, which has already left the forward
                            // index, so no other handler modifies it here.
                            foreach (string topic in subscribedTopics)
                            {
                                if (_subscribedTopicsAndSubscribingClients.ContainsKey(topic) && _subscribedTopicsAndSubscribingClients[topic].Contains(e.ClientId))
                                {
                                    _subscribedTopicsAndSubscribingClients[topic].Remove(e.ClientId);
                                    if (_subscribedTopicsAndSubscribingClients[topic].Count == 0)
                                    {
                                        _subscribedTopicsAndSubscribingClients.Remove(topic);
                                    }
                                }
                            }

                            uniqueSubscriptionCount = (uint)_subscribedTopicsAndSubscribingClients.Count;
                        }
                        catch { }
                    }

                    // Reports the disconnect with the counts gathered under the two locks above.
                    OnConnectionChanged?.Invoke(new ConnectionChangedEventArgs()
                    {
                        clientId = e.ClientId,
                        connected = false,
                        clientCount = clientCount,
                        subscriptionCount = subscriptionCount,
                        uniqueSubscriptionCount = uniqueSubscriptionCount
                    });
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Mirrors the subscribe lambda: adds the filter to both indexes without duplicates, then
        /// reports the total and unique counts.
        /// </summary>
        private void _mqttServer_ClientSubscribedTopicHandler(MqttServerClientSubscribedTopicEventArgs e)
        {
            uint subscriptionCount = 0;
            uint uniqueSubscriptionCount = 0;

            lock (_clientsAndSubscribedTopics)
            {
                try
                {
                    // A duplicate filter for the same client is reported through OnDebug and not
                    // added again.
                    if (_clientsAndSubscribedTopics.ContainsKey(e.ClientId))
                    {
                        if (!_clientsAndSubscribedTopics[e.ClientId].Contains(e.TopicFilter.Topic))
                        {
                            _clientsAndSubscribedTopics[e.ClientId].Add(e.TopicFilter.Topic);
                        }
                        else
                        {
                            OnDebug?.Invoke(new DebugEventArgs()
                            {
                                message = $"Subscription received for topic {e.TopicFilter.Topic} from client {e.ClientId}. Topic already subscribed. Do not update client list.",
                                verboseOnly = false
                            });
                        }
                    }
                    else
                    {
                        OnDebug?.Invoke(new DebugEventArgs()
                        {
                            message = $"Subscription received from client {e.ClientId} which is not in the connection list.",
                            verboseOnly = false
                        });
                        // Creates the client entry if the subscription arrived before the connect
                        // bookkeeping.
                        _clientsAndSubscribedTopics.Add(e.ClientId, (new List<string>() { e.TopicFilter.Topic }));

                    }

                    foreach (var key in _clientsAndSubscribedTopics.Values)
                    {
                        subscriptionCount += (uint)key.Count();
                    }
                }
                catch { }
            }

            lock (_subscribedTopicsAndSubscribingClients)
            {
                try
                {
                    // Creates the filter's subscriber list on first use, then adds this client
                    // once.
                    if (!_subscribedTopicsAndSubscribingClients.ContainsKey(e.TopicFilter.Topic))
                    {
                        _subscribedTopicsAndSubscribingClients.Add(e.TopicFilter.Topic, new List<string>());
                    }

                    if (!_subscribedTopicsAndSubscribingClients[e.TopicFilter.Topic].Contains(e.ClientId))
                    {
                        _subscribedTopicsAndSubscribingClients[e.TopicFilter.Topic].Add(e.ClientId);
                    }
                    else
                    {
                        OnDebug?.Invoke(new DebugEventArgs()
                        {
                            message = $"Subscription received for topic {e.TopicFilter.Topic} from client {e.ClientId}. Topic already subscribed. Do not update subscription list",
                            verboseOnly = false
                        });
                    }

                    // Distinct filters after the update.
                    uniqueSubscriptionCount = (uint)_subscribedTopicsAndSubscribingClients.Count;
                }
                catch { }
            }

            OnSubscriptionChanged?.Invoke(new SubscriptionChangedEventArgs()
            {
                clientId = e.ClientId,
                topic = e.TopicFilter.Topic,
                subscribed = true,
                totalSubscriptionCount = subscriptionCount,
                uniqueSubscriptionCount = uniqueSubscriptionCount
            });
        }

        /// <summary>
        /// Mirrors the unsubscribe lambda; TopicFilter is the filter string used directly as the
        /// key in both indexes.
        /// </summary>
        private void _mqttServer_ClientUnsubscribedTopicHandler(MqttServerClientUnsubscribedTopicEventArgs e)
        {
            uint subscriptionCount = 0;
            uint uniqueSubscriptionCount = 0;

            lock (_clientsAndSubscribedTopics)
            {
                try
                {
                    if (_clientsAndSubscribedTopics.ContainsKey(e.ClientId))
                    {
                        // Only an exact filter match is removed from the client's list; otherwise
                        // a debug message explains why nothing changed.
                        if (_clientsAndSubscribedTopics[e.ClientId].Contains(e.TopicFilter))
                        {
                            _clientsAndSubscribedTopics[e.ClientId].Remove(e.TopicFilter);
                        }
                        else
                        {
                            OnDebug?.Invoke(new DebugEventArgs()
                            {
                                message = $"Unsubscription of topic {e.TopicFilter} received from client {e.ClientId} - but topic is not in the subscription list of that device. Can not do anything",
                                verboseOnly = false
                            });
                        }
                    }
                    else
                    {
                        OnDebug?.Invoke(new DebugEventArgs()
                        {
                            message = $"Unsubscription of topic {e.TopicFilter} received from client {e.ClientId} which is not in the connection list. Can not do anything",
                            verboseOnly = false
                        });
                    }

                    foreach (var key in _clientsAndSubscribedTopics.Values)
                    {
                        subscriptionCount += (uint)key.Count();
                    }
                }
                catch { }
            }

            lock (_subscribedTopicsAndSubscribingClients)
            {
                try
                {
                    // Removes the client from the filter's subscribers and drops the filter once
                    // empty.
                    if (_subscribedTopicsAndSubscribingClients.ContainsKey(e.TopicFilter))
                    {
                        if (_subscribedTopicsAndSubscribingClients[e.TopicFilter].Contains(e.ClientId))
                        {
                            _subscribedTopicsAndSubscribingClients[e.TopicFilter].Remove(e.ClientId);
                            // Keeps the unique count equal to filters that still have a
                            // subscriber.
                            if (_subscribedTopicsAndSubscribingClients[e.TopicFilter].Count == 0)
                            {
                                _subscribedTopicsAndSubscribingClients.Remove(e.TopicFilter);
                            }
                        }
                        else
                        {
                            OnDebug?.Invoke(new DebugEventArgs()
                            {
                                message = $"Unsubscription of topic {e.TopicFilter} received from client {e.ClientId} - but the client is not in the client list of that subscription. Can not do anything",
                                verboseOnly = false
                            });
                        }
                    }
                    else
                    {
                        OnDebug?.Invoke(new DebugEventArgs()
                        {
                            message = $"Unsubscription of topic {e.TopicFilter} received from client {e.ClientId} - but topic is not in the overall subscription list. Can not do anything",
                            verboseOnly = false
                        });
                    }

                    // Recomputed even when nothing changed, so the event carries the current
                    // value.
                    uniqueSubscriptionCount = (uint)_subscribedTopicsAndSubscribingClients.Count;
                }
                catch { }
            }

            // Raised in every case, including when the unsubscribe matched nothing.
            OnSubscriptionChanged?.Invoke(new SubscriptionChangedEventArgs()
            {
                clientId = e.ClientId,
                topic = e.TopicFilter,
                subscribed = false,
                totalSubscriptionCount = subscriptionCount,
                uniqueSubscriptionCount = uniqueSubscriptionCount
            });
        }

        /// <summary>
        /// Same effect as the started lambda: reports running and records the start tick for
        /// uptime.
        /// </summary>
        private void _mqttServer_StartedHandler(EventArgs e)
        {
            OnServerStateChanged?.Invoke(new ServerStateChangedEventArgs()
            {
                running = true
            });

            _startTicks = Environment.TickCount;
        }

        /// <summary>
        /// Same effect as the stopped lambda: reports not running and zeroes the start tick so
        /// uptime reads 0.
        /// </summary>
        private void _mqttServer_StoppedHandler(EventArgs e)
        {
            OnServerStateChanged?.Invoke(new ServerStateChangedEventArgs()
            {
                running = false
            });
            _startTicks = 0;
        }
    }
}

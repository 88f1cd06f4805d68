/*
 * Handles commands that arrive as shared-property writes and starts the MQTT client with its
 * primary and additional broker connections. Trigger, publish-all and free-topic handlers turn
 * channel data or strings into payloads and hand them to the process queue or PublishMessage.
 * Other handlers reset traffic counters, drain the Cyteza queue, change the verbose level, or
 * switch the driver on and off. Switching on runs InitMqttClient on a background task. It
 * subscribes only topics of channels that CheckIsNodeUsed reports as linked, creates connections
 * through GetMqttConnection, and stores additional brokers in two dictionaries keyed by client
 * Guid. OnMessagePublished and the reset handler later use those dictionaries to find a broker's
 * counters and datapoints.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Linq;
using Sydefen.Utils.TimeTools;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.MqttCommon;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.Mqtt;
using Sydefen.Utils.Conversion;
using Sydefen.Utils;

namespace Sydefen.ComponentProvider.Components.MqttClient
{
    public partial class MqttClientComponent : SydefenComponent
    {
        #region SpHandler

        /// <summary>
        /// Publishes one channel's collected field values when that channel's trigger property is
        /// written. The channel is found by rebuilding each channel's property name with the
        /// "_TriggerPayloadFileds" suffix and comparing it to the triggering property's name.
        /// </summary>
        private void SpHandler_TriggerFieldDownlink(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Triggers are dropped while the driver is off, or once init has finished without
            // creating a primary connection. While init is still running, _initializationDone is
            // false, so a trigger is still queued even if the connection does not exist yet.
            if (!this.DriverActivated || (_primaryMqttConnection == null && _initializationDone)) return;

            Definitions.MqttClient.MqttClientChannel ch = null;
            // Linear scan over all channels; the first channel whose derived name matches wins,
            // and later duplicates are never reached.
            foreach (Definitions.MqttClient.MqttClientChannel channel in this._Property_Channels.Values)
            {
                if (Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TriggerPayloadFileds").Equals(sharedProperty.Name))
                {
                    ch = channel;
                    break;
                }
            }

            // A property name that matches no channel is ignored without any message.
            if (ch == null) return;

            // Failures while serializing or queueing go to the debug shared property and are not
            // thrown back into the shared-property callback.
            try
            {
                this.TriggerPublisByProfile(ch);
            }
            catch (Exception ex)
            {
                this.PrintMessageToDebugSp("Execption in the SpHandler_ValueReceived: " + Utils.ExceptionHelper.GetaAllMessages(ex));
            }
        }

        /// <summary>
        /// Serializes the channel's current field values to JSON, encodes them as UTF-8 and queues
        /// them for publishing. For every profile with the channel's ProfileId and
        /// DiscardAfterTrigger set, it then discards each field value. The discard comes after the
        /// payload bytes are built, so the queued message still holds the values and the next
        /// trigger starts from cleared fields.
        /// </summary>
        private void TriggerPublisByProfile(Definitions.MqttClient.MqttClientChannel channel)
        {
            string jsonString = channel.GetFieldValueJsonString();
            byte[] payload = System.Text.Encoding.UTF8.GetBytes(jsonString);
            this.AddToProcessQueue(channel, payload);


            foreach (var profile in _Property_Profiles.Values)
            {
                if (profile.ProfileId == channel.ProfileId && profile.DiscardAfterTrigger)
                {
                    // The field list comes from the profile together with _ProfilesById, which
                    // InitMqttClient fills; a trigger before that assignment resolves against
                    // whatever map is present.
                    List<string> allFields = Definitions.Common.CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(profile, _ProfilesById);
                    foreach (string field in allFields)
                    {
                        channel.DiscardFieldValue(field);
                    }
                }
            }
        }
        /// <summary>
        /// Resets the counters of the one additional broker whose reset property name, built from
        /// the broker channel name and "SpNameSuffixReset", equals the triggering property. It then
        /// writes every counter back to that broker's datapoints. A Guid must be present in both
        /// dictionaries to be considered.
        /// </summary>
        private void SPHandler_ResetStatisticsAditionalBroker(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            foreach (Guid connectionKey in this._additionalMqttConnectionChannels.Keys)
            {
                if (this._additionalMqttConnections.ContainsKey(connectionKey))
                {
                    MqttClientWrapper connection = this._additionalMqttConnections[connectionKey];

                    MqttConnectionChannel channel = this._additionalMqttConnectionChannels[connectionKey];

                    if (sharedProperty.Name.Equals(Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(channel.Name, "SpNameSuffixReset")))
                    {
                        // Counters are read back from the wrapper after ResetStatistics, so the
                        // datapoints show whatever the wrapper holds after its reset rather than a
                        // hard-coded zero.
                        connection.ResetStatistics();

                        // Each "Last" minute, hour and day datapoint is written from the same
                        // current-period counter as its non-"Last" counterpart.
                        this.SetDatapoint(null, connection.publishedCountDay, channel, "SpNameSuffix_publishedCountLastDay");
                        this.SetDatapoint(null, connection.publishedCountHour, channel, "SpNameSuffix_publishedCountLastHour");
                        this.SetDatapoint(null, connection.publishedCountMinute, channel, "SpNameSuffix_publishedCountLastMinute");

                        this.SetDatapoint(null, connection.publishedCountDay, channel, "SpNameSuffix_publishedCountDay");
                        this.SetDatapoint(null, connection.publishedCountHour, channel, "SpNameSuffix_publishedCountHour");
                        this.SetDatapoint(null, connection.publishedCountMinute, channel, "SpNameSuffix_publishedCountMinute");
                        this.SetDatapoint(null, connection.publishedCountTotal, channel, "SpNameSuffix_publishedCountTotal");

                        this.SetDatapoint(null, connection.publishedBytesDay, channel, "SpNameSuffix_publishedBytesLastDay");
                        this.SetDatapoint(null, connection.publishedBytesHour, channel, "SpNameSuffix_publishedBytesLastHour");
                        this.SetDatapoint(null, connection.publishedBytesMinute, channel, "SpNameSuffix_publishedBytesLastMinute");

                        this.SetDatapoint(null, connection.publishedBytesDay, channel, "SpNameSuffix_publishedBytesDay");
                        this.SetDatapoint(null, connection.publishedBytesHour, channel, "SpNameSuffix_publishedBytesHour");
                        this.SetDatapoint(null, connection.publishedBytesMinute, channel, "SpNameSuffix_publishedBytesMinute");
                        this.SetDatapoint(null, connection.publishedBytesTotal, channel, "SpNameSuffix_publishedBytesTotal");

                        this.SetDatapoint(null, connection.receivedCountDay, channel, "SpNameSuffix_receivedCountLastDay");
                        this.SetDatapoint(null, connection.receivedCountHour, channel, "SpNameSuffix_receivedCountLastHour");
                        this.SetDatapoint(null, connection.receivedCountMinute, channel, "SpNameSuffix_receivedCountLastMinute");

                        this.SetDatapoint(null, connection.receivedCountDay, channel, "SpNameSuffix_receivedCountDay");
                        this.SetDatapoint(null, connection.receivedCountHour, channel, "SpNameSuffix_receivedCountHour");
                        this.SetDatapoint(null, connection.receivedCountMinute, channel, "SpNameSuffix_receivedCountMinute");
                        this.SetDatapoint(null, connection.receivedCountTotal, channel, "SpNameSuffix_receivedCountTotal");

                        this.SetDatapoint(null, connection.receivedBytesDay, channel, "SpNameSuffix_receivedBytesLastDay");
                        this.SetDatapoint(null, connection.receivedBytesHour, channel, "SpNameSuffix_receivedBytesLastHour");
                        this.SetDatapoint(null, connection.receivedBytesMinute, channel, "SpNameSuffix_receivedBytesLastMinute");

                        this.SetDatapoint(null, connection.receivedBytesDay, channel, "SpNameSuffix_receivedBytesDay");
                        this.SetDatapoint(null, connection.receivedBytesHour, channel, "SpNameSuffix_receivedBytesHour");
                        this.SetDatapoint(null, connection.receivedBytesMinute, channel, "SpNameSuffix_receivedBytesMinute");
                        this.SetDatapoint(null, connection.receivedBytesTotal, channel, "SpNameSuffix_receivedBytesTotal");

                        // Stops after the first matching broker; the remaining connections keep
                        // their counters.
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Resets the primary connection's counters, then sends 0 to every primary statistic
        /// property directly instead of reading the counters back. Additional brokers are not
        /// affected.
        /// </summary>
        private void SPHandler_ResetStatistics(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            _primaryMqttConnection.ResetStatistics();
            _spOutNumberOfPublishedMessagesLastMinute.SendValue(0);
            _spOutNumberOfPublishedMessagesLastHour.SendValue(0);
            _spOutNumberOfPublishedMessagesLastDay.SendValue(0);
            _spOutNumberOfPublishedMessagesCurrentMinute.SendValue(0);
            _spOutNumberOfPublishedMessagesCurrentHour.SendValue(0);
            _spOutNumberOfPublishedMessagesCurrentDay.SendValue(0);
            _spOutNumberOfPublishedMessagesTotal.SendValue(0);

            _spOutNumberOfReceivedMessagesLastMinute.SendValue(0);
            _spOutNumberOfReceivedMessagesLastHour.SendValue(0);
            _spOutNumberOfReceivedMessagesLastDay.SendValue(0);
            _spOutNumberOfReceivedMessagesCurrentMinute.SendValue(0);
            _spOutNumberOfReceivedMessagesCurrentHour.SendValue(0);
            _spOutNumberOfReceivedMessagesCurrentDay.SendValue(0);
            _spOutNumberOfReceivedMessagesTotal.SendValue(0);

            _spOutNumberOfPublishedBytesLastMinute.SendValue(0);
            _spOutNumberOfPublishedBytesLastHour.SendValue(0);
            _spOutNumberOfPublishedBytesLastDay.SendValue(0);
            _spOutNumberOfPublishedBytesCurrentMinute.SendValue(0);
            _spOutNumberOfPublishedBytesCurrentHour.SendValue(0);
            _spOutNumberOfPublishedBytesCurrentDay.SendValue(0);
            _spOutNumberOfPublishedBytesTotal.SendValue(0);

            _spOutNumberOfReceivedBytesLastMinute.SendValue(0);
            _spOutNumberOfReceivedBytesLastHour.SendValue(0);
            _spOutNumberOfReceivedBytesLastDay.SendValue(0);
            _spOutNumberOfReceivedBytesCurrentMinute.SendValue(0);
            _spOutNumberOfReceivedBytesCurrentHour.SendValue(0);
            _spOutNumberOfReceivedBytesCurrentDay.SendValue(0);
            _spOutNumberOfReceivedBytesTotal.SendValue(0);
        }

        private void SPHandler_CytezaQueueClear(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Drains by calling TryDequeue until Count reaches 0. A failed TryDequeue just
                // loops to the Count check again, and items added while draining are removed as
                // well.
                while (this._cytezaQueue.Count > 0)
                {
                    CytezaQueueObject obj;
                    this._cytezaQueue.TryDequeue(out obj);
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the drain early and is only traced; the handler itself does
                // not throw.
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SPHandler_PublishAll(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Runs PublishAll on the thread pool so the shared-property callback returns at once.
            // Exceptions inside PublishAll are not observed here.
            System.Threading.Tasks.Task.Factory.StartNew(() => { PublishAll(); });
        }

        /// <summary>
        /// Republishes the last decoded value of every channel that has Publish set. Channels whose
        /// "DecodedValue" is null are skipped, so a channel that never received a value sends
        /// nothing. Each value is encoded with Helper.EncodeValue into the same payload form used
        /// for normal publishing, then queued.
        /// </summary>
        private void PublishAll()
        {
            foreach (Definitions.MqttClient.MqttClientChannel channel in this._Property_Channels.Values)
            {
                if (channel.Publish)
                {
                    object value = channel.GetValue("DecodedValue");
                    if (value == null) continue;
                    byte[] payload; string objectName;
                    Helper.EncodeValue(channel, value, out payload, out objectName);
                    AddToProcessQueue(channel, payload);
                }
            }
        }

        /// <summary>
        /// Publishes a free-form message to an arbitrary topic. Only string values are accepted,
        /// and they must contain TopicDelimiter between the topic and the message.
        /// </summary>
        private void SPHandler_SendTopic(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                string sStr = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                if (sStr.Contains(TopicDelimiter))
                {
                    // Splits at the first occurrence of the delimiter, so the message part may
                    // itself contain the delimiter. With a delimiter of "::", "a/b::x::y" gives
                    // topic "a/b" and message "x::y".
                    int indexOfDelimiter = sStr.IndexOf(TopicDelimiter);
                    string topic = sStr.Substring(0, indexOfDelimiter);
                    // Moves past the full delimiter length so that multi-character delimiters are
                    // not left at the start of the message.
                    indexOfDelimiter += TopicDelimiter.Length;
                    string message = sStr.Substring(indexOfDelimiter, sStr.Length - indexOfDelimiter);
                    this.PublishMessage(topic, message);
                }
                else
                {
                    this.PrintMessageToDebugSp("Use Topic Delimiter " + TopicDelimiter + " between topic and value");
                }
            }
            else
            {
                this.PrintMessageToDebugSp("Only strings allowed for free topics");
            }
        }

        /// <summary>
        /// Triggerfield for output of debug messages
        /// </summary>
        /// <param name="value">Object with value to evaluate</param>
        /// <param name="timestamp">Timestamp</param>
        /// <param name="sharedProperty">Triggering shared property</param>
        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // A boolean only switches Verbose. Switching it off leaves VerboseLevel as it was, so
            // a later boolean true brings back the previous level if that level is 1 or more.
            if (SydefenValueChecker.IsBoolean(value))
            {
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (this.Verbose && this.VerboseLevel < 1)
                {
                    // initialize verbose level to 1 if boolean only send to support old behaviour with boolean
                    // verbose level is stored as int in order to be able to add more verbose levels in the future
                    this.VerboseLevel = 1;
                }
            }
            else if (SydefenValueChecker.IsInteger(value))
            {
                // An integer sets both fields: 0 turns verbose off, and any other value, negative
                // ones included, turns it on and becomes VerboseLevel. With 3, Verbose becomes
                // true and VerboseLevel 3.
                int val = Convert.ToInt32(SydefenValueConverter.ConvertToInt32(value));
                if (val == 0)
                {
                    this.Verbose = false;
                }
                else
                {
                    this.Verbose = true;
                }

                this.VerboseLevel = val;
            }

            // The status message is printed for every call, even for values that are neither
            // boolean nor integer and so changed nothing.
            if (!this.Verbose)
            {
                this.PrintMessageToDebugSp("Disable verbose debug output");
            }
            else
            {
                this.PrintMessageToDebugSp("Enable verbose debug output with level " + this.VerboseLevel);
            }
        }

        /// <summary>
        /// Acts only on a change of state: off to on schedules InitMqttClient, and on to off
        /// schedules CleanUp, each on a background task. Writing the current state again does
        /// nothing.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool newState = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (newState == true && this.DriverActivated == false)
                {
                    Task.Factory.StartNew(() => { this.InitMqttClient(); });
                }
                else if (newState == false && this.DriverActivated == true)
                {
                    Task.Factory.StartNew(() => { this.CleanUp(); });
                }

                // DriverActivated is set right after scheduling, before the background work has
                // run. InitMqttClient can therefore still be in progress while the flag already
                // reads true.
                this.DriverActivated = newState;
            }
        }

        private void SPHandler_ConnectAdditionalBroker(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            SydefenValueChecker.IsBoolean(value);
        }

        /// <summary>
        /// Decides whether a channel counts as used; InitMqttClient subscribes only to topics of
        /// used channels. A shared property counts as linked when it exists and its NETID is
        /// greater than 0.
        /// </summary>
        private bool CheckIsNodeUsed(Definitions.MqttClient.MqttClientChannel ch)
        {
            // These four driver-connect properties do not depend on the channel. If any of them is
            // linked, every channel is reported as used without checking its own properties.
            SharedProperty sp = this._spDriverConnectCyteza;
            if (sp != null && sp.NETID > 0)
            {
                return true;
            }

            sp = this._spDriverConnectModbus;
            if (sp != null && sp.NETID > 0)
            {
                return true;
            }

            sp = this._spDriverConnectBacnetServer;
            if (sp != null && sp.NETID > 0)
            {
                return true;
            }

            sp = this._spDriverConnectBacnetClient;
            if (sp != null && sp.NETID > 0)
            {
                return true;
            }

            // Next come the channel's own value, payload and timestamp properties, whose names are
            // derived from the channel name and topic with a suffix.
            sp = this.SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(ch.Name, ch.Topic, "_Value"));
            if (sp != null && sp.NETID > 0)
            {
                return true;
            }

            sp = this.SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(ch.Name, ch.Topic, "_Payload"));
            if (sp != null && sp.NETID > 0)
            {
                return true;
            }

            sp = this.SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(ch.Name, ch.Topic, "_Timestamp"));
            if (sp != null && sp.NETID > 0)
            {
                return true;
            }

            // The raw TTN string, bytes and fields properties exist only for channels coded as
            // LoRaWAN TTN messages, so they are checked only for that coding type.
            if (ch.CodingType == Definitions.MqttClient.CodingTypes.Message_LoRaWAN_TTN)
            {
                sp = this.SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(ch.Name, ch.Topic, "_TtnPayloadRawString"));
                if (sp != null && sp.NETID > 0)
                {
                    return true;
                }
                sp = this.SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(ch.Name, ch.Topic, "_TtnPayloadRawBytes"));
                if (sp != null && sp.NETID > 0)
                {
                    return true;
                }

                sp = this.SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(ch.Name, ch.Topic, "_TtnPayloadFields"));
                if (sp != null && sp.NETID > 0)
                {
                    return true;
                }
            }

            // For a channel with a profile, every field property of each non-container profile
            // with the same ProfileId is checked. This needs _ProfilesById, which InitMqttClient
            // assigns before its first call here.
            if (!String.IsNullOrEmpty(ch.ProfileId))
            {
                foreach (var profile in this._Property_Profiles.Values)
                {
                    if (profile.IsContainer) continue; // container do not define new fields. ignore them for Usedcheck

                    if (profile.ProfileId.Equals(ch.ProfileId))
                    {
                        List<string> allFields = Definitions.Common.CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(profile, _ProfilesById);

                        foreach (string field in allFields)
                        {
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttClient.HelperFunctions.GetSpNameFromDeviceField(ch, field));
                            if (sp != null && sp.NETID > 0)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }
        #endregion

        #region Base Implementation
        /// <summary>
        /// Builds the whole client: channel map, subscription list, primary and additional
        /// connections, the publishing kick-off, timers and, if configured, the Cyteza queue
        /// thread. It runs on a background task started by the driver switch.
        /// </summary>
        private void InitMqttClient()
        {
            // Cleared first so that TriggerFieldDownlink keeps accepting triggers while the
            // primary connection is still null during init.
            this._initializationDone = false;
            SimpleTrace.Info("Component Init started: " + this.Name);

            int startTime = Environment.TickCount;

            try
            {
                this.FillChannelMap();

                // Both broker dictionaries are emptied on every init. Without this, a second init
                // would fail on the duplicate-key Add calls below.
                this._additionalMqttConnections.Clear();
                this._additionalMqttConnectionChannels.Clear();

                this.StopRequested = false;
                this.ExplicitPublishCheckInterval = this.ExplicitPublishCheckIntervalAtStartup;
                // Must be assigned before the CheckIsNodeUsed loop, which resolves profile fields
                // through this map.
                this._ProfilesById = CommonHelperFunctions.DeviceProfiles_GetProflesById(this._Property_Profiles);

                try
                {
                    // Only used channels with Subscribe set contribute, and each topic is added
                    // once. The same list is passed to the primary and to every additional
                    // connection.
                    List<string> topicstoSubscribe = new List<string>();
                    foreach (Definitions.MqttClient.MqttClientChannel ch in this._Property_Channels.Values)
                    {
                        if (this.CheckIsNodeUsed(ch))
                        {
                            string topic = ch.GetTopic(this._Property_BaseTopic, this._Property_AppendNameToTopic);
                            if (ch.Subscribe && !topicstoSubscribe.Contains(topic))
                            {
                                topicstoSubscribe.Add(topic);
                            }
                        }
                    }

                    this._primaryMqttConnection = this.GetMqttConnection(this._Property_Connection, topicstoSubscribe);
                    this._primaryMqttConnection.lastConnectionState = false; // Hack: Otherwise no initial state is distributed if connection is not possible

                    // The primary connection starts as the current master, and every additional
                    // broker's master flag is sent as false below.
                    this._currentMaster = this._primaryMqttConnection;

                    // State is reset to null before connecting, and a failed Connect sends false.
                    // The primary master flag is sent as false here even though _currentMaster was
                    // just set to the primary.
                    this._spOutState.SendValue(null);
                    this._spOutPrimaryIsMasterBroker.SendValue(false);

                    if (_primaryMqttConnection.Connect())
                    {
                        this.PrintMessageToDebugSp("Primary connection initialized.");
                    }
                    else
                    {
                        this.PrintMessageToDebugSp("Connection initialization failed for primary connection.");
                        this._spOutState.SendValue(false);
                    }

                    // A connection is created for each configured additional broker, including
                    // brokers whose Enable is false. Enable is only published to its property
                    // here.
                    foreach (MqttConnectionChannel channel in this._Property_AdditionalConnections.Values)
                    {
                        // A stop request aborts init between brokers. The return skips the final
                        // trace and leaves _initializationDone false.
                        if (this.StopRequested) return;

                        SharedProperty helper_spOutEnable = this.SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(channel.Name, "SpNameSuffixEnable"));
                        if (helper_spOutEnable != null)
                        {
                            helper_spOutEnable.SendValue(channel.Enable);
                        }

                        SharedProperty helper_spOutIsMaster = this.SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(channel.Name, "SpNameSuffixIsMasterBroker"));
                        if (helper_spOutIsMaster != null)
                        {
                            helper_spOutIsMaster.SendValue(false);
                        }

                        // Each additional connection reuses the primary configuration's ClientId
                        // and ResponseTimeout through channel.GetConnection.
                        MqttClientWrapper additionalConnection = this.GetMqttConnection(channel.GetConnection(this._Property_Connection.ClientId, this._Property_Connection.ResponseTimeout), topicstoSubscribe);
                        additionalConnection.lastConnectionState = false; // Hack: Otherwise no initial state is distributed if connection is not possible

                        // Registered under the wrapper's ClientGuid in both dictionaries before
                        // connecting; OnMessagePublished and the reset handler look brokers up by
                        // that Guid. A duplicate Guid makes Add throw, and the inner catch then
                        // skips the remaining brokers.
                        this._additionalMqttConnectionChannels.Add(additionalConnection.ClientGuid, channel);
                        this._additionalMqttConnections.Add(additionalConnection.ClientGuid, additionalConnection);

                        SharedProperty helper_spOutState = this.SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(channel.Name, "SpNameSuffixState"));
                        if (helper_spOutState != null)
                        {
                            helper_spOutState.SendValue(null);
                        }

                        if (additionalConnection.Connect())
                        {
                            this.PrintMessageToDebugSp("Connection initialized for additional broker " + channel.Name);
                        }
                        else
                        {
                            this.PrintMessageToDebugSp("Connection initialization failed for additional broker " + channel.Name);

                            if (helper_spOutState != null)
                            {
                                helper_spOutState.SendValue(false);
                            }
                        }
                    }

                    if (StopRequested) return;

                    this.AddToProcessQueue(null, null); // Kick off publishing thread

                    // A new timer provider is created on each init, and _secondTimerCallback is
                    // registered on it; the returned Guid is kept in _secondTimerGuid.
                    this._cyclicTimerProvider = new CyclicTimerProvider();
                    this._secondTimerGuid = this._cyclicTimerProvider.RegisterTimer(1, new Action<string>(this._secondTimerCallback));

                    // AutoReset false makes the JSON generation timer fire once per Start rather
                    // than repeatedly.
                    this.delayTimerJsonGeneration.AutoReset = false;
                    this.delayTimerJsonGeneration.Elapsed += new ElapsedEventHandler(this.DelayTimerJsonGeneration_Elapsed);

                    // The Cyteza queue thread starts only when the Cyteza driver property is
                    // linked, the queue size is above 1, the delay is positive and no thread
                    // exists yet. It runs at the lowest priority.
                    if ((this._spDriverConnectCyteza.NETID > 0) && (this._Property_CytezaQueuesize > 1) && (this._Property_CytezaDelay > 0) && (this._CytezaQueueThread == null))
                    {
                        this._CytezaQueueThread = new Thread(new ThreadStart(this.CytezaQueueThreadFunction));
                        this._CytezaQueueThread.Priority = ThreadPriority.Lowest;
                        this._CytezaQueueThread.Start();
                    }
                }
                catch (Exception ex)
                {
                    // Errors after FillChannelMap are shown on the debug property and traced.
                    // Earlier ones reach the outer catch and are only traced. In both cases init
                    // continues to the final lines.
                    this.PrintMessageToDebugSp("Error initializing MqttClient: " + ex.Message);
                    SimpleTrace.Info("Component Init exception: " + this.Name + " -> " + ex.Message);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component Init exception: " + this.Name + " -> " + ex.Message);
            }

            SimpleTrace.Info(String.Format("Component Init done: {0} -> {1}ms", this.Name, (Environment.TickCount - startTime)));
            // Set even after an exception. From then on, TriggerFieldDownlink drops triggers if
            // the primary connection was never created.
            this._initializationDone = true;
        }

        /// <summary>
        /// Wraps one broker configuration with the shared subscription list, last-will setting and
        /// subscription-debug flag, then attaches this component's handlers. All connections share
        /// the same four handlers and are told apart by their ClientGuid.
        /// </summary>
        private MqttClientWrapper GetMqttConnection(Definitions.MqttClient.MqttClientConnectionConfig connection, List<string> topicstoSubscribe)
        {
            MqttClientWrapper result = new MqttClientWrapper(connection, topicstoSubscribe, this._Property_LastWill, this._Property_DisableSubscriptionDebugMessages, true, 60);

            result.OnDebug += new MqttClientWrapper.DebugDelegate(OnDebug);
            result.OnConnectionChanged += new MqttClientWrapper.ConnectionChangedDelegate(OnConnectionChanged);
            result.OnMessageReceived += new MqttClientWrapper.MessageRecivedDelegate(OnMessageReceived);
            result.OnMessagePublished += new MqttClientWrapper.MessagePublishedDelegate(OnMessagePublished);

            return result;
        }

        /// <summary>
        /// Mirrors publish counters after each publication: primary counters go to the dedicated
        /// primary properties, and additional ones go to that broker's suffixed datapoints. Only
        /// current-period and total counters are updated; the "Last" counters are left as they are.
        /// </summary>
        private void OnMessagePublished(MqttClientWrapper.MessagePublishedArgs Args)
        {
            try
            {
                // If _primaryMqttConnection is null, this throws and the empty catch swallows it,
                // so no counters are written, but the debug print below still runs.
                if (Args.guid.Equals(this._primaryMqttConnection.ClientGuid))
                {
                    this.SetDatapoint(this._spOutNumberOfPublishedMessagesCurrentDay, this._primaryMqttConnection.publishedCountDay);
                    this.SetDatapoint(this._spOutNumberOfPublishedMessagesCurrentHour, this._primaryMqttConnection.publishedCountHour);
                    this.SetDatapoint(this._spOutNumberOfPublishedMessagesCurrentMinute, this._primaryMqttConnection.publishedCountMinute);
                    this.SetDatapoint(this._spOutNumberOfPublishedMessagesTotal, this._primaryMqttConnection.publishedCountTotal);

                    this.SetDatapoint(this._spOutNumberOfPublishedBytesCurrentDay, this._primaryMqttConnection.publishedBytesDay);
                    this.SetDatapoint(this._spOutNumberOfPublishedBytesCurrentHour, this._primaryMqttConnection.publishedBytesHour);
                    this.SetDatapoint(this._spOutNumberOfPublishedBytesCurrentMinute, this._primaryMqttConnection.publishedBytesMinute);
                    this.SetDatapoint(this._spOutNumberOfPublishedBytesTotal, this._primaryMqttConnection.publishedBytesTotal);
                }
                else
                {
                    MqttConnectionChannel channel = null; ;
                    MqttClientWrapper connection = null;
                    // A Guid that is in neither dictionary, or in only one, updates nothing.
                    if (this._additionalMqttConnectionChannels.ContainsKey(Args.guid) && this._additionalMqttConnections.ContainsKey(Args.guid))
                    {
                        channel = this._additionalMqttConnectionChannels[Args.guid];
                        connection = this._additionalMqttConnections[Args.guid];

                        this.SetDatapoint(null, connection.publishedCountDay, channel, "SpNameSuffix_publishedCountDay");
                        this.SetDatapoint(null, connection.publishedCountHour, channel, "SpNameSuffix_publishedCountHour");
                        this.SetDatapoint(null, connection.publishedCountMinute, channel, "SpNameSuffix_publishedCountMinute");
                        this.SetDatapoint(null, connection.publishedCountTotal, channel, "SpNameSuffix_publishedCountTotal");

                        this.SetDatapoint(null, connection.publishedBytesDay, channel, "SpNameSuffix_publishedBytesDay");
                        this.SetDatapoint(null, connection.publishedBytesHour, channel, "SpNameSuffix_publishedBytesHour");
                        this.SetDatapoint(null, connection.publishedBytesMinute, channel, "SpNameSuffix_publishedBytesMinute");
                        this.SetDatapoint(null, connection.publishedBytesTotal, channel, "SpNameSuffix_publishedBytesTotal");
                    }
                }
            }
            catch { }

            // A null payload is printed as an empty string instead of failing the UTF-8 decode.
            if (!this._Property_DisablePublicationDebugMessages)
            {
                this.PrintMessageToDebugSp("Message published for topic " + Args.topic + ": " + System.Text.Encoding.UTF8.GetString(Args.payload ?? new byte[0]), false, true, 2);
            }
        }
        #endregion
    }
}

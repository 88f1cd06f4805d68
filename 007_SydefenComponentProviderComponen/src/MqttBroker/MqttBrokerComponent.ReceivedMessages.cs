/*
 * Handles the events raised by the broker wrapper and turns them into shared-property outputs.
 * Each received message goes through OnMessage: it may be forwarded to the bridge client, is added
 * to the known-topic list, and is counted in the component, client and user statistics. It is then
 * mirrored into the last-message outputs, routed through UpdateSPs to a mapped channel and its
 * JSON profile fields (HandleProfileFields, then TriggerFieldSp), and, when the plotter is active,
 * stored for plotting. Separate handlers push server state, connection and subscription counts. A
 * once-per-second callback tracks the retained-message count and the broker and bridge uptimes,
 * and a statistics update event refreshes the current and previous period counters.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.Mqtt;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.MqttBroker;
using Sydefen.Utils.Common;
using Sydefen.Utils.Conversion;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
#pragma warning disable

namespace Sydefen.ComponentProvider.Components.MqttBroker
{
    #region MqttBroker.cs

    /// <summary>
    /// MQTT Broker Component that is based on MQTTnet.
    /// </summary>
    public partial class MqttBrokerComponent : SydefenComponent, Sydefen.Component.Definitions.IDataConfigAccess
    {
        /// <summary>
        /// handles all message received events
        /// </summary>
        /// <param name="Args"></param>
        private void OnMessage(MqttBrokerWrapper.MessageReceivedArgs Args)
        {
            
            // Verbose-only debug line at level 2; the argument order matches OnDebug, which passes
            // trace, verboseOnly and verboseLevel in that order.
            PrintMessageToDebugSp("Message received from client " + Args.ClientId + " (user=\"" + Args.User +"\" / message hour counter = " + Args.MessageCountPerHourUser + ") for topic " +
                Args.Topic + ": " + Args.PayloadString + " (retain = " + Args.Retain + ", QOS=" + Args.Qos + ") - total hour counter = " + Args.MessageCountPerHourComponent, false, true, 2);
            
            //Bridging to other MQTT Broker System  
            bool bridgeMessage = false; 
            // The first bridge filter that matches the topic is enough, so the loop stops there;
            // later filters are not checked.
            foreach (string filter in _topicsToBridge)
            {
                if(HelperFunctions.TopicMatch(filter, Args.Topic, true))
                {
                    bridgeMessage = true;
                    break;
                }
            }
            // Forwarding needs both a matching filter and an existing bridge client; without a
            // client, matching topics are only handled locally.
            if (bridgeMessage && _mqttBridgeClient != null)
            {
                // The lock serialises access to the skip set when several messages arrive at once.
                lock (_skipBridgedtopics)
                {
                    try
                    {
                        // Messages on one bridged topic alternate between forwarded and skipped.
                        // Message 1 on "a/b" is published and the topic is added. Message 2 finds
                        // the topic, removes it and publishes nothing. Message 3 is published
                        // again.
                        if (!_skipBridgedtopics.Contains(Args.Topic))
                        {
                            _skipBridgedtopics.Add(Args.Topic);
                            // The integer QoS is cast directly to the MQTTnet enum, where 0, 1 and
                            // 2 are AtMostOnce, AtLeastOnce and ExactlyOnce.
                            MQTTnet.Protocol.MqttQualityOfServiceLevel qosLevel = (MQTTnet.Protocol.MqttQualityOfServiceLevel)Args.Qos;
                            // Payload, QoS and retain flag are passed through unchanged. Any
                            // exception is swallowed below, so the rest of the handler still runs.
                            _mqttBridgeClient.Publish(Args.Topic, Args.Payload, qosLevel, Args.Retain);                        
                        }
                        else
                        {
                            _skipBridgedtopics.Remove(Args.Topic);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            
            
            // The topic list is created lazily on the first message, so it can start out null.
            if (_knownTopics == null)
            {
                _knownTopics = new List<string>();
            }
            // The Contains check keeps each topic in the list only once; the lookup is linear in
            // the number of known topics.
            if (!_knownTopics.Contains(Args.Topic))
            {
                _knownTopics.Add(Args.Topic);
            }
            
            //update counters
            if (_publishCountStatistics_Component != null)
            {
                // Component-wide counts are kept under the single key "single". After
                // incrementing, every span is pushed at once, so the outputs move with each
                // message rather than waiting for the update event.
                _publishCountStatistics_Component.Increment("single", (long)1);
                Sydefen.Utils.Common.StatisticsCounter.CounterInstance ci = _publishCountStatistics_Component.GetInstance("single");
                _spOutNumberOfPublishedMessagesTotal.SendValue(ci.GetCounter(Sydefen.Utils.Common.StatisticsCounter.SpanType.Total, Sydefen.Utils.Common.StatisticsCounter.PeriodType.Current));
                _spOutNumberOfPublishedMessagesCurrentMinute.SendValue(ci.GetCounter(Sydefen.Utils.Common.StatisticsCounter.SpanType.Minute, Sydefen.Utils.Common.StatisticsCounter.PeriodType.Current));
                _spOutNumberOfPublishedMessagesCurrentHour.SendValue(ci.GetCounter(Sydefen.Utils.Common.StatisticsCounter.SpanType.Hour, Sydefen.Utils.Common.StatisticsCounter.PeriodType.Current));
                _spOutNumberOfPublishedMessagesCurrentDay.SendValue(ci.GetCounter(Sydefen.Utils.Common.StatisticsCounter.SpanType.Day, Sydefen.Utils.Common.StatisticsCounter.PeriodType.Current));
                _spOutNumberOfPublishedMessagesCurrentWeek.SendValue(ci.GetCounter(Sydefen.Utils.Common.StatisticsCounter.SpanType.Week, Sydefen.Utils.Common.StatisticsCounter.PeriodType.Current));
                _spOutNumberOfPublishedMessagesCurrentMonth.SendValue(ci.GetCounter(Sydefen.Utils.Common.StatisticsCounter.SpanType.Month, Sydefen.Utils.Common.StatisticsCounter.PeriodType.Current));
                _spOutNumberOfPublishedMessagesCurrentYear.SendValue(ci.GetCounter(Sydefen.Utils.Common.StatisticsCounter.SpanType.Year, Sydefen.Utils.Common.StatisticsCounter.PeriodType.Current));
            }
            // The per-hour count is taken as supplied in the event arguments, not from the local
            // statistics counter.
            _spOutMessageCountPerHour.SendValue(Args.MessageCountPerHourComponent);
            // One variable is reused for every shared-property lookup in the client and user
            // blocks.
            SharedProperty sp = null;
            // Per-client counting needs a client id. When GetInstance returns null for an id,
            // nothing is incremented or sent for that client.
            if (Args.ClientId != null && _publishCountStatistics_Clients != null)
            {
                lock (_publishCountStatistics_Clients)
                {
                    try
                    {
                        Sydefen.Utils.Common.StatisticsCounter.CounterInstance ci = _publishCountStatistics_Clients.GetInstance(Args.ClientId);
                        if (ci != null)
                        {
                            ci.Increment((long)1);
                            // Property names are built from the client id plus a fixed suffix. A
                            // lookup that finds no property is skipped, so clients without dynamic
                            // properties are still counted.
                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameForClient(Args.ClientId, "_dynNumberOfPublishedMessagesTotal"));
                            if (sp != null)
                            {
                                sp.SendValue(ci.GetCounter(Sydefen.Utils.Common.StatisticsCounter.SpanType.Total, Sydefen.Utils.Common.StatisticsCounter.PeriodType.Current));
                            }
                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameForClient(Args.ClientId, "_dynNumberOfPublishedMessagesCurrentMinute"));
                            if (sp != null)
                            {
                                sp.SendValue(ci.GetCounter(Sydefen.Utils.Common.StatisticsCounter.SpanType.Minute, Sydefen.Utils.Common.StatisticsCounter.PeriodType.Current));
                            }
                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameForClient(Args.ClientId, "_dynNumberOfPublishedMessagesCurrentHour"));
                            if (sp != null)
                            {
                                sp.SendValue(ci.GetCounter(Sydefen.Utils.Common.StatisticsCounter.SpanType.Hour, Sydefen.Utils.Common.StatisticsCounter.PeriodType.Current));
                            }
                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameForClient(Args.ClientId, "_dynNumberOfPublishedMessagesCurrentDay"));
                            if (sp != null)
                            {
                                sp.SendValue(ci.GetCounter(Sydefen.Utils.Common.StatisticsCounter.SpanType.Day, Sydefen.Utils.Common.StatisticsCounter.PeriodType.Current));
                            }
                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameForClient(Args.ClientId, "_dynNumberOfPublishedMessagesCurrentWeek"));
                            if (sp != null)
                            {
                                sp.SendValue(ci.GetCounter(Sydefen.Utils.Common.StatisticsCounter.SpanType.Week, Sydefen.Utils.Common.StatisticsCounter.PeriodType.Current));
                            }
                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameForClient(Args.ClientId, "_dynNumberOfPublishedMessagesCurrentMonth"));
                            if (sp != null)
                            {
                                sp.SendValue(ci.GetCounter(Sydefen.Utils.Common.StatisticsCounter.SpanType.Month, Sydefen.Utils.Common.StatisticsCounter.PeriodType.Current));
                            }
                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameForClient(Args.ClientId, "_dynNumberOfPublishedMessagesCurrentYear"));
                            if (sp != null)
                            {
                                sp.SendValue(ci.GetCounter(Sydefen.Utils.Common.StatisticsCounter.SpanType.Year, Sydefen.Utils.Common.StatisticsCounter.PeriodType.Current));
                            }
                        }
                    }
                    catch
                    {
                    }
                }

            }
            // Same scheme as the client block, keyed by user name. Messages without a user skip
            // both the counter and the per-hour value.
            if (Args.User != null && _publishCountStatistics_Users != null)
            {
                lock (_publishCountStatistics_Users)
                {                
                    try
                    {
                        Sydefen.Utils.Common.StatisticsCounter.CounterInstance ci = _publishCountStatistics_Users.GetInstance(Args.User);
                        if (ci != null)
                        {
                            ci.Increment((long)1);
                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameForUser(Args.User, "_dynNumberOfPublishedMessagesTotal"));
                            if (sp != null)
                            {
                                sp.SendValue(ci.GetCounter(Sydefen.Utils.Common.StatisticsCounter.SpanType.Total, Sydefen.Utils.Common.StatisticsCounter.PeriodType.Current));
                            }
                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameForUser(Args.User, "_dynNumberOfPublishedMessagesCurrentMinute"));
                            if (sp != null)
                            {
                                sp.SendValue(ci.GetCounter(Sydefen.Utils.Common.StatisticsCounter.SpanType.Minute, Sydefen.Utils.Common.StatisticsCounter.PeriodType.Current));
                            }
                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameForUser(Args.User, "_dynNumberOfPublishedMessagesCurrentHour"));
                            if (sp != null)
                            {
                                sp.SendValue(ci.GetCounter(Sydefen.Utils.Common.StatisticsCounter.SpanType.Hour, Sydefen.Utils.Common.StatisticsCounter.PeriodType.Current));
                            }
                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameForUser(Args.User, "_dynNumberOfPublishedMessagesCurrentDay"));
                            if (sp != null)
                            {
                                sp.SendValue(ci.GetCounter(Sydefen.Utils.Common.StatisticsCounter.SpanType.Day, Sydefen.Utils.Common.StatisticsCounter.PeriodType.Current));
                            }
                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameForUser(Args.User, "_dynNumberOfPublishedMessagesCurrentWeek"));
                            if (sp != null)
                            {
                                sp.SendValue(ci.GetCounter(Sydefen.Utils.Common.StatisticsCounter.SpanType.Week, Sydefen.Utils.Common.StatisticsCounter.PeriodType.Current));
                            }
                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameForUser(Args.User, "_dynNumberOfPublishedMessagesCurrentMonth"));
                            if (sp != null)
                            {
                                sp.SendValue(ci.GetCounter(Sydefen.Utils.Common.StatisticsCounter.SpanType.Month, Sydefen.Utils.Common.StatisticsCounter.PeriodType.Current));
                            }
                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameForUser(Args.User, "_dynNumberOfPublishedMessagesCurrentYear"));
                            if (sp != null)
                            {
                                sp.SendValue(ci.GetCounter(Sydefen.Utils.Common.StatisticsCounter.SpanType.Year, Sydefen.Utils.Common.StatisticsCounter.PeriodType.Current));
                            }
                        }
                        
                    }
                    catch
                    {
                    }
                }
                //per user sp update
                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameForUser(Args.User, "_dynNumberOfPublishedMessagesPerHour"));
                // The per-hour value for the user is sent outside the lock and even when no
                // counter instance exists for that user.
                if (sp != null)
                {
                    sp.SendValue(Args.MessageCountPerHourUser);
                }

            }
            //update SPs
            _spOutLastMessage.SendValue("From client " + Args.ClientId + ". Topic=" + Args.Topic + " Payload=" + Args.PayloadString + " Retain=" + Args.Retain + " QOS=" + Args.Qos + ")");
            // All last-message outputs use local time and the raw payload string, whether or not a
            // channel is mapped to the topic.
            _spOutLastMessageClient.SendValue(Args.ClientId);
            _spOutLastMessageTimestamp.SendValue(DateTime.Now);
            _spOutLastMessageTopic.SendValue(Args.Topic);
            _spOutLastMessagePayload.SendValue(Args.PayloadString);
            _spOutLastMessageQos.SendValue(Args.Qos);
            _spOutLastMessageRetain.SendValue(Args.Retain);
            // Channel values, driver forwarding and profile fields are handled in UpdateSPs.
            UpdateSPs(Args);    
            // Plotting state lives in PlotterData and is locked here because
            // CreatePlotDataForTopic reads it while the lock is held.
            if (_Property_ActivatePlotter)
            {
                lock (PlotterData)
                {
                    try
                    {
                        double payload;
                        // Commas become dots before parsing with en-US rules, so "21,5" gives
                        // 21.5. "1,234.5" becomes "1.234.5", which fails to parse. A payload that
                        // does not parse is skipped entirely, and a topic with no numeric message
                        // never appears in the plot list.
                        if (!string.IsNullOrEmpty(Args.PayloadString) && double.TryParse(Args.PayloadString.Replace(",", "."), NumberStyles.Float, CultureInfo.CreateSpecificCulture("en-US"), out payload))
                        {
                            // A topic is added on its first numeric payload, and the list text is
                            // rebuilt from every key. With keys "t1" and "t2" it reads "
                            // \tTopic\r\n\tt1\r\n\tt2".
                            if (!PlotterData.ContainsKey(Args.Topic))
                            {
                                PlotterData.Add(Args.Topic, new List<KeyValuePair<DateTime, double>>());
                                string allTopics = " \tTopic";
                                foreach (string s in PlotterData.Keys)
                                {
                                    allTopics += "\r\n\t" + s;
                                }

                                _spOutKnownTopicsForListView.SendValue(allTopics);
                            }
                            // Each topic keeps a fixed-size history. With a limit of 3 and three
                            // stored values, the oldest is removed before the new one is added, so
                            // the count stays at 3. With a limit of 0, RemoveAt runs on an empty
                            // list, the catch swallows the exception, and no value is kept.
                            if (PlotterData[Args.Topic].Count >= _Property_ValuesPerTopic)
                            {
                                PlotterData[Args.Topic].RemoveAt(0);
                            }
                            PlotterData[Args.Topic].Add(new KeyValuePair<DateTime, double>(DateTime.Now, payload));
                            // The plot is regenerated only when the incoming topic is the one
                            // currently selected.
                            if (SelectedTopicToPlot == Args.Topic)
                            {
                                CreatePlotDataForTopic(SelectedTopicToPlot);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// updates the channel sp values
        /// </summary>
        /// <param name="Args"></param>
        private void UpdateSPs(MqttBrokerWrapper.MessageReceivedArgs Args)
        {
            // Only exact topic keys are looked up, so a message reaches a channel only if its
            // topic string is mapped verbatim.
            if (_mapTopicToChannel != null && _mapTopicToChannel.ContainsKey(Args.Topic))
            {
                MqttBrokerChannel channel = _mapTopicToChannel[Args.Topic];
                object convertedValue = ConvertValue(channel, Args);
                // Change detection is done by the channel. When the value did not change,
                // ValueChangeTimedOut with 1000 may still mark it as changed.
                bool valueChanged = channel.ValueChanged("DecodedValue", convertedValue);
                if (!valueChanged)
                {
                    int valuePublishedUpdated = 0;
                    if (channel.Timestamps.ContainsKey("ValuePublished"))
                    {
                        valuePublishedUpdated = channel.Timestamps["ValuePublished"];
                    }
                    valueChanged = channel.ValueChangeTimedOut("ValuePublished", 1000);
                }
                // Driver gateways receive the converted value on every detected change, whether or
                // not the channel is subscribed.
                if (valueChanged)
                {
                    //drivers
                    SendObjectToDriverGateways(channel, convertedValue);
                }
                // Shared-property updates need both a change and the channel's Subscribe flag.
                if (valueChanged && channel.Subscribe)
                {
                    try
                    {
                        // The value is converted a second time here; this result is the one sent
                        // to the _Value property.
                        object value = ConvertValue(channel, Args);    
                        
                        SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_Payload"));
                        // A null payload skips only the byte-array output; the value, timestamp
                        // and QoS outputs still update.
                        if (sp != null && Args.Payload != null)                    
                        {
                            // A zero byte is placed in front of the payload bytes, so {0x41, 0x42}
                            // is sent as {0x00, 0x41, 0x42}.
                            var payload = new List<byte>();
                            payload.Add(0);
                            payload.AddRange(Args.Payload);
                            sp.SendValue(new DataPointByteArrayValue(payload.ToArray()));
                        }                                        
                        
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_Value"));
                        if (sp != null )                    
                        {
                            sp.SendValue(value);
                        }
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_Timestamp"));
                        if (sp != null)
                        {
                            sp.SendValue(DateTime.Now);
                        }
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_Qos"));
                        if (sp != null)
                        {
                            sp.SendValue(Args.Qos);
                        }
                        //profiles
                        string payloadString = Args.PayloadString;
                        // Profile fields are extracted only for channels that have a profile id.
                        if (!string.IsNullOrEmpty(channel.ProfileId))
                        {
                            JObject jsonObject = null;
                            try
                            {
                                // JObject.Parse throws for anything that is not a JSON object,
                                // such as a plain number or an array. The object then stays null,
                                // and the null handed to HandleProfileFields makes its type check
                                // throw inside that method's own catch, so no fields are updated.
                                jsonObject = JObject.Parse(payloadString);
                            }
                            catch (Exception e)
                            {
                                PrintMessageToDebugSp("Exception parsing message to json object: " + payloadString, true, false);
                            }
                            string objectHierarchie = "";
                            HandleProfileFields(channel, jsonObject, objectHierarchie);
                        }
                    }
                    catch (Exception e)
                    {
                        // Any failure while updating the channel outputs is logged by channel
                        // name, and the exception is not rethrown.
                        PrintMessageToDebugSp("Exception updating channel " + channel.Name, true, false);
                    }                
                }
            }
        }

        /// <summary>
        /// handles profile fields of json message payload objects
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="jsonObject"></param>
        /// <param name="objectHierarchie"></param>
        private void HandleProfileFields(MqttBrokerChannel channel, Object jsonObject, string objectHierarchie)
        {
            // The JSON token tree is walked recursively. Containers (JObject, JArray, JProperty)
            // pass their children down, and every leaf JValue produces one field update through
            // TriggerFieldSp. Types are compared exactly rather than with "is", and any exception,
            // including one caused by a null token, is swallowed.
            try
            {
                if (jsonObject.GetType() == typeof(JObject))
                {
                    JObject obj = (JObject)jsonObject;
                    foreach (JToken child in obj.Children())
                    {
                        HandleProfileFields(channel, child, objectHierarchie);
                    }
                }
                else if (jsonObject.GetType() == typeof(JArray))
                {
                    JArray array = (JArray)jsonObject;
                    foreach (JToken child in array.Children())
                    {
                        HandleProfileFields(channel, child, objectHierarchie);
                    }
                }
                else if (jsonObject.GetType() == typeof(JProperty))
                {
                    JProperty property = (JProperty)jsonObject;
                    foreach (JToken child in property.Children())
                    {
                        if (!child.HasValues)
                        {
                            HandleProfileFields(channel, child, objectHierarchie);
                        }
                        else
                        {
                            // The hierarchy string grows with property names, but the field path
                            // used for the update comes from the leaf's own Path property.
                            objectHierarchie += property.Name;
                            HandleProfileFields(channel, child, objectHierarchie);
                        }
                    }
                }
                else if (jsonObject.GetType() == typeof(JValue))
                {
                    JValue value = (JValue)jsonObject;
                    string path = value.Path;
                    // Json.NET writes a property name in bracket form when the plain form would be
                    // ambiguous, such as a name containing a dot. This loop rewrites every bracket
                    // segment into dotted form and marks dots inside names as "#$#".
                    // "data['a.b'].c" becomes "data.a#$#b.c"; a leading "['a.b']" gets no dot in
                    // front and becomes "a#$#b".
                    while (path.Contains("['"))
                    {
                        //Issue20: Enable sp names containing dots:
                        //AC_OUT_POWER_LIMIT_IN_W": {"Power":2000}
                        //AC_OUT_POWER_LIMIT_IN_W['Power']
                        int indexH1 = path.IndexOf("['");
                        int indexH2 = path.IndexOf("']");
                        string part1 = path.Substring(0, indexH1);
                        string part3 = path.Substring(indexH1 + 2, indexH2-indexH1-2).Replace(".", "#$#");
                        string part2 = path.Substring(indexH2 + 2, path.Length - indexH2 - 2);
                        if (!string.IsNullOrEmpty(part1))
                        {
                            part1 += ".";
                        }
                        path = part1 + part3 + part2;
                    }
                    // Path separators become "#", then the protected dots are restored.
                    // "data.a#$#b.c" turns into "data#a.b#c". Array indices stay as they are, so
                    // "list[0].x" gives "list[0]#x".
                    string pathModified = path.Replace(".", "#");
                    pathModified = pathModified.Replace("#$#", ".");
                    TriggerFieldSp(channel, pathModified, value.Value);
                }

            }
            catch (Exception e)
            {
            }

        }

        /// <summary>
        /// updates field sp or key value pair sp
        /// </summary>
        /// <param name="device"></param>
        /// <param name="path"></param>
        /// <param name="value"></param>
        private void TriggerFieldSp(MqttBrokerChannel device, string path, object value)
        {
            // The raw value is stored on the channel before any factor or date conversion is
            // applied.
            device.SetFieldValue(path, value);
            DeviceProfile deviceProfileChannels = null;
            //check if known profile channel path
            foreach (DeviceProfile deviceProfile in _Property_Profiles.Values)
            {
                // Only non-container profiles with the channel's profile id are searched for the
                // path. The break exits only the inner loop, so when several profiles match, the
                // last one found wins.
                if (!deviceProfile.IsContainer && deviceProfile.ProfileId.Equals(device.ProfileId))
                {
                    List<string> known_sps2 = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(deviceProfile, _ProfilesById);
                    foreach (string value2 in known_sps2)
                    {
                        if (value2.Equals(path))
                        {
                            deviceProfileChannels = deviceProfile;
                            break;
                        }
                    }
                }
            }
            //factor
            if (SydefenValueChecker.IsNumeric(value))
            {
                // Numeric values are scaled only when a profile channel matched. 2000 with a
                // Factor of 0.001 becomes 2.0 as a double; unmatched numbers keep their original
                // type.
                if (deviceProfileChannels != null)
                {
                    value = (double)Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)) * deviceProfileChannels.Factor;
                }
            }
            //dates
            else if (value != null && value.GetType() == typeof(DateTime))
            {
                try
                {                
                    value = Convert.ToDateTime(value);
                }
                catch
                {
                    //not needed
                }
            }
            else
            {
                DateTime dateValue;
                // A string is turned into a DateTime only when the matched profile channel's type
                // is DateTime. TryParse uses the current culture, and a failed parse leaves the
                // string unchanged.
                if (value != null && value.GetType() == typeof(string) && deviceProfileChannels != null && deviceProfileChannels.Type.DataType == TypeSurrogate.Create(typeof(DateTime).FullName).DataType &&  DateTime.TryParse((string)value, out dateValue))
                {
                    value = dateValue;
                }
            }
                    
            //send sp
            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceField(device, path));        
            // The property name comes from the channel and the field path. A missing property is
            // reported only as a verbose debug message.
            if (sp != null)
            {            
                sp.SendValue(value);                        
            }
            else
            {
                PrintMessageToDebugSp("SP not found for json object path: " + path, false, true);
            }
        }

        /// <summary>
        /// handle debug events
        /// </summary>
        /// <param name="Args"></param>
        private void OnDebug(MqttBrokerWrapper.DebugEventArgs Args)
        {
            // Debug events from the wrapper are passed straight on with their trace, verbose-only
            // and level settings.
            PrintMessageToDebugSp(Args.message, Args.trace, Args.verboseOnly, Args.verboseLevel);
        }
        
        /// <summary>
        /// handles server state changed events
        /// </summary>
        /// <param name="Args"></param>
        private void OnServerStateChanged(MqttBrokerWrapper.ServerStateChangedEventArgs Args)
        {        
            // lastRunningState is nullable, so the first event always counts as a change. Repeated
            // events with the same state do nothing.
            if(lastRunningState != Args.running)
            {
                PrintMessageToDebugSp("ServerState changed -> " + Args.running, false, false);
                
                // The running state is sent before the uptime fields are reset or started.
                _spOutState.SendValue(Args.running);
                //reset uptime if broker not running
                if (!Args.running)
                {
                    // Setting _serverStart to MinValue stops the second timer from counting broker
                    // uptime, and both uptime outputs are cleared to null.
                    _uptimeSeconds = 0;
                    _serverStart = DateTime.MinValue;
                    _spOutUpTime.SendValue(null);
                    _spOutUpTimeFormatted.SendValue(null);
                }
                //set start time if (re)started
                else if (lastRunningState == false || !lastRunningState.HasValue)
                {
                    // A start after a stop, or the first start, resets the counter and starts it
                    // from now. The formatted output starts at "00.00:00:00".
                    _uptimeSeconds = 0;
                    _serverStart = DateTime.Now;
                    _spOutUpTime.SendValue(0);
                    _spOutUpTimeFormatted.SendValue(new TimeSpan(0).ToString(@"dd\.hh\:mm\:ss"));
                }            
            }
            // The state is recorded on every event, including those that changed nothing.
            lastRunningState = Args.running;        
        }

        /// <summary>
        /// handles connection changed events
        /// </summary>
        /// <param name="Args"></param>
        private void OnConnectionChanged(MqttBrokerWrapper.ConnectionChangedEventArgs Args)
        {
            if (Args.connected)
            {
                PrintMessageToDebugSp("Client connected: " + Args.clientId, false, false);
            }
            else
            {
                PrintMessageToDebugSp("Client disconnected: " + Args.clientId, false, false);
            }
            
            // Only clients that have dynamic channels get their connected flag updated. The totals
            // below are updated for every client.
            if (_knownClientChannels.ContainsKey(Args.clientId))
            {
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameForClient(Args.clientId, "_dynConnected"));
                if (sp != null)
                {
                    sp.SendValue(Args.connected);
                }
            }

            // Client and subscription totals come from the event arguments, not from local
            // counting.
            _spOutNumberOfClients.SendValue(Args.clientCount);
            _spOutNumberOfSubscripedTopics.SendValue(Args.subscriptionCount);
            _spOutNumberOfSubscripedTopicsUnique.SendValue(Args.uniqueSubscriptionCount);
            // The client list is printed again after every connect or disconnect.
            PrintClientList(extendedClientList);
        }

        /// <summary>
        /// handles subscription changed events
        /// </summary>
        /// <param name="Args"></param>
        private void OnSubscriptionChanged(MqttBrokerWrapper.SubscriptionChangedEventArgs Args)
        {
            if (Args.subscribed)
            {
                PrintMessageToDebugSp("New Subscription for client " + Args.clientId + ": " + Args.topic, false, true, 2);
            }
            else
            {
                PrintMessageToDebugSp("Subscription deleted for client " + Args.clientId + ": " + Args.topic, false, true, 2);
            }
            // Subscription totals are taken from the event, so they stay in line with the broker
            // after each add or remove.
            _spOutNumberOfSubscripedTopics.SendValue(Args.totalSubscriptionCount);
            _spOutNumberOfSubscripedTopicsUnique.SendValue(Args.uniqueSubscriptionCount);
        }

        public override bool ShowInDataPointListWindow()
        {
            // Always true for this component.
            return true;
        }

        public override Sydefen.Definitions.Info.ConnectionComponentInfo GetConnectionDatapoints(Lazy<Sydefen.Definitions.Info.SharedPropertyInfoList> lst)
        {
            // Building the connection data points is delegated to the info creator for this
            // component.
            return MqttBrokerConnectionComponentInfoCreator.Create(this, lst);
        }

        #region Statistics

        /// <summary>
        /// called every second
        /// </summary>
        /// <param name="obj"></param>
        private void _secondTimerCallback(string obj)
        {
            //track stored messages
            if (_mqtt != null && LastRetainedCount != _mqtt.GetRetainedMessagesCount())
            {
                // The retained count is sent only when it differs from the last recorded value,
                // and then recorded. The wrapper is queried up to three times per tick.
                if(_spOutRetainedMessages != null)
                {
                    _spOutRetainedMessages.SendValue(_mqtt.GetRetainedMessagesCount());
                }
                LastRetainedCount = _mqtt.GetRetainedMessagesCount();
            }

            try
            {
                // Uptime counts only while a start time is set, which OnServerStateChanged
                // controls.
                if (_serverStart != DateTime.MinValue && _spOutUpTime != null && _spOutUpTimeFormatted != null)
                {
                    // One is added per tick. On every 60th value, the counter is resynced from the
                    // wall clock so timer drift does not build up. After 60 ticks covering 62.4
                    // real seconds, it becomes 62.
                    _uptimeSeconds++;
                    //sync from time to prevent too much wrong values
                    if (_uptimeSeconds % 60 == 0)
                    {
                        _uptimeSeconds = (int)(DateTime.Now - _serverStart).TotalSeconds;
                    }
                    // Sending is skipped when the value equals the last one sent. For example, if
                    // the last value sent was 59, the counter reaches 60, and the resync gives 59,
                    // nothing is sent.
                    if (lastUptimeSent != _uptimeSeconds)
                    {
                        _spOutUpTime.SendValue(_uptimeSeconds);
                        // Seconds are turned into ticks using long arithmetic. 90061 seconds
                        // formats as "01.01:01:01".
                        TimeSpan ts = new TimeSpan(_uptimeSeconds * TimeSpan.TicksPerSecond);
                        _spOutUpTimeFormatted.SendValue(ts.ToString(@"dd\.hh\:mm\:ss"));
                    }
                    lastUptimeSent = _uptimeSeconds;            
                }
                // Bridge uptime uses the same count-and-resync scheme, driven by _bridgeStart.
                if (_bridgeStart != DateTime.MinValue && _spOutUptimeBridge != null && _spOutUptimeBridgeFormatted != null)
                {
                    _uptimeBridgeSeconds++;
                    //sync from time to prevent too much wrong values
                    if (_uptimeBridgeSeconds % 60 == 0)
                    {
                        _uptimeBridgeSeconds = (int)(DateTime.Now - _bridgeStart).TotalSeconds;
                    }
                    if (lastUptimeSentBridge != _uptimeBridgeSeconds)
                    {
                        _spOutUptimeBridge.SendValue(_uptimeBridgeSeconds);
                        TimeSpan tsb = new TimeSpan(_uptimeBridgeSeconds * TimeSpan.TicksPerSecond);
                        _spOutUptimeBridgeFormatted.SendValue(tsb.ToString(@"dd\.hh\:mm\:ss"));
                    }
                    lastUptimeSentBridge = _uptimeBridgeSeconds;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// publish value summary counter sp update
        /// </summary>
        /// <param name="Args"></param>
        private void _publishCountStatistics_Component_OnUpdate(StatisticsCounter.UpdateEventArgs Args)
        {
            try
            {
                // Only the spans present in the event are updated; outputs for other spans keep
                // their last values. Total has only a current value, while the other spans send
                // both the current and the previous period.
                foreach (StatisticsCounter.SpanType span in Args.EventData.Keys)
                {
                    if (span == StatisticsCounter.SpanType.Total)
                    {
                        _spOutNumberOfPublishedMessagesTotal.SendValue(Args.EventData[span].GetValue(StatisticsCounter.PeriodType.Current));
                    }
                    else if (span == StatisticsCounter.SpanType.Minute)
                    {
                        _spOutNumberOfPublishedMessagesCurrentMinute.SendValue(Args.EventData[span].GetValue(StatisticsCounter.PeriodType.Current));
                        _spOutNumberOfPublishedMessagesLastMinute.SendValue(Args.EventData[span].GetValue(StatisticsCounter.PeriodType.Last));
                    }
                    else if (span == StatisticsCounter.SpanType.Hour)
                    {
                        _spOutNumberOfPublishedMessagesCurrentHour.SendValue(Args.EventData[span].GetValue(StatisticsCounter.PeriodType.Current));
                        _spOutNumberOfPublishedMessagesLastHour.SendValue(Args.EventData[span].GetValue(StatisticsCounter.PeriodType.Last));
                    }
                    else if (span == StatisticsCounter.SpanType.Day)
                    {
                        _spOutNumberOfPublishedMessagesCurrentDay.SendValue(Args.EventData[span].GetValue(StatisticsCounter.PeriodType.Current));
                        _spOutNumberOfPublishedMessagesLastDay.SendValue(Args.EventData[span].GetValue(StatisticsCounter.PeriodType.Last));
                    }
                    else if (span == StatisticsCounter.SpanType.Week)
                    {
                        _spOutNumberOfPublishedMessagesCurrentWeek.SendValue(Args.EventData[span].GetValue(StatisticsCounter.PeriodType.Current));
                        _spOutNumberOfPublishedMessagesLastWeek.SendValue(Args.EventData[span].GetValue(StatisticsCounter.PeriodType.Last));
                    }
                    else if (span == StatisticsCounter.SpanType.Month)
                    {
                        _spOutNumberOfPublishedMessagesCurrentMonth.SendValue(Args.EventData[span].GetValue(StatisticsCounter.PeriodType.Current));
                        _spOutNumberOfPublishedMessagesLastMonth.SendValue(Args.EventData[span].GetValue(StatisticsCounter.PeriodType.Last));
                    }
                    else if (span == StatisticsCounter.SpanType.Year)
                    {
                        _spOutNumberOfPublishedMessagesCurrentYear.SendValue(Args.EventData[span].GetValue(StatisticsCounter.PeriodType.Current));
                        _spOutNumberOfPublishedMessagesLastYear.SendValue(Args.EventData[span].GetValue(StatisticsCounter.PeriodType.Last));
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are written to the trace rather than the debug property, and the
                // remaining spans of that event are not updated.
                Sydefen.Definitions.SimpleTrace.Error("MqttBroker - Counter Update Exception (store to rtb): " + e.Message);
            }
        }

        #endregion

    }
    #endregion
}

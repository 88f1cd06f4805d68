/*
 * Converts incoming channel payloads into typed values, republishes queued messages on the broker,
 * forwards values to the driver gateway connections, and pushes per-client and per-user publish
 * counts into shared properties. FillChannelMap rebuilds the lookup tables from the configured
 * channels, clients and profiles. Those tables are keyed by topic, client name, Modbus reference
 * and BACnet object, and each gateway table is filled only while its connection has a non-zero
 * NETID. AddToProcessQueue and AddToCytezaQueue each feed a queue that is drained by at most one
 * background task at a time, guarded by a running flag under its own lock. The first calls
 * PublishMessage per item, which decodes through ConvertValue and republishes the raw bytes; the
 * second sends prepared packets with a pause between them.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Text;
using System.Threading.Tasks;


using System.Net.Sockets;
using Sydefen.Component.ComponentProvider.Interface;
using Sydefen.Base.Schedule;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.ModeControl;
using Sydefen.Definitions.TimeSeries;
using Sydefen.Definitions.Devices;

namespace Sydefen.ComponentProvider.Components.MqttBroker
{
	/// <summary>
	/// The class handles Mqtt server features
	/// </summary>
	public partial class MqttBrokerComponent : SydefenComponent, IDataConfigAccess
	{
        private Boolean DriverActivated = true;
        /// <summary>
        /// Threshold for verbose-only debug output: PrintMessageToDebugSp shows such a message only
        /// when its level is at most this value, so with the default 1 a message of level 2 is
        /// dropped.
        /// </summary>
        private int VerboseLevel = 1;

        private object runtimeDbLock = new Object();
        private DateTime _serverStart = DateTime.MinValue;

        /// <summary>
        /// Passed along with each profile to DeviceProfiles_GetAllSpNamesForProfileChannel in
        /// FillChannelMap.
        /// </summary>
        private Dictionary<Int32, Definitions.Common.DeviceProfile> _ProfilesById = new Dictionary<Int32, Definitions.Common.DeviceProfile>();

        private List<string> _topicsToBridge = new List<string>();
        private List<string> _skipBridgedtopics = new List<string>();
        private List<string> _knownTopics = new List<string>();

        private string compId = "";
        private string compName = "";

        /// <summary>
        /// System.Timers.Timer takes its interval in milliseconds, so once enabled it ticks every
        /// half second.
        /// </summary>
        System.Timers.Timer delayTimerJsonGeneration = new System.Timers.Timer(500);
        private List<Definitions.MqttBroker.MqttBrokerChannel> _channelsToGenerateJsonFor = new List<Definitions.MqttBroker.MqttBrokerChannel>();

        #region PlotterData        

        /// <summary>
        /// Topic am PlotControl
        /// </summary>
        private string SelectedTopicToPlot = "";

        public Dictionary<string, Object> LastValues = new Dictionary<string, object>();
        private List<string> topicLimitReachedUser = new List<string>();
        
        #endregion

        private List<string> _blockedUsers = new List<string>();
        private DateTime _bridgeStart = DateTime.MinValue;

        private Dictionary<String, List<KeyValuePair<DateTime, Double>>> PlotterData = new Dictionary<string, List<KeyValuePair<DateTime, Double>>>();

        private int LastRetainedCount = -1;

        /// <summary>
        /// Handles an update from the per-client publish counter. Args.InstanceName picks the
        /// client, and each span key in the event data is written to that client's shared
        /// properties.
        /// </summary>
        private void _publishCountStatistics_Clients_OnUpdate(Utils.Common.StatisticsCounter.UpdateEventArgs Args)
        {
            foreach (Utils.Common.StatisticsCounter.SpanType key in Args.EventData.Keys)
            {
                string user = Args.InstanceName;
                Component.Definitions.Communication.SharedProperty spPublishCount = null;
                Component.Definitions.Communication.SharedProperty spPublishCountLast = null;
                // Total maps to a single running count. Every other span maps to a current-period
                // property and a last-period property, whose names are built by GetSpNameForClient
                // from the client and a fixed suffix.
                switch (key)
                {
                    case Utils.Common.StatisticsCounter.SpanType.Total:
                        spPublishCount = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForClient(user, "_dynNumberOfPublishedMessagesTotal"));
                        break;
                    case Utils.Common.StatisticsCounter.SpanType.Minute:
                        spPublishCount = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForClient(user, "_dynNumberOfPublishedMessagesCurrentMinute"));
                        spPublishCountLast = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForClient(user, "_dynNumberOfPublishedMessagesLastMinute"));
                        break;
                    case Utils.Common.StatisticsCounter.SpanType.Hour:
                        spPublishCount = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForClient(user, "_dynNumberOfPublishedMessagesCurrentHour"));
                        spPublishCountLast = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForClient(user, "_dynNumberOfPublishedMessagesLastHour"));
                        break;
                    case Utils.Common.StatisticsCounter.SpanType.Day:
                        spPublishCount = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForClient(user, "_dynNumberOfPublishedMessagesCurrentDay"));
                        spPublishCountLast = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForClient(user, "_dynNumberOfPublishedMessagesLastDay"));
                        break;
                    case Utils.Common.StatisticsCounter.SpanType.Week:
                        spPublishCount = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForClient(user, "_dynNumberOfPublishedMessagesCurrentWeek"));
                        spPublishCountLast = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForClient(user, "_dynNumberOfPublishedMessagesLastWeek"));
                        break;
                    case Utils.Common.StatisticsCounter.SpanType.Month:
                        spPublishCount = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForClient(user, "_dynNumberOfPublishedMessagesCurrentMonth"));
                        spPublishCountLast = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForClient(user, "_dynNumberOfPublishedMessagesLastMonth"));
                        break;
                    case Utils.Common.StatisticsCounter.SpanType.Year:
                        spPublishCount = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForClient(user, "_dynNumberOfPublishedMessagesCurrentYear"));
                        spPublishCountLast = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForClient(user, "_dynNumberOfPublishedMessagesLastYear"));
                        break;
                }

                // Either property stays null for a span that is not listed in the switch, and
                // spPublishCountLast always stays null for Total; a null property is simply not
                // sent.
                if (spPublishCount != null)
                {
                    // The current-period count goes to the "Current…" property and the completed
                    // previous period goes to the "Last…" property, so one update refreshes both
                    // views of a span.
                    spPublishCount.SendValue(Args.EventData[key].GetValue(Utils.Common.StatisticsCounter.PeriodType.Current));
                }

                if (spPublishCountLast != null)
                {
                    spPublishCountLast.SendValue(Args.EventData[key].GetValue(Utils.Common.StatisticsCounter.PeriodType.Last));
                }
            }
        }

        /// <summary>
        /// Same mapping as the client handler, but the names are built by GetSpNameForUser, so the
        /// counts land on the user's shared properties instead of the client's.
        /// </summary>
        private void _publishCountStatistics_Users_OnUpdate(Utils.Common.StatisticsCounter.UpdateEventArgs Args)
        {
            foreach (Utils.Common.StatisticsCounter.SpanType key in Args.EventData.Keys)
            {
                string user = Args.InstanceName;
                Component.Definitions.Communication.SharedProperty spPublishCount = null;
                Component.Definitions.Communication.SharedProperty spPublishCountLast = null;
                switch (key)
                {
                    case Utils.Common.StatisticsCounter.SpanType.Total:
                        spPublishCount = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(user, "_dynNumberOfPublishedMessagesTotal"));
                        break;
                    case Utils.Common.StatisticsCounter.SpanType.Minute:
                        spPublishCount = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(user, "_dynNumberOfPublishedMessagesCurrentMinute"));
                        spPublishCountLast = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(user, "_dynNumberOfPublishedMessagesLastMinute"));
                        break;
                    case Utils.Common.StatisticsCounter.SpanType.Hour:
                        spPublishCount = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(user, "_dynNumberOfPublishedMessagesCurrentHour"));
                        spPublishCountLast = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(user, "_dynNumberOfPublishedMessagesLastHour"));
                        break;
                    case Utils.Common.StatisticsCounter.SpanType.Day:
                        spPublishCount = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(user, "_dynNumberOfPublishedMessagesCurrentDay"));
                        spPublishCountLast = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(user, "_dynNumberOfPublishedMessagesLastDay"));
                        break;
                    case Utils.Common.StatisticsCounter.SpanType.Week:
                        spPublishCount = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(user, "_dynNumberOfPublishedMessagesCurrentWeek"));
                        spPublishCountLast = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(user, "_dynNumberOfPublishedMessagesLastWeek"));
                        break;
                    case Utils.Common.StatisticsCounter.SpanType.Month:
                        spPublishCount = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(user, "_dynNumberOfPublishedMessagesCurrentMonth"));
                        spPublishCountLast = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(user, "_dynNumberOfPublishedMessagesLastMonth"));
                        break;
                    case Utils.Common.StatisticsCounter.SpanType.Year:
                        spPublishCount = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(user, "_dynNumberOfPublishedMessagesCurrentYear"));
                        spPublishCountLast = SharedProperties.GetSharedPropertyByInternalName(Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(user, "_dynNumberOfPublishedMessagesLastYear"));
                        break;
                }

                // A null property is skipped for the same reason as in the client handler.
                if (spPublishCount != null)
                {
                    spPublishCount.SendValue(Args.EventData[key].GetValue(Utils.Common.StatisticsCounter.PeriodType.Current));
                }

                if (spPublishCountLast != null)
                {
                    spPublishCountLast.SendValue(Args.EventData[key].GetValue(Utils.Common.StatisticsCounter.PeriodType.Last));
                }
            }
        }

        /// <summary>
        /// Copies each dictionary entry into its own serializable key-value item, in the
        /// dictionary's enumeration order; an empty dictionary gives an empty list.
        /// </summary>
        private Definitions.SerializableStringLongKeyValuePairList GetSerializableKvp(Dictionary<string, long> list)
        {
            // wandle in eine serialisierbare Liste mit String-Long Kvp um, sodass damit arbeiten kann
            Definitions.SerializableStringLongKeyValuePairList output = new Definitions.SerializableStringLongKeyValuePairList();
            foreach (string key in list.Keys)
            {
                output.Add(new Definitions.SerializableKeyValuePairs.SerializableStringLongKeyValuePair(new KeyValuePair<string, long>(key, list[key])));
            }
            return output;
        }

        /// <summary>
        /// Configured clients keyed by Name, rebuilt in FillChannelMap; when two clients share a
        /// name, the first one enumerated wins.
        /// </summary>
        private Dictionary<string, Definitions.MqttBroker.MqttBrokerClient> _knownClientChannels = new Dictionary<string, Definitions.MqttBroker.MqttBrokerClient>();
        /// <summary>
        /// For each ProfileId of a non-container profile, the distinct shared-property names that
        /// the profile helper returns, rebuilt in FillChannelMap.
        /// </summary>
        private Dictionary<string, List<string>> _ProfileFields = new Dictionary<string, List<string>>();

        /// <summary>
        /// Decodes a payload according to channel.CodingType. Text types are parsed from
        /// PayloadString, and the *Bin types read the raw bytes. Numeric results are multiplied by
        /// channel.Factor and cast back to the coding type. Any parse failure or exception drops
        /// through to the hex-string fallback at the end, so the method returns a value for every
        /// payload instead of throwing.
        /// </summary>
        private Object ConvertValue(Definitions.MqttBroker.MqttBrokerChannel channel, ComponentUtils.Mqtt.MqttBrokerWrapper.MessageReceivedArgs args)
        {
            double doubleValue = 0;
            float floatValue = 0;
            bool boolValue;
            byte byteValue;
            int intValue;
            uint uintValue;
            long longValue;
            ulong ulongValue;
            string s;
            try
            {
                // A CodingType that is not listed here also reaches the hex fallback.
                switch (channel.CodingType)
                {
                    case Definitions.MqttBroker.CodingTypes.String:
                    case Definitions.MqttBroker.CodingTypes.StringUtf8:
                        return args.PayloadString;

                    case Definitions.MqttBroker.CodingTypes.Float:
                        // A comma is turned into a point before parsing with en-US rules, so both
                        // "3,5" and "3.5" parse. For example, "3,5" with Factor 2 gives 7.0f; text
                        // that does not parse falls to the hex fallback.
                        if (float.TryParse(args.PayloadString.Replace(",", "."), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CreateSpecificCulture("en-US"), out floatValue))
                        {
                            return (float)(floatValue * channel.Factor);
                        }
                        break;
                    case Definitions.MqttBroker.CodingTypes.FloatBin:
                        // BitConverter reads the first four bytes in the machine's byte order. A
                        // payload shorter than that throws, and the catch sends it to the hex
                        // fallback.
                        floatValue = BitConverter.ToSingle(args.Payload, 0);
                        return (float)(floatValue * channel.Factor);
                    case Definitions.MqttBroker.CodingTypes.Double:
                        if (double.TryParse(args.PayloadString.Replace(",", "."), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CreateSpecificCulture("en-US"), out doubleValue))
                        {
                            return (double)(doubleValue * channel.Factor);
                        }
                        break;
                    case Definitions.MqttBroker.CodingTypes.DoubleBin:
                        doubleValue = BitConverter.ToDouble(args.Payload, 0);
                        return (double)(doubleValue * channel.Factor);
                    case Definitions.MqttBroker.CodingTypes.Bool:
                        bool? newBoolValue = null;
                        // Quotes are stripped first, so "\"true\"" and true both match. The checks
                        // run in order: the channel's own TrueString and FalseString win over the
                        // built-in words.
                        string boolText = args.PayloadString.Replace("\"", "");
                        if (boolText.Equals(channel.TrueString))
                        {
                            newBoolValue = true;
                        }
                        else if (boolText.Equals(channel.FalseString))
                        {
                            newBoolValue = false;
                        }
                        else if (bool.TryParse(boolText, out boolValue))
                        {
                            newBoolValue = boolValue;
                        }
                        else if (byte.TryParse(boolText, out byteValue))
                        {
                            // A numeric payload returns at once: 0 gives false and any other byte
                            // value, such as 1 or 255, gives true.
                            return Convert.ToBoolean(byteValue);
                        }
                        else if (boolText.ToLower().Equals("on"))
                        {
                            newBoolValue = true;
                        }
                        else if (boolText.ToLower().Equals("off"))
                        {
                            newBoolValue = false;
                        }
                        else if (boolText.ToLower().Equals("open"))
                        {
                            newBoolValue = true;
                        }
                        else if (boolText.ToLower().Equals("closed"))
                        {
                            newBoolValue = false;
                        }
                        else if (boolText.ToLower().Equals("close"))
                        {
                            newBoolValue = false;
                        }
                        else if (boolText.ToLower().Equals("down"))
                        {
                            // "down" reads as true and "up" as false, the reverse of on/off
                            // ordering, so a change to these pairs alters what downstream sees.
                            newBoolValue = true;
                        }
                        else if (boolText.ToLower().Equals("up"))
                        {
                            newBoolValue = false;
                        }
                        // Text that matches none of the cases returns null rather than the hex
                        // fallback, so a Bool channel can produce a null value.
                        return newBoolValue;
                    case Definitions.MqttBroker.CodingTypes.BoolBin:
                        boolValue = BitConverter.ToBoolean(args.Payload, 0);
                        return boolValue;

                    case Definitions.MqttBroker.CodingTypes.Byte:
                        // Unlike the float and double cases, the integer cases do not swap commas
                        // and use the current culture's default parsing. Text that is out of
                        // range, such as "300" for a byte, fails TryParse and falls to the hex
                        // fallback.
                        if (byte.TryParse(args.PayloadString, out byteValue))
                        {
                            return (byte)(byteValue * channel.Factor);
                        }
                        break;
                    case Definitions.MqttBroker.CodingTypes.ByteBin:
                        // Only the first byte is used; an empty payload throws and is caught,
                        // which leads to the hex fallback.
                        byteValue = args.Payload[0];
                        return (byte)(byteValue * channel.Factor);
                    case Definitions.MqttBroker.CodingTypes.Int:
                        if (int.TryParse(args.PayloadString, out intValue))
                        {
                            return (int)(intValue * channel.Factor);
                        }
                        break;
                    case Definitions.MqttBroker.CodingTypes.IntBin:
                        intValue = BitConverter.ToInt32(args.Payload, 0);
                        return (int)(intValue * channel.Factor);
                    case Definitions.MqttBroker.CodingTypes.Long:
                        if (long.TryParse(args.PayloadString, out longValue))
                        {
                            return (long)(longValue * channel.Factor);
                        }
                        break;
                    case Definitions.MqttBroker.CodingTypes.LongBin:
                        longValue = BitConverter.ToInt64(args.Payload, 0);
                        return (long)(longValue * channel.Factor);
                    case Definitions.MqttBroker.CodingTypes.UInt:
                        if (uint.TryParse(args.PayloadString, out uintValue))
                        {
                            return (uint)(uintValue * channel.Factor);
                        }
                        break;
                    case Definitions.MqttBroker.CodingTypes.UIntBin:
                        uintValue = BitConverter.ToUInt32(args.Payload, 0);
                        return (uint)(uintValue * channel.Factor);
                    case Definitions.MqttBroker.CodingTypes.ULong:
                        if (ulong.TryParse(args.PayloadString, out ulongValue))
                        {
                            return (ulong)(ulongValue * channel.Factor);
                        }
                        break;
                    case Definitions.MqttBroker.CodingTypes.ULongBin:
                        ulongValue = BitConverter.ToUInt64(args.Payload, 0);
                        return (ulong)(ulongValue * channel.Factor);
                    case Definitions.MqttBroker.CodingTypes.ByteArray:
                        // A zero byte is placed in front of the payload, so three payload bytes
                        // become a four-byte array starting with 0.
                        List<byte> data = new List<byte>();
                        data.Add(0);
                        data.AddRange(args.Payload);
                        return new Definitions.DataPoint.DataPointByteArrayValue(data.ToArray());

                }
            }
            catch (Exception)
            {
            }
            // Fallback when no case produced a value. Each byte becomes "0x" plus two lowercase
            // hex digits, joined by single spaces. For example, bytes 31 and 160 give "0x1f 0xa0",
            // and an empty payload gives an empty string.
            s = "";
            foreach (byte value in args.Payload)
            {
                if (s != "")
                {
                    s = s + " ";
                }
                s = s + "0x" + value.ToString("x2");
            }
            return s;

        }

        /// <summary>
        /// Sends a debug line to _spOutDebug when that property is set. With traceLog, it also
        /// writes an error trace entry.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog = false, bool verboseOnly = false, int level = 1)
        {
            // A message with verboseOnly false is always emitted. A verboseOnly message needs
            // Verbose to be on and its level to be at most VerboseLevel.
            if (!verboseOnly || (Verbose && VerboseLevel >= level))
            {
                // The component name and id come first, followed by a fixed marker, so the
                // receiver can tell which component the text came from.
                string m = compName + " (" + compId + ") Debug$%&" + message;
                if (_spOutDebug != null) _spOutDebug.SendValue(m);
                if (traceLog)
                {
                    Definitions.SimpleTrace.Error("MqttBroker: " + message);
                }                
            }
        }

        #region Runtimevalues

        /// <summary>
        /// Stores runtimevalues to local db
        /// </summary>
        private void RuntimeValuesStore()
        {
        }

        /// <summary>
        /// Loads runtimevalues
        /// </summary>
        private void RuntimeValuesLoad()
        {
        }

        #endregion

        /// <summary>
        /// Rebuilds every lookup table from the current configuration, so it needs to run again
        /// after channels, clients, profiles or gateway connections change. A channel absent from a
        /// table is not reachable through that route.
        /// </summary>
        private void FillChannelMap()
        {
            // These two are cleared in place, while the other maps below are replaced by new
            // instances; any code that kept a reference to an old replaced map still sees its old
            // content.
            _ProfileFields.Clear();
            _knownClientChannels.Clear();

            _mapTopicToChannel = new Dictionary<string, Definitions.MqttBroker.MqttBrokerChannel>();
            foreach (Definitions.MqttBroker.MqttBrokerChannel channel in _Property_Channels.Values)
            {
                // Topics are unique keys, so when two channels share a topic, only the first one
                // enumerated is mapped.
                if (!_mapTopicToChannel.ContainsKey(channel.Topic))
                {
                    _mapTopicToChannel.Add(channel.Topic, channel);
                }
            }
            
            foreach (Definitions.MqttBroker.MqttBrokerClient client in _Property_Clients.Values)
            {
                if (!_knownClientChannels.ContainsKey(client.Name))
                {
                    _knownClientChannels.Add(client.Name, client);
                }
            }

            _mapFullTopicToChannel = new Dictionary<string, Definitions.MqttBroker.MqttBrokerChannel>();
            _mapModbusNameToChannel = new Dictionary<string, Definitions.MqttBroker.MqttBrokerChannel>();
            _mapBacnetServerObjectToChannel = new Dictionary<Definitions.BacNet.BacnetObjectTypes, Dictionary<uint, Definitions.MqttBroker.MqttBrokerChannel>>();
            _mapBacnetClientObjectToChannel = new Dictionary<uint, Dictionary<Definitions.BacNet.BacnetObjectTypes, Dictionary<uint, Definitions.MqttBroker.MqttBrokerChannel>>>();
            Definitions.BacNet.BacnetObjectTypes objectType;
            uint objectInstanceNumber, deviceInstanceNumber = 0;
            foreach (Definitions.MqttBroker.MqttBrokerChannel item in _Property_Channels.Values)
            {
                try
                {
                    // The Modbus table is filled only while the Modbus connection has a non-zero
                    // NETID, and only for channels with a non-empty ModbusReference; a duplicate
                    // reference keeps the first channel.
                    if (_spDriverConnectModbus.NETID != 0)
                    {
                        if (item.ModbusReference != "")
                        {
                            if (!_mapModbusNameToChannel.ContainsKey(item.ModbusReference))
                            {
                                _mapModbusNameToChannel.Add(item.ModbusReference, item);
                            }
                        }
                    }

                    if (_spDriverConnectBacnetServer.NETID != 0)
                    {
                        if (item.BacnetReference != "")
                        {
                            // The object type starts at -1, which is not a defined enum member,
                            // before GetBacnetReference fills it. A reference that fails to parse
                            // adds nothing.
                            objectType = unchecked((Definitions.BacNet.BacnetObjectTypes)(-1));
                            objectInstanceNumber = 0;
                            // The server table is keyed by object type, then instance number. The
                            // device number is filled but not used, and it is not reset here
                            // because only the client branch below reads it.
                            if (item.GetBacnetReference(ref objectType, ref objectInstanceNumber, ref deviceInstanceNumber))
                            {
                                if (!_mapBacnetServerObjectToChannel.ContainsKey(objectType))
                                {
                                    _mapBacnetServerObjectToChannel.Add(objectType, new Dictionary<uint, Definitions.MqttBroker.MqttBrokerChannel>());
                                }
                                if (!_mapBacnetServerObjectToChannel[objectType].ContainsKey(objectInstanceNumber))
                                {
                                    _mapBacnetServerObjectToChannel[objectType].Add(objectInstanceNumber, item);
                                }
                            }
                        }
                    }

                    if (_spDriverConnectBacnetClient.NETID != 0)
                    {
                        if (item.BacnetReference != "")
                        {
                            objectType = unchecked((Definitions.BacNet.BacnetObjectTypes)(-1));
                            deviceInstanceNumber = 0;
                            objectInstanceNumber = 0;
                            if (item.GetBacnetReference(ref objectType, ref objectInstanceNumber, ref deviceInstanceNumber))
                            {
                                // The client table nests three levels, device instance, then
                                // object type, then object instance. Inner dictionaries are
                                // created on first use, and a duplicate object keeps the first
                                // channel.
                                if (!_mapBacnetClientObjectToChannel.ContainsKey(deviceInstanceNumber))
                                {
                                    _mapBacnetClientObjectToChannel.Add(deviceInstanceNumber, new Dictionary<Definitions.BacNet.BacnetObjectTypes, Dictionary<uint, Definitions.MqttBroker.MqttBrokerChannel>>());
                                }
                                if (!_mapBacnetClientObjectToChannel[deviceInstanceNumber].ContainsKey(objectType))
                                {
                                    _mapBacnetClientObjectToChannel[deviceInstanceNumber].Add(objectType, new Dictionary<uint, Definitions.MqttBroker.MqttBrokerChannel>());
                                }

                                if (!_mapBacnetClientObjectToChannel[deviceInstanceNumber][objectType].ContainsKey(objectInstanceNumber))
                                {
                                    _mapBacnetClientObjectToChannel[deviceInstanceNumber][objectType].Add(objectInstanceNumber, item);
                                }
                            }
                        }
                    }

                    
                }
                catch (Exception e)
                {
                    // An exception affects only this channel. It is logged to the debug property
                    // and to the trace, and the loop goes on with the next channel.
                    PrintMessageToDebugSp("FillChannelMap() exception filling up bacnet lists processing channel " + item.Name + ": " + e.Message, true,false);
                }
            }

            foreach (Definitions.Common.DeviceProfile item in _Property_Profiles.Values)
            {
                try
                {
                    // Container profiles are skipped. Each remaining ProfileId gets one list,
                    // which profiles sharing an id fill together.
                    if (!item.IsContainer)
                    {
                        if (!_ProfileFields.ContainsKey(item.ProfileId))
                        {
                            _ProfileFields.Add(item.ProfileId, new List<string>());
                        }

                        List<string> spNames =  Definitions.Common.CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(item, _ProfilesById);
                        foreach (string name in spNames)
                        {
                            // Names are added only once per ProfileId, so the list holds each
                            // shared-property name a single time.
                            if (!_ProfileFields[item.ProfileId].Contains(name))
                            {
                                _ProfileFields[item.ProfileId].Add(name);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    PrintMessageToDebugSp("FillChannelMap() exception filling up _ProfileFields processing profile " + item.Name + ": " + e.Message, true, false);
                }
            }
        }

        #region Overrides

        /// <summary>
        /// returns true if the component is a connection
        /// </summary>
        /// <returns>true if connection</returns>
        public override bool IsConnection()
        {
            return true;
        }

        /// <summary>
        /// Clamps the configured topic limit into 200…10000. For example, -1 or 20000 give 10000, 0
        /// or 150 give 200, and 500 stays 500. A negative value is taken as the maximum, not the
        /// minimum.
        /// </summary>
        public override int GetComponentLicenseValue()
        {
            if (_Property_MaxNumberOfTopics < 0 || _Property_MaxNumberOfTopics > 10000)
            {
                return 10000;
            }
            if (_Property_MaxNumberOfTopics <= 200)
            {
                return 200;
            }
            return _Property_MaxNumberOfTopics;
        }

        #endregion

        #region QueuedMessageHandling

        /// <summary>
        /// The value is forwarded to every gateway whose connection has a non-zero NETID; CYTEZA and
        /// Modbus use the topic with "/" replaced by ".", while BACnet packets keep the raw topic.
        /// </summary>
        private void SendObjectToDriverGateways(Definitions.MqttBroker.MqttBrokerChannel ch, Object newValue)
        {
            if (_spDriverConnectCyteza.NETID != 0)
            {
                // CYTEZA packets go through a queue that is drained with a pause between sends rather
                // than being sent directly.
                AddToCytezaQueue(new CytezaQueueObject() { packet = new Definitions.DriverConnectNetPacket() { AutoIdSender = AutoIncrementID, Name = ch.Topic.Replace("/", "."), Value = newValue}, channel = ch });
            }
            
            // Modbus packets are sent directly, not queued. The channel's ModbusValue timestamp is
            // set before the send.
            if (_spDriverConnectModbus.NETID != 0)
            {
                Definitions.DriverConnectNetPacket packet = new Definitions.DriverConnectNetPacket() { AutoIdSender = AutoIncrementID, Name = ch.Topic.Replace("/", "."), Value = newValue };

                if (ch != null) ch.SetTimeStamp("ModbusValue");
                PrintMessageToDebugSp(string.Format("Send object to modbus. {0} -> {1}", packet.Name, packet.Value), false, true, 1);
                _spDriverConnectModbus.SendValue(packet);
            }

            if (_spDriverConnectBacnetServer.NETID != 0)
            {
                if (ch != null)
                { 
                    Definitions.BacNetServer.DriverInterconnectObject driverConnectObj = new Definitions.BacNetServer.DriverInterconnectObject() { Value = newValue };
                    uint deviceInstanceNumber = 0;
                    // GetBacnetReference writes the object type and instance straight into the
                    // interconnect object's fields. The device number goes into a local that the
                    // server packet does not use, and nothing is sent when the reference cannot be
                    // parsed.
                    if (ch.GetBacnetReference(ref driverConnectObj.ObjectType, ref driverConnectObj.ObjectInstanceNumber, ref deviceInstanceNumber))
                    {
                        Definitions.DriverConnectNetPacket packet = new Definitions.DriverConnectNetPacket() { AutoIdSender = AutoIncrementID, Name = ch.Topic, Value = driverConnectObj };
                        ch.SetTimeStamp("BacnetValue");
                        PrintMessageToDebugSp(string.Format("Send object to bacnet servert. {0} -> {1}", packet.Name, driverConnectObj.Value), false, true, 1);
                        _spDriverConnectBacnetServer.SendValue(packet);
                    }
                }
            }

            if (_spDriverConnectBacnetClient.NETID != 0)
            {
                if (ch != null)
                {
                    Definitions.BacNetClient.DriverInterconnectObject driverConnectObj = new Definitions.BacNetClient.DriverInterconnectObject() { Value = newValue };
                    // For the client gateway, the device instance number is filled into the
                    // interconnect object as well, so the packet addresses a specific remote
                    // device.
                    if (ch.GetBacnetReference(ref driverConnectObj.ObjectType, ref driverConnectObj.ObjectInstanceNumber, ref driverConnectObj.DeviceInstanceNumber))
                    {
                        Definitions.DriverConnectNetPacket packet = new Definitions.DriverConnectNetPacket() { AutoIdSender = AutoIncrementID, Name = ch.Topic, Value = driverConnectObj };
                        ch.SetTimeStamp("BacnetValue");
                        PrintMessageToDebugSp(string.Format("Send object to bacnet client. {0} -> {1}", packet.Name, driverConnectObj.Value), false, true, 1);
                        _spDriverConnectBacnetClient.SendValue(packet);
                    }
                }
            }
        }

        /// <summary>
        /// A concurrent queue, so producers can enqueue without taking a lock while the worker
        /// dequeues.
        /// </summary>
        ConcurrentQueue<MqttQueueObject> _mqttQueue = new ConcurrentQueue<MqttQueueObject>();
        private object mqttQueueRunningLock = new object();
        /// <summary>
        /// Queues a raw payload for publishing and makes sure a worker is draining the queue.
        /// Calling it with a null channel or null payload enqueues nothing, but it can still start
        /// a worker for items already waiting.
        /// </summary>
        private void AddToProcessQueue(Definitions.MqttBroker.MqttBrokerChannel channel, byte[] raw)
        {
            if (channel != null && raw != null)
            {
                _mqttQueue.Enqueue(new MqttQueueObject(channel, raw));
            }
            bool bStart = false;
            lock (mqttQueueRunningLock)
            {
                // A worker starts only if none is running, the broker _mqtt exists and there is
                // work. The flag is set inside the same lock, so two callers cannot both start
                // one.
                if (!mqttQueueRunning && _mqtt != null && _mqttQueue.Count > 0)
                {
                    bStart = true;
                    mqttQueueRunning = true;
                }
            }

            if (bStart)
            {
                // The worker publishes items one by one in arrival order until the queue is seen
                // empty.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        while (true)
                        {
                            MqttQueueObject item = null;
                            // An item that is enqueued after this empty check, but before the flag
                            // is cleared below, stays queued until the next AddToProcessQueue call
                            // starts a new worker.
                            if (_mqttQueue.Count == 0)
                            {
                                break;
                            }
                            if (_mqttQueue.TryDequeue(out item))
                            {
                                if (item != null)
                                {
                                    PublishMessage(item.Channel, item.Raw);
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                    // The flag is cleared both after a normal exit and after an exception, which
                    // stops the loop silently. Any items left in the queue wait for the next call.
                    lock (mqttQueueRunningLock)
                    {
                        mqttQueueRunning = false;
                    }
                });
            }
        }

        Queue<CytezaQueueObject> _cytezaQueue = new Queue<CytezaQueueObject>();
        private object cytezaTaskRunningLock = new object();
        /// <summary>
        /// Adds a prepared packet to the queue for _spDriverConnectCyteza and starts a sending
        /// worker unless one is already running.
        /// </summary>
        private void AddToCytezaQueue(CytezaQueueObject cytezaQueueObject)
        {
            // Queue<T> is not thread-safe, so every access to _cytezaQueue is done under a lock on
            // the queue itself.
            lock (_cytezaQueue)
            {
                try
                {
                    _cytezaQueue.Enqueue(cytezaQueueObject);
                }
                catch
                {

                }
            }

            bool bStart = false;
            // The flag is set to true on every call, but only a caller that found it false starts
            // a worker, so at most one worker drains the queue.
            lock (cytezaTaskRunningLock)
            {
                if (!cytezaTaskRunning)
                {
                    bStart = true;
                }
                cytezaTaskRunning = true;
            }

            if (bStart)
            {
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        while (true)
                        {
                            Definitions.DriverConnectNetPacket packet = null;
                            CytezaQueueObject obj = null;
                            // The dequeue happens under the queue lock, and the send and pause
                            // happen outside it, so producers are not blocked during the 100 ms
                            // wait.
                            lock (_cytezaQueue)
                            {
                                try
                                {
                                    if (_cytezaQueue.Count == 0)
                                    {
                                        break;
                                    }
                                    obj = _cytezaQueue.Dequeue();
                                }
                                catch
                                {
                                }
                            }
                            // A null entry or an entry without a packet is dropped without
                            // sending, and no pause follows.
                            if (obj != null)
                            {

                                if (obj.packet != null)
                                {
                                    if (obj.channel != null)
                                        obj.channel.SetTimeStamp("CytezaValue");
                                    packet = obj.packet;
                                    PrintMessageToDebugSp(string.Format("Send queued object to cyteza. {0} -> {1}", packet.Name, packet.Value), false, true, 1);
                                    _spDriverConnectCyteza.SendValue(packet);
                                    // A 100 ms pause after each CYTEZA send caps the rate at about
                                    // ten packets per second, so 50 queued values take about five
                                    // seconds.
                                    System.Threading.Thread.Sleep(100);
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                    // Clearing the flag after the loop lets the next AddToCytezaQueue start a new
                    // worker; an item added just after the empty check waits for that next call.
                    lock (cytezaTaskRunningLock)
                    {
                        cytezaTaskRunning = false;
                    }
                });
            }
        }

        /// <summary>
        /// Pairs a channel with its raw payload while the item waits in _mqttQueue; both fields are
        /// set once by the constructor.
        /// </summary>
        private class MqttQueueObject
        {
            public byte[] Raw;
            public Definitions.MqttBroker.MqttBrokerChannel Channel;

            public MqttQueueObject(Definitions.MqttBroker.MqttBrokerChannel channel, byte[] raw)
            {
                this.Channel = channel;
                this.Raw = raw;
            }            
        }

        /// <summary>
        /// Holds a prepared CYTEZA packet and the channel whose CytezaValue timestamp is set when it is
        /// sent.
        /// </summary>
        private class CytezaQueueObject
        {
            public Definitions.DriverConnectNetPacket packet;
            public Definitions.MqttBroker.MqttBrokerChannel channel;

        }

        /// <summary>
        /// Runs on the queue worker for each item. The payload is decoded with ConvertValue and
        /// stored on the channel, and the original bytes are published back on the channel's topic.
        /// </summary>
        private void PublishMessage(Definitions.MqttBroker.MqttBrokerChannel channel, byte[] raw)
        {            
            string tp = channel.Topic;
                       
            var chan = channel;
            Object valueToBePublished;

            ComponentUtils.Mqtt.MqttBrokerWrapper.MessageReceivedArgs args = new ComponentUtils.Mqtt.MqttBrokerWrapper.MessageReceivedArgs();
            args.Payload = raw;
            // The raw bytes are decoded as UTF-8 for the text coding types. A null payload becomes
            // an empty string here.
            args.PayloadString = Encoding.UTF8.GetString(raw ?? new byte[0]);
            valueToBePublished = ConvertValue(chan, args);

            // The decoded value is stored and published only when the channel exists, has a
            // non-empty topic and has a payload.
            if (channel != null && !string.IsNullOrEmpty(tp) && raw != null)
            {
                // The decoded value is saved even when the channel is not set to publish, so
                // DecodedValue follows every received message.
                channel.SaveValue("DecodedValue", valueToBePublished);
                if (channel.Publish)
                {
                    channel.SetTimeStamp("ValuePublished");
                    // The original raw bytes are published, not the decoded or factor-scaled
                    // value, using the channel's own QoS and retain setting.
                    _mqtt.Publish(tp, raw, channel.Qos, channel.Retain);                    
                }
            }
        }

        #endregion
    }
}

/*
 * Turns incoming MQTT payloads into typed values according to each channel's coding. It tracks the
 * connection state of a primary broker and any additional brokers, picks one connected broker as
 * master, and publishes uptime, heartbeat and traffic counters to shared properties.
 * OnConnectionChanged sets each connection's serverStart and lastConnectionState, then moves or
 * assigns the master, then calls UpdateCurrentMasterDatapoints, which sends master data only when
 * the master guid differs from _lastMasterGuid. _secondTimerCallback reads the same serverStart,
 * where DateTime.MinValue means "not connected", and counts uptime only while it is set. Counter
 * rollover depends on _lastMinute, which is written once at the end of each tick.
 */
using Sydefen.ComponentUtils;
using Sydefen.ComponentUtils.Cyteza;
using Sydefen.ComponentUtils.Mqtt;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.MqttClient;
using HelperFunctions = Sydefen.Definitions.MqttCommon.HelperFunctions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.MqttCommon;
using Sydefen.Utils;
using Cyteza.Falcon;
using Cyteza.Falcon.ApplicationData;
using Cyteza.Falcon.Sdk;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using MQTTnet;
using MQTTnet.Protocol;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using System.Globalization;

namespace Sydefen.ComponentProvider.Components.MqttClient
{
    public partial class MqttClientComponent : SydefenComponent
    {
        #region MQTT Receiving
        /// <summary>
        /// Picks a conversion by channel.CodingType. Text codings read payloadString, and binary
        /// codings read payload from offset 0 with BitConverter in the machine's byte order.
        /// Numeric results are multiplied by channel.Factor and cast back to the coding's own type.
        /// A failed parse, a coding with no case, or any exception (for example a payload too short
        /// for BitConverter) ends in the hex dump at the bottom instead of a typed value.
        /// </summary>
        private object ConvertValue(MqttClientChannel channel, MqttClientWrapper.MessageReceivedArgs args)
        {
            // Scratch variables shared by the cases; each case writes the one it needs before
            // reading it.
            var dblVal = 0.0;
            var flVal = 0.0f;
            var boolVal = false;
            byte byteVal = 0;
            int intVal = 0;
            uint uintVal = 0;
            long longVal = 0;
            ulong ulongVal = 0;

            try
            {
                switch (channel.CodingType)
                {
                    // UTF8 text is returned as received, with no Factor applied.
                    case CodingTypes.UTF8:
                        return args.payloadString;

                    // These two codings are also handed back as plain text; no numeric decoding
                    // happens here.
                    case CodingTypes.TwoByteFloat:
                    case CodingTypes.EAE_Wirkleistung:
                        return args.payloadString;

                    case CodingTypes.Float:
                        // Commas become dots and the en-US culture is used, so "12,5" parses as
                        // 12.5 on any machine; with Factor 2 the result is 25. Text with a
                        // thousands separator such as "1,234.5" turns into "1.234.5", fails to
                        // parse and goes to the hex dump.
                        if (float.TryParse(args.payloadString.Replace(",", "."), NumberStyles.Float, CultureInfo.CreateSpecificCulture("en-US"), out flVal))
                        {
                            // The scaled result is cast back to float, so the boxed return value
                            // is a float.
                            return (float)(flVal * channel.Factor);
                        }
                        // A parse failure leaves the switch instead of returning, which leads to
                        // the hex dump.
                        break;

                    case CodingTypes.BinaryFloat:
                        // Uses only the first four bytes; longer payloads ignore the rest, and
                        // shorter ones throw and end in the hex dump.
                        flVal = BitConverter.ToSingle(args.payload, 0);
                        return (float)(flVal * channel.Factor);

                    case CodingTypes.Doublefloat:
                        // Same comma-to-dot handling as Float, but parsed as double: "3,25" with
                        // Factor 10 gives 32.5.
                        if (double.TryParse(args.payloadString.Replace(",", "."), NumberStyles.Float, CultureInfo.CreateSpecificCulture("en-US"), out dblVal))
                        {
                            return (double)(dblVal * channel.Factor);
                        }
                        break;

                    case CodingTypes.BinaryDoublefloat:
                        // Uses the first eight bytes of the payload.
                        dblVal = BitConverter.ToDouble(args.payload, 0);
                        return (double)(dblVal * channel.Factor);

                    // Tries its matches in a fixed order. It compares case-sensitively with the
                    // channel's TrueString and FalseString first, then uses bool.TryParse, then a
                    // byte number, then a set of fixed words compared in lower case.
                    case CodingTypes.OnOffToBoolean:
                        bool? res = null;
                        // Removing double quotes lets a JSON-quoted payload such as "ON" with
                        // quotes match the same way as the bare word.
                        string s = args.payloadString.Replace("\"", "");
                        if (s.Equals(channel.TrueString))
                        {
                            res = true;
                        }
                        else if (s.Equals(channel.FalseString))
                        {
                            res = false;
                        }
                        else if (bool.TryParse(s, out boolVal))
                        {
                            res = boolVal;
                        }
                        else
                        {
                            // A number from 0 to 255 returns straight away, with 0 as false and
                            // any other value as true, so "2" gives true; "256" fails the byte
                            // parse and goes on to the word checks.
                            if (byte.TryParse(s, out byteVal))
                            {
                                return Convert.ToBoolean(byteVal);
                            }

                            // The words on, open and down give true; off, closed, close and up
                            // give false.
                            if (s.ToLower().Equals("on"))
                            {
                                res = true;
                            }
                            else if (s.ToLower().Equals("off"))
                            {
                                res = false;
                            }
                            else if (s.ToLower().Equals("open"))
                            {
                                res = true;
                            }
                            else if (s.ToLower().Equals("closed"))
                            {
                                res = false;
                            }
                            else if (s.ToLower().Equals("close"))
                            {
                                res = false;
                            }
                            else if (s.ToLower().Equals("down"))
                            {
                                res = true;
                            }
                            else if (s.ToLower().Equals("up"))
                            {
                                res = false;
                            }
                        }
                        // Text that matches nothing leaves res null, so this coding returns null
                        // and never reaches the hex dump.
                        return res;

                    case CodingTypes.BinaryBoolean:
                        // Reads only the first byte; any nonzero byte gives true.
                        boolVal = BitConverter.ToBoolean(args.payload, 0);
                        return boolVal;

                    case CodingTypes.Byte:
                        // byte.TryParse accepts only 0 to 255 in integer form; anything else goes
                        // to the hex dump.
                        if (byte.TryParse(args.payloadString, out byteVal))
                        {
                            return (byte)(byteVal * channel.Factor);
                        }
                        break;

                    case CodingTypes.BinaryByte:
                        // Takes only the first payload byte; an empty payload throws and ends in
                        // the fallback.
                        byteVal = args.payload[0];
                        return (byte)(byteVal * channel.Factor);

                    case CodingTypes.Int:
                        // The integer codings parse with the default integer style, so text such
                        // as "1.5" or "1,5" fails and goes to the hex dump.
                        if (int.TryParse(args.payloadString, out intVal))
                        {
                            // The cast truncates toward zero, so with a fractional Factor, 7 times
                            // 0.5 gives 3.
                            return (int)(intVal * channel.Factor);
                        }
                        break;

                    case CodingTypes.BinaryInt:
                        // Reads the first four bytes as a signed 32-bit integer.
                        intVal = BitConverter.ToInt32(args.payload, 0);
                        return (int)(intVal * channel.Factor);

                    case CodingTypes.Long:
                        if (long.TryParse(args.payloadString, out longVal))
                        {
                            return (long)(longVal * channel.Factor);
                        }
                        break;

                    case CodingTypes.BinaryLong:
                        // Reads the first eight bytes as a signed 64-bit integer.
                        longVal = BitConverter.ToInt64(args.payload, 0);
                        return (long)(longVal * channel.Factor);

                    case CodingTypes.UInt:
                        // Negative text such as "-1" fails the unsigned parse and goes to the hex
                        // dump.
                        if (uint.TryParse(args.payloadString, out uintVal))
                        {
                            return (uint)(uintVal * channel.Factor);
                        }
                        break;

                    case CodingTypes.BinaryUInt:
                        // Reads the first four bytes as an unsigned 32-bit integer.
                        uintVal = BitConverter.ToUInt32(args.payload, 0);
                        return (uint)(uintVal * channel.Factor);

                    case CodingTypes.ULong:
                        if (ulong.TryParse(args.payloadString, out ulongVal))
                        {
                            return (ulong)(ulongVal * channel.Factor);
                        }
                        break;

                    case CodingTypes.BinaryULong:
                        // Reads the first eight bytes as an unsigned 64-bit integer.
                        ulongVal = BitConverter.ToUInt64(args.payload, 0);
                        return (ulong)(ulongVal * channel.Factor);

                    // Puts one zero byte before the payload bytes and wraps them in a
                    // DataPointByteArrayValue, so a payload of 01 02 becomes 00 01 02. Factor is
                    // not applied.
                    case CodingTypes.BinaryToByteArrayBoolean:
                        List<byte> _data = new List<byte>();
                        _data.Add((byte)0);
                        _data.AddRange(args.payload);
                        return new DataPointByteArrayValue(_data.ToArray());
                }
            }
            catch (Exception) { }

            // Fallback for every unconverted case: each payload byte becomes "0x" plus two
            // lowercase hex digits, separated by spaces, so bytes 10 and 255 give "0x0a 0xff".
            string res_s = "";
            foreach (byte b in args.payload)
            {
                if (res_s != "")
                {
                    res_s += " ";
                }
                res_s += "0x" + b.ToString("x2");
            }
            return res_s;
        }

        /// <summary>
        /// Non-verbose wrapper messages are always shown and also trace-logged. Verbose ones appear
        /// only when Verbose is on and VerboseLevel is at least their level.
        /// </summary>
        private void OnDebug(MqttClientWrapper.DebugEventArgs Args)
        {
            PrintMessageToDebugSp(Args.message,
                !Args.verbose,
                Args.verbose,
                Args.verboseLevel);
        }

        /// <summary>
        /// Works in a fixed order: it updates the state and uptime of the affected broker, replaces
        /// the master if the master dropped, picks a master if there is none, republishes if
        /// configured, and then refreshes the master datapoints. The state outputs are sent only
        /// when the state differs from lastConnectionState, so repeated events with the same state
        /// send nothing.
        /// </summary>
        private void OnConnectionChanged(MqttClientWrapper.ConnectionChangedEventArgs Args)
        {
            if (Args.guid.Equals(_primaryMqttConnection.ClientGuid))
            {
                // A complete re-init tears down and rebuilds the clients through CleanUp and
                // InitMqttClient, then returns early. Master handling and the lastConnectionState
                // update are skipped for this event.
                if (Args.requestCompleteReInit)
                {
                    PrintMessageToDebugSp("Complete re-init requested.",
                        true, false, 1);

                    CleanUp();
                    InitMqttClient();
                    return;
                }

                if (_primaryMqttConnection.lastConnectionState != Args.connected)
                {
                    PrintMessageToDebugSp("Connection state changed for primary broker: " + Args.connected, true, false, 1);
                    _spOutState.SendValue(Args.connected);

                    if (!Args.connected)
                    {
                        // Setting serverStart to MinValue stops uptime counting in
                        // _secondTimerCallback. Clearing _lastUptimeSent makes sure the first tick
                        // after a reconnect sends a value.
                        _primaryMqttConnection.serverStart = DateTime.MinValue;
                        _spOutUptime.SendValue(null);
                        _spOutUptimeFormatted.SendValue(null);
                        _lastUptimeSent = null;
                    }
                    else if (!_primaryMqttConnection.lastConnectionState)
                    {
                        // Runs only on a change from disconnected to connected. It starts the
                        // uptime clock and sends zero in both the numeric and the formatted form.
                        _primaryMqttConnection.serverStart = DateTime.Now;
                        _spOutUptime.SendValue(0);
                        _uptimeSeconds = 0;
                        TimeSpan time = new TimeSpan(0);
                        // The escaped format gives days.hours:minutes:seconds, so 90061 seconds
                        // would read "01.01:01:01"; here it is "00.00:00:00".
                        _spOutUptimeFormatted.SendValue(time.ToString("dd\\.hh\\:mm\\:ss"));
                    }
                }

                // Stored after the comparison so the next event is compared against this one.
                _primaryMqttConnection.lastConnectionState = Args.connected;
            }
            else if (_additionalMqttConnectionChannels.ContainsKey(Args.guid) && _additionalMqttConnections.ContainsKey(Args.guid))
            {
                // Additional brokers are handled only when their guid is in both dictionaries;
                // events for any other guid go straight to master handling.
                MqttConnectionChannel con = _additionalMqttConnectionChannels[Args.guid];
                MqttClientWrapper client = _additionalMqttConnections[Args.guid];

                if (client.lastConnectionState != Args.connected)
                {
                    PrintMessageToDebugSp("Connection state changed for broker " + con.Name + ": " + Args.connected, true, false, 1);

                    // Shared property names are built from the connection Name plus a suffix key.
                    // A missing state property is skipped.
                    SharedProperty sp_conState = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetAdditionalConnectionsSpName(con.Name, "SpNameSuffixState"));
                    if (sp_conState != null)
                    {
                        sp_conState.SendValue(Args.connected);
                    }

                    SharedProperty sp_conUptime = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetAdditionalConnectionsSpName(con.Name, "SpNameSuffixUptime"));
                    SharedProperty sp_conUptimeFormatted = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetAdditionalConnectionsSpName(con.Name, "SpNameSuffixUptimeFormatted"));
                    // Same reset and start logic as the primary, using the client's own
                    // serverStart.
                    if (!Args.connected)
                    {
                        client.serverStart = DateTime.MinValue;
                        sp_conUptime.SendValue(null);
                        sp_conUptimeFormatted.SendValue(null);
                    }
                    else if (!client.lastConnectionState)
                    {
                        client.serverStart = DateTime.Now;
                        TimeSpan time = new TimeSpan(0);
                        sp_conUptime.SendValue(0);
                        sp_conUptimeFormatted.SendValue(time.ToString("dd\\.hh\\:mm\\:ss"));
                    }
                }

                client.lastConnectionState = Args.connected;
            }

            // Failover when the master's connection drops. The primary is preferred if it is not
            // the master that dropped and is connected; otherwise the first connected additional
            // broker in dictionary key order is used.
            if (!Args.connected && _currentMaster != null && Args.guid.Equals(_currentMaster.ClientGuid))
            {
                PrintMessageToDebugSp("Current master is disconnected.",
                    false, false, 1);

                // Wir sind nicht mehr Master. Zunächst Primary checken
                if (!_currentMaster.Equals(_primaryMqttConnection) && _primaryMqttConnection.lastConnectionState)
                {
                    _currentMaster = _primaryMqttConnection;
                    PrintMessageToDebugSp("New master is primary connection.",
                        false, false, 1);
                }
                else
                {
                    // Primary ist keine Alternative (Konfiguriert oder weg), sonst
                    foreach (Guid key in _additionalMqttConnectionChannels.Keys)
                    {
                        if (_additionalMqttConnections.ContainsKey(key))
                        {
                            MqttClientWrapper client = _additionalMqttConnections[key];
                            MqttConnectionChannel con = _additionalMqttConnectionChannels[key];

                            // The first connected client found wins, so the order of the
                            // dictionary keys decides between several candidates.
                            if (client.lastConnectionState)
                            {
                                _currentMaster = client;
                                PrintMessageToDebugSp("New master is " + con.Name + ".",
                                    false, false, 1);
                                break;
                            }
                        }
                    }
                }

                // If no replacement was found, _currentMaster still points at the dropped
                // connection and is cleared here.
                if (Args.guid.Equals(_currentMaster.ClientGuid))
                {
                    _currentMaster = null;
                }
            }

            // With no master, the connection that just came up becomes master, so the first broker
            // to connect after all were down takes the role.
            if (_currentMaster == null && Args.connected)
            {
                if (Args.guid.Equals(_primaryMqttConnection.ClientGuid))
                {
                    PrintMessageToDebugSp("New master is primary connection.",
                        false, false, 1);
                    _currentMaster = _primaryMqttConnection;
                }
                else
                {
                    foreach (Guid key in _additionalMqttConnectionChannels.Keys)
                    {
                        if (Args.guid.Equals(key))
                        {
                            MqttClientWrapper client = _additionalMqttConnections[key];
                            MqttConnectionChannel con = _additionalMqttConnectionChannels[key];

                            _currentMaster = client;
                            PrintMessageToDebugSp("New master is " + con.Name + ".",
                                false, false, 1);
                            break;
                        }
                    }
                }
            }

            // Runs for every connect event of any broker, whether or not the state changed.
            // PublishAll runs on a separate task so this handler does not wait for it.
            if (Args.connected && _Property_PublishAllTopicsOnReconnect)
            {
                Task.Factory.StartNew(() =>
                {
                    PublishAll();
                });
            }

            // Called on every event; the method itself decides whether anything needs to be sent.
            UpdateCurrentMasterDatapoints();
        }

        /// <summary>
        /// Guid.Empty in _lastMasterGuid means no master has been announced. Master data is sent
        /// only when the master is lost or its guid differs from the last one announced, so
        /// repeated calls with the same master send nothing.
        /// </summary>
        private void UpdateCurrentMasterDatapoints()
        {
            if (_currentMaster == null && _lastMasterGuid != Guid.Empty)
            {
                // Der letzte Master wurde abgemeldet
                _spOutMasterBroker.SendValue(null);
                // Reset so that any later master counts as new.
                _lastMasterGuid = Guid.Empty;

                // primaryWasMaster keeps the primary flag from being sent again when it is already
                // false.
                if (primaryWasMaster != false)
                {
                    SetDatapoint(_spOutPrimaryIsMasterBroker, false);
                }
                primaryWasMaster = false;
                foreach (Guid key in _additionalMqttConnectionChannels.Keys)
                {
                    MqttClientWrapper client = _additionalMqttConnections[key];
                    MqttConnectionChannel con = _additionalMqttConnectionChannels[key];
                    // ValueChanged gates sending per connection and suffix, so only brokers whose
                    // flag actually changes get a false sent.
                    if (con.ValueChanged("SpNameSuffixIsMasterBroker", false))
                    {
                        SetDatapoint(null, false, con, "SpNameSuffixIsMasterBroker");
                    }
                }
            }
            else if (_currentMaster != null)
            {
                if (!_currentMaster.ClientGuid.Equals(_lastMasterGuid))
                {
                    _lastMasterGuid = _currentMaster.ClientGuid;
                    // Defaults to naming the primary server and is replaced when an additional
                    // broker matches. A broker named "B2" on server "broker2" gives "B2
                    // (broker2)".
                    string masterPropVal = "Primary (" + _Property_Connection.Server + ")";

                    bool isCurrentMaster = _currentMaster.Equals(_primaryMqttConnection);
                    if (primaryWasMaster != isCurrentMaster)
                    {
                        SetDatapoint(_spOutPrimaryIsMasterBroker, isCurrentMaster);
                    }
                    primaryWasMaster = isCurrentMaster;

                    foreach (Guid key in _additionalMqttConnectionChannels.Keys)
                    {
                        MqttClientWrapper client = _additionalMqttConnections[key];
                        MqttConnectionChannel con = _additionalMqttConnectionChannels[key];

                        // An additional broker is flagged as master only if its client guid equals
                        // the master's.
                        isCurrentMaster = _currentMaster.ClientGuid.Equals(client.ClientGuid);
                        if (con.ValueChanged("SpNameSuffixIsMasterBroker", isCurrentMaster))
                        {
                            SetDatapoint(null, isCurrentMaster, con, "SpNameSuffixIsMasterBroker");
                        }

                        if (isCurrentMaster)
                        {
                            masterPropVal = con.Name + " (" + con.Server + ")";
                        }
                    }

                    // Sent once per master change, after every per-broker flag has been updated.
                    _spOutMasterBroker.SendValue(masterPropVal);
                }
            }
        }


        #endregion

        #region ComponentSpecific
        /// <summary>
        /// Each call counts as one second of uptime. It reports the queue size, primary and
        /// additional uptimes, heartbeats, and minute, hour and day counter rollovers, then records
        /// the minute. StopRequested is checked at the start and inside each loop, so a stop
        /// request can end a tick partway through.
        /// </summary>
        private void _secondTimerCallback(string obj)
        {
            if (StopRequested)
            {
                return;
            }

            // Counts the queue under its own lock so the count matches what other code holding the
            // lock sees.
            lock (_cytezaQueue)
            {
                _spOutCytezaQueueSize?.SendValue(_cytezaQueue.Count);
            }

            // Provide uptime information cyclically for primary
            DateTime dtNow = DateTime.Now;
            // Counts only while the primary is connected (serverStart set) and both uptime outputs
            // exist.
            if (_primaryMqttConnection != null && _spOutUptime != null && _spOutUptimeFormatted != null
                && _primaryMqttConnection.serverStart != DateTime.MinValue)
            {
                // Uptime seconds total (component level)
                _uptimeSeconds++;

                // Refresh "calculated" uptime in minutes to reduce possible deviation
                if (_uptimeSeconds % 60 == 0)
                {
                    // Every 60 counted ticks the value is recomputed from the wall clock to
                    // correct timer drift. If those 60 ticks really took 61.4 seconds, the count
                    // becomes 61.
                    _uptimeSeconds = (int)(DateTime.Now - _primaryMqttConnection.serverStart).TotalSeconds;
                }

                // Sends only when the count differs from the last value sent.
                if (_lastUptimeSent != _uptimeSeconds)
                {
                    // Send uptime in seconds
                    _spOutUptime?.SendValue(_uptimeSeconds);

                    // Send formatted uptime
                    TimeSpan time = new TimeSpan(_uptimeSeconds * TimeSpan.TicksPerSecond);
                    // The tick count is seconds times TicksPerSecond, shown in the same
                    // dd.hh:mm:ss form as on connect.
                    _spOutUptimeFormatted?.SendValue(time.ToString("dd\\.hh\\:mm\\:ss"));
                }

                _lastUptimeSent = _uptimeSeconds;
            }

            // Provide uptime information cyclically for additional connections
            foreach (Guid key in _additionalMqttConnectionChannels.Keys)
            {
                if (StopRequested)
                {
                    return;
                }

                MqttConnectionChannel chan = _additionalMqttConnectionChannels[key];

                if (_additionalMqttConnections.ContainsKey(key))
                {
                    MqttClientWrapper client = _additionalMqttConnections[key];

                    // Additional brokers use the same counting and correction scheme with their
                    // own counters. Their output properties are looked up by name on each tick.
                    if (client.serverStart != DateTime.MinValue)
                    {
                        SharedProperty sp = null;

                        // Uptime seconds total (component level)
                        client.uptimeSeconds++;

                        // Refresh "calculated" uptime in minutes to reduce possible deviation
                        if (client.uptimeSeconds % 60 == 0)
                        {
                            client.uptimeSeconds = (int)(DateTime.Now - client.serverStart).TotalSeconds;
                        }

                        if (client.lastUptimeSent != client.uptimeSeconds)
                        {
                            // Send uptime in seconds
                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetAdditionalConnectionsSpName(chan.Name, "SpNameSuffixUptime"));
                            sp?.SendValue(client.uptimeSeconds);

                            // Send formatted uptime
                            TimeSpan time = new TimeSpan(client.uptimeSeconds * (long)TimeSpan.TicksPerSecond);
                            // A missing property is skipped through the null-conditional send.
                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetAdditionalConnectionsSpName(chan.Name, "SpNameSuffixUptimeFormatted"));
                            sp?.SendValue(time.ToString("dd\\.hh\\:mm\\:ss"));
                        }

                        client.lastUptimeSent = client.uptimeSeconds;
                    }
                }
            }

            // The first time the interval elapses, it switches to the runtime value. A ping is
            // published only when the runtime interval equals the startup interval or the cyclic
            // heartbeat is disabled.
            if (TimeFunctions.IsTimeoutEllapsed(LastExplicitPublishCheck, ExplicitPublishCheckInterval))
            {
                ExplicitPublishCheckInterval = ExplicitPublishCheckIntervalAtRuntime;
                if (ExplicitPublishCheckInterval == ExplicitPublishCheckIntervalAtStartup || _Property_DisableCyclicHeartbeat)
                {
                    // The time is taken before publishing, so the next interval counts from the
                    // start of this attempt, in TickCount milliseconds.
                    LastExplicitPublishCheck = Environment.TickCount;
                    try
                    {
                        if (_primaryMqttConnection != null)
                        {
                            // Publishes "ping" on the "heartbeat" topic to the primary and then to
                            // each additional client. An exception stops the remaining pings for
                            // this tick but not the rest of the callback.
                            _primaryMqttConnection.Publish("heartbeat", Encoding.UTF8.GetBytes("ping"));
                        }

                        foreach (MqttClientWrapper client in _additionalMqttConnections.Values)
                        {
                            if (StopRequested)
                            {
                                return;
                            }

                            client.Publish("heartbeat", Encoding.UTF8.GetBytes("ping"));
                        }
                    }
                    catch
                    {
                    }
                }
            }

            // For primary connection: Update communication data
            if (_primaryMqttConnection != null && dtNow.Minute != _lastMinute)
            {
                // Received messages
                SetDatapoint(_spOutNumberOfReceivedMessagesLastMinute, _primaryMqttConnection.receivedCountMinute);
                // A change of minute, found by comparing dtNow.Minute with _lastMinute, closes the
                // minute that ended. Its counters become the LastMinute values.
                SetDatapoint(_spOutNumberOfReceivedBytesLastMinute, _primaryMqttConnection.receivedBytesMinute);
                SetDatapoint(_spOutNumberOfPublishedMessagesLastMinute, _primaryMqttConnection.publishedCountMinute);
                SetDatapoint(_spOutNumberOfPublishedBytesLastMinute, _primaryMqttConnection.publishedBytesMinute);
                // Counters are reset only after they are read into the LastMinute outputs; doing
                // it the other way round would publish zeros.
                _primaryMqttConnection.ResetMinute();

                // The current-minute outputs are set to 0 to match the counters that were just
                // reset.
                SetDatapoint(_spOutNumberOfReceivedMessagesCurrentMinute, 0);
                SetDatapoint(_spOutNumberOfReceivedBytesCurrentMinute, 0);
                SetDatapoint(_spOutNumberOfPublishedMessagesCurrentMinute, 0);
                SetDatapoint(_spOutNumberOfPublishedBytesCurrentMinute, 0);

                // The first tick that sees minute 0 also closes the hour, so at 14:00 the counts
                // for the hour starting 13:00 are published. Hour 0 on the same tick closes the
                // day.
                if (dtNow.Minute == 0)
                {
                    SetDatapoint(_spOutNumberOfReceivedMessagesLastHour, _primaryMqttConnection.receivedCountHour);
                    SetDatapoint(_spOutNumberOfReceivedBytesLastHour, _primaryMqttConnection.receivedBytesHour);
                    SetDatapoint(_spOutNumberOfPublishedMessagesLastHour, _primaryMqttConnection.publishedCountHour);
                    SetDatapoint(_spOutNumberOfPublishedBytesLastHour, _primaryMqttConnection.publishedBytesHour);
                    _primaryMqttConnection.ResetHour();

                    SetDatapoint(_spOutNumberOfReceivedMessagesCurrentHour, 0);
                    SetDatapoint(_spOutNumberOfReceivedBytesCurrentHour, 0);
                    SetDatapoint(_spOutNumberOfPublishedMessagesCurrentHour, 0);
                    SetDatapoint(_spOutNumberOfPublishedBytesCurrentHour, 0);

                    if (dtNow.Hour == 0)
                    {
                        SetDatapoint(_spOutNumberOfReceivedMessagesLastDay, _primaryMqttConnection.receivedCountDay);
                        SetDatapoint(_spOutNumberOfReceivedBytesLastDay, _primaryMqttConnection.receivedBytesDay);
                        SetDatapoint(_spOutNumberOfPublishedMessagesLastDay, _primaryMqttConnection.publishedCountDay);
                        SetDatapoint(_spOutNumberOfPublishedBytesLastDay, _primaryMqttConnection.publishedBytesDay);
                        // The day counters are reset after they are published, and the current-day
                        // outputs are set to 0 below.
                        _primaryMqttConnection.ResetDay();

                        SetDatapoint(_spOutNumberOfReceivedMessagesCurrentDay, 0);
                        SetDatapoint(_spOutNumberOfReceivedBytesCurrentDay, 0);
                        SetDatapoint(_spOutNumberOfPublishedMessagesCurrentDay, 0);
                        SetDatapoint(_spOutNumberOfPublishedBytesCurrentDay, 0);
                    }
                }
            }

            // For additional connections: Update communication data
            foreach (Guid key in _additionalMqttConnectionChannels.Keys)
            {
                if (StopRequested)
                {
                    return;
                }

                MqttConnectionChannel chan = _additionalMqttConnectionChannels[key];

                if (_additionalMqttConnections.ContainsKey(key))
                {
                    MqttClientWrapper client = _additionalMqttConnections[key];

                    // Uses the same _lastMinute as the primary section, so both see the same
                    // rollover within one tick.
                    if (dtNow.Minute != _lastMinute)
                    {
                        // Received messages
                        SetDatapoint(null, client.publishedCountMinute, chan, "SpNameSuffix_publishedCountLastMinute");
                        SetDatapoint(null, client.publishedBytesMinute, chan, "SpNameSuffix_publishedBytesLastMinute");
                        SetDatapoint(null, client.receivedCountMinute, chan, "SpNameSuffix_receivedCountLastMinute");
                        SetDatapoint(null, client.receivedBytesMinute, chan, "SpNameSuffix_receivedBytesLastMinute");
                        // Same read-then-reset order as the primary, written to per-connection
                        // properties found by suffix.
                        client.ResetMinute();

                        SetDatapoint(null, 0, chan, "SpNameSuffix_publishedCountMinute");
                        SetDatapoint(null, 0, chan, "SpNameSuffix_publishedBytesMinute");
                        SetDatapoint(null, 0, chan, "SpNameSuffix_receivedCountMinute");
                        SetDatapoint(null, 0, chan, "SpNameSuffix_receivedBytesMinute");

                        // The hour and day rollovers follow the same minute-0 and hour-0 rule as
                        // the primary.
                        if (dtNow.Minute == 0)
                        {
                            SetDatapoint(null, client.publishedCountHour, chan, "SpNameSuffix_publishedCountLastHour");
                            SetDatapoint(null, client.publishedBytesHour, chan, "SpNameSuffix_publishedBytesLastHour");
                            SetDatapoint(null, client.receivedCountHour, chan, "SpNameSuffix_receivedCountLastHour");
                            SetDatapoint(null, client.receivedBytesHour, chan, "SpNameSuffix_receivedBytesLastHour");
                            client.ResetHour();

                            SetDatapoint(null, 0, chan, "SpNameSuffix_publishedCountHour");
                            SetDatapoint(null, 0, chan, "SpNameSuffix_publishedBytesHour");
                            SetDatapoint(null, 0, chan, "SpNameSuffix_receivedCountHour");
                            SetDatapoint(null, 0, chan, "SpNameSuffix_receivedBytesHour");

                            if (dtNow.Hour == 0)
                            {
                                SetDatapoint(null, client.publishedCountDay, chan, "SpNameSuffix_publishedCountLastDay");
                                SetDatapoint(null, client.publishedBytesDay, chan, "SpNameSuffix_publishedBytesLastDay");
                                SetDatapoint(null, client.receivedCountDay, chan, "SpNameSuffix_receivedCountLastDay");
                                SetDatapoint(null, client.receivedBytesDay, chan, "SpNameSuffix_receivedBytesLastDay");
                                client.ResetDay();

                                SetDatapoint(null, 0, chan, "SpNameSuffix_publishedCountDay");
                                SetDatapoint(null, 0, chan, "SpNameSuffix_publishedBytesDay");
                                SetDatapoint(null, 0, chan, "SpNameSuffix_receivedCountDay");
                                SetDatapoint(null, 0, chan, "SpNameSuffix_receivedBytesDay");
                            }
                        }
                    }
                }
            }

            // Written last so every section of this tick compares against the previous minute. A
            // stop-request return earlier in the tick leaves it unchanged.
            _lastMinute = dtNow.Minute;
        }

        /// <summary>
        /// With an explicit property, it sends the value directly. With sp null plus a connection
        /// and suffix, it looks up that connection's property by name. If no property is found,
        /// nothing is sent.
        /// </summary>
        private void SetDatapoint(SharedProperty sp, object value, MqttConnectionChannel con = null, string suffix = null)
        {
            if (sp == null && con != null && suffix != null)
            {
                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetAdditionalConnectionsSpName(con.Name, suffix));
            }

            if (sp != null)
            {
                sp.SendValue(value);
            }
        }

        #endregion

        #region Base functions

        /// <summary>
        /// Returning true includes this component in the data point list window.
        /// </summary>
        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        /// <summary>
        /// The connection datapoint info is built entirely by
        /// MqttClientConnectionComponentInfoCreator.
        /// </summary>
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return MqttClientConnectionComponentInfoCreator.Create(this, lst);
        }

        /// <summary>
        /// Non-verbose messages are always emitted. Verbose ones need Verbose on and VerboseLevel
        /// at least level, so a level 2 message is dropped at VerboseLevel 1. The debug output gets
        /// the component name and id plus a fixed separator; the trace log gets the bare message
        /// with an "MqttClient: " prefix.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog = false, bool verboseOnly = false, int level = 1)
        {
            if (!verboseOnly || (Verbose && VerboseLevel >= level))
            {
                string message2 = compName + " (" + compId + ") Debug$%&" + message;
                if (_spOutDebug != null)
                {
                    _spOutDebug.SendValue(message2);
                }

                if (traceLog)
                {
                    SimpleTrace.Info("MqttClient: " + message);
                }
            }
        }

        private void RuntimeValuesStore()
        {
        }

        private void RuntimeValuesLoad()
        {
        }
        #endregion
    }
}

/*
 * Holds one gateway connection config and exposes its operations, mostly thin calls to
 * ZigbeeLightLinkFunctions, plus a status feed for subscribers. Init reads the gateway
 * configuration and publishes the current light and group states once on the caller's thread. It
 * then opens a websocket for pushed messages when the config names a port, and starts a background
 * task that polls lights, groups and sensors every interval. Results reach callers through events
 * carrying the list, the raw response and an indented copy of it. _LastStateTimeStamp, set on each
 * successful fetch, lets IsConnected skip a round trip; Close shuts the websocket and stops the
 * polling task.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Sydefen.Utils;
using System.Timers;
using WebSocketSharp;
using Sydefen.Definitions;
using Sydefen.Definitions.ZigbeeLightLink;
using System.Threading;
using System.Threading.Tasks;

namespace Sydefen.ComponentUtils.ZigbeeLightLink
{
    public class ZigbeeLightLinkWrapper
    {
        /// <summary>
        /// Passed unchanged to every ZigbeeLightLinkFunctions call.
        /// </summary>
        ConnectionConfig Connection = null;

        /// <summary>
        /// Timer-driven polling state. The Elapsed handler sets _StateUpdateTimerRunning while it
        /// works, and StopStateUpdateTimer waits on that flag. Both flags are volatile because
        /// different threads read and write them.
        /// </summary>
        System.Timers.Timer _StateRequestTimer = null;
        private volatile bool _StateUpdateTimerStopRequested = false;
        private volatile bool _StateUpdateTimerRunning = false;
        /// <summary>
        /// Cancellation source and task for the polling loop started by StartStateRequests and
        /// ended by StopStateRequests.
        /// </summary>
        private CancellationTokenSource wtoken = null;
        private Task task = null;
        WebSocket _ws = null;

        public event ZigbeeLightLinkLightEventDelegate OnLampStatusReceived = null;
        public event ZigbeeLightLinkGroupEventDelegate OnGroupStatusReceived = null;
        public event ZigbeeLightLinkSensorEventDelegate OnSensorStatusReceived = null;
        public event ZigbeeLightLinkDebugEventDelegate OnDebug = null;
        public event ZigbeeLightLinkWebSocketMessageEventDelegate OnWebsocketMessage = null;

        /// <summary>
        /// Environment.TickCount of the last successful light, group or sensor fetch; it stays -1
        /// until one succeeds.
        /// </summary>
        int _LastStateTimeStamp = -1;

        public ZigbeeLightLinkWrapper(ConnectionConfig connection)
        {
            Connection = connection;
        }

        /// <summary>
        /// Returns false and does nothing else when the gateway configuration can't be read;
        /// response then holds what GetConfiguration wrote. A websocket failure or a missing port
        /// is only reported through OnDebug, and Init still returns true.
        /// </summary>
        public bool Init(int stateRequestInterval, ref string response)
        {
            bool ret = false;

            GatewayConfig config;
            if (ZigbeeLightLinkFunctions.GetConfiguration(Connection, out config, out response))
            {
                // These first fetches run on the caller's thread before polling starts, and they
                // skip the request for events that have no subscriber.
                RequestAndThrowCurrentLightStates();
                RequestAndThrowCurrentGroupStates();

                if (config.websocketport != null)
                {
                    string error;
                    _ws = GetAndConnectWebsocket(config.BridgeIpAddress, config.websocketport.Value, out error);
                    if (_ws == null)
                    {
                        OnDebug?.Invoke(new ZigbeeLightLinkDebugEventArgs() { message = "Websocket connection error: " + error });
                    }
                }
                else
                {
                    OnDebug?.Invoke(new ZigbeeLightLinkDebugEventArgs() { message = "Websocket port not defined - can not open websocket connection for direct status reports." });
                }

                // Start the periodic state requests
                StartStateRequests(stateRequestInterval);

                ret = true;
            }
            return ret;
        }
        /// <summary>
        /// Cancels the loop's token and blocks until the task ends. Cancelling during Task.Delay
        /// ends the task as cancelled, and Wait reports that as an AggregateException, which is
        /// swallowed. Does nothing if polling never started.
        /// </summary>
        private void StopStateRequests()
        {
            if (wtoken != null)
            {
                wtoken.Cancel();
            }
            try
            {
                if (task != null)
                {
                    task.Wait();
                }
            }
            catch (AggregateException)
            {
                // Ignore
            }

        }

        /// <summary>
        /// Polls at once, then waits interval milliseconds between rounds until the token is
        /// cancelled. Cancellation is only observed in the delay, so a round in progress finishes
        /// first. Handlers raised from here run on a thread-pool thread. An interval of 0 gives
        /// back-to-back rounds, and -1 waits forever after the first round. Other negative values
        /// make Task.Delay throw, which ends the loop after one round.
        /// </summary>
        private void StartStateRequests(int interval)
        {
            wtoken = new CancellationTokenSource();
            task = Task.Run(async () =>
            {
                while (true)
                {
                    DoWork();
                    await Task.Delay(interval, wtoken.Token);
                }

            }, wtoken.Token);

        }

        /// <summary>
        /// Each request method catches its own exceptions. This catch only covers anything that
        /// escapes them, so one failure cannot end the loop.
        /// </summary>
        private void DoWork()
        {
            try
            {
                RequestAndThrowCurrentLightStates();
                RequestAndThrowCurrentGroupStates();
                RequestAndThrowSensorStates();
            }
            catch
            {
                // Ignore
            }
        }


        /// <summary>
        /// Starts the timer-based way of polling. Any existing timer is stopped first, and an
        /// interval of zero or below leaves no timer running.
        /// </summary>
        private void StartStateUpdateTimer(int interval)
        {
            _StateUpdateTimerStopRequested = false;

            if (_StateRequestTimer != null)
            {
                StopStateUpdateTimer();
            }
            if (interval > 0)
            {
                _StateRequestTimer = new System.Timers.Timer();

                // Run me every x milliseconds
                _StateRequestTimer.Interval = interval;
                _StateRequestTimer.Elapsed += new ElapsedEventHandler(_StateRequestTimer_Elapsed);
                _StateRequestTimer.Start();
            }
        }

        /// <summary>
        /// Stops the state request timer.
        /// </summary>
        private void StopStateUpdateTimer()
        {
            // Setting the stop flag first keeps a running Elapsed handler from restarting the
            // timer. The loop then waits in 10 ms steps for that handler to finish before the
            // timer is unhooked and disposed.
            _StateUpdateTimerStopRequested = true;
            if (_StateRequestTimer != null)
            {
                // Wait for the current timer event to be resolved
                while (_StateUpdateTimerRunning)
                {
                    System.Threading.Thread.Sleep(10);
                }

                // A new delegate for the same target and method compares equal, so this removes
                // the handler added in StartStateUpdateTimer.
                _StateRequestTimer.Elapsed -= new ElapsedEventHandler(_StateRequestTimer_Elapsed);
                _StateRequestTimer.Stop();
                _StateRequestTimer.Dispose();
                _StateRequestTimer = null;
            }
        }
        /// <summary>
        /// Requests the status of all available light bulbs periodically.
        /// </summary>
        private void _StateRequestTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Stopping the timer during the request keeps Elapsed calls from overlapping when a
            // round takes longer than the interval. The timer restarts afterwards only if no stop
            // was requested.
            _StateUpdateTimerRunning = true;

            // Temp stop the timer for the current state request
            _StateRequestTimer.Stop();

            try
            {
                RequestAndThrowCurrentLightStates();
                RequestAndThrowCurrentGroupStates();
                RequestAndThrowSensorStates();
            }
            catch
            {
                // Ignore
            }

            // Start the timer again, if no timeout was requested
            if (!_StateUpdateTimerStopRequested)
            {
                _StateRequestTimer.Start();
            }

            _StateUpdateTimerRunning = false;
        }

        private WebSocket GetAndConnectWebsocket(string ip, int port, out string error)
        {
            // The socket object is returned even when Connect throws, with error holding the
            // exception message. The handlers are attached before Connect so that open and error
            // events raised while connecting reach OnDebug.
            error = "";
            WebSocket ws = null;
            ws = new WebSocket("ws://" + ip + ":" + port.ToString());

            try
            {
                //Set up WebSocket event handlers
                ws.OnMessage += _wss_OnMessage;
                ws.OnError += _wss_OnError;
                ws.OnOpen += _wss_OnOpen;
                ws.OnClose += _wss_OnClose;

                ws.Connect();
            }
            catch (Exception ex)
            {
                error = error + "Error opening web socket: " + ex.Message;
            }

            return ws;
        }
        private void _wss_OnClose(object sender, CloseEventArgs e)
        {
            if(OnDebug != null)
            {
                OnDebug(new ZigbeeLightLinkDebugEventArgs() { message = "Websocket connection closed." });
            }
        }

        private void _wss_OnOpen(object sender, EventArgs e)
        {
            if(OnDebug != null)
            {
                OnDebug(new ZigbeeLightLinkDebugEventArgs() { message = "Websocket connection established." });
            }
        }

        private void _wss_OnError(object sender, ErrorEventArgs e)
        {
            if(OnDebug != null)
            {
                OnDebug(new ZigbeeLightLinkDebugEventArgs() { message = "Websocket error: " + e.Message });
            }
        }

        /// <summary>
        /// Forwards the raw message text without parsing it.
        /// </summary>
        private void _wss_OnMessage(object sender, MessageEventArgs e)
        {
            if (OnWebsocketMessage != null)
            {
                OnWebsocketMessage(new ZigbeeLightLinkWebSocketMessageEventArgs() { message = e.Data });
            }
        }
        /// <summary>
        /// Unlike the light and group methods, this one queries the gateway even when nobody
        /// subscribes to OnSensorStatusReceived. Any failure, including a response that is not
        /// valid JSON, is logged and no event is raised.
        /// </summary>
        private void RequestAndThrowSensorStates()
        {
            try
            {
                List<Sensor> sensors = new List<Sensor>();
                ZigbeeLightLinkSensorSatesReceivedEventArgs args = new ZigbeeLightLinkSensorSatesReceivedEventArgs();
                string response = "";
                if (GetAllSensors(out sensors, out response))
                {
                    // Set before parsing, so a fetch that succeeds but then fails to format still
                    // counts for IsConnected.
                    _LastStateTimeStamp = Environment.TickCount;
                    // Handlers get a copy of the list, not the list the fetch returned.
                    args.Sensors = new List<Sensor>(sensors);
                    args.response = response;

                    // Parsing and calling ToString re-emits the JSON indented; invalid JSON throws
                    // here and the event is skipped.
                    JToken root = JToken.Parse(response);
                    args.responseFormated = root.ToString();
                    if (OnSensorStatusReceived != null)
                    {
                        OnSensorStatusReceived(args);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Philips Hue Wrapper - Error in RequestAndThrowSensorStates." + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Can be called directly to publish group states at once. It raises OnGroupStatusReceived
        /// on the calling thread and skips the request entirely when there is no subscriber.
        /// </summary>
        public void RequestAndThrowCurrentGroupStates()
        {
            try
            {
                if (OnGroupStatusReceived != null)
                {
                    List<Group> groups = new List<Group>();
                    ZigbeeLightLinkGroupSatesReceivedEventArgs args = new ZigbeeLightLinkGroupSatesReceivedEventArgs();
                    string response = "";
                    if (GetAllGroups(out groups, out response))
                    {
                        _LastStateTimeStamp = Environment.TickCount;
                        args.Groups = new List<Group>(groups);
                        args.response = response;

                        JToken root = JToken.Parse(response);
                        args.responseFormated = root.ToString();
                        // The second check covers a subscriber removed while the request was
                        // running.
                        if (OnGroupStatusReceived != null)
                        {
                            OnGroupStatusReceived(args);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Philips Hue Wrapper - Error in RequestAndThrowCurrentGroupStates." + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Same flow as the group method: no request without a subscriber, the timestamp set on
        /// success, a copied list, indented JSON, and errors logged.
        /// </summary>
        private void RequestAndThrowCurrentLightStates()
        {
            try
            {
                if (OnLampStatusReceived != null)
                {
                    List<Lamp> lamps = new List<Lamp>();
                    ZigbeeLightLinkLightSatesReceivedEventArgs args = new ZigbeeLightLinkLightSatesReceivedEventArgs();
                    string response = "";
                    if (GetAllLights(out lamps, out response))
                    {
                        _LastStateTimeStamp = Environment.TickCount;
                        args.Lamps = new List<Lamp>(lamps);
                        args.response = response;

                        JToken root = JToken.Parse(response);
                        args.responseFormated = root.ToString();
                        if (OnLampStatusReceived != null)
                        {
                            OnLampStatusReceived(args);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Philips Hue Wrapper - Error in RequestAndThrowCurrentLightStates." + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Closes the websocket first, then stops polling; the call blocks until any round in
        /// progress ends.
        /// </summary>
        public void Close()
        {
            if(_ws!=null)
            {
                _ws.Close();
            }

            StopStateRequests();
        }

        /// <summary>
        /// Returns true without a request while the last successful state fetch is still within
        /// checkIntervallMs, as judged by TimeFunctions. Otherwise it reads the gateway
        /// configuration and returns whether that read succeeded. Before any fetch the stamp is -1.
        /// </summary>
        public bool IsConnected(int checkIntervallMs)
        {
            if (!TimeFunctions.IsTimeoutEllapsed(_LastStateTimeStamp, checkIntervallMs))
            {
                return true;
            }

            string response;

            GatewayConfig _undefined;
            return ZigbeeLightLinkFunctions.GetConfiguration(Connection, out _undefined, out response);
        }

        /// <summary>
        /// This method and the public ones after it forward to ZigbeeLightLinkFunctions with the
        /// stored connection and return its success flag and outputs unchanged.
        /// </summary>
        public bool Discover(out Dictionary<string, int> deConzServer, out string response, out string error)
        {
            return ZigbeeLightLinkFunctions.Discover(out deConzServer, Connection, out response, out error);
        }

        public bool AddUserAndGetKey(string user, out string userKey, out string response)
        {
            return ZigbeeLightLinkFunctions.AddUserAndGetKey(user, out userKey, Connection, out response);
        }

        public bool CheckUser(out bool userAuthorized, out string response)
        {
            return ZigbeeLightLinkFunctions.CheckUser(Connection, out userAuthorized, out response);
        }

        public bool GetAllSensors(out List<Sensor> sensors, out string response)
        {
            return ZigbeeLightLinkFunctions.GetAllSensorsData(Connection, out sensors, out response);
        }

        public bool GetScenes(int groupId, out List<Scene> scenes, out string response)
        {
            return ZigbeeLightLinkFunctions.GetScenes(groupId, Connection, out scenes, out response);
        }

        public bool GetAllGroups(out List<Group> groups, out string response)
        {
            return ZigbeeLightLinkFunctions.GetAllGroups(Connection, out groups, out response);
        }

        public bool GetAllLights(out List<Lamp> lamps, out string response)
        {
            return ZigbeeLightLinkFunctions.GetAllLightsData(Connection, out lamps, out response);
        }

        public bool GetLight(int id, out Lamp lamp, out string response)
        {
            return ZigbeeLightLinkFunctions.GetLightData(Connection, id, out lamp, out response);
        }

        public bool SetLight(Lamp lamp, out string response)
        {
            return ZigbeeLightLinkFunctions.SetLightData(Connection, lamp, out response);
        }


        public bool SetGroup(Group group, out string response)
        {
            return ZigbeeLightLinkFunctions.SetGroup(Connection, group, out response);
        }

        public bool SetGroupEffect(int groupNumber, string effect, out string response)
        {
            return ZigbeeLightLinkFunctions.SetGroupEffect(Connection, groupNumber, effect, out response);
        }

        public bool SetGroupAlarm(int groupNumber, string alarmType, out string response)
        {
            return ZigbeeLightLinkFunctions.SetGroupAlarm(Connection, groupNumber, alarmType, out response);
        }


        public bool SetLampEffect(int lampNumber, string effect, out string response)
        {
            return ZigbeeLightLinkFunctions.SetLampEffect(Connection, lampNumber, effect, out response);
        }

        public bool SetLampAlarm(int lampNumber, string alarmType, out string response)
        {
            return ZigbeeLightLinkFunctions.SetLampAlarm(Connection, lampNumber, alarmType, out response);
        }

        public bool CallScene(string scene, int group, out string response)
        {
            return ZigbeeLightLinkFunctions.CallScene(Connection, scene, group, out response);
        }

        public bool GetConfiguration(out GatewayConfig config, out string response)
        {
            return ZigbeeLightLinkFunctions.GetConfiguration(Connection, out config, out response);
        }

        public bool InitiateUpdateCheck(out string response)
        {
            return ZigbeeLightLinkFunctions.InitiateUpdateCheck(Connection, out response);
        }
    }
}

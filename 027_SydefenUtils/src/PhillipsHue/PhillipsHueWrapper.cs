/*
 * Keeps a connection to a Philips Hue bridge and pushes its state to subscribers. Init checks that
 * the bridge answers, raises one light update and one group update at once, then starts a
 * background task. Every interval, that task fetches lights, groups and sensors and raises the
 * three events with the parsed lists plus the raw and indented JSON. Each successful fetch stamps
 * _LastStateTimeStamp, which lets IsConnected skip a network probe. Close cancels the task and
 * waits for it to end, and the remaining public methods pass the stored server data to the
 * matching PhillipsHueFunctions call.
 */
using Sydefen.Definitions;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using Sydefen.Definitions.PhillipsHue;
using Sydefen.Utils.PhillipsHue;
using Sydefen.Utils.NetworkAndWebClasses;

namespace Sydefen.Utils.PhillipsHue
{
    public class PhillipsHueWrapper
    {
        /// <summary>
        /// Holds the server, timeout and user from the constructor. Every bridge call receives this
        /// one object.
        /// </summary>
        private PhillipsHueServerData _ServerInfo = null;
        /// <summary>
        /// event for asynchronous delivery of received events
        /// </summary>
        public event PhillipsHueLightEventDelegate OnLampStatusReceived;
        /// <summary>
        /// event for asynchronous delivery of received events
        /// </summary>
        public event PhillipsHueGroupEventDelegate OnGroupStatusReceived;
        /// <summary>
        /// event for asynchronous delivery of received events
        /// </summary>
        public event PhillipsHueSensorEventDelegate OnSensorStatusReceived;
        private System.Timers.Timer _StateRequestTimer = null;
        private volatile bool _StateUpdateTimerStopRequested = false;
        private volatile bool _StateUpdateTimerRunning = false;
        /// <summary>
        /// Created anew by each StartStateRequests. Cancelling it ends the polling loop at its next
        /// delay.
        /// </summary>
        private System.Threading.CancellationTokenSource wtoken = null;
        /// <summary>
        /// The polling task. StopStateRequests waits on it, so no poll is still running once Close
        /// returns.
        /// </summary>
        private System.Threading.Tasks.Task task = null;
        /// <summary>
        /// Environment.TickCount of the last successful fetch of any kind, or -1 before the first
        /// one.
        /// </summary>
        private int _LastStateTimeStamp = -1;

        public PhillipsHueWrapper(string server, int timeout, string user)
        {
            _ServerInfo = new PhillipsHueServerData(server, timeout, user);
        }

        /// <summary>
        /// Returns false and starts nothing when the GetName call fails; response then carries that
        /// call's reply. The immediate updates cover lights and groups only, and the task's first
        /// DoWork runs at once and fetches all three, sensors included. Events raised from Init run
        /// on the calling thread, and later ones run on a thread-pool thread.
        /// </summary>
        public bool Init(int stateRequestInterval, ref string response)
        {
            bool bRetVal = false;

            string name;
            if (PhillipsHueFunctions.GetName(_ServerInfo, out name, out response))
            {
                RequestAndThrowCurrentLightStates();
                RequestAndThrowCurrentGroupStates();

                StartStateRequests(stateRequestInterval);

                bRetVal = true;
            }

            return bRetVal;
        }

        /// <summary>
        /// Cancel wakes the pending Task.Delay with a TaskCanceledException, which ends the task.
        /// Wait rethrows that as an AggregateException, which is swallowed. A DoWork already
        /// running when Cancel is called finishes before the task stops. Before polling has
        /// started, both fields are null and nothing happens.
        /// </summary>
        private void StopStateRequests()
        {
            if (wtoken != null)
                wtoken.Cancel();
            try
            {
                if (task != null)
                    task.Wait();
            }
            catch (AggregateException) { }
        }
        private void StartStateRequests(int interval)
        {
            wtoken = new System.Threading.CancellationTokenSource();

            // DoWork runs before the delay, so the first poll happens immediately. An interval of
            // 0 puts no pause between polls, and -1 waits until cancellation after a single poll.
            // Any lower negative value makes Task.Delay throw, which ends the task after its first
            // poll.
            task = System.Threading.Tasks.Task.Run(async () =>
            {
                while (true)
                {
                    DoWork();
                    await System.Threading.Tasks.Task.Delay(interval, wtoken.Token);
                }
            }, wtoken.Token);
        }

        /// <summary>
        /// Each Request step logs and swallows its own errors, so one failing fetch does not skip
        /// the next. The outer catch keeps any other exception from ending the loop.
        /// </summary>
        private void DoWork()
        {
            try
            {
                RequestAndThrowCurrentLightStates();
                RequestAndThrowCurrentGroupStates();
                RequestAndThrowSensorStates();
            }
            catch { }
        }


        private void StartStateUpdateTimer(int interval)
        {
            _StateUpdateTimerStopRequested = false;
            if (_StateRequestTimer != null)
                StopStateUpdateTimer();
            if (interval > 0)
            {
                _StateRequestTimer = new System.Timers.Timer();
                _StateRequestTimer.Interval = interval;
                _StateRequestTimer.Elapsed += _StateRequestTimer_Elapsed;
                _StateRequestTimer.Start();
            }
        }
        /// <summary>
        /// halts the dynamic values update
        /// </summary>
        private void StopStateUpdateTimer()
        {
            _StateUpdateTimerStopRequested = true;

            if (_StateRequestTimer != null)
            {
                while (_StateUpdateTimerRunning)
                {
                    System.Threading.Thread.Sleep(10);
                }
                _StateRequestTimer.Elapsed -= _StateRequestTimer_Elapsed;
                _StateRequestTimer.Stop();
                _StateRequestTimer.Dispose();
                _StateRequestTimer = null;
            }
        }

        private void _StateRequestTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            _StateUpdateTimerRunning = true;
            _StateRequestTimer.Stop();
            try
            {
                RequestAndThrowCurrentLightStates();
                RequestAndThrowCurrentGroupStates();
                RequestAndThrowSensorStates();

            }
            catch { }
            if (!_StateUpdateTimerStopRequested)
                _StateRequestTimer.Start();
            _StateUpdateTimerRunning = false;
        }

        /// <summary>
        /// delivers the current sensor states asynchronous
        /// </summary>
        private void RequestAndThrowSensorStates()
        {
            try
            {
                List<Sensor> sensors = new List<Sensor>();
                PhillipsHueSensorSatesReceivedEventArgs args = new PhillipsHueSensorSatesReceivedEventArgs();
                string response = "";
                if (GetAllSensors(out sensors, out response))
                {
                    // The timestamp is set before parsing. A fetch that succeeds but fails
                    // JToken.Parse still counts for IsConnected, while no event is raised and the
                    // error is logged.
                    _LastStateTimeStamp = Environment.TickCount;
                    args.Sensors = new List<Sensor>(sensors);
                    args.response = response;
                    JToken MyJsonobj = JToken.Parse(response);

                    // JToken.ToString produces indented JSON, so responseFormated is a readable
                    // copy of the same reply.
                    args.responseFormated = MyJsonobj.ToString();

                    // Handlers run synchronously on the thread that made the request. An exception
                    // thrown by a handler is caught and logged below instead of being passed on.
                    OnSensorStatusReceived?.Invoke(args);

                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Philips Hue Wrapper - Error in RequestAndThrowSensorStates." + Environment.NewLine + ex.Message);
            }
        }
        /// <summary>
        /// delivers the current group states asynchronous
        /// </summary>
        private void RequestAndThrowCurrentGroupStates()
        {
            try
            {
                List<Group> groups = new List<Group>();
                PhillipsHueGroupSatesReceivedEventArgs args = new PhillipsHueGroupSatesReceivedEventArgs();
                string response = "";
                if (GetAllGroups(out groups, out response))
                {
                    _LastStateTimeStamp = Environment.TickCount;
                    // The list is copied, so handlers receive their own list object rather than
                    // the one GetAllGroups returned.
                    args.Groups = new List<Group>(groups);
                    args.response = response;
                    JToken MyJsonobj = JToken.Parse(response);

                    args.responseFormated = MyJsonobj.ToString();

                    OnGroupStatusReceived?.Invoke(args);

                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Philips Hue Wrapper - Error in RequestAndThrowCurrentGroupStates." + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// delivers the current states asynchronous
        /// </summary>
        private void RequestAndThrowCurrentLightStates()
        {
            try
            {
                List<Lamp> lamps = new List<Lamp>();
                PhillipsHueLightSatesReceivedEventArgs args = new PhillipsHueLightSatesReceivedEventArgs();
                string response = "";
                // Follows the same sequence as the sensor and group versions: fetch, stamp the
                // time, copy the list, keep the raw and indented JSON, then raise the event.
                if (GetAllLights(out lamps, out response))
                {
                    _LastStateTimeStamp = Environment.TickCount;
                    args.Lamps = new List<Lamp>(lamps);
                    args.response = response;

                    JToken MyJsonobj = JToken.Parse(response);

                    args.responseFormated = MyJsonobj.ToString();

                    OnLampStatusReceived?.Invoke(args);
                    
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Philips Hue Wrapper - Error in RequestAndThrowCurrentLightStates." + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Stops the polling task and returns after it has ended. Subscribed handlers stay
        /// attached.
        /// </summary>
        public void Close()
        {
            StopStateRequests();
        }

        /// <summary>
        /// A recent enough successful fetch, as judged by TimeFunctions.IsTimeoutEllapsed, counts
        /// as connected without any request. Otherwise a GetName call to the bridge decides. Before
        /// the first fetch the stamp is -1, so the result then depends on how IsTimeoutEllapsed
        /// treats that value.
        /// </summary>
        public bool IsConnected(int checkIntervallMs)
        {
            if (!TimeFunctions.IsTimeoutEllapsed(_LastStateTimeStamp, checkIntervallMs))
                return true;
            else
            {
                string name;
                string response;
                if (PhillipsHueFunctions.GetName(_ServerInfo, out name, out response))
                    return true;
                else
                    return false;
            }
        }




        public bool CreateUser(out string user, out string response)
        {
            return PhillipsHueFunctions.CreateUser(out user, _ServerInfo, out response);
        }

        public bool CheckUser(out bool userAuthorized, out string response)
        {
            return PhillipsHueFunctions.CheckUser(_ServerInfo, out userAuthorized, out response);
        }
        public bool GetConfiguration(out JsonBridgeConfiguration config, out string response)
        {
            return PhillipsHueFunctions.GetConfiguration(_ServerInfo, out config, out response);
        }


        /// <summary>
        /// GetAllSensors, GetAllGroups and GetAllLights are also what the polling loop calls.
        /// Direct calls to them fetch fresh data but neither raise events nor update the timestamp.
        /// </summary>
        public bool GetAllSensors(out List<Sensor> sensors, out string response)
        {
            return PhillipsHueFunctions.GetAllSensorsData(_ServerInfo, out sensors, out response);
        }
        public bool GetAllScenes(out List<Scene> scenes, out string response)
        {
            return PhillipsHueFunctions.GetAllScenes(_ServerInfo, out scenes, out response);
        }
        public bool GetAllGroups(out List<Group> groups, out string response)
        {
            return PhillipsHueFunctions.GetAllGroups(_ServerInfo, out groups, out response);
        }
        public bool GetAllLights(out List<Lamp> lamps, out string response)
        {
            return PhillipsHueFunctions.GetAllLightsData(_ServerInfo, out lamps, out response);
        }

        public bool GetLight(int id, out Lamp lamp, out string response)
        {
            return PhillipsHueFunctions.GetLightData(_ServerInfo, id, out lamp, out response);
        }
        
        public bool SetLight(Lamp lamp,out string response)
        {
            return PhillipsHueFunctions.SetLightData(_ServerInfo, lamp, out response);
        }
        public bool SetGroup(Group group, out string response)
        {
            return PhillipsHueFunctions.SetGroup(_ServerInfo, group, out response);
        }

        public bool SendGroupIncrement(Commands command,int groupNumber,int increment, out string response)
        {
            return PhillipsHueFunctions.SendGroupIncrement(_ServerInfo, command, groupNumber, increment, out response);
        }
        public bool SetGroupEffect(int groupNumber, string effect, out string response)
        {
            return PhillipsHueFunctions.SetGroupEffect(_ServerInfo, groupNumber, effect, out response);
        }
        public bool SetGroupAlarm(int groupNumber, string alarmType, out string response)
        {
            return PhillipsHueFunctions.SetGroupAlarm(_ServerInfo, groupNumber, alarmType, out response);
        }

        public bool SetLampEffect(int lampNumber, string effect, out string response)
        {
            return PhillipsHueFunctions.SetLampEffect(_ServerInfo, lampNumber, effect, out response);
        }

        public bool SetLampAlarm(int lampNumber, string alarmType, out string response)
        {
            return PhillipsHueFunctions.SetLampAlarm(_ServerInfo, lampNumber, alarmType, out response);
        }
        public bool CallScene(string scene, int group, out string response)
        {
            return PhillipsHueFunctions.CallScene(_ServerInfo, scene, group, out response);
        }
        public bool GetName(out string name, out string response)
        {
            return PhillipsHueFunctions.GetName(_ServerInfo, out name, out response);
        }

        public bool InitiateUpdateCheck(out string response)
        {
            return PhillipsHueFunctions.InitiateUpdateCheck(_ServerInfo, out response);
        }

        public bool SetPortalServices(bool enable, out string response)
        {
            return PhillipsHueFunctions.SetPortalServices(enable, _ServerInfo, out response);
        }

        public bool InitiateUpdate(out string response)
        {
            return PhillipsHueFunctions.InitiateUpdate(_ServerInfo, out response);
        }
    }
}

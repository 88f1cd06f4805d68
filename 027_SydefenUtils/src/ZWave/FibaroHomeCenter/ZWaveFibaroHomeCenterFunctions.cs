/*
 * Client types for a Fibaro Home Center Z-Wave controller: JSON-shaped data classes, FibaroCommon
 * helpers that judge and pick apart HTTP responses, event-argument classes, and FibaroWrapper,
 * which binds one ConnectionConfig to the static ZWaveFunctions calls and polls in the background.
 * Init first checks the controller with GetInfo, then starts an event polling thread and a
 * device-state timer, and raises one state update at once. Both loops raise OnEvents and
 * OnDevicesUpdate on background threads and record the tick count of each successful request in
 * _LastStateTimeStamp, which IsConnected uses to avoid a network call. Close stops both loops
 * through the shared volatile _StopRequested flag.
 */
using System;
using System.Net;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;

using System.Net.Http;
using Sydefen.Utils;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sydefen.Definitions;
using Sydefen.Definitions.ZWave;
using System.Collections;

namespace Sydefen.Utils.ZWave.FibaroHomeCenter
{
    /// <summary>
    /// Each nullable int is named after a controller action, so an action that is never set stays
    /// null rather than reading as 0.
    /// </summary>
    public class Actions
    {
        public int? pollingDeadDevice { get; set; }
        public int? pollingTimeSec { get; set; }
        public int? requestNodeNeighborUpdate { get; set; }
        public int? turnOff { get; set; }
        public int? turnOn { get; set; }
        public int? sendEmail { get; set; }
        public int? sendPush { get; set; }
        public int? setSipDisplayName { get; set; }
        public int? setSipUserID { get; set; }
        public int? setSipUserPassword { get; set; }
        public int? sendDefinedPushNotification { get; set; }
        public int? associationGet { get; set; }
        public int? associationSet { get; set; }
        public int? getParameter { get; set; }
        public int? reconfigure { get; set; }
        public int? setInterval { get; set; }
        public int? setParameter { get; set; }
        public int? forceArm { get; set; }
        public int? meetArmConditions { get; set; }
        public int? setArmed { get; set; }
        public int? updateFirmware { get; set; }
        public int? poll { get; set; }
        public int? reset { get; set; }
    }

    public class Device
    {
        private int LampNumber;
        public string Name { get; set; }
        /// <summary>
        /// Set by GetJson to Environment.TickCount, the milliseconds since system start, when a
        /// command body is built.
        /// </summary>
        public int _LastSendCommandTimeStamp; //Internal usage
        public Device(int lampNumber, string name)
        {
            LampNumber = lampNumber;
            Name = name;
        }
        public Device()
        {
        }
        public string GetJson()
        {
            _LastSendCommandTimeStamp = Environment.TickCount;
            System.Collections.ArrayList ar = new System.Collections.ArrayList();

            return "{" + string.Join(", ", ar.ToArray()) + "}";
        }
    }
    
    /// <summary>
    /// Result type of GetNetworkInfo; IsConnected looks only at whether that request succeeds, not
    /// at these fields.
    /// </summary>
    public class FibaroJsonNetworkInfo
    {
        public bool dhcp { get; set; }
        public string ip { get; set; }
        public string mask { get; set; }
        public string gateway { get; set; }
        public string dns { get; set; }
        public bool remoteAccess { get; set; }
    }

    /// <summary>
    /// Generic static functions to handle Fibaro responses
    /// </summary>
    static class FibaroCommon
    {
        /// <summary>
        /// Success needs status 200 or 202 and a body that does not begin exactly with {"error";
        /// for example, a 200 reply of {"error":...} gives false, while a body with a space before
        /// the brace passes.
        /// </summary>
        public static bool ResponseOk(HttpStatusCode statusCode, string response)
        {
            bool bResult = false;
            if (statusCode == HttpStatusCode.OK || statusCode == HttpStatusCode.Accepted)
            {
                bResult = true;
            }
            if(bResult && response.StartsWith("{\"error\""))
            {
                bResult = false;
            }
            return bResult;
        }
        /// <summary>
        /// The response is only checked for being empty; the names come from the keys of
        /// device.properties, each added once, and any exception is swallowed so that the list
        /// built so far is returned.
        /// </summary>
        public static List<string> GetProperties(string response, FibaroJsonDevice device)
        {
            bool bErr = false;
            List<string> listProperties = new List<string>();

            if (string.IsNullOrEmpty(response))
            {
                return listProperties;
            }
            try
            {
                foreach (KeyValuePair<string, object> entry in device.properties)
                {
                    if(!listProperties.Contains(entry.Key))
                    {
                        listProperties.Add(entry.Key);
                    }
                }

                return listProperties;
            }
            catch
            {
            }

            return listProperties;
        }
        /// <summary>
        /// Parses response as a JSON array of devices, takes the one whose id equals device.id, and
        /// reads its actions object as name-to-integer pairs; an empty response, no matching
        /// device, or a body that is not a JSON array all give an empty dictionary.
        /// </summary>
        public static Dictionary<string, int> GetActions(string response, FibaroJsonDevice device)
        {
            bool bErr = false;
            Dictionary<string, int> dicActions = new Dictionary<string, int>();

            if (string.IsNullOrEmpty(response))
            {
                return dicActions;
            }
            try
            {
                JArray devices = JArray.Parse(response);

                int idFound = -1;
                foreach (JObject dev in devices)
                {
                    try
                    {
                        if (dev.HasValues)
                        {
                            JToken test = dev.GetValue("actions");
                            int currentId = dev.Value<int>("id");
                            if ((test != null && test.HasValues) && (device.id == currentId))
                            {
                                // The actions object is reserialized and split as text: for
                                // {"turnOn":0,"turnOff":1} the comma split gives {"turnOn":0 and
                                // "turnOff":1}, each colon split gives a quoted name and a number,
                                // the brace split strips the trailing }, and the quote split
                                // yields three parts with the name in the middle. Values that fail
                                // to parse become 0, and only flat entries fit this scheme.
                                string sActionJSON = JsonConvert.SerializeObject(test);
                                if (!string.IsNullOrEmpty(sActionJSON))
                                {
                                    string[] par1 = sActionJSON.Split(',');
                                    foreach (string str1 in par1)
                                    {
                                        string[] par2 = str1.Split(':');
                                        if (par2.Length > 1)
                                        {
                                            string[] par3 = par2[1].Split('}');
                                            int iVal = 0;
                                            Int32.TryParse(par3[0], out iVal);
                                            if (!string.IsNullOrEmpty(par2[0]))
                                            {
                                                string[] par4 = par2[0].Split('\"');
                                                if (par4.Length == 3)
                                                {
                                                    if (!string.IsNullOrEmpty(par4[1]))
                                                    {
                                                        // A name seen twice keeps its first value.
                                                        if (!dicActions.ContainsKey(par4[1]))
                                                        {
                                                            dicActions.Add(par4[1], iVal);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                // Stops scanning once the matching device has been handled.
                                break;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        SimpleTrace.Error("Error getting action list for device " + (device.id).ToString());
                    }
                }
            }
            catch
            {
            }

            return dicActions;
        }
        /// <summary>
        /// Deserializes responseString into the given type with DataContractJsonSerializer,
        /// returning null instead of throwing when reading fails.
        /// </summary>
        public static object GetResponseObject(Type responseobjectType, string responseString)
        {
            DataContractJsonSerializer ser = new DataContractJsonSerializer(responseobjectType);
            object responseObject = null;
            try
            {
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(responseString)))
                {
                    responseObject = ser.ReadObject(ms);
                }
            }
            catch (Exception)
            {
            }
            return responseObject;
        }
    }
    /// <summary>
    /// Passed to OnDevicesUpdate, carrying the raw response and status code alongside the parsed
    /// device list.
    /// </summary>
    public class ZWaveDeviceSatesReceivedEventArgs : EventArgs
    {
        public HttpStatusCode responseStatusCode;
        public string response;
        public FibaroJsonDeviceList deviceList;
    }
    /// <summary>
    /// Passed to OnEvents, carrying the raw response and status code alongside the parsed event
    /// list.
    /// </summary>
    public class ZWaveDeviceEventsReceivedEventArgs : EventArgs
    {
        public HttpStatusCode responseStatusCode;
        public string response;
        public FibaroJsonEventList eventList;
    }
    public class FibaroWrapper
    {
        //Members
        private ConnectionConfig Connection;
        //States
        public event ZWaveDeviceEventDelegate OnDevicesUpdate;
        /// <summary>
        /// Drives periodic device-state requests; it is stopped while each request runs and started
        /// again afterwards.
        /// </summary>
        private System.Timers.Timer _StateRequestTimer;
        /// <summary>
        /// Read by the timer callback and the event thread; set by Close and StopStateUpdateTimer
        /// to end both loops.
        /// </summary>
        private volatile bool _StopRequested;
        /// <summary>
        /// True while a timer callback is running; StopStateUpdateTimer waits for it to clear
        /// before disposing the timer.
        /// </summary>
        private volatile bool _StateUpdateTimerRunning;
        /// <summary>
        /// True while EventCheckFunction is looping; Close waits on it before aborting the thread.
        /// </summary>
        private volatile bool _EventUpdateThreadRunning;
        /// <summary>
        /// Tick count of the last successful state or event request; -1 until the first one.
        /// </summary>
        private int _LastStateTimeStamp = -1;
        //Events
        private System.Threading.Thread _EventCheckThread;
        private int _EventUpdateDelay = 500; //Events are evaluated all x ms
        public event ZWaveEventsEventDelegate OnEvents;

        public FibaroWrapper(ConnectionConfig connection)
        {
            Connection = connection;
        }
        //public methods
        public bool Init(int stateRequestInterval, int eventUpdateDelay, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool bResult = false;
            FibaroJsonInfo info = null;
            string url = "";
            if (ZWaveFunctions.GetInfo(Connection, out info, out url, out response, out error, out statusCode))
            {
                _StopRequested = false;
            
                //start event request thread
                if (eventUpdateDelay > 0)
                {
                    if(eventUpdateDelay == 0)
                    {
                        eventUpdateDelay = 500;
                    }
                    _EventUpdateDelay = eventUpdateDelay;
                    // Runs EventCheckFunction at below-normal priority until _StopRequested is
                    // set.
                    _EventCheckThread = new System.Threading.Thread(new System.Threading.ThreadStart(EventCheckFunction));
                    _EventCheckThread.Priority = System.Threading.ThreadPriority.BelowNormal;
                    _EventCheckThread.Start();
                }
                //start state update timer
                StartStateUpdateTimer(stateRequestInterval);

                // Delivers a first device list synchronously, before Init returns, to any handlers
                // already attached.
                RequestAndThrowCurrentStates();
                bResult = true;
            }
            return bResult;
        }
        /// <summary>
        /// A running timer is replaced through StopStateUpdateTimer, which sets _StopRequested, so
        /// the flag is cleared again; otherwise the new timer would not restart after its first
        /// tick.
        /// </summary>
        private void StartStateUpdateTimer(int interval)
        {
            if (_StateRequestTimer != null)
            {   //timer already running
                StopStateUpdateTimer();
                _StopRequested = false;
            }
            if (interval > 0)
            {
                _StateRequestTimer = new System.Timers.Timer();
                _StateRequestTimer.Interval = (double)interval;
                _StateRequestTimer.Elapsed += new System.Timers.ElapsedEventHandler(_StateRequestTimer_Elapsed);
                _StateRequestTimer.Start();
            }
        }
        /// <summary>
        /// Sets the stop flag so a running callback will not restart the timer, checks every 10 ms
        /// until that callback finishes, then detaches and disposes the timer.
        /// </summary>
        private void StopStateUpdateTimer()
        {
            _StopRequested = true;
            if (_StateRequestTimer != null)
            {
                while (_StateUpdateTimerRunning)
                {
                    System.Threading.Thread.Sleep(10);
                }
                // A new delegate for the same method and target compares equal, so this removes
                // the handler added in StartStateUpdateTimer.
                _StateRequestTimer.Elapsed -= new System.Timers.ElapsedEventHandler(_StateRequestTimer_Elapsed);
                _StateRequestTimer.Stop();
                _StateRequestTimer.Dispose();
                _StateRequestTimer = null;
            }
        }
        /// <summary>
        /// The timer is stopped during the request so slow requests never overlap; the real period
        /// is the interval plus the request time, so a 1000 ms interval and a 300 ms request start
        /// a request about every 1300 ms.
        /// </summary>
        private void _StateRequestTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            _StateUpdateTimerRunning = true;
            _StateRequestTimer.Stop();
            try
            {
                RequestAndThrowCurrentStates();
            }
            catch
            {
            }
            if (!_StopRequested)
            {
                _StateRequestTimer.Start();
            }
            _StateUpdateTimerRunning = false;
        }
        /// <summary>
        /// Fetches devices only when OnDevicesUpdate has a handler, stamps _LastStateTimeStamp on
        /// success, and raises the event on the calling thread; exceptions from the request or from
        /// handlers are logged, not thrown.
        /// </summary>
        public void RequestAndThrowCurrentStates()
        {
            try
            {
                FibaroJsonDeviceList deviceList = null;
                string url = "";
                string response = "";
                string error = "";
                HttpStatusCode statusCode = HttpStatusCode.Ambiguous;
                if (OnDevicesUpdate != null && GetDevices( out deviceList, out url,  out response,  out error,  out statusCode))
                {
                    _LastStateTimeStamp = Environment.TickCount;
                    if (deviceList != null)
                    {
                        ZWaveDeviceSatesReceivedEventArgs args = new ZWaveDeviceSatesReceivedEventArgs();
                        args.response = response;
                        args.responseStatusCode = statusCode;
                        args.deviceList = deviceList;
                        OnDevicesUpdate(args);
                    }
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error("ZWave Wrapper - Error in RequestAndThrowCurrentStates." + Environment.NewLine + exc.Message);
            }
        }
        /// <summary>
        /// Stops the timer, then checks every 100 ms while the event thread is still looping, until
        /// TimeFunctions reports 2000 ms elapsed; a thread that is still running after that is
        /// aborted. Leaving the loop can take one full delay plus one request.
        /// </summary>
        public void Close()
        {
            _StopRequested = true;
            StopStateUpdateTimer();
            if (_EventCheckThread != null)
            {
                int nStartTimeStamp = Environment.TickCount;
                while (_EventUpdateThreadRunning && !TimeFunctions.IsTimeoutEllapsed(nStartTimeStamp, 2000))
                {
                    System.Threading.Thread.Sleep(100);
                }
                if (_EventUpdateThreadRunning && _EventCheckThread != null)
                {
                    _EventCheckThread.Abort();
                }
            }
            _EventCheckThread = null;
        }
        /// <summary>
        /// When TimeFunctions reports that checkIntervallMs has not yet elapsed since the last
        /// successful state or event request, this returns true without a network call. Otherwise
        /// the result is whether GetNetworkInfo succeeds, which does not update the time stamp.
        /// </summary>
        public bool IsConnected(int checkIntervallMs)
        {
            bool bResult = false;
            if (!TimeFunctions.IsTimeoutEllapsed(_LastStateTimeStamp, checkIntervallMs))
            {
                return true;
            }
            string url;
            string response;
            string error;
            FibaroJsonNetworkInfo infoNetwork;
            HttpStatusCode statusCode;
            bResult = ZWaveFunctions.GetNetworkInfo(Connection, out infoNetwork, out url, out response, out error, out statusCode);

            return bResult;
        }
        /// <summary>
        /// Polls for events from a start time in Unix seconds, set 24 hours back. After each reply
        /// it moves the start to one past the newest event time, so the next request asks only for
        /// later events; for example, a start of 90 with events at 100 and 105 becomes 106.
        /// </summary>
        public void EventCheckFunction()
        {
            _EventUpdateThreadRunning = true;
            string url, response;
            bool firstEventCall = true; //events of the first request are not processed since they may already have happened
            string error;
            //seconds since 1970-01-01 (UTC)
            int nStartTimeStamp = (int)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
            nStartTimeStamp -= 24*60*60; //request events of the last 24h
            while (!_StopRequested)
            {
                try
                {
                    FibaroJsonEventList events;
                    HttpStatusCode statusCode;
                    if (GetEvents(nStartTimeStamp, out events, out url, out response, out error, out statusCode))
                    {
                        _LastStateTimeStamp = Environment.TickCount;
                        if (events != null)
                        {
                            //search for max time stamp
                            foreach (FibaroJsonEvent e in events.events)
                            {
                                if (e.timestamp >= nStartTimeStamp)
                                {
                                    nStartTimeStamp = e.timestamp + 1;
                                }
                            }
                            if (!firstEventCall && events.events.Count > 0 && OnEvents != null)
                            { //otherwise (first event call) ignore events since potentially old events are processed again e.g. executing scene which shall not be executed again
                                ZWaveDeviceEventsReceivedEventArgs args = new ZWaveDeviceEventsReceivedEventArgs();
                                args.response = response;
                                args.responseStatusCode = statusCode;
                                args.eventList = events;
                                OnEvents(args);
                            }
                            // Cleared only after a non-null event list, so if the first requests
                            // fail, the first successful reply is still the one that is skipped.
                            firstEventCall = false;
                        }
                    }
                }
                catch (Exception exc)
                {
                    SimpleTrace.Error("ZWave Wrapper - Error in EventCheckFunction." + Environment.NewLine + exc.Message);
                }
                // Sleeps after failures too, so errors are retried at the normal delay rather than
                // in a tight loop.
                System.Threading.Thread.Sleep(_EventUpdateDelay);
            }
            _EventUpdateThreadRunning = false;
        }

        /// <summary>
        /// This and the following request methods pass the stored Connection to the matching
        /// ZWaveFunctions call and return its result and out values unchanged.
        /// </summary>
        public bool GetInfo(out FibaroJsonInfo info, out string url, out string response, out string error, out HttpStatusCode statusCode)
        {
            return ZWaveFunctions.GetInfo(Connection, out info, out url, out response, out error, out statusCode);
        }
        public bool GetNetworkInfo(out FibaroJsonNetworkInfo info, out string url, out string response, out string error, out HttpStatusCode statusCode)
        {
            return ZWaveFunctions.GetNetworkInfo(Connection, out info, out url, out response, out error, out statusCode);
        }
        public bool GetDevices(out FibaroJsonDeviceList devices, out string url, out string response, out string error, out HttpStatusCode statusCode)
        {
            return ZWaveFunctions.GetDevices(Connection, out devices, out url, out response, out error, out statusCode);
        }
        public bool GetSections(out FibaroJsonSectionList sections, out string url, out string response, out string error, out HttpStatusCode statusCode)
        {
            return ZWaveFunctions.GetSections(Connection, out sections, out url, out response, out error, out statusCode);
        }
        public bool GetRooms(out FibaroJsonRoomList room, out string url, out string response, out string error, out HttpStatusCode statusCode)
        {
            return ZWaveFunctions.GetRooms(Connection, out room, out url, out response, out error, out statusCode);
        }
        public bool GetScenes(out FibaroJsonSceneList scenes, out string url, out string response, out string error, out HttpStatusCode statusCode)
        {
            return ZWaveFunctions.GetScenes(Connection, out scenes, out url, out response, out error, out statusCode);
        }
        /// <summary>
        /// lastTimeStamp is in Unix seconds, as EventCheckFunction supplies it.
        /// </summary>
        public bool GetEvents(int lastTimeStamp, out FibaroJsonEventList events, out string url, out string response, out string error, out HttpStatusCode statusCode)
        {
            return ZWaveFunctions.GetEvents(Connection, lastTimeStamp, out events, out url, out response, out error, out statusCode);
        }
        public bool SendAction(int deviceId, string action, object[] parameter, out string url, out string response, out string error, out HttpStatusCode statusCode)
        {
            return ZWaveFunctions.SendAction(Connection, deviceId, action, parameter, out url, out response, out error, out statusCode);
        }
        public bool SceneStart(int sceneId, out string url, out string response, out string error, out HttpStatusCode statusCode)
        {
            return ZWaveFunctions.SceneStart(Connection, sceneId, out url, out response, out error, out statusCode);
        }
        public bool SceneStop(int sceneId, out string url, out string response, out string error, out HttpStatusCode statusCode)
        {
            return ZWaveFunctions.SceneStop(Connection, sceneId, out url, out response, out error, out statusCode);
        }
    }

    /// <summary>
    /// JSON shape holding a list of scene-support entries, each a key id with its attribute names.
    /// </summary>
    public class JsonCentraSceneSupportList
    {
        public List<JsonCentraSceneSupport> sceneSupportInfos { get; set; }
    }

    public class JsonCentraSceneSupport
    {
        public List<string> keyAttributes { get; set; }
        public int keyId { get; set; }
    }

}

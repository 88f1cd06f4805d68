/*
 * Wraps one session with a home server behind calls that return a bool and put the server's
 * message in response, covering apartment, zone, device, metering, property-tree, event and system
 * requests. Init must run first: it reads the DSID, gets an application token enabled and logged
 * in, and reads the apartment structure and name. If asked, it also subscribes to four event names
 * and starts a background thread that polls for events and passes each one to OnEventReceived.
 * Most request methods retry once, after a fresh application login, when LoginError recognises the
 * failure text. The polling thread, IsConnected and Close share the connected flag, the
 * last-success tick count, the stop flag and the subscription id.
 */
using Sydefen.ComponentUtils.DigitalStrom.AppartmentSensorValues;
using Sydefen.ComponentUtils.DigitalStrom.ZoneHeatingControlStatus;
using Sydefen.ComponentUtils.DigitalStrom.ZoneHeatingControlValues;
using Sydefen.ComponentUtils.DigitalStrom.ZoneHeatingData;
using Sydefen.ComponentUtils.DigitalStrom.ZoneSensorValues;
using Sydefen.Definitions;
using Sydefen.Definitions.DigitalStrom;
using Sydefen.Definitions.Events;
using Sydefen.Utils;
using Sydefen.Utils.NetworkAndWebClasses;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;

namespace Sydefen.ComponentUtils.DigitalStrom
{
    public class DigitalStromWrapper
    {
        /// <summary>
        /// Login calls take this field by ref, so they can replace the object. Every method reads
        /// the field again at call time instead of keeping its own copy.
        /// </summary>
        private DigitalStromSessionConnection _Session;
        /// <summary>
        /// Holds the token that the last Init finished with. Every re-login retry and the polling
        /// thread use it, so it must be set before any request that can retry.
        /// </summary>
        private string _ApplicationToken;

        private string _Version;
        /// <summary>
        /// Filled by ref from SystemFunctions.GetDSID during Init. If that call fails, Init stops
        /// before any token or login work.
        /// </summary>
        private string _DSID;
        /// <summary>
        /// Set by ApartmentFunctions.GetName in Init, but only after a successful login. The result
        /// of that call is not checked.
        /// </summary>
        private string _InstallationName;

        /// <summary>
        /// Written on the caller's thread by Close and Init and read by the polling loop on its own
        /// thread. It is volatile so that each thread sees the other's writes.
        /// </summary>
        private volatile bool _StopRequested;
        /// <summary>
        /// Goes true in Init just before the thread starts and false as the thread's very last
        /// step, after it has unsubscribed. Init waits on this flag together with the stop flag.
        /// </summary>
        private volatile bool _EventThreadRunning;
        private Thread _EventCheckThread;

        /// <summary>
        /// Set true by Init on success and by any successful poll. Set false by Close, or by a
        /// failed poll whose HTTP status is NotFound.
        /// </summary>
        private volatile bool _Connected;
        /// <summary>
        /// An Environment.TickCount value in milliseconds. It is refreshed by Init, by every
        /// successful poll and by a successful live check in IsConnected. IsConnected compares it
        /// against a 90000 ms window.
        /// </summary>
        private volatile int _LastGetEventSuccessTimestamp;

        public bool VerboseDebug = false;

        public string Version
        {
            get
            {
                return _Version;
            }
        }

        public string DSID
        {
            get
            {
                return _DSID;
            }
        }

        public string InstallationName
        {
            get
            {
                return _InstallationName;
            }
        }

        /// <summary>
        /// Raised on the polling thread, once per received event, so handlers run off the caller's
        /// thread.
        /// </summary>
        public event DigitalStromEventDelegate OnEventReceived = null;
        /// <summary>
        /// Raised from both the caller's thread (logins, Close) and the polling thread, so handlers
        /// may be called concurrently.
        /// </summary>
        public event DigitalStromEventDebugDelegate OnEventDebugInfo = null;

        /// <summary>
        /// Used as the timeout of every GetEvent call. The constructor always overwrites the 5000
        /// default.
        /// </summary>
        private volatile int _EventCheckTimeout = 5000;
        /// <summary>
        /// Starts at 1, and only the polling thread increments it, when the server no longer knows
        /// the subscription. A later Init subscribes under whatever value it has reached.
        /// </summary>
        private int _SubscriptionId = 1;

        /// <summary>
        /// The timeout goes to the session connection for ordinary requests. eventCheckTimeout is
        /// kept apart and applies only to event polls.
        /// </summary>
        public DigitalStromWrapper(string server, int port, int timeout, int eventCheckTimeout, bool acceptAllCerts)
        {
            _EventCheckTimeout = eventCheckTimeout;
            _Session = new DigitalStromSessionConnection(server, port, timeout, acceptAllCerts);
        }

        /// <summary>
        /// Operations of several calls in a row on this wrapper's session.
        /// </summary>
        public DigitalStromAPI.DigitalStromApiOperations DigitalStromApiOperations
        {
            // A new operations object is built on every get, bound to this wrapper.
            get { return new DigitalStromAPI.DigitalStromApiOperations(this); }
        }

        /// <summary>
        /// Stops the polling thread without waiting for it. The thread finishes its current sleep
        /// and poll, then unsubscribes the four event names under the subscription id it currently
        /// holds.
        /// </summary>
        public void Close()
        {
            try
            {
                SimpleTrace.DebugError("DigitalStromWrapper - Close() called.");
                // With no thread running, Close only drops the connected flag. No stop is
                // signalled, so no unsubscribe happens.
                if (_EventCheckThread != null)
                {
                    _StopRequested = true;
                }
            }
            catch (Exception ex)
            {
                if (OnEventDebugInfo != null)
                {
                    DigitalStromEventDebugEventArgs args = new DigitalStromEventDebugEventArgs();
                    args.info = "Close() Exception: " + ex.Message;
                    OnEventDebugInfo(args);
                }
                SimpleTrace.Error("DigitalStromWrapper - Close() Error: " + ex.Message);
            }

            SimpleTrace.DebugError("DigitalStromWrapper - Close() done.");
            // The reference is dropped right away. The thread keeps running until it sees
            // _StopRequested, so a later Init waits until the old one has finished exiting.
            _EventCheckThread = null;
            _Connected = false;
        }

        /// <summary>
        /// On return, response holds the message of whichever call ran last. After a successful
        /// Init that is the GetName or last Subscribe reply, not the login reply. The return value
        /// is the result of the last login attempt only.
        /// </summary>
        public bool Init(string user, string password, string applicationName, bool enableReceiver, ref string applicationToken, out string response)
        {
            bool result = false;
            response = "";
            _ApplicationToken = applicationToken;
            // The constructor always creates a session, so this guard only matters if the field is
            // cleared some other way.
            if (_Session == null)
            {
                response = "Empty Session object.";
                return false;
            }

            // When all certificates are accepted, the server host is added to WebRequests' white
            // list before the first request, GetDSID, is sent.
            if (_Session.Connection.AcceptAllCertificates)
            {
                WebRequests.AddHostToWhiteList(this._Session.Connection.Server);
            }

            if (SystemFunctions.GetDSID(ref _DSID, _Session.Connection, out response) == false) { return false; }

            // An empty token means the caller has none stored. A new one is requested and enabled
            // with the user credentials and returned through the ref parameter. The result of this
            // step is not checked, so a failure shows up as a failed login just below.
            if (applicationToken == "")
            {
                EnableNewApplicationToken(user,
                                          password,
                                          applicationName,
                                          out applicationToken,
                                          out response);
            }

            // First attempt with the given or newly made token. On failure the token is first
            // re-enabled with the credentials. Only if that also fails is a brand new token made,
            // followed by one more login. For example, a stored token that is rejected and cannot
            // be enabled leads to a new token and a second login.
            result = LogInApplication("Init", applicationToken, ref _Session, out response);
            if (result == false)
            {
                if (EnableApplicationToken(user, password, applicationToken, out response) == false)
                {
                    EnableNewApplicationToken(user, password, applicationName, out applicationToken, out response);
                }
                result = LogInApplication("Init", applicationToken, ref _Session, out response);
            }

            // The token the caller gets back through ref is the same one stored here, so the
            // caller can keep it for the next Init.
            _ApplicationToken = applicationToken;

            ApartmentGetStructureApartmentData appStruct;
            // Runs even when the login failed. Its result and appStruct are not used afterwards,
            // and its message overwrites response.
            Appartment_GetStructure(out appStruct, out response); // fetch IDs for all zones

            // The installation name, the event receiver, the connected flag and the timestamp are
            // all set only when a login succeeded.
            if (result == true)
            {
                ApartmentFunctions.GetName(out _InstallationName, _Session, out response);
                if (enableReceiver)
                {
                    // All four subscriptions share _SubscriptionId. EventCheckFunction polls,
                    // re-subscribes and unsubscribes these same four names.
                    // A thread stopped by Close shares the stop flag and the subscription id, so
                    // it must finish unsubscribing and exit before the new subscriptions are made.
                    while (_StopRequested && _EventThreadRunning)
                    {
                        Thread.Sleep(100);
                    }
                    EventFunctions.Subscribe("callScene", _SubscriptionId, _Session, out response);
                    EventFunctions.Subscribe("undoScene", _SubscriptionId, _Session, out response);
                    EventFunctions.Subscribe("buttonClick", _SubscriptionId, _Session, out response);
                    EventFunctions.Subscribe("deviceSensorEvent", _SubscriptionId, _Session, out response);
                    // Must be cleared before Start, or the new loop would see the stop request and
                    // exit at once. It is cleared only after the wait above, because until then
                    // the old thread still reads this flag.
                    _StopRequested = false;
                    _EventCheckThread = new Thread(EventCheckFunction);
                    _EventCheckThread.Priority = ThreadPriority.BelowNormal;
                    // Set here, before Start, rather than left to the thread body. A Close
                    // followed at once by Init then still sees a running thread and waits for it.
                    _EventThreadRunning = true;
                    _EventCheckThread.Start();
                }
                _Connected = true;
                // Counting from now keeps IsConnected on the cached flag for the next 90 seconds,
                // without a live check.
                _LastGetEventSuccessTimestamp = Environment.TickCount;
            }

            return result;
        }

        /// <summary>
        /// Logs in through SystemFunctions.LogInApplication on _Session. It then reports the
        /// outcome, labelled with the caller text, through OnEventDebugInfo when that has a
        /// subscriber. The result and response are passed back unchanged.
        /// </summary>
        private bool LogInApplication(string caller, string applicationToken, ref DigitalStromSessionConnection session, out string response)
        {
            DigitalStromEventDebugEventArgs args = new DigitalStromEventDebugEventArgs();
            bool result = SystemFunctions.LogInApplication(applicationToken, ref _Session, out response);
            if (result)
            {
                args.info = "LogInApplication (called by " + caller + ") succeed.";
            }
            else
            {
                args.info = "LogInApplication (called by " + caller + ")  failed. Response: " + response;
            }
            if (OnEventDebugInfo != null)
            {
                OnEventDebugInfo(args);
            }

            return result;
        }

        /// <summary>
        /// Runs as the polling thread's body until the stop flag is set. Each pass sleeps one
        /// second, polls GetEvent with _EventCheckTimeout, tries to recover from a failure, updates
        /// the connection state, passes on events and sleeps another second. A full pass therefore
        /// takes at least two seconds plus the poll time. Any exception ends only the current pass,
        /// never the loop.
        /// </summary>
        public void EventCheckFunction()
        {
            _EventThreadRunning = true;
            string response = "";
            bool result = false;
            List<Event> events = new List<Event>();

            if (OnEventDebugInfo != null)
            {
                DigitalStromEventDebugEventArgs args = new DigitalStromEventDebugEventArgs();
                args.info = "Event Check Thread started.";
                OnEventDebugInfo(args);
            }

            // The flag is checked only between passes, so after Close the thread can keep going
            // for up to two seconds plus one poll timeout.
            while (_StopRequested == false)
            {
                try
                {
                    Thread.Sleep(1000);
                    HttpStatusCode codeResult;
                    // GetEvent replaces events through its out parameter. The list is therefore
                    // only read after a successful call.
                    result = EventFunctions.GetEvent(_SubscriptionId, _EventCheckTimeout, out events, _Session, out response, out codeResult);
                    if (result == false)
                    {
                        // A login failure gets one re-login with the stored token and one repeat
                        // poll. If the re-login fails, codeResult and events still come from the
                        // first poll, while response now holds the login's message.
                        if (LoginError(response))
                        {
                            if (LogInApplication("EventCheckFunction", _ApplicationToken, ref _Session, out response) == true)
                            {
                                result = EventFunctions.GetEvent(_SubscriptionId, _EventCheckTimeout, out events, _Session, out response, out codeResult);
                            }
                        }
                        // has to subscribe again to listen to events
                        if ((result == false) && (response.Contains("Token") && response.Contains("not found")))
                        {
                            // try to unsubscribe previous subscriptions - might fail
                            EventFunctions.UnSubscribe("callScene", _SubscriptionId, _Session, out response);
                            EventFunctions.UnSubscribe("undoScene", _SubscriptionId, _Session, out response);
                            EventFunctions.UnSubscribe("buttonClick", _SubscriptionId, _Session, out response);
                            EventFunctions.UnSubscribe("deviceSensorEvent", _SubscriptionId, _Session, out response);
                            // Old subscriptions are dropped under the old id, and the four names
                            // are subscribed again under the next id. For example, id 1 is
                            // unsubscribed and id 2 is subscribed and polled. Init and the final
                            // unsubscribe then use 2.
                            _SubscriptionId++;
                            EventFunctions.Subscribe("callScene", _SubscriptionId, _Session, out response);
                            EventFunctions.Subscribe("undoScene", _SubscriptionId, _Session, out response);
                            EventFunctions.Subscribe("buttonClick", _SubscriptionId, _Session, out response);
                            EventFunctions.Subscribe("deviceSensorEvent", _SubscriptionId, _Session, out response);
                            result = EventFunctions.GetEvent(_SubscriptionId, _EventCheckTimeout, out events, _Session, out response, out codeResult);
                        }
                    }
                    // A success always marks the session connected. A failure marks it
                    // disconnected only when the last poll's HTTP status was NotFound, so other
                    // failures such as timeouts leave the flag as it was.
                    if (result == true)
                    {
                        _Connected = true;
                    }
                    else if (codeResult == HttpStatusCode.NotFound)
                    {
                        _Connected = result;
                    }
                    if (result == false)
                    {
                        if (OnEventDebugInfo != null)
                        {
                            DigitalStromEventDebugEventArgs args = new DigitalStromEventDebugEventArgs();
                            args.info = "Event Check Thread GetEvent() failed: " + response;
                            OnEventDebugInfo(args);
                        }
                    }
                    if (result == true)
                    {
                        // This refresh keeps IsConnected from starting its own live check while
                        // polls keep succeeding.
                        _LastGetEventSuccessTimestamp = Environment.TickCount;
                        if (OnEventDebugInfo != null)
                        {
                            DigitalStromEventDebugEventArgs args = new DigitalStromEventDebugEventArgs();
                            args.info = "EVENT OK";
                            OnEventDebugInfo(args);
                        }
                        // Events are dropped without delivery when nobody subscribes. Each handler
                        // call has its own try, so one failing handler does not keep the later
                        // events in the same batch from being delivered.
                        if (OnEventReceived != null)
                        {
                            foreach (Event evt in events)
                            {
                                try
                                {
                                    DigitalStromEventReceivedEventArgs args = new DigitalStromEventReceivedEventArgs();
                                    args.Event = evt;
                                    OnEventReceived(args);
                                }
                                catch (Exception ex)
                                {
                                    SimpleTrace.Error("digitalStromWrapper - EventCheckFunction() inner Exception: " + ex.Message);
                                    if (OnEventDebugInfo != null)
                                    {
                                        DigitalStromEventDebugEventArgs args = new DigitalStromEventDebugEventArgs();
                                        args.info = "Event Check Thread inner Exception -> " + ex.Message;
                                        OnEventDebugInfo(args);
                                    }
                                }
                            }
                        }
                    }
                    Thread.Sleep(1000);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("digitalStromWrapper EventCheckFunction() outer Exception: " + ex.Message);
                    if (OnEventDebugInfo != null)
                    {
                        DigitalStromEventDebugEventArgs args = new DigitalStromEventDebugEventArgs();
                        args.info = "Event Check Thread outer Exception -> " + ex.Message;
                        OnEventDebugInfo(args);
                    }
                }
            }
            // Unsubscribes under the current id, which may have grown while the thread ran. The
            // results are not checked.
            EventFunctions.UnSubscribe("callScene", _SubscriptionId, _Session, out response);
            EventFunctions.UnSubscribe("undoScene", _SubscriptionId, _Session, out response);
            EventFunctions.UnSubscribe("buttonClick", _SubscriptionId, _Session, out response);
            EventFunctions.UnSubscribe("deviceSensorEvent", _SubscriptionId, _Session, out response);
            if (OnEventDebugInfo != null)
            {
                DigitalStromEventDebugEventArgs args = new DigitalStromEventDebugEventArgs();
                args.info = "Event Check Thread finished.";
                OnEventDebugInfo(args);
            }
            // Cleared last, so an Init waiting on this flag resumes only after the unsubscribes
            // above have been sent.
            _EventThreadRunning = false;
        }
        /// <summary>
        /// Returns the cached connected flag unless the last successful poll or check is more than
        /// 90 s old. In that case it reads the apartment name as a live check, and that call can
        /// itself re-login once. A successful check refreshes the timestamp, so calls within the
        /// next 90 s go back to the cached flag. Neither outcome of the check changes _Connected
        /// itself. hadToPerformExplizitCheck is true only when the check ran and succeeded.
        /// </summary>
        public bool IsConnected(out bool hadToPerformExplizitCheck, out string info)
        {
            info = "";
            hadToPerformExplizitCheck = false;
            bool isConnected = _Connected;
            if (isConnected)
            {
                info = "Was marked as connected. ";
            }
            else
            {
                info = "Was marked as not connected. ";
            }
            // 90000 ms is the 90-second window. For example, a last success 100 s ago starts a
            // live check, while one 60 s ago returns the cached flag.
            if (TimeFunctions.IsTimeoutEllapsed(_LastGetEventSuccessTimestamp, 90000))
            {
                info += "Last event timestamp was more than 90s ago -> explicit try to read out apartment name.";
                string installationName;
                string response;
                if (Appartment_GetName(out installationName, out response) == true)
                {
                    _LastGetEventSuccessTimestamp = Environment.TickCount;
                    info += " Appartment name readout succeed -> mark as connected.";
                    hadToPerformExplizitCheck = true;
                    isConnected = true;
                }
                else
                {
                    info += " Appartment name readout failed -> mark as disconnected.";
                    isConnected = false;
                }
            }
            return isConnected;
        }

        /// <summary>
        /// Raises the connection timeout to 30000 ms while it requests a new token and enables it,
        /// then puts back the earlier value. If the request fails, the token stays empty and
        /// enabling is not tried.
        /// </summary>
        private bool EnableNewApplicationToken(string user, string password, string applicationName, out string applicationToken, out string response)
        {
            bool result = false;
            applicationToken = "";
            int savedTimeout = _Session.Connection.Timeout;
            _Session.Connection.Timeout = 30000;
            if (SystemFunctions.GetApplicationToken(applicationName, ref applicationToken, _Session.Connection, out response) == true)
            {
                result = EnableApplicationToken(user, password, applicationToken, out response);
            }
            _Session.Connection.Timeout = savedTimeout;
            return result;
        }       

        /// <summary>
        /// Gets a temporary session from the user credentials into _Session, enables the
        /// application token with it, then logs that session out. A failure message is prefixed
        /// with the step that failed. On success, response holds the logout reply, whose result is
        /// not checked.
        /// </summary>
        private bool EnableApplicationToken(string user, string password, string applicationToken, out string response)
        {
            bool result = false;
            if (SystemFunctions.GetTemporarySessionToken(user, password, ref _Session, out response) == true)
            {
                if (SystemFunctions.EnableApplicationToken(applicationToken, _Session, out response) == true)
                {
                    SystemFunctions.LogOut(_Session.Connection, out response);
                    result = true;
                }
                else
                {
                    response = "EnableApplicationToken() Error: " + response;
                }
            }
            else
            {
                response = "GetTemporarySessionToken() Error: " + response;
            }
            return result;
        }

        #region Apartment calls

        /// <summary>
        /// Makes the call once. If it fails and LoginError recognises the message, it logs in again
        /// with the stored token and repeats the call once; any other failure is returned as it is.
        /// If the re-login fails, response holds the login's message rather than the call's. Most
        /// request methods below follow this same pattern.
        /// </summary>
        public bool Appartment_GetName(out string installationName, out string response)
        {
            bool result = ApartmentFunctions.GetName(out installationName, _Session, out response);
            if (result == false)
            {
                // The two ifs have no braces. The inner if is the only statement of the outer one,
                // so the repeat call runs only when both conditions hold.
                if (LoginError(response))
                    if (LogInApplication("Appartment_GetName", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = ApartmentFunctions.GetName(out installationName, _Session, out response);
                    }

            }
            return result;
        }

        /// <summary>
        /// Same retry pattern, here for the reachable groups list.
        /// </summary>
        public bool Appartment_GetReachableGroups(out List<ApartmentGetZoneGroupsData> zones, out string response)
        {
            bool result = ApartmentFunctions.GetReachableGroups(out zones, _Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Appartment_GetReachableGroups", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = ApartmentFunctions.GetReachableGroups(out zones, _Session, out response);
                    }

            }
            return result;
        }

        /// <summary>
        /// Same retry pattern. Init calls this method for the structure and does not use its
        /// result.
        /// </summary>
        public bool Appartment_GetStructure(out ApartmentGetStructureApartmentData apartmentStructure, out string response)
        {
            bool result = ApartmentFunctions.GetStructure(out apartmentStructure, _Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Appartment_GetStructure", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = ApartmentFunctions.GetStructure(out apartmentStructure, _Session, out response);
                    }

            }
            return result;
        }

        /// <summary>
        /// Reads the structure from a file through ApartmentFunctions, with no retry, and hands it
        /// the session as well.
        /// </summary>
        public bool Appartment_GetStructureFromFile(string file, out ApartmentGetStructureApartmentData apartmentStructure, out string response)
        {
            bool result = ApartmentFunctions.GetStructureFromFile(file, out apartmentStructure, this._Session, out response);
            return result;
        }

        /// <summary>
        /// Same retry pattern, for the device list.
        /// </summary>
        public bool Appartment_GetDevices(out List<DeviceData> devices, out string response)
        {
            bool result = ApartmentFunctions.GetDevices(out devices, _Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Appartment_GetDevices", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = ApartmentFunctions.GetDevices(out devices, _Session, out response);
                    }

            }
            return result;
        }

        /// <summary>
        /// Same retry pattern, for the device list that GetSensorValues returns.
        /// </summary>
        public bool Appartment_GetSensorValues(out List<DeviceData> devices, out string response)
        {
            bool result = ApartmentFunctions.GetSensorValues(out devices, _Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Appartment_GetSensorValues", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = ApartmentFunctions.GetSensorValues(out devices, _Session, out response);
                    }

            }
            return result;
        }

        /// <summary>
        /// Same retry pattern, for the circuits.
        /// </summary>
        public bool Appartment_GetCircuits(out List<CircuitData> circuits, out string response)
        {
            bool result = ApartmentFunctions.GetCircuits(out circuits, _Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Appartment_GetCircuits", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = ApartmentFunctions.GetCircuits(out circuits, _Session, out response);
                    }
            }
            return result;
        }

        /// <summary>
        /// Reads circuits from a file, with a single attempt and no re-login.
        /// </summary>
        public bool Appartment_GetCircuitsFromFile(string file, out List<CircuitData> circuits, out string response)
        {
            bool result = ApartmentFunctions.GetCircuitsFromFile(file, out circuits, this._Session, out response);
            return result;
        }

        /// <summary>
        /// Single attempt: a login failure is returned as it is, without a re-login.
        /// </summary>
        public bool Appartment_ReadSensorValues(out AppartmentSensorValues.AppartmentSensorValues values, out string response)
        {
            return ApartmentFunctions.ReadSensorValues(out values, this._Session, out response);
        }

        /// <summary>
        /// The public overloads pass -1 for a missing group id and an empty string for a missing
        /// group name. ApartmentFunctions decides what those values select.
        /// </summary>
        public bool Appartment_CallScene(byte sceneNumber, out string response)
        {
            return Appartment_CallScene(-1, "", sceneNumber, out response);
        }

        public bool Appartment_CallScene(int groupId, byte sceneNumber, out string response)
        {
            return Appartment_CallScene(groupId, "", sceneNumber, out response);
        }

        public bool Appartment_CallScene(string groupName, byte sceneNumber, out string response)
        {
            return Appartment_CallScene(-1, groupName, sceneNumber, out response);
        }

        /// <summary>
        /// All three public CallScene overloads end up here, so the retry logic exists once for
        /// them.
        /// </summary>
        private bool Appartment_CallScene(int groupId, string groupName, byte sceneNumber, out string response)
        {
            bool result = ApartmentFunctions.CallScene(groupId, groupName, sceneNumber, this._Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Appartment_CallScene", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = ApartmentFunctions.CallScene(groupId, groupName, sceneNumber, this._Session, out response);
                    }

            }
            return result;
        }

        /// <summary>
        /// Same overload scheme as CallScene: -1 and an empty name stand for a selector that was
        /// not given.
        /// </summary>
        public bool Appartment_SaveScene(byte sceneNumber, out string response)
        {
            return Appartment_SaveScene(-1, "", sceneNumber, out response);
        }

        public bool Appartment_SaveScene(int groupId, byte sceneNumber, out string response)
        {
            return Appartment_SaveScene(groupId, "", sceneNumber, out response);
        }

        public bool Appartment_SaveScene(string groupName, byte sceneNumber, out string response)
        {
            return Appartment_SaveScene(-1, groupName, sceneNumber, out response);
        }

        /// <summary>
        /// Core of the SaveScene overloads, with the usual single retry after a login error.
        /// </summary>
        private bool Appartment_SaveScene(int groupId, string groupName, byte sceneNumber, out string response)
        {
            bool result = ApartmentFunctions.SaveScene(groupId, groupName, sceneNumber, this._Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Appartment_SaveScene", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = ApartmentFunctions.SaveScene(groupId, groupName, sceneNumber, this._Session, out response);
                    }

            }
            return result;
        }

        /// <summary>
        /// Same overload scheme, for undoing a scene.
        /// </summary>
        public bool Appartment_UndoScene(byte sceneNumber, out string response)
        {
            return Appartment_UndoScene(-1, "", sceneNumber, out response);
        }

        public bool Appartment_UndoScene(int groupId, byte sceneNumber, out string response)
        {
            return Appartment_UndoScene(groupId, "", sceneNumber, out response);
        }

        public bool Appartment_UndoScene(string groupName, byte sceneNumber, out string response)
        {
            return Appartment_UndoScene(-1, groupName, sceneNumber, out response);
        }

        /// <summary>
        /// Core of the UndoScene overloads, with the usual single retry after a login error.
        /// </summary>
        private bool Appartment_UndoScene(int groupId, string groupName, byte sceneNumber, out string response)
        {
            bool result = ApartmentFunctions.UndoScene(groupId, groupName, sceneNumber, this._Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Appartment_UndoScene", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = ApartmentFunctions.UndoScene(groupId, groupName, sceneNumber, this._Session, out response);
                    }

            }
            return result;
        }

        #endregion

        #region Zone calls

        /// <summary>
        /// zoneName is ref but is passed on as out, so the caller's starting value is always
        /// overwritten, on failure as well.
        /// </summary>
        public bool Zone_GetName(int zoneId, ref string zoneName, out string response)
        {
            bool result = ZoneFunctions.GetName(zoneId, out zoneName, _Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Zone_GetName", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = ZoneFunctions.GetName(zoneId, out zoneName, _Session, out response);
                    }

            }
            return result;
        }

        /// <summary>
        /// This method and the heating methods below each make a single attempt and do no re-login.
        /// </summary>
        public bool Zone_ReadSensorValues(int zoneId, out ZoneSensorValues.ZoneSensorValues values, out string response)
        {
            return ZoneFunctions.Zone_ReadSensorValues(zoneId, out values, this._Session, out response);
        }

        /// <summary>
        /// mode and value are passed through unchanged. ZoneFunctions decides which mode strings it
        /// accepts.
        /// </summary>
        public bool Zone_SetdHeatingControlValues(int zoneId, string mode, float value, out string response)
        {
            return ZoneFunctions.Zone_SetdHeatingControlValues(zoneId, mode, value, this._Session, out response);
        }

        public bool Zone_ReadHeatingControlValues(int zoneId, out ZoneHeatingControlValues.ZoneHeatingControlValues data, out string response)
        {
            return ZoneFunctions.Zone_ReadHeatingControlValues(zoneId, out data, this._Session, out response);
        }

        public bool Zone_ReadHeatingControlStatus(int zoneId, out ZoneHeatingControlStatus.ZoneHeatingControlStatus data, out string response)
        {
            return ZoneFunctions.Zone_ReadHeatingControlStatus(zoneId, out data, this._Session, out response);
        }

        public bool Zone_ReadHeatingConfiguration(int zoneId, out ZoneHeatingConfiguration data, out string response)
        {
            return ZoneFunctions.Zone_ReadHeatingConfiguration(zoneId, out data, this._Session, out response);
        }

        /// <summary>
        /// Zone scene overloads use the same -1 and empty name scheme as the apartment ones, with
        /// the zone id always required.
        /// </summary>
        public bool Zone_CallScene(int zoneId, byte sceneNumber, out string response)
        {
            return Zone_CallScene(zoneId, -1, "", sceneNumber, out response);
        }

        public bool Zone_CallScene(int zoneId, int groupId, byte sceneNumber, out string response)
        {
            return Zone_CallScene(zoneId, groupId, "", sceneNumber, out response);
        }

        public bool Zone_CallScene(int zoneId, string groupName, byte sceneNumber, out string response)
        {
            return Zone_CallScene(zoneId, -1, groupName, sceneNumber, out response);
        }

        /// <summary>
        /// Core of the zone CallScene overloads, with a single retry after a login error.
        /// </summary>
        private bool Zone_CallScene(int zoneId, int groupId, string groupName, byte sceneNumber, out string response)
        {
            bool result = ZoneFunctions.CallScene(zoneId, groupId, groupName, sceneNumber, this._Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Zone_CallScene", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = ZoneFunctions.CallScene(zoneId, groupId, groupName, sceneNumber, this._Session, out response);
                    }

            }
            return result;
        }

        /// <summary>
        /// Same overload scheme for setting a zone value.
        /// </summary>
        public bool Zone_SetValue(int zoneId, byte value, out string response)
        {
            return Zone_SetValue(zoneId, -1, "", value, out response);
        }

        public bool Zone_SetValue(int zoneId, int groupId, byte value, out string response)
        {
            return Zone_SetValue(zoneId, groupId, "", value, out response);
        }

        public bool Zone_SetValue(int zoneId, string groupName, byte value, out string response)
        {
            return Zone_SetValue(zoneId, -1, groupName, value, out response);
        }

        /// <summary>
        /// Core of the Zone_SetValue overloads, with the usual single retry after a login error.
        /// </summary>
        private bool Zone_SetValue(int zoneId, int groupId, string groupName, byte value, out string response)
        {
            bool result = ZoneFunctions.SetValue(zoneId, groupId, groupName, value, this._Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Zone_SetValue", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = ZoneFunctions.SetValue(zoneId, groupId, groupName, value, this._Session, out response);
                    }

            }
            return result;
        }

        /// <summary>
        /// Same overload scheme for saving a zone scene.
        /// </summary>
        public bool Zone_SaveScene(int zoneId, byte sceneNumber, out string response)
        {
            return Zone_SaveScene(zoneId, -1, "", sceneNumber, out response);
        }

        public bool Zone_SaveScene(int zoneId, int groupId, byte sceneNumber, out string response)
        {
            return Zone_SaveScene(zoneId, groupId, "", sceneNumber, out response);
        }

        public bool Zone_SaveScene(int zoneId, string groupName, byte sceneNumber, out string response)
        {
            return Zone_SaveScene(zoneId, -1, groupName, sceneNumber, out response);
        }

        /// <summary>
        /// Core of the Zone_SaveScene overloads, with a single retry after a login error.
        /// </summary>
        private bool Zone_SaveScene(int zoneId, int groupId, string groupName, byte sceneNumber, out string response)
        {
            bool result = ZoneFunctions.SaveScene(zoneId, groupId, groupName, sceneNumber, this._Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Zone_SaveScene", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = ZoneFunctions.SaveScene(zoneId, groupId, groupName, sceneNumber, this._Session, out response);
                    }

            }
            return result;
        }

        /// <summary>
        /// Same overload scheme for undoing a zone scene.
        /// </summary>
        public bool Zone_UndoScene(int zoneId, byte sceneNumber, out string response)
        {
            return Zone_UndoScene(zoneId, -1, "", sceneNumber, out response);
        }

        public bool Zone_UndoScene(int zoneId, int groupId, byte sceneNumber, out string response)
        {
            return Zone_UndoScene(zoneId, groupId, "", sceneNumber, out response);
        }

        public bool Zone_UndoScene(int zoneId, string groupName, byte sceneNumber, out string response)
        {
            return Zone_UndoScene(zoneId, -1, groupName, sceneNumber, out response);
        }

        /// <summary>
        /// Core of the Zone_UndoScene overloads, with a single retry after a login error.
        /// </summary>
        private bool Zone_UndoScene(int zoneId, int groupId, string groupName, byte sceneNumber, out string response)
        {
            bool result = ZoneFunctions.UndoScene(zoneId, groupId, groupName, sceneNumber, this._Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Zone_UndoScene", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = ZoneFunctions.UndoScene(zoneId, groupId, groupName, sceneNumber, this._Session, out response);
                    }

            }
            return result;
        }

        /// <summary>
        /// There is no overload without a group here. The caller must give either a group id or a
        /// group name.
        /// </summary>
        public bool Zone_GetSceneName(int zoneId, int groupId, byte sceneNumber, out string sceneName, out string response)
        {
            return Zone_GetSceneName(zoneId, groupId, "", sceneNumber, out sceneName, out response);
        }

        public bool Zone_GetSceneName(int zoneId, string groupName, byte sceneNumber, out string sceneName, out string response)
        {
            return Zone_GetSceneName(zoneId, -1, groupName, sceneNumber, out sceneName, out response);
        }

        /// <summary>
        /// Core of the scene-name overloads. sceneName is assigned by ZoneFunctions on every
        /// attempt.
        /// </summary>
        private bool Zone_GetSceneName(int zoneId, int groupId, string groupName, byte sceneNumber, out string sceneName, out string response)
        {
            bool result = ZoneFunctions.GetSceneName(zoneId, groupId, groupName, sceneNumber, out sceneName, this._Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Zone_GetSceneName", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = ZoneFunctions.GetSceneName(zoneId, groupId, groupName, sceneNumber, out sceneName, this._Session, out response);
                    }

            }
            return result;
        }

        /// <summary>
        /// scenes is ref but passed on as out, so any list the caller passes in is replaced, not
        /// filled.
        /// </summary>
        public bool Zone_GetReachableScenes(int zoneId, ref List<byte> scenes, out string response)
        {
            bool result = ZoneFunctions.GetReachableScenes(zoneId, out scenes, _Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Zone_GetReachableScenes", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = ZoneFunctions.GetReachableScenes(zoneId, out scenes, _Session, out response);
                    }
            }
            return result;
        }

        /// <summary>
        /// A missing group is passed as -1, the same value the scene overloads use.
        /// </summary>
        public bool Zone_PushSensorValue(int zoneId, byte sensorType, float value, out string response)
        {
            return Zone_PushSensorValue(zoneId, -1, sensorType, value, out response);
        }

        /// <summary>
        /// Same retry pattern. sensorType and value are passed through unchanged on both attempts.
        /// </summary>
        public bool Zone_PushSensorValue(int zoneId, int groupID, byte sensorType, float value, out string response)
        {
            bool result = ZoneFunctions.PushSensorValue(zoneId, groupID, sensorType, value, _Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Zone_PushSensorValue", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = ZoneFunctions.PushSensorValue(zoneId, groupID, sensorType, value, _Session, out response);
                    }

            }
            return result;
        }

        #endregion

        #region Device calls

        /// <summary>
        /// The device methods all address a device by its string id and follow the same single
        /// retry after a login error.
        /// </summary>
        public bool Device_GetName(string deviceId, out string deviceName, out string response)
        {
            bool result = DeviceFunctions.GetName(deviceId, out deviceName, this._Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Device_GetName", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = DeviceFunctions.GetName(deviceId, out deviceName, this._Session, out response);
                    }

            }
            return result;
        }

        /// <summary>
        /// Same retry pattern, for calling a scene on one device.
        /// </summary>
        public bool Device_CallScene(string deviceId, byte sceneNumber, out string response)
        {
            bool result = DeviceFunctions.CallScene(deviceId, sceneNumber, this._Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Device_CallScene", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = DeviceFunctions.CallScene(deviceId, sceneNumber, this._Session, out response);
                    }

            }
            return result;
        }

        /// <summary>
        /// Same retry pattern, for saving a scene on one device.
        /// </summary>
        public bool Device_SaveScene(string deviceId, byte sceneNumber, out string response)
        {
            bool result = DeviceFunctions.SaveScene(deviceId, sceneNumber, this._Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Device_SaveScene", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = DeviceFunctions.SaveScene(deviceId, sceneNumber, this._Session, out response);
                    }

            }
            return result;
        }

        /// <summary>
        /// Same retry pattern, for undoing a scene on one device.
        /// </summary>
        public bool Device_UndoScene(string deviceId, byte sceneNumber, out string response)
        {
            bool result = DeviceFunctions.UndoScene(deviceId, sceneNumber, this._Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Device_UndoScene", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = DeviceFunctions.UndoScene(deviceId, sceneNumber, this._Session, out response);
                    }

            }
            return result;
        }

        /// <summary>
        /// Same retry pattern, for switching one device on.
        /// </summary>
        public bool Device_TurnOn(string deviceId, out string response)
        {
            bool result = DeviceFunctions.TurnOn(deviceId, _Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Device_TurnOn", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = DeviceFunctions.TurnOn(deviceId, _Session, out response);
                    }

            }
            return result;
        }

        /// <summary>
        /// Same retry pattern, for switching one device off.
        /// </summary>
        public bool Device_TurnOff(string deviceId, out string response)
        {
            bool result = DeviceFunctions.TurnOff(deviceId, _Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Device_TurnOff", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = DeviceFunctions.TurnOff(deviceId, _Session, out response);
                    }

            }
            return result;
        }

        /// <summary>
        /// Same retry pattern, for DeviceFunctions.Increase.
        /// </summary>
        public bool Device_IncreaseValue(string deviceId, out string response)
        {
            bool result = DeviceFunctions.Increase(deviceId, _Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Device_IncreaseValue", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = DeviceFunctions.Increase(deviceId, _Session, out response);
                    }

            }
            return result;
        }

        /// <summary>
        /// Same retry pattern, for DeviceFunctions.Decrease.
        /// </summary>
        public bool Device_DecreaseValue(string deviceId, out string response)
        {
            bool result = DeviceFunctions.Decrease(deviceId, _Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Device_DecreaseValue", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = DeviceFunctions.Decrease(deviceId, _Session, out response);
                    }

            }
            return result;
        }

        /// <summary>
        /// Same retry pattern. The short value is passed through unchanged.
        /// </summary>
        public bool Device_SetValue(string deviceId, short value, out string response)
        {
            bool result = DeviceFunctions.SetValue(deviceId, value, this._Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Device_SetValue", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = DeviceFunctions.SetValue(deviceId, value, this._Session, out response);
                    }

            }
            return result;
        }


        /// <summary>
        /// Same retry pattern. value and offset are passed through unchanged.
        /// </summary>
        public bool Device_SetOutputValue(string deviceId, short value, byte offset, out string response)
        {
            bool result = DeviceFunctions.SetOutputValue(deviceId, value, offset, _Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Device_SetOutputValue", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = DeviceFunctions.SetOutputValue(deviceId, value, offset, _Session, out response);
                    }

            }
            return result;
        }

        /// <summary>
        /// Single attempt with no re-login, unlike the other device reads.
        /// </summary>
        public bool Device_GetOutputValue(string deviceId, int offset, out int value, out string response)
        {
            bool result = DeviceFunctions.GetOutputValue(deviceId, offset, out value, this._Session, out response);
            return result;
        }

        /// <summary>
        /// Same retry pattern. sensorId selects which value DeviceFunctions reads.
        /// </summary>
        public bool Device_GetSensorValue(string deviceId, int sensorId, out int sensorValue, out string response)
        {
            bool result = DeviceFunctions.GetSensorValue(deviceId, sensorId, out sensorValue, _Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Device_GetSensorValue", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = DeviceFunctions.GetSensorValue(deviceId, sensorId, out sensorValue, _Session, out response);
                    }

            }
            return result;
        }

        /// <summary>
        /// Same retry pattern, for the device's group list.
        /// </summary>
        public bool Device_GetGroups(string deviceId, out List<DeviceGroupData> groups, out string response)
        {
            bool result = DeviceFunctions.GetGroups(deviceId, out groups, _Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Device_GetGroups", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = DeviceFunctions.GetGroups(deviceId, out groups, _Session, out response);
                    }

            }
            return result;
        }

        /// <summary>
        /// Same retry pattern. Both out values are assigned again on the repeat call.
        /// </summary>
        public bool Device_GetSceneValue(string deviceId, byte sceneNumber, out ushort sceneValue, out short sceneAngle, out string response)
        {
            bool result = DeviceFunctions.GetSceneValue(deviceId, sceneNumber, out sceneValue, out sceneAngle, _Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Device_GetSceneValue", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = DeviceFunctions.GetSceneValue(deviceId, sceneNumber, out sceneValue, out sceneAngle, _Session, out response);
                    }

            }
            return result;
        }

        /// <summary>
        /// Same retry pattern, for the scene mode.
        /// </summary>
        public bool Device_GetSceneMode(string deviceId, byte sceneNumber, out DeviceGetSceneModeResponse sceneMode, out string response)
        {
            bool result = DeviceFunctions.GetSceneMode(deviceId, sceneNumber, out sceneMode, _Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Device_GetSceneMode", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = DeviceFunctions.GetSceneMode(deviceId, sceneNumber, out sceneMode, _Session, out response);
                    }

            }
            return result;
        }

        /// <summary>
        /// Same retry pattern. The scene value here is a byte, while GetSceneValue returns a
        /// ushort.
        /// </summary>
        public bool Device_SetSceneValue(string deviceId, byte sceneNumber, byte sceneValue, out string response)
        {
            bool result = DeviceFunctions.SetSceneValue(deviceId, sceneNumber, sceneValue, _Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Device_SetSceneValue", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = DeviceFunctions.SetSceneValue(deviceId, sceneNumber, sceneValue, _Session, out response);
                    }

            }
            return result;
        }

        #endregion

        #region Metering calls

        /// <summary>
        /// Same retry pattern. meterSSIDs and type go unchanged into both attempts.
        /// </summary>
        public bool Metering_GetLatest(out List<MeterGetLatestValue> values, List<string> meterSSIDs, MeteringDataTypes type, out string response)
        {
            bool result = MeterFunctions.GetLatest(out values, meterSSIDs, type, _Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Metering_GetLatest", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = MeterFunctions.GetLatest(out values, meterSSIDs, type, _Session, out response);
                    }

            }
            return result;
        }

        #endregion

        #region PropertyTree calls

        /// <summary>
        /// Same retry pattern, for the meter data in the property tree.
        /// </summary>
        public bool PropertyTree_GetMeterValues(out PropertyTreeGetMeterResponse meterData, out string response)
        {
            bool result = PropertyTreeFunctions.GetMeter(out meterData, _Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("PropertyTree_GetMeterValues", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = PropertyTreeFunctions.GetMeter(out meterData, _Session, out response);
                    }

            }
            return result;
        }

        /// <summary>
        /// Same retry pattern, for the device sensors in the property tree.
        /// </summary>
        public bool PropertyTree_GetDeviceSensors(out PropertyTreeGetDeviceInfoResponse sensorData, out string response)
        {
            bool result = PropertyTreeFunctions.GetDeviceSensors(out sensorData, _Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("PropertyTree_GetDeviceSensors", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = PropertyTreeFunctions.GetDeviceSensors(out sensorData, _Session, out response);
                    }

            }
            return result;
        }

        /// <summary>
        /// Same retry pattern, for zone and group sensors.
        /// </summary>
        public bool PropertyTree_GetZonesGroupsSensors(out PropertyTreeGetZonesGroupsSensorsResponse sensorData, out string response)
        {
            bool result = PropertyTreeFunctions.GetZonesGroupsSensors(out sensorData, _Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("PropertyTree_GetZonesGroupsSensors", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = PropertyTreeFunctions.GetZonesGroupsSensors(out sensorData, _Session, out response);
                    }

            }
            return result;
        }

        /// <summary>
        /// Reads from a file only. No session is passed, and there is no retry.
        /// </summary>
        public bool PropertyTree_GetZonesGroupsSensorsFromFile(string file, out PropertyTreeGetZonesGroupsSensorsResponse sensorData, out string response)
        {
            bool result = PropertyTreeFunctions.GetZonesGroupsSensorsFromFile(file, out sensorData, out response);
            return result;
        }

        /// <summary>
        /// Same retry pattern, for user-defined states.
        /// </summary>
        public bool PropertyTree_GetUserDefinedStates(out PropertyTreeGetUserDefinedStatesResponse states, out string response)
        {
            bool result = PropertyTreeFunctions.GetUserDefinedStates(out states, _Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("PropertyTree_GetUserDefinedStates", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = PropertyTreeFunctions.GetUserDefinedStates(out states, _Session, out response);
                    }

            }
            return result;
        }

        /// <summary>
        /// Same retry pattern, for device info in the property tree.
        /// </summary>
        public bool PropertyTree_GetDeviceInfo(out PropertyTreeGetDeviceInfoResponse sensorData, out string response)
        {
            bool result = PropertyTreeFunctions.GetDeviceInfo(out sensorData, _Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("PropertyTree_GetDeviceInfo", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = PropertyTreeFunctions.GetDeviceInfo(out sensorData, _Session, out response);
                    }

            }
            return result;
        }

        #endregion

        #region Events

        /// <summary>
        /// Raises a server event named "highlevelevent" with the given id. It retries once after a
        /// login error, like the other calls.
        /// </summary>
        public bool Event_Raise_UserDefinedEvent(string id, out string response)
        {
            bool result = EventFunctions.RaiseEvent("highlevelevent", id, _Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Device_GetName", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = EventFunctions.RaiseEvent("highlevelevent", id, _Session, out response);
                    }

            }
            return result;
        }

        #endregion

        #region System Calls
        /// <summary>
        /// Unlike the other calls, this retries after any failure, not only a login error. It also
        /// logs in through SystemFunctions directly, so no debug event is raised for that login.
        /// </summary>
        public bool PropertyTree_GetUserDefinedActions(out PropertyTreeGetUserDefinedActionsResponse uda, out string response)
        {
            bool result = PropertyTreeFunctions.GetUserDefinedActions(out uda, _Session, out response);
            if (result == false)
            {
                if (SystemFunctions.LogInApplication(_ApplicationToken, ref _Session, out response) == true)
                {
                    result = PropertyTreeFunctions.GetUserDefinedActions(out uda, _Session, out response);
                }

            }
            return result;
        }


        /// <summary>
        /// Same single retry after a login error. The three strings are passed through unchanged.
        /// </summary>
        public bool System_SetState(string id, string stateSetString, string stateOwner, out string response)
        {
            bool result = SystemFunctions.SetState(id, stateSetString, stateOwner, _Session, out response);
            if (result == false)
            {
                if (LoginError(response))
                    if (LogInApplication("Device_GetName", _ApplicationToken, ref _Session, out response) == true)
                    {
                        result = SystemFunctions.SetState(id, stateSetString, stateOwner, _Session, out response);
                    }

            }
            return result;

        }
        #endregion

        /// <summary>
        /// Returns true when response contains either text. string.Contains compares
        /// case-sensitively, so "not logged in" matches but "authentication failed" in lower case
        /// does not. response must not be null, or the first Contains throws.
        /// </summary>
        private bool LoginError(string response)
        {
            bool result = false;
            if (response.Contains("not logged in"))
            {
                result = true;
            }
            if (response.Contains("Authentication"))
            {
                result = true;
            }
            return result;
        }
    }
}

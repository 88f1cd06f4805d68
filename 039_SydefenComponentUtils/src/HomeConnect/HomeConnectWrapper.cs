/*
 * Handles the token lifecycle, a connection check, an event-stream reader and the appliance API
 * calls for one shared ConnectionConfig. Init refreshes the session token and queries the
 * appliance list to set the connected flag. It then starts a periodic appliance check and a
 * periodic token refresh on System.Timers timers. StartEventThread runs a loop that holds the
 * server-sent events stream open, turns each received chunk into an EventObject, and reconnects
 * after failures with a growing delay. Timer threads, the event thread and callers all read
 * Connection and write its SessionToken and TokenRefreshIntervallHours. State changes, debug text
 * and requested URLs go out through the five events, and Close stops both timers and the event
 * loop.
 */
using Sydefen.ComponentUtils.HomeConnect.AvailableOptions;
using Sydefen.ComponentUtils.HomeConnect.AvailablePrograms;
using Sydefen.ComponentUtils.HomeConnect.DeviceAuthorizationResponse;
using Sydefen.ComponentUtils.HomeConnect.ErrorResponse;
using Sydefen.ComponentUtils.HomeConnect.GetAppliancesResult;
using Sydefen.ComponentUtils.HomeConnect.GetTokenResponse;
using Sydefen.ComponentUtils.HomeConnect.ProgramsResponse;
using Sydefen.ComponentUtils.HomeConnect.SettingsResponse;
using Sydefen.ComponentUtils.HomeConnect.StatusResponse;
using Sydefen.ComponentUtils.HomeConnect.TokenErrorResponse;
using Sydefen.Definitions.HomeConnect;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.IO;

namespace Sydefen.ComponentUtils.HomeConnect
{
    /// <summary>
    /// One parsed server-sent event. type comes from an "event:" line, data from a "data:" line and
    /// applianceId from an "id:" line, and any field whose line is absent stays null.
    /// </summary>
    public class EventObject
    {
        public String type;
        public String data;
        /// <summary>
        /// Stays null when no data line was seen or Event.FromJson throws, because that parse error
        /// is swallowed.
        /// </summary>
        public Event.Event dataJson = null;
        public String applianceId;
    }

    /// <summary>
    /// Carries the URL that Functions returned for a request, or a "GET: ..." text for the event
    /// stream.
    /// </summary>
    public class HomeConnectSentRequestsEventArgs : EventArgs
    {
        public string requestedUrl;
    }

    public class HomeConnectDebugEventArgs : EventArgs
    {
        public string info;
        /// <summary>
        /// True for the cyclic token refresh result and for stream read exceptions, and false for
        /// the other messages.
        /// </summary>
        public bool Verbose;
    }

    public class HomeConnectConnectionEventArgs : EventArgs
    {
        /// <summary>
        /// Result of the appliance query. It is sent after every token refresh attempt, but from
        /// the check timer only when the value changes.
        /// </summary>
        public bool Connected;
    }

    public class HomeConnectEventStreamConnectionEventArgs : EventArgs
    {
        /// <summary>
        /// True once a readable stream is open. False on stream failures and when the loop ends,
        /// except that a successful token refresh after a 401 suppresses the false.
        /// </summary>
        public bool Connected;
    }

    public class HomeConnectEventStreamEventArgs : EventArgs
    {
        public EventObject Event;
        /// <summary>
        /// Text is the whole decoded chunk. Event is null when the chunk held no event, data or id
        /// line.
        /// </summary>
        public String Text;
    }

    public class HomeConnectWrapper
    {
        public event HomeConnectDebugDelegate OnDebug;
        public event HomeConnectConnectionDelegate OnConnection;
        public event HomeConnectEventStreamConnectionDelegate OnEventStreamConnection;
        public event HomeConnectEventStreamDelegate OnEventStream;
        public event HomeConnectSentRequestsDelegate OnRequestedUrl;

        /// <summary>
        /// Shared by all threads here. Requests read Server and SessionToken, and token refreshes
        /// overwrite SessionToken and TokenRefreshIntervallHours.
        /// </summary>
        private ConnectionConfig Connection;

        private System.Timers.Timer _ConnectionCheckTimer;
        /// <summary>
        /// Seconds between appliance checks. A value of 0 or less disables the check timer.
        /// </summary>
        private int _ConnectioncheckInterval = 30;
        private System.Timers.Timer _TokenRefreshTimer;

        private System.Threading.Thread _EventThread = null;
        private Stream _EventStream = null;
        /// <summary>
        /// Set by Close and cleared by StartEventThread, and checked at the top of both loops in
        /// EventCheckFunction.
        /// </summary>
        private bool StopRequested = false;

        /// <summary>
        /// Last appliance-query result, written by PerformTokenRefresh and by the check timer.
        /// </summary>
        private bool _connected = false;

        public HomeConnectWrapper(ConnectionConfig connection, int connectioncheckInterval = 30)
        {
            _ConnectioncheckInterval = connectioncheckInterval;
            Connection = connection;
        }


        /// <summary>
        /// The token refresh runs first so that the appliance query uses a fresh token, and only
        /// then do both timers start. response is always empty. The return value is the connected
        /// flag, which stays false if the refresh failed.
        /// </summary>
        public bool Init(out string response)
        {
            response = "";

            this.PerformTokenRefresh();
            this.StartConnectionCheckTimer();
            // Restarts the refresh timer even when PerformTokenRefresh already did, using the
            // current TokenRefreshIntervallHours.
            this.StartTokenRefreshTimer();
           
            return _connected;
        }

        /// <summary>
        /// Returns true only when the refresh produced a token. The appliance query runs whenever
        /// RefreshToken succeeds, and its result, not the return value, sets _connected.
        /// </summary>
        private bool PerformTokenRefresh()
        {
            bool rc = false;

            // Refresh Session Token
            if (this.RefreshToken(out String response, out GetTokenResponse.GetTokenResponse answerObject, out TokenErrorResponse.TokenErrorResponse errorObject, out HttpStatusCode statusCode, out String error))
            {
                if (answerObject != null)
                {
                    // Restarting here applies the interval that RefreshToken just derived from
                    // ExpiresIn.
                    StartTokenRefreshTimer();
                    rc = true;
                }
                   
                // ... und wieder Datenabruf anstossen
                this._connected = Functions.GetAplliances(this.Connection, out response, out GetAppliancesResult.GetAppliancesResult answer, out ErrorResponse.ErrorResponse errorResponse, out HttpStatusCode httpStatus, out var url, out error);
                OnRequestedUrl?.Invoke(new HomeConnectSentRequestsEventArgs() { requestedUrl = url });
            }

            // Raised on every call, even when the refresh failed and _connected kept its old
            // value.
            OnConnection?.Invoke(new HomeConnectConnectionEventArgs() { Connected = this._connected });

            return rc;
        }

        /// <summary>
        /// StopRequested is set first so that both event loops exit at their next check. Closing
        /// the stream makes a pending or later Read end or throw, which leaves the inner loop.
        /// Close does not wait for the event thread.
        /// </summary>
        public void Close()
        {
            StopRequested = true;
            StopConnectionCheckTimer();
            StopTokenRefreshTimer();

            try 
            {
                if (_EventStream != null)
                    _EventStream.Close();
            }
            catch { }
        }

        /// <summary>
        /// Replaces any running check timer. An interval of 30 gives 30000 ms, and the Elapsed
        /// handler runs on a thread-pool thread and repeats because AutoReset defaults to true.
        /// </summary>
        private void StartConnectionCheckTimer()
        {
            if (_ConnectionCheckTimer != null)
                this.StopConnectionCheckTimer();

            if (_ConnectioncheckInterval > 0)
            {
                _ConnectionCheckTimer = new System.Timers.Timer();
                _ConnectionCheckTimer.Interval = (_ConnectioncheckInterval * 1000d);
                _ConnectionCheckTimer.Elapsed += new System.Timers.ElapsedEventHandler(_ConnectionCheckTimer_Elapsed);
                _ConnectionCheckTimer.Start();
            }
        }

        private void StopConnectionCheckTimer()
        {
            if (_ConnectionCheckTimer != null)
            {
                // Removing a newly built delegate still detaches the handler, because delegate
                // equality compares target and method.
                _ConnectionCheckTimer.Elapsed -= new System.Timers.ElapsedEventHandler(_ConnectionCheckTimer_Elapsed);
                _ConnectionCheckTimer.Stop();
                _ConnectionCheckTimer.Dispose();
                _ConnectionCheckTimer = null;
            }
        }

        /// <summary>
        /// Rebuilds the timer from scratch on each call and swallows any exception. With
        /// TokenRefreshIntervallHours of 0 or less, the Interval setter throws ArgumentException,
        /// leaving the timer created but not running.
        /// </summary>
        private void StartTokenRefreshTimer()
        {
            StopTokenRefreshTimer();
            try
            {
                if (_TokenRefreshTimer == null)
                {
                    _TokenRefreshTimer = new System.Timers.Timer();
                    _TokenRefreshTimer.Elapsed += _TokenRefreshTimer_Elapsed; 
                }
                // Converts hours to milliseconds in int arithmetic: 24 hours gives 86,400,000 ms.
                // Values above 596 hours exceed the int range.
                int Intervall = 1000 * 3600 * Connection.TokenRefreshIntervallHours;
                _TokenRefreshTimer.Interval = (double)Intervall;
                _TokenRefreshTimer.Stop();
                _TokenRefreshTimer.Start();
            }
            catch { }
        }

        private void StopTokenRefreshTimer()
        {
            if (_TokenRefreshTimer != null)
            {
                _TokenRefreshTimer.Elapsed -= _TokenRefreshTimer_Elapsed;
                _TokenRefreshTimer.Stop();
                _TokenRefreshTimer.Dispose();
                _TokenRefreshTimer = null;
            }

        }
        /// <summary>
        /// Unlike PerformTokenRefresh, this neither restarts the timer nor re-queries appliances. A
        /// new TokenRefreshIntervallHours therefore takes effect only at the next
        /// StartTokenRefreshTimer.
        /// </summary>
        private void _TokenRefreshTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            bool result = false;

            if (this.RefreshToken(out String response, out GetTokenResponse.GetTokenResponse answerObject, out TokenErrorResponse.TokenErrorResponse errorObject, out HttpStatusCode statusCode, out String error))
            {
                if (answerObject != null)
                {
                    Connection.SessionToken = answerObject.AccessToken;
                    result = true;
                }
            }

            OnDebug?.Invoke(new HomeConnectDebugEventArgs() { Verbose = true, info = String.Format("Cyclic Token Refresh Result: {0}", result) });
        }

        /// <summary>
        /// Uses the appliance query as the connection test and raises OnConnection only on a
        /// change. For example, true followed by a failed query fires false once, and repeated
        /// failures fire nothing more. A 401 here does not trigger a token refresh.
        /// </summary>
        private void _ConnectionCheckTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            bool tempConnected = Functions.GetAplliances(Connection, out String response, out GetAppliancesResult.GetAppliancesResult answer, out ErrorResponse.ErrorResponse errorResponse, out HttpStatusCode httpStatus, out string url, out String error);
            OnRequestedUrl?.Invoke(new HomeConnectSentRequestsEventArgs() { requestedUrl = url });

            if (tempConnected != this._connected)
            {
                OnConnection?.Invoke(new HomeConnectConnectionEventArgs() { Connected = tempConnected });
            }

            this._connected = tempConnected;
        }

        /// <summary>
        /// Clears StopRequested so the loop can run again after Close, then starts a new thread on
        /// each call.
        /// </summary>
        public void StartEventThread()
        {
            StopRequested = false;
            _EventThread = new System.Threading.Thread(EventCheckFunction);
            _EventThread.Priority = System.Threading.ThreadPriority.BelowNormal;
            _EventThread.Start();

        }

        /// <summary>
        /// Each pass of the outer loop is one connection attempt, with a sleep of Timeout ms before
        /// every pass but the first. Timeout starts at 5000 and grows by 5000 per failure up to
        /// 60000 (5000, 10000, ... 60000), and every chunk read resets it to 5000. The inner loop
        /// reads chunks until end of stream, an error or StopRequested, and the finally block
        /// closes the stream and response before the next pass.
        /// </summary>
        private void EventCheckFunction()
        {
            bool FirstLoop = true;
            int Timeout = 5000; // reconnect delay in ms

            while (!StopRequested)
            {
                if (!FirstLoop)
                    System.Threading.Thread.Sleep(Timeout);
                FirstLoop = false;

                WebResponse pResponse = null;
                try
                {

                    var request = WebRequest.Create(new Uri($"{Connection.Server}/api/homeappliances/events"));
                    // The token is read on each connect, so a token refreshed by the timer or by
                    // the 401 handling is used on the next pass.
                    request.Headers.Add("Authorization", $"Bearer {Connection.SessionToken}");
                    (request as HttpWebRequest).AllowReadStreamBuffering = false; // Important. This is required to check for available data. You shouldn't put this inside the loop.

                    OnRequestedUrl?.Invoke(new HomeConnectSentRequestsEventArgs() { requestedUrl = $"GET: {Connection.Server}/api/homeappliances/events" });
                    // This limits only GetResponse. Reads on the stream fall under
                    // HttpWebRequest.ReadWriteTimeout instead.
                    request.Timeout = 60000;

                    pResponse = request.GetResponse();
                    if (pResponse == null)
                    {
                        OnDebug?.Invoke(new HomeConnectDebugEventArgs() { info = "Event request.GetResponse() response was null.", Verbose = false });

                        // Backoff step: 55000 becomes 60000, after which the delay stays at 60000.
                        if (Timeout < 60000) Timeout += 5000;
                        continue;
                    }

                    try
                    {
                        _EventStream = pResponse.GetResponseStream();
                    }
                    catch (Exception e)
                    {
                        OnDebug?.Invoke(new HomeConnectDebugEventArgs() { info = $"Event response.GetResponseStream() exception: {e.Message}", Verbose = false });

                        if (Timeout < 60000) Timeout += 5000;
                        continue;
                    }

                    if ((_EventStream == null) || (!_EventStream.CanRead))
                    {
                        OnDebug?.Invoke(new HomeConnectDebugEventArgs() { info = "Event _EventStream is null or can not de read.", Verbose = false });

                        if (Timeout < 60000) Timeout += 5000;
                        continue;
                    }
                    
                    // Reported only after the stream is confirmed to be readable.
                    OnEventStreamConnection?.Invoke(new HomeConnectEventStreamConnectionEventArgs() { Connected = true });

                    UTF8Encoding encoding = new UTF8Encoding();
                    // Each Read fills at most 4096 bytes and is decoded and parsed on its own, so
                    // one chunk is one parsing unit.
                    byte[] bb = new byte[4096];

                    while (!StopRequested)
                    {
                        if (_EventStream == null)
                        {
                            OnDebug?.Invoke(new HomeConnectDebugEventArgs() { info = "_EventStream is invalid (null) - may be discarded.", Verbose = false });
                            OnEventStreamConnection?.Invoke(new HomeConnectEventStreamConnectionEventArgs() { Connected = false });

                            // Both branches leave the inner loop so the outer loop reconnects.
                            // Timeout grows by 5000 only while it is under 60000.
                            if (Timeout >= 60000)
                                break;

                            Timeout += 5000;
                            break;
                        }

                        int currentBytesRead;
                        try
                        {
                            // Blocks until some bytes arrive or the stream ends. A return of 0
                            // means the server closed the stream.
                            currentBytesRead = _EventStream.Read(bb, 0, 4096);
                        }
                        catch (Exception e)
                        {
                            OnDebug?.Invoke(new HomeConnectDebugEventArgs() { info = $"_EventStream.Read() Exception: {e.Message}", Verbose = true });

                            if (Timeout < 60000) Timeout += 5000;
                            break;
                        }

                        // A clean end does not raise Timeout, so the reconnect waits the current
                        // delay, which is 5000 after any successful read.
                        if (currentBytesRead == 0)
                        {
                            break;
                        }

                        string Text = "";
                        try
                        {
                            Text = encoding.GetString(bb, 0, currentBytesRead);
                            // Example: the chunk "event: STATUS\ndata: {...}\nid: X\n\n" sets type
                            // to STATUS, data to the trimmed JSON and applianceId to X. Blank
                            // lines match no prefix. If one chunk holds several events, later
                            // lines overwrite the fields of the single EventObject.
                            String[] lines = Text.Split('\n');

                            EventObject eo = null;
                            foreach (String line in lines)
                            {
                                if (line.StartsWith("event:"))
                                {
                                    if (eo == null)
                                        eo = new EventObject();

                                    eo.type = line.Replace("event: ", "");
                                }
                                else if (line.StartsWith("data:"))
                                {
                                    if (eo == null)
                                        eo = new EventObject();

                                    eo.data = line.Replace("data:", "").Trim();

                                    try
                                    {
                                        // A parse failure is swallowed and leaves dataJson null,
                                        // while the raw data text is kept.
                                        eo.dataJson = Sydefen.ComponentUtils.HomeConnect.Event.Event.FromJson(eo.data);
                                    }
                                    catch { }
                                }
                                else if (line.StartsWith("id:"))
                                {
                                    if (eo == null)
                                        eo = new EventObject();

                                    eo.applianceId = line.Replace("id:", "").Trim();
                                }

                            }


                            // Exactly one OnEventStream is raised per chunk, carrying the raw text
                            // with or without the parsed object.
                            if (eo != null)
                            {
                                OnEventStream?.Invoke(new HomeConnectEventStreamEventArgs() { Text = Text, Event = eo });
                            }
                            else
                            {
                                OnEventStream?.Invoke(new HomeConnectEventStreamEventArgs() { Text = Text });
                            }
                        }
                        catch
                        {
                            // Also reached when an OnEventStream handler throws, because those
                            // invocations are inside this try.
                            OnDebug?.Invoke(new HomeConnectDebugEventArgs() { info = $"Error parsing event: {Text}", Verbose = false });
                        }

                        // Any chunk that was read resets the backoff, whether it parsed or not.
                        Timeout = 5000; // if reconnect is neede after X seconds.

                        System.Threading.Thread.Sleep(50);
                    }
                }
                catch (WebException e)
                {
                    // Response is present when the server answered with an HTTP error status such
                    // as 401. It is null for transport errors such as timeouts.
                    HttpWebResponse pExceptionResponse = e.Response as HttpWebResponse;
                    OnDebug?.Invoke(new HomeConnectDebugEventArgs() { info = $"Event stream WebException: {e.Message}", Verbose = false });

                    bool raiseTimeout = true;
                    bool OnEventStreamEmit = true;

                    // On 401, a successful token refresh reconnects at the current delay without
                    // reporting a disconnect. PerformTokenRefresh also re-queries appliances and
                    // raises OnConnection.
                    if ((pExceptionResponse != null) && (pExceptionResponse.StatusCode == System.Net.HttpStatusCode.Unauthorized))
                    {
                        // Refresh Accesstoken
                        if (this.PerformTokenRefresh())
                        {
                            raiseTimeout = false;
                            OnEventStreamEmit = false;
                            OnDebug?.Invoke(new HomeConnectDebugEventArgs() { info = "Event stream WebException - unauthorized -> token refresh succeeded", Verbose = false });
                        }
                        else
                        {
                            OnDebug?.Invoke(new HomeConnectDebugEventArgs() { info = "Event stream WebException - unauthorized -> token refresh failed.", Verbose = false });
                        }
                    }

                    if (raiseTimeout)
                    {
                        if (raiseTimeout && Timeout < 60000) Timeout += 5000;
                    }

                    if (OnEventStreamEmit)
                    {
                        OnEventStreamConnection?.Invoke(new HomeConnectEventStreamConnectionEventArgs() { Connected = false });
                    }

                    // Closes the error response so its connection is released.
                    try { e.Response?.Close(); } catch { }
                }
                catch (Exception e)
                {
                    // Covers non-web failures, including exceptions from handlers invoked outside
                    // the parsing try.
                    if (Timeout < 60000) Timeout += 5000;
                    OnDebug?.Invoke(new HomeConnectDebugEventArgs() { info = $"Event stream exception: {e.Message}", Verbose = false });
                    OnEventStreamConnection?.Invoke(new HomeConnectEventStreamConnectionEventArgs() { Connected = false });

                }
                finally
                {
                    // Runs after every pass, including the continue paths, so each attempt's
                    // stream and response are closed before the next attempt.
                    try { _EventStream?.Close(); } catch { }
                    try { pResponse?.Close(); } catch { }
                }
            }

            // Raised once after StopRequested ends the outer loop, even if false was already
            // reported.
            OnEventStreamConnection?.Invoke(new HomeConnectEventStreamConnectionEventArgs() { Connected = false });
        }

        /// <summary>
        /// Direct pass-through to Functions, with no token retry and no URL event.
        /// </summary>
        public bool Authorization_AuthCodeGrantFlow(out String response, out DeviceAuthorizationResponse.DeviceAuthorizationResponse? answerObject, out TokenErrorResponse.TokenErrorResponse? errorObject, out HttpStatusCode statusCode, out String error)
        {
            return Functions.Authorization_AuthCodeGrantFlow(this.Connection, out response, out answerObject, out errorObject, out statusCode, out error);
        }
        /// <summary>
        /// Also a direct pass-through, with no token retry and no URL event.
        /// </summary>
        public bool Authorisation_DeviceAuthorisationFlow(out String response, out DeviceAuthorizationResponse.DeviceAuthorizationResponse? answerObject, out TokenErrorResponse.TokenErrorResponse? errorObject, out HttpStatusCode statusCode, out String error)
        {
            bool rc = Functions.Authorization_DeviceAuthorizationFlow(this.Connection, out response, out answerObject, out errorObject, out statusCode, out error);
            return rc;
        }

        /// <summary>
        /// Exchanges a device code for tokens and reports the URL. This method itself does not
        /// store the result in Connection, unlike RefreshToken.
        /// </summary>
        public bool GetToken(string deviceCode, out string response, out GetTokenResponse.GetTokenResponse? answerObject, out TokenErrorResponse.TokenErrorResponse? errorObject, out HttpStatusCode statusCode, out string error)
        {
            bool rc = Functions.GetToken(deviceCode, this.Connection, out response, out answerObject, out errorObject, out statusCode, out var url, out error);
            OnRequestedUrl?.Invoke(new HomeConnectSentRequestsEventArgs() { requestedUrl = url });
            return rc;
        }

        /// <summary>
        /// When a token is returned, stores AccessToken and derives the refresh interval in whole
        /// hours from ExpiresIn: 86400 s gives 24, 5400 s gives 1, and anything below 3600 s gives
        /// 0. A null or zero ExpiresIn leaves the interval unchanged. The timer is not restarted
        /// here.
        /// </summary>
        public bool RefreshToken(out String response, out GetTokenResponse.GetTokenResponse? answerObject, out TokenErrorResponse.TokenErrorResponse? errorObject, out HttpStatusCode statusCode, out String error)
        {
            bool rc = Functions.RefreshToken(this.Connection, out response, out answerObject, out errorObject, out statusCode, out var url, out error);
            OnRequestedUrl?.Invoke(new HomeConnectSentRequestsEventArgs() { requestedUrl = url });
            if ((rc) && (answerObject != null))
            {
                this.Connection.SessionToken = answerObject.AccessToken;

                if ((answerObject.ExpiresIn != null) && (answerObject.ExpiresIn != 0))
                {
                    this.Connection.TokenRefreshIntervallHours = (int)((answerObject.ExpiresIn / 3600L));
                }
            }
            return rc;
        }

        /// <summary>
        /// This is the pattern shared by the API calls below. On failure, the token is refreshed
        /// only for a 401, but the call is retried once whatever the status, and the out values and
        /// return come from that retry. OnRequestedUrl reports only the last request's URL.
        /// </summary>
        public bool GetAplliances(out string response, out GetAppliancesResult.GetAppliancesResult? answerObject, out ErrorResponse.ErrorResponse? errorObject, out HttpStatusCode statusCode, out string error)
        {
            bool rc = Functions.GetAplliances(this.Connection, out response, out answerObject, out errorObject, out statusCode, out var url, out error);
            if (!rc)
            {
                if (statusCode == HttpStatusCode.Unauthorized)
                    this.PerformTokenRefresh();

                rc = Functions.GetAplliances(this.Connection, out response, out answerObject, out errorObject, out statusCode, out url, out error);
            }

            OnRequestedUrl?.Invoke(new HomeConnectSentRequestsEventArgs() { requestedUrl = url });

            return rc;
        }

        /// <summary>
        /// Programs of appliance id, with the same single retry and the same token refresh on 401.
        /// </summary>
        public bool GetPrograms(string id, out string response, out ProgramsResponse.ProgramsResponse? answerObject, out ErrorResponse.ErrorResponse? errorObject, out HttpStatusCode statusCode, out string error)
        {
            bool rc = Functions.GetPrograms(id, this.Connection, out response, out answerObject, out errorObject, out statusCode, out var url, out error);
            if (!rc)
            {
                if (statusCode == HttpStatusCode.Unauthorized)
                    this.PerformTokenRefresh();

                rc = Functions.GetPrograms(id, this.Connection, out response, out answerObject, out errorObject, out statusCode, out url, out error);
            }
            OnRequestedUrl?.Invoke(new HomeConnectSentRequestsEventArgs() { requestedUrl = url });

            return rc;
        }

        /// <summary>
        /// Status of appliance id, following the same retry pattern as GetAplliances.
        /// </summary>
        public bool GetStatus(string id, out string response, out StatusResponse.StatusResponse? answerObject, out ErrorResponse.ErrorResponse? errorObject, out HttpStatusCode statusCode, out string error)
        {
            bool rc = Functions.GetStatus(id, this.Connection, out response, out answerObject, out errorObject, out statusCode, out var url, out error);
            if (!rc)
            {
                if (statusCode == HttpStatusCode.Unauthorized)
                    this.PerformTokenRefresh();

                rc = Functions.GetStatus(id, this.Connection, out response, out answerObject, out errorObject, out statusCode, out url, out error);
            }
            OnRequestedUrl?.Invoke(new HomeConnectSentRequestsEventArgs() { requestedUrl = url });

            return rc;
        }

        /// <summary>
        /// Settings of appliance id, following the same retry pattern as GetAplliances.
        /// </summary>
        public bool GetSettings(string id, out string response, out SettingsResponse.SettingsResponse? answerObject, out ErrorResponse.ErrorResponse? errorObject, out HttpStatusCode statusCode, out string error)
        {
            bool rc = Functions.GetSettings(id, this.Connection, out response, out answerObject, out errorObject, out statusCode, out var url, out error);
            if (!rc)
            {
                if (statusCode == HttpStatusCode.Unauthorized)
                    this.PerformTokenRefresh();

                rc = Functions.GetSettings(id, this.Connection, out response, out answerObject, out errorObject, out statusCode, out url, out error);
            }
            OnRequestedUrl?.Invoke(new HomeConnectSentRequestsEventArgs() { requestedUrl = url });

            return rc;
        }

        /// <summary>
        /// Available programs of deviceId, with a single retry after an optional token refresh.
        /// </summary>
        public bool GetAvailableProgram(string deviceId, out string response, out AvailablePrograms.AvailablePrograms? answerObject, out ErrorResponse.ErrorResponse? errorObject, out HttpStatusCode statusCode, out string error)
        {
            bool rc = Functions.GetAvailableProgram(deviceId, this.Connection, out response, out answerObject, out errorObject, out statusCode, out var url, out error);
            if (!rc)
            {
                if (statusCode == HttpStatusCode.Unauthorized)
                    this.PerformTokenRefresh();

                rc = Functions.GetAvailableProgram(deviceId, this.Connection, out response, out answerObject, out errorObject, out statusCode, out url, out error);
            }
            OnRequestedUrl?.Invoke(new HomeConnectSentRequestsEventArgs() { requestedUrl = url });

            return rc;
        }
        /// <summary>
        /// Selected program of deviceId, following the same retry pattern.
        /// </summary>
        public bool GetSelctedProgram(string deviceId, out string response, out ActiveProgram.SelectedOrActiveProgram? answerObject, out ErrorResponse.ErrorResponse? errorObject, out HttpStatusCode statusCode, out string error)
        {
            bool rc = Functions.GetSelctedProgram(deviceId, this.Connection, out response, out answerObject, out errorObject, out statusCode, out var url, out error);
            if (!rc)
            {
                if (statusCode == HttpStatusCode.Unauthorized)
                    this.PerformTokenRefresh();

                rc = Functions.GetSelctedProgram(deviceId, this.Connection, out response, out answerObject, out errorObject, out statusCode, out url, out error);
            }
            OnRequestedUrl?.Invoke(new HomeConnectSentRequestsEventArgs() { requestedUrl = url });

            return rc;
        }
        /// <summary>
        /// Active program of deviceId, following the same retry pattern.
        /// </summary>
        public bool GetActiveProgram(string deviceId, out string response, out ActiveProgram.SelectedOrActiveProgram? answerObject, out ErrorResponse.ErrorResponse? errorObject, out HttpStatusCode statusCode, out string error)
        {
            bool rc = Functions.GetActiveProgram(deviceId, this.Connection, out response, out answerObject, out errorObject, out statusCode, out var url, out error);
            if (!rc)
            {
                if (statusCode == HttpStatusCode.Unauthorized)
                    this.PerformTokenRefresh();

                rc = Functions.GetActiveProgram(deviceId, this.Connection, out response, out answerObject, out errorObject, out statusCode, out url, out error);
            }
            OnRequestedUrl?.Invoke(new HomeConnectSentRequestsEventArgs() { requestedUrl = url });

            return rc;
        }

        /// <summary>
        /// Options of programKey on deviceId, following the same retry pattern.
        /// </summary>
        public bool GetAvailableOptions(string deviceId, string programKey, out string response, out AvailableOptions.AvailableOptions? answerObject, out ErrorResponse.ErrorResponse? errorObject, out HttpStatusCode statusCode, out string error)
        {
            bool rc = Functions.GetAvailableOptions(deviceId, programKey, this.Connection, out response, out answerObject, out errorObject, out statusCode, out var url, out error);
            if (!rc)
            {
                if (statusCode == HttpStatusCode.Unauthorized)
                    this.PerformTokenRefresh();

                rc = Functions.GetAvailableOptions(deviceId, programKey, this.Connection, out response, out answerObject, out errorObject, out statusCode, out url, out error);
            }
            OnRequestedUrl?.Invoke(new HomeConnectSentRequestsEventArgs() { requestedUrl = url });

            return rc;
        }
       

        /// <summary>
        /// Writes value to settingsKey. A failed write is sent a second time, with a token refresh
        /// first only for 401.
        /// </summary>
        public bool SetSettings(string deviceId, string settingsKey, object value, out string response, out ErrorResponse.ErrorResponse? errorObject, out HttpStatusCode statusCode, out string error)
        {
            bool rc = Functions.SetSettings(deviceId, settingsKey, value, this.Connection, out response, out errorObject, out statusCode, out var url, out error);
            if (!rc)
            {
                if (statusCode == HttpStatusCode.Unauthorized)
                    this.PerformTokenRefresh();

                rc = Functions.SetSettings(deviceId, settingsKey, value, this.Connection, out response, out errorObject, out statusCode, out url, out error);
            }
            OnRequestedUrl?.Invoke(new HomeConnectSentRequestsEventArgs() { requestedUrl = url });

            return rc;
        }

        /// <summary>
        /// Sends a command key and value to deviceId, following the same refresh-then-retry
        /// pattern.
        /// </summary>
        public bool Command(string deviceId, string key, object value, out string response, out ErrorResponse.ErrorResponse? errorObject, out HttpStatusCode statusCode, out string error)
        {
            bool rc = Functions.Command(deviceId, key, value, this.Connection, out response, out errorObject, out statusCode, out var url, out error);
            if (!rc)
            {
                if (statusCode == HttpStatusCode.Unauthorized)
                    this.PerformTokenRefresh();

                rc = Functions.Command(deviceId, key, value, this.Connection, out response, out errorObject, out statusCode, out url, out error);
            }
            OnRequestedUrl?.Invoke(new HomeConnectSentRequestsEventArgs() { requestedUrl = url });

            return rc;
        }


        /// <summary>
        /// Selects programKey with its options, retried once after a failure.
        /// </summary>
        public bool SelectProgram(string deviceId, string programKey, Dictionary<string, object> options, out string response, out ErrorResponse.ErrorResponse? errorObject, out HttpStatusCode statusCode, out string error)
        {
            bool rc = Functions.SelectProgram(deviceId, programKey, options, this.Connection, out response, out errorObject, out statusCode, out var url, out error);
            if (!rc)
            {
                if (statusCode == HttpStatusCode.Unauthorized)
                    this.PerformTokenRefresh();

                rc = Functions.SelectProgram(deviceId, programKey, options, this.Connection, out response, out errorObject, out statusCode, out url, out error);
            }
            OnRequestedUrl?.Invoke(new HomeConnectSentRequestsEventArgs() { requestedUrl = url });

            return rc;
        }

        /// <summary>
        /// Sets one option, passing changeActiveProgram through unchanged, following the same retry
        /// pattern.
        /// </summary>
        public bool SetOption(string deviceId, string optionKey, object value, bool changeActiveProgram, out string response, out ErrorResponse.ErrorResponse? errorObject, out HttpStatusCode statusCode, out string error)
        {
            bool rc = Functions.SetOption(deviceId, optionKey, value, changeActiveProgram, this.Connection, out response, out errorObject, out statusCode, out var url, out error);
            if (!rc)
            {
                if (statusCode == HttpStatusCode.Unauthorized)
                    this.PerformTokenRefresh();

                rc = Functions.SetOption(deviceId, optionKey, value, changeActiveProgram, this.Connection, out response, out errorObject, out statusCode, out url, out error);
            }
            OnRequestedUrl?.Invoke(new HomeConnectSentRequestsEventArgs() { requestedUrl = url });

            return rc;
        }

        /// <summary>
        /// Starts or stops programKey depending on start, and options may be null. A failed call is
        /// retried once after an optional token refresh.
        /// </summary>
        public bool StartStopProgram(string deviceId, string programKey, bool start, Dictionary<string, object>? options, out string response, out ErrorResponse.ErrorResponse? errorObject, out HttpStatusCode statusCode, out string error)
        {
            bool rc = Functions.StartStopProgram(deviceId, programKey, start, options, this.Connection, out response, out errorObject, out statusCode, out var url, out error);
            if (!rc)
            {
                if (statusCode == HttpStatusCode.Unauthorized)
                    this.PerformTokenRefresh();

                rc = Functions.StartStopProgram(deviceId, programKey, start, options, this.Connection, out response, out errorObject, out statusCode, out url, out error);
            }
            OnRequestedUrl?.Invoke(new HomeConnectSentRequestsEventArgs() { requestedUrl = url });

            return rc;
        }

    }
}

/*
 * Keeps a set of live WebSocket channels, one per location id, authenticated by a session token
 * stored on the shared connection config, and passes their messages and errors to subscribers
 * tagged with the location. Init fetches a token, rebuilds every channel under the dictionary
 * lock, and arms two repeating timers: one pings or rebuilds channels every 150 seconds, and the
 * other refreshes the token a minute before it expires and can rebuild channels afterwards. The
 * public request methods pass straight through to Functions and, on a 401 response, call Init once
 * and retry. Socket events are mapped back to their location by matching URL path. DetachAndClose
 * unsubscribes handlers before closing, so closes started here raise no events in this class.
 * Close stops both timers and tears down all channels, and Init can be called again after it.
 */
using Sydefen.ComponentUtils.GardenaNew.CommandErrorResponse;
using Sydefen.ComponentUtils.GardenaNew.LocationResponse;
using Sydefen.ComponentUtils.GardenaNew.LocationsResponse;
using Sydefen.ComponentUtils.GardenaNew.TokenResponse;
using Sydefen.ComponentUtils.GardenaNew.WebSocketResponse;
using Sydefen.Definitions.GardenaNew;
using System;
using System.Collections.Generic;
using System.Linq;
using WebSocketSharp;

namespace Sydefen.ComponentUtils.GardenaNew
{
    /// <summary>
    /// Socket and timer callbacks run on other threads, so every read or write of WebSockets goes
    /// through lock(WebSockets). The timer paths copy the keys under the lock and do their network
    /// work outside it.
    /// </summary>
    public class GardenaNewWrapper
    {
        /// <summary>
        /// Passed to every Functions call. Init and the token refresh overwrite its SessionToken
        /// and RefreshToken in place, so later requests and new channels are given the latest
        /// values.
        /// </summary>
        private Sydefen.Definitions.GardenaNew.GardenaNewConnectionConfig Connection;
        /// <summary>
        /// When true, a successful token refresh also replaces every channel currently in the
        /// dictionary.
        /// </summary>
        private bool _renewWebsocketOnTokenRefresh = false;

        public event WebsocketErrorDelegate OnWebSocketError;
        public event WebSocketMessageDelegate OnWebSocketMessage;
        public event DebugDelegate OnDebug;

        /// <summary>
        /// Created by Init only when channels are built. It fires every 150000 ms (2.5 minutes) and
        /// repeats until stopped.
        /// </summary>
        private System.Timers.Timer KeepAliveTimer;
        /// <summary>
        /// Kept across Init calls and set to null only by Close, so a repeated Init reuses it and
        /// just re-arms the interval.
        /// </summary>
        private System.Timers.Timer RefreshTokenTimer;

        /// <summary>
        /// May be null, in which case Init builds no channels and no keep-alive timer. The list is
        /// stored as given, so later changes to the caller's list are seen by the next Init.
        /// </summary>
        private List<string> LocationIds = new List<string>();
        /// <summary>
        /// Maps each location id to its current channel, and also serves as the lock object for all
        /// channel bookkeeping.
        /// </summary>
        private Dictionary<string, WebSocket> WebSockets = new Dictionary<string, WebSocket>();

        /// <summary>
        /// Set by Close and cleared by Init; only the keep-alive handler reads it.
        /// </summary>
        private bool _StopRequested = false;

        public GardenaNewWrapper( GardenaNewConnectionConfig connection, List<string> locationIds = null, bool renewWebsocketOnTokenRefresh=false)
        {
            _renewWebsocketOnTokenRefresh = renewWebsocketOnTokenRefresh;
            LocationIds = locationIds;
            Connection = connection;
        }

        /// <summary>
        /// Returns true once a token with a non-null access token is obtained, even if channel or
        /// timer setup then fails, because those failures are swallowed. response is the raw token
        /// reply. error holds only the last location's message, since each connect attempt resets
        /// it.
        /// </summary>
        public bool Init( bool initWebsockets, bool initRefreshTokenTimer, out string response, out string error)
        {
            this._StopRequested = false;

            error = "";
            bool ret = false;
            TokenResponse.TokenResponse tr;
            System.Net.HttpStatusCode statusCode;
            if( Functions.GetSessionToken( this.Connection, out response, out tr, out statusCode))
            {
                // A successful call that yields no access token leaves ret false and changes
                // nothing else.
                if (tr.AccessToken != null)
                {
                    this.Connection.SessionToken = tr.AccessToken;
                    this.Connection.RefreshToken = tr.RefreshToken;

                    ret = true;

                    if (initWebsockets && this.LocationIds != null)
                    {
                        lock( this.WebSockets)
                        {
                            try
                            {
                                // Old channels are detached before they close, so their close
                                // events cannot trigger reconnects into the dictionary being
                                // rebuilt.
                                foreach (WebSocket old in this.WebSockets.Values)
                                {
                                    try
                                    {
                                        DetachAndClose(old, "Application closed");
                                    }
                                    catch { }
                                }
                                this.WebSockets.Clear();

                                // A location whose channel request fails is left out. A duplicate
                                // id makes Add throw, and the catch below ends the loop for the
                                // remaining ids.
                                foreach (string location in this.LocationIds)
                                {
                                    WebSocket wss = GetAndConnectWebsocket(location, out error);
                                    if (wss != null)
                                    {
                                        this.WebSockets.Add(location, wss);
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }

                        // Any earlier keep-alive timer is unhooked and disposed, so repeated Init
                        // calls never leave two timers pinging the same channels.
                        if (this.KeepAliveTimer != null)
                        {
                            this.KeepAliveTimer.Elapsed -= KeepAliveTimer_Elapsed;
                            this.KeepAliveTimer.Stop();
                            this.KeepAliveTimer.Dispose();
                        }
                        this.KeepAliveTimer = new System.Timers.Timer();
                        this.KeepAliveTimer.Interval = 150000;
                        this.KeepAliveTimer.Elapsed += KeepAliveTimer_Elapsed;
                        this.KeepAliveTimer.Start();
                    }

                    if (initRefreshTokenTimer)
                    {
                        try
                        {
                            if (RefreshTokenTimer == null)
                            {
                                RefreshTokenTimer = new System.Timers.Timer();
                                RefreshTokenTimer.Elapsed += RefreshTokenTimer_Elapsed;
                            }

                            // ExpiresIn is read as seconds and converted to milliseconds, clamped
                            // so the int cast below cannot overflow: anything above 2,147,483
                            // seconds becomes int.MaxValue milliseconds.
                            long sec = tr.ExpiresIn;
                            if (sec > int.MaxValue / 1000)
                            {
                                sec = int.MaxValue;
                            }
                            else
                            {
                                sec = sec * 1000;
                            }

                            // A zero or negative lifetime falls back to one hour.
                            if (sec <= 0)
                            {
                                sec = 3600 * 1000; // one hour
                            }

                            // Fires one minute before expiry: ExpiresIn 3600 gives 3,600,000 -
                            // 60,000 = 3,540,000 ms. A lifetime under 60 seconds gives a
                            // non-positive interval, which the timer rejects with an exception.
                            // The catch swallows it, so Stop and Start are skipped.
                            RefreshTokenTimer.Interval = (int)sec - 60 * 1000;
                            // Stop followed by Start restarts the countdown from now, even when
                            // the timer was already running.
                            RefreshTokenTimer.Stop();
                            RefreshTokenTimer.Start();
                        }
                        catch
                        {
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Runs on a timer thread. On failure the interval is left unchanged, so the repeating
        /// timer tries again after the same delay.
        /// </summary>
        private void RefreshTokenTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            string error = "";
            string response = "";

            TokenResponse.TokenResponse tr;
            System.Net.HttpStatusCode statusCode;
            if (Functions.RefreshSessionToken(this.Connection, out response, out tr, out statusCode))
            {
                this.Connection.SessionToken = tr.AccessToken;
                this.Connection.RefreshToken = tr.RefreshToken;

                // Same conversion as in Init: seconds to milliseconds, clamped, one hour on zero
                // or less, then minus one minute.
                long sec = tr.ExpiresIn;
                if (sec > int.MaxValue / 1000)
                {
                    sec = int.MaxValue;
                }
                else
                {
                    sec = sec * 1000;
                }

                if (sec <= 0)
                {
                    sec = 3600 * 1000;  // one hour
                }

                RefreshTokenTimer.Stop();
                RefreshTokenTimer.Interval = (int)sec - 60 * 1000;
                RefreshTokenTimer.Start();

                if (OnDebug != null)
                {
                    OnDebug(new DebugEventArgs() { message = "WebSocket RefreshTokenTimer_Elapsed - Token refresh succeed.", verbose = true });
                }

                if( this._renewWebsocketOnTokenRefresh)
                {
                    if (OnDebug != null)
                    {
                        OnDebug(new DebugEventArgs() { message = "Re-newing webSockets...", verbose = true });
                    }

                    // Recreate websockets and notify return
                    List<string> locations = new List<string>();
                    lock (this.WebSockets)
                    {
                        try
                        {
                            // Keys are copied under the lock, so RefreshWebsocket, which makes
                            // network calls and then takes the lock itself, runs without holding
                            // it.
                            locations = new List<string>(WebSockets.Keys.ToList());
                        }
                        catch
                        {
                        }
                    }

                    foreach (string location in locations)
                    {
                        RefreshWebsocket(location);
                    }
                }
            }
            else
            {
                if (OnDebug != null)
                {
                    OnDebug(new DebugEventArgs() { message = "WebSocket RefreshTokenTimer_Elapsed - Token refresh failed: response=" + response + " / error=" + error, verbose = false });
                }
            }
        }

        /// <summary>
        /// Requests a channel URL through CreateWebsocket, which may itself re-run Init on a 401.
        /// All four handlers are hooked before Connect so the open event reaches them. Returns null
        /// only when the URL request fails. If Connect throws, the socket is still returned and
        /// error describes the exception.
        /// </summary>
        private WebSocket GetAndConnectWebsocket(string locationId, out string error)
        {
            error = "";
            WebSocket ret = null;
            string response;
            WebSocketResponse.WebSocketResponse responseObjot;
            System.Net.HttpStatusCode statusCode;
            if (CreateWebsocket(locationId, out response, out responseObjot, out statusCode))
            {
                ret = new WebSocket(responseObjot.Data.Attributes.Url);

                try
                {
                    ret.OnMessage += this._wss_OnMessage;
                    ret.OnError += this._wss_OnError;
                    ret.OnOpen += this._wss_OnOpen;
                    ret.OnClose += this._wss_OnClose;
                    ret.Connect();
                }
                catch (Exception exp)
                {
                    error += "Error opening web socket for location " + locationId + ": " + exp.Message;
                }
            }

            return ret;
        }

        private void KeepAliveTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Skips the check after Close, in case an elapsed event was already under way when the
            // handler was removed.
            if (!_StopRequested)
            {
                CheckAllWebsockets();
            }
        }

        /// <summary>
        /// Pings each live channel and rebuilds each dead one, handling one location at a time.
        /// </summary>
        private void CheckAllWebsockets()
        {
            // Check websockets and reconnect
            List<string> locations = new List<string>();
            lock (this.WebSockets)
            {
                try
                {
                    locations = new List<string>(WebSockets.Keys.ToList());
                }
                catch
                {
                }
            }

            foreach (string location in locations)
            {
                WebSocket wss = null;

                // The entry is read again under the lock because it may have been replaced or
                // removed since the keys were copied. A missing key throws, the exception is
                // swallowed, and that location is skipped.
                lock (this.WebSockets)
                {
                    try
                    {
                        wss = this.WebSockets[location];
                    }
                    catch
                    {
                    }
                }

                if (wss != null)
                {
                    if (wss.IsAlive)
                    {
                        try
                        {
                            wss.Ping();

                            if (OnDebug != null)
                            {
                                OnDebug(new DebugEventArgs() { message = "WebSocket KeepAliveTimer_Elapsed - sending ping succeed for location " + location, verbose = true });
                            }
                        }
                        catch (Exception)
                        {
                            if (OnDebug != null)
                            {
                                OnDebug(new DebugEventArgs() { message = "WebSocket KeepAliveTimer_Elapsed Exception sending keep alive message for location " + location, verbose = true });
                            }
                        }
                    }
                    else
                    {
                        if (OnDebug != null)
                        {
                            OnDebug(new DebugEventArgs() { message = "WebSocket KeepAliveTimer_Elapsed - WebSocket for location " + location + " is no longer alive. Trying to reastablish...", verbose = true });
                        }

                        try
                        {
                            // If the rebuild fails, the dead channel stays in the dictionary, so
                            // the next tick tries again.
                            RefreshWebsocket(location);
                        }
                        catch (Exception)
                        {
                            if (OnDebug != null)
                            {
                                OnDebug(new DebugEventArgs() { message = "WebSocket KeepAliveTimer_Elapsed Exception re-connectiong for location " + location, verbose = true });
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A new channel is requested and connected before the old entry is touched, so a failure
        /// leaves the previous channel in place. Handlers are detached from the replaced channel so
        /// its late events no longer reach subscribers, and it is closed.
        /// </summary>
        private void RefreshWebsocket(string location)
        {
            // error is used only in the failure debug message below.
            WebSocket wss = GetAndConnectWebsocket(location, out string error);
            if (wss != null)
            {
                lock (this.WebSockets)
                {
                    try
                    {
                        // A location that is no longer in the dictionary, for example after Close
                        // cleared it, is added back rather than ignored.
                        if (this.WebSockets.ContainsKey(location))
                        {
                            if (this.WebSockets[location] != null)
                            {
                                DetachAndClose(this.WebSockets[location], "Socket renewed");
                            }
                            this.WebSockets[location] = wss;
                        }
                        else
                        {
                            this.WebSockets.Add(location, wss);
                        }
                    }
                    catch
                    {
                    }
                }

                if (OnDebug != null)
                {
                    OnDebug(new DebugEventArgs() { message = "WebSocket KeepAliveTimer_Elapsed - re-newed WebSocket connection for location " + location, verbose = true });
                }
            }
            else
            {
                if (OnDebug != null)
                {
                    OnDebug(new DebugEventArgs() { message = "WebSocket KeepAliveTimer_Elapsed - Error re-newing WebSocket connection for location " + location + ": " + error, verbose = false });
                }
            }
        }

        /// <summary>
        /// Returns the first location in dictionary order whose channel URL has this path, or an
        /// empty string when none matches. The socket handlers rely on it because events carry only
        /// the sending socket.
        /// </summary>
        private string GetLocation(string absolutePath)
        {
            string ret = "";
            lock (this.WebSockets)
            {
                try
                {
                    foreach (string location in this.WebSockets.Keys)
                    {
                        if (this.WebSockets[location].Url.AbsolutePath == absolutePath)
                        {
                            ret = location;
                            break;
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
        /// The keep-alive timer is unhooked and stopped but kept, and the next Init disposes it.
        /// The refresh timer is dropped so the next Init builds a new one.
        /// </summary>
        public void Close()
        {
            this._StopRequested = true;

            if (KeepAliveTimer != null)
            {
                KeepAliveTimer.Elapsed -= KeepAliveTimer_Elapsed;
                KeepAliveTimer.Stop();
            }

            if (RefreshTokenTimer != null)
            {
                RefreshTokenTimer.Elapsed -= RefreshTokenTimer_Elapsed;
                RefreshTokenTimer.Stop();
                RefreshTokenTimer = null;
            }

            if (this.WebSockets != null)
            {
                lock (this.WebSockets)
                {
                    foreach (WebSocket wss in this.WebSockets.Values)
                    {
                        try
                        {
                            DetachAndClose(wss, "Application closed");
                        }
                        catch { }
                    }

                    this.WebSockets.Clear();
                }
            }
        }

        /// <summary>
        /// Handlers are detached before closing so the close event of the channel does not trigger
        /// the auth-token reconnect; the channel is closed while it is alive.
        /// </summary>
        private void DetachAndClose(WebSocket wss, string reason)
        {
            wss.OnMessage -= this._wss_OnMessage;
            wss.OnError -= this._wss_OnError;
            wss.OnOpen -= this._wss_OnOpen;
            wss.OnClose -= this._wss_OnClose;
            // A channel that is not alive is only detached. CloseAsync starts the close without
            // waiting for it to finish.
            if (wss.IsAlive)
            {
                wss.CloseAsync(CloseStatusCode.Normal, reason);
            }
        }

        /// <summary>
        /// Reached only for closes not started through DetachAndClose. A reason containing "auth
        /// token" rebuilds that location's channel at once; other closes are left to the keep-alive
        /// check, which sees the channel is no longer alive.
        /// </summary>
        void _wss_OnClose(object sender, CloseEventArgs e)
        {
            try
            {
                var wss = (WebSocket)sender;

                string location = GetLocation(wss.Url.AbsolutePath);

                if (OnDebug != null)
                {
                    OnDebug(new DebugEventArgs { message = string.Format("WebSocket closed. / Reason = {0} / Code={1}", e.Reason, e.Code), location = location, verbose = false });
                }

                if( e.Reason.Contains( "auth token"))
                {
                    // close... refresh
                    RefreshWebsocket( location);
                }
            }
            catch { }
        }

        void _wss_OnOpen(object sender, EventArgs e)
        {
            try
            {
                var wss = (WebSocket)sender;

                string location = GetLocation(wss.Url.AbsolutePath);

                int pt = wss.Url.AbsoluteUri.IndexOf("?");
                string url = wss.Url.AbsoluteUri;
                if( pt>0)
                {
                    url = url.Substring( 0, pt);
                }

                if (OnDebug != null)
                {
                    OnDebug(new DebugEventArgs { message = "WebSocket opened (" + url + ")", location = location, verbose = false });
                }
            }
            catch { }
        }

        /// <summary>
        /// The text payload is forwarded with the location resolved from the socket's path. Any
        /// exception, including one from a subscriber, is swallowed so it never returns into the
        /// socket library.
        /// </summary>
        void _wss_OnMessage(object sender, MessageEventArgs e)
        {
            try
            {
                var wss = (WebSocket)sender;

                string location = GetLocation(wss.Url.AbsolutePath);

                if (OnWebSocketMessage != null)
                {
                    OnWebSocketMessage(new WebSocketMessageEventArgs { message = e.Data, location = location });
                }
            }
            catch { }
        }

        /// <summary>
        /// Reports the socket's error message with its location. Like the other handlers, it
        /// swallows every exception.
        /// </summary>
        void _wss_OnError(object sender, ErrorEventArgs e)
        {
            try
            {
                var wss = (WebSocket)sender;

                string location = GetLocation(wss.Url.AbsolutePath);

                if (OnWebSocketError != null)
                {
                    OnWebSocketError(new WebsocketErrorEventArgs { error = e.Message, location = location });
                }
            }
            catch { }
        }



        /// <summary>
        /// Fetches a token without storing it on the connection, unlike Init.
        /// </summary>
        public bool GetSessionToken(out string response, out TokenResponse.TokenResponse answerObject, out System.Net.HttpStatusCode statusCode)
        {
            return Functions.GetSessionToken(this.Connection, out response, out answerObject, out statusCode);
        }

        /// <summary>
        /// On a 401, the token and all channels are rebuilt through Init(true, true), and the call
        /// is tried once more. If Init fails, response holds the token reply and statusCode stays
        /// Unauthorized. Other failures are returned unchanged.
        /// </summary>
        public bool GetLocations(out string response, out LocationsResponse.LocationsResponse locations, out System.Net.HttpStatusCode statusCode)
        {
            bool ret = Functions.GetLocations(this.Connection, out response, out locations, out statusCode);

            if (!ret)
            {
                // Might be due to session token expired
                string error;
                if ((statusCode == System.Net.HttpStatusCode.Unauthorized) && this.Init(true, true, out response, out error))
                {
                    ret = Functions.GetLocations(this.Connection, out response, out locations, out statusCode);
                }
            }

            return ret;
        }

        /// <summary>
        /// Uses the same single retry after a 401 as GetLocations.
        /// </summary>
        public bool GetLocationDevices(string locationId, out string response, out LocationResponse.LocationResponse devices, out System.Net.HttpStatusCode statusCode)
        {
            bool ret = Functions.GetLocationDevices(this.Connection, locationId, out response, out devices, out statusCode);
            if (!ret)
            {
                // Might be due to session token expired
                string error;
                if ((statusCode == System.Net.HttpStatusCode.Unauthorized) && this.Init(true, true, out response, out error))
                {
                    ret = Functions.GetLocationDevices(this.Connection, locationId, out response, out devices, out statusCode);
                }
            }

            return ret;
        }

        /// <summary>
        /// Uses the same single retry after a 401. duration is passed through unchanged and
        /// defaults to 0.
        /// </summary>
        public bool ControlRequest(out string response, Tasks task, Services service, string serviceId, out CommandErrorResponse.CommandErrorResponse errorObject, out System.Net.HttpStatusCode statusCode, int duration = 0)
        {
            bool ret = Functions.ControlRequest(this.Connection, task, service, serviceId, out response, out errorObject, out statusCode, duration);
            if (!ret)
            {
                // Might be due to session token expired
                string error;
                if ((statusCode == System.Net.HttpStatusCode.Unauthorized) && this.Init(true, true, out response, out error))
                {
                    ret = Functions.ControlRequest(this.Connection, task, service, serviceId, out response, out errorObject, out statusCode, duration);
                }
            }

            return ret;
        }

        /// <summary>
        /// The retry calls Init with initWebsockets false. Init with channels calls
        /// GetAndConnectWebsocket, which comes back here, so a persistent 401 would otherwise
        /// recurse. The refresh timer is still re-armed.
        /// </summary>
        public bool CreateWebsocket(string locationId, out string response, out WebSocketResponse.WebSocketResponse resp, out System.Net.HttpStatusCode statusCode)
        {
            bool ret = Functions.CreateWebsocket(this.Connection, locationId, out response, out resp, out statusCode);
            if (!ret)
            {
                // Might be due to session token expired
                string error;
                if ((statusCode == System.Net.HttpStatusCode.Unauthorized) && this.Init(false, true, out response, out error))
                {
                    ret = Functions.CreateWebsocket(this.Connection, locationId, out response, out resp, out statusCode);
                }
            }

            return ret;
        }
    }
}

/*
 * Keeps one authenticated session and one push WebSocket per location alive, and raises events for
 * socket messages, errors and debug text. Init fetches a token, stores it on the shared connection
 * config, rebuilds the sockets and starts two timers. A keep-alive timer pings live sockets and
 * renews dead ones. A refresh timer renews the token shortly before it expires, then renews every
 * socket. The public API methods retry once after a fresh Init when the server answers 401. Timer
 * callbacks and socket callbacks can run on other threads, so all access to the socket dictionary
 * is done under a lock on that dictionary, and network work happens outside it where it can.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using WebSocketSharp;

using Sydefen.Definitions.Husqvarna;
using Sydefen.ComponentUtils;

namespace Sydefen.ComponentUtils.Husqvarna
{
    /// <summary>
    /// Carries a socket error message together with the location key that GetLocation resolved for
    /// the failing socket.
    /// </summary>
    public class WebsocketErrorEventArgs : EventArgs
    {
        public string location;
        public string error;
    }
    /// <summary>
    /// Carries diagnostic text. The verbose flag is true for routine progress messages and false
    /// for failures such as a failed token refresh or socket renewal.
    /// </summary>
    public class DebugEventArgs : EventArgs
    {
        public string location;
        public string message;
        public bool verbose;
    }
    /// <summary>
    /// Carries the raw text frame received on a socket, tagged with its location key.
    /// </summary>
    public class WebSocketMessageEventArgs : EventArgs
    {
        public string location;
        public string message;
    }
    public class HusqvarnaWrapper
    {
        /// <summary>
        /// Shared, mutable connection config: Init and the refresh timer write the new SessionToken
        /// and RefreshToken here, and every Functions call reads them.
        /// </summary>
        HusqvarnaConnectionConfig Connection;

        /// <summary>
        /// Both are System.Timers.Timer instances, so their Elapsed handlers run on thread-pool
        /// threads, concurrently with the caller and with socket callbacks.
        /// </summary>
        System.Timers.Timer KeepAliveTimer;
        System.Timers.Timer RefreshTokenTimer;
        /// <summary>
        /// Set by Close and cleared by Init. The keep-alive handler checks it, so a tick already
        /// queued when Close runs does nothing.
        /// </summary>
        bool _StopRequested = false;

        /// <summary>
        /// The constructor replaces this list with its argument, so passing nothing leaves it null
        /// and Init then builds no sockets.
        /// </summary>
        List<string> LocationIds = new List<string>();

        /// <summary>
        /// Maps a location id to its socket. It also serves as the lock object, and each read or
        /// write of it is done inside lock(WebSockets).
        /// </summary>
        Dictionary<string, WebSocket> WebSockets = new Dictionary<string, WebSocket>();

        public event WebsocketErrorDelegate OnWebSocketError;
        public event WebSocketMessageDelegate OnWebSocketMessage;
        public event DebugDelegate OnDebug;





        /// <summary>
        /// Stores the config and location list only; no network call happens until Init.
        /// </summary>
        public HusqvarnaWrapper( HusqvarnaConnectionConfig connection, List<string> locationIds = null )
        {
            LocationIds = locationIds;
            Connection = connection;
        }
        /// <summary>
        /// Returns true once a token is obtained, even if some or all sockets fail to open. With
        /// initWebsockets set, every old socket is released and replaced. With
        /// initRefreshTokenTimer set, the refresh timer is re-armed from the new expiry.
        /// </summary>
        public bool Init( bool initWebsockets, bool initRefreshTokenTimer, out string response, out string error )
        {
            _StopRequested = false;
            error = "";
            bool bSuccess = false;

            TokenResponse.TokenResponse tokenResponse;
            HttpStatusCode statusCode;

            

            // The statusCode from the token call is not read here; only the bool and the access
            // token decide the outcome.
            if( Functions.GetSessionToken( Connection, out response, out tokenResponse, out statusCode ) == true )
            {
                if( tokenResponse.AccessToken != null )
                {
                    // The new token is written before any socket is built, because CreateWebsocket
                    // reads the session token from Connection.
                    Connection.SessionToken = tokenResponse.AccessToken;
                    Connection.RefreshToken = tokenResponse.RefreshToken;
                    bSuccess = true;

                    // The public API methods call Init with initWebsockets true on a 401, while
                    // CreateWebsocket passes false. This stops a socket build that hits a 401 from
                    // rebuilding the sockets again from inside itself.
                    if( initWebsockets == true && LocationIds != null )
                    {
                        lock( this.WebSockets )
                        {
                            try
                            {
                                // Old sockets are unhooked and closed before the dictionary is
                                // emptied.
                                foreach( WebSocket oldSocket in WebSockets.Values )
                                {
                                    try
                                    {
                                        ReleaseSocket( oldSocket, "Socket renewed" );
                                    }
                                    catch
                                    {

                                    }
                                }
                                // Clearing follows the release loop, and both run inside the lock,
                                // so a timer tick never sees a mix of old and new sockets.
                                WebSockets.Clear();

                                // A null socket is returned only when the socket-URL request
                                // fails. Such a location is left out of the dictionary, so the
                                // keep-alive loop does not retry it until the next Init.
                                foreach( string sLocationId in LocationIds )
                                {
                                    // GetAndConnectWebsocket resets error on every call, so after
                                    // this loop error holds only the outcome for the last
                                    // location.
                                    WebSocket webSocket = GetAndConnectWebsocket( sLocationId, out error );
                                    if( webSocket != null )
                                    {
                                        WebSockets.Add( sLocationId, webSocket );
                                    }
                                }
                            }
                            catch
                            {

                            }
                        }
                        // A new keep-alive timer is made on each Init with sockets; an earlier
                        // timer is stopped and released first.
                        if( KeepAliveTimer != null )
                        {
                            KeepAliveTimer.Elapsed -= KeepAliveTimer_Elapsed;
                            KeepAliveTimer.Stop();
                            KeepAliveTimer.Dispose();
                        }
                        KeepAliveTimer = new System.Timers.Timer();
                        // 150000 ms is 2.5 minutes between keep-alive checks.
                        KeepAliveTimer.Interval = 150000;
                        KeepAliveTimer.Elapsed += KeepAliveTimer_Elapsed;
                        KeepAliveTimer.Start();
                    }

                    if( initRefreshTokenTimer == true )
                    {
                        try
                        {
                            // The timer is created and hooked only once and then reused, so
                            // repeated Init calls re-arm it instead of adding more Elapsed
                            // handlers.
                            if( RefreshTokenTimer == null )
                            {
                                RefreshTokenTimer = new System.Timers.Timer();
                                RefreshTokenTimer.Elapsed += RefreshTokenTimer_Elapsed;
                            }

                            // ExpiresIn is taken as seconds. Example: 3600 gives 3,600,000 ms and
                            // an interval of 3,540,000. A value above 2,147,483 is clamped to
                            // int.MaxValue, since multiplying it by 1000 would exceed an int.
                            long lMS = tokenResponse.ExpiresIn;
                            if( lMS > int.MaxValue / 1000 ) // prevent overflow
                            {
                                lMS = int.MaxValue;
                            }
                            else
                            {
                                lMS *= 1000;
                            }

                            if( lMS <= 0 )
                            {
                                lMS = 3600000; // Fallback to one hour if timer not set
                            }

                            // An expiry under 60 seconds gives a negative interval, which the
                            // timer rejects with an exception. The surrounding catch swallows it
                            // and leaves the timer unarmed.
                            RefreshTokenTimer.Interval = (int)( lMS - 60000 ); // 60 seconds before timeout
                            RefreshTokenTimer.Stop();
                            RefreshTokenTimer.Start();
                        }
                        catch
                        {

                        }
                    }
                }
            }

            return bSuccess;
        }
        /// <summary>
        /// Runs on a thread-pool thread. On success it stores the new tokens, re-arms itself from
        /// the new expiry and then renews every socket, so that each socket URL is issued under the
        /// new token.
        /// </summary>
        void RefreshTokenTimer_Elapsed( object sender, System.Timers.ElapsedEventArgs e )
        {
            string Error = "";
            string ResponseString = "";
            TokenResponse.TokenResponse tokenResponse;
            HttpStatusCode statusCode;


            // On failure the timer is not re-armed, so no further automatic refresh happens until
            // Init runs again.
            if( Functions.RefreshSessionToken( Connection, out ResponseString, out tokenResponse, out statusCode ) )
            {
                Connection.SessionToken = tokenResponse.AccessToken;
                Connection.RefreshToken = tokenResponse.RefreshToken;

                long lMS = tokenResponse.ExpiresIn;
                if(lMS > int.MaxValue / 1000 ) // prevent overflow
                {
                    lMS = int.MaxValue;
                }
                else
                {
                    lMS *= 1000;
                }

                if( lMS <= 0 )
                {
                    lMS = 3600000; // Fallback to one hour if timer not set
                }

                // Stopping before setting Interval and then starting again restarts the countdown
                // from now with the new expiry.
                RefreshTokenTimer.Stop();
                RefreshTokenTimer.Interval = (int)(lMS - 60000);
                RefreshTokenTimer.Start();

                if( OnDebug != null )
                {
                    DebugEventArgs arg = new DebugEventArgs { message = "WebSocket RefreshTokenTimer_Elapsed - Token refresh succeed. Re-newing webSockets...", verbose = true };
                    OnDebug( arg );
                }

                // The keys are copied under the lock and the lock is released before renewing.
                // RefreshWebsocket does network I/O and takes the same lock itself.
                List<string> locationIds = new List<string>();
                lock( this.WebSockets )
                {
                    try
                    {
                        locationIds = new List<string>( this.WebSockets.Keys.ToList() );
                    }
                    catch
                    {

                    }
                }

                foreach( string location in locationIds )
                {
                    RefreshWebsocket( location );
                }
            }
            else
            {
                if( OnDebug != null )
                {
                    OnDebug( new DebugEventArgs { message = "WebSocket RefreshTokenTimer_Elapsed - Token refresh failed: response=" + ResponseString + " / error=" + Error, verbose = false } );
                }
            }





        }
        /// <summary>
        /// Requests a socket URL, hooks all four handlers and connects. A socket whose Connect
        /// threw is still returned and stored, with the message added to error, and the keep-alive
        /// check later finds it not alive and renews it.
        /// </summary>
        WebSocket GetAndConnectWebsocket( string locationId, out string error )
        {
            error = "";
            WebSocket webSocket = null;
            string sResponse;

            WebSocketResponse.WebSocketResponse resp;
            HttpStatusCode statusCode;

            

            if( CreateWebsocket( locationId, out sResponse, out resp, out statusCode ) == true )
            {
                // The URL comes from the API reply. This path is later used by GetLocation to map
                // callbacks back to a location.
                webSocket = new WebSocket( resp.Data.Attributes.Url );
                try
                {
                    webSocket.OnMessage += _wss_OnMessage;
                    webSocket.OnError += _wss_OnError;
                    webSocket.OnOpen += _wss_OnOpen;
                    webSocket.OnClose += _wss_OnClose;

                    webSocket.Connect();
                }
                catch( System.Exception e )
                {
                    error += "Error opening web socket for location " + locationId + ": " + e.Message;
                }
            }
            return webSocket;
        }
        /// <summary>
        /// After Close the handler is also unhooked, so the _StopRequested check only matters for a
        /// tick that was already under way.
        /// </summary>
        void KeepAliveTimer_Elapsed( object sender, System.Timers.ElapsedEventArgs e )
        {
            if( !_StopRequested == true )
            {
                CheckAllWebsockets();
            }
        }
        /// <summary>
        /// A live socket gets a text ping, and a socket that is not alive is replaced. Exceptions
        /// from either path are reported through OnDebug and do not stop the loop.
        /// </summary>
        void CheckAllWebsockets()
        {
            List<string> locationIds = new List<string>();
            lock( this.WebSockets )
            {
                try
                {
                    // A snapshot of the keys lets the loop run without holding the lock during
                    // sends and reconnects.
                    locationIds = new List<string>( this.WebSockets.Keys.ToList() );
                }
                catch
                {

                }
            }

            WebSocket webSocket;
            foreach( string location in locationIds )
            {
                webSocket = null;

                lock( this.WebSockets)
                {
                    try
                    {
                        // A key removed since the snapshot throws here. The catch leaves webSocket
                        // null, and that location is skipped.
                        webSocket = WebSockets[location];
                    }
                    catch
                    {

                    }
                }

                if( webSocket != null)
                {
                    if( webSocket.IsAlive == true )
                    {
                        try
                        {
                            webSocket.Send( "keep alive" );
                            DebugEventArgs arg = new DebugEventArgs{ message = "WebSocket KeepAliveTimer_Elapsed - sending keep alive message succeed for location " + location, verbose = true };
                            if( OnDebug != null )
                            {
                                OnDebug( arg );
                            }
                        }
                        catch( System.Exception )
                        {
                            DebugEventArgs arg = new DebugEventArgs { message = "WebSocket KeepAliveTimer_Elapsed Exception sending keep alive message for location " + location, verbose = true };
                            if( OnDebug != null )
                            {
                                OnDebug( arg );
                            }
                        }
                    }
                    else
                    {
                        DebugEventArgs arg = new DebugEventArgs { message = "WebSocket KeepAliveTimer_Elapsed - WebSocket for location " + location + " is no longer alive. Trying to reastablish...", verbose = true };
                        if( OnDebug != null )
                        {
                            OnDebug( arg );
                        }
                        try
                        {
                            RefreshWebsocket( location );
                        }
                        catch( System.Exception )
                        {
                            DebugEventArgs arg2 = new DebugEventArgs { message = "WebSocket KeepAliveTimer_Elapsed Exception re-connectiong for location " + location, verbose = true };
                            if( OnDebug != null )
                            {
                                OnDebug( arg2 );
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The new socket is connected before the old one is touched, so if the new one fails the
        /// old entry stays in place unchanged.
        /// </summary>
        void RefreshWebsocket( string location)
        {
            WebSocket newSocket;
            string sError;

            newSocket = GetAndConnectWebsocket( location, out sError );
            if( newSocket != null )
            {
                lock( WebSockets)
                {
                    try
                    {
                        if( WebSockets.ContainsKey( location ) )
                        {
                            if(WebSockets[location] != null )
                            {
                                // The old socket is unhooked and closed, so its callbacks stop
                                // reaching this wrapper.
                                ReleaseSocket( WebSockets[location], "Socket renewed" );
                            }
                            // Replacing under the lock means readers see either the old socket or
                            // the new one, never a missing key. The location is added if it was
                            // not present before.
                            WebSockets[location] = newSocket;
                        }
                        else
                        {
                            WebSockets.Add( location, newSocket );
                        }
                    }
                    catch
                    {

                    }
                }

                DebugEventArgs arg = new DebugEventArgs { message = "WebSocket KeepAliveTimer_Elapsed - re-newed WebSocket connection for location " + location, verbose = true };
                if( OnDebug != null )
                {
                    OnDebug( arg );
                }
            }
            else
            {
                DebugEventArgs arg = new DebugEventArgs { message = "WebSocket KeepAliveTimer_Elapsed - Error re-newing WebSocket connection for location " + location + ": " + sError, verbose = false };
                if( OnDebug != null )
                {
                    OnDebug( arg );
                }
            }
        }
        /// <summary>
        /// Finds the location whose stored socket URL has this path, by a linear scan under the
        /// lock. It returns an empty string when nothing matches, for example for a socket not yet
        /// added to the dictionary.
        /// </summary>
        string GetLocation( string absolutePath )
        {
            string location = "";
            lock( WebSockets )
            {
                try
                {
                    foreach( string loc in WebSockets.Keys )
                    {
                        if( WebSockets[loc].Url.AbsolutePath == absolutePath )
                        {
                            location = loc;
                            break;
                        }
                    }
                }
                catch
                {

                }
            }
            return location;
        }
        /// <summary>
        /// Unhooks and stops both timers, then releases and clears every socket. Init may be called
        /// again afterwards to restart the session.
        /// </summary>
        public void Close()
        {
            _StopRequested = true;
            if( KeepAliveTimer != null )
            {
                KeepAliveTimer.Elapsed -= KeepAliveTimer_Elapsed;
                KeepAliveTimer.Stop();
            }
            if( RefreshTokenTimer != null )
            {
                RefreshTokenTimer.Elapsed -= RefreshTokenTimer_Elapsed;
                RefreshTokenTimer.Stop();
                // Nulling the timer makes the next Init create a new one and hook its handler
                // again. The keep-alive timer is instead disposed and recreated by Init.
                RefreshTokenTimer = null;
            }

            if( WebSockets != null )
            {
                lock( WebSockets )
                {
                    foreach( WebSocket socket in WebSockets.Values )
                    {
                        try
                        {
                            // A null entry throws and is skipped by the catch.
                            ReleaseSocket( socket, "Application closed" );
                        }
                        catch
                        {

                        }
                    }
                    // After clearing, the keep-alive and refresh handlers find no locations, even
                    // if one of them is still running.
                    WebSockets.Clear();
                }
            }
        }
        /// <summary>
        /// Unhooks a socket, so its callbacks stop reaching this wrapper, and closes it while it is alive.
        /// </summary>
        private void ReleaseSocket( WebSocket socket, string reason )
        {
            socket.OnMessage -= _wss_OnMessage;
            socket.OnError -= _wss_OnError;
            socket.OnOpen -= _wss_OnOpen;
            socket.OnClose -= _wss_OnClose;
            if( socket.IsAlive == true )
            {
                socket.CloseAsync( CloseStatusCode.Normal, reason );
            }
        }
        /// <summary>
        /// Reports the close through OnDebug and renews the socket when the close reason mentions
        /// the auth token. A null Reason throws in Contains and is swallowed by the catch.
        /// </summary>
        void _wss_OnClose( object sender, CloseEventArgs e )
        {
            try
            {
                WebSocket webSocket = (WebSocket)sender;
                string location = GetLocation( webSocket.Url.AbsolutePath );
                if( OnDebug != null )
                {
                    DebugEventArgs arg = new DebugEventArgs { message = String.Format( "WebSocket closed. / Reason = {0} / Code={1}", e.Reason, e.Code ), location = location, verbose = true };
                    OnDebug( arg );
                }

                // A matching reason leads to renewing only this location's socket with the token
                // now held in Connection; no new token is fetched here.
                if( e.Reason.Contains("auth token") == true )
                {
                    // try complete re-init with new Token
                    RefreshWebsocket( location );
                }

            }
            catch
            {

            }
        }
        /// <summary>
        /// Each socket callback resolves its location from the sender's URL path before raising an
        /// event.
        /// </summary>
        void _wss_OnOpen( object sender, System.EventArgs e )
        {
            try
            {
                WebSocket webSocket = (WebSocket)sender;
                string location = GetLocation( webSocket.Url.AbsolutePath );
                if( OnDebug != null )
                {
                    DebugEventArgs arg = new DebugEventArgs { message = "WebSocket opened.", location = location, verbose = true };
                    OnDebug( arg );
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Forwards the raw frame text through OnWebSocketMessage. Exceptions thrown by subscribers
        /// are swallowed here.
        /// </summary>
        void _wss_OnMessage( object sender, MessageEventArgs e )
        {
            try
            {
                WebSocket webSocket = (WebSocket)sender;
                string location = GetLocation( webSocket.Url.AbsolutePath );
                if( OnWebSocketMessage != null )
                {
                    WebSocketMessageEventArgs arg = new WebSocketMessageEventArgs { message = e.Data, location = location };
                    OnWebSocketMessage( arg );
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Forwards the socket library's error message with its location. Renewal is left to the
        /// keep-alive check.
        /// </summary>
        void _wss_OnError( object sender, ErrorEventArgs e )
        {
            try
            {
                WebSocket webSocket = (WebSocket)sender;
                string location = GetLocation( webSocket.Url.AbsolutePath );
                if( OnWebSocketError != null )
                {
                    WebsocketErrorEventArgs arg = new WebsocketErrorEventArgs { error = e.Message, location = location };
                    OnWebSocketError( arg );
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Gets a token without storing it on Connection, so the stored session is not changed by
        /// this call.
        /// </summary>
        public bool GetSessionToken( out string response, out TokenResponse.TokenResponse answerObject, out HttpStatusCode statusCode )
        {
            return Functions.GetSessionToken( Connection, out response, out answerObject, out statusCode );
        }
        /// <summary>
        /// Makes one retry: only a 401 triggers a full Init, sockets included, and then a second
        /// request. Any other failure is returned as it is.
        /// </summary>
        public bool GetMowers( out string response, out MowersResponse.MowersResponse devices, out HttpStatusCode statusCode )
        {
            bool bSuccess = Functions.GetMowers( Connection, out response, out devices, out statusCode );
            // Example: an expired token gives 401, Init stores a new token and rebuilds the
            // sockets, and the repeated call then returns the mower list.
            if( bSuccess == false && statusCode == HttpStatusCode.Unauthorized )
            {
                // try re-init an repeat
                if( this.Init(true, true, out response, out string error ) == true )
                {
                    bSuccess = Functions.GetMowers( Connection, out response, out devices, out statusCode );
                }
            }
            return bSuccess;
        }
        /// <summary>
        /// Follows the same single retry on 401 as GetMowers.
        /// </summary>
        public bool ControlRequest( out string response, Tasks task, Services service, string serviceId, out CommandErrorResponse.CommandErrorResponse errorObject, out HttpStatusCode statusCode, int? duration = null )
        {
            bool bSuccess = Functions.ControlRequest( Connection, task, service, serviceId, out response, out errorObject, out statusCode, duration);
            if( bSuccess == false && statusCode == HttpStatusCode.Unauthorized)
            {
                // try re-init an repeat
                if( this.Init( true, true, out response, out string error ) == true )
                {
                    bSuccess = Functions.ControlRequest( Connection, task, service, serviceId, out response, out errorObject, out statusCode, duration );
                }
            }
            return bSuccess;
        }
        /// <summary>
        /// Also retries once on 401, but re-initialises without sockets, because it is itself
        /// called while sockets are being built.
        /// </summary>
        public bool CreateWebsocket(string locationId, out string response, out WebSocketResponse.WebSocketResponse resp, out HttpStatusCode statusCode )
        {
            bool bSuccess = Functions.CreateWebsocket( Connection, locationId, out response, out resp, out statusCode );
            if( bSuccess == false && statusCode == HttpStatusCode.Unauthorized )
            {
                // try re-init an repeat
                if( this.Init( false, true, out response, out string error ) == true )
                {
                    bSuccess = Functions.CreateWebsocket( Connection, locationId, out response, out resp, out statusCode );
                }
            }
            return bSuccess;
        }
    }
}

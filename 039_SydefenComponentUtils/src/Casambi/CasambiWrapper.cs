using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;

namespace Sydefen.ComponentUtils.Casambi
{
    /// <summary>
    /// Hinweis zur Verbindung über Websocket
    /// Zum Setzen von Helligkeit/Temperatur etc. kann eine WS-Verbindung an die URL 
    /// „ws://<IP>/bridge/“ aufgemacht werden. Header und Credentials sind dabei gleich wie bei der REST API. 
    /// In diesem Beispiel würde die URL also „ws://localhost/bridge/“ lauten. Die WS-Verbindung bleibt zwischen 
    /// zwei Set-Befehlen bestehen (eine pro Bridge). Die Verbindung wird dabei normalerweise innerhalb von 250ms aufgebaut,
    /// in vielen Fällen bereits innerhalb von 50-100ms. Sobald die WS-Verbindung aufgebaut wurde kann bis zu einem 
    /// Timeout der WS-Verbindung (bei zwei bis drei Sekunden) mit dem bestehenden WS mehrmals Set-Setzen werden.
    /// </summary>
    public class CasambiWrapper
    {
        /// <summary>
        /// Event occures if a WebSocket error occures
        /// </summary>
        public event WebsocketErrorDelegate OnWebSocketError;
        /// <summary>
        /// Event occures if a WebSocket Message is received
        /// </summary>
        public event WebSocketMessageDelegate OnWebSocketMessage;
        /// <summary>
        /// Occures if some debug information should be sent to host
        /// </summary>
        public event DebugDelegate OnDebug;
        /// <summary>
        /// event which tells the host whether the connection is active or lost
        /// </summary>
        public event ConnectionDelegate OnConnection;
        /// <summary>
        /// event which tells the host whether the WebSocket connection is active or lost
        /// </summary>
        public event WebsocketConnectionDelegate OnWebsocketConnection;

        /// <summary>
        /// connection object - the configuration for the connection
        /// </summary>
        private Definitions.Casambi.ConnectionConfig Connection;

        /// <summary>
        /// Property for status whether the RestApi connection is working (check every 60 sec.)
        /// </summary>
        private bool? _RestApiConnected = null!;

        /// <summary>
        /// Property for status whether the Websocket connection is working
        /// </summary>
        private bool? _websocketConnected = null!;

        /// <summary>
        /// WebSocket object
        /// </summary>
        private WebSocketSharp.WebSocket WebSocket;

        /// <summary>
        /// object to lock access to WebSocket
        /// </summary>
        private object WebsocketAccessLock = new object();

        /// <summary>
        /// the timestamp when the last command was transmitted to WebSocket
        /// Tick count 
        /// </summary>
        private int LastSendTimestamp = Environment.TickCount;

        /// <summary>
        /// the delay between two commands, Default value is 200
        /// </summary>
        private int InterCommandDelay = 200;

        /// <summary>
        /// internal flag if stop has been requested
        /// </summary>
        private bool _StopRequested = false;

        /// <summary>
        /// unique reference id used for asynchronous calls
        /// </summary>
        private string _referenceId = "";

        /// <summary>
        /// dictionary containing the wire numbers for every managed network
        /// key = network Id, Value = running wire number, Default=1
        /// </summary>
        private Dictionary<string, int> _networkWires = new Dictionary<string, int>();

        /// <summary>
        /// Constructor needs the connection settings
        /// </summary>
        /// <param name="connection">object which contains all connection settings</param>
        /// <param name="networks">list of network ids to control, if null/undefined all networks will be controlled</param>
        /// <param name="referenceId">unique reference Id for asynchronous messages</param>
        public CasambiWrapper(Definitions.Casambi.ConnectionConfig connection, List<string>? networks = null, string referenceId = "")
        {
            int wireNr = 1;
            this._networkWires = new Dictionary<string, int>();
            if (networks != null)
            {
                foreach (string networkId in networks)
                {
                    _networkWires.Add(networkId, wireNr++);
                }
            }
            if (referenceId != null) _referenceId = referenceId;
            this.Connection = connection;
        }

        /// <summary>
        /// Initializes the connection and the websocket
        /// </summary>
        /// <param name="initWebsockets">true if WebSocket should be initialized</param>
        /// <param name="interCommandDelay">delay between all commands, OPTIONAL, Default=200</param>
        /// <param name="error">error text for problems, otherwise null</param>
        /// <returns>true if connection can be established, otherwise false</returns>
        public bool Init(bool initWebsockets, int interCommandDelay, out object structure, out string response, out string error)
        {
            // Every later WebsocketSend waits at least this many milliseconds after the previous
            // send, so zero or a negative value disables the wait.
            this.InterCommandDelay = interCommandDelay;
            // Reset so a wrapper that was closed can be initialised again.
            _StopRequested = false;
            error = response = "";
            bool ret = true;
            structure = null!;
            try
            {
                HttpStatusCode sc;
                // Runs before the socket is opened because it stores fresh session tokens on
                // Connection, and the open messages read those tokens through GetSessionToken.
                // Sets the REST state without raising OnConnection.
                this._RestApiConnected = GetStructure(out response, out structure, out error, out sc);
                if (initWebsockets)
                {
                    // When websockets are requested, error is reset here, so on return it holds
                    // only the websocket result and any REST error text is lost.
                    WebSocketSharp.WebSocket? _wss = GetAndConnectWebsocket(out error);
                    if (_wss != null)
                    {
                        // Assigned under the same lock that WebsocketSend and Close take, so a
                        // send never overlaps the swap.
                        lock (WebsocketAccessLock)
                        {
                            try
                            {
                                this.WebSocket = _wss;
                            }
                            catch { }
                        }
                    }
                    else ret = false;
                }
                // A working socket does not make Init succeed if the REST call failed.
                if (this._RestApiConnected == false) ret = false;
            }
            catch (Exception ex)
            {
                // Exceptions from the structure call, such as a malformed JSON body, end up here
                // and not with the caller.
                ret = false;
                error = ex.Message;
            }
            
            return ret;
        }

        /// <summary>
        /// Checks the connection to casambi system
        /// </summary>
        /// <returns>true if status is ok</returns>
        public bool CheckRestApi()
        {
            bool connected = this.GetStructure(out var response, out var structure, out var error, out var statusCode);
            // _RestApiConnected is null until Init or the first check, so the first call always
            // counts as a change and raises OnConnection.
            bool raiseEvent = _RestApiConnected!=connected;
            this._RestApiConnected = connected;
            if (raiseEvent)
            {
                // Only on a REST state change is the socket checked and, if dead, replaced.
                this.CheckAllWebsockets();
                OnConnection?.Invoke(new ConnectionEventArgs() { Connected = connected });
            }

            return connected;
        }

        /// <summary>
        /// Gets and connects to a new socket
        /// </summary>
        /// <param name="error">out: error message</param>
        /// <returns>WebsocketSharp if connection could be build, otherwise null</returns>
        private WebSocketSharp.WebSocket? GetAndConnectWebsocket(out string error)
        {
            error = "";
            WebSocketSharp.WebSocket sock = null!;
            string url = "ws://" + Connection.Server + "/bridge/";
            //check for SSL connection
            if (Connection.UseSecureWebsocketConnection) url = url.Replace("ws://", "wss://");

            if (url.Contains("https://")) url = url.Replace("https://", "");
            if (url.Contains("http://")) url = url.Replace("http://", "");

            try
            {
                // WebSocketSharp takes its second argument as subprotocols, so the API key is
                // offered in the handshake as the protocol value.
                sock = new WebSocketSharp.WebSocket(url, Connection.ApiKey);
                // Handlers are attached before Connect so that OnOpen sends the open messages for
                // this socket. The handler uses its sender because this.WebSocket still points to
                // the old socket at that point.
                sock.OnMessage += _wss_OnMessage;
                sock.OnError += _wss_OnError;
                sock.OnOpen += _wss_OnOpen;
                sock.OnClose += _wss_OnClose;

                if (sock.IsSecure)
                {
                    sock.SslConfiguration.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) =>
                    {
                        //bypass check
                        return true;
                    };
                    sock.SslConfiguration.EnabledSslProtocols = System.Security.Authentication.SslProtocols.Tls11 | System.Security.Authentication.SslProtocols.Tls12;
                }

                // Connection.Timeout is in seconds; the REST calls multiply the same value by
                // 1000.
                sock.WaitTime = TimeSpan.FromSeconds(Connection.Timeout);
                sock.Connect();
            }
            catch (Exception ex)
            {
                // Handlers are detached and the socket disposed, so a failed socket cannot raise
                // events into this wrapper afterwards.
                error += "Error opening web socket: " + ex.Message;
                if (sock != null)
                {
                    DetachHandlers(sock);
                    try { ((IDisposable)sock).Dispose(); } catch { }
                }
                sock = null!;
            }
            // Null only when constructing or connecting threw an exception; error then holds the
            // reason.
            return sock;
        }

        /// <summary>
        /// Checks all managed WebSocket connections if the are still alive, 
        /// and reconnects if not. Whereby the standard ConnectionCheck is not 
        /// capaple ot setting alle network sessions as Open, this do/will through 
        /// reconnect.
        /// </summary>
        public void CheckAllWebsockets()
        {
            // The reference is read once so a concurrent swap cannot change it between the null
            // test and IsAlive.
            WebSocketSharp.WebSocket? ws = this.WebSocket;
            // A null socket is left alone: this method repairs a dead socket but never creates the
            // first one.
            if (ws != null && !ws.IsAlive)
            {
                this.OnDebug?.Invoke(new DebugEventArgs() { message = "WebSocket KeepAliveTimer_Elapsed - WebSocket is no longer alive. Trying to reastablish...", verbose = true });

                //try to get a new web socket
                try
                {
                    // Any failure is reported only through OnDebug and never reaches the caller.
                    this.RefreshWebsocket();
                }
                catch (Exception)
                {
                    this.OnDebug?.Invoke(new DebugEventArgs() { message = "WebSocket KeepAliveTimer_Elapsed Exception re-connectiong", verbose = true });
                }
            }
        }


        /// <summary>
        /// Init a new websocket connection
        /// </summary>
        private void RefreshWebsocket()
        {
            // The new socket is connected before the swap, so the old reference stays in place if
            // reconnecting fails.
            WebSocketSharp.WebSocket? newSocket = GetAndConnectWebsocket(out var error);
            if (newSocket != null)
            {
                lock (WebsocketAccessLock)
                {
                    try
                    {
                        if (this.WebSocket != null)
                        {
                            // Detached so that a late OnClose from the replaced socket cannot flip
                            // _websocketConnected or trigger another refresh.
                            DetachHandlers(this.WebSocket);
                        }
                        this.WebSocket = newSocket;

                    }
                    catch { }
                }
                this.OnDebug?.Invoke(new DebugEventArgs() { message = "WebSocket KeepAliveTimer_Elapsed - re-newed WebSocket connection", verbose = true });
            }
            else
            {
                this.OnDebug?.Invoke(new DebugEventArgs() { message = "WebSocket KeepAliveTimer_Elapsed - Error re-newing WebSocket connection: " + error, verbose = false });
            }
        }

        /// <summary>
        /// Closes (opened) sockets
        /// </summary>
        public void Close()
        {
            _StopRequested = true;
            // Waits for any send in progress before closing.
            lock (WebsocketAccessLock)
            {
                try
                {
                    if (this.WebSocket != null)
                    {
                        //deleget registration
                        DetachHandlers(WebSocket);

                        //close if open and alive
                        if (this.WebSocket != null && this.WebSocket.IsAlive) this.WebSocket.CloseAsync(WebSocketSharp.CloseStatusCode.Normal, "Application closed");
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Removes this wrapper's event handlers from a socket
        /// </summary>
        private void DetachHandlers(WebSocketSharp.WebSocket socket)
        {
            socket.OnMessage -= _wss_OnMessage;
            socket.OnError -= _wss_OnError;
            socket.OnOpen -= _wss_OnOpen;
            socket.OnClose -= _wss_OnClose;
        }

        #region WebSocket Event notification Callbacks

        /// <summary>
        /// Closes are reported to the host only on a change from connected or unknown to
        /// disconnected, so repeated closes give one event.
        /// </summary>
        private void _wss_OnClose(object sender, WebSocketSharp.CloseEventArgs e)
        {
            try
            {
                WebSocketSharp.WebSocket wss = (WebSocketSharp.WebSocket)sender;
                OnDebug?.Invoke(new DebugEventArgs() { message = String.Format("WebSocket closed. / Reason = {0} / Code={1}",e.Reason, e.Code), verbose = true });

                //raise/lower connetion event towards host
                if (this._websocketConnected == null || this._websocketConnected.Value == true) 
                {
                    //raise/lower flag
                    this._websocketConnected = false;
                    //raise event
                    OnWebsocketConnection?.Invoke(new WebsocketConnectionEventArgs() { Connected =false });
                    
                    // May reconnect, but only through CheckRestApi, and only if the REST state
                    // changed.
                    this.CheckRestApi();
                }

                // A close whose reason mentions the auth token reconnects at once, and the new
                // socket's OnOpen sends open messages again.
                if (e.Reason.Contains("auth token")) this.RefreshWebsocket();
            }
            catch { }
        }

        private void _wss_OnOpen(object sender, EventArgs e)
        {
            try
            {
                WebSocketSharp.WebSocket wss = (WebSocketSharp.WebSocket)sender;
                int type = 1; //Allways 1

                string refId = _referenceId;

                OnDebug?.Invoke(new DebugEventArgs() { message = "WebSocket opened.", verbose = true });
                // Reverse map from wire number to network id, handed to the host so that wire
                // numbers in later messages can be traced back to a network.
                Dictionary<int, string> networkWires = new Dictionary<int, string>();
                bool allOk = true;
                // One open message per configured network, each with its own wire. An empty
                // network map sends nothing but still reports success below.
                foreach (string networkId in this._networkWires.Keys)
                {
                    //Casambi:
                    //According to specification the client can send up to three Session tokens 
                    //to the protocol in the Open-message. However more than one often causes problems 
                    //and we recommend to have only one active request at a time.

                    string sessionToken = Connection.GetSessionToken(networkId);

                    // The first dead check aborts the loop, so the remaining networks are not
                    // opened and no connected event is raised.
                    if (wss.IsAlive)
                    {
                        // Built by concatenation without escaping, so networkId, token and refId
                        // must not contain quotes or backslashes. Example for network "n1" on wire
                        // 1:
                        // {"method":"open","id":"n1","session":"…","ref":"…","wire":1,"type":1}.
                        string opMsg =
                        "{\"method\":\"open\",\"id\":\"" + networkId + "\",\"session\":\"" + sessionToken + "\",\"ref\":\"" + refId + "\"," +
                            $"\"wire\":{this._networkWires[networkId]}," +
                            $"\"type\":{type}" +
                        "}";
                        // Cannot collide because the constructor numbers the wires 1, 2, 3…
                        // without repeats.
                        networkWires.Add(this._networkWires[networkId], networkId);
                        wss.Send(opMsg);

                        OnDebug?.Invoke(new DebugEventArgs() { message = "Sent Open-Message for network "+networkId, verbose = true });
                    }
                    else
                    {
                        //WebSocket no longer alive
                        allOk = false;
                        OnDebug?.Invoke(new DebugEventArgs() { message = "WebSocket no longer open. Can not send Open-Message for network " + networkId, verbose = false });
                        break;
                    }
                }

                if (allOk)
                {
                    OnDebug?.Invoke(new DebugEventArgs() { message = "sucessfully sent Open messages for all networks.", verbose = true });
                    // The event fires only on a change to connected; an already connected state is
                    // not reported again.
                    if (this._websocketConnected == null || this._websocketConnected.Value == false)
                    {
                        OnWebsocketConnection?.Invoke(new WebsocketConnectionEventArgs() { Connected = true, wireNumbers = networkWires });
                    }
                    this._websocketConnected = true;
                }

                // Refreshes the REST state after every open; OnConnection is raised if it changed.
                this.CheckRestApi();
            }
            catch (Exception ex)
            {
                OnDebug?.Invoke(new DebugEventArgs() { message = "OnOpen we.Send Exception: " + ex.Message, verbose = false });
            }
        }

        private void _wss_OnMessage(object sender, WebSocketSharp.MessageEventArgs e)
        {
            try
            {
                WebSocketSharp.WebSocket wss = (WebSocketSharp.WebSocket)sender;
                // Text frames are used as they are and binary frames are decoded as ASCII; any
                // other frame becomes an empty string that is still forwarded.
                string response = e.IsText && e.Data != null ? e.Data : e.IsBinary && e.RawData != null ? Encoding.ASCII.GetString(e.RawData) : "";

                //Response could be:
                //1. {\"connected\":\"web\"}
                //2. VCONNECTED
                //3. {\"vid\":\"alddhh2u\",\"method\":\"unitChanged\",\"id\":\"alddgp8u\",\"changes\":{\"DimmerControl\":{\"value\":0.75}}}    
                string message = response;

                object? eventObject = null;

                // Plain substring test on the compact form, so a body with whitespace around the
                // colon is forwarded without a parsed object.
                if (response.Contains("\"method\":\"unitChanged\""))
                {
                    //unit has been changed
                    try
                    {
                        eventObject = Casambi.UnitChangedEvent.UnitChangedEvent.FromJson(response);
                    }
                    catch (Exception ex) 
                    {
                        // On a parse failure the raw text is still forwarded, prefixed with the
                        // error, and eventObject stays null.
                        message = "ERROR parsing to <UnitChangedEvent>: " + message + " -> " + ex.Message;
                    }
                }
                
                // Every frame goes to the host, including non-JSON ones. Exceptions thrown by the
                // host handler are swallowed.
                OnWebSocketMessage?.Invoke(new WebSocketMessageEventArgs() { message = message, eventObject = eventObject });
            }
            catch (Exception) { 
            }

        }

        private void _wss_OnError(object sender, WebSocketSharp.ErrorEventArgs e)
        {
            try
            {
                WebSocketSharp.WebSocket wss = (WebSocketSharp.WebSocket)sender;
                OnWebSocketError?.Invoke(new WebsocketErrorEventArgs() { error = e.Message });
            }
            catch { }

        }

        #endregion

        #region REST API Calls

        /// <summary>
        /// Function reads the network structure
        /// </summary>
        /// <param name="response">the plain json response, if something went wrong the reason is provided</param>
        /// <param name="structure">the structure containing the network systems. This parameter contains an object of type Dictionary<string, Casambi.NetworksStructure.Network> if connection.UseUserSession = false, otherwise an object of type Casambi.UserStructure.UserStructure</param>
        /// <param name="error">if something went wrong the reason is provided</param>
        /// <param name="statusCode">HTTP StatusCode response</param>
        /// <returns>true if sucessful, otherwise false</returns>
        public bool GetStructure(out string response, out object structure, out string error, out HttpStatusCode statusCode)
        {
            bool ret = false;

            // The runtime type of structure depends on this flag: UserStructure for user sessions,
            // and a dictionary keyed by network id otherwise. Callers must cast to match.
            if (Connection.UseUserSession)
            {
                ret = Functions.GetStructureUserSession(Connection, out response, out Casambi.UserStructure.UserStructure uStructure, out error, out statusCode);
                structure = uStructure;
            }
            else
            {
                ret = Functions.GetStructureNetworkSession(Connection, out response, out Dictionary<string, Casambi.NetworksStructure.Network> nStructure, out error, out statusCode);
                structure = nStructure;
            }
            return ret;
        }

        /// <summary>
        /// gets the network details
        /// </summary>
        /// <param name="networkId">the id of the network</param>
        /// <param name="response">the raw response string</param>
        /// <param name="network">the network object</param>
        /// <param name="error">error message in case something went wrong</param>
        /// <param name="statusCode">HTTP StatusCode response</param>
        /// <returns>returns true on success</returns>
        public bool GetNetworkDetails(string networkId, out string response, out Casambi.NetworkDetails.NetworkDetails network, out string error, out HttpStatusCode statusCode)
        {
            return Functions.GetNetworkDetails(networkId, this.Connection, out response, out network, out error, out statusCode);
        }

        /// <summary>
        /// Gets the network state
        /// </summary>
        /// <param name="networkId">the id of the network</param>
        /// <param name="response">the raw response string</param>
        /// <param name="network">the network state object</param>
        /// <param name="error">error message in case something went wrong</param>
        /// <param name="statusCode">HTTP StatusCode response</param>
        /// <returns>returns true on success</returns>
        public bool GetNetworkState(string networkId, out string response, out Casambi.NetworkState.NetworkState network, out string error, out HttpStatusCode statusCode)
        {
            return Functions.GetNetworkState(networkId, this.Connection, out response, out network, out error, out statusCode);
        }

        /// <summary>
        /// gets the data for an unit
        /// </summary>
        /// <param name="networkId">the network id</param>
        /// <param name="unitId">the unit id</param>
        /// <param name="response">the raw response string</param>
        /// <param name="unit">the unit state object</param>
        /// <param name="error">error message in case something went wrong</param>
        /// <param name="statusCode">HTTP StatusCode response</param>
        /// <returns>returns true on success</returns>
        public bool GetUnitDetails(string networkId, string unitId, out string response, out Casambi.UnitState.UnitState unit, out string error, out HttpStatusCode statusCode)
        {
            return Functions.GetUnitDetails(networkId, unitId, this.Connection, out response, out unit, out error, out statusCode);
        }

        /// <summary>
        /// Sets the luminaire
        /// </summary>
        /// <param name="networkId">network id</param>
        /// <param name="unitId">unit id</param>
        /// <param name="value">0..255 </param>
        /// <param name="response">server response</param>
        /// <param name="error">error in case of something went wrong</param>
        /// <param name="method">controlUnit</param>
        /// <returns>true on success, otherwise false</returns>
        public bool SetLuminaire(string networkId, string unitId, float value, out string response, out string error, string method = "\"controlUnit\"")
        {
            // Only forwards to SetDimValue; the value goes into the Dimmer control unchanged.
            return this.SetDimValue(networkId, unitId, value, out response, out error, method);
        }

        /// <summary>
        /// Sets the luminaire
        /// </summary>
        /// <param name="networkId">network id</param>
        /// <param name="unitId">unit id</param>
        /// <param name="value">0..255 </param>
        /// <param name="response">server response</param>
        /// <param name="error">error in case of something went wrong</param>
        /// <param name="method">controlUnit</param>
        /// <returns>true on success, otherwise false</returns>
        public bool SetDimValue(string networkId, string id, float value, out string response, out string error, string method = "\"controlUnit\"")
        {
            bool ret = false;
            response = error = "";
            if (WebSocket != null && WebSocket.IsAlive)
            {
                string pattern = "{\"Dimmer\":{\"value\": <VALUE>}}";
                // Uses the "f" format with en-US, so there are always two decimals and a dot,
                // whatever the thread culture. Example: 0.756 gives "0.76".
                string targetControls = pattern.Replace("<VALUE>", value.ToString("f", new System.Globalization.CultureInfo("en-US")));

                // Any id containing "[" is taken as a JSON array and sent under "ids". The id is
                // inserted raw, so a string id must carry its own quotes and method likewise, as
                // the default value does.
                string idType = id.Contains("[") ? "ids" : "id";

            
                //wire must be a number, so we have to use this replacement mechanism
                if (_networkWires.ContainsKey(networkId))
                {
                    // Example with wire 1, id 5 and value 0.5:
                    // {"wire":1,"method":"controlUnit","id":5,"targetControls":{"Dimmer":{"value":
                    // 0.50}}}.
                    string @message = "{" + $"\"wire\":{this._networkWires[networkId]}," + "\"method\":" + method + ",\"" + idType + "\":" + id + ",\"targetControls\":" + targetControls + "}";
                    OnDebug?.Invoke(new DebugEventArgs() { message = "Send Command -> " + @message, verbose = true });

                    // May block for up to InterCommandDelay ms. response is never filled here;
                    // only the return value and error carry the result.
                    ret = this.WebsocketSend(@message);
                }
                else
                {
                    error = "Wire for network " + networkId+" not found";
                }
            }
            else error = "Websocket is not open/alive";

            return ret;
        }

        /// <summary>
        /// Sets the luminaire
        /// </summary>
        /// <param name="networkId">network id</param>
        /// <param name="unitId">unit id</param>
        /// <param name="value">0..255 </param>
        /// <param name="response">server response</param>
        /// <param name="error">error in case of something went wrong</param>
        /// <param name="method">controlUnit</param>
        /// <returns>true on success, otherwise false</returns>
        public bool SetVertical(string networkId, string id, float value, out string response, out string error, string method = "\"controlUnit\"")
        {
            bool ret = false;
            response = error = "";
            if (WebSocket != null && WebSocket.IsAlive)
            {
                string pattern = "{\"Vertical\":{\"value\": <VALUE>}}";
                // Same formatting and id rules as SetDimValue, applied to the Vertical control.
                string targetControls = pattern.Replace("<VALUE>", value.ToString("f", new System.Globalization.CultureInfo("en-US")));

                string idType = id.Contains("[") ? "ids" : "id";

                //wire must be a number, so we have to use this replacement mechanism
                if (_networkWires.ContainsKey(networkId))
                {
                    string @message = "{" + $"\"wire\":{this._networkWires[networkId]}," + "\"method\":" + method + ",\"" + idType + "\":" + id + ",\"targetControls\":" + targetControls + "}";
                    OnDebug?.Invoke(new DebugEventArgs() { message = "Send Command -> " + @message, verbose = true });

                    ret = this.WebsocketSend(@message);
                }
                else
                {
                    error = "Wire for network " + networkId + " not found";
                }

            }
            else error = "Websocket is not open/alive";

            return ret;
        }

        /// <summary>
        /// Sets an unit's white
        /// </summary>
        /// <param name="networkId">network id</param>
        /// <param name="id">unit id</param>
        /// <param name="value">0..100</param>
        /// <param name="response">server response</param>
        /// <param name="error">error in case of something went wrong</param>
        /// <param name="method">controlUnit</param>
        /// <returns>true on success, otherwise false</returns>
        public bool SetWhite(string networkId, string id, float value, out string response, out string error, string method = "\"controlUnit\"")
        {
            bool ret = false;
            response = error = "";
            if (WebSocket != null && WebSocket.IsAlive)
            {
                string pattern = "{\"White\":{\"value\": <VALUE>}}";
                // Same formatting and id rules as SetDimValue, applied to the White control.
                string targetControls = pattern.Replace("<VALUE>", value.ToString("f", new System.Globalization.CultureInfo("en-US")));

                string idType = id.Contains("[") ? "ids" : "id";

                
                //wire must be a number, so we have to use this replacement mechanism
                if (_networkWires.ContainsKey(networkId))
                {
                    string @message = "{" + $"\"wire\":{this._networkWires[networkId]}," + "\"method\":" + method + ",\"" + idType + "\":" + id + ",\"targetControls\":" + targetControls + "}";
                    OnDebug?.Invoke(new DebugEventArgs() { message = "Send Command -> " + @message, verbose = true });

                    ret = this.WebsocketSend(@message);
                }
                else
                {
                    error = "Wire for network " + networkId + " not found";
                }

            }
            else error = "Websocket is not open/alive";

            return ret;
        }

        /// <summary>
        /// sets an unit's colot temperature
        /// </summary>
        /// <param name="networkId">network id</param>
        /// <param name="id">unit id</param>
        /// <param name="value">0..2700</param>
        /// <param name="response">server response</param>
        /// <param name="error">error in case of something went wrong</param>
        /// <param name="method">controlGroup</param>
        /// <returns>true on success, otherwise false</returns>
        public bool SetColorTemperature(string networkId, string id, float value, out string response, out string error, string method = "\"controlUnit\"")
        {
            bool ret = false;
            response = error = "";
            if (WebSocket != null && WebSocket.IsAlive)
            {
                // Truncated to a whole number before sending. Example: 2700.9 gives "2700".
                string strVal = Math.Floor(value).ToString();

                string pattern = "{\"ColorTemperature\":{\"value\": <VALUE>},\"Colorsource\":{\"source\":\"TW\"}}"; //TW=TemperatureWhite, RGB=TrueColor
                string targetControls = pattern.Replace("<VALUE>", strVal);

                string idType = id.Contains("[") ? "ids" : "id";

                //wire must be a number, so we have to use this replacement mechanism
                if (_networkWires.ContainsKey(networkId))
                {
                    string @message = "{" + $"\"wire\":{this._networkWires[networkId]}," + "\"method\":" + method + ",\"" + idType + "\":" + id + ",\"targetControls\":" + targetControls + "}";
                    OnDebug?.Invoke(new DebugEventArgs() { message = "Send Command -> " + @message, verbose = true });

                    ret = this.WebsocketSend(@message);
                }
                else
                {
                    error = "Wire for network " + networkId + " not found";
                }
            }
            else error = "Websocket is not open/alive";

            return ret;
        }

        /// <summary>
        /// sets an unit's color to either rgb or xy
        /// </summary>
        /// <param name="networkId">network id</param>
        /// <param name="id">unit id</param>
        /// <param name="value">0..2700</param>
        /// <param name="response">server response</param>
        /// <param name="error">error in case of something went wrong</param>
        /// <param name="method">controlGroup</param>
        /// <returns>true on success, otherwise false</returns>
        public bool SetColor(string networkId, string id, string targetControls, out string response, out string error, string method = "\"controlUnit\"")
        {
            bool ret = false;
            response = error = "";
            if (WebSocket != null && WebSocket.IsAlive)
            {
                // targetControls is caller-supplied JSON inserted verbatim, so it must be a
                // complete, valid object.
                string idType = id.Contains("[") ? "ids" : "id";

                //wire must be a number, so we have to use this replacement mechanism
                if (_networkWires.ContainsKey(networkId))
                {
                    string @message = "{" + $"\"wire\":{this._networkWires[networkId]}," + "\"method\":" + method + ",\"" + idType + "\":" + id + ",\"targetControls\":" + targetControls + "}";
                    OnDebug?.Invoke(new DebugEventArgs() { message = "Send Command -> " + @message, verbose = true });

                    ret = this.WebsocketSend(@message);
                }
                else
                {
                    error = "Wire for network " + networkId + " not found";
                }
            }
            else error = "Websocket is not open/alive";

            return ret;
        }



        /// <summary>
        /// sets a group to a certain level
        /// </summary>
        /// <param name="networkId">network ids</param>
        /// <param name="groupId">group id</param>
        /// <param name="diffLevel">0.5</param>
        /// <param name="response">response containing not much useful information, help from casambi for reference in case of trouble</param>
        /// <returns></returns>
        public bool SetGroup(string networkId, string groupId, float value, out string response, out string error)
        {
            bool ret = false;
            response = error = "";
            if (WebSocket != null && WebSocket.IsAlive)
            {
                string strVal = value.ToString("f", new System.Globalization.CultureInfo("en-US"));

                //wire must be a number, so we have to use this replacement mechanism
                if (_networkWires.ContainsKey(networkId))
                {
                    // groupId is inserted raw, and the value is sent as "level" instead of
                    // targetControls. Example: wire 2, group 7 and 0.5 give
                    // {"wire":2,"method":"controlGroup","id":7,"level":0.50}.
                    string @message = "{" + $"\"wire\":{this._networkWires[networkId]}," + "\"method\":\"controlGroup\",\"id\":" + groupId + ",\"level\":" + strVal + "}";
                    OnDebug?.Invoke(new DebugEventArgs() { message = "Send Command -> " + @message, verbose = true });

                    ret = this.WebsocketSend(@message);
                }
                else
                {
                    error = "Wire for network " + networkId + " not found";
                }
            }
            else error = "Websocket is not open/alive";

            return ret;
        }

        /// <summary>
        /// sets a scene to a certain level
        /// </summary>
        /// <param name="networkId">network ids</param>
        /// <param name="sceneId">scene id</param>
        /// <param name="value">0.5</param>
        /// <param name="response">response containing not much useful information, help from casambi for reference in case of trouble</param>
        /// <returns></returns>
        public bool SetScene(string networkId, string sceneId, float value, out string response, out string error)
        {
            bool ret = false;
            response = error = "";
            if (WebSocket != null && WebSocket.IsAlive)
            {
                string strVal = value.ToString("f", new System.Globalization.CultureInfo("en-US"));

                //wire must be a number, so we have to use this replacement mechanism
                if (_networkWires.ContainsKey(networkId))
                {
                    // Same shape as SetGroup, but with method controlScene.
                    string @message = "{" + $"\"wire\":{this._networkWires[networkId]}," + "\"method\":\"controlScene\",\"id\":" + sceneId +",\"level\":" + strVal + "}";
                    OnDebug?.Invoke(new DebugEventArgs() { message = "Send Command -> " + @message, verbose = true });

                    ret = this.WebsocketSend(@message);
                }
                else
                {
                    error = "Wire for network " + networkId + " not found";
                }
            }
            else error = "Websocket is not open/alive";

            return ret;
        }

        /// <summary>
        /// sets a network to a certain level
        /// </summary>
        /// <param name="networkId">network ids</param>
        /// <param name="diffLevel">0.5</param>
        /// <param name="response">response containing not much useful information, help from casambi for reference in case of trouble</param>
        /// <returns></returns>
        public bool SetNetwork(string networkId, float value, out string response, out string error)
        {
            bool ret = false;
            response = error = "";
            if (WebSocket != null && WebSocket.IsAlive)
            {
                string strVal = value.ToString("f", new System.Globalization.CultureInfo("en-US"));

                //wire must be a number, so we have to use this replacement mechanism
                if (_networkWires.ContainsKey(networkId))
                {
                    // No id is sent: the level applies to the whole network opened on that wire.
                    string @message = "{" + $"\"wire\":{this._networkWires[networkId]}," + "\"method\":\"controlNetwork\",\"level\":" + strVal + "}";
                    OnDebug?.Invoke(new DebugEventArgs() { message = "Send Command -> " + @message, verbose = true });

                    ret = this.WebsocketSend(@message);
                }
                else
                {
                    error = "Wire for network " + networkId + " not found";
                }
            }
            else error = "Websocket is not open/alive";

            return ret;
        }

        #endregion

        #region WebSocket calls

        /// <summary>
        /// Sends a message to the webSocket. InterCommand delay is considerde.
        /// </summary>
        /// <param name="message">the complete message including method name</param>
        /// <returns>true on success, otherwise false</returns>
        private bool WebsocketSend(string message)
        {

            bool ret = false;
            lock (WebsocketAccessLock)
            {
                // The lock serialises all senders, so the delay is enforced across threads. Inside
                // it, the loop polls every 10 ms until InterCommandDelay ms have passed since
                // LastSendTimestamp.
                try
                {
                    while (!Utils.TimeFunctions.IsTimeoutEllapsed(LastSendTimestamp, InterCommandDelay)) Thread.Sleep(10);

                    // A null socket throws here, and the catch turns that into a false result. The
                    // timestamp below is updated after failed attempts too.
                    this.WebSocket.Send(message);
                    ret = true;
                }
                catch { }

            }
            
            //save timestamp
            LastSendTimestamp = Environment.TickCount;
            return ret;
        }
        #endregion
    }
}

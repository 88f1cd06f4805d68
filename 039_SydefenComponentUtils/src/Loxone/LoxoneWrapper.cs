/*
 * Manages one connection to a home-automation server over a WebSocket. Connect opens the socket,
 * reads the server's public key over HTTP(S) and sends an RSA-wrapped AES session key, then, when
 * tokens are enabled, gets a token and can switch on binary state updates. Each request is a text
 * command sent through WebSocket_SendMessage, which registers the command name in a shared
 * dictionary and polls it until the receive handlers, running on the socket's threads, store the
 * matching reply there. Binary frames arrive as a header followed by a payload, and the remembered
 * header decides how the payload is parsed into state tables that are raised as events. Up to two
 * timers run after connecting: a keepalive that reports a disconnect when it gets no answer, and a
 * token refresh that reschedules itself from each new expiry time.
 */
using Sydefen.Definitions.General;
using Sydefen.Definitions.Loxone;
using Sydefen.Utils;
using Sydefen.Utils.NetworkAndWebClasses;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web;

namespace Sydefen.ComponentUtils.Loxone
{
    /// <summary>
    /// One instance holds one socket and one set of session keys. Its fields are shared by the
    /// caller's thread, the socket callbacks and the two timer threads, which is why the reply
    /// dictionaries and the binary frame handling are guarded by locks.
    /// </summary>
    public class LoxoneWrapper
    {
        /// <summary>
        /// Server, port, user, password, serial and the transport, TLS, cloud, token and encryption
        /// flags read by every request. It is stored as given in the constructor and never
        /// replaced.
        /// </summary>
        private Sydefen.Definitions.Loxone.ConnectionConfig _Connection;

        /// <summary>
        /// Set by OnConnect and cleared by OnDisconnect on the socket's threads, and read by
        /// WaitForConnection, WaitForResponse and WebSocket_SendMessage on other threads. Being
        /// volatile makes each write visible to those polling loops.
        /// </summary>
        private volatile bool _WebsocketConnected = false;
        private WebSocketWrapper _ws = null;
        /// <summary>
        /// Tick count of the last keepalive answer. It is set when the socket opens and again on
        /// each keepalive header handled in OnBinaryMessage.
        /// </summary>
        private int _LastKeepAliveResponseTimestamp = 0;          
        /// <summary>
        /// Both timers are created, replaced and disposed only through their Start and Stop
        /// helpers, so a null field means that timer is not running.
        /// </summary>
        private System.Timers.Timer _refreshTokenTimer = null;
        private System.Timers.Timer _keepAliveTimer = null;

        /// <summary>
        /// Holds the server public key, the AES key and IV in hex and binary form, the salts from
        /// the server and the current session token. The AES pair generated in Connect is the one
        /// EncryptCommand and OnTextMessage use, so it has to stay the same for the whole session.
        /// </summary>
        private SecurityData _SecurityInfo = new SecurityData();
        /// <summary>
        /// Milliseconds that WaitForConnection waits for OnConnect when the asynchronous connect
        /// path is used.
        /// </summary>
        private int _ConnectTimeout = 5000;
        /// <summary>
        /// Passed unchanged as the permission segment of the getjwt command in Request_GetToken.
        /// </summary>
        private int _Permission = 4;
       
        /// <summary>
        /// _CommandLock guards both dictionaries below. A pending request is an entry keyed by its
        /// command name whose value stays empty until a reply arrives. The receive handlers only
        /// fill keys that already exist, so a reply nobody is waiting for is dropped.
        /// _CommandTimestamps records the tick count at which each awaited command was sent and is
        /// cleared together with its reply entry.
        /// </summary>
        private object _CommandLock = new object();
        private Dictionary<string, int> _CommandTimestamps = new Dictionary<string, int>();
        private Dictionary<string, string> _CommandsAndResponses = new Dictionary<string, string>();
        /// <summary>
        /// HeaderLock serialises OnBinaryMessage, so a header frame and the payload that follows it
        /// are handled as a pair through LastHeader. websocketLock is held for the whole
        /// send-and-wait in WebSocket_SendMessage, so at most one command is in flight at a time.
        /// Other senders, the timers included, block until it finishes.
        /// </summary>
        private object HeaderLock = new object();
        private object websocketLock = new object();
        /// <summary>
        /// Header from the most recent binary frame that parsed as a header. A later binary frame
        /// that does not parse as a header is read as the payload this header announced.
        /// </summary>
        private volatile MessageHeader LastHeader = null;

        /// <summary>
        /// Period of the keepalive timer. Each tick sends keepalive and waits up to the configured
        /// response timeout for the answer.
        /// </summary>
        private int _KeepAliveIntervalSeconds = 60;

        /// <summary>
        /// Domain used to build the cloud DNS lookup address in Request_GetIpInfo. It starts at the
        /// default domain.
        /// </summary>
        private string DataCentre = "loxonecloud.com";

        /// <summary>
        /// Events are raised on whichever socket or timer thread produced them. The state-table
        /// events fire while HeaderLock is held, so a handler that blocks delays every later binary
        /// frame.
        /// </summary>
        public event LoxoneConnectionChangedDelegate OnConnectionChanged;
        public event LoxoneWebsocketTextMessageDelegate OnLoxoneWebsocketTextMessage;
        public event LoxoneDebugDelegate OnDebugMessage;
        public event LoxoneValueStatesReceivedDelegate OnValueStates;
        public event LoxoneTextStatesReceivedDelegate OnTextStates;
        public event LoxoneDayTimersReceivedDelegate OnDayTimers;
        public event LoxoneWeatherInfosReceivedDelegate OnWeatherInfos;

        public LoxoneWrapper(ConnectionConfig connection)
        {
            _Connection = connection;
        }

        /// <summary>
        /// Does nothing when no debug handler is attached. Otherwise the handler runs synchronously
        /// on the calling thread.
        /// </summary>
        private void SendDebugEvent(string message)
        {
            if (OnDebugMessage != null)
            {
                LoxoneDebugEventArgs args = new LoxoneDebugEventArgs();
                args.message = message;
                OnDebugMessage.Invoke(args);
            }
        }

        /// <summary>
        /// Runs the connection steps in order and skips the rest after the first failure, leaving
        /// that step's message in error. The steps are: open the socket, read the public key,
        /// generate and exchange the session key, pause, and then, when tokens are enabled, get a
        /// token, schedule its refresh and optionally enable binary status updates. Status updates
        /// are requested only inside the token branch, so with UseTokens off they are not enabled.
        /// </summary>
        public bool Connect(int tokenRefreshIntervallMinutes, bool enableStateUpdates, out GetTokenResponseRoot tokenInfo, bool useWebsocketSharp, out string info, out string lastResponse, out string error, bool enableKeepAlive = true, bool localFallback = true )
        {
            bool successfull = false;

            lastResponse = "";
            tokenInfo = null;
            error = "";
            info = "";

            // Only the WebSocket transport is implemented. Any other setting throws before
            // anything is sent.
            if (_Connection.UseWebsocket)
            {
                successfull = WebsocketConnect(useWebsocketSharp, out info, out error, enableKeepAlive, localFallback);
            }
            else
            {
                throw new NotImplementedException();
            }

            // Adds the server host to the web request helper's whitelist whether or not the socket
            // opened. This happens before the public-key request, which goes through that helper.
            Sydefen.Utils.NetworkAndWebClasses.WebRequests.AddHostToWhiteList(_Connection.Server);

            if (successfull)
            {
                // The public key is read over HTTP(S) through GetUrl, not over the socket. The
                // socket still has to be open first, because the key exchange that follows is sent
                // through it.
                successfull = Request_GetPublicKey(out string publicKey, out lastResponse, out error);
                if (successfull)
                {
                    // Strips the PEM begin and end markers, so only the base64 body is stored for
                    // the RSA encryption in GenerateSessionKey.
                    publicKey = publicKey.Replace("-----BEGIN CERTIFICATE-----", "").Replace("-----END CERTIFICATE-----", "");
                    _SecurityInfo.ServerPublicKey = publicKey;
                }
                else
                {
                    error = $"Error reading public key: {error}";
                }

                if (successfull)
                {
                    // Creates the AES key and IV and RSA-encrypts them with the public key just
                    // stored. The same AES pair later encrypts commands and decrypts replies.
                    successfull = GenerateSessionKey(out _SecurityInfo.SessionKey, out error);
                    if (!successfull) { error = $"Error generating session key: {error}"; }
                }

                if (successfull)
                {
                    // Sent unencrypted, because the AES key it carries is what every later
                    // encrypted command depends on.
                    successfull = Request_ExchangeSessionKey(_SecurityInfo.SessionKey, out lastResponse, out error);
                    if (!successfull) { error = $"Error exchanging session key: {error}"; }
                }
            }

            // Waits half a second before the token request. The pause happens on every call, even
            // after an earlier step failed.
            System.Threading.Thread.Sleep(500);

            if (successfull && _Connection.UseTokens)
            {
                successfull = AquireToken(out tokenInfo, out lastResponse, out error);
                if (!successfull) { error = $"Error requesting token: {error}"; }


                if (successfull)
                {
                    // ValidUntil counts seconds from the fixed base date used throughout this
                    // class, so this is the number of seconds left on the token. Example: a token
                    // valid for 3600 more seconds gives 3600, and the refresh timer fires 60
                    // seconds earlier, at 3540 s. If 60 seconds or less remain, no refresh timer
                    // is started.
                    int timespan = (int)(new DateTime(2009, 1, 1, 0, 0, 0).AddSeconds(tokenInfo.Response.Value.ValidUntil) - DateTime.Now).TotalSeconds;
                    StartTokenRefreshTimer(timespan-60);

                    if (enableStateUpdates)
                    {
                        successfull = Request_EnableStatusUpdates(out error);
                        if (!successfull) { error = $"Error enabling status updats: {error}"; }
                    }
                }
            }
   
            return successfull;
        }

        /// <summary>
        /// Stops both timers before closing the socket, so neither a token refresh nor a keepalive
        /// fires against a socket that is being torn down. The socket object itself stays in _ws.
        /// </summary>
        public void Close()
        {      
           
            StopTokenRefreshTimer();
            StopKeepAliveTimer();
            if (_Connection.UseWebsocket)
            {               
                WebsocketClose();
            }
        }

        /// <summary>
        /// Replaces any running refresh timer; a zero or negative interval only stops the old one.
        /// The timer keeps its default auto-reset. If a refresh fails, it fires again after the
        /// same interval, while a successful refresh replaces it with a timer based on the new
        /// expiry.
        /// </summary>
        private void StartTokenRefreshTimer(int intervallSeconds)
        {
            if (_refreshTokenTimer != null) { StopTokenRefreshTimer(); }
            if (intervallSeconds > 0)
            {
                _refreshTokenTimer = new System.Timers.Timer();
                // Interval is in milliseconds. An interval above about 24.8 days (int.MaxValue /
                // 1000 seconds) is capped at int.MaxValue milliseconds, the timer's upper limit.
                _refreshTokenTimer.Interval = Math.Min(1000.0 * intervallSeconds, int.MaxValue);
                _refreshTokenTimer.Elapsed += _refreshTokenTimer_Elapsed;
                _refreshTokenTimer.Start();
            }
        }

        /// <summary>
        /// Unhooks the handler before stopping and disposing the timer, then nulls the field so the
        /// Start helper can tell that no timer is running.
        /// </summary>
        private void StopTokenRefreshTimer()
        {
            if (_refreshTokenTimer != null)
            {
                _refreshTokenTimer.Elapsed -= _refreshTokenTimer_Elapsed;
                _refreshTokenTimer.Stop();
                _refreshTokenTimer.Dispose();
                _refreshTokenTimer = null;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. On success, RefreshToken reschedules the refresh, which
        /// disposes the very timer raising this event and creates a new one. The outcome is
        /// reported only through the debug event.
        /// </summary>
        private void _refreshTokenTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            string response = "";
            GetTokenResponseRoot tokenInfo = null;
            string error = "";


            if (RefreshToken(out tokenInfo, out response, out error))
            {
                DateTime validUntil = new DateTime(2009, 1, 1, 0, 0, 0).AddSeconds(tokenInfo.Response.Value.ValidUntil);
                SendDebugEvent($"Token Refresh succeed. Valid until {validUntil.ToLongDateString()} {validUntil.ToLongTimeString()}");
            }
            else
            {
                SendDebugEvent($"Error refreshing token: {error} / response was :{response}");
            }
        }

        /// <summary>
        /// Uses the same replace-then-start pattern as the refresh timer. With the 60 seconds
        /// passed by WebsocketConnect, the interval is 60000 ms and repeats until the timer is
        /// stopped.
        /// </summary>
        private void StartKeepAliveTimer(int intervallSeconds)
        {
            if (_keepAliveTimer != null) { StopKeepAliveTimer(); }
            if (intervallSeconds > 0)
            {
                _keepAliveTimer = new System.Timers.Timer();
                _keepAliveTimer.Interval = 1000 * intervallSeconds;
                _keepAliveTimer.Elapsed += _keepAliveTimer_Elapsed;
                _keepAliveTimer.Start();
            }
        }

        private void StopKeepAliveTimer()
        {
            if (_keepAliveTimer != null)
            {
                _keepAliveTimer.Elapsed -= _keepAliveTimer_Elapsed;
                _keepAliveTimer.Stop();
                _keepAliveTimer.Dispose();
                _keepAliveTimer = null;
            }
        }

        

        /// <summary>
        /// A keepalive that cannot be sent, or is not answered within the response timeout, is
        /// treated as a lost connection. The connected flag is cleared and OnConnectionChanged
        /// reports false.
        /// </summary>
        private void _keepAliveTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (!Request_KeepAlive())
            {
                OnDisconnect(null);
            }
        }

        private bool WebsocketConnect(bool useWebsocketSharp, out string info, out string error, bool startKeepAlive = true, bool localFallback = true)
        {
            bool successfull = false;
            
            info = "Websocket not open";
            error = "";

            // Milliseconds since the Unix epoch, taken from the local clock and floored below to a
            // whole number for the _ query value.
            TimeSpan ts = DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0);
            string connectionString = $"ws://{_Connection.Server}:{_Connection.Port}";
            if (_Connection.UseTls)
            {
                if (_Connection.CloudConnection)
                {
                  

                    // The cloud DNS name already carries its port, so no port is appended in this
                    // branch.
                    bool gotDns = GetCloudDnsName(out string dns, out string statusInfo);
                    if(gotDns)
                    {
                        connectionString = $"wss://{dns}";
                    }
                    else
                    {
                        if (localFallback)
                        {
                            info = $"Error requesting cloudDns name. Fallback to local connection ({statusInfo})";
                            connectionString = $"wss://{_Connection.Server}:{_Connection.Port}";
                        }
                        else
                        {
                            // Without a fallback, the lookup failure is reported in both info and
                            // error, and no socket is created.
                            error = info = $"Error requesting cloudDns name ({statusInfo})";
                            return false;
                        }
                    }
                    

                }
                else
                {
                    connectionString = $"wss://{_Connection.Server}:{_Connection.Port}";
                }
            }
            connectionString += $"/ws/rfc6455?_={Math.Floor(ts.TotalMilliseconds)}";

            
            try
            {
                 // The last argument is true only for non-cloud connections. The callbacks are
                 // attached before connecting, so the OnConnect that ends WaitForConnection is not
                 // missed.
                 _ws = WebSocketWrapper.Create(connectionString, "remotecontrol", useWebsocketSharp, !_Connection.CloudConnection);
                _ws.OnConnect(OnConnect);
                _ws.OnDisconnect(OnDisconnect);
               
                _ws.OnTextMessage(OnTextMessage);
                _ws.OnBinaryMessage(OnBinaryMessage);
                
                // The synchronous path counts as connected as soon as Connect returns without
                // throwing. The asynchronous path starts ConnectAsync on a pool thread and waits
                // up to _ConnectTimeout for OnConnect to set the flag.
                if(useWebsocketSharp)
                {
                    _ws.Connect();
                    successfull = true;
                }
                else
                {
                    WebsocketConnectAsync();
                    successfull = WaitForConnection(_ConnectTimeout);
                }

                // On success with keepalive enabled, the keepalive timestamp starts from now and
                // the timer is started. In every other case, error takes the wrapper's Error text.
                if (successfull & startKeepAlive)
                {
                    _LastKeepAliveResponseTimestamp = System.Environment.TickCount;
                    StartKeepAliveTimer(_KeepAliveIntervalSeconds);
                }
                else
                {
                    error = _ws.Error;
                }
            }
            catch(Exception ex)
            {
                error = ex.Message;
            }

            if (successfull)
            {
                info = "Websocket open";
            }
            else
            {
                info = "Websocket not open";
            }

            return successfull;
        }

        /// <summary>
        /// Does nothing before the first connect. The _ws field is not cleared afterwards.
        /// </summary>
        private void WebsocketClose()
        {
            if (_ws != null)
            {
                _ws.Close();
            }
        }

        /// <summary>
        /// The connect runs on a pool thread without being awaited by the caller. Its completion is
        /// seen only when OnConnect sets the flag that WaitForConnection polls.
        /// </summary>
        private async void WebsocketConnectAsync()
        {
            await Task.Run(() =>
            {
                _ws.ConnectAsync();
            });
        }

        /// <summary>
        /// Polls the volatile flag in a loop with no sleep, until OnConnect sets it or
        /// connectTimeout milliseconds pass. It then returns the flag itself, so a connect that
        /// lands right at the deadline still counts.
        /// </summary>
        private bool WaitForConnection(int connectTimeout)
        {
            int start = System.Environment.TickCount;
            while (!_WebsocketConnected && !Sydefen.Utils.TimeFunctions.IsTimeoutEllapsed(start, connectTimeout))
            {

            }

            return _WebsocketConnected;
        }

        /// <summary>
        /// Checks the reply slot for controlCommand every 100 ms. A non-empty value is the reply:
        /// it is returned, and both dictionary entries are removed. A missing entry ends the wait
        /// at once with false. The do-while checks at least once, and the loop also ends early when
        /// the socket is reported disconnected. Example: with a 3000 ms timeout and no reply, about
        /// 30 checks run before false is returned.
        /// </summary>
        private bool WaitForResponse(string controlCommand, out string response, int responseTimeout)
        {
            bool success = false;
            response = "";
            int start = Environment.TickCount;
            do
            {
                lock (_CommandLock)
                {
                    try
                    {
                        if(!_CommandsAndResponses.ContainsKey(controlCommand))
                        {
                            if (_CommandTimestamps.ContainsKey(controlCommand))
                            {
                                _CommandTimestamps.Remove(controlCommand);
                            }
                            success = false;
                            break;
                        }
                        if (!string.IsNullOrEmpty(_CommandsAndResponses[controlCommand]))
                        {
                            response = _CommandsAndResponses[controlCommand];
                            success = true;

                            _CommandsAndResponses.Remove(controlCommand);
                            if (_CommandTimestamps.ContainsKey(controlCommand))
                            {
                                _CommandTimestamps.Remove(controlCommand);
                            }
                            break;
                        }
                    }
                    catch { }
                }

                System.Threading.Thread.Sleep(100);
            }
            while (_WebsocketConnected && !Sydefen.Utils.TimeFunctions.IsTimeoutEllapsed(start, responseTimeout));

            return success;
        }

        /// <summary>
        /// Called by the socket wrapper when the connection opens. The flag is set before the
        /// event, so handlers and WaitForConnection already see it as true. Exceptions from event
        /// handlers are swallowed.
        /// </summary>
        private void OnConnect(WebSocketWrapper obj)
        {
            _WebsocketConnected = true;
            try
            {
                Console.WriteLine("WS CONNECTED");
                OnConnectionChanged?.Invoke(new LoxoneConnectionChangedEventArgs() { connected = true });
            }
            catch { }
        }
        /// <summary>
        /// Also called by the keepalive timer, with null, when a keepalive goes unanswered.
        /// Clearing the flag ends pending WaitForResponse loops and makes new sends fail with the
        /// "not initialized or closed" error.
        /// </summary>
        private void OnDisconnect(WebSocketWrapper obj)
        {
            _WebsocketConnected = false;

            try
            {
                Console.WriteLine("WS DISCONNECTED");
                OnConnectionChanged?.Invoke(new LoxoneConnectionChangedEventArgs() { connected = false });
            }
            catch { }
        }

       
        
        /// <summary>
        /// Binary frames come in pairs. A frame that parses as MessageHeader is stored in
        /// LastHeader, and the next frame that does not parse as a header is read as the payload
        /// that header announced. A keepalive answer is a header on its own: it updates the
        /// keepalive timestamp and fills the keepalive slot. Any exception is swallowed, so a
        /// malformed payload is dropped without notice.
        /// </summary>
        private void OnBinaryMessage(byte[] message, WebSocketWrapper obj)
        {
            lock (HeaderLock)
            {
                try
                {
                    if (MessageHeader.ParseHeader(message, out MessageHeader recievedHeader))
                    {
                        LastHeader = recievedHeader;

                        if (LastHeader.MessageIdentifier.MessageIdentifier == MessageHeader.Identifier.MessageIdentifiers.KeepAliveResponse)
                        {
                            _LastKeepAliveResponseTimestamp = System.Environment.TickCount;

                            lock (_CommandLock)
                            {
                                try
                                {

                                    // The keepalive slot is filled only when a keepalive request
                                    // is waiting. The stored text just has to be non-empty for
                                    // WaitForResponse to succeed.
                                    if (_CommandsAndResponses.ContainsKey("keepalive"))
                                    {
                                        _CommandsAndResponses["keepalive"] = "keepalive";
                                    }
                                }
                                catch { }
                            }
                        }                       
                    }
                    else if(LastHeader != null && LastHeader != null)
                    {
                        // Text, file, out-of-service and keepalive payloads are ignored here. Only
                        // the four state tables and unknown identifiers are acted on.
                        switch (LastHeader.MessageIdentifier.MessageIdentifier)
                        {
                            case MessageHeader.Identifier.MessageIdentifiers.TextMessage:
                                break;

                            case MessageHeader.Identifier.MessageIdentifiers.BinaryFile:
                                
                                break;

                            case MessageHeader.Identifier.MessageIdentifiers.OutOfServiceIndicator:
                                break;

                            case MessageHeader.Identifier.MessageIdentifiers.KeepAliveResponse:
                                break;

                            case MessageHeader.Identifier.MessageIdentifiers.EventTableOfDaytimerStates:
                                // Day timer records have variable length. Each pass copies the
                                // bytes from offset to the end, lets DayTimer.Parse read one
                                // record and report its size, then advances by that size. Example:
                                // a 100-byte payload holding records of 40 and 60 bytes parses at
                                // offsets 0 and 40 and stops at 100. A failed parse ends the loop,
                                // keeping the records read so far.
                                long offset = 0;
                                List<DayTimer> states = new List<DayTimer>();
                                do
                                {
                                    byte[] buffer = new byte[message.Length - offset];
                                    System.Array.Copy(message, offset, buffer, 0, message.Length - offset);
                                    if(DayTimer.Parse(buffer, out DayTimer state, out int size))
                                    {
                                        states.Add(state);
                                        offset += size;
                                    }
                                    else { break; }

                                } while (offset < message.Length);

                                if(OnDayTimers != null)
                                {
                                    LoxoneDayTimersReceivedEventArgs args = new LoxoneDayTimersReceivedEventArgs();
                                    args.dayTimers = states;
                                    OnDayTimers(args);
                                }
                                break;

                            // Text states use the same variable-length walk, with Parse reporting
                            // the size as a long.
                            case MessageHeader.Identifier.MessageIdentifiers.EventTableOfTextStates:
                                offset = 0;
                                List<TextState> textStates = new List<TextState>();
                                do
                                {
                                    byte[] buffer = new byte[message.Length - offset];
                                    System.Array.Copy(message, offset, buffer, 0, message.Length - offset);
                                    if (TextState.Parse(buffer, out TextState state, out long size) )
                                    {
                                        textStates.Add(state);
                                        offset += size;
                                    }
                                    else { break; }

                                } while (offset < message.Length);


                                if (OnTextStates != null)
                                {
                                    LoxoneTextStatesReceivedEventArgs args = new LoxoneTextStatesReceivedEventArgs();
                                    args.states = textStates;
                                    OnTextStates(args);
                                }
                                break;

                            case MessageHeader.Identifier.MessageIdentifiers.EventTableOfValueStates:
                                // Value states are fixed 24-byte records. A payload whose length
                                // is not a multiple of 24 is dropped whole, without an event.
                                // Example: 240 bytes gives 10 records, while 250 bytes leaves a
                                // remainder of 10 and is ignored.
                                if (message.Length % 24 != 0) { break; }

                                int count = message.Length / 24;

                                List<ValueState> valueStates = new List<ValueState>();
                                for (int i = 0; i < count; i++)
                                {
                                    byte[] valueData = new byte[24];
                                    System.Array.Copy(message, i * 24, valueData, 0, 24);
                                    // A record that fails to parse is skipped, and the remaining
                                    // records are still read and passed on.
                                    if(ValueState.Parse(valueData, out ValueState valueState) )
                                    {
                                        valueStates.Add(valueState);
                                    }
                                    
                                }

                                if(OnValueStates != null)
                                {
                                    LoxoneValueStatesReceivedEventArgs args = new LoxoneValueStatesReceivedEventArgs();
                                    args.states = valueStates;
                                    OnValueStates(args);
                                }

                                break;

                            // Weather infos use the same variable-length walk as day timers.
                            case MessageHeader.Identifier.MessageIdentifiers.EventTableOfWeatherStates:
                                offset = 0;
                                List<WeatherInfo> weatherInfos = new List<WeatherInfo>();
                                do
                                {
                                    byte[] buffer = new byte[message.Length - offset];
                                    System.Array.Copy(message, offset, buffer, 0, message.Length - offset);
                                    if (WeatherInfo.Parse(buffer, out WeatherInfo info, out int size))
                                    {
                                        weatherInfos.Add(info);
                                        offset += size;
                                    }
                                    else { break; }

                                } while (offset < message.Length);

                                if (OnWeatherInfos != null)
                                {
                                    LoxoneWeatherInfosReceivedEventArgs args = new LoxoneWeatherInfosReceivedEventArgs();
                                    args.weatherInfos = weatherInfos;
                                    OnWeatherInfos(args);
                                }
                                break;

                            case MessageHeader.Identifier.MessageIdentifiers.Unknown:
                                // Unknown identifiers are reported with the identifier byte and
                                // the payload as lower-case hex from ByteArrayToString.
                                SendDebugEvent($"Message for an unknown identifier is received. Id={LastHeader.MessageIdentifier.IdentifierByte.ToString()} -> message: {ByteArrayToString(message)}");
                                break;

                        }
                    }


                }
                catch (Exception ex)
                {

                }
            }

        }

        /// <summary>
        /// Routes each text frame, by its shape, to the request waiting for it. XML goes to the
        /// svgImage slot, JSON starting with lastModified goes to the structure file slot, and JSON
        /// starting with Statisticfiles goes to the statistics slot. Other JSON is parsed as a
        /// common response whose Control field names the slot. Non-JSON text is decrypted with the
        /// session AES key when encryption is on and then parsed the same way. The frame is then
        /// raised through OnLoxoneWebsocketTextMessage in its final, possibly decrypted and
        /// rewritten, form.
        /// </summary>
        private void OnTextMessage(string message, WebSocketWrapper obj)
        {          
            try
            {
                Console.WriteLine($"LOXONE RESPONSE: {message}");
                string control = "";
                CommonResponseRoot responseObjectCommon = null;


                // The XML check only looks at the first and last characters after trimming.
                // Because the slot name is fixed, any XML frame fills whichever svg request is
                // pending.
                if(message.TrimStart().StartsWith("<?xml") && message.TrimEnd().EndsWith(">"))
                {
                    lock (_CommandLock)
                    {
                        try
                        {

                            if (_CommandsAndResponses.ContainsKey("svgImage"))
                            {
                                _CommandsAndResponses["svgImage"] = message;
                            }
                        }
                        catch { }
                    }
                }

                if (message.TrimStart().StartsWith("{") && message.TrimEnd().EndsWith("}"))
                {
                    // These two large JSON replies are stored whole under fixed keys and are not
                    // parsed as common responses, so their Control field is not consulted.
                    if(message.TrimStart().StartsWith("{\"lastModified"))
                    {
                        lock (_CommandLock)
                        {
                            try
                            {

                                if (_CommandsAndResponses.ContainsKey("data/LoxAPP3.json"))
                                {
                                    _CommandsAndResponses["data/LoxAPP3.json"] = message;
                                }
                            }
                            catch { }
                        }
                    }
                    else if (message.TrimStart().StartsWith("{\"Statisticfiles"))
                    {
                        lock (_CommandLock)
                        {
                            try
                            {

                                if (_CommandsAndResponses.ContainsKey("statistics.json"))
                                {
                                    _CommandsAndResponses["statistics.json"] = message;
                                }
                            }
                            catch { }
                        }
                    }
                    else
                    {
                        // Every occurrence of Code becomes code before parsing, values included,
                        // and this rewritten text is what gets stored and raised.
                        message = message.Replace("Code", "code");                   
                   
                        responseObjectCommon = (CommonResponseRoot)Tools.GetResponseObject(typeof(CommonResponseRoot), message);
                    }
                }
                else
                {
                    if(_Connection.EncryptCommunication)
                    {
                        if(EncryptionSupport.DecryptMessage(_SecurityInfo.AesKey, _SecurityInfo.AesIv, message, out message, out string decryptionError ))
                        {
                            // Zero characters are removed from the decrypted text before it is
                            // parsed, stored and raised.
                            message = message.Replace("\0", "");
                            message = message.Replace("Code", "code");
                            Console.WriteLine("LOXONE RESPONSE (decrypted): " + message);

                            responseObjectCommon = (CommonResponseRoot)Tools.GetResponseObject(typeof(CommonResponseRoot), message);

                        }
                    }
                    else
                    {
                        OnDebugMessage?.Invoke(new LoxoneDebugEventArgs() { message = "Unhandled Message: " + message });
                    }                   
                }

                if (responseObjectCommon != null)
                {
                    control = responseObjectCommon.Response.Control;
                    lock (_CommandLock)
                    {
                        try
                        {
                            // A reply echoes its command in Control. When that echo lacks the
                            // leading j, for example dev/sps/io/x/on for a request registered as
                            // jdev/sps/io/x/on, the j is added back to find the waiting slot. A
                            // reply with no matching slot is dropped.
                            if(_CommandsAndResponses.ContainsKey(control))
                            {
                                _CommandsAndResponses[control] = message;
                            }
                            else if (control.StartsWith("dev"))
                            {
                                control = "j" + control;
                                if(_CommandsAndResponses.ContainsKey(control))
                                {
                                    _CommandsAndResponses[control] = message;
                                }
                            }
                        }
                        catch { }
                    }   

                }

                OnLoxoneWebsocketTextMessage?.Invoke(new LoxoneWebsocketTextMessageEventArgs() { DirectionSend = false, message = message });
            }
            catch { }
        }

        /// <summary>
        /// Fills the AES key and IV fields of _SecurityInfo in both hex and binary form. It then
        /// RSA-encrypts the text hexkey:hexiv with the server public key, giving the session key
        /// for the key exchange.
        /// </summary>
        private bool GenerateSessionKey(out string sessionKey, out string error)
        {
            EncryptionSupport.GenerateAesKey(out _SecurityInfo.AesKeyHex, out _SecurityInfo.AesIvHex, out _SecurityInfo.AesKey, out _SecurityInfo.AesIv);

            return EncryptionSupport.RsaEncrypt(_SecurityInfo.ServerPublicKey, _SecurityInfo.AesKeyHex + ":" + _SecurityInfo.AesIvHex, out sessionKey, out error);
        }

        /// <summary>
        /// Turns a plain command into an encrypted one. The command is prefixed with
        /// salt/&lt;salt&gt;/, AES-encrypted with the session key and IV, URL-encoded and wrapped
        /// as jdev/sys/fenc/&lt;cipher&gt;. Example: jdev/sps/io/x/on is sent as jdev/sys/fenc/
        /// followed by the encoded cipher of salt/&lt;salt&gt;/jdev/sps/io/x/on.
        /// </summary>
        private bool EncryptCommand(ref string command, out string error)
        {
            error = "";
            command = $"salt/" + _SecurityInfo.Salt + "/" + command;
            bool encrypted = EncryptionSupport.EncryptMessage(_SecurityInfo.AesKey, _SecurityInfo.AesIv, command, out command, out error);
            if(encrypted)
            {
                command = HttpUtility.UrlEncode(command);
                command = "jdev/sys/fenc/" + command;
            }

            return encrypted;
        }

        
        /// <summary>
        /// Gets a token in two steps. getkey2 returns the user key, the user salt and the hash
        /// algorithm, which are written into _SecurityInfo because Request_GetToken reads them from
        /// there; getjwt then returns the token. On success the token becomes the session token,
        /// and its Key replaces the stored user key.
        /// </summary>
        private bool AquireToken(out GetTokenResponseRoot tokenInfo, out string response, out string error)
        {
            bool success = false;
            response = "";
            error = "";
            tokenInfo = null;

            success = Request_GetSalt(out _SecurityInfo.UserKeyOrOneTimeSaltFromServer, out _SecurityInfo.UserSaltFromServer, out Sydefen.Definitions.Loxone.Hashalgo hashAlgoToUse, out response, out error);
            if(success)
            {
                success = Request_GetToken(hashAlgoToUse, out tokenInfo, out response, out error);
                if(success)
                {
                    _SecurityInfo.SessionToken = tokenInfo.Response.Value;
                    _SecurityInfo.UserKeyOrOneTimeSaltFromServer = tokenInfo.Response.Value.Key;

                    DateTime validUntil = new DateTime(2009, 1, 1, 0, 0, 0).AddSeconds(tokenInfo.Response.Value.ValidUntil);
                    SendDebugEvent($"Token succeessfully aquired. Valid until {validUntil.ToLongDateString()} {validUntil.ToLongTimeString()}");
                }
            }

            return success;
        }

        /// <summary>
        /// getkey fetches a fresh one-time key, and refreshjwt proves possession of the current
        /// token with it. The reply's expiry, unsecure-password flag and, if present, new token
        /// text are copied into the existing session token. The refresh timer is then rescheduled
        /// 60 seconds before the new expiry. Both raw replies go out as one debug message, whether
        /// or not the refresh worked.
        /// </summary>
        private bool RefreshToken(out GetTokenResponseRoot tokenInfo, out string response, out string error)
        {
            bool success = false;
            response = "";
            error = "";
            tokenInfo = null;

            success = Request_GetKey(out string keyOneTimeSalt, out response, out error);

            string debug = $"\r\nGetOneTimeKeyResponse={response}\r\n";

            if (success)
            {                
                success = Request_RefreshToken(keyOneTimeSalt, out tokenInfo, out response, out error);

                debug += $"RefreshTokenResponse={response}";

                if (success)
                {
                    if (!string.IsNullOrEmpty(tokenInfo.Response.Value.Token))
                    {
                        // An empty token text in the reply keeps the current token, and only the
                        // expiry and flag are updated.
                        _SecurityInfo.SessionToken.Token = tokenInfo.Response.Value.Token; 
                    }
                    _SecurityInfo.SessionToken.ValidUntil = tokenInfo.Response.Value.ValidUntil;
                    _SecurityInfo.SessionToken.UnsecurePass = tokenInfo.Response.Value.UnsecurePass;

                    int timespan = (int)(new DateTime(2009, 1, 1, 0, 0, 0).AddSeconds(tokenInfo.Response.Value.ValidUntil) - DateTime.Now).TotalSeconds;
                    StartTokenRefreshTimer(timespan - 60);
                }
            }

            OnDebugMessage?.Invoke(new LoxoneDebugEventArgs() { message = debug});

            return success;
        }

        /// <summary>
        /// Uses the same request sequence and token update as RefreshToken, but without
        /// rescheduling the timer or sending the debug text.
        /// </summary>
        private bool InvalidateToken(out GetTokenResponseRoot tokenInfo, out string response, out string error)
        {
            bool success = false;
            response = "";
            error = "";
            tokenInfo = null;

            success = Request_GetKey(out string keyOneTimeSalt, out response, out error);

            if (success)
            {               
                success = Request_RefreshToken(keyOneTimeSalt, out tokenInfo, out response, out error);

                if (success)
                {
                    if (!string.IsNullOrEmpty(tokenInfo.Response.Value.Token))
                    {
                        _SecurityInfo.SessionToken.Token = tokenInfo.Response.Value.Token;
                    }
                    _SecurityInfo.SessionToken.ValidUntil = tokenInfo.Response.Value.ValidUntil;
                    _SecurityInfo.SessionToken.UnsecurePass = tokenInfo.Response.Value.UnsecurePass;                   
                }
            }

            return success;
        }

        /// <summary>
        /// Sends one text command. When waitForResponse is set, it blocks until the reply lands in
        /// the slot named commandName (the command itself unless given) or timeout milliseconds
        /// pass. The plain command is raised through OnLoxoneWebsocketTextMessage before any
        /// encryption. An encryption failure returns before the socket is touched.
        /// </summary>
        private bool WebSocket_SendMessage(string command, bool encryptCommand, bool waitForResponse, int timeout, out string response, out string error, string commandName = null)
        {
            bool success = false;
            response = "";
            error = "";

            if(string.IsNullOrEmpty(commandName))
            {
                commandName = command;
            }

            Console.WriteLine("LOXONE MESSAGE: " + command);
            OnLoxoneWebsocketTextMessage?.Invoke(new LoxoneWebsocketTextMessageEventArgs() { DirectionSend = true, message = command });

            string commandToSend = command;

            if(encryptCommand)
            {
                if(!EncryptCommand(ref commandToSend, out error))
                {
                    error = $"Error encrypting command: {error}";                    
                    return false;
                }
                Console.WriteLine("LOXONE MESSAGE (encrypted): " + commandToSend);
            }


            // The reply slot is registered before sending, so a reply arriving on the receive
            // thread right after SendMessage finds it; OnTextMessage would drop a reply whose slot
            // did not exist yet. Registering an existing name again resets its value to empty, so
            // an earlier reply is not taken for the new one.
            lock (websocketLock)
            {
                try
                {
                    if (_WebsocketConnected && _ws != null)
                    {
                        if (waitForResponse)
                        {
                            lock (_CommandLock)
                            {
                                try
                                {

                                    if (!_CommandsAndResponses.ContainsKey(commandName))
                                    {
                                        _CommandsAndResponses.Add(commandName, "");
                                    }
                                    else
                                    {
                                        _CommandsAndResponses[commandName] = "";
                                    }

                                    if (!_CommandTimestamps.ContainsKey(commandName))
                                    {
                                        _CommandTimestamps.Add(commandName, Environment.TickCount);
                                    }
                                    else
                                    {
                                        _CommandTimestamps[commandName] = Environment.TickCount;
                                    }
                                }
                                catch { }
                            }
                        }

                        _ws.SendMessage(commandToSend);

                        success = true;

                        // Without waiting for a reply, success only means SendMessage did not
                        // throw.
                        if (waitForResponse)
                        {
                            success = WaitForResponse(commandName, out response, timeout);
                            if (!success)
                            {
                                error = "Timeout receiving response.";
                            }
                        }
                    }
                    else
                    {
                        error = "Websocket not initialized or closed.";
                    }
                }
                catch (Exception ex)
                {
                    error = $"WebSocket_SendMessage() Exception: {ex.Message}";
                }
            }


            return success;
        }

        /// <summary>
        /// Asks the cloud DNS service for the server's address by serial number with a 2000 ms HTTP
        /// GET. It maps the returned code to text in codeString and returns true whenever a
        /// response object was parsed, even for codes other than 200. A missing serial fails at
        /// once. A parse failure or a null response object ends in the catch and returns false.
        /// </summary>
        public bool Request_GetIpInfo(out GetIpResponse responseObject, out string codeString)
        {
            responseObject = null;
            codeString = "";
            
            if(string.IsNullOrEmpty(_Connection.Serial))
            {
                codeString = "Serial not defined";
                return false;
            }     

            //call https://dns.loxonecloud.com/?getip&snr=<sn>&json=true

            if (WebRequests.Request($"https://dns.{DataCentre}/?getip&snr={_Connection.Serial}&json=true", null, null, null, 2000, Sydefen.Definitions.WebRequestTypes.GET, Sydefen.Definitions.QueryFormat.RAW, out string response, out string error, false, null, null, false))
            {
                try
                {
                    responseObject = (GetIpResponse)Tools.GetResponseObject(typeof(GetIpResponse), response);
                    switch (responseObject.Code)
                    {
                        case 200: codeString = "Success"; break;

                        case 403: codeString = "Miniserver is not registered with Loxone, CloudDNS disabled"; break;

                        case 405: codeString = "Miniserver not reporting to CloudDNS";
                            break;

                        case 409: codeString = "Unsecure Password in place, external access blocked."; break;
                        case 412: codeString = "port not opened"; break;
                        case 418: codeString = "Denied, see responseJSON-Attribute for details"; break;
                        case 481: codeString = "Miniserver could not connect to the remote connect service"; break;
                        case 482: codeString = "Miniserver connection via remote connect was aborted due to a timeout"; break;
                        case 483: codeString = "Miniserver makes a scheduled restart"; break;

                        default:
                            codeString = "Unknown code " + responseObject.Code; break;

                    }

                    // Retries once against the default domain. The retry sees DataCentre equal to
                    // the default, so the recursion goes at most one level deep.
                    if (responseObject.Code == 405 && DataCentre != "loxonecloud.com")
                    {
                        //if the miniserver is not known by the data centre we can retry with the default data centre
                        DataCentre = "loxonecloud.com";
                        OnDebugMessage?.Invoke(new LoxoneDebugEventArgs() { message = "Request_GetIpInfo() Device not known by data centre - fall back to default." });
                        return Request_GetIpInfo(out responseObject, out codeString);
                    }

                    if(responseObject.Code != 200)
                    {
                        OnDebugMessage?.Invoke(new LoxoneDebugEventArgs() { message = "Request_GetIpInfo() Error: " + codeString });
                    }
                }
                catch { }
            }

            return responseObject != null;
        }

        /// <summary>
        /// Derives the TLS host name from IPHTTPS, which has to split into exactly two parts at the
        /// colon. Dots in the address part become dashes, and the name is built under the serial
        /// and the data centre from the reply, or the default domain when none is given. Example:
        /// a.b.c.d:443 becomes a-b-c-d.&lt;serial&gt;.dyndns.&lt;datacentre&gt;:443.
        /// </summary>
        public bool GetCloudDnsName(out string dnsCloudName, out string codeString )
        {
            bool success = false;
            dnsCloudName = "";

            if(Request_GetIpInfo(out GetIpResponse responseObject, out codeString))
            {
                if(responseObject.IPHTTPS != null)
                {
                    string[] parts = responseObject.IPHTTPS.Split(':');
                    if (parts.Length == 2)
                    {
                        var datacenter = "loxonecloud.com";
                        if(!string.IsNullOrEmpty(responseObject.DataCenter))
                        {
                            datacenter = responseObject.DataCenter;
                        }
                        dnsCloudName = $"{parts[0].Replace(".", "-")}.{_Connection.Serial}.dyndns.{datacenter}:{parts[1]}"; 
                        success = true;
                    }
                }
                else
                {
                    codeString += " - IPHTTPS attribute is empty";
                }

            }

            return success;
        }

        /// <summary>
        /// Chooses the base URL for a path. Without TLS it is http to server:port, and with TLS it
        /// is https to server:port. With CloudConnection it is https to the cloud DNS name, falling
        /// back to server:port when the lookup fails. Each cloud call repeats the lookup request.
        /// </summary>
        private string GetUrl(string resource, out string info)
        {
            info = "";

            if(_Connection.UseTls)
            {
                if(_Connection.CloudConnection)
                {
                    bool gotCloudDns = GetCloudDnsName(out string cloudDns, out string error);
                    if(gotCloudDns)
                    {
                        return $"https://{cloudDns}" + resource;
                    }
                    else
                    {
                        //fall back to local connection
                        info = $"Error requesting cloud dns name ({error}) -> try the local url instead.";
                        OnDebugMessage?.Invoke(new LoxoneDebugEventArgs() { message = info });
                        return $"https://{_Connection.Server}:{_Connection.Port}" + resource;
                    }

                }
                else
                {
                    return $"https://{_Connection.Server}:{_Connection.Port}" + resource;
                }
            }
            else
            {
                return $"http://{_Connection.Server}:{_Connection.Port}" + resource;
            }
        }

        /// <summary>
        /// Plain GET of the API info path with a 2000 ms timeout. The raw reply and error are
        /// passed through unparsed.
        /// </summary>
        public bool Request_CheckServer(out string response, out string error)
        {
            //https://www.loxwiki.eu/display/LOXBRICKSDE/HTTP-Schnittstelle
            // jdev/cfg/api (not with size limit)

            return WebRequests.Request(GetUrl("/jdev/cfg/api/", out string info), null, null, null, 2000, Sydefen.Definitions.WebRequestTypes.GET, Sydefen.Definitions.QueryFormat.RAW, out response, out error, false, null, null, false);
        }

        /// <summary>
        /// Returns true only when the reply parses and carries a non-null value. An HTTP failure or
        /// an unparsable body gives false, with key left empty.
        /// </summary>
        public bool Request_GetPublicKey(out string key, out string response, out string error)
        {
            bool success = false;
            key = "";

            //https://www.loxwiki.eu/display/LOXBRICKSDE/HTTP-Schnittstelle
            // jdev/sys/getPublicKey

            if (WebRequests.Request(GetUrl($"/jdev/sys/getPublicKey/", out string info), null, null, null, 2000, Sydefen.Definitions.WebRequestTypes.GET, Sydefen.Definitions.QueryFormat.RAW, out response, out error, false, null, null, false))
            {
                var responseObject = (GetPublicKeyResponseRoot)Tools.GetResponseObject(typeof(GetPublicKeyResponseRoot), response);
                if(responseObject != null && responseObject.Response != null && responseObject.Response.value != null)
                {
                    success = true;
                    key = responseObject.Response.value;
                }
            }

            return success;
        }

        /// <summary>
        /// Static, so it needs no connection: it sends a plain http GET to the given address. The
        /// value field holds JSON written with single quotes, which become double quotes before it
        /// is parsed into DecodedValue. Returns true when the outer reply parsed, even if decoding
        /// the inner value failed.
        /// </summary>
        public static bool Request_ApiKeyInfo(string ip, out ApiKeyResponseRoot responseObject)
        {
            responseObject = null;

            //http://<IP>/jdev/cfg/apiKey

            if (WebRequests.Request($"http://{ip}/jdev/cfg/apiKey", null, null, null, 2000, Sydefen.Definitions.WebRequestTypes.GET, Sydefen.Definitions.QueryFormat.RAW, out string response, out string error, false, null, null, false))
            {
                try
                {
                    responseObject = (ApiKeyResponseRoot)Tools.GetResponseObject(typeof(ApiKeyResponseRoot), response);
                    string jsonValue = responseObject.Response.Value.Replace("'", "\"");
                    responseObject.Response.DecodedValue = (ApiKeyResponseValue)Tools.GetResponseObject(typeof(ApiKeyResponseValue), jsonValue);
                }
                catch { }
            }

            return responseObject != null;
        }

        

        /// <summary>
        /// Sends the RSA-encrypted session key in clear text and needs code 200 and a value in the
        /// reply. A send failure or timeout replaces the detailed error with a general message.
        /// </summary>
        private bool Request_ExchangeSessionKey(string sessionKey, out string response, out string error)
        {
            bool success = false;
            error = "";
            response = "";

            //https://www.loxwiki.eu/display/LOXBRICKSDE/HTTP-Schnittstelle
            //jdev/sys/keyexchange/<Session-Key>

            if (_Connection.UseWebsocket)
            {
                success = WebSocket_SendMessage($"jdev/sys/keyexchange/{sessionKey}",false, true, _Connection.ResponseTimeout, out response, out error);
            }
            else
            {
                throw new NotImplementedException();               
            }

            if (success)
            {
                // Zero characters are removed before parsing, as in the requests below.
                response = response.Replace("\0", "");
                
                var responseObject = (ExchangeKeyResponseRoot)Tools.GetResponseObject(typeof(ExchangeKeyResponseRoot), response);

                if (responseObject == null || responseObject.Response == null || responseObject.Response.Code != 200 || responseObject.Response.Value == null)
                {
                    success = false;
                    error = "Error parsing the keyexchange response. Answer was: " + response;
                }
            }
            else
            {
                error = "Error sending the keyexchange command (or timeout receiving the answer).";
            }

            return success;
        }

        /// <summary>
        /// Requests a one-time key for the configured user. RefreshToken and InvalidateToken use it
        /// to build their token proof.
        /// </summary>
        private bool Request_GetKey(out string keyOneTimeSalt, out string response, out string error)
        {
            bool success = false;
            response = "";
            error = "";
            keyOneTimeSalt = "";

            //https://www.loxwiki.eu/display/LOXBRICKSDE/HTTP-Schnittstelle
            //jdev/sys/getkey/<username>

           
            string command = $"jdev/sys/getkey/{_Connection.User}";


            if (_Connection.UseWebsocket)
            {
                success = WebSocket_SendMessage(command, _Connection.EncryptCommunication, true, _Connection.ResponseTimeout, out response, out error);
            }
            else
            {
                throw new NotImplementedException();
            }

            

            if (success)
            {
                response = response.Replace("\0", "");               

                var responseObject = (GetKeyResponseRoot)Tools.GetResponseObject(typeof(GetKeyResponseRoot), response);

                int intCode = 0;
                if (responseObject != null && responseObject.Response != null && responseObject.Response.Code != null)
                {
                    // The reply's Code may arrive as a string or as a number, so it is turned into
                    // an int. A string that is not a number gives 0, which then fails the 200
                    // check.
                    if(responseObject.Response.Code.GetType() == typeof(string))
                    {   
                        int.TryParse((string)responseObject.Response.Code, out intCode);
                    }
                    else
                    {
                        intCode = Convert.ToInt16(responseObject.Response.Code);
                    }
                }

                if (responseObject != null && responseObject.Response != null && intCode == 200 && responseObject.Response.Value != null)
                {
                    keyOneTimeSalt = responseObject.Response.Value;
                }
                else
                {
                    success = false;
                    error = "Error parsing the getkey response. Decrypted answer was: " + response;
                }
            }
            else
            {
                error = "Error sending the getkey command (or timeout receiving the answer).";
            }

            return success;
        }

        /// <summary>
        /// Requests the user key, the user salt and the hash algorithm. The algorithm defaults to
        /// HMAC-SHA1, and the out values stay empty on failure.
        /// </summary>
        private bool Request_GetSalt(out string keyOneTimeSalt, out string salt, out Sydefen.Definitions.Loxone.Hashalgo hashAlgoToUse, out string response, out string error)
        {
            bool success = false;
            response = "";
            error = "";
            keyOneTimeSalt = "";
            salt = "";
            hashAlgoToUse = Sydefen.Definitions.Loxone.Hashalgo.HMAC_SHA1;

            //https://www.loxwiki.eu/display/LOXBRICKSDE/HTTP-Schnittstelle
            //jdev/sys/getkey2/<username>

            string command = $"jdev/sys/getkey2/{_Connection.User}";

            if (_Connection.UseWebsocket)
            {
                success = WebSocket_SendMessage(command,_Connection.EncryptCommunication, true, _Connection.ResponseTimeout, out response, out error);
            }
            else
            {
                throw new NotImplementedException();
            }

            if (success)
            {
                response = response.Replace("\0", "");

                var responseObject = (GetKey2ResponseRoot)Tools.GetResponseObject(typeof(GetKey2ResponseRoot), response);

                if (responseObject != null && responseObject.Response != null && responseObject.Response.Code == 200 && responseObject.Response.Value != null)
                {
                    keyOneTimeSalt = responseObject.Response.Value.Key;
                    salt = responseObject.Response.Value.Salt;
                    // Switches to HMAC-SHA256 only when the reply names SHA256, in any letter
                    // case. Any other or missing name keeps SHA1.
                    if (!string.IsNullOrEmpty(responseObject.Response.Value.HashAlgorithmToUse) && responseObject.Response.Value.HashAlgorithmToUse.ToUpper() == "SHA256")
                    {
                        hashAlgoToUse = Sydefen.Definitions.Loxone.Hashalgo.HMAC_SHA256;
                    }
                }
                else
                {
                    success = false;
                    error = "Error parsing the getkey2 response. Decrypted answer was: " + response;
                }
            }
            else
            {
                error = "Error sending the getkey2 command (or timeout receiving the answer).";
            }

            return success;
        }

        /// <summary>
        /// Builds the getjwt proof from two hashes made with the algorithm from getkey2. First,
        /// password:usersalt is hashed and upper-cased. Then user:HASH is run through HMAC keyed by
        /// the user key (lower-cased hex turned into bytes) and output as hex. The command carries
        /// that proof, the user, _Permission, the device UUID and a fixed client name.
        /// </summary>
        private bool Request_GetToken(Sydefen.Definitions.Loxone.Hashalgo hashAlgoToUse, out GetTokenResponseRoot tokenInfo, out string response, out string error)
        {
            bool success = false;
            tokenInfo = new GetTokenResponseRoot();
            response = "";
            error = "";

            //https://www.loxwiki.eu/display/LOXBRICKSDE/HTTP-Schnittstelle
            //jdev/sys/getjwt/<hash>/<user>/<permission>/<uuid>/<info>

            string pwHash = _Connection.Password + ":" + _SecurityInfo.UserSaltFromServer;
            if(hashAlgoToUse == Sydefen.Definitions.Loxone.Hashalgo.HMAC_SHA1)
            {
                pwHash = EncryptionSupport.Sha1Hash(pwHash);
            }
            else
            {
                pwHash = EncryptionSupport.Sha256Hash(pwHash);
            }
            // The upper-cased hash is part of the HMAC input, so changing its case changes the
            // proof.
            pwHash = pwHash.ToUpper();

            string hashInput = _Connection.User + ":" + pwHash;

            if (hashAlgoToUse == Sydefen.Definitions.Loxone.Hashalgo.HMAC_SHA1)
            {
                hashInput = EncryptionSupport.HmacSha1HashHex(Tools.HexStringToByteArray(_SecurityInfo.UserKeyOrOneTimeSaltFromServer.ToLower()), hashInput);              
            }
            else
            {
                hashInput = EncryptionSupport.HmacSha256HashHex(Tools.HexStringToByteArray(_SecurityInfo.UserKeyOrOneTimeSaltFromServer.ToLower()), hashInput);
            }

            string command = $"jdev/sys/getjwt/{hashInput}/{_Connection.User}/{_Permission}/{_Connection.DeviceUuid}/Sydefen";
            

            if (_Connection.UseWebsocket)
            {
                success = WebSocket_SendMessage(command, _Connection.EncryptCommunication, true, _Connection.ResponseTimeout, out response, out error);
            }
            else
            {
                throw new NotImplementedException();
            }

            if (success)
            {
                response = response.Replace("\0", "");
                
                var responseObject = (GetTokenResponseRoot)Tools.GetResponseObject(typeof(GetTokenResponseRoot), response);

                if (responseObject != null && responseObject.Response != null && responseObject.Response.Code == 200 && responseObject.Response.Value != null)
                {
                    tokenInfo = responseObject;
                }
                else
                {
                    success = false;
                    error = "Error parsing the gettoken response. Decrypted anwer was: " + response;
                }
            }
            else
            {
                error = "Error sending the gettoken command (or timeout receiving the answer).";
            }

            return success;
        }

        /// <summary>
        /// Proves the current token with an HMAC-SHA1 of the token text, keyed with the one-time
        /// key and output as upper-case hex. SHA1 is used here whatever algorithm was chosen when
        /// the token was acquired.
        /// </summary>
        private bool Request_RefreshToken(string keyOrOnetimeSalt, out GetTokenResponseRoot tokenInfo, out string response, out string error)
        {
            bool success = false;
            tokenInfo = new GetTokenResponseRoot();
            response = "";
            error = "";

            //https://www.loxwiki.eu/display/LOXBRICKSDE/HTTP-Schnittstelle
            //jdev/sys/refreshjwt/<hash>/<user>

          
            string hash = EncryptionSupport.HmacSha1HashHex(Tools.HexStringToByteArray(keyOrOnetimeSalt.ToLower()), _SecurityInfo.SessionToken.Token);
            hash = hash.ToUpper();

            string command = $"jdev/sys/refreshjwt/{hash}/{_Connection.User}";


            if (_Connection.UseWebsocket)
            {
                success = WebSocket_SendMessage(command, _Connection.EncryptCommunication, true, _Connection.ResponseTimeout, out response, out error);
            }
            else
            {
                throw new NotImplementedException();
            }

            if (success)
            {
                response = response.Replace("\0", "");

                var responseObject = (GetTokenResponseRoot)Tools.GetResponseObject(typeof(GetTokenResponseRoot), response);

                if (responseObject != null && responseObject.Response != null && responseObject.Response.Code == 200 && responseObject.Response.Value != null)
                {
                    tokenInfo = responseObject;
                }
                else
                {
                    success = false;
                    error = "Error parsing the refreshtoken response. Decrypted anwer was: " + response;
                }
            }
            else
            {
                error = "Error sending the refreshtoken command (or timeout receiving the answer).";
            }

            return success;
        }

        /// <summary>
        /// Builds the same token proof as Request_RefreshToken for killtoken, and checks the reply
        /// as a token response with code 200 and a value.
        /// </summary>
        private bool Request_InvalidateToken(string keyOrOnetimeSalt, out string response, out string error)
        {
            bool success = false;            
            response = "";
            error = "";

            //https://www.loxwiki.eu/display/LOXBRICKSDE/HTTP-Schnittstelle
            //Ungültigmachen eines Tokens
            //http://<user>:<password>@<Miniserver IP>/jdev/sys/killtoken/<hash>/<user>            

            string hash = EncryptionSupport.HmacSha1HashHex(Tools.HexStringToByteArray(keyOrOnetimeSalt.ToLower()), _SecurityInfo.SessionToken.Token);
            hash = hash.ToUpper();

            string command = $"jdev/sys/killtoken/{hash}/{_Connection.User}";


            if (_Connection.UseWebsocket)
            {
                success = WebSocket_SendMessage(command, _Connection.EncryptCommunication, true, _Connection.ResponseTimeout, out response, out error);
            }
            else
            {
                throw new NotImplementedException();
            }

            if (success)
            {
                response = response.Replace("\0", "");

                var responseObject = (GetTokenResponseRoot)Tools.GetResponseObject(typeof(GetTokenResponseRoot), response);

                if (responseObject == null || responseObject.Response == null || responseObject.Response.Code != 200 || responseObject.Response.Value == null)
                {
                    success = false;
                    error = "Error parsing the refreshtoken response. Decrypted anwer was: " + response;
                }
            }
            else
            {
                error = "Error sending the refreshtoken command (or timeout receiving the answer).";
            }

            return success;
        }

        /// <summary>
        /// The keepalive is sent as the bare word keepalive, unencrypted. Its answer arrives as a
        /// binary header, which OnBinaryMessage turns into the non-empty slot value this wait
        /// needs.
        /// </summary>
        private bool Request_KeepAlive()
        {
            bool success = false;
            string response = "";
            string error = "";
             
            //https://www.loxwiki.eu/display/LOXBRICKSDE/HTTP-Schnittstelle
            //jdev/sys/keepalive aufrufen.
            //"keepalive" is used for the websocket connection because a different set-up of the message is necessary. The http-api could use the http-command jdev/sys/keepalive

            string command = $"keepalive";

            if (_Connection.UseWebsocket)
            {
                success = WebSocket_SendMessage(command, false, true, _Connection.ResponseTimeout, out response, out error);
            }
            else
            {
                throw new NotImplementedException();
            }

            if(!success)
            {
                error = "Error sending the keepalive command (or timeout receiving the answer).";
            }

            return success;
        }

        /// <summary>
        /// Turns on binary state updates, after which the server's state tables arrive through
        /// OnBinaryMessage. Success needs code 200, a Control and a value that reads as 1.
        /// </summary>
        private bool Request_EnableStatusUpdates(out string error)
        {
            bool success = false;
            string response = "";
            error = "";

            //https://www.loxwiki.eu/pages/viewpage.action?pageId=1343613#HTTPSchnittstelle-9.EnableBinaryStatusUpdate

            string command = $"jdev/sps/enablebinstatusupdate";

            if (_Connection.UseWebsocket)
            {
                success = WebSocket_SendMessage(command, _Connection.EncryptCommunication, true, _Connection.ResponseTimeout, out response, out error);
            }
            else
            {
                throw new NotImplementedException();
            }


            if (success)
            {
                response = response.Replace("\0", "");

                var responseObject = (CommonResponseRoot)Tools.GetResponseObject(typeof(CommonResponseRoot), response);

                if (responseObject != null && responseObject.Response.Control != null && responseObject.Response.Code == 200 && responseObject.Response.Value != null)
                {
                    success = int.Parse(Convert.ToString(responseObject.Response.Value)) == 1;
                }
                else
                {
                    success = false;
                    error = "Error parsing the enablebinstatusupdate response. Decrypted anwer was: " + response;
                }
            }
            else
            {
                error = "Error sending the enablebinstatusupdate command (or timeout receiving the answer).";
            }
               
            return success;
        }

        /// <summary>
        /// Parses the reply value with DateTime.TryParse under the current culture. An unparsable
        /// value gives false, with date set to MinValue and no error text.
        /// </summary>
        public bool Request_StatisticsDate(out DateTime date, out string error)
        {
            bool success = false;

            string response = "";
            date = DateTime.MinValue;
            error = "";

            string command = $"jdev/sps/getstatsdate";

            if (_Connection.UseWebsocket)
            {
                success = WebSocket_SendMessage(command, _Connection.EncryptCommunication, true, _Connection.ResponseTimeout, out response, out error);
            }
            else
            {
                throw new NotImplementedException();
            }

            if (success)
            {
                response = response.Replace("\0", "");

                var responseObject = (CommonResponseRoot)Tools.GetResponseObject(typeof(CommonResponseRoot), response);

                if (responseObject != null && responseObject.Response.Control != null && responseObject.Response.Code == 200 && responseObject.Response.Value != null)
                {
                    success = DateTime.TryParse(Convert.ToString(responseObject.Response.Value), out date);
                }
                else
                {
                    success = false;
                    error = "Error parsing the getstatsdate response. Decrypted anwer was: " + response;
                }
            }
            else
            {
                error = "Error sending the getstatsdate command (or timeout receiving the answer).";
            }

            return success;
        }

        /// <summary>
        /// statistics.json is sent unencrypted with a fixed 20000 ms timeout. Its reply is matched
        /// in OnTextMessage by the leading Statisticfiles key, not by Control.
        /// </summary>
        public bool Request_Statistics(out StatisticFilesResponse statisitcs, out string response, out string error)
        {
            bool success = false;
            response = "";
            statisitcs = null;
            error = "";


            string command = $"statistics.json";
            if (_Connection.UseWebsocket)
            {
                success = WebSocket_SendMessage(command, false, true, 20000, out response, out error);
            }
            else
            {
                throw new NotImplementedException();
            }

            if (success)
            {
                response = response.Replace("\0", "");

                var responseObject = (StatisticFilesResponse)Tools.GetResponseObject(typeof(StatisticFilesResponse), response);

                if (responseObject != null)
                {
                    statisitcs = responseObject;
                    success = true;
                }
                else
                {
                    success = false;
                    error = "Error parsing the get-structure-file response. Decrypted anwer was: " + response;
                }
            }
            else
            {
                error = "Error sending the get-structure-file command (or timeout receiving the answer).";
            }

            return success;
        }

        /// <summary>
        /// The structure file is fetched unencrypted with a fixed 10000 ms wait and is matched in
        /// OnTextMessage by its leading lastModified key. The raw JSON is returned in structureJson
        /// even when parsing fails.
        /// </summary>
        public bool Request_StructureFile(out Sydefen.Definitions.Loxone.StructureFile structure, out string structureJson, out string error)
        {
            bool success = false;

            string response = "";
            structureJson = "";
            error = "";
            structure = null;

            string command = $"data/LoxAPP3.json";
            if (_Connection.UseWebsocket)
            {
                success = WebSocket_SendMessage(command, false, true, 10000, out response, out error);
            }
            else
            {
                throw new NotImplementedException();
            }

            if (success)
            {
                structureJson = response;

                success = Sydefen.Definitions.Loxone.StructureFile.Parse(response, out error, out structure);
                if (!success)
                {
                    error = $"Error Parsing the structure file. Details: {error}";
                }
            }
            else
            {
                error = "Error sending the get-structure-file command (or timeout receiving the answer).";
            }

            return success;
        }


        /// <summary>
        /// Reads the structure file version as the reply value converted to text. A null value is
        /// accepted and gives an empty string.
        /// </summary>
        public bool Request_StructureFileVersion(out string version, out string error)
        {
            bool success = false;

            string response = "";
            error = "";
            version = "";

            string command = $"jdev/sps/LoxAPPversion3";

            if (_Connection.UseWebsocket)
            {
                success = WebSocket_SendMessage(command, false, true, _Connection.ResponseTimeout, out response, out error);
            }
            else
            {
                throw new NotImplementedException();
            }

            if (success)
            {
                response = response.Replace("\0", "");

                var responseObject = (CommonResponseRoot)Tools.GetResponseObject(typeof(CommonResponseRoot), response);

                if (responseObject != null && responseObject.Response.Control != null && responseObject.Response.Code == 200)
                {
                    version = Convert.ToString(responseObject.Response.Value);
                }
                else
                {
                    success = false;
                    error = "Error parsing the jdev/sps/LoxAPPversion3 response. Decrypted anwer was: " + response;
                }
            }
            else
            {
                error = "Error sending the jdev/sps/LoxAPPversion3 command (or timeout receiving the answer).";
            }


            return success;
        }

        /// <summary>
        /// Sends a command to one control as jdev/sps/io/&lt;uuid&gt;/&lt;command&gt;, encrypted
        /// when the connection asks for it. Success needs code 200 and a Control; the reply value
        /// is not checked.
        /// </summary>
        public bool Request_SendCommand(string controlUuid, string command, out string response, out string error)
        {
            bool success = false;

            response = "";
            error = "";

            string suffix = $"jdev/sps/io/{controlUuid}/{command}";

            if (_Connection.UseWebsocket)
            {
                success = WebSocket_SendMessage(suffix, _Connection.EncryptCommunication, true, _Connection.ResponseTimeout, out response, out error);
            }
            else
            {
                throw new NotImplementedException();
            }

            if (success)
            {
                response = response.Replace("\0", "");

                var responseObject = (CommonResponseRoot)Tools.GetResponseObject(typeof(CommonResponseRoot), response);

                if (responseObject == null || responseObject.Response.Control == null || responseObject.Response.Code != 200)
                {
                    success = false;
                    error = "Error parsing the jdev/sps/io response. Decrypted anwer was: " + response;
                }
            }
            else
            {
                error = "Error sending the perform jdev/sps/io command (or timeout receiving the answer).";
            }

            return success;
        }
        
        /// <summary>
        /// Sends the uuid as the whole command and waits under the fixed slot name svgImage, which
        /// OnTextMessage fills with the next XML text frame. The reply is returned as it arrived,
        /// and the error text is discarded.
        /// </summary>
        public bool RequestSvgFile(string uuid, out string svg)
        {
            svg = "";
            bool success = false;


            if (_Connection.UseWebsocket)
            {
                success = WebSocket_SendMessage(uuid, false, true, _Connection.ResponseTimeout, out svg, out string error, "svgImage");
            }
            else
            {
                throw new NotImplementedException();
            }

            return success;
        }




        /// <summary>
        /// Produces lower-case hex, two characters per byte, with no separators. For example, {
        /// 0x0A, 0xFF } gives 0aff, and an empty array gives an empty string.
        /// </summary>
        public static string ByteArrayToString(byte[] ba)
        {
            System.Text.StringBuilder hex = new System.Text.StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }
    }
}

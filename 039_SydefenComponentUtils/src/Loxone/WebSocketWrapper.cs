/*
 * Wraps a client WebSocket over one of two backends chosen at construction, websocket-sharp or
 * System.Net.WebSockets.ClientWebSocket, behind one fluent API. Callers create it with Create,
 * register the connect, disconnect, text and binary callbacks, then call Connect; with
 * ClientWebSocket a background receive loop reassembles chunks into whole messages, while
 * websocket-sharp raises its own events. Both paths funnel every callback through RunInTask, which
 * chains them on one task so handlers run one after another in arrival order off the socket's
 * thread. Sends are fire-and-forget, and ClientWebSocket sends split text into 1024-byte frames
 * under a semaphore.
 */
using System;
using System.Linq;
using System.Text;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;

namespace Sydefen.ComponentUtils.Loxone
{
    /// <summary>
    /// WebSocket interface to allow C# communication with the Loxone Miniserver Gen 2.
    /// </summary>
    public class WebSocketWrapper
    {
        /// <summary>
        /// Size of the receive buffer; longer messages arrive over several ReceiveAsync calls and
        /// are reassembled in StartListen.
        /// </summary>
        private const int ReceiveChunkSize = 1024;
        /// <summary>
        /// Outgoing text is cut into frames of at most this many bytes.
        /// </summary>
        private const int SendChunkSize = 1024;
        private WebSocketSharp.WebSocket _wss;
        private readonly ClientWebSocket _ws;

        public bool _connected = false;

        private readonly Uri _uri;
        private readonly CancellationToken _cancellationToken;
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Allows one ClientWebSocket send at a time, because the frames of two messages must not
        /// interleave on the socket.
        /// </summary>
        private readonly SemaphoreSlim _sendLock = new SemaphoreSlim(1, 1);
        private readonly object _callbackLock = new object();
        /// <summary>
        /// Tail of the callback queue; it starts as a completed task so the first queued callback
        /// runs at once.
        /// </summary>
        private Task _callbackChain = Task.FromResult(0);
        private Action<WebSocketWrapper> _onConnected;
        private Action<string, WebSocketWrapper> _onTextMessage;
        private Action<byte[], WebSocketWrapper> _onBinaryMessage;
        private Action<WebSocketWrapper> _onDisconnected;
        private bool UseWebsocketSharp;
        public string Error = "";

        /// <summary>
        /// Only the selected backend is created and the other field stays null; _uri is parsed for
        /// both, but only the ClientWebSocket path uses it.
        /// </summary>
        protected WebSocketWrapper(string uri, string subProt, bool useWebsocketSharp, bool acceptAllCertificates = false)
        {
            UseWebsocketSharp = useWebsocketSharp;
            if (UseWebsocketSharp)
            {
                var subprot = new string[1] { subProt };
                _wss = new WebSocketSharp.WebSocket(uri, subprot);
                // TLS settings apply only to "wss" addresses; with acceptAllCertificates the
                // callback returns true for every server certificate, whatever the chain errors.
                if (uri.StartsWith("wss"))
                {
                    _wss.SslConfiguration.EnabledSslProtocols = System.Security.Authentication.SslProtocols.Tls13 | System.Security.Authentication.SslProtocols.Tls12;
                    if (acceptAllCertificates)
                    {
                        _wss.SslConfiguration.ServerCertificateValidationCallback = (object obj, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors errors) => { return true; };
                    }
                }
            }
            else
            {
                _ws = new ClientWebSocket();
                // ClientWebSocket sends keep-alive pings every 20 seconds.
                _ws.Options.KeepAliveInterval = TimeSpan.FromSeconds(20);
                // An empty subprotocol is skipped here, while the websocket-sharp branch passes it
                // through unchanged.
                if (!string.IsNullOrEmpty(subProt))
                {
                    _ws.Options.AddSubProtocol(subProt);
                }
            }
            _uri = new Uri(uri);
            _cancellationToken = _cancellationTokenSource.Token;
        }

        /// <summary>
        /// Creates a new WebSocket connection.
        /// </summary>
        /// <param name="uri">WebSocket server URI</param>
        /// <param name="subProt">Sub protocol (empty for no protocol)</param>
        /// <returns></returns>
        public static WebSocketWrapper Create(string uri, string subProt, bool useWebsocketSharp, bool acceptAllCertificates = false)
        {
            var ws = new WebSocketWrapper(uri, subProt, useWebsocketSharp, acceptAllCertificates);
            return ws; 
        }

        /// <summary>
        /// Starts the sockets communication
        /// </summary>
        /// <returns></returns>
        public WebSocketWrapper Connect()
        {
            // Callbacks must be registered before this call, or an early open event finds no
            // handler. websocket-sharp connects inside Connect and reports the open through
            // OnOpen, whereas ConnectAsync returns before the ClientWebSocket handshake ends, so
            // in both cases success is seen only through the OnConnect callback.
            if (UseWebsocketSharp)
            {
                if (_wss != null)
                {
                    _wss.OnMessage += _wss_OnMessage;
                    _wss.OnError += _wss_OnError;
                    _wss.OnOpen += _wss_OnOpen;
                    _wss.OnClose += _wss_OnClose;
                    // Pings are answered by the library and do not reach _wss_OnMessage.
                    _wss.EmitOnPing = false;
                    _wss.Connect();
                }
                else return this;
            }
            else
            {
                ConnectAsync();
            }
            return this;
        }

        private void _wss_OnOpen(object sender, EventArgs e)
        {
            Console.WriteLine("Loxone WS Wrapper - _wss_OnOpen()");
            CallOnConnected();
        }

        private void _wss_OnClose(object sender, WebSocketSharp.CloseEventArgs e)
        {
            Console.WriteLine($"Loxone WS Wrapper - _wss_OnClose(): {e.Reason} ({e.Code})");
            CallOnDisconnected();
        }

        private void _wss_OnError(object sender, WebSocketSharp.ErrorEventArgs e)
        {
            Console.WriteLine($"Loxone WS Wrapper - _wss_OnClose(): {e.Message} ({e.Exception})");
        }

        /// <summary>
        /// Text is wrapped in a StringBuilder so both backends share CallOnTextMessage; anything
        /// neither text nor binary is ignored.
        /// </summary>
        private void _wss_OnMessage(object sender, WebSocketSharp.MessageEventArgs e)
        {
            if (e.IsText) CallOnTextMessage(new StringBuilder(e.Data));
            else if (e.IsBinary) CallOnBinaryMessage(e.RawData);
        }


        /// <summary>
        /// Closes the connection
        /// </summary>
        public void Close()
        {
            // Handlers are detached before closing, so a close started here raises no OnClose and
            // thus no disconnect callback on this path.
            if (UseWebsocketSharp)
            {
                if (_wss != null)
                {
                    try
                    {
                        _wss.OnMessage -= _wss_OnMessage;
                        _wss.OnError -= _wss_OnError;
                        _wss.OnClose -= _wss_OnClose;
                        _wss.OnOpen -= _wss_OnOpen;
                        _wss.CloseAsync(WebSocketSharp.CloseStatusCode.Normal, "");
                    }
                    catch (Exception)
                    {


                    }
                }
            } 
            else
            {
                if (_ws != null)
                {
                    try
                    {
                        // CloseAsync is started but not awaited, so Close returns before the
                        // closing handshake completes.
                        _ws.CloseAsync(WebSocketCloseStatus.NormalClosure, String.Empty, CancellationToken.None);
                    }
                    catch (Exception)
                    {


                    }
                }

            }
        }

        /// <summary>
        /// Fires when the connection has successfully opened
        /// </summary>
        /// <param name="onConnect"></param>
        /// <returns></returns>
        public WebSocketWrapper OnConnect(Action<WebSocketWrapper> onConnect)
        {
            _connected = true;
            _onConnected = onConnect;
            return this;
        }

        /// <summary>
        /// Fires when the connection has disconnected
        /// </summary>
        /// <param name="onDisconnect"></param>
        /// <returns></returns>
        public WebSocketWrapper OnDisconnect(Action<WebSocketWrapper> onDisconnect)
        {
            _connected = false;
            _onDisconnected = onDisconnect;
            return this;
        }

        /// <summary>
        /// Fires when a text message is received from the server
        /// </summary>
        /// <param name="onTextMessage"></param>
        /// <returns></returns>
        public WebSocketWrapper OnTextMessage(Action<string, WebSocketWrapper> onTextMessage)
        {
            _onTextMessage = onTextMessage;
            return this;
        }

        /// <summary>
        /// Fires when a binary message was received from the server
        /// </summary>
        /// <param name="onBinaryMessage"></param>
        /// <returns></returns>
        public WebSocketWrapper OnBinaryMessage(Action<byte[], WebSocketWrapper> onBinaryMessage)
        {
            _onBinaryMessage = onBinaryMessage;
            return this;
        }

        /// <summary>
        /// Sends a message to the server
        /// </summary>
        /// <param name="message"></param>
        public void SendMessage(string message)
        {
            // Returns at once: SendMessageAsync is async void, so the caller never learns whether
            // or when the send finished, and failures are swallowed.
            SendMessageAsync(message);
        }

        /// <summary>
        /// Sends a message to the server
        /// </summary>
        /// <param name="message"></param>
        private async void SendMessageAsync(string message)
        {
            if (UseWebsocketSharp)
            {
                if (_wss == null) return;
            }
            else
            {
                // Messages sent while the ClientWebSocket is not open are dropped without notice.
                if (_ws == null) return;
                if (_ws.State != WebSocketState.Open) return;
            }
            var locked = false;
            try
            {

                // This path takes no _sendLock and passes no completion callback.
                if (UseWebsocketSharp) _wss.SendAsync(message, null);
                else
                {
                    await _sendLock.WaitAsync(_cancellationToken);
                    locked = true;
                    var messageBuffer = Encoding.UTF8.GetBytes(message);
                    // Frame count is rounded up: 2500 bytes give ceil(2500 / 1024) = 3 frames of
                    // 1024, 1024 and 452 bytes, with endOfMessage set only on the third. An empty
                    // message gives zero frames, so nothing is sent.
                    var messagesCount = (int)Math.Ceiling((double)messageBuffer.Length / SendChunkSize);

                    for (var i = 0; i < messagesCount; i++)
                    {
                        var offset = (SendChunkSize * i);
                        var count = SendChunkSize;
                        var lastMessage = ((i + 1) == messagesCount);

                        if ((count * (i + 1)) > messageBuffer.Length)
                        {
                            count = messageBuffer.Length - offset;
                        }

                        byte[] bheaderbyte = new byte[count];
                        System.Array.Copy(messageBuffer, offset, bheaderbyte, 0, count);
                        await _ws.SendAsync(new ArraySegment<byte>(messageBuffer, offset, count), WebSocketMessageType.Text, lastMessage, _cancellationToken);
                    }
                }
            }
            catch (Exception)
            {
                // Do nothing
            }
            finally
            {
                // Released only if acquired, so a cancelled WaitAsync does not release a slot it
                // never took.
                if (locked) _sendLock.Release();
            }
        }

        /// <summary>
        /// Connects with the remote WS server
        /// </summary>
        public async void ConnectAsync()
        {
            // Only the ClientWebSocket backend connects here. A failed handshake stores the
            // message in Error and raises no callback, so callers must check Error to detect it.
            if (!UseWebsocketSharp)
            {
                if (_ws != null)
                {
                    try
                    {
                        await _ws.ConnectAsync(_uri, _cancellationToken);
                        // The connected callback is queued before the receive loop starts.
                        CallOnConnected();
                        StartListen();
                    }
                    catch (Exception e)
                    {
                        Error = e.Message;
                    }
                }
            }
        }

        /// <summary>
        /// Starts a listener for messages. This is an infinite loop inside a task, so no need to await it
        /// </summary>
        private async void StartListen()
        {
            // One buffer is reused for all reads; each pass of the outer loop assembles exactly
            // one message from as many chunks as it needs.
            var buffer = new byte[ReceiveChunkSize];
            try
            {
                while (_ws.State == WebSocketState.Open)
                {
                    var stringResult = new StringBuilder();
                    var binaryData = new byte[] { };
                    // A fresh stateful decoder per message keeps a UTF-8 character split across
                    // two chunks intact, since it carries partial bytes into the next GetChars
                    // call and flushes when EndOfMessage is true.
                    var decoder = Encoding.UTF8.GetDecoder();

                    WebSocketReceiveResult result;
                    do
                    {
                        result = await _ws.ReceiveAsync(new ArraySegment<byte>(buffer), _cancellationToken);
                        // A close frame completes the closing handshake and reports the
                        // disconnect; the outer loop then sees the socket is no longer open and
                        // exits.
                        if (result.MessageType == WebSocketMessageType.Close)
                        {
                            await _ws.CloseAsync(WebSocketCloseStatus.NormalClosure, String.Empty, CancellationToken.None);
                            CallOnDisconnected();
                        }
                        else if (result.MessageType == WebSocketMessageType.Text)
                        {
                            var chars = new char[decoder.GetCharCount(buffer, 0, result.Count, result.EndOfMessage)];
                            var charCount = decoder.GetChars(buffer, 0, result.Count, chars, 0, result.EndOfMessage);
                            stringResult.Append(chars, 0, charCount);
                        }
                        else if (result.MessageType == WebSocketMessageType.Binary)
                        {
                            try
                            {
                                var oldsize = binaryData.Length;
                                // Binary data grows by resizing and copying on each chunk: chunks
                                // of 1024, 1024 and 300 bytes end as one 2348-byte array.
                                Array.Resize(ref binaryData, binaryData.Length + result.Count);
                                Array.Copy(buffer, 0, binaryData, oldsize, result.Count);
                            }
                            catch
                            {
                            }
                        }
                    } while (!result.EndOfMessage);
                    
                    // Dispatch uses the type of the final chunk, so a close frame falls through
                    // without a message callback.
                    if (result.MessageType == WebSocketMessageType.Text)
                    {
                        CallOnTextMessage(stringResult);
                    }
                    else if (result.MessageType == WebSocketMessageType.Binary)
                    {
                        CallOnBinaryMessage(binaryData);
                    }
                }
            }
            catch (Exception)
            {
                // Any receive error, including cancellation, ends the loop and reports a
                // disconnect.
                CallOnDisconnected();
            }
            finally
            {
                // The socket is disposed whenever the loop ends, so a later ConnectAsync on this
                // wrapper fails and only sets Error.
                _ws?.Dispose();
            }
        }

        /// <summary>
        /// The StringBuilder is turned into a string inside the queued action, when the handler
        /// actually runs.
        /// </summary>
        private void CallOnTextMessage(StringBuilder stringResult)
        {
            if (_onTextMessage != null)
            {
                try
                {
                    RunInTask(() => _onTextMessage(stringResult.ToString(), this));
                }
                catch
                {
                }
            }
        }

        private void CallOnBinaryMessage(byte[] data)
        {
            if (_onBinaryMessage != null)
            {
                try
                {
                    RunInTask(() => _onBinaryMessage(data, this));
                }
                catch
                {
                }
            }
        }

        private void CallOnDisconnected()
        {
            if (_onDisconnected != null)
            {
                try
                {
                    RunInTask(() => _onDisconnected(this));
                }
                catch
                {
                }
            }
        }

        private void CallOnConnected()
        {
            if (_onConnected != null)
            {
                try
                {
                    RunInTask(() => _onConnected(this));
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Each action becomes a continuation of the previous one on the thread pool; plain
        /// ContinueWith runs even when the previous action threw, so one failing handler does not
        /// stop later ones. The lock keeps two threads from attaching to the same tail and losing a
        /// callback. The try/catch blocks around RunInTask therefore only see errors from queuing,
        /// not from handlers.
        /// </summary>
        private void RunInTask(Action action)
        {
            lock (_callbackLock)
            {
                _callbackChain = _callbackChain.ContinueWith(_ => action(), TaskScheduler.Default);
            }
        }
    }
}

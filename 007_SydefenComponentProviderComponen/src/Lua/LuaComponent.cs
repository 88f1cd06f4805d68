/*
 * Exposes host services to a Lua-driven component as public methods: a TCP server, a TCP client,
 * HTTP requests, a key/value store and reads of input shared properties. Several of these methods
 * return LuaTable results. Socket events buffer incoming text in locked collections and enqueue a
 * named SpecialTriggerData in _SpecialTriggerQueue. When DriverActivated and _initialized are both
 * set, they also run ProcessQueues_ProcessingImplementationSpecific at once; otherwise the trigger
 * only stays queued. The script then drains the buffers through the GetNextReceivedMessage and
 * ReadString methods. StoreValue keeps values in _valueStorage and mirrors persistent ones into
 * runtime config values named "ScriptVariable_" plus the key.
 */
#pragma warning disable S1066

namespace Sydefen.ComponentProvider.Components.Lua
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;
    using System.Timers;
    using Sydefen.Component.Communication;
    using Sydefen.Component.Configuration;
    using Sydefen.Component.Definitions;
    using Sydefen.Component.Definitions.Communication;
    using Sydefen.Component.SQLAccess;
    using Sydefen.Component.Utils;
    using Sydefen.DataPackets;
    using Sydefen.Definitions;
    using Sydefen.Definitions.Error;
    using Sydefen.Definitions.IDs;
    using Sydefen.Definitions.Lua;
    using Sydefen.Definitions.SerializableKeyValuePairs;
    using Sydefen.Definitions.WebService;
    using Sydefen.Resources;
    using Sydefen.Utils;
    using Sydefen.Utils.ConfigDB;
    using Sydefen.Utils.ConfigDBManager;
    using Sydefen.Utils.Conversion;
    using Sydefen.Utils.Network;
    using Sydefen.Utils.NetworkAndWebClasses;
    using Sydefen.Utils.Networks.Protocols.TCP;
    using Sydefen.Utils.SaveResourceToFile;
    using NLua;
    using NLua.Exceptions;

    public partial class LuaComponent : SydefenComponent, IDataConfigAccess
    {
        /// <summary>
        /// Null until TcpServer_Start creates a server. TcpServer_Stop sets it back to null, and
        /// TcpServer_SendString treats null as having no server.
        /// </summary>
        private TcpServer? tcpServer = null;
        /// <summary>
        /// Null until TcpConnect creates a wrapper, and TcpClose resets it. The send and read
        /// methods check it first and only log a message when it is null.
        /// </summary>
        private TcpClientWrapper? tcpClient = null;
        private LuaFunction? _ScriptFunc;
        private bool? _lastResult;

        /// <summary>
        /// While set, ReadInputSpFromLua returns null for every input.
        /// </summary>
        private bool StopRequested;

        private volatile bool _TriggerThreadWorking;
        private bool Verbose = false;
        private Dictionary<string, List<LuaChannel>> _mapTopicTochannel;
        private Dictionary<SharedPropertyID, LuaChannel> _mapSpIdToChannel;
        private System.Timers.Timer _CyclicTimer;
        private Thread _TriggerThread;

        private SharedProperty _spOutDebug;
        private SharedProperty _spInVerbose;
        private SharedProperty _spInOutDriverOnOff;
        private SharedProperty _spOutScriptCode;
        private SharedProperty _spInScriptCode;
        private SharedProperty _spInUpdateScriptCode;
        private SharedProperty _spOutScriptError;
        private SharedProperty _spOutScripFinished;
        private SharedProperty _spOutScriptRunning;
        private SharedProperty _spOutScriptProcessDuration;
        private SharedProperty _spOutCyclicInterval;
        private SharedProperty _spOutProcessDelay;

        /// <summary>
        /// The Lua pair opens and closes a Lua long comment (--[[ ... ]]), and the Python pair
        /// opens and closes a triple-quoted string. Header text placed between a start marker and
        /// its end marker therefore does not run as code in either language.
        /// </summary>
        private const string HeaderStartMarker_Lua = "--[[#####___START_OF_HEADER_MARKER___DO_NOT_REMOVE___#####";
        private const string HeaderEndMarker_Lua = "#####___END_OF_HEADER_MARKER___DO_NOT_REMOVE___#####]]";

        private const string HeaderStartMarker_Python = "\"\"\"#####___START_OF_HEADER_MARKER___DO_NOT_REMOVE___#####";
        private const string HeaderEndMarker_Python = "#####___END_OF_HEADER_MARKER___DO_NOT_REMOVE___#####\"\"\"";
                
        private volatile bool luaTaskRunning = false;
        private System.Timers.Timer delayedScriptProcessingTimer;
        private int delayedTrigger;
        private int cnt;
        private volatile bool ScriptCalled = false;

        /// <summary>
        /// Within these methods the interpreter is used to build fresh empty tables through
        /// DoString("return {}"). It must be set before TcpServer_GetConnectedClients or
        /// RecallValue runs.
        /// </summary>
        private Lua? _lua = null;
        private bool scriptRunning = false;
        private bool _initialized = false;
               
        /// <summary>
        /// Trigger names carried by SpecialTriggerData. Each socket handler below enqueues one of
        /// the TCP names before the queue is processed.
        /// </summary>
        private const string SpecialName_TriggeredByInit = "_init_triggered";
        private const string SpecialName_TriggeredByCyclic = "_cyclic_triggered";

        private const string SpecialName_TriggeredByTcpServerClientConnected = "_tcpserver_client_connected";
        private const string SpecialName_TriggeredByTcpServerClientDisconnected = "_tcpserver_client_disconnected";
        private const string SpecialName_TriggeredByTcpServerDataReceived = "_tcpserver_data_received";

        private const string SpecialName_TriggeredByTcpClientConnected = "_tcpclient_connected";
        private const string SpecialName_TriggeredByTcpClientDisconnected = "_tcpclient_disconnected";
        private const string SpecialName_TriggeredByTcpClientDataReceived = "_tcpclient_data_received";

        /// <summary>
        /// Channels are keyed by the input or output name used in script code. ReadInputSpFromLua
        /// looks names up in _inputs, and ClearStorage can reset the _currentValue of every entry
        /// in both maps.
        /// </summary>
        private Dictionary<string, LuaChannel> _inputs;
        private Dictionary<string, LuaChannel> _outputs;

        private ConfigDbAccessManager _RTConfigValues;

        public bool TcpServer_Start(string server, int port)
        {
            var resBool = false;
            try
            {
                // A running server is stopped before it is replaced. The client map is cleared
                // because its entries refer to the old server's connections.
                if (tcpServer != null)
                {
                    tcpServer.Stop();
                }
                tcpServer = new TcpServer();
                tcpServerConnectedClients.Clear();
                tcpServer.ClientConnected += this.TcpServer_ClientConnected;
                tcpServer.ClientDisconnected += this.TcpServer_ClientDisconnected;
                tcpServer.MessageReceived += this.TcpServer_MessageReceived;

                // IPAddress.Parse throws FormatException for text that is not an IP literal,
                // including a host name. The catch below turns that into a logged message and a
                // false result.
                resBool = tcpServer.Start(IPAddress.Parse(server), port, out var statusMsg);
                if (resBool)
                {
                    this.PrintMessageToDebugSp("TCP_SERVER started: ");
                }
                else
                {
                    this.PrintMessageToDebugSp($"TcpServerStart() Error: {statusMsg}");
                }
            }
            catch (Exception ex)
            {
                this.PrintMessageToDebugSp($"TcpServerStart() Exception: {ex.Message}");
            }

            return resBool;
        }

        public void TcpServer_Stop()
        {
            if (tcpServer != null)
            {
                try
                {
                    // Handlers are detached before Stop, so events raised while the server shuts
                    // down no longer reach this component. A single disconnect trigger is enqueued
                    // afterwards in their place.
                    tcpServer.ClientConnected -= this.TcpServer_ClientConnected;
                    tcpServer.ClientDisconnected -= this.TcpServer_ClientDisconnected;
                    tcpServer.MessageReceived -= this.TcpServer_MessageReceived;
                    tcpServer.Stop();
                    tcpServerConnectedClients.Clear();
                    this._SpecialTriggerQueue.Enqueue(new SpecialTriggerData(SpecialName_TriggeredByTcpServerClientDisconnected));

                    if (DriverActivated && _initialized)
                    {
                        this.ProcessQueues_ProcessingImplementationSpecific();
                    }

                    this.PrintMessageToDebugSp("TCP_SERVER stopped.");
                }
                catch
                {
                }
            }

            foreach (var client in tcpServerConnectedClients.Values)
            {
                try
                {
                    client.Close();
                }
                catch
                {
                }
            }

            tcpServer = null;
        }

        private void TcpServer_MessageReceived(object sender, MessageEventArgs e)
        {
            // data received from clients
            lock (tcpServerReceivedMessages)
            {
                try
                {
                    // Messages are grouped per client, keyed by the remote endpoint text in
                    // "address:port" form. Each client's messages therefore keep their arrival
                    // order in their own queue.
                    if (e.Client != null && e.Client.Client != null && e.Client.Client.RemoteEndPoint != null)
                    {
                        var key = e.Client.Client.RemoteEndPoint.ToString();
                        if (!tcpServerReceivedMessages.ContainsKey(key))
                        {
                            tcpServerReceivedMessages.Add(key, new Queue<string>());
                        }
                        tcpServerReceivedMessages[key].Enqueue(e.Message);

                        // trigger the driver
                        this._SpecialTriggerQueue.Enqueue(new SpecialTriggerData(SpecialName_TriggeredByTcpServerDataReceived));

                        // The trigger is enqueued even when the driver is inactive or not yet
                        // initialized; only the immediate processing is skipped in that case.
                        if (DriverActivated && _initialized)
                        {
                            this.ProcessQueues_ProcessingImplementationSpecific();
                        }
                    }
                }
                catch
                {
                }
            }
        }

        private void TcpServer_ClientDisconnected(object sender, ClientEventArgs e)
        {
            try
            {                
                // Clients are keyed by e.RemoteEndpoint, the same text used when they connected,
                // so the matching entry is removed. An endpoint that is not in the map is skipped,
                // but the log message and trigger still happen.
                if (!string.IsNullOrEmpty(e.RemoteEndpoint))
                {
                    var clientId = e.RemoteEndpoint;

                    if (tcpServerConnectedClients.ContainsKey(clientId))
                    {
                        tcpServerConnectedClients.Remove(clientId);
                    }

                    this.PrintMessageToDebugSp($"TCP_SERVER: Client <{clientId}> disconnected.", false);

                    // trigger the driver
                    this._SpecialTriggerQueue.Enqueue(new SpecialTriggerData(SpecialName_TriggeredByTcpServerClientDisconnected));

                    if (DriverActivated && _initialized)
                    {
                        this.ProcessQueues_ProcessingImplementationSpecific();
                    }
                }
            }
            catch
            {
            }
        }

        private void TcpServer_ClientConnected(object sender, ClientEventArgs e)
        {
            try
            {             
                // A client without endpoint text or socket object is ignored entirely, with no log
                // and no trigger. A repeated endpoint keeps the first stored client object but
                // still logs and triggers again.
                if (!string.IsNullOrEmpty(e.RemoteEndpoint) && e.Client != null)
                {
                    var clientId = e.RemoteEndpoint;

                    if (!tcpServerConnectedClients.ContainsKey(clientId))
                    {
                        tcpServerConnectedClients.Add(clientId, e.Client);
                    }

                    this.PrintMessageToDebugSp($"TCP_SERVER: Client <{clientId}> connected.", false);

                    // trigger the driver
                    this._SpecialTriggerQueue.Enqueue(new SpecialTriggerData(SpecialName_TriggeredByTcpServerClientConnected));

                    if (DriverActivated && _initialized)
                    {
                        this.ProcessQueues_ProcessingImplementationSpecific();
                    }
                }
            }
            catch
            {
            }
        }

        public object TcpServer_GetConnectedClients()
        {
            // The empty table is built by running "return {}" in the interpreter. This call sits
            // outside the try, so _lua must be set and any failure here reaches the caller.
            var retTable = (LuaTable)_lua.DoString("return {}", "chunk")[0];
            try
            {
                foreach (var clientId in this.tcpServerConnectedClients.Keys)
                {
                    // Keys.Count + 1 is used as the next index, so the first client lands at
                    // Lua's usual index 1.
                    retTable[retTable.Keys.Count + 1] = clientId;
                }
            }
            catch { }

            return retTable;
        }

        /// <summary>
        /// Gets the next message received via tcp server.
        /// </summary>
        /// <returns>The message or null if no message waits in the buffer.</returns>
        public string TcpServer_GetNextReceivedMessage()
        {
            string retStr = null;
            // Uses the same lock object as TcpServer_MessageReceived, so a dequeue here never
            // overlaps an enqueue from the socket event.
            lock (tcpServerReceivedMessages)
            {
                try
                {
                    // Each call returns one message, taken from the first client in key
                    // enumeration order that has any pending. A drained queue is removed, so the
                    // map only holds clients with waiting data. The break right after Remove ends
                    // the enumeration before it would be advanced over the changed collection.
                    foreach (var key in tcpServerReceivedMessages.Keys)
                    {
                        if (tcpServerReceivedMessages[key].Count > 0)
                        {
                            retStr = tcpServerReceivedMessages[key].Dequeue();
                            if (tcpServerReceivedMessages[key].Count == 0)
                            {
                                tcpServerReceivedMessages.Remove(key);
                            }
                            break;
                        }
                    }
                }
                catch
                {
                }
            }

            return retStr;
        }

        /// <summary>
        /// Sends data via tcp.
        /// </summary>
        /// <param name="data">The data to send.</param>
        /// <param name="addNewline">Flag to toggle addition of newline char at the end of data.</param>
        /// <returns>Success</returns>
        public bool TcpServer_SendString(string data, string clientId = null, bool addNewline = false)
        {
            var resBool = false;
            if (tcpServer != null)
            {
                lock (tcpServerConnectedClients)
                {
                    try
                    {
                        // The newline is appended once before any send, so a broadcast delivers
                        // identical text to every client.
                        if (addNewline)
                        {
                            data += Environment.NewLine;
                        }

                        // A null or empty clientId broadcasts and reports true even when no client
                        // is connected. A named client that is not in the map yields false without
                        // a log message. If one send throws during a broadcast, the clients before
                        // it have already received the data and the result is false.
                        if (string.IsNullOrEmpty(clientId))
                        {
                            foreach (var client in tcpServerConnectedClients.Values)
                            {
                                tcpServer.SendMessage(client, data);
                            }

                            resBool = true;
                        }
                        else
                        {
                            if (tcpServerConnectedClients.ContainsKey(clientId))
                            {
                                tcpServer.SendMessage(tcpServerConnectedClients[clientId], data);
                                resBool = true;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        PrintMessageToDebugSp($"TcpSendString() Exception: {ex.Message}");
                    }
                }
            }
            else
            {
                PrintMessageToDebugSp("TcpSendString() Error - tcp client not connected.");
            }
            return resBool;
        }
        public bool TcpClient_Connect(string server, int port)
        {
            // Both TcpClient_Connect and TcpConnect lead to the same single client connection held
            // in tcpClient.
            return this.TcpConnect(server, port);
        }

        public bool TcpConnect(string server, int port)
        {
            var resBool = false;
            try
            {
                // An earlier client is disconnected before a new wrapper takes its place, so at
                // most one client connection is held at a time.
                if (tcpClient != null)
                {
                    tcpClient.Disconnect();
                }
                tcpClient = new TcpClientWrapper();

                tcpClient.Connected += this.TcpClient_Connected;
                tcpClient.Disconnected += this.TcpClient_Disconnected;
                tcpClient.DataReceived += this.TcpClient_DataReceived;

                resBool = tcpClient.Connect(server, port, out var statusMsg);
                if (resBool)
                {
                    this.PrintMessageToDebugSp("TcpConnect() OK: ");
                }
                else
                {
                    this.PrintMessageToDebugSp($"TcpConnect() ERROR: {statusMsg}");
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp($"TcpConnect() Exception: {ex.Message}");
            }

            return resBool;
        }

        private void TcpClient_DataReceived(object sender, DataReceivedEventArgs e)
        {
            // Logs before taking the lock, then buffers each DataReceived chunk as a single queue
            // entry. Message boundaries therefore follow the wrapper's events, not any line
            // structure. TcpReadString and TcpClient_GetNextReceivedMessage later consume these
            // entries from tcpClientReceivedMessages.
            this.PrintMessageToDebugSp("TCP Client Data Received: " + e.Data, verbose: true);
            lock (tcpClientReceivedMessages)
            {
                try
                {
                    tcpClientReceivedMessages.Enqueue(e.Data);
                    
                    // trigger the driver
                    this._SpecialTriggerQueue.Enqueue(new SpecialTriggerData(SpecialName_TriggeredByTcpClientDataReceived));

                    if (DriverActivated && _initialized)
                    {
                        this.ProcessQueues_ProcessingImplementationSpecific();
                    }
                }
                catch
                {
                }
            }
        }

        private void TcpClient_Disconnected(object sender, EventArgs e)
        {
            // Only enqueues a disconnect trigger. tcpClient stays set, so send and read calls keep
            // reaching the wrapper until TcpClose is called.
            this.PrintMessageToDebugSp("TCP_CLIENT Disconnected", verbose: true);
            try
            {
                // trigger the driver
                this._SpecialTriggerQueue.Enqueue(new SpecialTriggerData(SpecialName_TriggeredByTcpClientDisconnected));

                if (DriverActivated && _initialized)
                {
                    this.ProcessQueues_ProcessingImplementationSpecific();
                }
            }
            catch
            {
            }
        }

        private void TcpClient_Connected(object sender, EventArgs e)
        {
            // The script learns of the new connection only through the _tcpclient_connected
            // trigger enqueued here.
            this.PrintMessageToDebugSp("TCP_CLIENT Connected", verbose: true);
            try
            {
                // trigger the driver
                this._SpecialTriggerQueue.Enqueue(new SpecialTriggerData(SpecialName_TriggeredByTcpClientConnected));

                if (DriverActivated && _initialized)
                {
                    this.ProcessQueues_ProcessingImplementationSpecific();
                }
            }
            catch
            {
            }
        }

        public void TcpClient_Close()
        {
             this.TcpClose();
        }

        public void TcpClose()
        {
            if (tcpClient != null)
            {
                try
                {
                    // Handlers are detached first, so Disconnect no longer reaches
                    // TcpClient_Disconnected. The disconnect trigger is then enqueued exactly once
                    // by hand.
                    tcpClient.Connected -= this.TcpClient_Connected;
                    tcpClient.Disconnected -= this.TcpClient_Disconnected;
                    tcpClient.DataReceived -= this.TcpClient_DataReceived;
                    tcpClient.Disconnect();
                    this._SpecialTriggerQueue.Enqueue(new SpecialTriggerData(SpecialName_TriggeredByTcpClientDisconnected));

                    if (DriverActivated && _initialized)
                    {
                        this.ProcessQueues_ProcessingImplementationSpecific();
                    }
                }
                catch
                {
                }
            }
            // Set to null even when Disconnect threw, so a failed close still leaves no client for
            // TcpSendString or TcpReadString.
            tcpClient = null;
        }

        public bool TcpClient_SendString(string data, bool addNewline = false)
        {
            return this.TcpSendString(data, addNewline);
        }

        public bool TcpSendString(string data, bool addNewline = false)
        {
            var resBool = false;
            if (tcpClient != null)
            {
                try
                {
                    // Environment.NewLine is "\r\n" on Windows and "\n" on Linux and macOS, so the
                    // bytes sent depend on the host operating system.
                    if (addNewline)
                    {
                        data += Environment.NewLine;
                    }
                    tcpClient.SendData(data);
                    resBool = true;
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp($"TcpSendString() Exception: {ex.Message}");
                }
            }
            else
            {
                PrintMessageToDebugSp("TcpSendString() Error - tcp client not connected.");
            }
            return resBool;
        }

        /// <summary>
        /// Gets the next message received via tcp client.
        /// </summary>
        /// <returns>The message or null if no message waits in the buffer.</returns>
        public string TcpClient_GetNextReceivedMessage()
        {
            string retStr = null;
            lock (tcpClientReceivedMessages)
            {
                try
                {
                    // This dequeues from the same queue that TcpReadString drains. A message taken
                    // here is no longer seen by a later TcpReadString, and the reverse also holds.
                    if (tcpClientReceivedMessages.Count > 0)
                    {
                        retStr = tcpClientReceivedMessages.Dequeue();
                    }
                }
                catch
                {
                }
            }

            return retStr;
        }

        /// <summary>
        /// Reads a string from the incoming tcp stream.
        /// </summary>
        /// <param name="timeout">Number of ms to wait for the data.</param>
        /// <param name="endMarker">Optional string that marks the end. If not provided data will be retrieved as long as data is 
        /// available or the timeout rises. If set, the function will finish at endMarker even if the timeout is still valid or data is available.
        /// If there is no endMarker available after the timeout, all current data will be returned.
        /// If no endMarker is defined, not available available or data are missing, the function will return at timeout with all 
        /// avaialble data.</param>
        /// <returns>The string if available, null otherwise.</returns>
        public string TcpClient_ReadString(int timeout = 100, string endMarker = null, bool debug = true)
        {
            return this.TcpReadString(timeout, endMarker, debug);
        }

        public string TcpReadString(int timeout = 100, string endMarker = null, bool debug = true)
        {
            var retStr = string.Empty;

            if (tcpClient != null)
            {
                try
                {
                    // Environment.TickCount is the start mark that TimeFunctions.IsTimeoutEllapsed
                    // compares against the timeout in milliseconds.
                    var startEllapsed = Environment.TickCount;
                    if (string.IsNullOrEmpty(endMarker))
                    {
                        if (debug)
                        {
                            PrintMessageToDebugSp("Read string from stream as long as data are available...", false, true);
                        }
                        // Without an end marker, each pass drains every buffered chunk and then
                        // sleeps 50 ms. Another pass runs only if new data arrived during that
                        // sleep and the timeout has not passed.
                        do
                        {
                            lock (tcpClientReceivedMessages)
                            {
                                while (tcpClientReceivedMessages.Count > 0)
                                {
                                    retStr += tcpClientReceivedMessages.Dequeue();
                                }
                            }

                            // wait some time for data come in
                            Thread.Sleep(50);
                        }
                        while (tcpClientReceivedMessages.Count > 0 && !TimeFunctions.IsTimeoutEllapsed(startEllapsed, timeout));

                        if (debug)
                        {
                            // "\r" and "\n" are written as escape text so the logged result stays
                            // on one debug line.
                            PrintMessageToDebugSp($"Read string from stream done -> {retStr.Replace("\r", "\\r").Replace("\n", "\\n")}", false, true);
                        }
                    }
                    else
                    {
                        if (debug)
                        {
                            PrintMessageToDebugSp($"Read string from stream - until <{endMarker.Replace("\r", "\\r").Replace("\n", "\\n")}>...", false, true);
                        }

                        // With an end marker, passes continue until the accumulated text contains
                        // the marker or the timeout passes. On timeout, everything gathered so far
                        // is returned, even without the marker.
                        do
                        {
                            lock (tcpClientReceivedMessages)
                            {
                                while (tcpClientReceivedMessages.Count > 0)
                                {
                                    retStr += tcpClientReceivedMessages.Dequeue();
                                }
                            }

                            // wait some time for data come in
                            Thread.Sleep(50);
                        }
                        while ((!retStr.Contains(endMarker)) && !TimeFunctions.IsTimeoutEllapsed(startEllapsed, timeout));

                        // Example: buffered "OK\r\nNEXT" with endMarker "\r\n" gives IndexOf 2,
                        // pos becomes 4, and the result is "OK\r\n". "NEXT" was already dequeued,
                        // so it is dropped and no later read returns it. When the marker appears
                        // more than once, everything after its first occurrence is cut.
                        if ((retStr.Contains(endMarker)) && !retStr.EndsWith(endMarker))
                        {
                            // there are data after the endMarker
                            // cut the endMarker and the data after endMarker
                            var pos = retStr.IndexOf(endMarker);
                            pos += endMarker.Length; // not forget to add the length of the endMarker
                            retStr = retStr.Substring(0, pos);
                        }

                        if (debug)
                        {
                            PrintMessageToDebugSp($"Read string from stream done -> {retStr.Replace("\r", "\\r").Replace("\n", "\\n")}", false, true);
                        }
                    }
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp($"TcpReadString() Exception: {ex.Message}");
                }
            }
            else
            {
                PrintMessageToDebugSp("TcpReadString() Error - tcp client not connected.");
            }
            return retStr;
        }

        /// <summary>
        /// Holds the values set by the last DoWebRequest call that went through
        /// WebRequests.Request. The form-encoded path returns before updating them.
        /// </summary>
        public string WebRequestGetLastError()
        {
            return _webRequestLastError;
        }

        public string WebRequestGetLastStatus()
        {
            return _webRequestLastStatus;
        }

        public string DoWebRequest(string url, string body, int requestType = 0, int queryFormat = 2, int authType = 0, string user = null, string passwordOrToken = null, object headers = null)
        {            
            var resStr = string.Empty;
            Authentication ? auth = null;
            // Authentication is built only when passwordOrToken is non-empty. The same text goes
            // into both Password and Token, and authType is cast to AuthenticationTypes as given.
            if (!string.IsNullOrEmpty(passwordOrToken))
            {
                auth = new Authentication();
                auth.AuthenticationType = (AuthenticationTypes)authType;
                auth.User = user;
                auth.Password = passwordOrToken;
                auth.Token = passwordOrToken;
            }
            Dictionary<string, string ? > ? hdrs = null;
            // Only a LuaTable is read as headers, and keys that are not strings, such as array
            // indexes, are skipped. Any other headers object is ignored and hdrs stays null.
            if (headers != null && headers.GetType() == typeof(LuaTable))
            {
                hdrs = new Dictionary<string, string>();
                LuaTable ? tbl = (LuaTable)headers;
                foreach (var key in tbl.Keys)
                {
                    if (key.GetType() == typeof(string))
                    {
                        hdrs.Add((string)key, (string)tbl[key]);
                    }
                }
            }
            // Form-encoded data bypasses WebRequests and is always posted with WebClient, whatever
            // requestType says. Example: body "a=1&b=x=y&c" yields only a=1, because "b=x=y"
            // splits into three parts and "c" into one.
            if (queryFormat == (int)QueryFormat.FormEncodedData)
            {
                var wc = new WebClient();
                var method = "POST";
                var data = new System.Collections.Specialized.NameValueCollection();
                var entries = body.Split('&');
                if (entries?.Length > 0)
                {
                    foreach (var e in entries)
                    {
                        var kvp = e.Split('=');
                        if (kvp.Length == 2)
                        {
                            data.Add(kvp[0], kvp[1]);
                        }
                    }
                }
                // Response bytes are decoded as UTF-8 regardless of any charset the server
                // declares. When no pair was parsed, nothing is sent and a fixed text is returned
                // in place of a response.
                if (data.Count > 0)
                {
                    // default encoding is: application/x-www-form-urlencoded
                    byte[] responsebytes = wc.UploadValues(url, method, data); // waits until transfer is done
                    var responsebody = Encoding.UTF8.GetString(responsebytes);                    

                    return responsebody;
                }
                else
                {
                    return "no parsable body defined";
                }
            }
            // On failure, a response body is still returned if there is one; only an empty body is
            // replaced by a "Status=... / Error=..." summary. The text alone therefore does not
            // show success, and WebRequestGetLastStatus and WebRequestGetLastError carry the
            // outcome.
            if (WebRequests.Request(url, auth, hdrs, body, timeout: 5000, (WebRequestTypes)requestType, (QueryFormat)queryFormat, out var str, out var status, out var wrError))
            {
                resStr = str;
            }
            else
            {
                if (string.IsNullOrEmpty(str))
                {
                    resStr = $"Status={status} / Error={wrError}";
                }
                else
                {
                    resStr = str;
                }
            }
            _webRequestLastError = wrError;
            _webRequestLastStatus = status.ToString();
            
            return resStr;
        }

        /// <summary>
        /// Stores a value to the internal storage.
        /// Optionally the value can be stored persistantly, so that it available in case of component restart. The value will not removed in case of scritp change, so it is 
        /// possible to reuse the value after change of the script.
        /// </summary>
        /// <param name="key">The key as access path to the value.</param>
        /// <param name="value">The value to store. 
        /// Supported data types are integer, float, boolean and string as simple data types or a table as key value pair with keys as string and 
        /// values of the simple data types (no nested tables).Also array's of the simple data types are supported.</param>
        /// <param name="persistant">Optionally, to store the value as persistant value (default is non persistant).</param>
        public void StoreValue(string key, object value, bool persistant = false)
        {
            // convert any collection (array or dictionary) to generic .Net objects as these can be serialized
            var storeValue = value;
            // Two forms are kept. storeValue goes into _valueStorage for RecallValue, and
            // persistantValue is the serializable shape written to the runtime config when
            // persistant is set. Plain values are used unchanged for both.
            var persistantValue = value;
            if (value != null)
            {
                var type = value.GetType();
                if (type == typeof(LuaTable))
                {                    
                    // The table entries are copied into a Dictionary<object, object>, which
                    // RecallValue turns back into a new LuaTable when the value is read.
                    var values = new Dictionary<object, object>();                    
                    var tabValue = (LuaTable)value;
                    foreach (var k in tabValue.Keys)
                    {
                        values.Add(k, tabValue[k]);
                    }
                    if (values.Count == 0) // empty table
                    {
                        persistantValue = null; // set to null as it will not be serialized (as no generic type available)
                    }
                    else // filled table
                    {
                        // to find out the type we check the first value
                        var firstValue = values.Values.First();
                        // Only entries whose value matches the kind of the first enumerated value
                        // are persisted, with keys turned into strings. Example: if that first
                        // value is true, {a=true, b="x", c=false} persists a and c as a
                        // string/bool list and drops b. The in-memory copy keeps all three.
                        if (firstValue.IsBoolean())
                        {
                            var persistentList = new SerializableStringBoolKeyValuePairList();
                            foreach (var kvp in values)
                            {
                                if (kvp.Value.IsBoolean())
                                {
                                    persistentList.Add(new SerializableStringBoolKeyValuePair(new KeyValuePair<string, bool>(kvp.Key.ToString(), Convert.ToBoolean(kvp.Value.ConvertToBooleanDotNetType()))));
                                }
                            }
                            persistantValue = persistentList;
                        }
                        else if (firstValue.IsString())
                        {
                            var persistentList = new SerializableStringStringKeyValuePairList();
                            foreach (var kvp in values)
                            {
                                if (kvp.Value.IsString())
                                {
                                    persistentList.Add(new SerializableStringStringKeyValuePair(new KeyValuePair<string, string>(kvp.Key.ToString(), Convert.ToString(kvp.Value.ConvertToStringDotNetType()))));
                                }
                            }
                            persistantValue = persistentList;
                        }
                        else if (firstValue.IsInteger() || firstValue.IsUnsignedInteger())
                        {
                            var persistentList = new SerializableStringLongKeyValuePairList();
                            foreach (var kvp in values)
                            {
                                if (kvp.Value.IsInteger())
                                {
                                    persistentList.Add(new SerializableStringLongKeyValuePair(new KeyValuePair<string, long>(kvp.Key.ToString(), Convert.ToInt64(kvp.Value.ConvertToNumericDotNetType()))));
                                }
                            }
                            persistantValue = persistentList;
                        }
                        else if (firstValue.IsFloat())
                        {
                            // Any entry passing IsNumeric is kept, converted to double, so
                            // integers mixed into a float table persist as doubles.
                            var persistentList = new SerializableStringDoubleKeyValuePairList();
                            foreach (var kvp in values)
                            {
                                if (kvp.Value.IsNumeric())
                                {
                                    persistentList.Add(new SerializableStringDoubleKeyValuePair(new KeyValuePair<string, double>(kvp.Key.ToString(), Convert.ToDouble(kvp.Value.ConvertToNumericDotNetType()))));
                                }
                            }
                            persistantValue = persistentList;
                        }
                    }
                    storeValue = values;
                }
                else if (type == typeof(object[]))
                {                    
                    // Clone is shallow, so later changes to the caller's array do not alter the
                    // stored one. The persistent form is a typed List chosen by the first element,
                    // in the same way as for tables.
                    storeValue = ((object[])value).Clone();
                    if (((object[])value).Length > 0)
                    {
                        var firstValue = ((object[])value)[0];
                        if (firstValue.IsBoolean())
                        {
                            var persistentList = new List<bool>();
                            foreach (var kvp in ((object[])value))
                            {
                                if (kvp.IsBoolean())
                                {
                                    persistentList.Add(kvp.ConvertToBooleanDotNetType());
                                }
                            }
                            persistantValue = persistentList;
                        }
                        else if (firstValue.IsString())
                        {
                            var persistentList = new List<string>();
                            foreach (var kvp in ((object[])value))
                            {
                                if (kvp.IsString())
                                {
                                    persistentList.Add((string)kvp.ConvertToStringDotNetType());
                                }
                            }
                            persistantValue = persistentList;
                        }
                        else if (firstValue.IsUnsignedInteger())
                        {
                            var persistentList = new List<uint>();
                            foreach (var kvp in ((object[])value))
                            {
                                if (kvp.IsUnsignedInteger())
                                {
                                    persistentList.Add((uint)kvp.ConvertToNumericDotNetType());
                                }
                            }
                            persistantValue = persistentList;
                        }
                        else if (firstValue.IsInteger())
                        {
                            var persistentList = new List<int>();
                            foreach (var kvp in ((object[])value))
                            {
                                if (kvp.IsInteger())
                                {
                                    persistentList.Add((int)kvp.ConvertToNumericDotNetType());
                                }
                            }
                            persistantValue = persistentList;
                        }
                        else if (firstValue.IsFloat())
                        {
                            var persistentList = new List<double>();
                            foreach (var kvp in ((object[])value))
                            {
                                if (kvp.IsNumeric())
                                {
                                    persistentList.Add((double)kvp.ConvertToDoubleDotNetType());
                                }
                            }
                            persistantValue = persistentList;
                        }
                    }
                }
            }
            
            // Storing a key again without persistant replaces only the in-memory value. If the key
            // was persistent before, it stays in _persistantKeys and its runtime copy keeps the
            // earlier value.
            if (!_valueStorage.ContainsKey(key))
            {
                _valueStorage.Add(key, storeValue);
            }
            else
            {
                _valueStorage[key] = storeValue;
            }

            if (persistant)
            {
                // The key list is rewritten only when a new key joins it, as one semicolon-joined
                // string. For example, keys "count" and "mode" give "count;mode" under
                // "ScriptVariable_Keys". The value itself goes to "ScriptVariable_count" and is
                // rewritten on every persistent store.
                if (!_persistantKeys.Contains(key))
                {
                     _persistantKeys.Add(key);
                    SetRTValue("ScriptVariable_Keys", string.Join(";", _persistantKeys));
                }

                SetRTValue("ScriptVariable_" + key, persistantValue);
            }
        }

        /// <summary>
        /// Recalls a value from the internal storage.
        /// </summary>
        /// <param name="key">The key as access path to the value.</param>
        /// <returns>The value if available, null otherwise.</returns>
        public object RecallValue(string key)
        {
            object retValue = null;
            if (_valueStorage.ContainsKey(key))
            {
                // we have to convert the dictionaries to lua tables, so that Lua is able to manage it!
                retValue = _valueStorage[key];
                // Only a Dictionary<object, object> made from a stored table is converted. Arrays
                // come back as the stored clone, and plain values come back as stored. If building
                // the table fails, the failure is logged and the dictionary itself is returned.
                if (retValue != null && retValue.GetType() == typeof(Dictionary<object, object>))
                {
                    try
                    {
                        var dictVariable = (Dictionary<object, object>)retValue;
                        // A fresh table is built on each call, so changes the script makes to the
                        // returned table do not reach the stored dictionary unless StoreValue is
                        // called again.
                        var tabVariable = (LuaTable)_lua.DoString("return {}", "chunk")[0];

                        foreach (var k in dictVariable.Keys)
                        {
                            tabVariable[k] = dictVariable[k];
                        }
                        retValue = tabVariable;
                    }
                    catch (Exception)
                    {
                        PrintMessageToDebugSp($"Exception converting the saved dictionary {key} to lua table", true);
                    }
                }

                return retValue;
            }
            return null; // value does not exist
        }

        /// <summary>
        /// Clears the variable storage.
        /// </summary>
        /// <param name="clearCurrentValuesOfInputsandOutputs">Optional flag so that not only the value storage is cleared, but also the current values of inputs and outputs (default is false).</param>
        public void ClearStorage(bool clearCurrentValuesOfInputsandOutputs = false)
        {            
            _valueStorage.Clear();

            // Each persistent runtime value is deleted separately, with failures ignored. The key
            // list is then emptied both in the config and in memory.
            foreach (var key in _persistantKeys)
            {
                try
                {
                    this.DeleteRTValue("ScriptVariable_" + key);
                }
                catch
                {
                }
            }
            SetRTValue("ScriptVariable_Keys", "");
            _persistantKeys.Clear();

            // Only the _currentValue of each channel in _inputs and _outputs is reset to null;
            // shared properties are not written here.
            if (clearCurrentValuesOfInputsandOutputs)
            {
                // clear current input values
                foreach (var kvp in _inputs)
                {
                    kvp.Value._currentValue = null;
                }

                // clear current output values
                foreach (var kvp in _outputs)
                {
                    kvp.Value._currentValue = null;
                }                
            }
        }

        /// <summary>
        /// Removes a value from the internal storage.
        /// </summary>
        /// <param name="key">The key of the value to remove</param>
        public void RemoveValueFromStorage(string key)
        {
            if (_valueStorage.ContainsKey(key))
            {
                _valueStorage.Remove(key);
            }

            // For a persistent key, the runtime value is deleted and the joined key list is
            // rewritten from the remaining keys. A key that was never persistent leaves the config
            // unchanged.
            if (_persistantKeys.Contains(key))
            {
                _persistantKeys.Remove(key);
                try
                {
                    this.DeleteRTValue("ScriptVariable_" + key);
                }
                catch
                {
                }

                SetRTValue("ScriptVariable_Keys", string.Join(";", _persistantKeys));
            }
        }

        /// <summary>
        /// Pauses the script execution.
        /// </summary>
        /// <param name="delay">Number of ms to wait.</param>
        public void Sleep(int delay)
        {
            // Polls with one-millisecond sleeps until the timeout passes, blocking the calling
            // thread for that time. Thread.Sleep(1) can last longer than 1 ms depending on the
            // operating system's timer resolution, so the pause may overshoot delay slightly.
            var startEllapsed = Environment.TickCount;
            while (!TimeFunctions.IsTimeoutEllapsed(startEllapsed, delay))
            {
                Thread.Sleep(1);
            }
        }

        public string GetComponentName()
        {
            return this.Name;
        }

        /// <summary>
        /// Reads the value of an input SP by its name.
        /// </summary>
        /// <param name="inputName">The name of the input, as defined in script code.</param>
        /// <returns>The value the SP currently holds. Voids datatypes will be converted into the corresponding synonymous type.
        /// Lists and LuaArray will be terned into the correspondig LuaTable</returns>
        public object ReadInputSpFromLua(string inputName)
        {
            // Passing index 0 makes a single-element input read its only property and an array
            // input read its first element.
            return ReadInputSpFromLua(inputName, 0);
        }

        /// <summary>
        /// Reads the value of an input SP at a specific index by its name.
        /// </summary>
        /// <param name="inputName">The name of the input, as defined in script code.</param>
        /// <param name="index">The index within the input to read the value.</param>
        /// <returns>The value the SP currently holds. Voids datatypes will be converted into the corresponding synonymous type.
        /// Lists and LuaArray will be terned into the correspondig LuaTable</returns>
        public object ReadInputSpFromLua(string inputName, int index)
        {
            // Returns null while the driver is off or stopping, without any log message, so the
            // script sees a missing value rather than an error.
            if (!DriverActivated || StopRequested)
            {
                return null;
            }

            if (string.IsNullOrEmpty(inputName))
            {
                PrintMessageToDebugSp("ReadInputSpFromLua() name is null or empty");
                return null;
            }
            if (!_inputs.ContainsKey(inputName))
            {
                PrintMessageToDebugSp($"Input with name <{inputName}> not defined.", true);
                return null;
            }

            try
            {
                // Single-element inputs map to the property named without an index, and index is
                // ignored for them. Array inputs map through GetSpNameFromChannelName with the
                // index. Example: with NumberOfElements 4, indexes 0 to 3 are read and 4 is
                // rejected with a log message. A name with no matching shared property yields
                // null.
                if (_inputs[inputName].NumberOfElements == 1)
                {
                    var spInput = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(_inputs[inputName]));
                    if (spInput != null)
                    {
                        return spInput.GetCurrentNetValue();
                    }
                }
                else
                {
                    if (index > (long)(_inputs[inputName].NumberOfElements - 1))
                    {
                        PrintMessageToDebugSp($"Index <{index}> is greater than number of elements for input <{inputName}>.", true);
                        return null;
                    }
                    var spInput = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(_inputs[inputName], index));
                    if (spInput != null)
                    {
                        return spInput.GetCurrentNetValue();
                    }
                }
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp("ReadInputSpFromLua() Execption in the LUA interpreter during processing of input " + inputName + ": " + ExceptionHelper.GetaAllMessages(e), true);                
            }

            return null;
        }
    }
}

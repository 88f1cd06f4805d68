using System;
using Sydefen.ComponentUtils.OCPP.V16.Core;
using Sydefen.ComponentUtils.OCPP.V16;
using WebSocketSharp;
using Sydefen.ComponentUtils.OCPP.V16.RemoteTrigger;
using Sydefen.ComponentUtils.OCPP.V16.SmartCharging;
using System.Timers;
using Sydefen.ComponentUtils.OCPP.V16.ListManagement;
using System.Collections.Generic;
using System.Threading;
using Sydefen.Utils;
using System.Collections.Concurrent;
using System.Net.Security;
using Sydefen.Definitions.OcppClient;

namespace Sydefen.ComponentUtils.OcppClient
{
  public class OcppClientWrapper : IDisposable
  {
    #region Wrpper-Specific Definitions
    private OcppConnectionConfig Connection;
    private WebSocket WebSocket;
    private bool? _websocketConnected = null;
    private Guid WebSocketGuid = Guid.Empty;
    private Guid LastClosedWebsocketGuid = Guid.Empty;
    private System.Timers.Timer HeartBeatTimer;
    private System.Timers.Timer PingTimer;

    //a seperate timer che could be controlled seperately by the ChargeStationManager....
    private System.Timers.Timer ConnectionCheckTimer;
    private object HeartBeatTimerLock = new object();
    private object guidLock = new object();
    private int HeartbeatInterval = 0;
    private int PingInterval = 0;
    private bool _StopRequested = false;
    private bool ExtendedVerboseDebug = false;
    private string LastBootNotificationRequestMessageId = null;
    private string StationId = null;

    #region Response Handlers    
    /// <summary>
    /// Handles a BootNotification reply that arrived unawaited. It applies the backend's heartbeat
    /// interval and raises OnMessage; parse errors only go to OnDebug.
    /// </summary>
    private void HandleResponse_BootNotification(OcppMessage msg, string message)
    {
      try
      {
        IAction Action = msg.Parse<BootNotificationResponse>(true);
        BootNotificationResponse resp = Action as BootNotificationResponse;
        // A Rejected status or an interval of 0 or less leaves the current heartbeat timer
        // unchanged.
        if (resp.Status != BootNotificationResponseStatus.Rejected && resp.Interval > 0)
        {
          this.HeartbeatInterval = resp.Interval;
          this.StartHeartbeatTimer();
        }
        SendEventMessage($"Received BootNotificationResponse. Status={resp.Status} / HeartbetInterval={resp.Interval}", message, Action);
      }
      catch (Exception ex)
      {
        SendEventDebug($"Exception in BootNotificationResponse() -> {ex.Message}\r\nMessage was: {message}");
      }
    }
    #endregion //Response-Handlers
    #endregion Wrpper-Specific Definitions

    #region OcppClient
    #region public Event Handlers
    /// <summary>
    /// An event to report library-internal debug information.
    /// Primarily intended for development/diagnosis only...
    /// </summary>
    /// <remarks>
    /// The event may be received from any thread and it makes the decission upfront if an event data
    /// is provided. The event handler should be attached as late as possible if at all since
    /// right messages a already early cast within the constructor and while connecting.
    /// </remarks>
    public event DebugDelegate OnDebug;

    /// <summary>
    /// An event notifying all changes in the connection status.
    /// The event may be received from any thread.
    /// </summary>
    public event ConnectionDelegate OnConnection;

    /// <summary>
    /// An event delivering the OCPP commands transmitted to the backend and received from the backend.
    /// The event may be received from any thread.
    /// </summary>
    public event TransmissionDelegate OnTransmission;

    /// <summary>
    /// An event delivering the OCPP commands received and their result.
    /// The event may be received from any thread.
    /// </summary>
    public event MessageReceivedDelegate OnMessage;
    #endregion//Event Handlers

    #region public Members
    public BootInfo BootInfo = new BootInfo();

    /// <summary>
    /// A lookup table (dictionary) that maps a message id of a websocket message
    /// to an ocpp message that indicates if a answer was received or both que and answer was received 
    /// </summary>
    public ConcurrentDictionary<string, OcppMessage> AwaitedResponses = new ConcurrentDictionary<string, OcppMessage>();
    #endregion public Members

    #region Constructor
    /// <summary>
    /// 
    /// </summary>
    /// <param name="connection"></param>
    /// <param name="bootInfo">due to automatic boot noticiation on re-connect this info has to be provided at instantiation time</param>
    public OcppClientWrapper(OcppConnectionConfig connection,BootInfo bootInfo)
    {
      this.Connection = connection;
      this.BootInfo = bootInfo; 
    }
    #endregion Constructor

    #region Connect
    public void UpdateStationId(string stationId)
    {
      StationId = stationId;
    }
    public void UpdateBootInfo(BootInfo bootInfo)
    {
      BootInfo = bootInfo;
    }
    /// <summary>
    /// Opens Websocket and starts according timers (except heartbeat that ist started because
    /// as documented in chapter 4.1 of OCPP1.6 the boot notification must be processed before
    /// start of heartbeating
    /// </summary>
    /// <param name="stationId"></param>
    /// <param name="connectionCheckInterval"></param>
    /// <param name="heartbeatInterval"></param>
    /// <param name="pingInterval"></param>
    /// <param name="error"></param>
    /// <returns></returns>
    public bool Connect(string stationId,int connectionCheckInterval, int heartbeatInterval,int pingInterval,out string error)
    {
      // These values are stored before connecting because the open handler may fire during
      // Connect() and reads PingInterval, HeartbeatInterval and StationId.
      HeartbeatInterval = heartbeatInterval;
      PingInterval = pingInterval;
      StationId = stationId;
      _StopRequested = false;
      error = "";
      bool result = false;
      try
      {
        // On failure, error collects text with a " / " prefix. The return value is false unless
        // the socket is alive.
        WebSocket websocket = GetAndConnectWebsocket(stationId, out string websocketError);
        if (!string.IsNullOrEmpty(websocketError))
        {
          error += $" / WebSocketError: {websocketError}";
        }
        if (websocket != null)
        {          
          WebSocket = websocket;
          result = WebSocket.IsAlive;
        }
      }
      catch (Exception ex)
      {
        error += $" / Exception: {ex.Message}";
      }
      // Started even when the first connect failed, so later checks can reconnect. An interval of
      // 0 or less disables automatic reconnection.
      StartConnectionCheckTimer(connectionCheckInterval);
      return result;
    }

    /// <summary>
    /// Creates and starts timer to regulary check the web socket connection and re-connects if needed
    /// </summary>
    /// <param name="interval"></param>
    private void StartConnectionCheckTimer(int interval)
    {
      // The old timer is always removed first, so calling this again never leaves two timers
      // running.
      StopConnectionCheckTimer();
      if (interval > 0)
      {
        try
        {
          ConnectionCheckTimer = new System.Timers.Timer();
          // Intervals are in seconds. For example, 30 becomes 30000 ms.
          ConnectionCheckTimer.Interval = (double)interval * 1000;
          ConnectionCheckTimer.Elapsed += new ElapsedEventHandler(ConnectionCheckTimer_Elapsed);
          ConnectionCheckTimer.Start();
        }
        catch (Exception ex)
        {
          SendEventDebug($"StartConnectionCheckTimer() exception: {ex.Message}");
        }
      }
      return;
    }

    /// <summary>
    /// Stops the connection check timer
    /// </summary>
    private void StopConnectionCheckTimer()
    {
      if (ConnectionCheckTimer != null)
      {
        try
        {
          ConnectionCheckTimer.Elapsed -= ConnectionCheckTimer_Elapsed;
          ConnectionCheckTimer.Stop();
          ConnectionCheckTimer = null;
        }
        catch (Exception ex)
        {
          SendEventDebug($"StopConnectionCheckTimer() exception: {ex.Message}");
        }
      }
    }

    /// <summary>
    /// Change the interval in which a heartbeat message is sent (if the interval > 0)
    /// or stopps all hatbeating (if <= 0)
    /// </summary>
    /// <param name="interval"></param>
    public void ChangeHartbeatInterval(int interval)
    {
      // An interval of 0 or less stops heartbeating.
      HeartbeatInterval = interval;
      StartHeartbeatTimer();
    }

    /// <summary>
    /// Creates and starts the timer used to send regular heartbeat meassages to the backend
    /// </summary>
    private void StartHeartbeatTimer()
    {
      // The lock keeps a reply-driven restart and an open-driven restart from both creating
      // timers, which could otherwise leave a timer running that nothing stops.
      lock (HeartBeatTimerLock)
      {
        StopHeartbeatTimer();
        if (HeartbeatInterval > 0)
        {
          try
          {
            HeartBeatTimer = new System.Timers.Timer();
            HeartBeatTimer.Interval = (double)HeartbeatInterval * 1000;
            HeartBeatTimer.Elapsed += new ElapsedEventHandler(HeartbeatTimer_Elapsed);
            HeartBeatTimer.Start();
          }
          catch (Exception ex)
          {
            SendEventDebug($"StartHeartbeatTimer() exception: {ex.Message}");
          }
        }
      }
    }

    /// <summary>
    /// Stops the heartbeat timer
    /// </summary>
    private void StopHeartbeatTimer()
    {
      if (HeartBeatTimer != null)
      {
        try
        {
          HeartBeatTimer.Elapsed -= HeartbeatTimer_Elapsed;
          HeartBeatTimer.Stop();
          HeartBeatTimer = null;
        }
        catch (Exception ex)
        {
          SendEventDebug($"StopHeartbeatTimer() exception: {ex.Message}");
        }
      }
    }

    /// <summary>
    /// Creates and starts the timer used to send regular ping meassages to the webserver
    /// </summary>
    private void StartPingTimer()
    {
      StopPingTimer();
      if (PingInterval > 0)
      {
        try
        {
          PingTimer = new System.Timers.Timer();
          PingTimer.Interval = (double)PingInterval * 1000;
          PingTimer.Elapsed += new ElapsedEventHandler(PingTimerTimer_Elapsed);
          PingTimer.Start();
        }
        catch(Exception ex)
        {
          SendEventDebug($"StartPingTimer() exception: {ex.Message}");
        }
      }
    }

    /// <summary>
    /// Stops the ping timer
    /// </summary>
    private void StopPingTimer()
    {
      if(PingTimer != null)
      {
        try
        {
          PingTimer.Elapsed -= PingTimerTimer_Elapsed;
          PingTimer.Stop();
          PingTimer = null;
        }
        catch(Exception ex)
        {
          SendEventDebug($"StopPingTimer() exception: {ex.Message}");
        }
      }
    }

    #region Timer Elpased Event Hanlders
    private void HeartbeatTimer_Elapsed(object sender, ElapsedEventArgs e)
    {
      // The _StopRequested check makes a tick that was already queued after Close() stop its own
      // timer instead of sending.
      if (!_StopRequested)
      {
        SendHeartbeat();
      }
      else
      {
        StopHeartbeatTimer();
      }
    }

    private void PingTimerTimer_Elapsed(object sender, ElapsedEventArgs e)
    {
      if (!_StopRequested)
      {
        SendPing();
      }
      else
      {
        StopPingTimer();
      }
    }

    private void ConnectionCheckTimer_Elapsed(object sender, ElapsedEventArgs e)
    {
      if (!_StopRequested)
      {
        CheckAndRefreshConnection();
      }
      else
      {
        StopConnectionCheckTimer();
      }
    }
    #endregion //Timer Elapsed Event Handlers

    #region Connection Check and Refresh
    /// <summary>
    /// Checks the web socket connection and re-connects if needed
    /// </summary>
    private void CheckAndRefreshConnection()
    {
      // Without a socket, because Connect never got one, no reconnect is attempted.
      if (WebSocket != null)
      {
        if (!WebSocket.IsAlive)
        {
          SendEventDebug($"CheckAndRefreshConnection() - WebSocket is no longer alive. Trying to reastablish...", true);
          try
          {
            RefreshWebsocket();
          }
          catch (Exception)
          {
            SendEventDebug($"CheckAndRefreshConnection() Exception re-connectiong", true);
          }
        }
      }
    }

    /// <summary>
    /// Tries to re-establish the connection
    /// </summary>
    private void RefreshWebsocket()
    {
      // The new socket is built and connected before the old one is detached, so on failure the
      // old socket stays in place for the next check.
      WebSocket websocket = GetAndConnectWebsocket(StationId, out string error);
      if (websocket != null)
      {
        if (WebSocket != null)
        {
          // Handlers are detached before Close() so the old socket's close event cannot mark the
          // fresh connection as down.
          WebSocket.OnMessage -= _wss_OnMessage;
          WebSocket.OnError -= _wss_OnError;
          WebSocket.OnOpen -= _wss_OnOpen;
          WebSocket.OnClose -= _wss_OnClose;
          WebSocket.Close();
          WebSocket = null;
        }
        WebSocket = websocket;
        SendEventDebug($"RefreshWebsocket() - re-newed WebSocket connection", true);
      }
      else
      {
        SendEventDebug($"RefreshWebsocket() - Error re-newing WebSocket connection: {error}", true);
      }
    }
    #endregion //Connection Check and Refresh


    #region Websocket creation and connection
    /// <summary>
    /// Creates and connects a websocket
    /// </summary>
    /// <param name="stationId">Station or Cabin ID</param>
    /// <param name="error">error message</param>
    /// <returns>The websocket or null if failed</returns>
    private WebSocket GetAndConnectWebsocket(string stationId, out string error)
    {
      error = "";
      WebSocket websocket = null;
      string uri = "";
      if (!Connection.UseSecureconnection)
      {
        uri = $"ws://{Connection.BackendIp}:{Connection.Port}/{Connection.BaseUrl}/{stationId}";
      }
      else
      {
        uri = $"wss://{Connection.BackendIp}:{Connection.PortSecure}/{Connection.BaseUrl}/{stationId}";
      }
      try
      {
        websocket = new WebSocket(uri);    
        websocket.OnMessage += _wss_OnMessage;
        websocket.OnError += _wss_OnError;
        websocket.OnOpen += _wss_OnOpen;
        websocket.OnClose += _wss_OnClose;
                
        if (Connection.Authentication)
        {
          websocket.SetCredentials(Connection.User, Connection.Password, true);
        }
        
        //https://stackoverflow.com/questions/50307435/set-minimum-tls-version-when-connecting-to-a-wss-endpoint-in-websocket4net?rq=1
        if (websocket.IsSecure)
        {
          // Only certificates with no policy errors are accepted, and only TLS 1.2 is offered, so
          // backends that offer only other protocol versions cannot connect.
          websocket.SslConfiguration.ServerCertificateValidationCallback =
                (sender, certificate, chain, sslPolicyErrors) => { return sslPolicyErrors == SslPolicyErrors.None; };
          websocket.SslConfiguration.EnabledSslProtocols = System.Security.Authentication.SslProtocols.Tls12;
        }
        // The GUID is renewed and Connect() is called under guidLock, the same lock the open and
        // close handlers take, so a handler always sees the GUID of the socket generation being
        // connected.
        lock (guidLock)
        {
          try
          {
            WebSocketGuid = Guid.NewGuid();
            // Connection.Timeout is in seconds and is also used as the default answer wait in
            // SendRequest.
            websocket.WaitTime = TimeSpan.FromSeconds(Connection.Timeout);
            // Connect() failures are swallowed. The socket is still returned, and callers judge
            // success by IsAlive, by the connection-check timer, or by a non-empty error.
            websocket.Connect();
          }
          catch
          {
          }
        }
      }
      catch (Exception ex)
      {
        error += "Error opening web socket: " + ex.Message;
      }
      return websocket;
    }
    #endregion //Websocket creation and connection
    #endregion

    #region Send Heartbeat
    /// <summary>
    /// Send a heartbeat message
    /// </summary>
    private void SendHeartbeat()
    {
      // A local copy guards against the WebSocket member being swapped by RefreshWebsocket between
      // the check and the use.
      WebSocket websocket = WebSocket;
      if (websocket != null && websocket.IsAlive)
      {
        try
        {
          // Heartbeats always wait for an answer, so each tick can block this timer thread for up
          // to Connection.Timeout seconds.
          if (!SendRequest_Heartbeat(out HeartbeatResponse r1, out string error))
          {
            SendEventDebug($"Error sending heartbeat: {error}");
          }
          else
          {
            SendEventDebug($"SendHeartbeat() - sending heartbeat message succeed", true);
          }
        }
        catch (Exception)
        {
          SendEventDebug($"SendHeartbeat() Exception sending keep alive message", true);
        }
      }
    }
    #endregion //Send Heartbeat

    #region Send ping
    /// <summary>
    /// Sends a ping message to keep the connection alive
    /// </summary>
    private void SendPing()
    {
      WebSocket websocket = WebSocket;
      if (websocket != null && websocket.IsAlive)
      {
        try
        {
          websocket.Ping();
          SendEventDebug($"SendPing() - sent ping message", true);
        }
        catch (Exception ex)
        {
          SendEventDebug($"SendPing() Exception sending ping:{ex.Message}", true);
        }
      }
    }
    #endregion //Send ping

    #region Close
    public void Close()
    {
      // The flag is set first so that timer ticks already in flight stop their own timers instead
      // of sending.
      _StopRequested = true;
      StopHeartbeatTimer();
      StopPingTimer();
      StopConnectionCheckTimer();
      // Handlers are detached before Close(), so _wss_OnClose does not run for this close.
      // OnConnection(false) is therefore raised here, but only if the link was alive.
      if (WebSocket != null)
      {
        WebSocket.OnMessage -= _wss_OnMessage;
        WebSocket.OnError -= _wss_OnError;
        WebSocket.OnOpen -= _wss_OnOpen;
        WebSocket.OnClose -= _wss_OnClose;
        if (WebSocket != null && WebSocket.IsAlive)
        {
          //close with status code 1000 (Normal Closure)
          WebSocket?.Close(CloseStatusCode.Normal, "Application closed");
          OnConnection?.Invoke(new ConnectionEventArgs()
          {
            Connected = false
          });
        }
      }
    }    
    #endregion //Close

    #region Websocket Events Handlers    
    /// <summary>
    /// Inform about lost of connection - Evoked by websocket library
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void _wss_OnClose(object sender, CloseEventArgs e)
    {
      //wait a bit before doing anything with our wapper or notifying backend clients about connection closing...
      Thread.Sleep(1000);
      lock (guidLock)
      {
        try
        {
          // Records which generation closed, so that a later open event for the same generation is
          // ignored in _wss_OnOpen.
          LastClosedWebsocketGuid = WebSocketGuid;
          WebSocket ws = (WebSocket)sender;
          SendEventDebug($"WebSocket closed. / Reason = {e.Reason} / Code={e.Code}", true);
          // OnConnection(false) fires only on a transition. A null state means no state has been
          // seen yet and also counts.
          if (_websocketConnected == null || _websocketConnected == true)
          {
            _websocketConnected = false;
            OnConnection?.Invoke(new ConnectionEventArgs()
            {
              Connected = false
            });
          }
          // Heartbeat and ping timers are stopped. The connection-check timer keeps running and
          // will reconnect.
          StopHeartbeatTimer();
          StopPingTimer();
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Inform about succeeded websocket connection - Evoked by websocket library
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void _wss_OnOpen(object sender, EventArgs e)
    {
      lock (guidLock)
      {
        try
        {
          SendEventDebug("WebSocket opened.", true);
          _websocketConnected = true;
          // An open event for the same socket generation that has already been closed (the GUIDs
          // match) starts no timers or boot notification. This keeps a late open after a close
          // from restarting heartbeats.
          if (LastClosedWebsocketGuid != WebSocketGuid)
          {
            OnConnection?.Invoke(new ConnectionEventArgs()
            {
              Connected = true
            });
            //start heardbeat again
            StartHeartbeatTimer();
            //Start ping timer
            StartPingTimer();
            //send boot notification
            SendRequest_BootNotification(BootInfo, false, out BootNotificationResponse r, out string error, (WebSocket)sender);
          }
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Handles received messages from the websocket
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void _wss_OnMessage(object sender, MessageEventArgs e)
    {
      try
      {
        WebSocket ws = (WebSocket)sender;
        bool result = false;
        string message = e.Data;

        OcppMessage msg = null;
        try
        {
          msg = new OcppMessage(message);
        }
        catch (Exception ex)
        {
          SendEventDebug($"OnMessage() Exception parsing message {message}: {ex.Message}");
        }
        if (msg == null)
        {
          SendEventDebug($"OnMessage() - msg is null - Do Nothing.", true);
          return;
        }
        else
        {
          // A reply whose id is registered by a pending SendRequest is only stored for the polling
          // loop. It is not raised as an OnMessage event, so the waiting caller owns it.
          if (AwaitedResponses.TryGetValue(msg.MessageId, out OcppMessage awaitedResponse))
          {
            SendEventTransmission(e.Data, MessageDirection.FromBackend, true);

            SendEventExtendedDebug($"OnMessage() found {msg.MessageId} within _awaitedResponses=[{string.Join("; ", AwaitedResponses.Keys)}] and set answer -> {msg}");
            //actual awaited response -> put the content i he waited response object of the request to indicate the arrived answer...
            AwaitedResponses[msg.MessageId] = msg;
            result = true;
          }
          //Send event with all received message even if awaited by a SendRequest()
          if (!result)
          {
            SendEventTransmission(e.Data, MessageDirection.FromBackend, false);

            // Backend requests are only forwarded to OnMessage. Replying is left to the caller
            // through the SendResponse_* methods, using the request's message id.
            if (msg.Action == OcppAction.ChangeAvailability)
            {
              SendEventMessage($"Received {msg.Action} request.", message, msg.Parse<ChangeAvailabilityRequest>(new ChangeAvailabilityRequest()));
            }
            else if (msg.Action == OcppAction.GetConfiguration)
            {
              SendEventMessage($"Received {msg.Action} request.", message, msg.Parse<GetConfigurationRequest>(new GetConfigurationRequest()));
            }
            else if (msg.Action == OcppAction.ChangeConfiguration)
            {
              SendEventMessage($"Received {msg.Action} request.", message, msg.Parse<ChangeConfigurationRequest>(new ChangeConfigurationRequest()));
            }
            else if (msg.Action == OcppAction.RemoteStartTransaction)
            {
              SendEventMessage($"Received {msg.Action} request.", message, msg.Parse<RemoteStartTransactionRequest>(new RemoteStartTransactionRequest()));
            }
            else if (msg.Action == OcppAction.RemoteStopTransaction)
            {
              SendEventMessage($"Received {msg.Action} request.", message, msg.Parse<RemoteStopTransactionRequest>(new RemoteStopTransactionRequest()));
            }
            else if (msg.Action == OcppAction.UnlockConnector)
            {
              SendEventMessage($"Received {msg.Action} request.", message, msg.Parse<UnlockConnectorRequest>(new UnlockConnectorRequest()));
            }
            else if (msg.Action == OcppAction.ClearChargingProfile)
            {
              SendEventMessage($"Received {msg.Action} request.", message, msg.Parse<ClearChargingProfileRequest>(new ClearChargingProfileRequest()));
            }
            else if (msg.Action == OcppAction.SetChargingProfile)
            {
              SendEventMessage($"Received {msg.Action} request.", message, msg.Parse<SetChargingProfileRequest>(new SetChargingProfileRequest()));
            }
            else if (msg.Action == OcppAction.GetLocalListVersion)
            {
              SendEventMessage($"Received {msg.Action} request.", message, msg.Parse<GetLocalListVersionRequest>(new GetLocalListVersionRequest()));
            }
            else if (msg.Action == OcppAction.TriggerMessage)
            {
              SendEventMessage($"Received {msg.Action} request.", message, msg.Parse<TriggerMessageRequest>(new TriggerMessageRequest()));
            }
            else if (msg.MessageType == MessageType.CALLRESULT)
            {
              SendEventMessage($"Call-Result received.", message, null, true);

              // LastBootNotificationRequestMessageId is only set after Send() has returned, so a
              // very fast reply can arrive before it is set and be missed here.
              if (msg.MessageId.Equals(LastBootNotificationRequestMessageId))
              {
                HandleResponse_BootNotification(msg, message);
              }
            }
            else if (msg.MessageType == MessageType.CALLERROR)
            {
              SendEventDebug("Call-Error received: " + message);
            }
            else
            {
              SendEventDebug("Unhandled message received: " + message);
            }
          }
        }//msg !=null
      }
      catch
      {
      }
    }

    /// <summary>
    /// Send a transmission event
    /// </summary>
    /// <param name="message"></param>
    private void SendEventTransmission(string message, MessageDirection dircection = MessageDirection.FromBackend, bool wasAwaited = false)
    {
      try
      {
        OnTransmission?.Invoke(new TransmissionEventArgs()
        {
          Direction = dircection,
          Message = message,
          WasAwaited = wasAwaited
        }); ;
      }
      catch
      {
      }
    }

    /// <summary>
    /// Sends a verbose debug event if extended verbose debugging is enabled
    /// </summary>
    /// <param name="message"></param>
    private void SendEventExtendedDebug(string message)
    {
      if (ExtendedVerboseDebug)
      {
        SendEventDebug(message, true);
      }
    }

    /// <summary>
    /// Sends a debug event
    /// The message is passed anyway so that staff of the debug event may check if
    /// the message is verbose only or not and may decide its own.
    /// </summary>
    /// <param name="message"></param>
    /// <param name="verboseOnly"></param>
    private void SendEventDebug(string message, bool verboseOnly = false)
    {

      // Unlike the other event senders, exceptions thrown by OnDebug subscribers are not caught
      // here and reach the caller.
      OnDebug?.Invoke(new DebugEventArgs()
      {
        message = message,
        verbose = verboseOnly
      });
      // Every debug event blocks the calling thread for 50 ms, even without subscribers. This
      // includes the receive thread and the SendRequest wait loop.
      Thread.Sleep(50);
    }

    /// <summary>
    /// Send a message event
    /// </summary>
    /// <param name="info"></param>
    /// <param name="message"></param>
    /// <param name="action"></param>
    private void SendEventMessage(string info, string message, IAction action, bool verboseOnly = false)
    {
      try
      {
        OnMessage?.Invoke(new MessageReceivedEventArgs()
        {
          Info = info,
          Message = message,
          action = action,
          verboseDebugOnly = verboseOnly
        });
      }
      catch
      {
      }
    }

    /// <summary>
    /// Sends event if a websocket error appears
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void _wss_OnError(object sender, ErrorEventArgs e)
    {
      try
      {
        WebSocket ws = (WebSocket)sender;
        SendEventDebug(e.Message);
      }
      catch
      {
      }
    }

    /// <summary>
    /// Make the client be disposeable
    /// </summary>
    public void Dispose()
    {
      Close();
    }
    #endregion //Websocket Event Handlers
    #region Send Requests
    /// <summary>
    /// Sends any request
    /// </summary>
    /// <param name="request"></param>
    /// <param name="response"></param>
    /// <param name="waitForAnswer"></param>
    /// <param name="info"></param>
    /// <param name="timeout">default==0-->Use Ocpp timeout of the connection config</param>
    /// <param name="webSocket">default=null--> Use this.WebSocket</param>
    /// <returns></returns>
    private bool SendRequest(IRequest request, out OcppMessage response, bool waitForAnswer, out string info, int timeout = 0, WebSocket webSocket = null)
    {
      if (webSocket == null)
      {
        webSocket = WebSocket;
      }
      bool result = false;
      response = null;
      info = "";
      if (webSocket == null || !webSocket.IsAlive)
      {
        info = "Websocket is null/not alive";
        return false;
      }
      // ComposeRequestMessage also yields a message id, but the awaited-response table below is
      // keyed by request.MessageId, so both must agree or replies are never matched to their
      // request.
      string s = Helpers.ComposeRequestMessage(request, out string messageId);
      if (waitForAnswer)
      {
        //add a missing entry with null
        if (!AwaitedResponses.TryAdd(request.MessageId, null))
        {
          SendEventDebug($"SendRequest() _awaitedResponses=[{string.Join("; ", AwaitedResponses.Keys)}] already contains the message id {request.MessageId} - reset to null", true);
          // A reused message id overwrites the old slot with null, so a stale answer from an
          // earlier request is not mistaken for this one.
          AwaitedResponses[request.MessageId] = null;
        }

        SendEventExtendedDebug($"SendRequest() added message id {request.MessageId} to _awaitedResponses=[{string.Join("; ", AwaitedResponses.Keys)}]");
      }
      try
      {
        SendEventTransmission(s, MessageDirection.ToBackend, false);
        webSocket.Send(s);

        if (waitForAnswer)
        {
          try
          {
            // A timeout of 0 means the connection's timeout is used. The value is in seconds and
            // is scaled to milliseconds in the loop condition.
            if (timeout == 0)
            {
              timeout = Connection.Timeout;
            }
            int start = Environment.TickCount;
            //Polling-Wait until the response has been put into the awaited responses
            do
            {
              // Only a non-null entry counts as an answer. CALLRESULT gives true. CALLERROR or any
              // other type ends the wait with false.
              if (AwaitedResponses.TryGetValue(request.MessageId, out response) && response != null)
              {
                SendEventExtendedDebug($"SendRequest() found response for request with message id {request.MessageId}. _awaitedResponses=[{string.Join("; ", AwaitedResponses.Keys)}]");
                if (response.MessageType == MessageType.CALLRESULT)
                {
                  result = true;
                  break;
                }
                else if (response.MessageType == MessageType.CALLERROR)
                {
                  SendEventDebug($"SendRequest() CALLERROR recived <{response.FullMessage}>", true);
                  break;
                }
                else
                {
                  break;
                }
              }
              // Polling interval of 50 ms. The total wait is timeout seconds, e.g.
              // Connection.Timeout = 10 gives 10000 ms, which is about 200 polls.
              Thread.Sleep(50);
              // Leaves early when the socket dies mid-wait. This return skips the TryRemove below,
              // so the entry for this id stays in AwaitedResponses.
              if (webSocket == null || !webSocket.IsAlive)
              {
                info = "not (no longer) connected - quit waiting for answer.";
                return false;
              }
            } while (!TimeFunctions.IsTimeoutEllapsed(start, (timeout * 1000)));
            if (result)
            {
              info = "SendRequest answer recived (MessageId=" + request.MessageId + ")";
            }
            else
            {
              info = $"SendRequest Timeout reciving answer for requested message with MessageId={request.MessageId}";
              if (ExtendedVerboseDebug)
              {
                info += $" _awaitedResponses=[{string.Join("; ", AwaitedResponses.Keys)}]";
              }
            }
            //remove key from dictionary - not essentiell
            if (!AwaitedResponses.TryRemove(request.MessageId, out OcppMessage orphan))
            {
              SendEventDebug($"SendRequest() Error removing message id {request.MessageId} from _awaitedResponses - Reset to null. ", true);
              AwaitedResponses[request.MessageId] = null;
            }
          }
          catch (Exception e)
          {
            SendEventDebug("SendRequest() exception during wait: " + e.Message, true);
          }
        }//if waitForAnswer
        else
        {
          //If we do not wait for the answer send took seccessfull so we will return true here!
          //Note that this may be OCPP commands not returning a answer at all like StatusNotification an many others.
          result = true;
        }
      }
      catch (Exception e)
      {
        info = $"WebSocket.Send() Exception: {e.Message}";
      }
      return result;
    }

    /// <summary>
    /// Sens a status notification
    /// </summary>
    /// <param name="connectorId"></param>
    /// <param name="status"></param>
    /// <param name="waitForAnswer"></param>
    /// <param name="info"></param>
    /// <returns></returns>
    public bool SendRequest_StatusNotification(int connectorId, StatusInfo status, bool waitForAnswer, out string info)
    {
      info = "";
      bool result = false;
      try
      {
        StatusNotificationRequest request = new StatusNotificationRequest()
        {
          ConnectorId = connectorId,
          Info = status.Info,
          Status = status.Status,
          ErrorCode = status.ErrorCode,
          VendorId = status.VendorId,
          VendorErrorCode = status.VendorErrorCode,
          Timestamp = DateTime.UtcNow
        };
        result = SendRequest(request, out OcppMessage response, waitForAnswer, out info);
      }
      catch (Exception ex)
      {
        info = ex.Message;
      }
      return result;
    }

    /// <summary>
    /// Sends a start transaction message
    /// </summary>
    /// <param name="connectorId"></param>
    /// <param name="idTag"></param>
    /// <param name="meterStart"></param>
    /// <param name="waitForAnswer"></param>
    /// <param name="response"></param>
    /// <param name="info"></param>
    /// <returns></returns>
    public bool SendRequest_StartTransaction(int connectorId, string idTag, int meterStart, bool waitForAnswer, out StartTransactionResponse response, out string info)
    {
      info = "";
      bool result = false;
      response = null;
      try
      {
        StartTransactionRequest request = new StartTransactionRequest()
        {
          ConnectorId = connectorId,
          IdTag = idTag,
          MeterStart = meterStart,
          Timestamp = DateTime.UtcNow
        };
        if (SendRequest(request, out OcppMessage message, waitForAnswer, out info))
        {
          if (waitForAnswer)
          {
            IAction Action = message.Parse<StartTransactionResponse>(true);
            response = Action as StartTransactionResponse;
            // Success requires both an answer and IdTagInfo Accepted. Any other status returns
            // false, but the parsed response is still handed out.
            result = response.IdTagInfo.Status == IdTagInfoStatus.Accepted;
          }
          else
          {
            result = true;
          }
        }
      }
      catch (Exception ex)
      {
        info = ex.Message;
      }
      return result;
    }

    /// <summary>
    /// Sends a stop transaction message
    /// </summary>
    /// <param name="transactionId"></param>
    /// <param name="meterStop"></param>
    /// <param name="reason"></param>
    /// <param name="waitForAnswer"></param>
    /// <param name="response"></param>
    /// <param name="info"></param>
    /// <returns></returns>
    public bool SendRequest_StopTransaction(long transactionId, int meterStop, StopTransactionRequestReason reason, bool waitForAnswer, out StopTransactionResponse response, out string info)
    {
      info = "";
      bool result = false;
      response = null;
      try
      {
        StopTransactionRequest request = new StopTransactionRequest()
        {
          TransactionId = transactionId,
          MeterStop = meterStop,
          Timestamp = DateTime.UtcNow,
          Reason = reason
        };
        if (SendRequest(request, out OcppMessage message, waitForAnswer, out info))
        {
          if (waitForAnswer)
          {
            IAction Action = message.Parse<StopTransactionResponse>(true);
            response = Action as StopTransactionResponse;
            // A missing IdTagInfo (optional in the protocol) or an Accepted one counts as success.
            result = response.IdTagInfo == null || response.IdTagInfo.Status == IdTagInfoStatus.Accepted;
          }
          else
          {
            result = true;
          }
        }
      }
      catch (Exception ex)
      {
        info = ex.Message;
      }
      return result;
    }

    /// <summary>
    /// Sends a boot-notification by hand - the wrapper itself sends a boot notification with its BootInfo
    /// member on every (re-)connection
    /// </summary>
    /// <param name="bootInfo"></param>
    /// <param name="waitForAnswer"></param>
    /// <param name="response"></param>
    /// <param name="info"></param>
    /// <returns></returns>
    public bool SendRequest_BootNotification_Dummy(BootInfo bootInfo, bool waitForAnswer, out BootNotificationResponse response, out string info)
    {
      return SendRequest_BootNotification(bootInfo, waitForAnswer, out response, out info);
    }

    /// <summary>
    /// Sends a boot notification message
    /// </summary>
    /// <param name="bootInfo"></param>
    /// <param name="waitForAnswer"></param>
    /// <param name="response"></param>
    /// <param name="info"></param>
    /// <param name="webSocket">null or explicit ws for in called bevore member webwsocket assignment and if null use member webwsocket instance</param>
    /// <returns></returns>
    public bool SendRequest_BootNotification(BootInfo bootInfo, bool waitForAnswer, out BootNotificationResponse response, out string info, WebSocket webSocket = null)
    {
      info = "";
      bool result = false;
      response = null;
      try
      {
        BootNotificationRequest request = new BootNotificationRequest()
        {
          ChargeBoxSerialNumber = !String.IsNullOrEmpty(bootInfo.ChargeBoxSerialNumber) ? bootInfo.ChargeBoxSerialNumber : "",
          ChargePointModel = !String.IsNullOrEmpty(bootInfo.ChargePointModel) ? bootInfo.ChargePointModel : "",
          ChargePointSerialNumber = !String.IsNullOrEmpty(bootInfo.ChargePointSerialNumber) ? bootInfo.ChargePointSerialNumber : "",
          ChargePointVendor = !String.IsNullOrEmpty(bootInfo.ChargePointVendor) ? bootInfo.ChargePointVendor : "",
          FirmwareVersion = !String.IsNullOrEmpty(bootInfo.FirmwareVersion) ? bootInfo.FirmwareVersion : "",
          Iccid = !String.IsNullOrEmpty(bootInfo.Iccid) ? bootInfo.Iccid : null,
          Imsi = !String.IsNullOrEmpty(bootInfo.Imsi) ? bootInfo.Imsi : null,
          MeterSerialNumber = !String.IsNullOrEmpty(bootInfo.MeterSerialNumber) ? bootInfo.MeterSerialNumber : null,
          MeterType = !String.IsNullOrEmpty(bootInfo.MeterType) ? bootInfo.MeterType : null
        };
        if (SendRequest(request, out OcppMessage message, waitForAnswer, out info, 0, webSocket))
        {
          // Remembered only after a successful send, for matching an unawaited reply in
          // _wss_OnMessage.
          LastBootNotificationRequestMessageId = request.MessageId;

          if (waitForAnswer)
          {
            IAction Action = message.Parse<BootNotificationResponse>(true);
            response = Action as BootNotificationResponse;
            // Only Rejected fails. Other statuses count as success, and their interval restarts
            // the heartbeat.
            result = response.Status != BootNotificationResponseStatus.Rejected;
            if (result)
            {
              //start heardbeat again...
              HeartbeatInterval = response.Interval;
              StartHeartbeatTimer();
            }
          }
          else
          {
            result = true;
          }
        }
      }
      catch (Exception ex)
      {
        info = ex.Message;
      }
      return result;
    }

    /// <summary>
    /// Sends a meter values message
    /// </summary>
    /// <param name="connector"></param>
    /// <param name="transactionId"></param>
    /// <param name="values"></param>
    /// <param name="waitForAnswer"></param>
    /// <param name="response"></param>
    /// <param name="info"></param>
    /// <returns></returns>
    public bool SendRequest_MeterValues(int connector, long transactionId, List<MeterValue> values, bool waitForAnswer, out MeterValuesResponse response, out string info)
    {
      info = "";
      bool result = false;
      response = null;
      try
      {
        MeterValuesRequest request = new MeterValuesRequest()
        {
          ConnectorId = connector,
          TransactionId = transactionId,
          MeterValue = values
        };
        // With waitForAnswer, the backend's reply is not parsed, and the response out value stays
        // null.
        if (SendRequest(request, out OcppMessage message, waitForAnswer, out info))
        {
          if (waitForAnswer)
          {
            result = true;
          }
          else
          {
            result = true;
          }
        }
      }
      catch (Exception ex)
      {
        info = ex.Message;
      }
      return result;
    }

    /// <summary>
    /// Sends a heartbeat messager
    /// </summary>
    /// <param name="response"></param>
    /// <param name="info"></param>
    /// <returns></returns>
    public bool SendRequest_Heartbeat(out HeartbeatResponse response, out string info)
    {
      info = "";
      bool result = false;
      response = null;
      try
      {
        HeartbeatRequest request = new HeartbeatRequest();
        // Always waits for the answer, so this call blocks for up to Connection.Timeout seconds.
        if (SendRequest(request, out OcppMessage message, true, out info))
        {
          IAction Action = message.Parse<HeartbeatResponse>(true);
          response = Action as HeartbeatResponse;
          result = true;
        }
      }
      catch (Exception ex)
      {
        info = ex.Message;
      }
      return result;
    }

    /// <summary>
    /// Send anny response
    /// </summary>
    /// <param name="response"></param>
    /// <returns></returns>
    private bool SendResponse(IResponse response, WebSocket webSocket = null)
    {
      if (webSocket == null)
      {
        webSocket = WebSocket;
      }
      bool result = false;
      // A dead or missing socket returns false without raising an event. Send exceptions are
      // swallowed the same way.
      if (webSocket != null && webSocket.IsAlive)
      {
        try
        {
          string s = Helpers.ComposeResponseMessage(response);
          SendEventTransmission(s, MessageDirection.ToBackend, false);
          webSocket.Send(s);
          result = true;
        }
        catch
        {
        }
      }
      return result;
    }
    #endregion //Send requests

    #region Send Responses
    /// <summary>
    /// Sends a response message to a trigger message
    /// </summary>
    /// <param name="requestMessageId"></param>
    /// <param name="status"></param>
    /// <param name="error"></param>
    /// <returns></returns>
    public bool SendResponse_TriggerMessage(string requestMessageId, TriggerMessageResponseStatus status, out string error)
    {
      error = "";
      bool result = false;
      try
      {
        TriggerMessageResponse response = new TriggerMessageResponse()
        {
          MessageId = requestMessageId,
          Status = status
        };
        result = SendResponse(response);
      }
      catch (Exception ex)
      {
        error = ex.Message;
      }
      return result;
    }

    /// <summary>
    /// Sends a response message to a change availability request
    /// </summary>
    /// <param name="requestMessageId"></param>
    /// <param name="status"></param>
    /// <param name="error"></param>
    /// <returns></returns>
    public bool SendResponse_ChangeAvailibility(string requestMessageId, ChangeAvailabilityResponseStatus status, out string error)
    {
      error = "";
      bool result = false;
      try
      {
        ChangeAvailabilityResponse response = new ChangeAvailabilityResponse()
        {
          MessageId = requestMessageId,
          Status = status
        };
        result = SendResponse(response);
      }
      catch (Exception ex)
      {
        error = ex.Message;
      }
      return result;
    }

    /// <summary>
    /// Sens a response message to an unlock connector request
    /// </summary>
    /// <param name="requestMessageId"></param>
    /// <param name="error"></param>
    /// <returns></returns>
    public bool SendResponse_UnlockConnector(string requestMessageId, out string error)
    {
      error = "";
      bool result = false;
      try
      {
        ///This message has NO status
        UnlockConnectorResponse response = new UnlockConnectorResponse()
        {
          MessageId = requestMessageId
        };
        result = SendResponse(response);
      }
      catch (Exception ex)
      {
        error = ex.Message;
      }
      return result;
    }

    /// <summary>
    /// Sends a response message to a remote start transaction request
    /// </summary>
    /// <param name="requestMessageId"></param>
    /// <param name="status"></param>
    /// <param name="error"></param>
    /// <returns></returns>
    public bool SendResponse_RemoteStartTransaction(string requestMessageId, RemoteStartTransactionResponseStatus status, out string error)
    {
      error = "";
      bool result = false;
      try
      {
        RemoteStartTransactionResponse response = new RemoteStartTransactionResponse()
        {
          Status = status,
          MessageId = requestMessageId
        };
        result = SendResponse(response);
      }
      catch (Exception ex)
      {
        error = ex.Message;
      }
      return result;
    }

    /// <summary>
    /// Sends a response message to a remote stop transaction request
    /// </summary>
    /// <param name="requestMessageId"></param>
    /// <param name="status"></param>
    /// <param name="error"></param>
    /// <returns></returns>
    public bool SendResponse_RemoteStopTransaction(string requestMessageId, RemoteStopTransactionResponseStatus status, out string error)
    {
      error = "";
      bool result = false;
      try
      {
        RemoteStopTransactionResponse response = new RemoteStopTransactionResponse()
        {
          Status = status,
          MessageId = requestMessageId
        };
        result = SendResponse(response);
      }
      catch (Exception ex)
      {
        error = ex.Message;
      }
      return result;
    }

    /// <summary>
    /// Sends a response message to a get configuration request
    /// </summary>
    /// <param name="requestMessageId"></param>
    /// <param name="configuration"></param>
    /// <param name="unsupportedKeys"></param>
    /// <param name="error"></param>
    /// <returns></returns>
    public bool SendResponse_GetConfiguration(string requestMessageId, List<ConfigurationKey> configuration, List<string> unsupportedKeys, out string error)
    {
      error = "";
      bool result = false;
      try
      {
        GetConfigurationResponse response = new GetConfigurationResponse()
        {
          MessageId = requestMessageId,
          ConfigurationKey = configuration,
          UnknownKey = unsupportedKeys
        };
        result = SendResponse(response);
      }
      catch (Exception ex)
      {
        error = ex.Message;
      }
      return result;
    }

    /// <summary>
    /// Sends a response message to a change configuration request
    /// </summary>
    /// <param name="requestMessageId"></param>
    /// <param name="status"></param>
    /// <param name="error"></param>
    /// <returns></returns>
    public bool SendResponse_ChangeConfiguration(string requestMessageId, ChangeConfigurationResponseStatus status, out string error)
    {
      error = "";
      bool result = false;
      try
      {
        ChangeConfigurationResponse response = new ChangeConfigurationResponse()
        {
          MessageId = requestMessageId,
          Status = status
        };
        result = SendResponse(response);
      }
      catch (Exception ex)
      {
        error = ex.Message;
      }
      return result;
    }

    /// <summary>
    /// Sends a response message to a get local list version request
    /// </summary>
    /// <param name="requestMessageId"></param>
    /// <param name="version"></param>
    /// <param name="error"></param>
    /// <returns></returns>
    public bool SendResponse_GetLocalListVersionRequest(string requestMessageId, int version, out string error)
    {
      error = "";
      bool result = false;
      try
      {
        GetLocalListVersionResponse response = new GetLocalListVersionResponse()
        {
          MessageId = requestMessageId,
          ListVersion = version
        };
        result = SendResponse(response);
      }
      catch (Exception ex)
      {
        error = ex.Message;
      }
      return result;
    }

    /// <summary>
    /// Sends a response message to a clear charging profile request
    /// </summary>
    /// <param name="requestMessageId"></param>
    /// <param name="resultState"></param>
    /// <param name="error"></param>
    /// <returns></returns>
    public bool SendResponse_ClearChargingProfile(string requestMessageId, ClearChargingProfileResponseStatus resultState, out string error)
    {
      error = "";
      bool result = false;
      try
      {
        ClearChargingProfileResponse response = new ClearChargingProfileResponse()
        {
          MessageId = requestMessageId,
          Status = resultState
        };
        result = SendResponse(response);
      }
      catch (Exception ex)
      {
        error = ex.Message;
      }
      return result;
    }

    /// <summary>
    /// Sends a response message to a set charging profile request
    /// </summary>
    /// <param name="requestMessageId"></param>
    /// <param name="resultState"></param>
    /// <param name="error"></param>
    /// <returns></returns>
    public bool SendResponse_SetChargingProfile(string requestMessageId, SetChargingProfileResponseStatus resultState, out string error)
    {
      error = "";
      bool result = false;
      try
      {
        SetChargingProfileResponse response = new SetChargingProfileResponse()
        {
          MessageId = requestMessageId,
          Status = resultState
        };
        result = SendResponse(response);
      }
      catch (Exception ex)
      {
        error = ex.Message;
      }
      return result;
    }
    #endregion //Send Responses
    #endregion //OcppClient
  }//EoC
}//EoNS

//EoF

/*
 * Wraps one IsomHelper session to a panel. Connect checks the connection data, logs in, reads
 * identifiers and versions into a connection event, and starts a 200 ms timer. Under a try-lock,
 * each tick runs a connection check once per configured interval: it probes with GetTime and
 * reconnects when the probe fails or the link is down, then polls the web socket. Pushed data
 * reach OnOutOfOrderData after ASCII decoding and, where they hold an event list, parsing. The
 * public operations forward to Functions with the shared session and report success, uri, raw
 * response and return code.
 */
using Sydefen.Utils.HoneywellMbSecure.EventMessages;
using Sydefen.Utils.HoneywellMbSecure.HoneywellMbSecureDebugMessageReceivedEventArgsNS;
using Sydefen.Utils.HoneywellMbSecure.HoneywellMbSecureDoorObjectsNS;
using Sydefen.Utils.HoneywellMbSecure.HoneywellMbSecureObjectsNS;
using Sydefen.Utils.HoneywellMbSecure.IsomHelper;
using System;
using System.Threading;
using System.Reflection.Emit;
using Newtonsoft.Json;
using Sydefen.Utils.HoneywellMbSecure.DoorGetStateResponse;
using Sydefen.Utils.HoneywellMbSecure.InputGetStateResponse;
using Sydefen.Utils.HoneywellMbSecure.OutputGetStateResponse;
using Sydefen.Utils.HoneywellMbSecure.PartitionGetStatesResponse;
using Sydefen.Utils.HoneywellMbSecure.PartitionMemberGetStateResponse;
using Sydefen.Utils.HoneywellMbSecure.PeripheralGetIdentifiersResponse;
using Sydefen.Utils.HoneywellMbSecure.PeripheralGetStatusResponse;
using Sydefen.Utils.HoneywellMbSecure.PirGetStateResponse;
using Sydefen.Utils.HoneywellMbSecure.SmokeDetectorGetStateResponse;
using Sydefen.Utils.HoneywellMbSecure.System_GetTime_Response;
using Microsoft.Win32;

namespace Sydefen.Utils.HoneywellMbSecure
{
  public class HoneywellMbSecureWrapper
  {
    /// <summary>
    /// Carries the ASCII text and the raw bytes, plus the parsed events when the text held an event
    /// list that parsed; otherwise Events is null.
    /// </summary>
    public event HoneywellMbSecureOutOfOrderDataReceivedDelegate OnOutOfOrderData;
    public event HoneywellMbSecureDebugMessageReceivedDelegate OnDebugMessage;
    /// <summary>
    /// Raised with Connected true after a successful Connect or verified reconnect, and with false
    /// when the wrapper leaves the connected state.
    /// </summary>
    public event HoneywellMbSecureConnectionStateReceivedDelegate OnConnection;
    public event HoneywellMbSecureReconnectionDelegate OnReConnection;

    /// <summary>
    /// The single session object used by Connect, the timer and every forwarded call. It is created
    /// once in the constructor and never replaced, so reconnects reuse it.
    /// </summary>
    private IsomHelper.IsomHelper _isom;

    /// <summary>
    /// Only stores settings and wires handlers; nothing touches the network, and the timer stays
    /// stopped until Connect. connectionCheckAndKeepAliveInterval is in seconds, since the tick
    /// multiplies it by 1000 before comparing tick counts.
    /// </summary>
    public HoneywellMbSecureWrapper(string ip, ushort port, string user, string password, int connectionCheckAndKeepAliveInterval)
    {
      _ip = ip;
      _port = port;
      _user = user;
      _password = password;
      _connectionCheckAndKeepAliveInterval = connectionCheckAndKeepAliveInterval;

      _isom = new IsomHelper.IsomHelper();
      _isom.OnLogging += IsomLogging;
      _isom.OnOutOfOrderData += _isom_OnOutOfOrderData;

      KeepAliveTimer = new System.Timers.Timer();
      // The tick is short because it also drives web-socket polling; the heavier connection check
      // is gated separately by the interval.
      KeepAliveTimer.Interval = 200;
      KeepAliveTimer.Elapsed += CheckTimer_Elapsed;
    }

    private static readonly TimeSpan TriggerConnectionTimeout = new TimeSpan(0, 0, 0, 30, 0);
    private static readonly TimeSpan DisconnectConnectionIdleTimeout = new TimeSpan(0, 0, 0, 60, 0);
    private DateTime TriggerTillTime = DateTime.MinValue;
    private DateTime LastOutOfOrderOrSentData = DateTime.MinValue;
    /// <summary>
    /// Set by Connect and cleared by Disconnect; while it is true, a check that finds the link down
    /// tries to reconnect.
    /// </summary>
    private bool _shouldBeConnected;
    private System.Timers.Timer KeepAliveTimer;
    /// <summary>
    /// Guards CheckTimer_Elapsed so that overlapping timer callbacks skip their turn instead of
    /// running checks and reconnects at the same time.
    /// </summary>
    private readonly object _timerLock = new object();

    private int _connectionCheckAndKeepAliveInterval = 30;

    #region Connection-Data
    private string _ip;
    private ushort _port;
    private string _user;
    private string _password;
    #endregion

    /// <summary>
    /// Whether the wrapper treats the session as logged in; InternalConnect sets it from the login
    /// result and InternalDisconnect clears it.
    /// </summary>
    private bool _connected;
    /// <summary>
    /// Environment.TickCount of the last completed connect attempt or started check; it stays
    /// Int32.MinValue until the first attempt.
    /// </summary>
    private int _lastConnectionCheck = Int32.MinValue;

    /// <summary>
    /// Decoding or parsing errors are swallowed, so a malformed push still reaches subscribers with
    /// whatever text was decoded. Only text containing "eventList" is parsed.
    /// </summary>
    private void _isom_OnOutOfOrderData(object sender, OutOfOrderEventArgs e)
    {
      string decodedMessage = "";
      EventsMessage eventList = null;
      try
      {
        decodedMessage = System.Text.Encoding.ASCII.GetString(e.Content, 0, e.Content.Length);
        if (decodedMessage.Contains("eventList"))
          eventList = EventsMessage.FromJson(decodedMessage);
      }
      catch
      {

      }

      if (OnOutOfOrderData != null)
        OnOutOfOrderData(new HoneywellMbSecureOutOfOrderDataReceivedEventArgs { DecodedMessage = decodedMessage, Content = e.Content, Events = eventList });
    }

    private void IsomLogging(object sender, LogEventArgs e)
    {
      SendDebugMessage(e.Message, true);
    }

    /// <summary>
    /// Returns false with a message and returnCode -1 when the IP, user or password is missing, and
    /// then the timer is not started. Otherwise it sets _shouldBeConnected and starts the timer
    /// even if the login failed, so the tick keeps retrying.
    /// </summary>
    public bool Connect(out string message, out int returnCode)
    {
      returnCode = -1;

      if (string.IsNullOrEmpty(_ip))
      {
        message = "IP not defined";
        return false;
      }

      if (String.IsNullOrEmpty(_user))
      {
        message = "User not defined";
        return false;
      }

      if (String.IsNullOrEmpty(_password))
      {
        message = "Password not defined";
        return false;
      }

      bool ret = InternalConnect(out message, out returnCode);

      // The identifier and version queries are best-effort: if either fails, its fields in the
      // event stay unset, but OnConnection is still raised.
      if (ret)
      {
        var connectionEvent = new HoneywellMbSecureConnectionStateReceivedEventArgs { Connected = _connected };

        System_GetIdentifiersResponse identifiers;
        GetVersionsResponse versions;
        string request, response;
        int returncode;

        if (Functions.System_GetIdentifiers(_isom, out identifiers, out response, out request, out returncode))
        {
          connectionEvent.Description = identifiers.description;
          connectionEvent.Serial = identifiers.deviceSerialNumber;
        }

        if (Functions.System_GetVersions(_isom, out versions, out request, out response, out returncode))
        {
          connectionEvent.BootloaderVersion = versions.BootloaderVer;
          connectionEvent.ExecutableVersion = versions.ExecutableVer.MajorVersion;
        }

        OnConnection?.Invoke(connectionEvent);
      }

      _shouldBeConnected = true;
      KeepAliveTimer.Enabled = true;

      return ret;
    }

    /// <summary>
    /// Clears _connected before the attempt, so a failure or exception leaves the wrapper marked
    /// disconnected. Return codes -777 and -778 get readable messages and other failures leave
    /// message empty. An exception becomes its combined messages, with false returned.
    /// </summary>
    private bool InternalConnect(out string message, out int returnCode)
    {
      message = "";
      bool ret = false;
      returnCode = -1;
      try
      {
        _connected = false;

        ret = _isom.Connect(_ip, _port, _user, _password, out returnCode);

        _connected = ret;

        if (ret == false)
        {
          if (returnCode == -777)
            message = "Error opening web socket connection";
          else if (returnCode == -778)
            message = "Login-Error.";
        }

        // Recorded after each completed attempt, success or not, so the next check waits a full
        // interval before retrying.
        _lastConnectionCheck = Environment.TickCount;
        
        if (ret == false)
          return false;
      }
      catch (Exception ex)
      {
        message = ExceptionHelper.GetaAllMessages(ex);
      }

      return ret;
    }

    /// <summary>
    /// Clears the flag and stops the timer before logging out, so later ticks neither reconnect nor
    /// poll.
    /// </summary>
    public void Disconnect()
    {
      _shouldBeConnected = false;
      KeepAliveTimer.Enabled = false;

      InternalDisconnect(true);
    }

    /// <summary>
    /// Raises OnConnection(false) only if the wrapper was marked connected. With sendDisconnect
    /// false, as TryReconnect uses it, no logout is sent. Errors during logout or close are
    /// ignored.
    /// </summary>
    private void InternalDisconnect(bool sendDisconnect)
    {
      if (_connected)
      {
        _connected = false;
        OnConnection?.Invoke(new HoneywellMbSecureConnectionStateReceivedEventArgs { Connected = _connected });
      }

      if (sendDisconnect && _isom != null)
      {
        try
        {
          string request, response;
          int returnCode;
          Functions.Logout(_isom, out response, out request, out returnCode);
          _isom.Disconnect();
        }
        catch
        {
        }
      }
    }

    private void CheckTimer_Elapsed(object sender, EventArgs e)
    {
      if (_isom == null)
        return;

      // TryEnter returns at once while an earlier tick still holds the lock, so a slow check or
      // reconnect makes later ticks drop out rather than pile up.
      if (!Monitor.TryEnter(_timerLock))
        return;
      try
      {
      // With an interval of 30, the threshold is 30000 ms since _lastConnectionCheck. Resetting it
      // at the start of the check measures the next interval from now.
      if (TimeFunctions.IsTimeoutEllapsed(_lastConnectionCheck, _connectionCheckAndKeepAliveInterval * 1000))
      {
        SendDebugMessage("Connection check:", true);
        _lastConnectionCheck = Environment.TickCount;

        // wasConnected holds the state from before any reconnect, so the event logic below can
        // tell a transition from a steady state.
        bool wasConnected = _connected;
        bool connected = _connected;
        bool reconnected = false;

        // A down link is retried only while Connect is in force; after Disconnect, or with the
        // link up, this step is skipped.
        if (_shouldBeConnected && !wasConnected)
        {
          SendDebugMessage("was not connected -> Try Reconnect.", false);

          connected = TryReconnect();
          if (connected)
          {
            reconnected = true;
            SendDebugMessage("Reconnection succeed.", false);
          }
          else
          {
            SendDebugMessage("Reconnection failed.", false);
          }
        }

        // GetTime serves as the liveness probe and keep-alive for a link believed up, including
        // one that was just reconnected.
        if (connected)
        {
          int returnCode;
          System_GetTimeResponse timeResponse;
          string request, response;

          if (Functions.GetTime(_isom, out timeResponse, out response, out request, out returnCode))
          {
            SendDebugMessage("Connection check - GetTime() succeed.", true);

            // Covers a link that was down and is now verified; InternalConnect already set
            // _connected, so this event reports true.
            if (!wasConnected)
            {
              _connected = true;
              OnConnection?.Invoke(new HoneywellMbSecureConnectionStateReceivedEventArgs { Connected = _connected });
            }
          }
          else
          {
            SendDebugMessage("Connection check - GetTime() failed.", false);

            // A failed probe forces a full reconnect; if the wrapper was marked connected,
            // TryReconnect first raises OnConnection(false) through InternalDisconnect.
            connected = TryReconnect();
            if (connected)
            {
              reconnected = true;
              SendDebugMessage("Connection check - Reconnection succeed.", false);
              OnConnection?.Invoke(new HoneywellMbSecureConnectionStateReceivedEventArgs { Connected = _connected });
            }
            else
            {
              SendDebugMessage("Connection check - Reconnection failed.", false);
            }

            if (wasConnected && !connected)
              OnConnection?.Invoke(new HoneywellMbSecureConnectionStateReceivedEventArgs { Connected = _connected });
          }
        }

        // OnReConnection fires at most once per check, after the connection events, whenever
        // either reconnect path succeeded.
        if (reconnected)
          OnReConnection?.Invoke(new HoneywellMbSecureReconnectionEventArgs { });
      }

      // Runs on every tick that gets the lock, not only on check intervals, so pushed data are
      // polled about every 200 ms.
      if (_isom.IsWebSocketActive)
      {
        _isom.CheckForAsyncData();
      }
      }
      finally
      {
        Monitor.Exit(_timerLock);
      }
    }

    /// <summary>
    /// Drops local state without a logout, then logs in again with the stored connection data. The
    /// message and return code are discarded, so the caller learns only success or failure.
    /// </summary>
    private bool TryReconnect()
    {
      bool ret = false;

      InternalDisconnect(false);
      string message;
      int returnCode;

      ret = InternalConnect(out message, out returnCode);

      return ret;
    }

    /// <summary>
    /// Fills a fixed registration JSON template. YYYYY becomes
    /// "/isom/custom/{eventType}.{subEventType}", so "a" and "b" give "/isom/custom/a.b", and XXXXX
    /// becomes idList. Both are inserted as given, so they must already be valid inside a JSON
    /// string. The result is only returned, not sent.
    /// </summary>
    public string GetRegistration(string eventType, string subEventType, string idList)
    {
      var eventTypes = string.Format("/isom/custom/{0}.{1}", eventType, subEventType);
      return @"{""eventTypes"":{""eventTypes"":[""YYYYY""]},""priority"":5,""ackRequired"":true,""filterElements"":{""element"":[{""value"":""XXXXX""}]}}"
        .Replace("XXXXX", idList)
        .Replace("YYYYY", eventTypes);
    }

    /// <summary>
    /// Verbose true marks routine trace lines such as IsomLogging output and successful checks;
    /// failures and reconnect steps go out with false.
    /// </summary>
    private void SendDebugMessage(string message, bool verbose)
    {
      OnDebugMessage?.Invoke(new HoneywellMbSecureDebugMessageReceivedEventArgs() { Message = message, Verbose = verbose });
    }

    /// <summary>
    /// Each public operation from here on forwards to the matching Functions method with this
    /// wrapper's _isom session. It returns the success flag and passes back the uri, raw response
    /// and return code, using whatever session Connect or the tick's reconnect set up.
    /// </summary>
    public bool Events_Register(string info, string eventFilter, out string uri, out string response, out int returnCode)
    {
      return Functions.Events_Register(info, eventFilter, this._isom, out uri, out response, out returnCode);
    }

    public bool Partition_SetArmState(string objectId, PartitionStates state, out string uri, out string response, out int returnCode)
    {
      return Functions.Partition_SetArmState(objectId, state, this._isom, out uri, out response, out returnCode);
    }

    public bool Partition_ClearAlarm(string objectId, AlarmTypes alarm, out string uri, out string response, out int returnCode)
    {
      return Functions.Partition_ClearAlarm(objectId, alarm, this._isom, out uri, out response, out returnCode);
    }

    public bool Partition_ClearTroubles(string objectId, out string uri, out string response, out int returnCode)
    {
      return Functions.Partition_ClearTroubles(objectId, this._isom, out uri, out response, out returnCode);
    }

    public bool Partition_ClearReleases(string objectId, out string uri, out string response, out int returnCode)
    {
      return Functions.Partition_ClearReleases(objectId, this._isom, out uri, out response, out returnCode);
    }

    public bool Partition_GetSetState(string objectId, out PartitionStates state, out string uri, out string response, out int returnCode)
    {
      return Functions.Partition_GetSetState(objectId, this._isom, out state, out uri, out response, out returnCode);
    }

    public bool Partition_SetOmitState(string objectId, OmitState state, out string uri, out string response, out int returnCode)
    {
      return Functions.Partition_SetOmitState(objectId, state, this._isom, out uri, out response, out returnCode);
    }

    public bool Partition_SetBypassState(string objectId, BypassState state, out string uri, out string response, out int returnCode)
    {
      return Functions.Partition_SetBypassState(objectId, state, this._isom, out uri, out response, out returnCode);
    }

    public bool Partition_SetAlarmSilence(string objectId, out string uri, out string response, out int returnCode)
    {
      return Functions.Partition_SetAlarmSilence(objectId, this._isom, out uri, out response, out returnCode);
    }

    public bool Partition_SetWalkTest(string objectId, bool enable, out string uri, out string response, out int returnCode)
    {
      return Functions.Partition_SetWalkTest(objectId, enable, this._isom, out uri, out response, out returnCode);
    }

    public bool Partition_GetState(string objectId, out Partition_GetStatesResponse states, out string uri, out string response, out int returnCode)
    {
      return Functions.Partition_GetState(objectId, this._isom, out states, out uri, out response, out returnCode);
    }

    public bool PartitionMember_SetBypassState(string objectId, BypassState state, out string uri, out string response, out int returnCode)
    {
      return Functions.PartitionMemeber_SetBypassState(objectId, state, this._isom, out uri, out response, out returnCode);
    }

    public bool PartitionMember_SetOmitState(string objectId, OmitState state, out string uri, out string response, out int returnCode)
    {
      return Functions.PartitionMember_SetOmitState(objectId, state, this._isom, out uri, out response, out returnCode);
    }

    public bool PartitionMember_GetState(string objectId, out PartitionMember_GetStateResponse states, out string uri, out string response, out int returnCode)
    {
      return Functions.PartitionMember_GetState(objectId, this._isom, out states, out uri, out response, out returnCode);
    }

    public bool AccessPoint_SetRangeTest(string objectId, bool enable, out string uri, out string response, out int returnCode)
    {
      return Functions.AccessPoint_SetRangeTest(objectId, enable, this._isom, out uri, out response, out returnCode);
    }

    public bool Door_SetBlockState(string objectId, BlockState state, out string uri, out string response, out int returnCode)
    {
      return Functions.Door_SetBlockState(objectId, state, this._isom, out uri, out response, out returnCode);
    }

    public bool Door_SetLatchState(string objectId, LatchState state, out string uri, out string response, out int returnCode)
    {
      return Functions.Door_SetLatchState(objectId, state, this._isom, out uri, out response, out returnCode);
    }

    public bool Door_GetState(string objectId, out Door_GetStateResponse states, out string uri, out string response, out int returnCode)
    {
      return Functions.Door_GetState(objectId, this._isom, out states, out uri, out response, out returnCode);
    }

    /// <summary>
    /// Functions takes _isom before the enable flag here, unlike the partition calls, but the
    /// wrapper keeps one public parameter order for all operations.
    /// </summary>
    public bool Peripheral_SetLedTest(string objectId, bool enable, out string uri, out string response, out int returnCode)
    {
      return Functions.Peripheral_SetLedTest(objectId, this._isom, enable, out uri, out response, out returnCode);
    }

    public bool Peripheral_SetWalkTest(string objectId, bool enable, out string uri, out string response, out int returnCode)
    {
      return Functions.Peripheral_SetWalkTest(objectId, this._isom, enable, out uri, out response, out returnCode);
    }

    public bool Peripheral_GetState(string objectId, out Peripheral_GetStatusResponse states, out string uri, out string response, out int returnCode)
    {
      return Functions.Peripheral_GetState(objectId, this._isom, out states, out uri, out response, out returnCode);
    }

    public bool Peripheral_GetIdentifiers(string objectId, out Peripheral_GetIdentifiersResponse identifiers, out string uri, out string response, out int returnCode)
    {
      return Functions.Peripheral_GetIdentifiers(objectId, this._isom, out identifiers, out uri, out response, out returnCode);
    }

    public bool Peripheral_GetVersions(string objectId, out GetVersionsResponse versions, out string uri, out string response, out int returnCode)
    {
      return Functions.Peripheral_GetVersions(objectId, this._isom, out versions, out uri, out response, out returnCode);
    }

    public bool Input_ClearReleases(string objectId, out string uri, out string response, out int returnCode)
    {
      return Functions.Input_ClearReleases(objectId, this._isom, out uri, out response, out returnCode);
    }

    public bool Input_SetReleaseState(string objectId, ReleaseState releaseState, out string uri, out string response, out int returnCode)
    {
      return Functions.Input_SetReleaseState(objectId, releaseState, this._isom, out uri, out response, out returnCode);
    }

    public bool Input_GetState(string objectId, out Input_GetStateResponse states, out string uri, out string response, out int returnCode)
    {
      return Functions.Input_GetState(objectId, this._isom, out states, out uri, out response, out returnCode);
    }

    public bool Output_SetReleaseState(string objectId, ReleaseState releaseState, out string uri, out string response, out int returnCode)
    {
      return Functions.Output_SetReleaseState(objectId, releaseState, this._isom, out uri, out response, out returnCode);
    }

    public bool Output_GetState(string objectId, out Output_GetStateResponse states, out string uri, out string response, out int returnCode)
    {
      return Functions.Output_GetState(objectId, this._isom, out states, out uri, out response, out returnCode);
    }

    public bool Pir_GetState(string objectId, out Pir_GetStateResponse states, out string uri, out string response, out int returnCode)
    {
      return Functions.Pir_GetState(objectId, this._isom, out states, out uri, out response, out returnCode);
    }

    public bool SmokeDetector_ClearReleases(string objectId, out string uri, out string response, out int returnCode)
    {
      return Functions.SmokeDetector_ClearReleases(objectId, this._isom, out uri, out response, out returnCode);
    }

    public bool SmokeDetector_GetState(string objectId, out SmokeDetector_GetStateResponse states, out string uri, out string response, out int returnCode)
    {
      return Functions.SmokeDetector_GetState(objectId, this._isom, out states, out uri, out response, out returnCode);
    }

    public bool Macro_SetMode(string objectId, MacroState mode, out string uri, out string response, out int returnCode)
    {
      return Functions.Macro_SetMode(objectId, this._isom, mode, out uri, out response, out returnCode);
    }

    public bool Macro_StartStop(string objectId, bool start, out string uri, out string response, out int returnCode)
    {
      return Functions.Macro_StartStop(objectId, this._isom, start, out uri, out response, out returnCode);
    }
  }
}

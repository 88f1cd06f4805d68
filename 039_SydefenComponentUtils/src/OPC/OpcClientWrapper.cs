/*
 * Wraps one OPC client (UA, DA or XML-DA), chosen by type, and forwards its debug, connection and
 * item-change events. Init builds the client, waits 2 s and checks the connection; if the client
 * is connected, it starts a check timer once. On each tick the client is asked for its state only
 * if no item change arrived within the last interval, with a backoff after failures. A failed
 * check on a tick calls Init again, which tears down and rebuilds the client. Reads and writes go
 * straight to the current client.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using Sydefen.Definitions;
using Sydefen.Definitions.OPC;
using Sydefen.ComponentUtils.OPC.Client;
using OpcUaClient = Sydefen.Definitions.OpcUaClient;
using OpcDaClient = Sydefen.Definitions.OpcDaClient;
using OpcDaXmlClient = Sydefen.Definitions.OpcDaXmlClient;

namespace Sydefen.ComponentUtils.OPC
{
  public class OpcClientWrapper
  {
    private IOpcClient Client;

    /// <summary>
    /// Set on every item change; starting at MinValue makes the first timer tick always run an
    /// explicit check.
    /// </summary>
    private DateTime _lastResponseFromServer = DateTime.MinValue;
    private System.Timers.Timer ConnectionCheckTimer;
    private OpcClientSettings Settings;
    private Dictionary<int, OpcNode> NodesToSubscribe;
    /// <summary>
    /// Backoff state for CheckConnection: null until a check ran, true after the client reported
    /// not connected; skipCount is how many calls to skip after a failure and skipCounter how many
    /// have been skipped.
    /// </summary>
    private bool? lastExplicitCheckFailed = null;
    private int skipCount = 0;
    private int skipCounter = 0;
    /// <summary>
    /// Last state reported by the client, null before the first check; Init takes its result from
    /// here.
    /// </summary>
    private bool? _connected = null;
    private bool ReadOnInit = false;
    private CancellationToken CancellationToken;

    private OpcType Type;
    private OpcImplementation Implementation;
    private object Connection;

    /// <summary>
    /// Only stores the arguments; nothing is created or connected until Init. The connection object
    /// must be of the class matching the type, otherwise the as-casts in Init pass null to the
    /// client.
    /// </summary>
    public OpcClientWrapper( OpcType type, OpcImplementation implementation, object connection, CancellationToken cancelationToken)
    {
      Type = type;
      Implementation = implementation;
      Connection = connection;
      CancellationToken = cancelationToken;
    }

    /// <summary>
    /// The UA component names its type Client, the XML-DA component DA_XML.
    /// </summary>
    public enum OpcType
    {
      UA,
      Client = UA,
      DA,
      DAXML,
      DA_XML = DAXML
    }

    /// <summary>
    /// The components name the one implementation after what they reach with it (COM for DA,
    /// OpcUa, Fasheep for XML-DA).
    /// </summary>
    public enum OpcImplementation
    {
      /// <summary>
      /// All four names share the value 0, so the implementation check in Init holds for each of
      /// them.
      /// </summary>
      OpcLabs,
      COM = OpcLabs,
      OpcUa = OpcLabs,
      Fasheep = OpcLabs
    }

    public event DebugEventReceivedDelegate OnDebug;
    public event ConnectionEventReceivedDelegate OnConnection;
    public event MonitoredItemChangedDelegate OnItemChanged;

    /// <summary>
    /// Also called by ReInit with the stored arguments, so it runs on a wrapper that may already
    /// have a client and a timer; the backoff state is reset on each call.
    /// </summary>
    public bool Init(Dictionary<int, OpcNode> nodesToSubscribe, OpcClientSettings settings, bool readAtLoad = false)
    {
      ReadOnInit = readAtLoad;
      bool initSuccessful = false;

      Settings = settings;
      NodesToSubscribe = nodesToSubscribe;
      lastExplicitCheckFailed = null;
      skipCount = 0;
      skipCounter = 0;

      if (Client != null)
      {
        Client.OnDebug -= Client_OnDebug;
        Client.OnItemChanged -= Client_OnItemChanged;
        Client.OnConnection -= Client_OnConnection;
        // A failing close of the lost connection must not stop the reinitialisation.
        try
        {
          Client.Close();
        }
        catch (Exception)
        {
        }
        Client = null;
      }

      if (Implementation == OpcImplementation.OpcLabs)
      {
        switch (Type)
        {
          case OpcType.UA:
            Client = new OpcUaClient_OpcLabs(Connection as OpcUaClient.ServerConnection);
            break;
          case OpcType.DA:
            Client = new OpcDaClient_OpcLabs(Connection as OpcDaClient.ServerConnection);
            break;
          case OpcType.DAXML:
            Client = new OpcDaXmlClient_OpcLabs(Connection as OpcDaXmlClient.OpcDaXmlServerConnection);
            break;
        }
      }

      if (Client != null)
      {
        Client.OnDebug += Client_OnDebug;
        Client.OnItemChanged += Client_OnItemChanged;
        Client.OnConnection += Client_OnConnection;

        if (Implementation == OpcImplementation.OpcLabs)
        {
          switch (Type)
          {
            case OpcType.UA:
              // UA gets the values from the settings; DA and XML-DA get 2000, 2000 and no
              // per-object subscription, whatever the settings hold.
              initSuccessful = Client.Init(nodesToSubscribe, readAtLoad, Settings.TimeoutS, Settings.RetryIntervalS, Settings.PerformSubscriptionPerObject);
              break;
            case OpcType.DA:
              initSuccessful = Client.Init(nodesToSubscribe, readAtLoad, 2000, 2000, false);
              break;
            case OpcType.DAXML:
              initSuccessful = Client.Init(nodesToSubscribe, readAtLoad, 2000, 2000, false);
              break;
          }
        }
      }

      if ((Client != null) && (initSuccessful))
      {
        // Gives the new client 2 s before the first check. That check runs without reinit, and
        // Init returns true only if the client then reports connected.
        System.Threading.Thread.Sleep(2000);
        CheckConnection(false);
        initSuccessful = _connected != null ? _connected.Value : false;
      }

      // Created on the first successful Init only; a later Init from ReInit reuses the running
      // timer. Example: 10 s gives an interval of 10000 ms.
      if (initSuccessful && ConnectionCheckTimer == null)
      {
        ConnectionCheckTimer = new System.Timers.Timer();
        ConnectionCheckTimer.Interval = Settings.ConnectionCheckIntervalS * 1000;
        ConnectionCheckTimer.Elapsed += new System.Timers.ElapsedEventHandler(ConnectionCheckTimer_Elapsed);
        ConnectionCheckTimer.Start();
      }

      return initSuccessful;
    }

    private void ReInit()
    {
      if(!CancellationToken.IsCancellationRequested)
        this.Init(NodesToSubscribe, Settings, ReadOnInit);
    }

    /// <summary>
    /// Detaches the timer handler and the client events so no further tick or forwarded event
    /// arrives; an exception from Client.Close reaches the caller, unlike in Init.
    /// </summary>
    public void Close()
    {
      if (ConnectionCheckTimer != null)
      {
        ConnectionCheckTimer.Elapsed -= ConnectionCheckTimer_Elapsed;
        ConnectionCheckTimer.Stop();
        ConnectionCheckTimer = null;
      }

      if (Client != null)
      {
        Client.OnDebug -= Client_OnDebug;
        Client.OnItemChanged -= Client_OnItemChanged;
        Client.OnConnection -= Client_OnConnection;
        Client.Close();
      }
    }


    private void Client_OnItemChanged(MonitoredItemChangedEventArgs Args)
    {
      // An item change counts as a response from the server, letting the next timer tick skip the
      // explicit check.
      _lastResponseFromServer = DateTime.Now;

      OnItemChanged?.Invoke(Args);
    }

    private void Client_OnDebug(DebugEventArgs Args)
    {
      OnDebug?.Invoke(Args);
    }

    private void Client_OnConnection(ConnectionEventArgs Args)
    {
      OnConnection?.Invoke(Args);
    }

    

    public void WriteValue(string expandedNodeIdString, object valueToSend)
    {
      Client?.WriteValue(expandedNodeIdString, valueToSend);
    }

    /// <summary>
    /// Returns null when Init has not created a client; WriteValue then does nothing.
    /// </summary>
    public object ReadValue(string expandedNodeIdString)
    {
      if (Client != null)
      {
        return (Client.ReadValue(expandedNodeIdString));
      }
      return null;
    }


    private void SendDebugMessage(string message, bool verboseOnly = false)
    {
      OnDebug?.Invoke(new DebugEventArgs()
      {
        Message = message,
        VerboseOnly = verboseOnly
      });
    }

    private void SendConnectionState(bool? connected, string info)
    {
      OnConnection?.Invoke(new ConnectionEventArgs()
      {
        Connected = connected,
        Info = info
      });
    }




    private void ConnectionCheckTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
    {
      // Stopped during the check so that a slow check, or a reinit with its 2 s wait, cannot
      // overlap the next tick.
      ConnectionCheckTimer.Stop();
      try
      {
        // we have received no events in last timer timespan
        if ((DateTime.Now - _lastResponseFromServer).TotalMilliseconds > ConnectionCheckTimer.Interval)
        {
          CheckConnection(true);
        }
        else
        {
          // A recent item change proves the link is alive, so the backoff is cleared.
          lastExplicitCheckFailed = false;
          skipCount = skipCounter = 0;
        }

      }
      catch (Exception)
      {
      }
      
      // Reached even after a swallowed exception in the check, so monitoring goes on until
      // cancellation is requested.
      if(!CancellationToken.IsCancellationRequested)
        ConnectionCheckTimer.Start();
    }


    /// <summary>
    /// Every path returns false; callers read the outcome from _connected.
    /// </summary>
    private bool CheckConnection(bool tryReInit)
    {
      if (Client != null)
      {
        var oldConnected = _connected;

        // After a failure, the next skipCount calls return without asking the client. Example:
        // with skipCount 2, two ticks are skipped and the third asks again.
        if ((lastExplicitCheckFailed == true) && (++skipCounter <= skipCount))
        {
          return false;
        }
        _connected = Client.CheckConnection(tryReInit);
        lastExplicitCheckFailed = !_connected;
        skipCounter = 0;

        // skipCount grows by one per failure while skipCount times the interval is below 360. With
        // 10 s it stops at 36, so a dead server is asked about every 37th tick, that is about
        // every 370 s.
        if (_connected == true)
          skipCount = 0;
        else if (skipCount * Settings.ConnectionCheckIntervalS < 360)
          skipCount++;

        // ReInit runs before the comparison, so the state reported below is the one left by the
        // rebuilt client's own check in Init.
        if (_connected == false && tryReInit)
          ReInit();

        // An event is raised only on a change, including from null to a value on the first check.
        if (oldConnected != _connected)
          SendConnectionState(_connected, "ConnectionCheck.");


        return false;
      }
      return false;
    }
  }
}

/*
 * Connects a duplex WCF service to the server-side model code on one side and to the connected
 * view clients on the other. Inbound client calls are raised as events for subscribers to handle.
 * These calls carry commands, data or requests for latest values, and some are first stamped with
 * a user id read from the "UserId" message header. Outbound packets take two routes: they go at
 * once to the web server host singleton, and they are also queued. Two worker threads, started by
 * Initialize, drain those queues in batches and push them over each registered client's callback
 * channel. Registered clients live in a lock-guarded list; senders iterate a snapshot of it and
 * afterwards drop clients whose channel was aborted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Xml.Serialization;
using Sydefen.DataPackets;
using DataSet = Sydefen.DataPackets.DataSet;
using Sydefen.Layer.Communication.Definitions;
using System.Threading.Tasks;
using Sydefen.DataPackets.ServerConsole;
using System.Threading;
using Sydefen.WcfService.ServiceContracts;
using Sydefen.Component.Communication.Facade;
using System.ServiceModel.Web;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions;

namespace Sydefen.WcfService.Implementation
{
  public class ServerCommunicationLayerImpl : ILayerCommunicationStrategy
  {
    public string LocalSolutionFile { get; set; }

    #region Clients
    private object _LockSendDataToView = new object();
    private object _LockSendDataToModel = new object();

    #region Client Management
    /// <summary>
    /// Registered clients, one entry per callback channel. Additions, removals and snapshots all
    /// take _ClientsLock, and the delivery loops work on a copy from GetClientsSnapshot, so a
    /// client can be removed while a send is in progress.
    /// </summary>
    private IDeliverValueToClientCallbackList _Clients = new IDeliverValueToClientCallbackList();
    private object _ClientsLock = new object();

    /// <summary>
    /// Only clients whose solution and project ids are accepted by the subscribed
    /// OnIsSolutionAndProjectActive handler are added. With no handler subscribed the check stays
    /// false, and every call ends in the fault below. A caller whose callback channel is already in
    /// the list is silently ignored, so repeat calls create no duplicate entry.
    /// </summary>
    public void RegisterClient(SolutionID ID, PPCID ProjID, string MachineName)
    {
      bool IsSolutionValid = false;
      if (OnIsSolutionAndProjectActive != null)
      {
        IsSolutionValid = OnIsSolutionAndProjectActive(ID, ProjID);
      }

      if (IsSolutionValid)
      {
        IDeliverValueToClientCallback client = OperationContext.Current.GetCallbackChannel<IDeliverValueToClientCallback>();

        if (!IsRegistered(client))
        {
          SimpleTrace.Info("RegisterClient");
          int UserId = 0;

          // The user id comes from the "UserId" header in namespace "ns" when the message has any
          // headers; otherwise it stays 0. Packets with ClientID 0 are broadcast by the
          // single-view senders, so a client stored with id 0 can't be addressed on its own.
          if (OperationContext.Current.IncomingMessageHeaders.Count() > 0)
          {
            UserId = OperationContext.Current.IncomingMessageHeaders.GetHeader<int>("UserId", "ns");
          }

          IDeliverValueToClientCallbackItem item = new IDeliverValueToClientCallbackItem();
          item.MachineName = MachineName;
          item.ClientWindowsIdentity = UserId;
          item.dvc = client;
          lock (_ClientsLock) _Clients.Add(item);
        }
      }
      else
      {
        throw new FaultException<CommunicationFault>(new CommunicationFault()
        {
          Operation = "RegisterClient",
          ProblemType = "The client solution/project id doesnt match the server solution/project id."
        });
      }
    }

    /// <summary>
    /// Removal is keyed on the caller's own callback channel, so a client can only unregister
    /// itself.
    /// </summary>
    public void UnregisterClient()
    {
      IDeliverValueToClientCallback client = OperationContext.Current.GetCallbackChannel<IDeliverValueToClientCallback>();

      if (IsRegistered(client))
      {
        SimpleTrace.Info("UnregisterClient");
        RemoveClient(client);
      }
    }

    IDeliverValueToClientCallback _ConsoleClient;

    /// <summary>
    /// Only one console is kept. Registering from a different channel overwrites the previous
    /// console, and repeating from the same channel changes nothing.
    /// </summary>
    public void RegisterConsole()
    {
        IDeliverValueToClientCallback client = OperationContext.Current.GetCallbackChannel<IDeliverValueToClientCallback>();

        if (!IsConsoleRegistered(client))
        {
            _ConsoleClient = client;
        }
    }

    public void UnregisterConsole()
    {
        // Clears the console no matter which channel makes the call.
        _ConsoleClient = null;
    }

    /// <summary>
    /// Each entry reads "MachineName - ClientIp". If enumeration throws, the error is logged and
    /// the entries gathered so far are returned.
    /// </summary>
    public List<string> GetClientList()
    {
      List<string> list = new List<string>();

      try
      {
        foreach (IDeliverValueToClientCallbackItem client in _Clients)
        {
          list.Add(string.Format("{0} - {1}", client.MachineName, client.ClientIp));
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.DebugError(ex.ToString());
      }

      return list;
    }

    #region helper
    private bool IsConsoleRegistered(IDeliverValueToClientCallback dvc)
    {
        bool ret = false;
        if (_ConsoleClient != null && _ConsoleClient == dvc)
        {
            ret = true;
        }
        return ret;
    }

    private bool IsRegistered(IDeliverValueToClientCallback dvc)
    {
      bool ret = false;

      if (_Clients.Find(x => (x.dvc == dvc)) != null)
      {
        ret = true;
      }
      return ret;
    }

    private void ic_Closed(object sender, EventArgs e)
    {
      SimpleTrace.Info("ic_Closed");
    }

    private void ic_Faulted(object sender, EventArgs e)
    {
      SimpleTrace.Info("ic_Faulted");
    }

    /// <summary>
    /// Removes only the first entry with this channel and then stops, which is enough because
    /// RegisterClient never adds the same channel twice.
    /// </summary>
    private void RemoveClient(IDeliverValueToClientCallback dvc)
    {
      lock (_ClientsLock)
      for (int i = 0; i < _Clients.Count; ++i)
      {
        if (_Clients[i].dvc == dvc)
        {
          _Clients.Remove(_Clients[i]);
          break;
        }
      }
    }
    #endregion
    #endregion
    #endregion

    #region Events
    public event SendCommandToComponentDelegate OnSendCommandToComponent;
    public event SendCommandToViewDelegate OnSendCommandToView;
    public event SendValueToComponentDelegate OnSendValueToComponent;
    public event SendValueToViewModelDelegate OnSendValueToViewModel;
    public event SwitchPageDelegate OnSwitchPage;
    public event AlarmDelegate OnAlarm;
    public event IsSolutionAndProjectActiveDelegate OnIsSolutionAndProjectActive;
    public event GetActualValuesFromObjectModelDelegate OnGetActualValuesFromObjectModel;
    public event GetCurrentMasterPageIDDelegate OnGetCurrentMasterPageID;
    public event LicenseInfoDelegate OnLicenseInfo;
    public event SendDataToSingleViewDelegate OnSendDataToSingleViewDelegate;
    public event SendCommandToSingleViewDelegate OnSendCommandToSingleViewDelegate;
    public event ReloadDelegate Reload;
    public event SendValueToComponentWithReturn OnSendValueToComponentWithReturn;
    public event SendCommandToComponentWithReturn OnSendCommandToComponentWithReturn;
    #endregion

    #region Initialize
    private Thread _SendCommandToViewThread;
    private Thread _SendDataToViewThread;

    /// <summary>
    /// Each stop event is reset before its thread starts, so Initialize can run again after
    /// Uninitialize. Without the reset, the worker loop would see the set event and exit at once.
    /// </summary>
    public void Initialize()
    {
      {
        _SendDataToViewStopDelivering.Reset();
        _SendDataToViewThread = new Thread(this.SendDataToViewDeliveryWorkerThread);
        _SendDataToViewThread.Name = "SendDataToViewDeliveryWorkerThread";
        _SendDataToViewThread.Start();
      }
      {
        _SendCommandToViewStopDelivering.Reset();
        _SendCommandToViewThread = new Thread(this.SendCommandToViewDeliveryWorkerThread);
        _SendCommandToViewThread.Name = "SendDataToViewDeliveryWorkerThread";
        _SendCommandToViewThread.Start();
      }
    }

    /// <summary>
    /// Signals both workers to stop and waits up to 3000 ms for each, so shutdown can take about 6
    /// seconds. A thread still running after its wait is dropped from the field but not aborted.
    /// </summary>
    public void Uninitialize()
    {
      try
      {
        _SendDataToViewStopDelivering.Set();
        if (_SendDataToViewThread != null)
        {
          _SendDataToViewThread.Join(3000);
          _SendDataToViewThread = null;
        }
        _SendCommandToViewStopDelivering.Set();
        if (_SendCommandToViewThread != null)
        {
          _SendCommandToViewThread.Join(3000);
          _SendCommandToViewThread = null;
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        return;
      }
    }
    #endregion

    #region Worker
    /// <summary>
    /// Each direction has its own stop event, queue and lock. SendCommandToView and SendDataToView
    /// enqueue under the lock, and the matching worker dequeues under the same lock.
    /// </summary>
    private ManualResetEvent _SendCommandToViewStopDelivering = new ManualResetEvent(false);
    private Queue<SydefenCommandPacket> _SendCommandToViewInputQueue = new Queue<SydefenCommandPacket>();
    private object _SendCommandToViewQueueSyncObj = new object();

    private ManualResetEvent _SendDataToViewStopDelivering = new ManualResetEvent(false);
    private Queue<SydefenDataPacket> _SendDataToViewInputQueue = new Queue<SydefenDataPacket>();
    private object _SendDataToViewQueueSyncObj = new object();

    private void SendCommandToViewDeliveryWorkerThread()
    {
      try
      {
        List<SydefenCommandPacket> lst = new List<SydefenCommandPacket>();

        // WaitOne(100) doubles as the poll interval: it returns false after 100 ms while the event
        // is unset, so the loop runs about ten times a second and ends once Uninitialize sets the
        // event.
        while (!_SendCommandToViewStopDelivering.WaitOne(100))
        {
          lst.Clear();

          lock (_SendCommandToViewQueueSyncObj)
          {
            // At most 500 packets are taken per pass, and the lock is released before delivery so
            // producers aren't held up by slow clients. For example, 1200 queued commands go out
            // as 500, 500 and 200 over three passes, roughly 300 ms.
            int limit = _SendCommandToViewInputQueue.Count > 500 ? 500 : _SendCommandToViewInputQueue.Count;
            for (int i = 0; i < limit; ++i)
            {
              lst.Add(_SendCommandToViewInputQueue.Dequeue());
            }
          }

          if (lst.Count > 0)
          {
            // The whole batch goes to every client in one SendCommandListToView call.
            SendCommandToViewInternal(lst);
          }
        }
      }
      catch (ThreadInterruptedException)
      {
        Thread.ResetAbort();
      }
      catch (Exception ex)
      {
        // Any other exception is logged and ends this worker; commands then stay in the queue
        // until Initialize starts a new thread.
        SimpleTrace.Error(ex.ToString());
      }
    }

    private void SendDataToViewDeliveryWorkerThread()
    {
      try
      {
        List<SydefenDataPacket> lst = new List<SydefenDataPacket>();

        while (!_SendDataToViewStopDelivering.WaitOne(100))
        {
          lst.Clear();

          lock (_SendDataToViewQueueSyncObj)
          {
            // Same 500-packet cap as the command worker; packets beyond it wait for the next pass
            // about 100 ms later.
            int limit = _SendDataToViewInputQueue.Count > 500 ? 500 : _SendDataToViewInputQueue.Count;
            for (int i = 0; i < limit; ++i)
            {
              lst.Add(_SendDataToViewInputQueue.Dequeue());
            }
          }

          if (lst.Count > 0)
          {
            SendDataToViewInternal(lst);
          }
        }
      }
      catch (ThreadInterruptedException)
      {
        Thread.ResetAbort();
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }
    #endregion

    #region Implementation

    /// <summary>
    /// Send command to single view (client side)
    /// </summary>
    public void SendCommandToSingleView(SydefenCommandPacket cmd)
    {
      try
      {
        // The web server host always gets the command first. A ClientID of 0 is then broadcast
        // through SendCommandToView, which forwards to the web server once more. Any other id goes
        // straight to the first registered client whose ClientWindowsIdentity matches, bypassing
        // the queue.
        SydefenWebServerService.WebServerHost.Singleton.SendCommandToSingleView(cmd);

        if (cmd.ClientID == 0)
        {
          SendCommandToView(cmd);
        }
        else
        {
          var client = _Clients.FirstOrDefault(c => c.ClientWindowsIdentity == cmd.ClientID);
          if (client == null)
          {
            // An id with no matching client is dropped without logging.
            return;
          }

          client.dvc.SendCommandToSingleView(cmd);
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    /// <summary>
    /// Alarm and page-switch commands raise their own event first. Every command, including those
    /// two, is then passed to OnSendCommandToComponent.
    /// </summary>
    private void SendCommandToModelInternal(SydefenCommandPacket cmd)
    {
      if (cmd is AlarmCommandPacket)
      {
        if (OnAlarm != null)
        {
          OnAlarm(cmd);
        }
      }
      else if (cmd is SwitchPageCommandPacket)
      {
        if (OnSwitchPage != null)
        {
          SwitchPageCommandPacket spcp = (SwitchPageCommandPacket)cmd;
          // Only the packet's PageID is used; the other arguments are a fresh PPCID and the
          // constant flags true and false.
          OnSwitchPage(spcp.PageID, true, new Definitions.IDs.PPCID(), false);
        }
      }

      if (OnSendCommandToComponent != null)
      {
        OnSendCommandToComponent(cmd);
      }
    }

    public void SendCommandToModel(SydefenCommandPacket cmd)
    {
        // Ping commands stop here and reach no handler.
        if (cmd is PingServerCommandPacket)
        {
            return;
        }

        int UserId = 0;
    // FindHeader returns the header's index, or -1 when the header is absent. The id read at that
    // index is stamped on the command only if the command arrived with ClientID 0.
    int ubf = OperationContext.Current.IncomingMessageHeaders.FindHeader("UserId", "ns");
    if (ubf > 0)
    {
      UserId = OperationContext.Current.IncomingMessageHeaders.GetHeader<int>(ubf);
    }

    if (cmd.ClientID == 0)
        {
            cmd.ClientID = UserId;
        }

        SendCommandToModelInternal(cmd);
    }

    /// <summary>
    /// Unlike SendCommandToModel, this path neither filters pings nor reads a user header, so the
    /// command keeps the ClientID it arrived with.
    /// </summary>
    public void WsSendCommandToModel(SydefenCommandPacket cmd)
    {
      SendCommandToModelInternal(cmd);
    }
    
    public void SendDataToModel(SydefenDataPacket value)
    {
      if (OnSendValueToComponent != null)
      {
        int UserId = 0;
        // The header is read only when a handler is subscribed, and it always overwrites
        // value.ClientID, with 0 when the header is absent. SendCommandToModel, by contrast, keeps
        // a nonzero id already on the packet.
        if (OperationContext.Current.IncomingMessageHeaders.FindHeader("UserId", "ns")>0)
        {
          UserId = OperationContext.Current.IncomingMessageHeaders.GetHeader<int>("UserId", "ns");        
        }

        value.ClientID = UserId;

        OnSendValueToComponent(value);
      }
    }

    public void WsSendDataToModel(SydefenDataPacket value)
    {
      // Passes the packet on with its ClientID untouched.
      if (OnSendValueToComponent != null)
      {
        OnSendValueToComponent(value);
      }
    }

    public async Task<SydefenDataPacket> SendDataToModelWithReturn(SydefenDataPacket value)
    {
      // Runs the handler on a thread-pool task so the caller can await it; the result is null when
      // no handler is subscribed.
      return await Task.Run(() =>
      {
        SydefenDataPacket retVal = null;
        if (OnSendValueToComponentWithReturn != null)
        {
          retVal = OnSendValueToComponentWithReturn(value);
        }
        return retVal;
      });
    }

    public SydefenDataPacket SendCommandToModelWithReturn(SydefenCommandPacket value)
    {
      SydefenDataPacket retVal = null;
      // Returns null for a null command or when no handler is subscribed; otherwise returns the
      // handler's result as is.
      if (value != null && OnSendCommandToComponentWithReturn != null)
      {
        retVal = OnSendCommandToComponentWithReturn(value);
      }
      return retVal;
    }

    public SydefenDataPacket WsSendCommandToModelWithReturn(SydefenCommandPacket value)
    {
      SydefenDataPacket retVal = null;
      if (value != null && OnSendCommandToComponentWithReturn != null)
      {
        retVal = OnSendCommandToComponentWithReturn(value);
      }
      return retVal;
    }

    #region SendToView
    public void SendDataToView(SydefenDataPacket value)
    {
      // Enqueueing and the web server call share one lock, so the web server sees packets in queue
      // order. WCF clients get the same packets later, in batches from the data worker.
      lock (_SendDataToViewQueueSyncObj)
      {
        _SendDataToViewInputQueue.Enqueue(value);

        SydefenWebServerService.WebServerHost.Singleton.SendDataToView(value);
      }
    }

    public void SendCommandToView(SydefenCommandPacket value)
    {
      lock (_SendCommandToViewQueueSyncObj)
      {
        _SendCommandToViewInputQueue.Enqueue(value);
        SydefenWebServerService.WebServerHost.Singleton.SendCommandToView(value);
      }
    }

    /// <summary>
    /// Send data to a single view (client side)
    /// Note that we can send to an invalid user id as well!
    /// </summary>
    public void SendDataToSingleView(SydefenDataPacket value)
    {
      try
      {
        // Routing matches SendCommandToSingleView: the web server gets the packet first, and
        // ClientID 0 is broadcast through SendDataToView. Any other id goes straight to the first
        // matching client as a one-item list, skipping the queue and the aborted-channel removal.
        SydefenWebServerService.WebServerHost.Singleton.SendDataToSingleView(value);

        if (value.ClientID == 0)
        {
          SendDataToView(value);
        }
        else
        {
          var client = _Clients.FirstOrDefault(c => c.ClientWindowsIdentity == value.ClientID);
          if (client == null)
          {
            return;
          }

          client.dvc.SendDataListToView(new List<SydefenDataPacket> { value });
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    /// <summary>
    /// Send data directly to client (bypassing thread).
    /// </summary>
    public void SendDataDirectlyWcf(SydefenDataPacket value)
    {
        try
        {
            // Each client has its own try, so one failing channel doesn't stop the rest. Clients
            // that fail here stay registered, unlike in the worker delivery paths.
            foreach (var client in GetClientsSnapshot())
            {
                try
                {
                    client.dvc.SendDataListToView(new List<SydefenDataPacket> { value });
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
        }
    }

        private void SendDataToViewInternal(List<SydefenDataPacket> value)
    {
      try
      {
        IDeliverValueToClientCallbackList lst = new IDeliverValueToClientCallbackList();

        foreach (IDeliverValueToClientCallbackItem client in GetClientsSnapshot())
        {
          try
          {
            List<SydefenDataPacket> values = new List<SydefenDataPacket>();
            // A packet is kept for a client unless its ClientID is nonzero, equals that client's
            // id, and SendAnyway returns false. For example, a client with id 5 gets packets with
            // ClientID 0 or 7 but not one with ClientID 5, unless that one is a simple-calendar
            // packet.
            foreach (SydefenDataPacket packet in value)
            {
              // Ein paar Packete gehen bei der Workingapp auf alle Clients, Condition ist, dass es kein spezielles Packet ist fuer Notification & Kalender
              if (client.ClientWindowsIdentity != packet.ClientID || packet.ClientID == 0 || SendAnyway(packet))
              {
                values.Add(packet);
              }
            }

            if (values.Count > 0)
            {
              // ProcessPackets changes the packet objects themselves, and the same objects sit in
              // every client's list, so stripping done for the first client also holds for later
              // ones.
              ProcessPackets(values);
              client.dvc.SendDataListToView(values);
            }
          }
          catch (System.ServiceModel.CommunicationObjectAbortedException ex)
          {
            // Workingbee / Fenster wurde einfach zugemacht, nicht schoen, aber selten
            lst.Add(client);
            // Only an aborted channel marks the client for removal; other exceptions are logged,
            // and the client keeps receiving later batches.
            SimpleTrace.Error(ex.ToString());
          }
          catch (Exception ex)
          {
            SimpleTrace.Error(ex.ToString());
          }
        }

        // Removal happens after the loop, under _ClientsLock, because the loop ran over a snapshot
        // rather than the live list.
        RemoveFaultyClients(lst, _Clients);
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    /// <summary>
    /// Sets MessageDefinitions to null on every FaultManagerDisplayTCDP in the list before it is
    /// sent; other packet types pass through unchanged.
    /// </summary>
    private void ProcessPackets(List<SydefenDataPacket> packetList)
    {
        try
        {
            foreach (var p in packetList)
            {
                if (p is FaultManagerDisplayTCDP)
                {
                    (p as FaultManagerDisplayTCDP).Data.MessageDefinitions = null;
                }
            }
        }
        catch(Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
        }
    }

    private void SendCommandToViewInternal(List<SydefenCommandPacket> value)
    {
      try
      {
        // This check skips the snapshot and removal work when nobody is registered; the batch is
        // then discarded, not requeued.
        if (_Clients.Count > 0)
        {
          IDeliverValueToClientCallbackList lst = new IDeliverValueToClientCallbackList();

          foreach (IDeliverValueToClientCallbackItem client in GetClientsSnapshot())
          {
            try
            {
              if (value.Count > 0)
              {
                client.dvc.SendCommandListToView(value);
              }
            }
            catch (System.ServiceModel.CommunicationObjectAbortedException ex)
            {
              // Aborted channels are collected and removed after the loop, as in
              // SendDataToViewInternal.
              lst.Add(client);
              SimpleTrace.Error(ex.ToString());
            }
            catch (Exception ex)
            {
              SimpleTrace.Error(ex.ToString());
            }
          }

          RemoveFaultyClients(lst, _Clients);
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    /// <summary>
    /// Hat was mit dem Outlook/WindowsCalendar zu tun, die es ermoeglicht in der SimpleCalendarAppointment einen "gewoenlichen" Termin abzulegen
    /// Ist daran gebunden den isSimpleCalendap Flag bzw einen einzelnden Termin mit dem SyncOutlook Wert "SimpleCalendarAppointment" zurueckzugeben
    /// </summary>
    bool SendAnyway(SydefenDataPacket packet)
    {
      bool retVal = false;

      try
      {
        // Only calendar editor packets with data can qualify. The result is true when any
        // appointment has SyncOutlook "SimpleCalendarAppointment" or when IsSimpleCalendarPacket
        // is set.
        CalendarEditorTCDP cedp = packet as CalendarEditorTCDP;
        if (cedp != null && cedp.Data != null)
        {
          if (cedp.Data.Appointments.FirstOrDefault(x => x.SyncOutlook == "SimpleCalendarAppointment") != null || cedp.Data.IsSimpleCalendarPacket)
          {
            retVal = true;
          }
        }
      }
      catch (Exception ex)
      {
        // A failure, such as a null Appointments collection on which FirstOrDefault throws, is
        // logged by message only and yields false, so the packet goes through the normal filter.
        SimpleTrace.Error(ex.Message);
      }
      return retVal;
    }


    private List<IDeliverValueToClientCallbackItem> GetClientsSnapshot()
    {
      // Copies the list under the lock so callers can iterate and send without holding it.
      lock (_ClientsLock)
      {
        return _Clients.ToList();
      }
    }

    private void RemoveFaultyClients(IDeliverValueToClientCallbackList lst, IDeliverValueToClientCallbackList ActualClientList)
    {
      // The lock covers both the check and the removal. Clients already gone from the live list
      // are skipped, and lst is cleared afterwards.
      lock (_ClientsLock)
      if (lst.Count > 0)
      {
        foreach (var client in lst)
        {
          if (ActualClientList.Contains(client))
          {
            ActualClientList.Remove(client);
          }
        }
        lst.Clear();
      }
    }
    #endregion

    #region GetLatestValues
    /// <summary>
    /// Get latest values
    /// </summary>
    public async Task<List<SydefenDataPacket>> GetLatestValues(PPCID PageID, int ClientId, bool IsHybridAppRequest)
    {
      // Runs the handler on a thread-pool task; the result is null when no handler is subscribed.
      return await Task.Run(() =>
      {
        if (OnGetActualValuesFromObjectModel != null)
        {
          return OnGetActualValuesFromObjectModel(PageID, ClientId, IsHybridAppRequest);
        }
        return null;
      });
    }

    public List<SydefenDataPacket> WsGetLatestValues(PPCID PageID, bool IsHybridAppRequest)
    {
      // Same lookup as GetLatestValues, but synchronous and with ClientId fixed at 0.
      if (OnGetActualValuesFromObjectModel != null)
      {
        return OnGetActualValuesFromObjectModel(PageID, 0, IsHybridAppRequest);
      }
      return null;
    }

    public PPCID GetCurrentMasterPageID(PPCID PageID)
    {
      // With no handler subscribed, a new default PPCID is returned rather than null.
      if (OnGetCurrentMasterPageID != null)
      {
        return OnGetCurrentMasterPageID(PageID);
      }
      return new PPCID();
    }
    #endregion

    #endregion

    #region Dummies
    public event UpdateAvailableDelegate OnUpdateAvailable;
    public event DebugStepFinishedDelegate OnDebugStepFinished;
    #endregion


    public bool Open(SydefenServerInfo esi, IUIFacade uifac)
    {
      // Ignores its arguments and always reports false.
      return false;
    }

    public void Close()
    {
    }

    public void SendConsoleMessage(ConsoleMessagePacket value)
    {
      try
      {
        // Sends only when a console is registered. A failing console call is logged at debug
        // level, and the console stays registered.
        if (_ConsoleClient != null)
        {
            _ConsoleClient.SendMessageToConsole(value);
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.DebugError(ex.ToString());
      }
    }
  }
}

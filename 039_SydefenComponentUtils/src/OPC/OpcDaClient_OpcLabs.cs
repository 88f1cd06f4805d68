/*
 * Wraps an OpcLabs EasyDAClient behind IOpcClient and talks to one OPC DA server, given either as
 * a ServerConnection (location plus server class) or as a ServerDescriptor. Every read, write,
 * browse and subscription checks DaConnection first and falls back to DaXmlServerDescriptor. Init
 * must run first: it builds the node table, creates the client, subscribes all nodes and can read
 * them once. Subscription callbacks and explicit reads are both turned into
 * MonitoredItemChangedEventArgs and raised through OnItemChanged, while errors are reported
 * through OnDebug rather than thrown. Close detaches and disposes the client.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;

using OpcLabs.EasyOpc.DataAccess;
using OpcLabs.EasyOpc;

using Sydefen.Utils;
using Sydefen.Definitions.OPC;
using Sydefen.Definitions.OpcDaClient;
using OpcLabs.BaseLib;
using OpcLabs.BaseLib.ComInterop;
using OpcLabs.EasyOpc.DataAccess.OperationModel;
using Sydefen.Utils.Threading;
using System.Net.NetworkInformation;
using OpcLabs.EasyOpc.DataAccess.Browsing;

namespace Sydefen.ComponentUtils.OPC
{
  /// <summary>
  /// DA Client OpcLabs
  /// </summary>
  public class OpcDaClient_OpcLabs: IOpcClient
  {
    #region Constructing

    /// <summary>
    /// Construction
    /// </summary>
    /// <param name="connection">Server connection information</param>
    public OpcDaClient_OpcLabs(ServerConnection connection)
    {
      // Only the connection is set, so every later branch takes the Location/ServerClass
      // overloads.
      DaConnection = connection;
    }
    /// <summary>
    /// Only the descriptor is set, so every later branch falls through to the
    /// ServerDescriptor/DAItemDescriptor overloads.
    /// </summary>
    public OpcDaClient_OpcLabs(ServerDescriptor serverDescriptor)
    {
      DaXmlServerDescriptor = serverDescriptor;
    }
    #endregion

    #region IOpcClient
    /// <summary>
    /// Null until Init runs and again after Close; several methods check for null and then do
    /// nothing.
    /// </summary>
    private EasyDAClient _opcDaClient;

    private ServerConnection DaConnection;
    private ServerDescriptor DaXmlServerDescriptor;
    /// <summary>
    /// Keyed by the dictionary keys passed to Init; handles are later written back by looking up
    /// node.ID here, so each key is expected to equal its node's ID.
    /// </summary>
    private Dictionary<int, OpcDaClientNode> SubscripedNodes;
    /// <summary>
    /// Reset to null by Init; while null, CheckConnection browses the server instead of reading an
    /// item.
    /// </summary>
    private OpcDaClientNode _connectioncheckNode;
    /// <summary>
    /// Device writes debug information ot this for further processing
    /// </summary>
    public event DebugEventReceivedDelegate OnDebug;

    /// <summary>
    /// Device writes connection information out for further processing
    /// </summary>
    public event ConnectionEventReceivedDelegate OnConnection;

    /// <summary>
    /// Device writes received monitored item information out for further processing
    /// </summary>
    public event MonitoredItemChangedDelegate OnItemChanged;

    /// <param name="retryIntervalS">Interval between connection retries[s].</param>
    public bool Init(Dictionary<int, OpcNode> nodesToSubscribe,
                     bool readOnInit = false,
                     int timeoutS = 2,
                     int retryIntervalS = 2,
                     bool performSubscriptionPerObject = false)
    {
      bool ret = false;

      // The table is rebuilt on every Init, so nodes from an earlier call are dropped.
      SubscripedNodes = new Dictionary<int, OpcDaClientNode>();
      foreach (var iterator in nodesToSubscribe.Keys)
      {
        // The as cast yields null for nodes that are not OpcDaClientNode, and those entries are
        // silently skipped.
        var nodeValue = nodesToSubscribe[iterator] as OpcDaClientNode;
        if (nodeValue != null && !SubscripedNodes.ContainsKey(iterator))
        {
          SubscripedNodes.Add(iterator, nodeValue);
        }
      }

      _connectioncheckNode = null;

      // Detaching the handler from the previous client stops its late callbacks from reaching
      // OnItemChanged after it is replaced.
      if (_opcDaClient != null)
      {
        try { _opcDaClient.UnsubscribeAllItems(); } catch { }
        _opcDaClient.ItemChanged -= _opcDaClient_ItemChanged;
      }

      try
      {
        _opcDaClient = new EasyDAClient();
        _opcDaClient.ItemChanged += _opcDaClient_ItemChanged;

        // The return value reflects only whether SubscribeMultipleItems succeeded; failures in the
        // optional read do not change it.
        ret = SubscribeAllEndpoints(SubscripedNodes);
        if (readOnInit)
        {
          ReadAllObjects(SubscripedNodes);
        }
      }
      catch (Exception ex)
      {
        // Reached when creating the client or subscribing throws, in which case ret stays false.
        SendDebugMessage("Init Exception: " + ExceptionHelper.GetaAllMessages(ex));
      }

      // Returns the subscription result.
      return ret;
    }

    /// <summary>
    /// Reads each node once and raises OnItemChanged for each item that came back; a failure on one
    /// node is swallowed so the remaining nodes are still read.
    /// </summary>
    private void ReadAllObjects(Dictionary<int, OpcDaClientNode> subscripedNodes)
    {
      if (_opcDaClient != null)
      {
        foreach (var opcNode in subscripedNodes.Values)
        {
          try
          {
            DAVtq readedItem = null;
            if (DaConnection != null)
            {
              readedItem = _opcDaClient.ReadItem(DaConnection.Location, DaConnection.ServerClass, opcNode.NodeIdString);
            }
            else if (DaXmlServerDescriptor != null)
            {
              readedItem = _opcDaClient.ReadItem(DaXmlServerDescriptor, new DAItemDescriptor(opcNode.NodeIdString));
            }
            if (readedItem != null)
            {
              // Succeeded is always true here because readedItem was checked for null. DAVtq
              // carries a single Timestamp, so both timestamps get the same value.
              var args = new MonitoredItemChangedEventArgs
              {
                Succeeded = readedItem != null,
                Node = opcNode,
                StatusInfo = (StatusInfo)Enum.Parse(typeof(StatusInfo), readedItem.StatusInfo.ToString(), true),
                Value = readedItem.Value,
                HasBadStatus = readedItem.Quality.IsBad,
                HasGoodStatus = readedItem.Quality.IsGood,
                HasUncertainStatus = readedItem.Quality.IsUncertain,
                ServerTimestamp = readedItem.Timestamp,
                SourceTimeStamp = readedItem.Timestamp,
                Info = "Explizit read."
              };
              // StatusInfo is parsed by enum name, ignoring case; if the library name has no
              // match, Enum.Parse throws, the catch swallows it, and no event is raised for that
              // node.
              OnItemChanged?.Invoke(args);
            }
          }
          catch (System.Exception)
          {
          }
        }
      }
    }

    /// <summary>
    /// Callback for subscribed items. The node passed as the last subscription argument comes back
    /// in e.Arguments.State.
    /// </summary>
    private void _opcDaClient_ItemChanged(object sender, EasyDAItemChangedEventArgs e)
    {
      var args = new MonitoredItemChangedEventArgs
      {
        Succeeded = e.Succeeded,
        Info = e.ToLongString()
      };
      if (e.Arguments != null && e.Arguments.State != null && e.Arguments.State is OpcDaClientNode)
      {
        args.Node = e.Arguments.State as OpcDaClientNode;
      }
      // Unlike in ReadAllObjects, a failed name parse here is not caught inside this handler.
      args.StatusInfo = (StatusInfo)Enum.Parse(typeof(StatusInfo), e.StatusInfo.ToString(), true);
      // Quality-Informationen
      args.Info = e.ToLongString();
      // Stays null when the callback carries no Vtq, for example on a failed subscription.
      args.QualityString = e.Vtq?.Quality?.ToString();

      // Zeitstempel
      if (e.Vtq != null)
      {
        args.ServerTimestamp = e.Vtq.Timestamp;
        args.SourceTimeStamp = e.Vtq.Timestamp;

        // Vermute, dass/wenn das nicht gesetzt ist, sind in der Rückgabe auch keine Werte enthalten!
        if (e.Vtq.Quality != null)
        {
          // Without a quality, Value stays null and all three status flags stay false, so
          // consumers see neither good, bad nor uncertain.
          args.Value = e.Vtq.Value;
          args.HasBadStatus = e.Vtq.Quality.IsBad;
          args.HasGoodStatus = e.Vtq.Quality.IsGood;
          args.HasUncertainStatus = e.Vtq.Quality.IsUncertain;
        }
      }
      OnItemChanged?.Invoke(args);
    }

    /// <summary>
    /// Disconnect the client from the device 
    /// </summary>
    public void Close()
    {
      // A second call finds the field null and does nothing.
      if (_opcDaClient != null)
      {
        _opcDaClient.ItemChanged -= _opcDaClient_ItemChanged;
        _opcDaClient.UnsubscribeAllItems();
        _opcDaClient.Dispose();
        _opcDaClient = null;
      }
    }

    /// <summary>
    /// Replaces every subscription of the client with one batch built from nodesToSubscribe and
    /// stores the returned handles on the nodes. It returns true only if the batch call itself did
    /// not throw.
    /// </summary>
    private bool SubscribeAllEndpoints(Dictionary<int, OpcDaClientNode> nodesToSubscribe)
    {
      bool ret = false;
      if (_opcDaClient == null) return false;

      //unsubscribe all nodes
      _opcDaClient.UnsubscribeAllItems();

      // Locks the node dictionary so that the arguments and the handle write-back see the same
      // entries.
      lock (nodesToSubscribe)
      {
        try
        {
          // Starts empty so that the write-back loop is skipped when SubscribeMultipleItems
          // throws.
          int[] handleResults = { };

          List<EasyDAItemSubscriptionArguments> subscriptionArguments =
            new List<EasyDAItemSubscriptionArguments>();
          // Sized to all nodes, but cnt advances only for nodes that produced arguments, so
          // position i here always matches subscriptionArguments[i].
          int[] mapArgumentsToClientHandles = new int[nodesToSubscribe.Count];
          int cnt = 0;
          foreach (var node in nodesToSubscribe.Values)
          {
            try
            {
              //fill all arguments
              EasyDAItemSubscriptionArguments arguments = null;
              // Time-based nodes are subscribed with a sampling interval only. All other nodes
              // also pass DeadbandValue, cast to float, for example 0.5 becomes 0.5f.
              if (node.DeadbandType == OpcDaDeadbandType.TimeBased)
              {
                if (DaConnection != null)
                {
                  // Time-Based-Subscription
                  arguments =
                    new EasyDAItemSubscriptionArguments(
                      DaConnection.Location, DaConnection.ServerClass, // ServerDescriptor
                      node.NodeIdString, // ItemId
                      VarTypes.Empty,
                      node.MaxSamplingInterval,
                      node);
                }
                else if (DaXmlServerDescriptor != null)
                {
                  // The descriptor overload has no VarTypes parameter, so the requested type is
                  // left to the library default.
                  arguments =
                      new EasyDAItemSubscriptionArguments(
                          DaXmlServerDescriptor, // ServerDescriptor
                          new DAItemDescriptor(node.NodeIdString),
                          node.MaxSamplingInterval,
                          node);
                }
              }
              else
              {
                if (DaConnection != null)
                {
                  // Value-Based-Subscription
                  arguments =
                      new EasyDAItemSubscriptionArguments(
                          DaConnection.Location, DaConnection.ServerClass, // ServerDescriptor
                          node.NodeIdString, // ItemId
                          VarTypes.Empty,
                          node.MaxSamplingInterval,
                          (float)node.DeadbandValue,
                          node);
                }
                else if (DaXmlServerDescriptor != null)
                {
                  // Value-Based-Subscription
                  arguments =
                      new EasyDAItemSubscriptionArguments(
                          DaXmlServerDescriptor, // ServerDescriptor
                          new DAItemDescriptor(node.NodeIdString),
                          new DAGroupParameters(node.MaxSamplingInterval, (float)node.DeadbandValue),
                          node);
                }
              }

              // Arguments stay null when neither a connection nor a descriptor is set, and the
              // node is left out of the batch.
              if (arguments != null)
              {
                //store for immidate subscription
                subscriptionArguments.Add(arguments);

                //awake this argument for returning client handle
                mapArgumentsToClientHandles[cnt] = node.ID;
                cnt++;
              }
            }
            catch (Exception ex)
            {
              string errmsg = "Error subscriping node " + node.Name + "(" + ex.Message + ")";
              SendDebugMessage(errmsg, true);
            }
          }

          //make subscriptions
          try
          {
            // Handles come back in the same order as the arguments.
            handleResults = _opcDaClient.SubscribeMultipleItems(subscriptionArguments.ToArray());
            ret = true;
          }
          catch (Exception ex)
          {
            string errmsg = "Error subscriping nodes - " + ex.Message;
            SendDebugMessage(errmsg, true);
          }

          //store client handles of subscribed nodes
          for (int index = 0; index < handleResults.Length; ++index)
          {
            // Example: if node ID 7 was added at position 0 and handleResults[0] is 42, the node
            // with ID 7 gets Handle 42.
            nodesToSubscribe[mapArgumentsToClientHandles[index]].Handle = handleResults[index];
          }
          // Reports 0 when the batch failed, because handleResults is still empty.
          SendDebugMessage($"Subscriped {handleResults.Length} endpoints.");
        }
        catch
        {
        }
      }
      return ret;
    }

    /// <summary>
    /// Checks the connection by reading the connection check node or by browsing the server.
    /// </summary>
    /// <param name="tryReinit"></param>
    /// <returns>true if the server answered</returns>
    public bool CheckConnection(bool tryReinit)
    {
      // Returns true only if the read or browse returned without an exception. The parameter
      // tryReinit is not read here.
      bool ret = false;

      try
      {
        if (_connectioncheckNode != null)
        {
          // Connection-Check Node ist bekannt: Teste anhand des Items die Verbindung
          if (DaConnection != null)
          {
            // The result is discarded; only whether the call throws matters. If _opcDaClient is
            // null, the ?. skips the read and ret still becomes true.
            var readedItem = _opcDaClient?.ReadItem(DaConnection.Location, DaConnection.ServerClass, _connectioncheckNode.NodeIdString);
          }
          else if (DaXmlServerDescriptor != null)
          {
            var readedValue = _opcDaClient.ReadItemValue(DaXmlServerDescriptor, new DAItemDescriptor( _connectioncheckNode.NodeIdString));
          }
          ret = true;
        }
        else
        {
          // Unbekanntes Connection-Check Node: Teste anhand eines Browse-Befehls
          if (DaConnection != null)
          {
            // Browse results are discarded as well. If _opcDaClient is null here, the resulting
            // exception is caught and the method returns false.
            var branches = _opcDaClient.BrowseBranches(DaConnection.Location, DaConnection.ServerClass);
          }
          else if (DaXmlServerDescriptor != null)
          {
            var branches = _opcDaClient.BrowseBranches(DaXmlServerDescriptor);
          }
          ret = true;  // Sonst ist eine Exception ausgelöst worden
        }
      }
      catch (Exception ex)
      {
        // Exception: Entsprechend melden
        string msg = $"CheckConnection() Exception: {ExceptionHelper.GetaAllMessages(ex)}";
        // In this case ret stays false.
        SendDebugMessage(msg);
      }

      return ret;
    }

    /// <summary>
    /// Wraps the text in DebugEventArgs; verboseOnly lets listeners filter the detailed per-node
    /// and batch errors.
    /// </summary>
    private void SendDebugMessage(string message, bool verboseOnly = false)
    {
      OnDebug?.Invoke(new DebugEventArgs
      {
        Message = message,
        VerboseOnly = verboseOnly
      });
    }

    /// <summary>
    /// Write errors are reported through OnDebug and never thrown. If there is no client, or
    /// neither a connection nor a descriptor is set, nothing is written.
    /// </summary>
    public void WriteValue(string expandedNodeIdString, object valueToSend)
    {
      try
      {
        if (DaConnection != null)
        {
          _opcDaClient?.WriteItemValue(DaConnection.Location, DaConnection.ServerClass, expandedNodeIdString, valueToSend);
        }
        else if (DaXmlServerDescriptor != null)
        {
          _opcDaClient?.WriteItemValue(DaXmlServerDescriptor, new DAItemDescriptor(expandedNodeIdString), valueToSend);
        }

      }
      catch (Exception ex)
      {
        string msg = "WriteValue() Exception handling bit access value (reading current value): ";
        msg += ExceptionHelper.GetaAllMessages(ex);
        SendDebugMessage(msg);
      }
    }

    /// <summary>
    /// Returns null when there is no client, when neither a connection nor a descriptor is set, or
    /// when the read throws. This null looks the same as an item whose value really is null.
    /// </summary>
    public object ReadValue(string expandedNodeIdString)
    {
      object ret = null;
      if (_opcDaClient != null)
      {
        try
        {

          if (DaConnection != null)
          {
            ret = _opcDaClient.ReadItemValue(DaConnection.Location, DaConnection.ServerClass, expandedNodeIdString);
          }
          else if (DaXmlServerDescriptor != null)
          {
            ret = _opcDaClient.ReadItemValue(DaXmlServerDescriptor, new DAItemDescriptor(expandedNodeIdString));
          }
        }
        catch (Exception ex)
        {
          string msg = "ReadValue() Exception handling bit access value (reading current value): ";
          msg += ExceptionHelper.GetaAllMessages(ex);
          SendDebugMessage(msg);
        }
      }
      return ret;
    }
    #endregion IOpcClient
  }
}

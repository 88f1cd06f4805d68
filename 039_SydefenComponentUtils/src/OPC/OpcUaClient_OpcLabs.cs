/*
 * Connects to one OPC UA server endpoint through the OPC Labs client, subscribes a set of nodes as
 * monitored items, and passes data changes, reads, writes and connection checks on to callers.
 * Init must run first. It keeps only the OpcUaClientNode entries, rebuilds the library client, and
 * applies certificate, security and identity settings. It then subscribes the nodes one by one or
 * in a single batch, and can read every node once. Data change notifications and explicit reads
 * both become MonitoredItemChangedEventArgs raised through OnItemChanged, while diagnostics go out
 * through OnDebug. After Close the client is null, so writes are skipped and reads return null.
 */
using System;
using System.Collections.Generic;
using Sydefen.ComponentUtils.OPC;
using Sydefen.Definitions;
using Sydefen.Definitions.OPC;
using Sydefen.Definitions.OpcUaClient;
using Sydefen.Utils;
using OpcLabs.BaseLib.IdentityModel.User;
using OpcLabs.BaseLib.Net;
using OpcLabs.BaseLib.OperationModel;
using OpcLabs.BaseLib.OperationModel.Advanced;
using OpcLabs.EasyOpc.UA;
using OpcLabs.EasyOpc.UA.Engine;
using OpcLabs.EasyOpc.UA.OperationModel;
using MonitoredItemChangedDelegate = Sydefen.ComponentUtils.OPC.MonitoredItemChangedDelegate;
using MonitoredItemChangedEventArgs = Sydefen.ComponentUtils.OPC.MonitoredItemChangedEventArgs;

namespace Sydefen.ComponentUtils.OPC
{
    /// <summary>
    /// Implements IOpcClient with one EasyUAClient per instance, built in Init and discarded in
    /// Close.
    /// </summary>
    public class OpcUaClient_OpcLabs : IOpcClient
    {
        public event DebugEventReceivedDelegate OnDebug;
        public event ConnectionEventReceivedDelegate OnConnection;
        public event MonitoredItemChangedDelegate OnItemChanged;

        /// <summary>
        /// Replaced on every Init and set to null by Close. The DataChangeNotification handler is
        /// attached and detached together with it.
        /// </summary>
        private EasyUAClient _opcUaClient;
        /// <summary>
        /// Built from Connection.EndpointUrl in Init; every read, write, browse and subscription in
        /// this class targets it.
        /// </summary>
        private UAEndpointDescriptor _epDesc;
        /// <summary>
        /// Set in Init. It decides how nodes are subscribed and how UnsubscribeNodes removes them,
        /// so both must see the same value.
        /// </summary>
        private bool PerformSubscriptionPerObject;

        private ServerConnection Connection;
        /// <summary>
        /// Keyed by the caller's int key. The batch path stores returned handles by looking up
        /// node.ID, so keys are expected to equal node IDs.
        /// </summary>
        Dictionary<int, OpcUaClientNode> SubscripedNodes;
        /// <summary>
        /// Reset to null in each Init. It holds the first Input or InputOutput node whose value
        /// could be read during subscription, and CheckConnection reads it as a probe.
        /// </summary>
        OpcUaClientNode _connectioncheckNode;

        public OpcUaClient_OpcLabs(ServerConnection connection)
        {
            Connection = connection;
        }

        /// <summary>
        /// Returns true only if at least one subscription call succeeded, and returns false early
        /// if the endpoint URL cannot be parsed. timeoutS and retryIntervalS are seconds: the
        /// default 2 becomes 2000 ms for the library.
        /// </summary>
        public bool Init(Dictionary<int, OpcNode> nodesToSubscribe, bool readOnInit=false, int timeoutS = 2, int retryIntervalS = 2, bool performSubscriptionPerObject = false)
        {
            bool retVal = false;

            SubscripedNodes = new Dictionary<int, OpcUaClientNode>();
            // Entries whose value is not an OpcUaClientNode are dropped silently and never
            // subscribed or read.
            foreach(int key in nodesToSubscribe.Keys)
            {
                if ((nodesToSubscribe[key] is OpcUaClientNode)&& (!SubscripedNodes.ContainsKey(key)))
                    SubscripedNodes.Add(key, (nodesToSubscribe[key] as OpcUaClientNode));
            }
            PerformSubscriptionPerObject = performSubscriptionPerObject;
            _connectioncheckNode = null;

            // The previous client is torn down first so that its notifications can no longer reach
            // OnItemChanged after reinitialisation.
            if (_opcUaClient != null)
            {
                try
                {
                    _opcUaClient.UnsubscribeAllMonitoredItems();
                }
                catch
                {
                    //Avoid exceptions, before a connection is established
                }

                _opcUaClient.DataChangeNotification -= OpcUaClient_MonitoredItemChanged;
                _opcUaClient.Dispose();
            }

            _opcUaClient = new EasyUAClient();
            _opcUaClient.DataChangeNotification += OpcUaClient_MonitoredItemChanged;
            // Isolated makes this instance use its own IsolatedParameters, so the session settings
            // below apply only here.
            _opcUaClient.Isolated = true;

            // GlobalSettings.AcceptAllCertificates is only ever switched on here, never off. Once
            // any connection with AcceptAnyCertificate initialises, later clients also accept any
            // certificate.
            if ((!GlobalSettings.AcceptAllCertificates) && (Connection.AcceptAnyCertificate))
            {
                GlobalSettings.AcceptAllCertificates = true;
            }

            // SharedParameters are static library settings, so this policy applies to all
            // EasyUAClient instances in the process, not just this one.
            EasyUAClient.SharedParameters.EngineParameters.CertificateAcceptancePolicy.AcceptAnyCertificate = GlobalSettings.AcceptAllCertificates;
            EasyUAClient.SharedParameters.EngineParameters.CertificateAcceptancePolicy.AllowUserAcceptCertificate = true;

            try
            {
                _epDesc = new UAEndpointDescriptor(Connection.EndpointUrl);
            }
            catch (Exception ex)
            {
                SendDebugMessage("Error setting the endpoint descriptor for url " + Connection.EndpointUrl + ": " + ex.Message);
                return false;
            }

            try
            {
                var selectionPolicy = new UAEndpointSelectionPolicy();
                // Permits every message security mode, including None. AllowZeroSecurityLevel lets
                // endpoints that advertise security level 0 still be selected.
                selectionPolicy.AllowedMessageSecurityModes = UAMessageSecurityModes.None | UAMessageSecurityModes.Sign | UAMessageSecurityModes.SignAndEncrypt;
                selectionPolicy.AllowZeroSecurityLevel = true;
                _opcUaClient.IsolatedParameters.SessionParameters.EndpointSelectionPolicy = selectionPolicy;
                _opcUaClient.IsolatedParameters.SessionParameters.SessionConnectTimeout = timeoutS * 1000;
                _opcUaClient.IsolatedParameters.SessionParameters.RetrialDelay = retryIntervalS * 1000;
                _opcUaClient.IsolatedParameters.SessionParameters.UserIdentity.AnonymousTokenInfo = new AnonymousTokenInfo(Connection.AllowAnonymos);
                // Username and Kerberos credentials are set only when their user string is
                // non-empty; otherwise only the anonymous token setting applies.
                if(Connection.UserName != "")
                {
                    _opcUaClient.IsolatedParameters.SessionParameters.UserIdentity.UserNameTokenInfo.UserName = Connection.UserName;
                    _opcUaClient.IsolatedParameters.SessionParameters.UserIdentity.UserNameTokenInfo.Password = Connection.Password;
                }
                if (Connection.KerberosUser != "")
                {
                    _opcUaClient.IsolatedParameters.SessionParameters.UserIdentity.KerberosTokenInfo.NetworkSecurity.NetworkCredential = new NetworkCredential2(Connection.KerberosUser, Connection.KerberosPassword, Connection.KerberosDomain);
                }

                // Subscription errors are logged inside SubscribeAllEndpoints rather than thrown,
                // so failure shows up only as a false return value.
                retVal = SubscribeAllEndpoints(SubscripedNodes);

                // The read runs after subscribing, so a caller can receive an explicit read result
                // and an initial data change for the same node.
                if (readOnInit)
                    ReadAllObjects(SubscripedNodes);
            }
            catch (Exception ex)
            {
                SendDebugMessage("Init Exception: " + ExceptionHelper.GetaAllMessages(ex));
            }

            return retVal;
        }

        /// <summary>
        /// Reads each node's current value once and raises OnItemChanged for it as if it were a
        /// notification. A failure on one node is swallowed, so the remaining nodes are still read.
        /// </summary>
        private void ReadAllObjects(Dictionary<int, OpcUaClientNode> subscripedNodes)
        {
            if (_opcUaClient != null)
            {
                foreach (OpcUaClientNode node in subscripedNodes.Values)
                {
                    try
                    {
                        UAAttributeData res = _opcUaClient.Read(_epDesc, node.ExpandedNodeIdString);

                        var args = new MonitoredItemChangedEventArgs()
                        {
                            Succeeded = res != null,
                            Info = "Explizit read.",
                        };

                        args.Node = node;
                        // Status is converted by enum name, ignoring case. A library status name
                        // with no match makes Enum.Parse throw, and that node is skipped.
                        args.StatusInfo = (StatusInfo)Enum.Parse(typeof(StatusInfo), res.StatusInfo.ToString(), true);
                        args.Value = res.Value;

                        args.HasBadStatus = res.HasBadStatus;
                        args.HasGoodStatus = res.HasGoodStatus;
                        args.HasUncertainStatus = res.HasUncertainStatus;
                        args.ServerTimestamp = res.ServerTimestamp;
                        args.SourceTimeStamp = res.SourceTimestamp;

                        OnItemChanged?.Invoke(args);
                    }
                    catch (Exception)
                    {

                    }

                }
            }
        }

        /// <summary>
        /// The node is recovered from Arguments.State, which is the OpcUaClientNode passed as state
        /// when the monitored item was created. If State is missing or of another type, Node stays
        /// null.
        /// </summary>
        private void OpcUaClient_MonitoredItemChanged(object sender, EasyUADataChangeNotificationEventArgs e)
        {
            var args = new MonitoredItemChangedEventArgs()
            {
                Succeeded = e.Succeeded,
                Info = e.ToLongString()
            };
            if ((e.Arguments != null)&&(e.Arguments.State != null))
            {
                if(e.Arguments.State is OpcUaClientNode)
                {
                    args.Node = (e.Arguments.State as OpcUaClientNode);
                }
            }

            // Name-based status mapping as in ReadAllObjects. There is no catch here, so a parse
            // failure propagates out of the library's notification handler.
            args.StatusInfo = (StatusInfo)Enum.Parse(typeof(StatusInfo), e.StatusInfo.ToString(), true);
            args.Info = e.ToLongString();
            // When AttributeData is null, the value, status flags and timestamps keep their
            // defaults and only Succeeded, StatusInfo and Info are meaningful.
            if (e.AttributeData != null)
            {
                args.Value = e.AttributeData.Value;

                args.HasBadStatus = e.AttributeData.HasBadStatus;
                args.HasGoodStatus = e.AttributeData.HasGoodStatus;
                args.HasUncertainStatus = e.AttributeData.HasUncertainStatus;
                args.ServerTimestamp = e.AttributeData.ServerTimestamp;
                args.SourceTimeStamp = e.AttributeData.SourceTimestamp;
            }

            OnItemChanged?.Invoke(args);
        }

        public void Close()
        {
            if (_opcUaClient != null)
            {
                // The handler is detached before unsubscribing so that no notifications are
                // forwarded while the client is shutting down.
                _opcUaClient.DataChangeNotification -= OpcUaClient_MonitoredItemChanged;
                // Gives per-node unsubscription a 10-second budget before the client is disposed
                // anyway.
                UnsubscribeNodes(SubscripedNodes, 10);
                _opcUaClient.Dispose();
                _opcUaClient = null;
            }
        }

        /// <summary>
        /// Clears existing subscriptions, then subscribes each node, either with one call per node
        /// or with one batch call. It returns true if any per-node subscribe succeeded or if the
        /// batch call did not throw.
        /// </summary>
        private bool SubscribeAllEndpoints(Dictionary<int, OpcUaClientNode> nodesToSubscribe)
        {
            bool retVal = false;

            if(_opcUaClient == null)
            {
                return false;
            }

            try
            {
                // In batch mode this removes every monitored item on the client, not just the ones
                // in nodesToSubscribe.
                UnsubscribeNodes(nodesToSubscribe, 10);
            }
            catch (Exception ex)
            {
                SendDebugMessage("SubscribeAllEndpoints Unsubscribe Exception: "+ExceptionHelper.GetaAllMessages(ex));
            }

            SendDebugMessage("Subscribing endpoints.");
            int subscribetions = 0;
            // Locks the same dictionary object that UnsubscribeNodes locks in per-object mode, so
            // the two do not iterate it concurrently.
            lock (nodesToSubscribe)
            {
                try
                {
                    if (PerformSubscriptionPerObject)
                    {
                        foreach(OpcUaClientNode node in nodesToSubscribe.Values)
                        {
                            try
                            {
                                if ((node.DataDirection == OpcNodeDataDirection.Input) || (node.DataDirection == OpcNodeDataDirection.InputOutput))
                                {
                                    // Only the first readable input node becomes the probe. Until
                                    // one is found, every input node costs one synchronous read,
                                    // and unreadable ones are ignored.
                                    if(_connectioncheckNode == null)
                                    {
                                        try
                                        {
                                            _opcUaClient.ReadValue(_epDesc, node.ExpandedNodeIdString);
                                            _connectioncheckNode = node;
                                        }
                                        catch
                                        {

                                        }

                                    }
                                    
                                }
                                

                                // Counted before the subscribe attempt, so the final "Subscriped"
                                // log reports attempted nodes, not successful ones.
                                subscribetions++;
                                SendDebugMessage("Subscribe node " + node.Name, true);

                                // Deadband type and change trigger are mapped by enum name. A name
                                // missing from the library enum throws, and the outer per-node
                                // catch logs it.
                                var deadbandFilter = new UADataChangeFilter(GetDeadbandType(node.DeadbandType),
                                    node.DeadbandValue, GetChangeTrigger(node.DataChangeTrigger));
                                var monitoringParameters = new UAMonitoringParameters(node.MaxSamplingInterval,
                                    deadbandFilter);
                                // Passing the node as state lets OpcUaClient_MonitoredItemChanged
                                // attach the node to each notification.
                                var monitoredItemArguments = new EasyUAMonitoredItemArguments(node, _epDesc,
                                    new UANodeDescriptor(node.ExpandedNodeIdString),
                                    monitoringParameters);

                                try
                                {
                                    // The handle is what UnsubscribeNodes later uses. A handle of
                                    // -1 is treated there as not subscribed.
                                    node.Handle = _opcUaClient.SubscribeMonitoredItem(monitoredItemArguments);
                                    retVal = true;
                                }
                                catch (Exception ex)
                                {
                                    SendDebugMessage("Exception during subscription of node " + node.Name+": "+ ExceptionHelper.GetaAllMessages(ex));
                                }

                            }
                            catch (Exception ex)
                            {
                                SendDebugMessage("Exception during subscription preperation of node " + node.Name + ": " + ExceptionHelper.GetaAllMessages(ex));
                            }
                        }
                    }
                    else
                    {
                        var monitoredItemArgumentsList = new List<EasyUAMonitoredItemArguments>();

                        // Sized for all nodes, but i advances only for nodes whose preparation
                        // succeeded, so entry h lines up with list entry h and returned handle h.
                        // For example, with nodes A, B and C where B fails, the list is [A, C],
                        // the IDs are [A.ID, C.ID, 0], and handles[1] goes to C.
                        int[] idOForTransfer = new int[nodesToSubscribe.Count];

                        
                        int i = 0;

                        foreach (OpcUaClientNode node in nodesToSubscribe.Values)
                        {
                            try
                            {
                                if ((node.DataDirection == OpcNodeDataDirection.Input) || (node.DataDirection == OpcNodeDataDirection.InputOutput))
                                {
                                    if (_connectioncheckNode == null)
                                    {
                                        try
                                        {
                                            _opcUaClient.ReadValue(_epDesc, node.ExpandedNodeIdString);
                                            _connectioncheckNode = node;
                                        }
                                        catch
                                        {
                                            //Ignore
                                        }
                                    }
                                }


                                subscribetions++;

                                var deadbandFilter = new UADataChangeFilter(GetDeadbandType(node.DeadbandType),
                                    node.DeadbandValue, GetChangeTrigger(node.DataChangeTrigger));
                                var monitoringParameters = new UAMonitoringParameters(node.MaxSamplingInterval,
                                    deadbandFilter);
                                var monitoredItemArguments = new EasyUAMonitoredItemArguments(node, _epDesc,
                                    new UANodeDescriptor(node.ExpandedNodeIdString),
                                    monitoringParameters);

                                monitoredItemArgumentsList.Add(monitoredItemArguments);
                                idOForTransfer[i] = node.ID;

                                i++;
                            }
                            catch (Exception ex)
                            {
                                SendDebugMessage("SubscribeAllEndpoints Prepare Exception: " + ExceptionHelper.GetaAllMessages(ex));
                            }

                        }

                        // Stays empty if the batch call throws, so the handle assignment loop does
                        // nothing and node handles keep their previous values.
                        int[] handels = new int[0];
                        try
                        {
                            handels = _opcUaClient.SubscribeMultipleMonitoredItems(monitoredItemArgumentsList.ToArray());
                            retVal = true;
                        }
                        catch(Exception ex){
                            SendDebugMessage("SubscribeAllEndpoints Exception: " + ExceptionHelper.GetaAllMessages(ex));
                        }
                        

                        for (int h = 0; h < handels.Length; h++)
                        {
                            // Handles are stored by node.ID; a node whose dictionary key differs
                            // from its ID does not get its handle.
                            if (nodesToSubscribe.ContainsKey(idOForTransfer[h]))
                            {
                                nodesToSubscribe[idOForTransfer[h]].Handle = handels[h];
                            }
                        }
                    }


                }
                catch (Exception ex)
                {
                    SendDebugMessage("SubscribeAllEndpoints outer Exception: " + ExceptionHelper.GetaAllMessages(ex));
                }
            }

            SendDebugMessage(string.Format("Subscriped {0} endpoints.", subscribetions));
            return retVal;
        }

        /// <summary>
        /// Maps between the two enums by member name, ignoring case. It throws ArgumentException if
        /// the library enum has no member of that name.
        /// </summary>
        private OpcLabs.EasyOpc.UA.UADataChangeTrigger GetChangeTrigger(Sydefen.Definitions.OpcUaClient.UADataChangeTrigger dataChangeTrigger)
        {
            return (OpcLabs.EasyOpc.UA.UADataChangeTrigger)Enum.Parse(typeof(OpcLabs.EasyOpc.UA.UADataChangeTrigger), dataChangeTrigger.ToString(), true);
        }

        /// <summary>
        /// Same name-based mapping as GetChangeTrigger, applied to deadband types.
        /// </summary>
        private OpcLabs.EasyOpc.UA.UADeadbandType GetDeadbandType(Sydefen.Definitions.OpcUaClient.UADeadbandType deadbandType)
        {
            return (OpcLabs.EasyOpc.UA.UADeadbandType)Enum.Parse(typeof(OpcLabs.EasyOpc.UA.UADeadbandType), deadbandType.ToString(), true);
        }

        /// <summary>
        /// Removes every monitored item on the client and does nothing when the client is null.
        /// </summary>
        private void UnsubscribeAllMonitoredItems()
        {
            if (_opcUaClient != null)
            {

                _opcUaClient.UnsubscribeAllMonitoredItems();

            }
        }

        /// <summary>
        /// In per-object mode each node with a handle is unsubscribed individually within
        /// maxSeconds. Otherwise all items on the client are removed at once, whatever nodes
        /// contains.
        /// </summary>
        private void UnsubscribeNodes(Dictionary<int, OpcUaClientNode> nodes, int maxSeconds)
        {
            if (_opcUaClient == null)
            {
                return;
            }

            SendDebugMessage("Unsubscribe all monitored items.");

            var ts = Environment.TickCount;
            try
            {
                if (PerformSubscriptionPerObject)
                {
                    lock (nodes)
                    {

                        foreach (OpcUaClientNode node in nodes.Values)
                        {
                            try
                            {
                                // The budget is checked before each node, counted from ts. With
                                // maxSeconds of 10, nodes reached after 10000 ms are left
                                // subscribed.
                                if (TimeFunctions.IsTimeoutEllapsed(ts, maxSeconds * 1000))
                                {
                                    break;
                                }

                                if (node.Handle != -1)
                                {
                                    SendDebugMessage("Unsubscribe node " + node.Name, true);
                                    _opcUaClient.UnsubscribeMonitoredItem(node.Handle);
                                }
                            }
                            catch(Exception ex)
                            {
                                SendDebugMessage("Exception unsubscribing node " + node.Name+": "+ex.Message);
                            }
                        }
                    }
                }
                else
                {
                    _opcUaClient.UnsubscribeAllMonitoredItems();
                }

            }
            catch (Exception ex)
            {
                SendDebugMessage("Exception unsubscribing: " + ex.Message);
            }

            SendDebugMessage("Unsubscription done.");
        }

        /// <summary>
        /// Success means the probe node read or the object browse did not throw. The probe node is
        /// used when one was found during subscription; otherwise the server objects are browsed.
        /// tryReinit does not change the outcome.
        /// </summary>
        public bool CheckConnection(bool tryReinit)
        {
            bool retVal = false;

            try
            {
                if (_connectioncheckNode != null)
                {
                    _opcUaClient?.ReadValue(_epDesc, _connectioncheckNode.ExpandedNodeIdString);
                }
                else
                {
                    _opcUaClient?.BrowseObjects(_epDesc);
                }

                retVal = true;
            }
            catch (UAStatusCodeException ex)
            {
                string errorMessage = "CheckConnection() Error. UA-StatusCode =  " + ex.StatusCode.ToString();

                SendDebugMessage(errorMessage);
            }
            catch (Exception ex)
            {
                string errorMessage = "CheckConnection() Exception: " + ExceptionHelper.GetaAllMessages(ex);

                SendDebugMessage(errorMessage);
            }

            return retVal;
        }

        /// <summary>
        /// VerboseOnly marks per-node chatter such as individual subscribe and unsubscribe
        /// messages, so listeners can filter it out.
        /// </summary>
        private void SendDebugMessage(string message, bool verboseOnly = false)
        {
            OnDebug?.Invoke(new DebugEventArgs() { Message = message, VerboseOnly = verboseOnly});
        }

        /// <summary>
        /// Errors are only logged. The caller gets no indication of whether the write reached the
        /// server.
        /// </summary>
        public void WriteValue(string expandedNodeIdString, object valueToSend)
        {
            try
            {
                _opcUaClient?.WriteValue(_epDesc, expandedNodeIdString, valueToSend);
            }
            catch(Exception e)
            {
                string debugText = "WriteValue() Exception handling bit access value (reading current value): ";
                debugText += ExceptionHelper.GetaAllMessages(e);
                SendDebugMessage(debugText);

            }
        }

        /// <summary>
        /// Returns null when the client is closed, when the read throws, or when the result has no
        /// value or a null value, so null does not tell these cases apart.
        /// </summary>
        public object ReadValue(string expandedNodeIdString)
        {
            object result = null;


            if (_opcUaClient != null)
            {
                try
                {
                    OpcLabs.EasyOpc.UA.OperationModel.UANodeArguments connectionArgs = new UANodeArguments(_epDesc, expandedNodeIdString);
                    UAAttributeData dataValue = _opcUaClient.Read(connectionArgs);

                    // HasValue is checked along with the value so that a read with no value yields
                    // null rather than whatever Value holds.
                    if((dataValue.HasValue)&&(dataValue.Value != null))
                    {
                        result = dataValue.Value;
                    }
                }
                catch(Exception ex)
                {
                    string debugText = "ReadValue Exception handling bit access value (reading current value): ";
                    debugText += ExceptionHelper.GetaAllMessages(ex);
                    SendDebugMessage(debugText);
                }
            }

            return result;
        }
    }
}

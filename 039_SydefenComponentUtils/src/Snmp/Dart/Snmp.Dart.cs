/*
 * Polls one SNMP agent through the Dart SNMP Manager and publishes each value it reads as an
 * event. It also writes values back to the agent. The constructor only stores the node list,
 * channel map, security info and settings; Init must run before anything else, because it builds
 * the Manager and the agent entity, subscribes the Message, Table and Error handlers and parses
 * the MIB texts. UpdateChannels and CheckConnection queue one worker per object with
 * Manager.Start. Each worker makes a blocking request while holding SnmpCommunicationLock and
 * hands the result to Marshal, which the Message, Table and Error handlers receive. The handlers
 * convert the values, raise OnUpdateSp and decrement RequestedObjectCounts; when the count reaches
 * zero, OnInfo reports the elapsed update time and InProgress false. Close sets StopRequested,
 * unhooks the handlers and releases the Manager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Dart.Snmp;
using SnmpVersion = Dart.Snmp.SnmpVersion;
using Sydefen.Definitions.Snmp;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentUtils.Snmp.Dart
{
    /// <summary>
    /// ISnmpManager implementation built on the Dart SNMP component; all network work runs on
    /// Manager worker threads, and results come back through the subscribed handlers.
    /// </summary>
    public class DartSnmpManagerImplementation: ISnmpManager
    {
        /// <summary>
        /// Selected MIB objects, looked up by the value that ChannelMap gives for an OID; iteration
        /// order decides the request order and the connection-check choice.
        /// </summary>
        private SnmpMibNodeList Nodes;
        /// <summary>
        /// Maps an OID string, without its trailing ".0" or table row component, to the key of the
        /// matching node in Nodes.
        /// </summary>
        private Dictionary<string, string> ChannelMap;
        /// <summary>
        /// Supplies timeouts, retries, SequentialUpdate and ReadOnlyUsedObjects, all read on every
        /// update.
        /// </summary>
        private Settings Settings;
        /// <summary>
        /// Version, user, passwords, protocols and EngineId used to build the entity in Init and
        /// the security block of every request.
        /// </summary>
        private readonly SnmpVersionAndSecurityInfo VersionAndSecurityInfo;
        /// <summary>
        /// Replaced in Init and set to null in Close; the workers check for null before they use
        /// it.
        /// </summary>
        private SnmpEntity SnmpAgentEntity = new SnmpEntity();
        private Manager SnmpManager = null;
        /// <summary>
        /// Volatile because worker threads and the UpdateChannels loop read it while Close sets it
        /// from another thread.
        /// </summary>
        private volatile bool StopRequested;
        /// <summary>
        /// Starts false and turns true on the first non-null value or the first table received;
        /// nothing in this class sets it back to false.
        /// </summary>
        public bool Connected = false;
        /// <summary>
        /// Object used by CheckConnection; it is picked lazily there, or taken from the first node
        /// that answers in _Snmp_RequestedMessageReceived.
        /// </summary>
        private SnmpMibNode ConnectionCheckNode = null;
        /// <summary>
        /// TickCount at the start of an update; the handlers subtract it to report milliseconds,
        /// and the int subtraction stays correct across a TickCount wrap for intervals under about
        /// 24.8 days.
        /// </summary>
        private int UpdateStartTimestamp = Environment.TickCount;
        /// <summary>
        /// Outstanding request count, changed with Interlocked because handlers and workers on
        /// different threads decrement it; reaching zero means the update is finished.
        /// </summary>
        private int RequestedObjectCounts = 0;
        /// <summary>
        /// Serializes the bodies of the read workers, so only one blocking get or table request
        /// runs at a time even though Manager.Start may run them in parallel.
        /// </summary>
        private object SnmpCommunicationLock = new object();
        /// <summary>
        /// Gate for SequentialUpdate: each read worker sets it in finally, and UpdateChannels waits
        /// on it before queuing the next request.
        /// </summary>
        private AutoResetEvent ObjectRequestDone = null;
        public event ConnectionEventReceivedDelegate OnConnection = null;
        public event DebugEventReceivedDelegate OnDebug = null;
        public event InfoEventReceivedDelegate OnInfo = null;
        /// <summary>
        /// Carries the node Fqn, with "#row" appended for table cells, and the converted value.
        /// </summary>
        public event UpdateSpEventReceivedDelegate OnUpdateSp = null;

        /// <summary>
        /// Overwritten on every mapped message, so a value that converts to null sets it back to
        /// false.
        /// </summary>
        private bool AtLeastOneMessageReceived = false;

        /// <summary>
        /// Stores references only; no component or socket exists until Init runs.
        /// </summary>
        public DartSnmpManagerImplementation( SnmpMibNodeList nodes, Dictionary<string, string> channelMap, SnmpVersionAndSecurityInfo versionAndSecurityInfo, Settings settings)
        {
            ChannelMap = channelMap;
            Nodes = nodes;
            VersionAndSecurityInfo = versionAndSecurityInfo;
            Settings = settings;
        }

        /// <summary>
        /// Returns true only if GenerateNodes succeeds. Failures in setting up the user, the
        /// endpoint or a single MIB module are appended to info, each with a CRLF, and setup
        /// continues; for example, one unparsable module among three still gives true, with one
        /// line in info.
        /// </summary>
        public bool Init( string agentIp, int agentPort, string readCommunity, string writecommunity, Dictionary<string, string> mibs, out string info )
        {
            bool ret = false;
            info = "";
            try
            {
                // Created signaled so that the first sequential request does not wait.
                ObjectRequestDone = new AutoResetEvent( true );
                StopRequested = false;
                // A fresh lock object on every Init, so workers queued by an earlier Init lock a
                // different object.
                SnmpCommunicationLock = new object();
                //  init Snmp Component
                SnmpManager = new Manager();
                // Create Snmp entity
                SnmpAgentEntity = new SnmpEntity();
                // The read community goes into get and table requests; the write community is used
                // only by SendSetObjectRequest.
                SnmpAgentEntity.Community = readCommunity;
                SnmpAgentEntity.WriteCommunity = writecommunity;
                SnmpAgentEntity.Version = Helper.GetVersion( VersionAndSecurityInfo.Version );

                // The user is built for every version but is attached only to v3 requests; if it
                // fails, the user is left unset and the failure is only noted in info.
                try
                {
                    SnmpAgentEntity.User = new global::Dart.Snmp.User( VersionAndSecurityInfo.User, VersionAndSecurityInfo.AuthPass,
                    Helper.GetAuthProtocoll( VersionAndSecurityInfo.AuthProt ), VersionAndSecurityInfo.PrivPass,
                        Helper.GetPrivProtocol( VersionAndSecurityInfo.PrivProt ) );
                }catch(Exception userException)
                {
                    info += "Exception setting up user identity: " + userException.Message + "\r\n";
                }
                    try
                {
                    // If this fails, the entity keeps no usable endpoint and the error shows up
                    // later, inside the workers' exception handling.
                    SnmpAgentEntity.EndPoint = new IPEndPoint( agentIp, agentPort );
                }catch(Exception endPointException)
                {
                    info += "Exception setting up endpoint: " + endPointException.Message + "\r\n";
                }
                // RequestMessage
                SnmpManager.Message += _Snmp_RequestedMessageReceived;
                // Return Table Data
                SnmpManager.Table += _Snmp_RequestedTableReceived;
                // Recive Error
                SnmpManager.Error += _Snmp_ErrorRecived;

                // for each mib module, try to parse
                foreach ( string mibModule in mibs.Keys )
                {
                    // Each dictionary value is the MIB text of one module; it is wrapped in a
                    // stream and parsed on its own, so one bad module does not stop the others.
                    using ( Stream mibText = Helper.GenerateStreamFromString( mibs[mibModule] ) )
                    {
                        try
                        {
                            SnmpManager.Mib.Parse( mibText );
                        }
                        catch ( Exception parseException )
                        {
                            info += "Exception parsing the mib " + mibModule + ": " + parseException.Message + "\r\n";
                        }
                    }
                }
                //  Generate node, Text Tree
                try
                { 
                    // Runs once, after every module has been parsed; only its success sets the
                    // return value.
                    SnmpManager.Mib.GenerateNodes();
                    ret = true;
                }catch(Exception generateNodesExcpetion)
                {
                    info += generateNodesExcpetion.Message;
                }
            }
            catch ( Exception e )
            {
                // Catches errors outside the inner blocks, such as a null mibs dictionary, and
                // returns false with the message.
                info += e.Message;
            }

            return ret;
        }

        public void Close()
        {
            // Set first, so workers that start after this point and the UpdateChannels loop return
            // at their next check.
            StopRequested = true;
            try
            {
                if ( SnmpManager != null )
                {
                    if ( SnmpManager.Mib != null )
                    {
                        // Clears the parsed MIB so that a later Init starts from an empty tree.
                        SnmpManager.Mib.Reset();
                        SnmpManager.Mib.Clear();
                    }

                    // Handlers are removed before Manager.Close, so no Message, Table or Error
                    // event reaches this object after the close.
                    SnmpManager.Table -= _Snmp_RequestedTableReceived;
                    SnmpManager.Message -= _Snmp_RequestedMessageReceived;
                    SnmpManager.Error -= _Snmp_ErrorRecived;
                    SnmpManager.Close();
                    SnmpManager = null;
                }
                if ( SnmpAgentEntity != null )
                {
                    // Workers test this for null and return without sending.
                    SnmpAgentEntity = null;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Reports only the cached flag; nothing is sent to the agent.
        /// </summary>
        public bool IsConnected()
        {
            return Connected;
        }

        /// <summary>
        /// Sends one probe request to learn whether the agent answers. On first use it picks the
        /// first selected, readable node whose MIB usage is Node or Table, and then reuses it. The
        /// count is set to 1, not incremented, so the single answer brings it to zero and raises
        /// OnInfo. Any exception is ignored, and the method does nothing before Init or after
        /// Close.
        /// </summary>
        public void CheckConnection()
        {
            if ( SnmpManager == null ) { return; }
            try
            {
                if ( ConnectionCheckNode == null )
                {
                    // The first match in Nodes order wins and is cached in ConnectionCheckNode
                    // until Close or a new instance.
                    foreach ( SnmpMibNode snmpNode in Nodes.Values )
                    {
                        {
                            // read only selected channels
                            if ( SnmpManager.Mib.ContainsKey( snmpNode.Name ) )
                            {
                                global::Dart.Snmp.MibNode mibNode = SnmpManager.Mib[snmpNode.Name];
                                if ( snmpNode.Selected && snmpNode.IsReadable( Implementation.Dart ) )
                                {
                                    if ( mibNode.Usage == global::Dart.Snmp.Usage.Node ||
                                        mibNode.Usage == global::Dart.Snmp.Usage.Table )
                                    {
                                        ConnectionCheckNode = snmpNode;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                if ( ConnectionCheckNode != null )
                {
                    global::Dart.Snmp.MibNode mibNode = SnmpManager.Mib[ConnectionCheckNode.Name];
                    // A node taken from an answered message can be a Variable, so this branch
                    // accepts Variable as well as Node, although the search above selects only
                    // Node or Table.
                    if ( mibNode.Usage == global::Dart.Snmp.Usage.Node || mibNode.Usage == global::Dart.Snmp.Usage.Variable )
                    {
                        // Single-table objects are rebuilt as a TableColumn copy with every other
                        // property unchanged, the same as in UpdateChannels.
                        if ( ConnectionCheckNode.IsSingleTableObject )
                        {
                            // make it a table
                            mibNode = new global::Dart.Snmp.MibNode( global::Dart.Snmp.Usage.TableColumn, mibNode.Oid, mibNode.Syntax,
                                mibNode.Access, mibNode.Status, mibNode.Description, mibNode.Name, mibNode.ValueType,
                                mibNode.Units, mibNode.DefVal, mibNode.Index, mibNode.Augments, mibNode.Objects, mibNode.Notifications,
                                mibNode.Module, mibNode.ComposedSyntax );
                        }
                        global::Dart.Snmp.Variable requestedVariable = new global::Dart.Snmp.Variable( mibNode );
                        IPEndPoint requestManagerEndpoint = new IPEndPoint();
                        SnmpManager.Start( SendGetObjectRequest, requestManagerEndpoint, requestedVariable );
                        RequestedObjectCounts = 1;
                    }
                    else if ( mibNode.Usage == global::Dart.Snmp.Usage.Table )
                    {
                        // The probe asks for at most 10 rows, whatever the node's NoOfEntries is.
                        GetTableStateObject stateObject = new GetTableStateObject()
                        {
                            MibNode = mibNode,
                            numberOfRows = 10,
                        };
                        IPEndPoint requestManagerEndpoint = new IPEndPoint();
                        SnmpManager.Start( _Snmp_Callback_SendGetTableRequest, requestManagerEndpoint, stateObject );
                        RequestedObjectCounts = 1;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Table-read worker run by Manager.Start. It returns at once if stopping or if the entity
        /// or Manager is gone. Otherwise it holds the communication lock for the whole GetTable
        /// call plus a 100 ms pause. v1 calls GetTable without a row count; every other version
        /// passes stateObject.numberOfRows. The result is marshalled to the Table event together
        /// with the id and the state.
        /// </summary>
        public void _Snmp_Callback_SendGetTableRequest( SnmpSocket managerSocket, object state )
        {
            if ( StopRequested || SnmpAgentEntity == null ) { return; }
            if ( SnmpManager == null ) { return; }
            lock ( SnmpCommunicationLock )
            {
                string id = "";
                try
                {
                    // Table reads use TimeoutGetTableRequest, while single objects use
                    // Settings.Timeout.
                    managerSocket.ReceiveTimeout = this.Settings.TimeoutGetTableRequest;
                    global::Dart.Snmp.Variable[,] result = null;
                    global::Dart.Snmp.Security security = new global::Dart.Snmp.Security();
                    // required only for snmp v3
                    if ( SnmpAgentEntity.Version == global::Dart.Snmp.SnmpVersion.Ver3 )
                    {
                        security.User = SnmpAgentEntity.User;
                    }
                    security.EngineId = global::Dart.Snmp.Security.ParseHexString( VersionAndSecurityInfo.EngineId );

                    // Any state other than a GetTableStateObject gives null here, and the
                    // exception that follows is handled by the catch below.
                    var stateObject = state as GetTableStateObject;
                    var mibNode = stateObject.MibNode;
                    if ( SnmpAgentEntity.Version == global::Dart.Snmp.SnmpVersion.Ver1 )
                    {
                        if ( mibNode != null )
                        {
                            // The id has the form "<Iid> (<Name>)" and appears only in debug text
                            // and as the Marshal argument.
                            id = mibNode.Iid + " (" + mibNode.Name + ")";
                            result = managerSocket.GetTable( mibNode.Oid, SnmpAgentEntity.Version, SnmpAgentEntity.Community,
                                security, SnmpAgentEntity.EndPoint, this.Settings.Retries );
                        }
                    }
                    else
                    {
                        if ( mibNode != null )
                        {
                            id = mibNode.Iid + " (" + mibNode.Name + ")";
                            result = managerSocket.GetTable( mibNode.Oid, SnmpAgentEntity.Version, SnmpAgentEntity.Community,
                                security, SnmpAgentEntity.EndPoint, this.Settings.Retries, stateObject.numberOfRows );
                        }
                    }
                    if ( mibNode != null && SnmpManager != null )
                    {
                        // Hands the table to the Table handler, which parses it and decrements
                        // RequestedObjectCounts.
                        SnmpManager.Marshal( mibNode.Oid, result, id, state );
                    }
                    // The sleep runs while the lock is still held, so the next queued worker
                    // starts at least 100 ms after this one finishes.
                    Thread.Sleep( 100 );
                }
                catch ( Exception e )
                {
                    // On failure the exception is marshalled to the Error handler and the request
                    // counts as finished here; if it was the last one, OnInfo reports the elapsed
                    // time and InProgress false.
                    if ( SnmpManager != null )
                    {
                        SnmpManager.Marshal( e );
                    }
                    SendDebugMessage( "_Snmp_Callback_SendGetTableRequest() Exception for node " + id + ": " + e.Message );
                    if ( Interlocked.Decrement( ref RequestedObjectCounts ) == 0 )
                    {
                        int updateTimeMS = Environment.TickCount - UpdateStartTimestamp;
                        OnInfo?.Invoke( new InfoEventArgs() { UpdateTime = updateTimeMS } );
                        OnInfo?.Invoke( new InfoEventArgs() { InProgress = false } );
                    }
                }
                finally
                {
                    // Runs whether the request succeeded or failed, so a failed request never
                    // holds up the sequential loop; errors from Set are ignored.
                    if ( Settings.SequentialUpdate )
                    {
                        // say this request is done, so that the next request can be issued
                        // all requests are executed parallel by SNMP, but not by this component!
                        try
                        {
                            ObjectRequestDone.Set();
                        }
                        catch
                        {

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts one polling round. It raises InProgress true, resets the timestamp and counter,
        /// and queues one worker per qualifying node. Variable, Node, TableIndex and TableRow
        /// objects get a single get; Table objects get a table read limited to node.NoOfEntries
        /// rows; other usages send nothing. If no node qualifies, the counter stays 0 and this
        /// round raises no InProgress false. Before Init, SnmpManager is null and each node's error
        /// is logged through the inner catch.
        /// </summary>
        public void UpdateChannels(bool forceAll)
        {
            OnInfo?.Invoke( new InfoEventArgs() { InProgress = true } );

            UpdateStartTimestamp = Environment.TickCount;
            RequestedObjectCounts = 0;
            if ( Nodes != null )
            {
                foreach ( SnmpMibNode node in Nodes.Values )
                {
                    try
                    {
                        // Checked once per node, so Close stops the loop between requests.
                        if ( StopRequested ) { return; }

                        // read only selected channels
                        if ( node.Selected)
                        {
                            // With ReadOnlyUsedObjects false, every selected node is read; with it
                            // true, only the selected nodes marked IsUsed are read.
                            if ( (!Settings.ReadOnlyUsedObjects) || node.IsUsed )
                            {
                                if ( !node.IsReadable( Implementation.Dart ) ) { continue; }
                                try
                                {
                                    // Nodes whose names the parsed MIB does not contain are
                                    // skipped silently.
                                    if ( !SnmpManager.Mib.ContainsKey( node.Name ) ) { continue; }
                                    global::Dart.Snmp.MibNode mibNode = SnmpManager.Mib[node.Name];

                                    switch ( mibNode.Usage )
                                    {
                                        case global::Dart.Snmp.Usage.Variable:
                                        case global::Dart.Snmp.Usage.Node:
                                        case global::Dart.Snmp.Usage.TableIndex:
                                        case global::Dart.Snmp.Usage.TableRow:
                                            // In sequential mode the loop waits up to 1000 ms for
                                            // the previous worker to signal; after a timeout it
                                            // continues anyway, so a slow agent adds up to one
                                            // second per object.
                                            if ( Settings.SequentialUpdate )
                                            {
                                                ObjectRequestDone.WaitOne( 1000 );
                                                ObjectRequestDone.Reset();
                                            }
                                            // The same TableColumn copy as in CheckConnection,
                                            // used for objects flagged IsSingleTableObject.
                                            if ( node.IsSingleTableObject )
                                            {
                                                // make it an Table objects
                                                mibNode = new global::Dart.Snmp.MibNode( global::Dart.Snmp.Usage.TableColumn, mibNode.Oid, mibNode.Syntax,
                                                mibNode.Access, mibNode.Status, mibNode.Description, mibNode.Name, mibNode.ValueType,
                                                mibNode.Units, mibNode.DefVal, mibNode.Index, mibNode.Augments, mibNode.Objects, mibNode.Notifications,
                                                mibNode.Module, mibNode.ComposedSyntax );
                                            }
                                            global::Dart.Snmp.Variable requestedVariable = new global::Dart.Snmp.Variable( mibNode );
                                            IPEndPoint requestManagerEndpoint = new IPEndPoint();
                                            // Incremented before Start, so a response that arrives
                                            // quickly cannot decrement the count ahead of its own
                                            // increment.
                                            Interlocked.Increment( ref RequestedObjectCounts );
                                            SnmpManager.Start( SendGetObjectRequest, requestManagerEndpoint, requestedVariable );
                                            break;
                                        case global::Dart.Snmp.Usage.Table:
                                            if ( Settings.SequentialUpdate )
                                            {
                                                ObjectRequestDone.WaitOne( 1000 );
                                                ObjectRequestDone.Reset();
                                            }
                                            // The row limit comes from the node; ParseTable later
                                            // uses the same NoOfEntries to drop extra rows.
                                            GetTableStateObject stateObject = new GetTableStateObject()
                                            {
                                                MibNode = mibNode,
                                                numberOfRows = node.NoOfEntries,
                                            };
                                            IPEndPoint requestManagerEndpoint2 = new IPEndPoint();
                                            Interlocked.Increment( ref RequestedObjectCounts );
                                            SnmpManager.Start( _Snmp_Callback_SendGetTableRequest, requestManagerEndpoint2, stateObject );
                                            break;
                                    }
                                    // exit on close
                                    if ( StopRequested ) { return; }
                                }
                                catch ( Exception e )
                                {
                                    SendDebugMessage( "Error performing reads. " + e.Message );
                                }
                            }
                        }
                    }
                    catch ( Exception ex )
                    {
                        SendDebugMessage( "Exception requesting object " + node.Name + ": " + ex.Message );
                    }
                }
            }
        }

        /// <summary>
        /// Receives the exceptions that the workers marshal as well as the Manager's own errors,
        /// and flattens their messages into one debug event.
        /// </summary>
        private void _Snmp_ErrorRecived( object sender, global::Dart.Snmp.ErrorEventArgs e )
        {
            SendDebugMessage( ExceptionHelper.GetaAllMessages( e.GetException() ) );
        }

        /// <summary>
        /// Single-object read worker. It has the same stop and null checks and holds the same lock
        /// as the table worker. It builds a GetMessage with the read community, the requested
        /// Variable and the version, then waits for the response for at most Settings.Timeout. The
        /// response is marshalled to the Message handler even when ErrorStatus is not NoError; in
        /// that case the status is also logged.
        /// </summary>
        private void SendGetObjectRequest( SnmpSocket managerSocket, object state )
        {
            if ( StopRequested || SnmpAgentEntity == null ) { return; }
            if ( SnmpManager == null ) { return; }
            lock ( SnmpCommunicationLock )
            {
                try
                {
                    managerSocket.ReceiveTimeout = this.Settings.Timeout;
                    GetMessage message = new GetMessage();
                    message.Community = SnmpAgentEntity.Community;
                    // The state is the Variable built in UpdateChannels or CheckConnection.
                    message.Variables.Add( state as Variable );
                    message.Version = SnmpAgentEntity.Version;
                    if ( message.Version == SnmpVersion.Ver3 )
                    {
                        message.Security.User = SnmpAgentEntity.User;
                    }
                    // As in the table worker, the EngineId is set for all versions and the user
                    // only for v3.
                    message.Security.EngineId = Security.ParseHexString( VersionAndSecurityInfo.EngineId );
                    ResponseMessage response = managerSocket.GetResponse( message, SnmpAgentEntity.EndPoint, this.Settings.Timeout);
                    // Empty id and null state; the Message handler finds the node from the
                    // variable id alone.
                    SnmpManager.Marshal( new ResponseMessage[] { response }, "", null );
                    if ( response.ErrorStatus != ErrorStatus.NoError )
                    {
                        SendDebugMessage( "_Snmp_Callback_SendGetObjectRequest() Failed for " + message.Variables.ToString() + ": " + response.ErrorStatus.ToString() );
                    }
                }
                catch ( Exception e )
                {
                    // No response message follows a failed request, so the counter is decremented
                    // here and OnInfo fires if this was the last outstanding request.
                    if ( SnmpManager != null )
                    {
                        SnmpManager.Marshal( e );
                    }
                    SendDebugMessage( "_Snmp_Callback_SendGetObjectRequest() Exception for " + ( state as Variable ).Id + ": " + e.Message );
                    if ( Interlocked.Decrement( ref RequestedObjectCounts ) == 0 )
                    {
                        int updateTimeMS = Environment.TickCount - UpdateStartTimestamp;
                        OnInfo?.Invoke( new InfoEventArgs() { UpdateTime = updateTimeMS } );
                        OnInfo?.Invoke( new InfoEventArgs() { InProgress = false } );
                    }
                }
                finally
                {
                    if ( Settings.SequentialUpdate )
                    {
                        // say this request is done, so that the next request can be issued
                        // all requests are executed parallel by SNMP, but not by this component!
                        try
                        {
                            ObjectRequestDone.Set();
                        }
                        catch
                        {

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles a response by reading only the first variable of the first message. Its id is
        /// matched to a channel and a node, the value is converted and published, and the
        /// connection flag and request count are updated. Responses whose id maps to no node leave
        /// RequestedObjectCounts unchanged.
        /// </summary>
        private void _Snmp_RequestedMessageReceived( object sender, MessageEventArgs e )
        {
            string id = "";
            try
            {
                if ( e.Messages.Length > 0 && e.Messages[0].Variables.Count > 0 &&
                    !String.IsNullOrEmpty( e.Messages[0].Variables[0].Id ) )
                {
                    Variable variable = e.Messages[0].Variables[0];
                    id = variable.Id;

                    if ( !ChannelMap.ContainsKey( id ) && id.EndsWith(".0") )
                    {
                        int lastDotIndex = id.LastIndexOf( "." );
                        id = variable.Id.Substring( 0, lastDotIndex );
                    }

                    // get channel value
                    if ( ChannelMap.ContainsKey( id ) && Nodes.Contains( ChannelMap[id] ) )
                    {
                        SnmpMibNode node = Nodes[ChannelMap[id]];
                        if ( node != null )
                        {
                            // The published value may be null, for example for an Opaque value
                            // with an unknown prefix or for a node type that ConvertData does not
                            // handle.
                            object value = ConvertData( node, variable );
                            // new value
                            OnUpdateSp?.Invoke( new UpdatespEventArgs() { SpName = node.Fqn, Value = value } );
                            AtLeastOneMessageReceived = value != null;
                            // Connected changes only from false to true, and OnConnection fires
                            // just once for that change.
                            if ( !Connected && AtLeastOneMessageReceived)
                            {
                                Connected = true;
                                OnConnection?.Invoke( new ConnectionEventArgs() { Connected = Connected } );
                            }

                            if ( Interlocked.Decrement( ref RequestedObjectCounts ) == 0 )
                            {
                                int updateTimeMS = Environment.TickCount - UpdateStartTimestamp;
                                OnInfo?.Invoke( new InfoEventArgs() { UpdateTime = updateTimeMS } );
                                OnInfo?.Invoke( new InfoEventArgs() { InProgress = false } );
                            }
                            // The first node that answers becomes the connection probe if
                            // CheckConnection has not chosen one yet.
                            if ( ConnectionCheckNode == null )
                            {
                                ConnectionCheckNode = node;
                            }
                        }
                    }
                }
                else
                {
                    // Verbose-only, because empty answers can repeat on every poll.
                    SendDebugMessage( "_Snmp_RequestedMessageReceived() - No definition field in answer.", true );
                }
            }
            catch ( Exception except )
            {
                SendDebugMessage( "_Snmp_RequestedMessageReceived() Exception for " + id + ": " + except.Message );
            }
        }

        /// <summary>
        /// Turns a response value into a .NET value. Opaque values are checked by their raw bytes
        /// and decoded as a float or double; all others are parsed according to node.Type. A failed
        /// parse falls back to the value's string. Types not listed here, such as DateAndTime and
        /// Unknown, give null.
        /// </summary>
        private object ConvertData( SnmpMibNode node, Variable variable )
        {
            int intTmp = -1;
            uint uintTmp = 0;
            ulong ulongTmp = 0;
            double doubleTmp = 0.0;
            object ret = null;

            // This code recognizes Opaque Float and Double, e.g. from Mediator
            Type type = variable.Value.GetType();
            global::Dart.Snmp.SimpleTaggedType data = variable.Value;
            if ( type.Name.Equals( "Opaque" ) )
            {
                // info see http://www.net-snmp.org/dev/agent/data__acm_8h-source.html
                byte[] raw = data.ToArray();
                // 9F 78 04 xx xx xx xx - Float
                // 9F 78 08 xx xx xx xx xx xx xx xx - Double
                // where xx are special, lower endianness format data!
                byte[] prefix = new byte[2];
                // An Opaque value shorter than three bytes throws here, and the exception reaches
                // the catch in _Snmp_RequestedMessageReceived.
                Array.Copy( raw, 0, prefix, 0, 2 );
                byte type2 = raw[2];
                if ( ( prefix[0] == 0x9F ) && ( prefix[1] == 0x78 ) )
                {
                    if ( type2 == 4 )
                    {
                        // float
                        byte[] val = new byte[4];
                        // Example: raw 9F 78 04 3F 80 00 00 copies 3F 80 00 00, which is reversed
                        // to 00 00 80 3F; on a little-endian host ToSingle reads 1.0, and the
                        // result is returned as a double.
                        Array.Copy( raw, 3, val, 0, 4 );
                        Array.Reverse( val );
                        try
                        {
                            doubleTmp = BitConverter.ToSingle( val, 0 );
                            ret = doubleTmp;
                        }
                        catch
                        {
                        }
                    }
                    else if ( type2 == 8 )
                    {
                        // double
                        byte[] val = new byte[8];
                        Array.Copy( raw, 3, val, 0, 8 );
                        Array.Reverse( val );
                        try
                        {
                            doubleTmp = BitConverter.ToDouble( val, 0 );
                            ret = doubleTmp;
                        }
                        catch
                        {
                        }
                    }
                }
            }
            else
            {
                // The parse is done on the value's ToString text, so "42" becomes the int 42 for
                // Integer, and "abc" stays the string "abc".
                switch ( node.Type )
                {
                    case SnmpValueTypes.Float:
                        if ( double.TryParse( variable.Value.ToString(), out doubleTmp ) )
                        {
                            ret = doubleTmp;
                        }
                        else
                        {
                            ret = variable.Value.ToString();
                        }
                        break;
                    case SnmpValueTypes.Unsigned_Integer:
                        if ( uint.TryParse( variable.Value.ToString(), out uintTmp ) )
                        {
                            ret = uintTmp;
                        }
                        else
                        {
                            ret = variable.Value.ToString();
                        }
                        break;
                    case SnmpValueTypes.Unsigned_Integer64:
                        if ( ulong.TryParse( variable.Value.ToString(), out ulongTmp ) )
                        {
                            ret = ulongTmp;
                        }
                        else
                        {
                            ret = variable.Value.ToString();
                        }
                        break;
                    case SnmpValueTypes.Integer:
                        if ( int.TryParse( variable.Value.ToString(), out intTmp ) )
                        {
                            ret = intTmp;
                        }
                        else
                        {
                            ret = variable.Value.ToString();
                        }
                        break;
                    case SnmpValueTypes.OctetString:
                        ret = variable.Value.ToString();
                        break;
                    // Integer 1 becomes true and 2 becomes false; any other integer, such as 3,
                    // leaves returnBool null and is returned as the string "3". Only non-integer
                    // text is tried as "True" or "false".
                    case SnmpValueTypes.Boolean:
                        {
                            // Bool for RTnet DScout One
                            bool typeIdentified = false;
                            bool? returnBool = null;
                            try
                            {
                                if ( int.TryParse( variable.Value.ToString(), out intTmp ) )
                                {
                                    if ( intTmp == 2 )
                                    {
                                        returnBool = false;
                                    }
                                    else if ( intTmp == 1 )
                                    {
                                        returnBool = true;
                                    }
                                    typeIdentified = true;
                                }

                            }
                            catch ( Exception )
                            {

                            }
                            if ( !typeIdentified && bool.TryParse( Convert.ToString( variable.Value ), out bool boolTmp ) )
                            {
                                returnBool = boolTmp;
                                typeIdentified = true;
                            }
                            if ( returnBool == null )
                            {
                                ret = variable.Value.ToString();
                            }
                            else
                            {
                                ret = returnBool;
                            }
                        }
                        break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Every Table event counts as one finished request, whatever number of rows it holds, and
        /// any table at all marks the agent as connected.
        /// </summary>
        private void _Snmp_RequestedTableReceived( object sender, TableEventArgs e )
        {
            ParseTable( e.Table, e.Oid );

            // get channel value
            AtLeastOneMessageReceived = true;
            if ( !Connected )
            {
                Connected = true;
                OnConnection?.Invoke( new ConnectionEventArgs() { Connected = Connected } );
            }

            // Pairs with the increment made for the Table case in UpdateChannels or the count set
            // in CheckConnection.
            if ( Interlocked.Decrement( ref RequestedObjectCounts ) == 0 )
            {
                int updateTimeMS = Environment.TickCount - UpdateStartTimestamp;
                OnInfo?.Invoke( new InfoEventArgs() { UpdateTime = updateTimeMS } );
                OnInfo?.Invoke( new InfoEventArgs() { InProgress = false } );
            }
        }

        /// <summary>
        /// Publishes each cell of a two-dimensional variable table. The table is first copied row
        /// by row into rowTable. Each cell id is then split into a channel key and a row, the value
        /// is converted with GetSnmpValue, and the value is raised as "Fqn#row". Any exception ends
        /// the parse and is logged with the oid.
        /// </summary>
        private void ParseTable( global::Dart.Snmp.Variable[,] table, string oid )
        {
            try
            {
                if ( table.Length > 0 )
                {
                    if ( table.Rank > 2 )
                    {
                        SendDebugMessage( "Table with OID <" + oid + "> with more then two dimensions recived - not supported." );
                        return;
                    }
                    // get Size of table
                    int size1 = table.GetLength( 0 );
                    // Dimension 0 is the row and dimension 1 is the column, so cell (i, j) is row
                    // i of column j.
                    int size2 = table.GetLength( 1 );

                    // for debugging the columns of the table
                    List<List<Variable>> rowTable = new List<List<Variable>>();
                    string[] keys = new string[size2];
                    string[] values = new string[size2]; ;

                    // save first Variable in rowTable and build a header
                    for ( int i = 0; i < size1; i++ )
                    {
                        // create new Row
                        List<Variable> row = new List<Variable>();
                        for ( int j = 0; j < size2; j++ )
                        {
                            Variable variable = (Variable)table.GetValue( i, j );
                            row.Add( variable );
                            if ( i == 0 )
                            {
                                keys[j] = variable.Id;
                            }
                            // concatenate lines as list
                            if ( !string.IsNullOrEmpty( values[j] ) )
                            {
                                // Column values are joined across rows, for example "5" and "7"
                                // become "5 | 7"; keys holds the ids from the first row.
                                values[j] += " | ";
                            }
                            values[j] += variable.Value?.ToString();
                        }
                        rowTable.Add( row );
                    }

                    // update channels, each channel contains all lines of a specific channel for the current list update
                    for ( int i = 0; i < rowTable.Count; i++ )
                    {
                        for ( int j = 0; j < rowTable[i].Count; j++ )
                        {
                            int lastDotIndex = rowTable[i][j].Id.LastIndexOf( "." );
                            string key = rowTable[i][j].Id.Substring( 0, lastDotIndex );

                            if ( ChannelMap.ContainsKey( key ) )
                            {
                                if ( Nodes.Contains( ChannelMap[key] ) )
                                {
                                    SnmpMibNode node = Nodes[ChannelMap[key]];
                                    if ( node != null )
                                    {
                                        // The break leaves only this row's column loop: the
                                        // remaining columns of the row are skipped, and the next
                                        // rows are still visited.
                                        if ( node.NoOfEntries <= i )
                                        {
                                            break; // end of valid table rows reached
                                        }

                                        if ( !StopRequested )
                                        {
                                            object value = GetSnmpValue( rowTable[i][j], node.Type );

                                            if ( value != null )
                                            {
                                                // Row i is appended to the node name, so the first
                                                // row of a node gives "<Fqn>#0"; null values raise
                                                // no event.
                                                OnUpdateSp?.Invoke( new UpdatespEventArgs() { SpName = node.Fqn + "#" + i.ToString(), Value = value } );
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Both "not found" messages are verbose-only, because unmapped
                                    // columns would repeat on every table poll.
                                    SendDebugMessage( string.Format( "ParseTable({0}): Channel not found for object {1} ({2}/{3})", oid, ChannelMap[key], i, j ), true );
                                }
                            }
                            else
                            {
                                SendDebugMessage( string.Format( "ParseTable({0}): Channel not found in ChannelMap for object {1} ({2}/{3})", oid, key, i, j ), true );
                            }
                        }
                    }
                }
            }
            catch ( Exception e )
            {
                SendDebugMessage( "RequestedTableReceived (oid " + oid + ") Exception: " + e.Message );
            }
        }

        /// <summary>
        /// Converts a table cell, starting from its string form and replacing it only when the
        /// parse for the node type succeeds. Unknown gives null, so no event is raised for it.
        /// Unlike ConvertData, Boolean here accepts only "True" or "false" text, so a cell "1"
        /// stays the string "1". DateAndTime uses DateTime.TryParse with the current culture.
        /// </summary>
        private object GetSnmpValue( Variable variable, SnmpValueTypes snmpDataType)
        {
            // Runs outside the try, so a cell with a null Value throws to ParseTable's catch.
            object tmp = variable.Value.ToString();
            try
            {
                switch ( snmpDataType )
                {
                    case SnmpValueTypes.Boolean:
                        if ( bool.TryParse( variable.Value.ToString(), out bool boolean ) )
                        {
                            tmp = boolean;
                        }
                        break;
                    case SnmpValueTypes.DateAndTime:
                        if ( DateTime.TryParse( variable.Value.ToString(), out DateTime dateTime ) )
                        {
                            tmp = dateTime;
                        }
                        break;
                    case SnmpValueTypes.Float:
                        if ( double.TryParse( variable.Value.ToString(), out double doubleNumber ) )
                        {
                            tmp = doubleNumber;
                        }
                        break;
                    case SnmpValueTypes.Integer:
                        if ( int.TryParse( variable.Value.ToString(), out int intNumber ) )
                        {
                            tmp = intNumber;
                        }
                        break;
                    case SnmpValueTypes.OctetString:
                        tmp = variable.Value.ToString();
                        break;
                    case SnmpValueTypes.Unsigned_Integer:
                        if ( uint.TryParse( variable.Value.ToString(), out uint unsignedNumber ) )
                        {
                            tmp = unsignedNumber;
                        }
                        break;
                    case SnmpValueTypes.Unsigned_Integer64:
                        if ( ulong.TryParse( variable.Value.ToString(), out ulong ulongValue ) )
                        {
                            tmp = ulongValue;
                        }
                        break;
                    case SnmpValueTypes.Unknown:
                        tmp = null; // Other types (unknown speciality) will be set as unknown
                        break;
                    default:
                        break;
                }
            }
            catch ( Exception e )
            {
                SendDebugMessage( "SNMP Maganer - Exception casting SNMP Value to SP-Value: " + e.Message, true );
            }
            return tmp;
        }

        /// <summary>
        /// Central debug channel; the verboseOnly flag lets subscribers filter out messages that
        /// repeat on every poll.
        /// </summary>
        private void SendDebugMessage(string message, bool verboseOnly = false)
        {
            OnDebug?.Invoke( new DebugEventArgs() { Message = message, VerboseOnly = verboseOnly } );
        }

        /// <summary>
        /// Writes an SNMP node
        /// </summary>
        /// <param name="node"></param>
        /// <param name="value"></param>
        /// <param name="tableIndex">index of table item (starting with 0!).
        /// only values >= 0 are used for writing a table index
        /// </param>
        public void WriteNode( SnmpMibNode node, object value, int tableIndex = -1)
        {
            // The MIB node is looked up by the node's name in the parsed MIB, so Init must have
            // run and loaded the module that defines it.
            global::Dart.Snmp.MibNode mibNode = SnmpManager.Mib[node.Name];
            global::Dart.Snmp.Variable variable = new global::Dart.Snmp.Variable( mibNode );
            if ( node.ObjectType == SnmpObjectType.TableRow )
            {
                // Row ids are 1-based, so tableIndex 2 writes "<id>.3", and the default -1 writes
                // "<id>.0".
                variable = new global::Dart.Snmp.Variable( variable.Id + "." + ( tableIndex + 1 ).ToString() );
                variable.Definition = mibNode;
            }
            // send set request
            IPEndPoint requestManagerEndpoint = new IPEndPoint();
            // Objects that are not ReadWrite or ReadCreate are ignored and nothing is sent.
            if ( mibNode.Access == global::Dart.Snmp.Access.ReadWrite || mibNode.Access == global::Dart.Snmp.Access.ReadCreate )
            {
                object convertedValue;
                switch ( node.Type )
                {
                    case SnmpValueTypes.Boolean:
                        // Each case checks the value first and stops without sending if the check
                        // fails; otherwise LastValue is stored before the set request is queued,
                        // so it changes even if the agent later rejects the set.
                        if ( !SydefenValueChecker.IsBoolean( value ) )
                        {
                            break;
                        }
                        // Booleans are sent as an unsigned integer, 1 for true and 2 for false, as they are read.
                        convertedValue = Convert.ToBoolean( SydefenValueConverter.ConvertToBooleanDotNetType( value ) ) ? 1 : 2;
                        node.LastValue = convertedValue;
                        variable.Value = new global::Dart.Snmp.SimpleType.UInteger( Convert.ToInt32( convertedValue ) );
                        SnmpManager.Start( SendSetObjectRequest, requestManagerEndpoint, variable );
                        break;
                    case SnmpValueTypes.DateAndTime:
                        break;
                    case SnmpValueTypes.Float:
                        if ( !SydefenValueChecker.IsFloat( value ) )
                        {
                            break;
                        }
                        break;
                    case SnmpValueTypes.Integer:
                        // Integer objects accept booleans as well as numbers, through
                        // ConvertToInt32.
                        if ( !SydefenValueChecker.IsNumeric( value ) && !SydefenValueChecker.IsBoolean( value ) )
                        {
                            break;
                        }
                        convertedValue = Convert.ToInt32( SydefenValueConverter.ConvertToInt32( value ) );
                        node.LastValue = convertedValue;
                        variable.Value = new global::Dart.Snmp.SimpleType.Integer( Convert.ToInt32( convertedValue ) );
                        SnmpManager.Start( SendSetObjectRequest, requestManagerEndpoint, variable );
                        break;
                    case SnmpValueTypes.OctetString:
                        if ( !SydefenValueChecker.IsString( value ) )
                        {
                            break;
                        }
                        convertedValue = Convert.ToString( SydefenValueConverter.ConvertToStringDotNetType( value ) );
                        node.LastValue = convertedValue;
                        variable.Value = new global::Dart.Snmp.SimpleType.OctetString( Convert.ToString( convertedValue ) );
                        SnmpManager.Start( SendSetObjectRequest, requestManagerEndpoint, variable );
                        break;
                    case SnmpValueTypes.Unsigned_Integer:
                        if ( !SydefenValueChecker.IsNumeric( value ) )
                        {
                            break;
                        }
                        convertedValue = Convert.ToUInt32( SydefenValueConverter.ConvertToNumericDotNetType( value ) );
                        node.LastValue = convertedValue;
                        variable.Value = new global::Dart.Snmp.SimpleType.UInteger( Convert.ToUInt32( convertedValue ) );
                        SnmpManager.Start( SendSetObjectRequest, requestManagerEndpoint, variable );
                        break;
                    case SnmpValueTypes.Unsigned_Integer64:
                        // special handling
                        if ( SydefenValueChecker.IsInteger( value ) )
                        {
                            convertedValue = Convert.ToUInt64( SydefenValueConverter.ConvertToNumericDotNetType( value ) );
                            node.LastValue = convertedValue;
                            variable.Value = new global::Dart.Snmp.SimpleType.UInteger( (long)Convert.ToUInt64( convertedValue ) );
                            SnmpManager.Start( SendSetObjectRequest, requestManagerEndpoint, variable );
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Set worker started by WriteNode. It uses the write community and the GetResponse
        /// overload without a timeout argument. It runs without the stop check and without
        /// SnmpCommunicationLock, so it can overlap a read that is in progress. The response is
        /// marshalled to the same Message handler that processes read answers.
        /// </summary>
        private void SendSetObjectRequest( SnmpSocket managerSocket, object state )
        {
            SetMessage message = new SetMessage();
            message.Community = SnmpAgentEntity.WriteCommunity;
            message.Variables.Add( state as Variable );
            message.Version = SnmpAgentEntity.Version;
            if ( message.Version == SnmpVersion.Ver3 )
            {
                message.Security.User = SnmpAgentEntity.User;
            }
            // The security setup is the same as for reads: the user only for v3, and the EngineId
            // for every version.
            message.Security.EngineId = Security.ParseHexString( VersionAndSecurityInfo.EngineId );
            try
            {
                ResponseMessage response = managerSocket.GetResponse( message, SnmpAgentEntity.EndPoint );
                SnmpManager.Marshal( new ResponseMessage[] { response }, "", null );
                if ( response.ErrorStatus != ErrorStatus.NoError )
                {
                    SendDebugMessage( "SendSetRequest Failed for " + message.Variables.ToString() + ": " + response.ErrorStatus.ToString() );
                }
            }
            catch ( Exception e )
            {
                // A failed set is marshalled to the Error handler and logged, but it does not
                // change RequestedObjectCounts.
                if ( SnmpManager != null )
                {
                    SnmpManager.Marshal( e );
                }
                SendDebugMessage( "SendSetRequest Exception: " + e.Message );
            }
        }
    }
}

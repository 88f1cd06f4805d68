/*
 * Polls an SNMP agent through the SharpSnmpLib Messenger API and reports values, connection
 * changes and diagnostics as events. Init stores the agent endpoint and communities.
 * CheckConnection and UpdateChannels then read the selected, readable nodes, either one OID at a
 * time or in one batched Get, convert each reply with ConvertData and raise OnUpdateSp; WriteNode
 * converts a value to SNMP data and sends a Set. Every read and write goes through ReadVariables
 * or WriteVariables, which hold one shared lock, use the community string for v1/v2c and, for v3,
 * run discovery plus a single time-window retry. The Connected flag is shared by CheckConnection
 * and UpdateChannels, OnConnection is raised only when it changes, and Close sets a flag that the
 * polling loops check so they can stop early.
 */
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Lextm.SharpSnmpLib.Security;
using Sydefen.Definitions.Snmp;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp
{
    /// <summary>
    /// One instance serves one agent: the endpoint, the communities and the v3 security settings
    /// are stored per instance, and the shared lock serializes the requests sent to that agent.
    /// </summary>
    public class SharpSnmpManagerImplementation : ISnmpManager
    {
        /// <summary>
        /// Set only by Init, and only when the agent address parses, so Init must succeed before
        /// any read or write can reach the agent.
        /// </summary>
        private IPEndPoint ReceiverEndpoint;
        /// <summary>
        /// Its Values are walked in order by CheckConnection and UpdateChannels. Only nodes that
        /// are Selected and readable take part in reads; WriteNode needs them Selected and
        /// writable.
        /// </summary>
        private SnmpMibNodeList Nodes;
        private Settings Settings;
        private SnmpVersionAndSecurityInfo VersionAndSecurityInfo;
        /// <summary>
        /// Derived once in the constructor. V3 switches ReadVariables and WriteVariables to the
        /// user-based path, and any other value uses the community strings.
        /// </summary>
        private VersionCode Version;
        private string ReadCommunity;
        private string Writecommunity;
        /// <summary>
        /// Starts as Reportable and gains the Authentication and Privacy flags in the constructor.
        /// The v3 paths test these bits to choose their authentication and privacy providers.
        /// </summary>
        private Levels SecurityLevel = Levels.Reportable;
        /// <summary>
        /// Volatile so that a Close call from another thread is seen by loops running on the
        /// polling thread. Once set, it is never cleared in this class.
        /// </summary>
        private volatile bool StopRequested = false;
        /// <summary>
        /// Last known reachability, public and also returned by IsConnected. It is compared before
        /// each OnConnection call, so that event fires only on a change.
        /// </summary>
        public bool Connected = false;
        /// <summary>
        /// First node that answered a CheckConnection probe. Once set, later probes reuse it
        /// instead of scanning the node list again.
        /// </summary>
        private SnmpMibNode ConnectionCheckNode = null;
        /// <summary>
        /// TickCount at the start of the last UpdateChannels run, used to report that run's
        /// duration in milliseconds.
        /// </summary>
        private int UpdateStartTimestamp = Environment.TickCount;
        private AutoResetEvent ObjectRequestDone;
        /// <summary>
        /// Every Get and Set takes this lock, so probes, updates and writes made from different
        /// threads never interleave their messages to the agent.
        /// </summary>
        private object SnmpCommunicationLock = new object();

        // =======================================================================================================        
        public event ConnectionEventReceivedDelegate OnConnection;
        /// <summary>
        /// Raised by SendDebugMessage for failed reads, failed writes and exceptions while
        /// requesting nodes.
        /// </summary>
        public event DebugEventReceivedDelegate OnDebug;
        public event InfoEventReceivedDelegate OnInfo;
        /// <summary>
        /// Raised for each read OID with its converted value. In sequential mode a failed read
        /// still raises it, with a null Value.
        /// </summary>
        public event UpdateSpEventReceivedDelegate OnUpdateSp;
        // =======================================================================================================        

        // =======================================================================================================
        // C'TORS
        // =======================================================================================================    
        public SharpSnmpManagerImplementation(SnmpMibNodeList nodes, Dictionary<string, string> channelMap, SnmpVersionAndSecurityInfo versionAndSecurityInfo, Settings settings)
        {

            Nodes = nodes;
            VersionAndSecurityInfo = versionAndSecurityInfo;
            Settings = settings;

            // The configured version is mapped once to the library's VersionCode, which selects
            // the community path or the v3 path for every request.
            Version = Helper.GetVersion(VersionAndSecurityInfo.Version);

            // Example: an AuthProt other than NONE with PrivProt NONE leaves SecurityLevel as
            // Reportable plus Authentication. The v3 path then builds an authentication provider
            // but wraps it in a DefaultPrivacyProvider.
            if (VersionAndSecurityInfo.AuthProt != AuthenticationProtocol.NONE)
            {
                SecurityLevel |= Levels.Authentication;
            }

            if (VersionAndSecurityInfo.PrivProt != PrivacyProtocol.NONE)
            {
                SecurityLevel |= Levels.Privacy;
            }
        }


        #region PUBLIC METHODS
        // =======================================================================================================  
        // =======================================================================================================  
        public bool Init(string agentIp, int agentPort, string readCommunity, string writecommunity, Dictionary<string, string> mibs, out string info)
        {
            // Returns true only when the address parses. Otherwise info carries the parse error or
            // the exception text, and ReceiverEndpoint keeps its previous value.
            bool retValue = false;
            info = "";
            ReadCommunity = readCommunity;
            Writecommunity = writecommunity;

            try
            {
                SnmpCommunicationLock = new object();
                IPAddress ip;
                // Only literal IPv4 or IPv6 addresses are accepted; host names fail TryParse and
                // are not resolved.
                if (IPAddress.TryParse(agentIp, out ip))
                {
                    // A port outside 0 to 65535 makes the IPEndPoint constructor throw, and the
                    // catch below turns that into info text.
                    ReceiverEndpoint = new IPEndPoint(ip, agentPort);
                    retValue = true;
                }
                else
                {
                    info += "Error parsing ip address <" + agentIp + ">";
                }

            }
            catch (Exception ex)
            {
                info += ex.Message;
            }

            return retValue;
        }

        public void Close()
        {
            // Only signals. The flag is checked between nodes in CheckConnection and
            // UpdateChannels, so a request already in flight still runs until it answers or times
            // out.
            StopRequested = true;
        }

        /// <summary>
        /// Works in two phases. While no probe node is known, it scans for the first selected,
        /// readable node whose scalar instance answers within 500 ms and remembers it; then, if
        /// still disconnected, it re-reads that node. When Connected is already true and a probe
        /// node exists, no request is sent, so a lost connection is noticed by UpdateChannels
        /// instead. All exceptions are swallowed.
        /// </summary>
        public void CheckConnection()
        {
            try
            {
                if (ConnectionCheckNode == null)
                {
                    foreach (SnmpMibNode node in Nodes.Values)
                    {
                        if (node.Selected && node.Selected)
                        {
                            if (node.IsReadable(Implementation.SharpSnmp))
                            {
                                IList<Variable> retValue = null;

                                try
                                {
                                    // The scalar instance .0 is probed with a fixed 500 ms timeout
                                    // rather than Settings.Timeout. ReadVariables already returns
                                    // null on failure.
                                    retValue = ReadVariables(new List<Variable>() { new Variable(new ObjectIdentifier(node.ObjectId + ".0")) }, 500);
                                }
                                catch
                                {
                                }

                                // A null or empty reply counts as no answer, and the scan moves on
                                // to the next readable node.
                                bool isConnected = retValue != null && retValue.Count > 0;

                                if (isConnected)
                                {
                                    ConnectionCheckNode = node;

                                    if (isConnected != Connected)
                                    {
                                        // The first successful probe raises OnConnection only if
                                        // the previous state was disconnected.
                                        OnConnection?.Invoke(new ConnectionEventArgs() { Connected = isConnected });
                                    }

                                    Connected = isConnected;

                                    break;
                                }
                                else
                                {
                                    // A stop request ends the scan after a failed probe and leaves
                                    // Connected unchanged.
                                    if (StopRequested)
                                        break;
                                }
                            }
                        }
                    }
                }

                // Re-probes only while disconnected. When the scan above has just succeeded,
                // Connected is already true and this step is skipped.
                if ((!Connected) && (ConnectionCheckNode != null))
                {
                    IList<Variable> retValue = ReadVariables(new List<Variable>() { new Variable(new ObjectIdentifier(ConnectionCheckNode.ObjectId + ".0")) }, 500);
                    bool isConnected = retValue != null && retValue.Count > 0;

                    if (isConnected != Connected)
                    {
                        OnConnection?.Invoke(new ConnectionEventArgs() { Connected = isConnected });
                    }

                    Connected = isConnected;
                }
            }
            catch
            {
            }
        }

        //=======================================================================================================
        public bool IsConnected()
        {
            // Returns the shared flag without taking the lock. It reflects the last result of
            // CheckConnection or UpdateChannels.
            return Connected;
        }

        //=======================================================================================================
        public void UpdateChannels(bool forceAll)
        {
            // Without a node list nothing happens, not even the OnInfo progress events.
            if (Nodes != null)
            {
                // The start of the update is signaled before any request is sent; the matching
                // InProgress = false event is raised at the end.
                OnInfo?.Invoke(new InfoEventArgs() { InProgress = true });

                UpdateStartTimestamp = Environment.TickCount;

                // In batch mode, requestList holds one Variable per unique OID string and nodeMap
                // maps the same string back to its node, so each response variable can be matched
                // to its node.
                Dictionary<string, Variable> requestList = new Dictionary<string, Variable>();
                Dictionary<string, SnmpMibNode> nodeMap = new Dictionary<string, SnmpMibNode>();
                List<string> sortOrder = new List<string>();
                Dictionary<string, SnmpMibNode> deferrred = new Dictionary<string, SnmpMibNode>();
                // Set as soon as any OID is built, whether or not the read succeeds. It guards the
                // Connected update near the end.
                bool numberOfRequests = false;
                // Becomes true when any sequential read returns data or when the batch Get returns
                // a list.
                bool isConnected = false;

                int updateTime;

                foreach (SnmpMibNode node in Nodes.Values)
                {

                    try
                    {
                        // Returning here also skips the Connected update and the closing OnInfo
                        // events.
                        if (StopRequested) return;

                        if (node.Selected && node.IsReadable(Implementation.SharpSnmp))
                        {
                            // With ReadOnlyUsedObjects set, nodes not marked IsUsed are skipped;
                            // otherwise every selected, readable node is read.
                            if ((!this.Settings.ReadOnlyUsedObjects) || node.IsUsed)
                            {
                                for (int i = 0; i < node.NoOfEntries; i++)
                                {

                                    string request = node.ObjectId;

                                    numberOfRequests = true;

                                    // A table with more than one entry gets row suffixes starting
                                    // at FirstTableIndex: NoOfEntries 3 and FirstTableIndex 1 give
                                    // .1, .2 and .3. A single-entry node reads the scalar instance
                                    // .0.
                                    if (node.NoOfEntries > 1)
                                    {
                                        request += string.Format(".{0}", i + this.Settings.FirstTableIndex);
                                    }
                                    else
                                    {
                                        request += ".0";
                                    }

                                    if (this.Settings.SequentialUpdate)
                                    {
                                        // Sends one Get per OID using Settings.Timeout. Total time
                                        // grows with the number of OIDs, but one failing object
                                        // does not hide the others.
                                        IList<Variable> retValue = ReadVariables(new List<Variable>() { new Variable(new ObjectIdentifier(request)) }, Settings.Timeout);
                                        string name = node.Fqn;

                                        if (node.ObjectType == SnmpObjectType.TableEntryColumnScalar)
                                        {
                                            // In sequential mode the OID suffix minus
                                            // FirstTableIndex becomes the "#" index. For example,
                                            // FirstTableIndex 1 and ".3" give "name#2".
                                            int start = request.LastIndexOf(".");
                                            string index = request.Substring(start + 1, request.Length - start - 1);

                                            name += string.Format("#{0}", int.Parse(index) - this.Settings.FirstTableIndex);
                                        }

                                        // Any answered OID marks the agent connected, even if
                                        // other OIDs fail.
                                        if (retValue != null && retValue.Count > 0)
                                        {
                                            OnUpdateSp?.Invoke(new UpdatespEventArgs() { SpName = name, Value = ConvertData(node, retValue[0]) });

                                            isConnected = true;
                                        }
                                        else
                                        {
                                            // A failed read still raises an update with a null
                                            // Value, so each requested point gets one event per
                                            // run.
                                            OnUpdateSp?.Invoke(new UpdatespEventArgs() { SpName = name, Value = null });
                                        }
                                    }
                                    else
                                    {
                                        // An OID string produced by more than one node is
                                        // requested once and attributed to the first node that
                                        // produced it.
                                        if (!requestList.ContainsKey(request))
                                        {
                                            requestList.Add(request, new Variable(new ObjectIdentifier(request)));
                                            nodeMap.Add(request, node);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors are reported per node, and the loop continues with the next node.
                        this.SendDebugMessage("Exception requesting object " + node.Name + ": " + ex.Message);
                    }
                }


                //=========================
                //   Do SnmpGet in this position to complete Update
                //=========================
                if (!this.Settings.SequentialUpdate)
                {

                    try
                    {
                        // One Get carries every collected OID. If it fails, ReadVariables returns
                        // null and no value events are raised for this run. With no OIDs
                        // collected, ReadVariables is still called with an empty list.
                        IList<Variable> vList = ReadVariables(requestList.Values.ToList(), this.Settings.Timeout);

                        if (vList != null)
                        {
                            // A non-null list counts as connected even when it holds fewer
                            // variables than were requested.
                            isConnected = true;

                            foreach (Variable var in vList)
                            {
                                //============
                                //    Extract string from Variable to form a search key
                                //============
                                string key = var.Id.ToString();

                                // Only returned ids whose string form equals a requested OID
                                // string are reported; any other id is ignored.
                                if (nodeMap.ContainsKey(key))
                                {
                                    SnmpMibNode node = nodeMap[key];

                                    string name = node.Fqn;

                                    if (node.ObjectType == SnmpObjectType.TableEntryColumnScalar)
                                    {
                                        int start = key.LastIndexOf(".");

                                        int index;
                                        // In batch mode, FirstTableIndex is subtracted from the
                                        // OID suffix. For example, FirstTableIndex 1 and suffix .3
                                        // give "name#2". This is the same naming as in
                                        // sequential mode.
                                        if (int.TryParse(key.Substring(start + 1, key.Length - start - 1), out index))
                                        {
                                            name += string.Format("#{0}", index - this.Settings.FirstTableIndex);
                                        }
                                    }

                                    OnUpdateSp?.Invoke(new UpdatespEventArgs() { SpName = name, Value = ConvertData(node, var) });
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        SendDebugMessage(ExceptionHelper.GetaAllMessages(ex));
                    }
                }

                //==============
                //   If no object value available because no object is visible and selected, connected state won't be updated.
                //==============
                if (numberOfRequests == true)
                {
                    // Connected changes only when this run built at least one OID, and
                    // OnConnection fires only on an actual change.
                    if (Connected != isConnected)
                    {
                        OnConnection?.Invoke(new ConnectionEventArgs() { Connected = isConnected });
                    }

                    Connected = isConnected;
                }

                // Elapsed milliseconds from TickCount. Unchecked int subtraction stays correct
                // across the counter's wraparound as long as the run is shorter than about 24.8
                // days.
                updateTime = Environment.TickCount - UpdateStartTimestamp;

                // The duration and the end of progress are sent as two separate OnInfo events.
                OnInfo?.Invoke(new InfoEventArgs() { UpdateTime = updateTime });

                InfoEventReceivedDelegate infoEventReceivedDelegate = OnInfo;
                infoEventReceivedDelegate?.Invoke(new InfoEventArgs() { InProgress = false });
            }


        }

        /// <summary>
        /// Opaque data is decoded from its raw bytes. Every other type is parsed from its string
        /// form according to the node's declared type, falling back to that string when parsing
        /// fails. Returns null for an Opaque without the expected tag or length, and for node types
        /// not listed in the switch.
        /// </summary>
        private object ConvertData(SnmpMibNode node, Variable variable)
        {
            int intValue = -1;
            uint uintValue = 0;
            ulong ulongValue = 0;
            double floatValue = 0;
            object retValue = null;
            // The type is matched by its simple class name, so any data class named Opaque takes
            // the byte-decoding path.
            Type type = variable.Data.GetType();
            ISnmpData value = variable.Data;

            if (type.Name.Equals("Opaque"))
            {
                // Offsets as used below: bytes 2 and 3 hold the inner tag that is compared next,
                // byte 4 holds the payload length, and the payload starts at byte 5.
                byte[] bytes = value.ToBytes();
                byte[] opaqueType = new byte[2];

                Array.Copy(bytes, 2, opaqueType, 0, 2);

                if (opaqueType[0] == 0x9f && opaqueType[1] == 0x78)
                {
                    byte len = bytes[4];
                    // A 4-byte payload is read as a single-precision value and an 8-byte payload
                    // as a double; any other length leaves the result null.
                    if (len == 4)
                    {
                        uintValue = 0;
                        byte[] byteValue = new byte[sizeof(float)];
                        Array.Copy(bytes, 5, byteValue, 0, sizeof(float));
                        // The payload arrives most significant byte first, so it is reversed to
                        // suit BitConverter on little-endian hosts.
                        Array.Reverse(byteValue);

                        try
                        {
                            floatValue = BitConverter.ToSingle(byteValue, 0);
                            // The single-precision value is widened and stored as a double, so
                            // callers see a double for both lengths.
                            retValue = floatValue;
                        }
                        catch { }
                    }

                    if (len == 8)
                    {
                        byte[] byteValue = new byte[sizeof(double)];
                        Array.Copy(bytes, 5, byteValue, 0, sizeof(double));
                        Array.Reverse(byteValue);

                        try
                        {
                            floatValue = BitConverter.ToDouble(byteValue, 0);
                            retValue = floatValue;
                        }
                        catch { }
                    }

                }
            }
            else
            {
                // Example: for SignedInteger32, a string form of 42 yields the int 42, while text
                // that does not parse is returned unchanged as text.
                switch (node.Type)
                {
                    case SnmpValueTypes.Float:
                        if (double.TryParse(value.ToString(), out floatValue))
                        {
                            retValue = floatValue;
                        }
                        else
                        {
                            retValue = value.ToString();
                        }
                        break;

                    case SnmpValueTypes.UnsignedInteger32:
                        if (uint.TryParse(value.ToString(), out uintValue))
                        {
                            retValue = uintValue;
                        }
                        else
                        {
                            retValue = value.ToString();
                        }
                        break;

                    case SnmpValueTypes.UnsignedInteger64:
                        if (ulong.TryParse(value.ToString(), out ulongValue))
                        {
                            retValue = ulongValue;
                        }
                        else
                        {
                            retValue = value.ToString();
                        }
                        break;

                    case SnmpValueTypes.SignedInteger32:
                        if (Int32.TryParse(value.ToString(), out intValue))
                        {
                            retValue = intValue;
                        }
                        else
                        {
                            retValue = value.ToString();
                        }
                        break;

                    case SnmpValueTypes.String:
                        retValue = value.ToString();
                        break;

                    // Uses the same integer convention as WriteNode: 1 becomes true and 2 becomes
                    // false. Any other integer, such as 0, marks parsing as done without a value,
                    // so the raw string is returned. Non-integer text such as True goes through
                    // bool.TryParse.
                    case SnmpValueTypes.Boolean:
                        {
                            bool parsingDone = false;
                            bool? boolValue = null;

                            try
                            {
                                if (int.TryParse(value.ToString(), out intValue))
                                {
                                    if (intValue == 2)
                                    {
                                        boolValue = false;
                                    }
                                    else if (intValue == 1)
                                    {
                                        boolValue = true;
                                    }

                                    parsingDone = true;
                                }
                            }
                            catch (Exception)
                            {
                            }

                            bool bVal;
                            if ((!parsingDone) && (bool.TryParse(Convert.ToString(value), out bVal)))
                            {
                                boolValue = bVal;
                                parsingDone = true;
                            }

                            if (boolValue.HasValue == false)
                            {
                                retValue = value.ToString();
                            }
                            else
                            {
                                retValue = boolValue;
                            }
                            break;
                        }

                    // Unlisted node types return null, so their updates carry no value.
                    default:
                        break;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Returns the agent's variables, or null on any failure: a missing v3 user, an unsupported
        /// privacy protocol, a report other than a time-window report, a non-zero error status, a
        /// timeout or any other exception, each logged through SendDebugMessage. The timeout
        /// argument applies to v1/v2c; the v3 path uses Settings.Timeout for both discovery and the
        /// request.
        /// </summary>
        private IList<Variable> ReadVariables(List<Variable> vList, int timeout)
        {
            IList<Variable> retValue = null;

            lock (SnmpCommunicationLock)
            {
                try
                {
                    if (Version != VersionCode.V3)
                    {
                        // v1 and v2c authenticate only by the read community string.
                        retValue = Messenger.Get(Version, ReceiverEndpoint, new OctetString(ReadCommunity), vList, timeout);
                    }
                    else
                    {
                        // A v3 request needs a user name; without one, no message is sent.
                        if (string.IsNullOrEmpty(VersionAndSecurityInfo.User))
                        {
                            SendDebugMessage("User name need to be specified for v3.");
                            return retValue;
                        }

                        // Without the Authentication flag, the library's default provider is used.
                        // The privacy provider is then built on top of whichever authentication
                        // provider was chosen.
                        IAuthenticationProvider aunthentication = (SecurityLevel & Levels.Authentication) == Levels.Authentication ? Helper.GetAuthenticationProviderByName(VersionAndSecurityInfo.AuthProt, VersionAndSecurityInfo.AuthPass) : DefaultAuthenticationProvider.Instance;
                        IPrivacyProvider privacy;

                        if ((SecurityLevel & Levels.Privacy) == Levels.Privacy)
                        {
                            // A null provider means the configured privacy protocol cannot be
                            // created on this runtime, so the read is abandoned.
                            privacy = SharpSnmpTrapSenderImplementation.CreatePrivacyProvider(VersionAndSecurityInfo, aunthentication);
                            if (privacy == null)
                            {
                                SendDebugMessage("DES (ECB) is not supported by .NET Core.");
                                return retValue;
                            }
                        }
                        else
                        {
                            privacy = new DefaultPrivacyProvider(aunthentication);
                        }

                        // Discovery comes first: its report carries the agent's engine id, boots
                        // and time, which the following v3 request needs.
                        ReportMessage report = Messenger.GetNextDiscovery(SnmpType.GetRequestPdu).GetResponse(this.Settings.Timeout, ReceiverEndpoint);

                        string password = string.Empty;
                        ISnmpMessage reply = new GetRequestMessage(VersionCode.V3, Messenger.NextMessageId, Messenger.NextRequestId, new OctetString(VersionAndSecurityInfo.User), new OctetString(string.IsNullOrWhiteSpace(password) ? string.Empty : password),
                                            vList, privacy, Messenger.MaxMessageSize, report)
                                            .GetResponse(this.Settings.Timeout, ReceiverEndpoint);

                        // A report instead of a response means the agent rejected the request.
                        // Only a not-in-time-window report is retried, once, using that report's
                        // fresh engine values.
                        if (reply is ReportMessage)
                        {
                            if (reply.Pdu().Variables.Count == 0)
                            {
                                SendDebugMessage("wrong report message received");
                                return retValue;
                            }

                            ObjectIdentifier id = reply.Pdu().Variables[0].Id;
                            // Any other report id is translated into text by the library, logged,
                            // and ends the read with null.
                            if (id != Messenger.NotInTimeWindow)
                            {
                                string message = Messenger.GetErrorMessage(id);
                                SendDebugMessage(message);
                                return retValue;
                            }

                            // No error, try again.
                            reply = new GetRequestMessage(VersionCode.V3, Messenger.NextMessageId, Messenger.NextRequestId, new OctetString(VersionAndSecurityInfo.User), new OctetString(string.IsNullOrWhiteSpace(password) ? string.Empty : password),
                                            vList, privacy, Messenger.MaxMessageSize, reply)
                                            .GetResponse(this.Settings.Timeout, ReceiverEndpoint);

                        }
                        else
                        {
                            // A response with a non-zero error status is turned into an exception,
                            // which the catch below logs, so the method returns null.
                            if (reply.Pdu().ErrorStatus.ToInt32() != 0)
                            {
                                throw ErrorException.Create(
                                    "error in response (reply.Pdu().ErrorStatus.ToInt32() != 0)",
                                    ReceiverEndpoint.Address,
                                    reply);
                            }

                        }

                        // After a retry, this is the variable list of the second reply.
                        retValue = reply.Pdu().Variables;
                    }

                }
                catch (Exception ex)
                {
                    SendDebugMessage("ReadVariables() Exception: " + ExceptionHelper.GetaAllMessages(ex));
                }
            }
            return retValue;
        }

        /// <summary>
        /// Mirrors ReadVariables but sends a Set with the write community. It returns false after
        /// logging any failure, and true when no failure was detected; the v1/v2c path ignores the
        /// returned variables, so success there means the Set completed without an exception.
        /// </summary>
        private bool WriteVariables(List<Variable> vList, int timeout)
        {
            lock (SnmpCommunicationLock)
            {
                try
                {
                    if (Version != VersionCode.V3)
                    {

                        // The timeout argument applies only here; the v3 path below uses
                        // Settings.Timeout.
                        Messenger.Set(Version, ReceiverEndpoint,
                                       new OctetString(Writecommunity), vList, timeout);
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(VersionAndSecurityInfo.User))
                        {
                            SendDebugMessage("User name need to be specified for v3.");
                            return false;
                        }

                        IAuthenticationProvider aunthentication = (SecurityLevel & Levels.Authentication) == Levels.Authentication ? Helper.GetAuthenticationProviderByName(VersionAndSecurityInfo.AuthProt, VersionAndSecurityInfo.AuthPass) : DefaultAuthenticationProvider.Instance;
                        IPrivacyProvider privacy;

                        if ((SecurityLevel & Levels.Privacy) == Levels.Privacy)
                        {
                            privacy = SharpSnmpTrapSenderImplementation.CreatePrivacyProvider(VersionAndSecurityInfo, aunthentication);
                            if (privacy == null)
                            {
                                SendDebugMessage("DES (ECB) is not supported by .NET Core.");
                                return false;
                            }
                        }
                        else
                        {
                            privacy = new DefaultPrivacyProvider(aunthentication);
                        }

                        // Discovery is requested with the Set PDU type this time.
                        ReportMessage report = Messenger.GetNextDiscovery(SnmpType.SetRequestPdu).GetResponse(this.Settings.Timeout, ReceiverEndpoint);

                        string password = string.Empty;
                        ISnmpMessage reply = new SetRequestMessage(VersionCode.V3, Messenger.NextMessageId, Messenger.NextRequestId, new OctetString(VersionAndSecurityInfo.User), new OctetString(string.IsNullOrWhiteSpace(password) ? string.Empty : password),
                                            vList, privacy, Messenger.MaxMessageSize, report)
                                            .GetResponse(this.Settings.Timeout, ReceiverEndpoint);

                        // Applies the same single retry as ReadVariables when the report is a
                        // time-window report; any other report returns false.
                        if (reply is ReportMessage)
                        {
                            if (reply.Pdu().Variables.Count == 0)
                            {
                                SendDebugMessage("wrong report message received");
                                return false;
                            }

                            ObjectIdentifier id = reply.Pdu().Variables[0].Id;
                            if (id != Messenger.NotInTimeWindow)
                            {
                                string message = Messenger.GetErrorMessage(id);
                                SendDebugMessage(message);
                                return false;
                            }

                            // No error, try again.
                            reply = new SetRequestMessage(VersionCode.V3, Messenger.NextMessageId, Messenger.NextRequestId, new OctetString(VersionAndSecurityInfo.User), new OctetString(string.IsNullOrWhiteSpace(password) ? string.Empty : password),
                                            vList, privacy, Messenger.MaxMessageSize, reply)
                                            .GetResponse(this.Settings.Timeout, ReceiverEndpoint);

                        }
                        else
                        {
                            // A non-zero error status is thrown as an exception, caught below, and
                            // turned into a false result.
                            if (reply.Pdu().ErrorStatus.ToInt32() != 0)
                            {
                                throw ErrorException.Create(
                                    "error in response (reply.Pdu().ErrorStatus.ToInt32() != 0)",
                                    ReceiverEndpoint.Address,
                                    reply);
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    SendDebugMessage("ReadVariables() Exception: " + ExceptionHelper.GetaAllMessages(ex));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A row index is used only for table columns given a non-negative tableIndex; it is the
        /// zero-based "#" index of the reads, so FirstTableIndex is added for the OID suffix. In
        /// every other case the scalar instance ".0" is written.
        /// </summary>
        public void WriteNode(SnmpMibNode node, Object value, int tableIndex = -1)
        {
            // Nodes that are not selected or not writable are ignored without any message.
            if (node.Selected && node.IsWriteable(Implementation.SharpSnmp))
            {
                string request = node.ObjectId;

                // Example: tableIndex 2 with FirstTableIndex 1 writes suffix .3, the same row that
                // UpdateChannels reports as #2.
                if ((node.ObjectType == SnmpObjectType.TableEntryColumnScalar) && (tableIndex >= 0))
                {
                    request += String.Format(".{0}", tableIndex + this.Settings.FirstTableIndex);
                }
                else
                {
                    request += String.Format(".{0}", 0);
                }

                ISnmpData newValue = null;
                object v;


                // LastValue is set from the converted value before the Set is sent, so it holds
                // the requested value even when the write fails.
                switch (node.Type)
                {
                    case SnmpValueTypes.Boolean:
                        if (SydefenValueChecker.IsBoolean(value))
                        {
                            // True is sent as 1 and false as 2, the same convention ConvertData
                            // uses when reading values back.
                            v = Convert.ToBoolean(SydefenValueConverter.ConvertToBooleanDotNetType(value)) ? 1 : 2;
                            node.LastValue = v;

                            newValue = new Integer32((int)v);
                        }
                        break;

                    case SnmpValueTypes.Float:
                        if (SydefenValueChecker.IsFloat(value))
                        {

                        }
                        break;

                    case SnmpValueTypes.SignedInteger32:
                        // A numeric value goes through the numeric converter, and any other value
                        // through the Boolean converter, before the Int32 conversion.
                        if (SydefenValueChecker.IsNumeric(value) || SydefenValueChecker.IsBoolean(value))
                        {
                            v = Convert.ToInt32(SydefenValueChecker.IsNumeric(value) ? (object)SydefenValueConverter.ConvertToNumericDotNetType(value) : (object)SydefenValueConverter.ConvertToBooleanDotNetType(value));
                            node.LastValue = v;

                            newValue = new Integer32((int)v);
                        }
                        break;

                    case SnmpValueTypes.String:
                        if (SydefenValueChecker.IsString(value))
                        {
                            v = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                            node.LastValue = v;

                            newValue = new OctetString((string)v);
                        }
                        break;

                    case SnmpValueTypes.UnsignedInteger32:
                        if (SydefenValueChecker.IsNumeric(value))
                        {
                            // Numbers outside the UInt32 range make Convert.ToUInt32 throw
                            // OverflowException. It is not caught here and reaches the caller
                            // before anything is written.
                            v = Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
                            node.LastValue = v;

                            // Unsigned 32-bit values go out as Gauge32, and 64-bit ones as
                            // Counter64 below.
                            newValue = new Gauge32((uint)v);
                        }
                        break;

                    case SnmpValueTypes.UnsignedInteger64:
                        if (SydefenValueChecker.IsNumeric(value))
                        {
                            v = Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));
                            node.LastValue = v;

                            newValue = new Counter64((ulong)v);
                        }
                        break;

                    default:
                        break;
                }
                // The result of WriteVariables is not returned; a failed write shows only as an
                // OnDebug message.
                WriteVariables(new List<Variable> { new Variable(new ObjectIdentifier(request), newValue) }, Settings.Timeout);
            }
        }

        //=======================================================================================================
        private void SendDebugMessage(string message, bool verboseOnly = false)
        {
            // VerboseOnly lets listeners filter messages; every call in this class uses the
            // default false.
            OnDebug?.Invoke(new DebugEventArgs() { Message = message, VerboseOnly = verboseOnly});
        }
        #endregion
    }
}

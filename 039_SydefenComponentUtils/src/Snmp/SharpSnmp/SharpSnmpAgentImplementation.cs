/*
 * Hosts an SNMP agent that answers GET, GETNEXT, GETBULK and SET requests from a store of scalar
 * values built from a list of MIB nodes. The constructor only keeps the node list, the security
 * info and the settings. Init must run before Update, because Init creates the ObjectStore, adds
 * one scalar per supported node, sets up community and user access and starts the engine on the
 * given address. Update then replaces a stored scalar with a new value converted to the node's
 * SNMP type. Close stops and drops the engine and the store, and diagnostics go out through
 * OnDebug.
 */
using Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine;
using Sydefen.ComponentUtils.Snmp.SharpSnmp.ObjectDefinitions;
using Sydefen.Definitions.Snmp;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Lextm.SharpSnmpLib.Security;
using System;
using System.Net;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp
{
    public class SharpSnmpAgentImplementation : ISnmpAgent
    {
        #region Events
        public event DebugEventReceivedDelegate OnDebug;
        public event UpdateSpEventReceivedDelegate OnUpdateSp;
        #endregion

        #region InternalData
        /// <summary>
        /// Handlers are kept in fields only so Close can release them; the engine reaches them
        /// through the handler mappings built in Init.
        /// </summary>
        private IMessageHandler MessageHandler_Getv1;
        private IMessageHandler MessageHandler_Getv23;
        private IMessageHandler MessageHandler_Setv1;
        private IMessageHandler MessageHandler_Setv23;
        private IMessageHandler MessageHandler_GetNextv1;
        private IMessageHandler MessageHandler_GetNextv23;
        private IMessageHandler MessageHandler_GetBulkv23;
        /// <summary>
        /// Each value in this list becomes one scalar in the ObjectStore during Init, keyed by its
        /// OID and optional ".0" suffix.
        /// </summary>
        private SnmpMibNodeList Nodes;
        private SnmpVersionAndSecurityInfo VersionAndSecurityInfo;
        private Settings Settings;
        private SnmpEngine SnmpEngine;
        /// <summary>
        /// Created in Init and set to null by Close, so Update only works between those two calls.
        /// </summary>
        private ObjectStore ObjectStore;
        #endregion

        public SharpSnmpAgentImplementation(SnmpMibNodeList nodes, SnmpVersionAndSecurityInfo versionAndSecurityInfo, Settings settings)
        {
            this.Nodes = nodes;
            this.VersionAndSecurityInfo = versionAndSecurityInfo;
            this.Settings = settings;
        }

        /// <summary>
        /// Returns true only once the engine has been started. Engine id and IP address failures
        /// put their text in info, while other exceptions caught at the end only reach OnDebug and
        /// leave info empty.
        /// </summary>
        public bool Init(string agentIp, int agentPort, string readCommunity, string writecommunity, ProjectInfo projectInfo, out string info)
        {
            bool stateAvailable = false;
            info = "";
            try
            {
                #region Object Store / Elements
                // setup memory
                ObjectStore = new ObjectStore();
                // fill with entries
                foreach (var node in Nodes.Values)
                {
                    // With ManagerAdds0ToOid set, a node OID such as "1.3.6.1.4.1.99.1" is stored
                    // as "1.3.6.1.4.1.99.1.0". Update applies the same rule, so both sides always
                    // agree on the key.
                    string fixedOid = node.ObjectId;
                    if (Settings.ManagerAdds0ToOid)
                    {
                        // die Manager welche ich bisher hatte benutzt eine OID ohne Index => Fehler "WrongInstance"
                        // deshlab füge ich hier die 0 dazu und funktioniert danch
                        fixedOid += ".0";
                    }
                    // A node type missing from this switch gets no store entry, so its OID is
                    // never served and Update finds nothing to replace.
                    switch (node.Type)
                    {
                        case SnmpValueTypes.INTEGER:
                            ObjectStore.Add(new GenericScalarObject<Integer32>(fixedOid, new Integer32(0)));
                            break;
                        case SnmpValueTypes.COUNTER32:
                            ObjectStore.Add(new GenericScalarObject<Counter32>(fixedOid, new Counter32(0)));
                            break;
                        case SnmpValueTypes.COUNTER64:
                            ObjectStore.Add(new GenericScalarObject<Counter64>(fixedOid, new Counter64(0)));
                            break;
                        // Booleans are held as Integer32. The starting value -1 differs from the 1
                        // and 2 that Update writes.
                        case SnmpValueTypes.BOOLEAN:
                            ObjectStore.Add(new GenericScalarObject<Integer32>(fixedOid, new Integer32(-1)));
                            break;
                        case SnmpValueTypes.STRING:
                            ObjectStore.Add(new GenericScalarObject<OctetString>(fixedOid, new OctetString("")));
                            break;
                        // Floats are kept as text; Update sets the decimal separator before
                        // storing.
                        case SnmpValueTypes.FLOAT:
                            ObjectStore.Add(new GenericScalarObject<OctetString>(fixedOid, new OctetString("")));
                            break;
                    }
                }
                #endregion
                #region privacy settings

                // The provider is chosen from version, auth and privacy settings, and null means
                // the combination is not supported. In that case no user is registered, but Init
                // goes on and the agent still starts for community-based requests.
                IPrivacyProvider privacyProvider = Helper.GetPrivacyProvider(VersionAndSecurityInfo.Version, VersionAndSecurityInfo.AuthProt, VersionAndSecurityInfo.AuthPass,
                    VersionAndSecurityInfo.PrivProt, VersionAndSecurityInfo.PrivPass);
                var users = new UserRegistry();
                if (privacyProvider != null)
                {
                    users.Add(new OctetString(VersionAndSecurityInfo.User), privacyProvider);
                }
                else
                {
                    SendDebugMessage("Error crating privacy settings - no supported (combination) of authentication and privacy.");
                }
                #endregion
                #region handler
                MessageHandler_Getv1 = new GetV1MessageHandler();
                MessageHandler_Getv23 = new GetMessageHandler();
                MessageHandler_Setv1 = new SetV1MessageHandler();
                MessageHandler_Setv23 = new SetMessageHandler();
                MessageHandler_GetNextv1 = new GetNextV1MessageHandler();
                MessageHandler_GetNextv23 = new GetNextMessageHandler();
                MessageHandler_GetBulkv23 = new GetBulkMessageHandler();
                #endregion
                #region Message Handler mapping handler
                // Each mapping ties a version list and a request type to one handler. v1 has its
                // own GET, SET and GETNEXT handlers, and GETBULK is mapped for v2 and v3 only.
                var handlerMappingGetV1 = new HandlerMapping("v1", "GET", MessageHandler_Getv1);
                var handlerMappingGetV23 = new HandlerMapping("v2,v3", "GET", MessageHandler_Getv23);
                var handlerMappingSetV1 = new HandlerMapping("v1", "SET", MessageHandler_Setv1);
                var handlerMappingSetV23 = new HandlerMapping("v2,v3", "SET", MessageHandler_Setv23);
                var handlerMappingGetNextV1 = new HandlerMapping("v1", "GETNEXT", MessageHandler_GetNextv1);
                var handlerMappingGetNextV23 = new HandlerMapping("v2,v3", "GETNEXT", MessageHandler_GetNextv23);
                var handlerMappingGetBulkV23 = new HandlerMapping("v2,v3", "GETBULK", MessageHandler_GetBulkv23);
                #endregion

                #region version hadler
                // v1 and v2 requests are checked against the read and write communities; v3
                // requests rely on the user registry given to the Listener.
                var versionHandlerV1 = new Version1MembershipProvider(new OctetString(readCommunity), new OctetString(writecommunity));
                var versionHandlerV2 = new Version2MembershipProvider(new OctetString(readCommunity), new OctetString(writecommunity));
                var versionHandlerV3 = new Version3MembershipProvider();
                #endregion

                #region membership provider
                var membershipProvider = new ComposedMembershipProvider(new IMembershipProvider[] { versionHandlerV1, versionHandlerV2, versionHandlerV3 });
                #endregion

                #region set message handler
                var messageHandlerFactory = new MessageHandlerFactory(new[]
                {
                    handlerMappingGetV1,
                    handlerMappingGetV23,
                    handlerMappingSetV1,
                    handlerMappingSetV23,
                    handlerMappingGetNextV1,
                    handlerMappingGetNextV23,
                    handlerMappingGetBulkV23,
                });
                #endregion

                #region application
                // The application factory joins the store, the membership check and the handler
                // selection that the engine uses for each request.
                var applicationFactory = new SnmpApplicationFactory(ObjectStore, membershipProvider, messageHandlerFactory);
                #endregion
                #region engine
                try
                {
                    // The engine id is hex text whose dashes are removed before conversion, so
                    // "80-00-1F" becomes "80001F". A conversion failure returns false at once,
                    // with the engine left unset.
                    SnmpEngine = new SnmpEngine(applicationFactory, new Listener { Users = users }, new EngineGroup(ByteTool.Convert(VersionAndSecurityInfo.EngineId.Replace("-", ""))));
                }
                catch (Exception)
                {
                    info += "Exception setting engine id <" + VersionAndSecurityInfo.EngineId + "> (only alpha numeric characters are allowed)";
                    SendDebugMessage(info);
                    return false;
                }
                // If the address cannot be parsed, the engine exists but is never bound or
                // started, and Init returns false.
                if (IPAddress.TryParse(agentIp, out IPAddress ipAddress))
                {
                    SnmpEngine.Listener.AddBinding(new IPEndPoint(ipAddress, agentPort));

                    // Both events are attached before Start so that the first requests and errors
                    // are already logged.
                    SnmpEngine.Listener.ExceptionRaised += Engine_ExceptionRaised;
                    SnmpEngine.Listener.MessageReceived += RequestReceived;

                    SnmpEngine.Start();
                    stateAvailable = true;
                }
                else
                {
                    info += "Error parsing ip address <" + agentIp + ">";
                    SendDebugMessage(info);
                }

                #endregion
            }
            catch (Exception ex)
            {
                SendDebugMessage("Init exception: " + ex.Message);
            }
            return stateAvailable;
        }

        /// <summary>
        /// Every step tolerates an engine that was never created, so Close can run before Init or
        /// twice. Any exception is swallowed.
        /// </summary>
        public void Close()
        {
            try
            {
                #region Handler
                MessageHandler_Getv1 = null;
                MessageHandler_Getv23 = null;
                MessageHandler_Setv1 = null;
                MessageHandler_Setv23 = null;
                MessageHandler_GetNextv1 = null;
                MessageHandler_GetNextv23 = null;
                MessageHandler_GetBulkv23 = null;
                #endregion

                #region Engine
                // The engine is stopped before it is disposed, and the field is then cleared so a
                // later Close does nothing more.
                SnmpEngine?.Stop();
                SnmpEngine?.Dispose();
                SnmpEngine = null;
                #endregion

                #region Object Store
                ObjectStore = null;
                #endregion
            }
            catch { }
        }

        #region Handle Events
        private void Engine_ExceptionRaised(object sender, Lextm.SharpSnmpLib.Messaging.ExceptionRaisedEventArgs e)
        {
            SendDebugMessage("Engine_ExceptionRaised: " + ExceptionHelper.GetaAllMessages(e.Exception));
        }

        private void RequestReceived(object sender, MessageReceivedEventArgs e)
        {
            // Marked verbose-only because it fires for every incoming request.
            SendDebugMessage(string.Format("Engine_RequestReceived: v={0} -> {1}", e.Message.Version, e.Message), true);
        }


        #endregion

        /// <summary>
        /// Looks up the node's scalar and, if it exists with the expected value type, builds a new
        /// scalar holding the converted value. ObjectStore.Update then puts it in place. If the
        /// checker rejects the value, or the OID is missing or stored under another type, nothing
        /// changes.
        /// </summary>
        public void Update(SnmpMibNode node, object value)
        {
            ScalarObject obj = null;
            // die Manager welche ich bisher hatte benutzt eine OID ohne Index => Fehler "WrongInstance"
            // deshlab füge ich hier die 0 dazu und funktioniert danch
            string oidWithIndex0 = node.ObjectId;
            if (Settings.ManagerAdds0ToOid)
            {
                // die Manager welche ich bisher hatte benutzt eine OID ohne Index => Fehler "WrongInstance"
                // deshlab füge ich hier die 0 dazu und funktioniert danch
                oidWithIndex0 += ".0";
            }
            switch (node.Type)
            {
                case SnmpValueTypes.STRING:
                    if (SydefenValueChecker.IsString(value))
                    {
                        // The fetched object only proves that the entry exists with the right
                        // type; it is replaced, not modified.
                        obj = ObjectStore.GetObject(new ObjectIdentifier(oidWithIndex0)) as GenericScalarObject<OctetString>;
                        if (obj != null)
                        {
                            obj = new GenericScalarObject<OctetString>(oidWithIndex0, new OctetString((string)value));
                        }
                    }
                    break;
                case SnmpValueTypes.INTEGER:
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        obj = ObjectStore.GetObject(new ObjectIdentifier(oidWithIndex0)) as GenericScalarObject<Integer32>;
                        if (obj != null)
                        {
                            // The converted result is cast to int before it is wrapped in
                            // Integer32.
                            obj = new GenericScalarObject<Integer32>(oidWithIndex0, new Integer32((int)SydefenValueConverter.ConvertToInt32(value)));
                        }
                    }
                    break;
                case SnmpValueTypes.COUNTER32:
                    if (SydefenValueChecker.IsUnsignedInteger(value))
                    {
                        obj = ObjectStore.GetObject(new ObjectIdentifier(oidWithIndex0)) as GenericScalarObject<Counter32>;
                        if (obj != null)
                        {
                            // Convert.ToUInt32 throws OverflowException for values above
                            // 4294967295, and Update does not catch it.
                            obj = new GenericScalarObject<Counter32>(oidWithIndex0, new Counter32(Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value))));
                        }

                    }
                    break;
                case SnmpValueTypes.COUNTER64:
                    if (SydefenValueChecker.IsUnsignedInteger(value))
                    {
                        obj = ObjectStore.GetObject(new ObjectIdentifier(oidWithIndex0)) as GenericScalarObject<Counter64>;
                        if (obj != null)
                        {
                            // The value is converted straight to 64 bits, so counters above 4294967295
                            // are carried into Counter64.
                            obj = new GenericScalarObject<Counter64>(oidWithIndex0, new Counter64(Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value))));
                        }
                    }
                    break;
                case SnmpValueTypes.BOOLEAN:
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        obj = ObjectStore.GetObject(new ObjectIdentifier(oidWithIndex0)) as GenericScalarObject<Integer32>;
                        // true is stored as 1 and false as 2.
                        int v = SydefenValueConverter.ConvertToBoolean(value).Value ? 1 : 2;
                        if (obj != null)
                        {
                            obj = new GenericScalarObject<Integer32>(oidWithIndex0, new Integer32(v));
                        }
                    }
                    break;
                case SnmpValueTypes.FLOAT:
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        obj = ObjectStore.GetObject(new ObjectIdentifier(oidWithIndex0)) as GenericScalarObject<OctetString>;
                        // With UseComaAsDecimalSeparator set, 3.5 is stored as "3,5"; otherwise
                        // "3,5" becomes "3.5". Either way, one separator is used no matter how
                        // ToString formatted the number.
                        string v = value.ToString();
                        if (Settings.UseComaAsDecimalSeparator)
                        {
                            v = v.Replace(".", ",");
                        }
                        else
                        {
                            v = v.Replace(",", ".");
                        }
                        if (obj != null)
                        {
                            obj = new GenericScalarObject<OctetString>(oidWithIndex0, new OctetString(v));
                        }
                    }

                    break;
            }
            if (obj != null)
            {
                // Reached only when a matching entry was found and a new scalar was built.
                ObjectStore.Update(obj);
            }
        }

        private void SendDebugMessage(string message, bool verboseOnly = false)
        {
            // verboseOnly lets listeners filter out high-volume messages such as per-request logs.
            OnDebug?.Invoke(new DebugEventArgs() { Message = message, VerboseOnly = verboseOnly });
        }
    }
}

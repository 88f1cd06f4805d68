/*
 * Runs an SNMP agent that serves a few project-description strings and sends traps and
 * channel-value notifications to one manager endpoint. The constructor stores the enterprise OID,
 * project info and version/security settings. Init then builds and starts the agent through
 * CreateSnmpAgent and resolves the manager endpoint, so it must run before any Send method. The
 * stored version decides the message format on every send: v1 uses Trap1 messages with a
 * community, v2 uses Trap2Message with a community, and v3 uses Trap2Message with a user. Send
 * failures never propagate; they are reported through OnDebug. Close releases the agent.
 */
using System;

using Dart.Snmp;

using Sydefen.Definitions.Snmp;
using Sydefen.Definitions.SnmpAgent;

using SnmpVersion = Sydefen.Definitions.Snmp.SnmpVersion;

namespace Sydefen.ComponentUtils.Snmp.Dart
{
    public class DartSnmpTrapSenderImplementation : ISnmpTrapSender
    {

        /// <summary>
        /// Set by CreateSnmpAgent and cleared by Close. Any send after Close fails with a
        /// NullReferenceException, which the send methods catch and report through OnDebug.
        /// </summary>
        private global::Dart.Snmp.Agent _SnmpAgent;
        /// <summary>
        /// Model built from the configured version that answers incoming get and set requests,
        /// because its RequestReceived is passed to the agent's Start.
        /// </summary>
        private AgentModel _SnmpAgentModel;

        /// <summary>
        /// Destination for every trap. It stays unset if its construction in Init throws, and later
        /// sends then fail inside their own try blocks.
        /// </summary>
        private IPEndPoint ManagerEndPoint;
        /// <summary>
        /// Community string attached to every v1 and v2 message; v3 messages use the stored user
        /// instead.
        /// </summary>
        private string SnmpCommunity;

        /// <summary>
        /// Chosen once at construction; both send methods switch on its Version, and the v3
        /// branches read its engine ID and credentials.
        /// </summary>
        private SnmpVersionAndSecurityInfo VersionAndSecurityInfo;
        private ProjectInfo ProjectInfo;
        /// <summary>
        /// Used as the v1 enterprise OID in SendChannelValueTrap.
        /// </summary>
        private string EnterpriseOid;

        #region Events
        public event DebugEventReceivedDelegate OnDebug;
        #endregion Events
        //-----------------------------------------------------------
        #region Construction and initialization
        /// <summary>
        /// Create a SnmpTrapSender instance for the given enterprise OID, project info and security settings
        /// </summary>
        public DartSnmpTrapSenderImplementation(string enterpriseOid, ProjectInfo projectInfo, SnmpVersionAndSecurityInfo versionAndSecurityInfo)
        {
            VersionAndSecurityInfo = versionAndSecurityInfo;
            this.EnterpriseOid = enterpriseOid;
            this.ProjectInfo = projectInfo;
        }


        /// <summary>
        /// Returns false even when setup fails; errors only appear in info. The community argument
        /// is applied to v1 and v2 traps.
        /// </summary>
        public bool Init(string agentIp, int agentPort, string managerIp, int managerPort, string comunity, out string info)
        {

            // Nothing below sets this.
            bool isError = false;
            info = "";
            SnmpCommunity = comunity;

            // CreateSnmpAgent assigns info afresh, so its messages come first and the manager
            // endpoint error, if any, is appended after them.
            CreateSnmpAgent(agentIp, agentPort, out info);

            try
            {
                // A bad address or port throws here and is caught, but the agent started above
                // keeps running.
                ManagerEndPoint = new IPEndPoint(managerIp, managerPort);
            }
            catch (Exception ex)
            {
                info += "Exception setting up manager endpoint: " + ex.Message + "\r\n";
            }
            return isError;

        }

        public void Close()
        {
            // Close is called before Dispose so the agent stops before its resources are released.
            // Both calls are null-conditional, so calling Close twice or before Init does nothing.
            _SnmpAgent?.Close();
            _SnmpAgent?.Dispose();
            _SnmpAgent = null;
            _SnmpAgentModel = null;
        }

        /// <summary>
        /// Builds the agent in a fixed order: create the agent and model, link them, publish the
        /// project strings, set up v3 security when configured, then start listening. Each stage
        /// has its own try/catch, so a failure in one stage appends to info and the next stage
        /// still runs.
        /// </summary>
        private void CreateSnmpAgent(string agentIp, int agentPort, out string info)
        {
            info = "";

            try
            {
                _SnmpAgent = new global::Dart.Snmp.Agent();
                // The model is built for the same SNMP version that later sends use.
                _SnmpAgentModel = new AgentModel(Helper.GetVersion(VersionAndSecurityInfo.Version));
                _SnmpAgentModel.Initialize(_SnmpAgent);
                _SnmpAgentModel.GetVariableValue(NodeName.sysDescr, ProjectInfo.Description);
                // These three OIDs match the variables sent in the SydefenInfo trap, so a manager
                // can also read the same values with a get.
                this.AddSnmpVariable("1.3.6.1.4.1.44301.1.0", ProjectInfo.Version);
                this.AddSnmpVariable("1.3.6.1.4.1.44301.1.1", ProjectInfo.Solution);
                this.AddSnmpVariable("1.3.6.1.4.1.44301.1.2", ProjectInfo.Project);
            }
            catch (Exception ex)
            {
                info += "Exception initializing Agent model: " + ex.Message + "\r\n";
            }
            // Security is only set up for v3; v1 and v2 rely on the community string instead.
            if (VersionAndSecurityInfo.Version == SnmpVersion.Ver3)
            {

                try
                {
                    // The engine ID is hex text from the settings. A malformed value throws here,
                    // and the catch skips the user setup that follows.
                    _SnmpAgent.Security.AuthoritativeEngine.Id = Security.ParseHexString(VersionAndSecurityInfo.EngineId);
                    // Users are cleared first, so this agent only ever knows the single configured
                    // user.
                    _SnmpAgent.Security.AuthoritativeEngine.Users.Clear();

                    _SnmpAgent.Security.AuthoritativeEngine.Users.Add(
                        VersionAndSecurityInfo.User,
                        new User(VersionAndSecurityInfo.User,
                            VersionAndSecurityInfo.AuthPass,
                            Helper.GetAuthProtocoll(VersionAndSecurityInfo.AuthProt),
                            VersionAndSecurityInfo.PrivPass,
                            Helper.GetPrivProtocol(VersionAndSecurityInfo.PrivProt)));

                }
                catch (Exception ex)
                {
                    info += "Exception setting up user identity: " + ex.Message + "\r\n";
                }
            }
            // The agent is only started when it has no socket yet; otherwise a note is added to
            // info and the existing socket is kept.
            if (_SnmpAgent.Socket == null)
            {
                try
                {
                    IPEndPoint os = new IPEndPoint(agentIp, agentPort);
                    _SnmpAgentModel.LocalEndPoint = os;

                    // Passing the model's RequestReceived makes the model answer incoming requests
                    // for the variables registered above.
                    _SnmpAgent.Start(_SnmpAgentModel.RequestReceived, _SnmpAgentModel.LocalEndPoint);

                }
                catch (Exception ex)
                {
                    info += "Exception setting up agent endpoint: " + ex.Message + "\r\n";
                }
            }
            else
            {
                info += "Agent already opened.\r\n";

            }

            var test = _SnmpAgent.Variables;
        }


        /// <summary>
        /// Publishes one read-write string variable under the given OID and sets its value. Calling
        /// it again with the same OID only replaces the value, because the variable is added only
        /// when its Iid is not yet a key.
        /// </summary>
        void AddSnmpVariable(string oid, string stringValue)
        {
            // Apart from the OID, the node description is the same for every variable added here:
            // a read-write OctetString limited to 0 to 255 characters.
            MibNode myVar5Node = new MibNode(
                Usage.READ_WRITE,
                oid,
                "OctetString (SIZE (0..255))",
                Helper.GetAccess(Sydefen.Definitions.Snmp.Access.readWrite),
                Status.current,
                /*p*/"",
                /*a*/"",
                typeof(SimpleType.OctetString),
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "DisplayString (SIZE (0..255))");
            if (!_SnmpAgent.Variables.ContainsKey(myVar5Node.Iid))
                _SnmpAgent.Variables.Add(myVar5Node.Iid, new Variable(myVar5Node));

            // This check passes both for a variable just added and for one that already existed,
            // so the value is assigned in both cases.
            if (_SnmpAgent.Variables.ContainsKey(myVar5Node.Iid))
                _SnmpAgent.Variables[myVar5Node.Iid].Value = new SimpleType.OctetString(
                    stringValue);

        }

        #endregion Construction and initialization

        #region Trap / inform messages Send methods

        /// <summary>
        /// Sends one predefined trap to ManagerEndPoint in the format of the configured version. A
        /// type or version that matches no case sends nothing.
        /// </summary>
        public void SendTrap(TrapTypes type)
        {
            try
            {
                // This literal, not the EnterpriseOid field, is the enterprise used for every trap
                // sent here.
                string enterpriseOid = "1.3.6.1.4.1.44301";

                // Appending ".1" gives the trap OID used for the v2 and v3 info notifications, and
                // it is also the prefix of the three info variable OIDs below.
                string sydefenOid = enterpriseOid + ".1";

                switch (type)
                {
                    case TrapTypes.LinkUp:

                        switch (VersionAndSecurityInfo.Version)
                        {
                            case SnmpVersion.Ver2:
                                break;
                            case SnmpVersion.Ver3:
                                break;
                            case SnmpVersion.Ver1:
                                // A v1 generic trap carries the enterprise OID and the agent's
                                // uptime; the community is set per message.
                                _SnmpAgent.Send(new Trap1.linkUp(enterpriseOid, _SnmpAgent.SysUpTime) { Community = SnmpCommunity }, ManagerEndPoint);
                                break;
                        }
                        break;

                    case TrapTypes.LinkDown:

                        switch (VersionAndSecurityInfo.Version)
                        {
                            case SnmpVersion.Ver2:
                                break;
                            case SnmpVersion.Ver3:
                                break;
                            case SnmpVersion.Ver1:
                                _SnmpAgent.Send(new Trap1.linkDown(enterpriseOid, _SnmpAgent.SysUpTime) { Community = SnmpCommunity }, ManagerEndPoint);
                                break;
                        }
                        break;

                    case TrapTypes.WarmStart:

                        switch (VersionAndSecurityInfo.Version)
                        {
                            case SnmpVersion.Ver3:
                                break;
                            case SnmpVersion.Ver1:
                                _SnmpAgent.Send(new Trap1.warmStart(enterpriseOid, _SnmpAgent.SysUpTime) { Community = SnmpCommunity }, ManagerEndPoint);
                                break;
                            case SnmpVersion.Ver2:
                                // v2 standard traps are identified by their own OID, so only the
                                // uptime is passed and no enterprise is given.
                                _SnmpAgent.Send(new global::Dart.Snmp.Trap2.warmStart(_SnmpAgent.SysUpTime) { Community = SnmpCommunity }, ManagerEndPoint);
                                break;
                        }
                        break;

                    case TrapTypes.ColdStart:

                        switch (VersionAndSecurityInfo.Version)
                        {
                            case SnmpVersion.Ver3:
                                break;
                            case SnmpVersion.Ver1:
                                _SnmpAgent.Send(new Trap1.coldStart(enterpriseOid, _SnmpAgent.SysUpTime) { Community = SnmpCommunity }, ManagerEndPoint);
                                break;
                            case SnmpVersion.Ver2:
                                _SnmpAgent.Send(new global::Dart.Snmp.Trap2.coldStart(_SnmpAgent.SysUpTime) { Community = SnmpCommunity }, ManagerEndPoint);
                                break;
                        }
                        break;

                    case TrapTypes.SydefenInfo:

                        // These values are text built from ProjectInfo with fixed prefixes; for
                        // example a Solution of "Plant1" is sent as "Solution=Plant1". This
                        // differs from the agent variables set in CreateSnmpAgent, which hold the
                        // bare strings.
                        Variable v1 = new Variable(
                                        new MibNode(
                                            Usage.READ_WRITE,
                                            "1.3.6.1.4.1.44301.1.0",
                                            "OctetString (SIZE (0..255))",
                                            Helper.GetAccess(Sydefen.Definitions.Snmp.Access.readWrite),
                                            Status.current,
                                            /*p*/ "Sydefen SCADA Version Number",
                                            /*a*/ "Sydefen SCADA Version",
                                            typeof(SimpleType.OctetString),
                                            "",
                                            "defVal",
                                            "",
                                            "",
                                            "",
                                            "",
                                            "",
                                            "DisplayString (SIZE (0..255))"),
                                            $"Northwind Automation - Sydefen SCADA v{ProjectInfo.Version}"
                                        );
                        Variable v2 = new Variable(
                                        new MibNode(
                                            Usage.READ_WRITE,
                                            "1.3.6.1.4.1.44301.1.1",
                                            "OctetString (SIZE (0..255))",
                                            Helper.GetAccess(Sydefen.Definitions.Snmp.Access.readWrite),
                                            Status.current,
                                            /*p*/ "Sydefen SCADA Solution Name",
                                            /*a*/ "Sydefen SCADA Solution",
                                            typeof(SimpleType.OctetString),
                                            "",
                                            "defVal",
                                            "",
                                            "",
                                            "",
                                            "",
                                            "",
                                            "DisplayString (SIZE (0..255))"),
                                            $"Solution={ProjectInfo.Solution}"
                                        );
                        Variable v3 = new Variable(
                                        new MibNode(Usage.READ_WRITE,
                                            "1.3.6.1.4.1.44301.1.2",
                                            "OctetString (SIZE (0..255))",
                                            Helper.GetAccess(Sydefen.Definitions.Snmp.Access.readWrite),
                                            Status.current,
                                            /*p*/ "Sydefen SCADA Project Name",
                                            /*a*/ "Sydefen SCADA Project",
                                            typeof(SimpleType.OctetString),
                                            "",
                                            "defVal",
                                            "",
                                            "",
                                            "",
                                            "",
                                            "",
                                            "DisplayString (SIZE (0..255))"),
                                            $"Project={ProjectInfo.Project}"
                                        );
                        // The uptime variable uses the node that the agent's own MIB lists under
                        // the sysUpTime name, with the current uptime as its text value.
                        Variable v4 = new Variable(_SnmpAgent.Mib[NodeName.sysUpTime.ToString()], _SnmpAgent.SysUpTime.ToString());

                        switch (VersionAndSecurityInfo.Version)
                        {
                            case SnmpVersion.Ver1:
                                // For v1 the notification is an enterprise-specific trap with
                                // specific number 1, so a manager tells it apart by enterprise
                                // plus that number.
                                var t1 = new Trap1.SpecificTrap(1, enterpriseOid, _SnmpAgent.SysUpTime);
                                t1.Variables.Add(v1);
                                t1.Variables.Add(v2);
                                t1.Variables.Add(v3);
                                t1.Variables.Add(v4);
                                t1.Community = SnmpCommunity;
                                _SnmpAgent.Send(
                                    t1,
                                ManagerEndPoint);


                                break;
                            case SnmpVersion.Ver2:
                                // For v2 the info notification is identified by the trap OID built
                                // above and carries the same four variables as the v1 form.
                                var t2 = new Trap2Message(sydefenOid, "Sydefen Info", _SnmpAgent.SysUpTime);
                                t2.Variables.Add(v1);
                                t2.Variables.Add(v2);
                                t2.Variables.Add(v3);
                                t2.Variables.Add(v4);
                                t2.Community = SnmpCommunity;
                                _SnmpAgent.Send(t2, ManagerEndPoint);

                                break;
                            case SnmpVersion.Ver3:
                                var t3 = new Trap2Message(sydefenOid, "Sydefen Info", _SnmpAgent.SysUpTime);
                                t3.Variables.Add(v1);
                                t3.Variables.Add(v2);
                                t3.Variables.Add(v3);
                                t3.Variables.Add(v4);
                                // The v3 user is built again from the stored settings for each
                                // message, matching the single user registered with the agent in
                                // CreateSnmpAgent.
                                t3.Security.User = new User(VersionAndSecurityInfo.User,
                                                    VersionAndSecurityInfo.AuthPass,
                                                    Helper.GetAuthProtocoll(VersionAndSecurityInfo.AuthProt),
                                                    VersionAndSecurityInfo.PrivPass,
                                                    Helper.GetPrivProtocol(VersionAndSecurityInfo.PrivProt));
                                // The protocol version is set explicitly on the message because a
                                // Trap2Message is used for both v2 and v3.
                                t3.Version = global::Dart.Snmp.SnmpVersion.Three;
                                _SnmpAgent.Send(t3, ManagerEndPoint);
                                break;
                            default:
                                break;
                        }
                        break;

                    default:
                        break;

                }

            }
            catch (Exception ex)
            {
                // Any exception ends this send and is reported with the configured version, the
                // trap type and the full exception text. VerboseOnly keeps its default value.
                OnDebug?.Invoke(
                    new DebugEventArgs()
                    {
                        Message = "SnmpTrapAgent - Trap Error: Version=" + VersionAndSecurityInfo.Version.ToString() + "; trap=" + type.ToString() + Environment.NewLine + ex.ToString(),
                    }
                );
            }
        }




        #endregion Trap / inform messages Send methods


        /// <summary>
        /// Sends one channel value as a single-variable notification. The value travels as text
        /// produced by ToString, under the channel's ObjectId and Name.
        /// </summary>
        public void SendChannelValueTrap(SnmpTrapInfo trapInfo)
        {
            try
            {
                string sydefenOid = EnterpriseOid;

                // The caller's trapInfo object is modified: its Version, and for v3 its
                // credentials, are overwritten with this sender's settings, so anything the caller
                // set there is ignored.
                trapInfo.Version = VersionAndSecurityInfo.Version;

                if (VersionAndSecurityInfo.Version == SnmpVersion.Ver3)
                {
                    trapInfo.User = VersionAndSecurityInfo.User;
                    trapInfo.AuthPass = VersionAndSecurityInfo.AuthPass;
                    trapInfo.AuthProt =  VersionAndSecurityInfo.AuthProt;
                    trapInfo.PrivPass = VersionAndSecurityInfo.PrivPass;
                    trapInfo.PrivProt = VersionAndSecurityInfo.PrivProt;

                }

                Variable v1 = null;

                // Each case unboxes Value with a cast that must match the boxed type exactly. For
                // example, a boxed int under Float throws InvalidCastException, and the catch at
                // the end turns that into a debug message with nothing sent. A null Value does the
                // same for every value type except String.
                switch (trapInfo.SnmpAgentValueType)
                {
                    case SnmpValueTypes.Boolean:
                        // bool.ToString gives "True" or "False", and that text is what the manager
                        // receives.
                        v1 = new Variable(
                                new MibNode(
                                    Usage.READ_WRITE,
                                    trapInfo.ObjectId,
                                    "OctetString (SIZE (0..255))",
                                    Helper.GetAccess(Sydefen.Definitions.Snmp.Access.readWrite),
                                    Status.current,
                                    "",
                                    trapInfo.Name,
                                    typeof(SimpleType.OctetString),
                                    "",
                                    "defVal",
                                    "",
                                    "",
                                    "",
                                    "",
                                    "",
                                    "DisplayString (SIZE (0..255))"),
                                    ((bool)trapInfo.Value).ToString()
                                        );

                        break;
                    case SnmpValueTypes.Float:
                        // double.ToString uses the current culture, so 1.5 can be sent as "1,5" on
                        // a machine whose decimal separator is a comma.
                        v1 = new Variable(
                                new MibNode(
                                    Usage.READ_WRITE,
                                    trapInfo.ObjectId,
                                    "OctetString (SIZE (0..255))",
                                    Helper.GetAccess(Sydefen.Definitions.Snmp.Access.readWrite),
                                    Status.current,
                                    "",
                                    trapInfo.Name,
                                    typeof(SimpleType.OctetString),
                                    "",
                                    "defVal",
                                    "",
                                    "",
                                    "",
                                    "",
                                    "",
                                    "DisplayString (SIZE (0..255))"),
                                    ((double)trapInfo.Value).ToString()
                                        );

                        break;
                    case SnmpValueTypes.Int:

                        v1 = new Variable(
                                new MibNode(
                                    Usage.READ_WRITE,
                                    trapInfo.ObjectId,
                                    "OctetString (SIZE (0..255))",
                                    Helper.GetAccess(Sydefen.Definitions.Snmp.Access.readWrite),
                                    Status.current,
                                    "",
                                    trapInfo.Name,
                                    typeof(SimpleType.Integer),
                                    "",
                                    "defVal",
                                    "",
                                    "",
                                    "",
                                    "",
                                    "",
                                    "DisplayString (SIZE (0..255))"),
                                    ((Int32)trapInfo.Value).ToString()
                                        );

                        break;
                    case SnmpValueTypes.String:

                        v1 = new Variable(
                                new MibNode(
                                    Usage.READ_WRITE,
                                    trapInfo.ObjectId,
                                    "OctetString (SIZE (0..255))",
                                    Helper.GetAccess(Sydefen.Definitions.Snmp.Access.readWrite),
                                    Status.current,
                                    "",
                                    trapInfo.Name,
                                    typeof(SimpleType.OctetString),
                                    "",
                                    "defVal",
                                    "",
                                    "",
                                    "",
                                    "",
                                    "",
                                    "DisplayString (SIZE (0..255))"),
                                    (string)trapInfo.Value
                                        );
                        break;
                    case SnmpValueTypes.Uint:

                        v1 = new Variable(
                                new MibNode(
                                    Usage.READ_WRITE,
                                    trapInfo.ObjectId,
                                    "OctetString (SIZE (0..255))",
                                    Helper.GetAccess(Sydefen.Definitions.Snmp.Access.readWrite),
                                    Status.current,
                                    "",
                                    trapInfo.Name,
                                    typeof(SimpleType.UInteger),
                                    "",
                                    "defVal",
                                    "",
                                    "",
                                    "",
                                    "",
                                    "",
                                    "DisplayString (SIZE (0..255))"),
                                    ((UInt32)trapInfo.Value).ToString()
                                        );
                        break;
                    case SnmpValueTypes.Ulong:

                        v1 = new Variable(
                                new MibNode(
                                    Usage.READ_WRITE,
                                    trapInfo.ObjectId,
                                    "OctetString (SIZE (0..255))",
                                    Helper.GetAccess(Sydefen.Definitions.Snmp.Access.readWrite),
                                    Status.current,
                                    "",
                                    trapInfo.Name,
                                    typeof(SimpleType.Counter64),
                                    "",
                                    "defVal",
                                    "",
                                    "",
                                    "",
                                    "",
                                    "",
                                    "DisplayString (SIZE (0..255))"),
                                    ((UInt64)trapInfo.Value).ToString()
                                        );

                        break;

                }

                // A value type not handled above leaves v1 null, so nothing is sent and no debug
                // message is raised.
                if (v1 != null)
                {

                    switch (trapInfo.Version)
                    {

                        case SnmpVersion.Ver1:

                            // For v1 the enterprise is the constructor's EnterpriseOid, and the
                            // channel's V1TrapNumber becomes the specific trap number.
                            var t1 = new Trap1.SpecificTrap(trapInfo.V1TrapNumber, sydefenOid, _SnmpAgent.SysUpTime);
                            t1.Variables.Add(v1);
                            t1.Community = SnmpCommunity;
                            _SnmpAgent.Send(
                                t1,
                            ManagerEndPoint);
                            break;

                        case SnmpVersion.Ver2:

                            // For v2 and v3 the channel's ObjectId is used both as the
                            // notification OID and as the OID of its only variable.
                            var t2 = new Trap2Message(trapInfo.ObjectId, trapInfo.Name, _SnmpAgent.SysUpTime);
                            t2.Variables.Add(v1);
                            t2.Community = SnmpCommunity;
                            _SnmpAgent.Send(t2, ManagerEndPoint);
                            break;

                        case SnmpVersion.Ver3:

                            var t3 = new Trap2Message(trapInfo.ObjectId, trapInfo.Name, _SnmpAgent.SysUpTime);
                            t3.Variables.Add(v1);
                            // The engine ID is parsed again from the stored hex text on every v3
                            // send, so a malformed value fails each send in the same way.
                            t3.Security.EngineId = Security.ParseHexString(VersionAndSecurityInfo.EngineId);
                            // These credentials were just copied from the stored settings above,
                            // so the user matches the one registered with the agent.
                            t3.Security.User = new User(trapInfo.User,
                                                trapInfo.AuthPass,
                                                Helper.GetAuthProtocoll(trapInfo.AuthProt),
                                                trapInfo.PrivPass,
                                                Helper.GetPrivProtocol(trapInfo.PrivProt));
                            t3.Version = Helper.GetVersion(SnmpVersion.Ver3);
                            _SnmpAgent.Send(t3, ManagerEndPoint);
                            break;

                        default:
                            break;

                    }
                }

            }
            catch (Exception ex)
            {
                // Errors are reported as non-verbose debug messages carrying the full exception
                // text.
                SendDebugMessage("Error SendChannelValueTrap(): " + ex.ToString());
            }
        }

        /// <summary>
        /// Raises OnDebug only when there is a subscriber. Messages are non-verbose unless
        /// verboseOnly is passed as true.
        /// </summary>
        void SendDebugMessage(string message, bool verboseOnly = false)
        {
            OnDebug?.Invoke(new DebugEventArgs()
            {
                Message = message,
                VerboseOnly = verboseOnly
            });
        }
    }
}

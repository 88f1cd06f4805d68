/*
 * Sends SNMP traps and informs through SharpSnmpLib's Messenger for v1, v2 and v3 from one fixed
 * configuration. The constructor stores the enterprise OID, project details and version/security
 * settings, and derives the security level flags. Init must then run to set the community and
 * parse the agent and receiver endpoints, because both send methods read those fields. SendTrap
 * handles the standard trap kinds plus a project-information trap, and SendChannelValueTrap sends
 * a single object id and value. Both take the same lock, choose the message form by version, and
 * report failures through OnDebug instead of throwing.
 */
using System;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp
{
    using Sydefen.Definitions.Snmp;
    using Sydefen.Definitions.SnmpAgent;
    using Lextm.SharpSnmpLib.Messaging;
    using Lextm.SharpSnmpLib.Security;
    using System.Collections.Generic;
    using System.Net;
    using Lextm.SharpSnmpLib;

    public class SharpSnmpTrapSenderImplementation : ISnmpTrapSender
    {
        /// <summary>
        /// The only channel for errors and notices; with no subscriber they are dropped.
        /// </summary>
        public event DebugEventReceivedDelegate OnDebug;

        /// <summary>
        /// Supplies the version for every send and, for v3, the user, protocols and pass phrases.
        /// </summary>
        private SnmpVersionAndSecurityInfo VersionAndSecurityInfo;

        private ProjectInfo ProjectInfo;

        private string EnterpriseOid;

        private string Community;
        /// <summary>
        /// Starts as Reportable only. The constructor ORs in Authentication and Privacy, and the v3
        /// paths test those bits to choose providers.
        /// </summary>
        private Levels SecurityLevel = Levels.Reportable;
        /// <summary>
        /// Milliseconds, used both for the v3 engine discovery and for the inform's wait.
        /// </summary>
        private int Timeout = 2000;
        /// <summary>
        /// Null until Init parses the manager address; a failed parse leaves the previous value in
        /// place.
        /// </summary>
        IPEndPoint ReceiverEndpoint;
        /// <summary>
        /// Only its Address is used, as the agent address field of v1 traps.
        /// </summary>
        IPEndPoint AgentEndpoint;

        /// <summary>
        /// Serializes SendTrap and SendChannelValueTrap so that one message, including the v3
        /// discovery round trip, finishes before the next starts.
        /// </summary>
        private object SnmpCommunicationLock = new object();

        public SharpSnmpTrapSenderImplementation(string enterpriseOid, ProjectInfo projectInfo, SnmpVersionAndSecurityInfo versionAndSecurityInfo)
        {
            this.VersionAndSecurityInfo = versionAndSecurityInfo;
            this.EnterpriseOid = enterpriseOid;
            this.ProjectInfo = projectInfo;

            // Example: AuthProt SHA1 with PrivProt None gives Reportable|Authentication, so v3
            // sends are signed but go through a DefaultPrivacyProvider without encryption.
            if (VersionAndSecurityInfo.AuthProt != AuthenticationProtocol.None)
            {
                SecurityLevel |= Levels.Authentication;
            }

            if (VersionAndSecurityInfo.PrivProt != PrivacyProtocol.None)
            {
                SecurityLevel |= Levels.Privacy;
            }
        }

        /// <summary>
        /// Parses both addresses independently, so one bad address does not stop the other from
        /// being set. Each failure appends its message to info with no separator between them.
        /// </summary>
        public bool Init(string agentIp, int agentPort, string managerIp, int managerPort, string community, out string info)
        {
            bool result = false;

            info = "";

            Community = community;

            try
            {
                SnmpCommunicationLock = new object();

                IPAddress ipAddr;

                if (IPAddress.TryParse(agentIp, out ipAddr))
                {
                    AgentEndpoint = new IPEndPoint(ipAddr, agentPort);
                }
                else
                {
                    info += "Error parsing agent ip address <" + agentIp + ">";
                }

                if (IPAddress.TryParse(managerIp, out ipAddr))
                {
                    ReceiverEndpoint = new IPEndPoint(ipAddr, managerPort);
                }
                else
                {
                    info += "Error parsing receiver ip address <" + managerIp + ">";
                }
            }
            catch (Exception exc)
            {
                // Exceptions become text in info instead of propagating to the caller.
                info += exc.Message;
            }

            return result;
        }

        public void Close()
        {
        }

        /// <summary>
        /// The four standard trap kinds are sent only as v1 traps; under v2 or v3 they emit a debug
        /// message and send nothing. Only EnterpriseSpecific covers all three versions.
        /// </summary>
        public void SendTrap(TrapTypes type)
        {
            lock (SnmpCommunicationLock)
            {
                try
                {
                    switch (type)
                    {
                        // The v1 calls in these cases dereference AgentEndpoint without a null
                        // check. If Init never parsed the agent address, the exception lands in
                        // the catch below and goes out through OnDebug.
                        case TrapTypes.ColdStart:
                            switch (VersionAndSecurityInfo.Version)
                            {
                                case SnmpVersion.Ver1:
                                    // Each TrapTypes case sends the GenericCode of its own name,
                                    // e.g. ColdStart sends ColdStart. Receivers see the generic
                                    // code.
                                    Messenger.SendTrapV1(ReceiverEndpoint, AgentEndpoint.Address, new OctetString(Community),
                                        new ObjectIdentifier(EnterpriseOid),
                                        GenericCode.ColdStart, 0, 0, new List<Variable>() { });
                                    break;
                                case SnmpVersion.Ver2:
                                case SnmpVersion.Ver3:
                                default:
                                    SendDebugMessage("cold start not supported for version 2/3");
                                    break;
                            }

                            break;
                        case TrapTypes.WarmStart:
                            switch (VersionAndSecurityInfo.Version)
                            {
                                case SnmpVersion.Ver1:
                                    Messenger.SendTrapV1(ReceiverEndpoint, AgentEndpoint.Address, new OctetString(Community),
                                        new ObjectIdentifier(EnterpriseOid),
                                        GenericCode.WarmStart, 0, 0, new List<Variable>() { });
                                    break;
                                case SnmpVersion.Ver2:
                                case SnmpVersion.Ver3:
                                default:
                                    SendDebugMessage("cold start not supported for version 2/3");
                                    break;
                            }

                            break;

                        case TrapTypes.LinkDown:
                            switch (VersionAndSecurityInfo.Version)
                            {
                                case SnmpVersion.Ver1:
                                    Messenger.SendTrapV1(ReceiverEndpoint, AgentEndpoint.Address, new OctetString(Community),
                                        new ObjectIdentifier(EnterpriseOid),
                                        GenericCode.LinkDown, 0, 0, new List<Variable>() { });
                                    break;
                                case SnmpVersion.Ver2:
                                case SnmpVersion.Ver3:
                                default:
                                    SendDebugMessage("cold start not supported for version 2/3");
                                    break;
                            }

                            break;
                        case TrapTypes.AuthenticationFailure:
                            switch (VersionAndSecurityInfo.Version)
                            {
                                case SnmpVersion.Ver1:
                                    Messenger.SendTrapV1(ReceiverEndpoint, AgentEndpoint.Address, new OctetString(Community),
                                        new ObjectIdentifier(EnterpriseOid),
                                        GenericCode.AuthenticationFailure, 0, 0, new List<Variable>() { });
                                    break;
                                case SnmpVersion.Ver2:
                                case SnmpVersion.Ver3:
                                default:
                                    SendDebugMessage("cold start not supported for version 2/3");
                                    break;
                            }

                            break;
                        case TrapTypes.EnterpriseSpecific:

                            #region sydefen project info variables to send with agent started trap

                            // Payload of the enterprise-specific trap: three text values built
                            // from ProjectInfo plus an uptime string. The uptime is
                            // Environment.TickCount formatted as a TimeSpan and sent as an
                            // OctetString; for example, 90061000 ms becomes "1.01:01:01".
                            var variables = new List<Variable>()
                        {
                            new Variable(new ObjectIdentifier("1.3.6.1.4.1.44301.1.0"),
                                new OctetString("VellaFen GmbH - Sydefen SCADA v" + ProjectInfo.Version)),
                            new Variable(new ObjectIdentifier("1.3.6.1.4.1.44301.1.1"), new OctetString("Solution = " + ProjectInfo.Solution)),
                            new Variable(new ObjectIdentifier("1.3.6.1.4.1.44301.1.2"), new OctetString("Project = " + ProjectInfo.Project)),
                            new Variable(new ObjectIdentifier(MiscValues.OidSysUpTime),
                                new OctetString($"{TimeSpan.FromMilliseconds(Environment.TickCount)}")),
                        };

                            #endregion

                            switch (VersionAndSecurityInfo.Version)
                            {
                                case SnmpVersion.Ver1:
                                    {
                                        // Specific trap code 1 for the v1 form; the timestamp
                                        // argument is 0.
                                        int trapNumber = 1;

                                        // Sends nothing, and reports nothing, if Init left either
                                        // endpoint null.
                                        if (ReceiverEndpoint != null && AgentEndpoint != null)
                                            Messenger.SendTrapV1(ReceiverEndpoint, AgentEndpoint.Address, new OctetString(Community),
                                                  new ObjectIdentifier(EnterpriseOid),
                                                  GenericCode.EnterpriseSpecific, trapNumber, 0, variables);
                                        break;
                                    }
                                case SnmpVersion.Ver2:
                                    {
                                        // Request id and timestamp are both 0. The agent endpoint
                                        // is not needed for v2.
                                        if (ReceiverEndpoint != null)
                                            Messenger.SendTrapV2(0, VersionCode.V2, ReceiverEndpoint, new OctetString(Community),
                                                            new ObjectIdentifier(EnterpriseOid), 0, variables);
                                        break;
                                    }

                                case SnmpVersion.Ver3:

                                    // Leaving through return also exits the lock block, so the
                                    // lock is released without anything being sent.
                                    if (string.IsNullOrEmpty(VersionAndSecurityInfo.User))
                                    {
                                        SendDebugMessage("User name need to be specified for v3.");
                                        return;
                                    }

                                    // When the Authentication bit is clear, the library's default
                                    // no-auth provider is used instead of a keyed one.
                                    var authProvider = (SecurityLevel & Levels.Authentication) == Levels.Authentication
                                        ? Helper.GetAuthenticationProviderByName(VersionAndSecurityInfo.AuthProt,  VersionAndSecurityInfo.AuthPass)
                                        : DefaultAuthenticationProvider.Instance;

                                    // When the Privacy bit is set, the cipher comes from
                                    // CreatePrivacyProvider, which can return null. Otherwise the
                                    // auth provider is wrapped without encryption.
                                    IPrivacyProvider privProvider = (SecurityLevel & Levels.Privacy) == Levels.Privacy
                                        ? CreatePrivacyProvider(VersionAndSecurityInfo, authProvider)
                                        : (IPrivacyProvider)new DefaultPrivacyProvider(authProvider);

                                    if (privProvider == null)
                                    {
                                        SendDebugMessage("DES (ECB) is not supported by .NET Core.");
                                        return;
                                    }

                                    // For working with SNMPv3 traps we need an Engine ID
                                    // For this reason we send an empty get request to the manager in order to discover it
                                    var discovery = Messenger.GetNextDiscovery(SnmpType.GetRequestPdu);
                                    // The returned report is handed to SendInform below together
                                    // with the chosen privacy provider.
                                    var report = discovery.GetResponse(Timeout, ReceiverEndpoint);

                                    // This is always empty here, so the context name sent is an
                                    // empty string.
                                    string enterpriseString = string.Empty;
                                    // The community string set in Init is what goes into the
                                    // inform; VersionAndSecurityInfo.User is only checked for
                                    // emptiness above. Being an inform, the call waits up to
                                    // Timeout for the manager's answer.
                                    if (ReceiverEndpoint != null)
                                        Messenger.SendInform(0, VersionCode.V3, ReceiverEndpoint, new OctetString(Community), 
                                            new OctetString(string.IsNullOrWhiteSpace(enterpriseString) ? string.Empty: enterpriseString), new ObjectIdentifier(EnterpriseOid), 0, variables, Timeout, 
                                            privProvider, report);

                                    break;
                                default:
                                    break;
                            }
                            break;
                    }
                }
                catch (Exception e)
                {
                    // The error text names the configured version and the trap type, and includes
                    // the full exception with its stack trace.
                    this.OnDebug?.Invoke(new DebugEventArgs()
                    {
                        Message =
                                $"SnmpTrapAgent - Trap Error: Version = {VersionAndSecurityInfo.Version.ToString()}; trap = {type.ToString()}{Environment.NewLine}{e.ToString()}"
                    });
                }
            }
        }

        /// <summary>
        /// Sends one object id and value as a trap or inform. It writes the configured version and,
        /// for v3, the credentials back into the caller's trapInfo, so the caller's object changes,
        /// and any version or security values the caller set are overwritten.
        /// </summary>
        public void SendChannelValueTrap(SnmpTrapInfo trapInfo)
        {
            lock (SnmpCommunicationLock)
            {
                try
                {
                    var enterpriseOid = EnterpriseOid;

                    trapInfo.Version = VersionAndSecurityInfo.Version;

                    if (VersionAndSecurityInfo.Version == SnmpVersion.Ver3)
                    {
                        trapInfo.User = VersionAndSecurityInfo.User;
                        trapInfo.AuthPass = VersionAndSecurityInfo.AuthPass;
                        trapInfo.AuthProt = VersionAndSecurityInfo.AuthProt;
                        trapInfo.PrivPass = VersionAndSecurityInfo.PrivPass;
                        trapInfo.PrivProt = VersionAndSecurityInfo.PrivProt;
                    }

                    // The value becomes text through string interpolation, so a null value goes
                    // out as an empty string.
                    var variables = new List<Variable>() { new Variable(new ObjectIdentifier(trapInfo.ObjectId), new OctetString($"{trapInfo.Value}")) };

                    // trapInfo.Version was just overwritten, so this switches on the configured
                    // version. Any other value sends nothing.
                    switch (trapInfo.Version)
                    {
                        case SnmpVersion.Ver1:
                            // The specific code comes from trapInfo.V1TrapNumber instead of the
                            // fixed 1 used by SendTrap. Neither endpoint is null-checked here; any
                            // exception goes to the catch below.
                            Messenger.SendTrapV1(ReceiverEndpoint, AgentEndpoint.Address, new OctetString(Community),
                                new ObjectIdentifier(enterpriseOid),
                                GenericCode.EnterpriseSpecific, trapInfo.V1TrapNumber, 0, variables);
                            break;
                        case SnmpVersion.Ver2:
                            Messenger.SendTrapV2(0, VersionCode.V2, ReceiverEndpoint, new OctetString(Community),
                                new ObjectIdentifier(enterpriseOid), 0, variables);
                            break;
                        case SnmpVersion.Ver3:
                            // Provider selection works as in SendTrap: the flag bits decide
                            // between keyed providers and library defaults.
                            var authProvider = (SecurityLevel & Levels.Authentication) == Levels.Authentication
                                ? Helper.GetAuthenticationProviderByName(VersionAndSecurityInfo.AuthProt, VersionAndSecurityInfo.AuthPass)
                                : DefaultAuthenticationProvider.Instance;


                            IPrivacyProvider privProvider = (SecurityLevel & Levels.Privacy) == Levels.Privacy
                                ? CreatePrivacyProvider(VersionAndSecurityInfo, authProvider)
                                : (IPrivacyProvider)new DefaultPrivacyProvider(authProvider);

                            if (privProvider == null)
                            {
                                SendDebugMessage("DES (ECB) is not supported by .NET Core.");
                                return;
                            }

                            // For working with SNMPv3 traps we need an Engine ID
                            // For this reason we send an empty get request to the manager in order to discover it
                            var discovery = Messenger.GetNextDiscovery(SnmpType.GetRequestPdu);

                            var report = discovery.GetResponse(Timeout, ReceiverEndpoint);

                            string enterpriseString = string.Empty;
                            Messenger.SendInform(0, VersionCode.V3, ReceiverEndpoint, new OctetString(Community), 
                                new OctetString(string.IsNullOrWhiteSpace(enterpriseString) ? string.Empty: enterpriseString), 
                                new ObjectIdentifier(enterpriseOid), 0, variables, Timeout, privProvider, report);

                            break;
                    }
                }
                catch (Exception exc)
                {
                    // Unlike SendTrap, this message carries only the exception text and not the
                    // version.
                    SendDebugMessage($"Error SendChannelValueTrap(): {exc.ToString()}");
                }
            }
        }

        /// <summary>
        /// VerboseOnly lets subscribers filter messages; every call in this class uses the default
        /// false.
        /// </summary>
        private void SendDebugMessage(string message, bool verboseOnly = false)
        {
            OnDebug?.Invoke(new DebugEventArgs() { Message = message, VerboseOnly = verboseOnly });
        }

        /// <summary>
        /// Called only when the Privacy flag is set, here and by the manager. DES and any unmapped
        /// protocol fall to the last case and give null where DES is unsupported.
        /// </summary>
        internal static IPrivacyProvider CreatePrivacyProvider(SnmpVersionAndSecurityInfo VersionAndSecurityInfo, IAuthenticationProvider authProvider)
        {
            // Wraps the pass phrase once for whichever case matches. Nothing here checks the
            // version or whether authProvider is null. Example: PrivProt AES256 with a SHA512
            // provider returns an AES256PrivacyProvider built from both.
            var privPass = new OctetString(VersionAndSecurityInfo.PrivPass);
            switch (VersionAndSecurityInfo.PrivProt)
            {
                case PrivacyProtocol._3DES:
                    return new TripleDESPrivacyProvider(privPass, authProvider);
                case PrivacyProtocol.AES128:
                    return new AESPrivacyProvider(privPass, authProvider);
                case PrivacyProtocol.AES192:
                    return new AES192PrivacyProvider(privPass, authProvider);
                case PrivacyProtocol.AES256:
                    return new AES256PrivacyProvider(privPass, authProvider);
                case PrivacyProtocol.DES:
                default:
                    // This null result is what the callers' privProvider == null check turns into
                    // the DES debug message.
                    return DESPrivacyProvider.IsSupported ? new DESPrivacyProvider(privPass, authProvider) : null;
            }
        }
    }
}

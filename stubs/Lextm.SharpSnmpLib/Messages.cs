// Stand-in for SharpSnmpLib (Lextm.SharpSnmpLib.Messaging): SNMP messages. v1/v2c: version, community, PDU.
// v3 (RFC 3412/3414): version, header (message id, max size, flags, security model 3), USM security parameters
// (engine id, boots, time, user, authentication and privacy parameters) and the scoped PDU, encrypted when the
// user's privacy provider says so and authenticated by an HMAC over the whole message.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Lextm.SharpSnmpLib.Security;

namespace Lextm.SharpSnmpLib.Messaging
{
    /// <summary>v3 message header.</summary>
    public sealed class Header
    {
        public Header(int messageId, int maxSize, Levels securityLevel)
        {
            MessageId = messageId;
            MaxSize = maxSize;
            SecurityLevel = securityLevel;
        }

        public int MessageId { get; private set; }
        public int MaxSize { get; private set; }
        public Levels SecurityLevel { get; private set; }
    }

    /// <summary>USM security parameters; for v1/v2c the user name holds the community.</summary>
    public sealed class SecurityParameters
    {
        public SecurityParameters(OctetString engineId, int engineBoots, int engineTime, OctetString userName, byte[] authenticationParameters, byte[] privacyParameters)
        {
            EngineId = engineId ?? OctetString.Empty;
            EngineBoots = engineBoots;
            EngineTime = engineTime;
            UserName = userName ?? OctetString.Empty;
            AuthenticationParameters = authenticationParameters ?? new byte[0];
            PrivacyParameters = privacyParameters ?? new byte[0];
        }

        public OctetString EngineId { get; private set; }
        public int EngineBoots { get; private set; }
        public int EngineTime { get; private set; }
        public OctetString UserName { get; private set; }
        public byte[] AuthenticationParameters { get; internal set; }
        public byte[] PrivacyParameters { get; internal set; }

        internal Sequence ToSequence()
        {
            return new Sequence(new ISnmpData[] { EngineId, new Integer32(EngineBoots), new Integer32(EngineTime), UserName,
                new OctetString(AuthenticationParameters), new OctetString(PrivacyParameters) });
        }
    }

    /// <summary>Context engine id, context name and PDU of a v3 message.</summary>
    public sealed class Scope
    {
        public Scope(OctetString contextEngineId, OctetString contextName, ISnmpPdu pdu)
        {
            ContextEngineId = contextEngineId ?? OctetString.Empty;
            ContextName = contextName ?? OctetString.Empty;
            Pdu = pdu;
        }

        public OctetString ContextEngineId { get; private set; }
        public OctetString ContextName { get; private set; }
        public ISnmpPdu Pdu { get; private set; }

        internal Sequence ToSequence() { return new Sequence(new ISnmpData[] { ContextEngineId, ContextName, Pdu }); }
    }

    public interface ISnmpMessage
    {
        VersionCode Version { get; }
        Header Header { get; }
        SecurityParameters Parameters { get; }
        Scope Scope { get; }
        IPrivacyProvider Privacy { get; }
        byte[] ToBytes();
    }

    /// <summary>What all messages share: encoding and decoding of the three versions.</summary>
    public abstract class MessageBase : ISnmpMessage
    {
        internal static readonly byte[] NoBytes = new byte[0];

        /// <summary>v1/v2c message.</summary>
        protected MessageBase(VersionCode version, OctetString community, ISnmpPdu pdu)
        {
            Version = version;
            Header = new Header(0, Messenger.MaxMessageSize, Levels.None);
            Parameters = new SecurityParameters(null, 0, 0, community, null, null);
            Scope = new Scope(null, null, pdu);
            Privacy = DefaultPrivacyProvider.DefaultPair;
        }

        /// <summary>v3 message; engine id, boots and time are taken from the discovery report (or an earlier reply).</summary>
        protected MessageBase(int messageId, OctetString userName, OctetString contextName, ISnmpPdu pdu, IPrivacyProvider privacy,
            int maxMessageSize, ISnmpMessage report, bool reportable)
        {
            privacy = privacy ?? DefaultPrivacyProvider.DefaultPair;
            Version = VersionCode.V3;
            Levels level = reportable ? Levels.Reportable : Levels.None;
            if (!(privacy.AuthenticationProvider is DefaultAuthenticationProvider)) level |= Levels.Authentication;
            if (privacy.IsPrivate) level |= Levels.Privacy;
            Header = new Header(messageId, maxMessageSize, level);
            OctetString engineId = report == null ? OctetString.Empty : report.Parameters.EngineId;
            Parameters = new SecurityParameters(engineId, report == null ? 0 : report.Parameters.EngineBoots,
                report == null ? 0 : report.Parameters.EngineTime, userName, null, null);
            Scope = new Scope(report == null ? OctetString.Empty : (report.Scope.ContextEngineId.GetRaw().Length > 0 ? report.Scope.ContextEngineId : engineId), contextName, pdu);
            Privacy = privacy;
        }

        /// <summary>A decoded message.</summary>
        internal MessageBase(VersionCode version, Header header, SecurityParameters parameters, Scope scope, IPrivacyProvider privacy)
        {
            Version = version;
            Header = header;
            Parameters = parameters;
            Scope = scope;
            Privacy = privacy ?? DefaultPrivacyProvider.DefaultPair;
        }

        public VersionCode Version { get; private set; }
        public Header Header { get; private set; }
        public SecurityParameters Parameters { get; private set; }
        public Scope Scope { get; private set; }
        public IPrivacyProvider Privacy { get; private set; }

        public byte[] ToBytes()
        {
            if (Version != VersionCode.V3)
                return Ber.Encode(new Sequence(new ISnmpData[] { new Integer32((int)Version), Parameters.UserName, Scope.Pdu }));

            byte[] engineId = Parameters.EngineId.GetRaw();
            ISnmpData scope = Scope.ToSequence();
            if ((Header.SecurityLevel & Levels.Privacy) != 0)
            {
                byte[] privacyParameters;
                byte[] encrypted = Privacy.Encrypt(Ber.Encode(scope), engineId, Parameters.EngineBoots, Parameters.EngineTime, out privacyParameters);
                Parameters.PrivacyParameters = privacyParameters;
                scope = new OctetString(encrypted);
            }
            bool authenticate = (Header.SecurityLevel & Levels.Authentication) != 0;
            int digestLength = Privacy.AuthenticationProvider.DigestLength;
            Parameters.AuthenticationParameters = authenticate ? new byte[digestLength] : NoBytes;
            byte[] message = Encode(scope);
            if (authenticate)
            {
                byte[] digest = Privacy.AuthenticationProvider.ComputeHash(message, engineId);
                int at = IndexOfZeroDigest(message, digestLength);
                Array.Copy(digest, 0, message, at, digestLength);
                Parameters.AuthenticationParameters = digest;
            }
            return message;
        }

        private byte[] Encode(ISnmpData scope)
        {
            var header = new Sequence(new ISnmpData[] { new Integer32(Header.MessageId), new Integer32(Header.MaxSize),
                new OctetString(new[] { (byte)Header.SecurityLevel }), new Integer32(3) });
            return Ber.Encode(new Sequence(new ISnmpData[] { new Integer32(3), header, new OctetString(Ber.Encode(Parameters.ToSequence())), scope }));
        }

        /// <summary>Position of the zeroed authentication parameters: the OCTET STRING of that length inside the
        /// security parameters (the first such run after the engine id, boots, time and user name).</summary>
        internal static int IndexOfZeroDigest(byte[] message, int digestLength)
        {
            for (int i = 0; i + 2 + digestLength <= message.Length; i++)
            {
                if (message[i] != 0x04 || message[i + 1] != digestLength) continue;
                bool zero = true;
                for (int j = 0; j < digestLength && zero; j++) zero = message[i + 2 + j] == 0;
                if (zero) return i + 2;
            }
            throw new SnmpException("Authentication parameters not found in the message.");
        }
    }

    public sealed class GetRequestMessage : MessageBase
    {
        public GetRequestMessage(int requestId, VersionCode version, OctetString community, IList<Variable> variables)
            : base(version, community, new SnmpPdu(SnmpType.GetRequestPdu, requestId, 0, 0, variables)) { }

        public GetRequestMessage(VersionCode version, int messageId, int requestId, OctetString userName, OctetString contextName,
            IList<Variable> variables, IPrivacyProvider privacy, int maxMessageSize, ISnmpMessage report)
            : base(messageId, userName, contextName, new SnmpPdu(SnmpType.GetRequestPdu, requestId, 0, 0, variables), privacy, maxMessageSize, report, true) { }

        internal GetRequestMessage(VersionCode v, Header h, SecurityParameters p, Scope s, IPrivacyProvider pr) : base(v, h, p, s, pr) { }
    }

    public sealed class GetNextRequestMessage : MessageBase
    {
        public GetNextRequestMessage(int requestId, VersionCode version, OctetString community, IList<Variable> variables)
            : base(version, community, new SnmpPdu(SnmpType.GetNextRequestPdu, requestId, 0, 0, variables)) { }

        internal GetNextRequestMessage(VersionCode v, Header h, SecurityParameters p, Scope s, IPrivacyProvider pr) : base(v, h, p, s, pr) { }
    }

    public sealed class GetBulkRequestMessage : MessageBase
    {
        public GetBulkRequestMessage(int requestId, VersionCode version, OctetString community, int nonRepeaters, int maxRepetitions, IList<Variable> variables)
            : base(version, community, new SnmpPdu(SnmpType.GetBulkRequestPdu, requestId, nonRepeaters, maxRepetitions, variables)) { }

        internal GetBulkRequestMessage(VersionCode v, Header h, SecurityParameters p, Scope s, IPrivacyProvider pr) : base(v, h, p, s, pr) { }
    }

    public sealed class SetRequestMessage : MessageBase
    {
        public SetRequestMessage(int requestId, VersionCode version, OctetString community, IList<Variable> variables)
            : base(version, community, new SnmpPdu(SnmpType.SetRequestPdu, requestId, 0, 0, variables)) { }

        public SetRequestMessage(VersionCode version, int messageId, int requestId, OctetString userName, OctetString contextName,
            IList<Variable> variables, IPrivacyProvider privacy, int maxMessageSize, ISnmpMessage report)
            : base(messageId, userName, contextName, new SnmpPdu(SnmpType.SetRequestPdu, requestId, 0, 0, variables), privacy, maxMessageSize, report, true) { }

        internal SetRequestMessage(VersionCode v, Header h, SecurityParameters p, Scope s, IPrivacyProvider pr) : base(v, h, p, s, pr) { }
    }

    public sealed class ResponseMessage : MessageBase
    {
        /// <summary>v1/v2c response.</summary>
        public ResponseMessage(int requestId, VersionCode version, OctetString community, ErrorCode error, int index, IList<Variable> variables)
            : base(version, community, new SnmpPdu(SnmpType.ResponsePdu, requestId, (int)error, index, variables)) { }

        internal ResponseMessage(VersionCode v, Header h, SecurityParameters p, Scope s, IPrivacyProvider pr) : base(v, h, p, s, pr) { }
    }

    public sealed class ReportMessage : MessageBase
    {
        internal ReportMessage(VersionCode v, Header h, SecurityParameters p, Scope s, IPrivacyProvider pr) : base(v, h, p, s, pr) { }
    }

    public sealed class TrapV1Message : MessageBase
    {
        public TrapV1Message(VersionCode version, IPAddress agent, OctetString community, ObjectIdentifier enterprise, GenericCode generic,
            int specific, uint time, IList<Variable> variables)
            : base(version, community, new TrapV1Pdu(enterprise, agent, generic, specific, time, variables)) { }

        internal TrapV1Message(VersionCode v, Header h, SecurityParameters p, Scope s, IPrivacyProvider pr) : base(v, h, p, s, pr) { }

        private TrapV1Pdu Trap { get { return (TrapV1Pdu)Scope.Pdu; } }
        public ObjectIdentifier Enterprise { get { return Trap.Enterprise; } }
        public IPAddress AgentAddress { get { return Trap.AgentAddress; } }
        public GenericCode Generic { get { return Trap.Generic; } }
        public int Specific { get { return Trap.Specific; } }
        public uint TimeStamp { get { return Trap.TimeStamp; } }
    }

    /// <summary>Trap and inform PDUs start with sysUpTime.0 and snmpTrapOID.0 (RFC 3416 4.2.6/4.2.7).</summary>
    internal static class Notification
    {
        public static readonly ObjectIdentifier SysUpTime = new ObjectIdentifier("1.3.6.1.2.1.1.3.0");
        public static readonly ObjectIdentifier TrapOid = new ObjectIdentifier("1.3.6.1.6.3.1.1.4.1.0");

        public static IList<Variable> Bindings(ObjectIdentifier enterprise, uint time, IList<Variable> variables)
        {
            var list = new List<Variable> { new Variable(SysUpTime, new TimeTicks(time)), new Variable(TrapOid, enterprise) };
            if (variables != null) list.AddRange(variables);
            return list;
        }

        public static ObjectIdentifier Enterprise(ISnmpPdu pdu)
        {
            Variable v = pdu.Variables.FirstOrDefault(x => x.Id == TrapOid);
            return v == null ? null : v.Data as ObjectIdentifier;
        }

        public static IList<Variable> Payload(ISnmpPdu pdu)
        {
            return pdu.Variables.Where(x => x.Id != SysUpTime && x.Id != TrapOid).ToList();
        }
    }

    public sealed class TrapV2Message : MessageBase
    {
        public TrapV2Message(int requestId, VersionCode version, OctetString community, ObjectIdentifier enterprise, uint time, IList<Variable> variables)
            : base(version, community, new SnmpPdu(SnmpType.TrapV2Pdu, requestId, 0, 0, Notification.Bindings(enterprise, time, variables))) { }

        internal TrapV2Message(VersionCode v, Header h, SecurityParameters p, Scope s, IPrivacyProvider pr) : base(v, h, p, s, pr) { }

        /// <summary>The trap's identifier (the value of snmpTrapOID.0).</summary>
        public ObjectIdentifier Enterprise { get { return Notification.Enterprise(Scope.Pdu); } }
    }

    public sealed class InformRequestMessage : MessageBase
    {
        public InformRequestMessage(int requestId, VersionCode version, OctetString community, ObjectIdentifier enterprise, uint time, IList<Variable> variables)
            : base(version, community, new SnmpPdu(SnmpType.InformRequestPdu, requestId, 0, 0, Notification.Bindings(enterprise, time, variables))) { }

        public InformRequestMessage(VersionCode version, int messageId, int requestId, OctetString userName, OctetString contextName, ObjectIdentifier enterprise,
            uint time, IList<Variable> variables, IPrivacyProvider privacy, int maxMessageSize, ISnmpMessage report)
            : base(messageId, userName, contextName, new SnmpPdu(SnmpType.InformRequestPdu, requestId, 0, 0, Notification.Bindings(enterprise, time, variables)),
                  privacy, maxMessageSize, report, true) { }

        internal InformRequestMessage(VersionCode v, Header h, SecurityParameters p, Scope s, IPrivacyProvider pr) : base(v, h, p, s, pr) { }

        public ObjectIdentifier Enterprise { get { return Notification.Enterprise(Scope.Pdu); } }
    }

    /// <summary>Decodes received datagrams into messages.</summary>
    public static class MessageFactory
    {
        /// <summary>Decodes one datagram; a v3 message is decrypted and checked with the security of its user in
        /// <paramref name="registry"/> (an unknown user or a wrong digest is an error).</summary>
        public static IList<ISnmpMessage> ParseMessages(byte[] buffer, UserRegistry registry)
        {
            return new List<ISnmpMessage> { ParseMessage(buffer, registry) };
        }

        internal static ISnmpMessage ParseMessage(byte[] buffer, UserRegistry registry)
        {
            var message = (Sequence)DataFactory.CreateSnmpData(buffer);
            var version = (VersionCode)((Integer32)message[0]).ToInt32();
            if (version != VersionCode.V3)
            {
                var community = (OctetString)message[1];
                var pdu = (ISnmpPdu)message[2];
                return Create(version, new Header(0, Messenger.MaxMessageSize, Levels.None), new SecurityParameters(null, 0, 0, community, null, null),
                    new Scope(null, null, pdu), DefaultPrivacyProvider.DefaultPair);
            }

            var headerSeq = (Sequence)message[1];
            var flags = (Levels)((OctetString)headerSeq[2]).GetRaw().FirstOrDefault();
            var header = new Header(((Integer32)headerSeq[0]).ToInt32(), ((Integer32)headerSeq[1]).ToInt32(), flags);
            var usm = (Sequence)DataFactory.CreateSnmpData(((OctetString)message[2]).GetRaw());
            var parameters = new SecurityParameters((OctetString)usm[0], ((Integer32)usm[1]).ToInt32(), ((Integer32)usm[2]).ToInt32(),
                (OctetString)usm[3], ((OctetString)usm[4]).GetRaw(), ((OctetString)usm[5]).GetRaw());

            IPrivacyProvider privacy = DefaultPrivacyProvider.DefaultPair;
            if ((flags & (Levels.Authentication | Levels.Privacy)) != 0)
            {
                privacy = registry == null ? null : registry.Find(parameters.UserName);
                if (privacy == null)
                    throw new SnmpException("Unknown SNMPv3 user '" + parameters.UserName + "'.");
            }
            if ((flags & Levels.Authentication) != 0)
            {
                byte[] digest = parameters.AuthenticationParameters;
                var copy = (byte[])buffer.Clone();
                int at = IndexOf(copy, digest);
                Array.Clear(copy, at, digest.Length);
                byte[] expected = privacy.AuthenticationProvider.ComputeHash(copy, parameters.EngineId.GetRaw());
                if (!expected.SequenceEqual(digest))
                    throw new SnmpException("SNMPv3 authentication failed for user '" + parameters.UserName + "'.");
            }
            Sequence scopeSeq;
            if ((flags & Levels.Privacy) != 0)
            {
                byte[] plain = privacy.Decrypt(((OctetString)message[3]).GetRaw(), parameters.EngineId.GetRaw(), parameters.EngineBoots,
                    parameters.EngineTime, parameters.PrivacyParameters);
                // Decrypted data may carry padding after the scoped PDU: read just the first element.
                scopeSeq = (Sequence)DataFactory.CreateSnmpData(new MemoryStream(plain));
            }
            else
                scopeSeq = (Sequence)message[3];
            var scope = new Scope((OctetString)scopeSeq[0], (OctetString)scopeSeq[1], (ISnmpPdu)scopeSeq[2]);
            return Create(version, header, parameters, scope, privacy);
        }

        private static int IndexOf(byte[] buffer, byte[] digest)
        {
            for (int i = 0; i + 2 + digest.Length <= buffer.Length; i++)
            {
                if (buffer[i] != 0x04 || buffer[i + 1] != digest.Length) continue;
                bool same = true;
                for (int j = 0; j < digest.Length && same; j++) same = buffer[i + 2 + j] == digest[j];
                if (same) return i + 2;
            }
            throw new SnmpException("Authentication parameters not found in the message.");
        }

        private static ISnmpMessage Create(VersionCode v, Header h, SecurityParameters p, Scope s, IPrivacyProvider pr)
        {
            switch (s.Pdu.TypeCode)
            {
                case SnmpType.GetRequestPdu: return new GetRequestMessage(v, h, p, s, pr);
                case SnmpType.GetNextRequestPdu: return new GetNextRequestMessage(v, h, p, s, pr);
                case SnmpType.GetBulkRequestPdu: return new GetBulkRequestMessage(v, h, p, s, pr);
                case SnmpType.SetRequestPdu: return new SetRequestMessage(v, h, p, s, pr);
                case SnmpType.ResponsePdu: return new ResponseMessage(v, h, p, s, pr);
                case SnmpType.ReportPdu: return new ReportMessage(v, h, p, s, pr);
                case SnmpType.TrapV1Pdu: return new TrapV1Message(v, h, p, s, pr);
                case SnmpType.TrapV2Pdu: return new TrapV2Message(v, h, p, s, pr);
                case SnmpType.InformRequestPdu: return new InformRequestMessage(v, h, p, s, pr);
                default: throw new SnmpException("Unknown PDU type " + s.Pdu.TypeCode);
            }
        }
    }
}

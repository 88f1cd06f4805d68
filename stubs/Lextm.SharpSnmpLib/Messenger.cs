// Stand-in for SharpSnmpLib (Lextm.SharpSnmpLib.Messaging): sending SNMP messages over UDP and waiting for their
// answers: get/set, v1 and v2 traps, informs, and the v3 engine discovery (RFC 3414 4: a request without engine id
// that the agent answers with a report carrying its engine id, boots and time).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Lextm.SharpSnmpLib.Security;

namespace Lextm.SharpSnmpLib.Messaging
{
    /// <summary>An agent answered with an error status.</summary>
    public class ErrorException : Exception
    {
        private ErrorException(string message) : base(message) { }

        public IPAddress Agent { get; private set; }
        public ISnmpMessage Body { get; private set; }

        public static ErrorException Create(string message, IPAddress agent, ISnmpMessage body)
        {
            string detail = body == null ? "" : " (error status " + body.Pdu().ErrorStatus.ToErrorCode() + ", index " + body.Pdu().ErrorIndex + ")";
            return new ErrorException(message + detail) { Agent = agent, Body = body };
        }
    }

    public static class SnmpMessageExtension
    {
        public static ISnmpPdu Pdu(this ISnmpMessage message) { return message.Scope.Pdu; }

        public static int RequestId(this ISnmpMessage message) { return message.Scope.Pdu.RequestId.ToInt32(); }

        public static int MessageId(this ISnmpMessage message) { return message.Header.MessageId; }

        /// <summary>The variable bindings; for traps and informs without sysUpTime.0 and snmpTrapOID.0.</summary>
        public static IList<Variable> Variables(this ISnmpMessage message)
        {
            SnmpType type = message.Scope.Pdu.TypeCode;
            if (type == SnmpType.TrapV2Pdu || type == SnmpType.InformRequestPdu)
                return Notification.Payload(message.Scope.Pdu);
            return message.Scope.Pdu.Variables;
        }

        /// <summary>Sends the message without waiting for an answer.</summary>
        public static void Send(this ISnmpMessage message, EndPoint receiver)
        {
            byte[] bytes = message.ToBytes();
            using (var udp = new UdpClient(receiver.AddressFamily))
                udp.Send(bytes, bytes.Length, (IPEndPoint)receiver);
        }

        /// <summary>Sends the message and waits for the answer with the same message id (v3) or request id.</summary>
        public static ISnmpMessage GetResponse(this ISnmpMessage request, int timeout, IPEndPoint receiver)
        {
            var registry = new UserRegistry();
            if (request.Version == VersionCode.V3)
                registry.Add(request.Parameters.UserName, request.Privacy);
            byte[] bytes = request.ToBytes();
            using (var udp = new UdpClient(receiver.AddressFamily))
            {
                udp.Send(bytes, bytes.Length, receiver);
                DateTime end = DateTime.UtcNow.AddMilliseconds(timeout);
                while (true)
                {
                    int left = (int)(end - DateTime.UtcNow).TotalMilliseconds;
                    if (left <= 0)
                        throw new System.TimeoutException("No answer from " + receiver + " within " + timeout + " ms.");
                    udp.Client.ReceiveTimeout = left;
                    IPEndPoint from = null;
                    byte[] reply;
                    try
                    {
                        reply = udp.Receive(ref from);
                    }
                    catch (SocketException e)
                    {
                        if (e.SocketErrorCode == SocketError.TimedOut)
                            throw new System.TimeoutException("No answer from " + receiver + " within " + timeout + " ms.");
                        throw;
                    }
                    ISnmpMessage response = MessageFactory.ParseMessage(reply, registry);
                    bool match = request.Version == VersionCode.V3
                        ? response.Header.MessageId == request.Header.MessageId
                        : response.RequestId() == request.RequestId();
                    if (match)
                        return response;
                }
            }
        }
    }

    /// <summary>A v3 engine discovery request.</summary>
    public sealed class Discovery
    {
        private readonly GetRequestMessage _request;

        public Discovery(int messageId, int requestId, int maxMessageSize, SnmpType type)
        {
            _request = new GetRequestMessage(VersionCode.V3, messageId, requestId, OctetString.Empty, OctetString.Empty,
                new List<Variable>(), DefaultPrivacyProvider.DefaultPair, maxMessageSize, null);
            Type = type;
        }

        public SnmpType Type { get; private set; }

        /// <summary>Sends the discovery and returns the agent's report.</summary>
        public ReportMessage GetResponse(int timeout, IPEndPoint receiver)
        {
            ISnmpMessage reply = _request.GetResponse(timeout, receiver);
            var report = reply as ReportMessage;
            if (report == null)
                throw new SnmpException("The agent " + receiver + " answered the discovery with a " + reply.Pdu().TypeCode + " instead of a report.");
            return report;
        }
    }

    public static class Messenger
    {
        private static int _requestId = new Random().Next(1, 1000000);
        private static int _messageId = new Random().Next(1, 1000000);

        /// <summary>Largest message this side takes (RFC 3417 minimum of 484 is exceeded by UDP's practical limit).</summary>
        public static int MaxMessageSize { get { return 0xFFE3; } }

        public static int NextRequestId { get { return Interlocked.Increment(ref _requestId) & 0x7FFFFFFF; } }
        public static int NextMessageId { get { return Interlocked.Increment(ref _messageId) & 0x7FFFFFFF; } }

        /// <summary>usmStatsNotInTimeWindows.0: the report of a request whose boots/time were out of date.</summary>
        public static ObjectIdentifier NotInTimeWindow { get { return new ObjectIdentifier("1.3.6.1.6.3.15.1.1.2.0"); } }

        private static readonly Dictionary<string, string> Reports = new Dictionary<string, string>
        {
            { "1.3.6.1.6.3.15.1.1.1.0", "unsupported security level" },
            { "1.3.6.1.6.3.15.1.1.2.0", "not in time window" },
            { "1.3.6.1.6.3.15.1.1.3.0", "unknown user name" },
            { "1.3.6.1.6.3.15.1.1.4.0", "unknown engine ID" },
            { "1.3.6.1.6.3.15.1.1.5.0", "wrong digest (authentication failure)" },
            { "1.3.6.1.6.3.15.1.1.6.0", "decryption error" },
            { "1.3.6.1.6.3.11.2.1.3.0", "unknown PDU handlers" },
            { "1.3.6.1.6.3.12.1.4.0", "unavailable context" },
            { "1.3.6.1.6.3.12.1.5.0", "unknown context" }
        };

        /// <summary>Text of a report's counter (usmStats*, snmpUnknown*).</summary>
        public static string GetErrorMessage(ObjectIdentifier id)
        {
            string text;
            return Reports.TryGetValue(id.ToString(), out text) ? text : "unknown report " + id;
        }

        public static Discovery GetNextDiscovery(SnmpType type)
        {
            return new Discovery(NextMessageId, NextRequestId, MaxMessageSize, type);
        }

        public static IList<Variable> Get(VersionCode version, IPEndPoint endpoint, OctetString community, IList<Variable> variables, int timeout)
        {
            return Request(new GetRequestMessage(NextRequestId, version, community, variables), endpoint, timeout);
        }

        public static IList<Variable> Set(VersionCode version, IPEndPoint endpoint, OctetString community, IList<Variable> variables, int timeout)
        {
            return Request(new SetRequestMessage(NextRequestId, version, community, variables), endpoint, timeout);
        }

        private static IList<Variable> Request(ISnmpMessage request, IPEndPoint endpoint, int timeout)
        {
            if (request.Version == VersionCode.V3)
                throw new NotSupportedException("Use the v3 message classes with a discovery report for SNMPv3.");
            ISnmpMessage response = request.GetResponse(timeout, endpoint);
            ISnmpPdu pdu = response.Pdu();
            if (pdu.ErrorStatus.ToInt32() != 0)
                throw ErrorException.Create("error in response", endpoint.Address, response);
            return pdu.Variables;
        }

        public static void SendTrapV1(EndPoint receiver, IPAddress agent, OctetString community, ObjectIdentifier enterprise, GenericCode generic,
            int specific, uint timestamp, IList<Variable> variables)
        {
            new TrapV1Message(VersionCode.V1, agent, community, enterprise, generic, specific, timestamp, variables).Send(receiver);
        }

        public static void SendTrapV2(int requestId, VersionCode version, EndPoint receiver, OctetString community, ObjectIdentifier enterprise,
            uint timestamp, IList<Variable> variables)
        {
            if (version == VersionCode.V1)
                throw new ArgumentException("A v2 trap cannot be sent as SNMPv1.", "version");
            new TrapV2Message(requestId, version, community, enterprise, timestamp, variables).Send(receiver);
        }

        /// <summary>Sends an inform and waits for its acknowledging response. v3: <paramref name="community"/> is the
        /// user name and <paramref name="report"/> the receiver's discovery report.</summary>
        public static void SendInform(int requestId, VersionCode version, IPEndPoint receiver, OctetString community, OctetString contextName,
            ObjectIdentifier enterprise, uint timestamp, IList<Variable> variables, int timeout, IPrivacyProvider privacy, ISnmpMessage report)
        {
            ISnmpMessage inform = version == VersionCode.V3
                ? new InformRequestMessage(version, NextMessageId, requestId, community, contextName, enterprise, timestamp, variables, privacy, MaxMessageSize, report)
                : new InformRequestMessage(requestId, version, community, enterprise, timestamp, variables);
            ISnmpMessage response = inform.GetResponse(timeout, receiver);
            if (response is ReportMessage)
                throw new SnmpException("The receiver " + receiver + " answered the inform with a report: "
                    + (response.Pdu().Variables.Count > 0 ? GetErrorMessage(response.Pdu().Variables[0].Id) : "empty"));
            if (response.Pdu().ErrorStatus.ToInt32() != 0)
                throw ErrorException.Create("error in inform response", receiver.Address, response);
        }
    }
}

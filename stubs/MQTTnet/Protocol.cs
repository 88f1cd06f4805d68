// Stand-in for MQTTnet: protocol codes (MQTTnet.Protocol, MQTTnet.Formatter), exceptions (MQTTnet.Exceptions) and
// namespaces the project imports without using a type from them.
using System;

namespace MQTTnet.Protocol
{
    public enum MqttQualityOfServiceLevel { AtMostOnce = 0, AtLeastOnce = 1, ExactlyOnce = 2 }

    public enum MqttConnectReturnCode
    {
        ConnectionAccepted = 0,
        ConnectionRefusedUnacceptableProtocolVersion = 1,
        ConnectionRefusedIdentifierRejected = 2,
        ConnectionRefusedServerUnavailable = 3,
        ConnectionRefusedBadUsernameOrPassword = 4,
        ConnectionRefusedNotAuthorized = 5
    }
}

namespace MQTTnet.Formatter
{
    public enum MqttProtocolVersion { Unknown = 0, V310 = 3, V311 = 4, V500 = 5 }
}

namespace MQTTnet.Exceptions
{
    /// <summary>The connection to the peer failed or broke.</summary>
    public class MqttCommunicationException : Exception
    {
        public MqttCommunicationException(string message) : base(message) { }
        public MqttCommunicationException(Exception inner) : base(inner.Message, inner) { }
    }

    /// <summary>No answer in time.</summary>
    public class MqttCommunicationTimedOutException : MqttCommunicationException
    {
        public MqttCommunicationTimedOutException() : base("The MQTT peer did not answer in time.") { }
    }

    /// <summary>The data received is not MQTT.</summary>
    public class MqttProtocolViolationException : Exception
    {
        public MqttProtocolViolationException(string message) : base(message) { }
    }
}

namespace MQTTnet.Diagnostics { internal static class NamespaceMarker { } }
namespace MQTTnet.Packets { internal static class NamespaceMarker { } }

/*
 * Handler types for OCPP connections, debug messages, commands, received messages and
 * transmissions. Both connection delegates take ConnectionEventArgs, so one method fits both, yet
 * their types do not convert into each other.
 */
using Sydefen.ComponentUtils.OCPP.V16;
using Sydefen.Definitions.OCPP;
using System.Runtime.CompilerServices;

namespace Sydefen.ComponentUtils.OCPP
{
    public delegate void ConnectionDelegate(ConnectionEventArgs Args);
    public delegate void BackendConnectionDelegate(ConnectionEventArgs Args);
    public delegate void DebugMessageReceivedDelegate(DebugMessageReceivedEventArgs Args);
    public delegate void CommandDelegate(CommandEventArgs Args);
    public delegate void MessageReceivedDelegate(MessageReceivedEventArgs Args);
    public delegate void TransmissionDelegate(TransmissionEventArgs Args);
}

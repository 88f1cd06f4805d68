using System;
using Sydefen.ComponentUtils.OCPP.V16;
using Sydefen.Definitions.OCPP;

namespace Sydefen.ComponentUtils.OCPP
{
    /// <summary>
    /// EventsArgument for connections 
    /// </summary>
    public class ConnectionEventArgs : EventArgs
    {
        /// <summary>
        /// Enth's the connection
        /// </summary>
        public ChargePoint Connection;

        /// <summary>
        /// Enth's a reason e.g. for disconnect events, e.g. "no heartbeat" or "new socket to same id"
        /// </summary>
        public string Reason;
    }

    /// <summary>
    /// EventArgument for debug messages
    /// </summary>
    public class DebugMessageReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Enth's the debug messages
        /// </summary>
        public string Message;

        /// <summary>
        /// Requests tracelog (debug level 3)
        /// </summary>
        public bool TraceLog;

        /// <summary>
        /// only display if debug level 3 is activated
        /// </summary>
        public bool VerboseOnly;

        /// <summary>
        /// Charge point the message relates to
        /// </summary>
        public ChargePoint ChargePoint;
    }

    /// <summary>
    /// Raised for each received message; action and connection may be unset depending on the
    /// sender.
    /// </summary>
    public class MessageReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Description what happend, e.g. "regular sample"
        /// </summary>
        public string Info;

        /// <summary>
        /// Raw message
        /// </summary>
        public string Message;

        public IAction action;
        public ChargePoint connection;
        public bool verboseDebugOnly;
    }

    public class TransmissionEventArgs : EventArgs
    {
        public bool verboseDebugOnly;
        public string Message;
        public ChargePoint connection;
        /// <summary>
        /// Stays Undefined unless the sender sets a direction.
        /// </summary>
        public MessageDirection Direction = MessageDirection.Undefined;
        /// <summary>
        /// Presumably set when the message matched an entry in AwaitedResponses.
        /// </summary>
        public bool WasAwaited;
    }

    public class CommandEventArgs : EventArgs
    {
        /// <summary>
        /// The command to run and the channel it targets.
        /// </summary>
        public Commands Command;
        public OCPPChannel station;
    }
}

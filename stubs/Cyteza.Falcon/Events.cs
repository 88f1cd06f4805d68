// Stand-in for the KNX SDK (Cyteza.Falcon): bus states, priorities, events and errors of a bus connection.
using System;

namespace Cyteza.Falcon
{
    /// <summary>State of a bus connection (IP connections: Connecting, Connected, Lost, Disconnected; a local
    /// interface: Opening, Open, Broken, Closed).</summary>
    public enum BusConnectionState
    {
        Idle,
        Connecting,
        Connected,
        Lost,
        Disconnected,
        Switching,
        Opening,
        Open,
        Broken,
        Closed
    }

    /// <summary>Priority of a telegram (the two priority bits of the control field).</summary>
    public enum MessagePriority
    {
        System = 0,
        Normal = 1,
        Urgent = 2,
        Low = 3
    }

    public enum GroupEventType
    {
        ValueRead,
        ValueResponse,
        ValueWrite
    }

    public class GroupEventArgs : EventArgs
    {
        public GroupEventArgs(GroupEventType eventType, IndividualAddress sourceAddress, GroupAddress destinationAddress, GroupValue value, MessagePriority priority)
        {
            EventType = eventType;
            SourceAddress = sourceAddress;
            DestinationAddress = destinationAddress;
            Value = value;
            MessagePriority = priority;
        }

        public GroupEventType EventType { get; private set; }
        public IndividualAddress SourceAddress { get; private set; }
        public GroupAddress DestinationAddress { get; private set; }
        /// <summary>Null for a read.</summary>
        public GroupValue Value { get; private set; }
        public MessagePriority MessagePriority { get; private set; }
    }

    /// <summary>A raw cEMI frame received from the bus.</summary>
    public class CytezaMessageEventArgs : EventArgs
    {
        public CytezaMessageEventArgs(byte[] rawMessage)
        {
            RawMessage = rawMessage;
        }

        public byte[] RawMessage { get; private set; }
    }

    /// <summary>A connector could not do what was asked; <see cref="Cause"/> says why.</summary>
    public class ConnectorException : Exception
    {
        public ConnectorException(string cause, string message) : base(message)
        {
            Cause = cause;
        }

        /// <summary>Short cause, e.g. "NoResponse", "ConnectionRefused", "NotConnected", "NoDevice".</summary>
        public string Cause { get; private set; }
    }
}

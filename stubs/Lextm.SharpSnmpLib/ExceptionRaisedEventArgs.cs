// Stand-in for SharpSnmpLib (see the project file): the event data of a listener's exception.
using System;

namespace Lextm.SharpSnmpLib.Messaging
{
    /// <summary>An exception a listener met while receiving or processing a message.</summary>
    public sealed class ExceptionRaisedEventArgs : EventArgs
    {
        public ExceptionRaisedEventArgs(Exception exception) { Exception = exception; }

        public Exception Exception { get; private set; }
    }
}

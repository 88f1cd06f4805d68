using System;
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.FTConnect
{
    /// <summary>
    /// A debug text of the door controller's connection.
    /// </summary>
    public class DebugEventArgs : EventArgs
    {
        public string message;
    }

    /// <summary>
    /// The controller became reachable (true) or was lost (false).
    /// </summary>
    public class ConnectionEventArgs : EventArgs
    {
        public bool connectionOk;
    }

    /// <summary>
    /// An answer of the controller, as text.
    /// </summary>
    public class MessagesEventArgs : EventArgs
    {
        public string message;
    }

    /// <summary>
    /// Output of the SSH tunnel to the controller.
    /// </summary>
    public class TunnelEventArgs : EventArgs
    {
        public string message;
        public bool isError;
    }

    /// <summary>
    /// The states that changed since the last poll, each by device (or input) number; a group
    /// that did not change is null.
    /// </summary>
    public class StateChangedEventArgs : EventArgs
    {
        public Dictionary<int, int> alerts;
        public Dictionary<int, int> deviceStates;
        public Dictionary<int, int> doorLockStates;
        public Dictionary<int, int> doorOpenStates;
        public Dictionary<int, int> controlerInputs;
        public Dictionary<int, int> doorBlockStates;
    }
}

/*
 * Plain data holders for a Lightware device link: per-output state, plus event-argument types
 * carrying debug text, connection status, raw packets and parsed status snapshots.
 */
using System;
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.Lightware
{
    public class OutputStates
    {
        /// <summary>
        /// These stay null until a value is known, so an unreported input, mute or lock state is
        /// not mistaken for zero or false.
        /// </summary>
        public int? input = null;
        public bool? mute = null;
        public bool? locked = null;
    }

    public class DebugMessageReceivedEventArgs : EventArgs
    {
        public string message;
    }

    public class ConnectionStateReceivedEventArgs : EventArgs
    {
        public string Serial;
        public bool Connected;
    }
    public class PacketReceivedEventArgs : EventArgs
    {
        public string message;
        public string requestSignature = "";
    }

    public class StatusReceivedEventArgs : EventArgs
    {
        public string Serial;
        public Dictionary<int, OutputStates> states = new Dictionary<int, OutputStates>();
        public Dictionary<string, object> kvps = new Dictionary<string, object>();
    }
}

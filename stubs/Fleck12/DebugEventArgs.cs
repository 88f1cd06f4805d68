// Stand-in for Fleck12 (a Fleck WebSocket server fork): a debug message of the server (connections, handshakes, errors).
using System;

namespace Fleck12
{
    public delegate void DebugEventHandler(DebugEventArgs Args);

    public class DebugEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}

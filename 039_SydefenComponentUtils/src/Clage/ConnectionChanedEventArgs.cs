using System;

namespace Sydefen.ComponentUtils.Clage
{
    /// <summary>
    /// Whether the home server answers now (raised when it changes).
    /// </summary>
    public class ConnectionChanedEventArgs : EventArgs
    {
        public bool connected;
    }
}

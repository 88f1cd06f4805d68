using System;

namespace Sydefen.ComponentUtils.Clage
{
    /// <summary>
    /// The wrapper's debug text, and whether it is shown only in verbose mode.
    /// </summary>
    public class DebugEventArgs : EventArgs
    {
        public string message;
        public bool verbose;
    }
}

using System;

namespace Sydefen.ComponentUtils.Wallbe
{
    /// <summary>
    /// A debug text of the Wallbe wrapper; verbose ones are shown only in verbose mode.
    /// </summary>
    public class DebugEventArgs : EventArgs
    {
        public string message;

        public bool verbose;
    }
}

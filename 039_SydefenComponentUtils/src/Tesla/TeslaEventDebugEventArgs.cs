using System;

namespace Sydefen.ComponentUtils.Tesla
{
    /// <summary>
    /// A debug message of the Tesla wrapper.
    /// </summary>
    public class TeslaEventDebugEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}

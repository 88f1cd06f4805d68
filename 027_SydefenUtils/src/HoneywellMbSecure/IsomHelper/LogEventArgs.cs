using System;

namespace Sydefen.Utils.HoneywellMbSecure.IsomHelper
{
    /// <summary>
    /// One line of the ISOM helper's log (requests, answers, connection steps); the wrapper passes
    /// it on as a debug message.
    /// </summary>
    public class LogEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}

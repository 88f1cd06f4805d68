using System;
namespace Sydefen.Utils.HoneywellMbSecure
{
    /// <summary>
    /// this class handles the event that is received when message are received from the ISOM server
    /// this events (incl. acknwledge data!) are sent to the user and logged (verbose is only set
    /// in verbose mode)
    /// </summary>
    public class HoneywellMbSecureDebugMessageReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Verbose marks messages meant only for verbose logging.
        /// </summary>
        public string Message;
        public bool Verbose;
    }
}

using System;
namespace Sydefen.Utils.HoneywellMbSecure
{
    /// <summary>
    /// this class handles the event that is received after login to MB-Panel
    /// </summary>
    public class HoneywellMbSecureConnectionStateReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Whether the login to the panel succeeded; the remaining fields describe the panel
        /// reached.
        /// </summary>
        public bool Connected;
        public string Description;
        public string Serial;
        public string BootloaderVersion;
        public string ExecutableVersion;
    }
}

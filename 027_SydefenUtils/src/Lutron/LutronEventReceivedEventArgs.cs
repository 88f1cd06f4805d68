using System;

namespace Sydefen.Utils.Lutron
{
    /// <summary>
    /// A line the Lutron processor sent (monitoring messages start with '~').
    /// </summary>
    public class LutronEventReceivedEventArgs : EventArgs
    {
        public string ReceivedString;
    }
}

using System;

namespace Sydefen.Utils.Lutron
{
    /// <summary>
    /// A command line sent to the Lutron processor.
    /// </summary>
    public class LutronSentMessagesEventArgs : EventArgs
    {
        public string sentMessage;
    }
}

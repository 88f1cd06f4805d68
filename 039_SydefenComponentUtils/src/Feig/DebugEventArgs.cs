/*
 * Event payload carrying a message text and a verbosity flag.
 */
using System;

namespace Sydefen.ComponentUtils.Feig
{


    public class DebugEventArgs : EventArgs
    {
        public string Message;
        public bool Verbose;
    }
}

/*
 * Event payload for a transmitted message; Direction stays Undefined until a sender sets it.
 */
using System;

namespace Sydefen.ComponentUtils.OcppClient
{
    public class TransmissionEventArgs : EventArgs
    {
        public MessageDirection Direction = MessageDirection.Undefined;
        public string           Message;
        public bool             WasAwaited;
    }
}

/*
 * Event payload for a received message: text fields Info and Message, an IAction, and a flag
 * limiting it to verbose debugging.
 */
using System;
using Sydefen.ComponentUtils.OCPP.V16;

namespace Sydefen.ComponentUtils.OcppClient
{
    public class MessageReceivedEventArgs : EventArgs
    {
        public          string  Info;
        public          string  Message;
        public          IAction action;
        public          bool    verboseDebugOnly;
    }
}

using Lextm.SharpSnmpLib.Messaging;
using System;
using System.Net;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
    /// <summary>
    /// A message a listener binding received, with its sender.
    /// </summary>
    public sealed class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(IPEndPoint sender, ISnmpMessage message, IListenerBinding binding)
        {
            Sender = sender;
            Message = message;
            Binding = binding;
        }

        public IPEndPoint Sender { get; }

        public ISnmpMessage Message { get; }

        public IListenerBinding Binding { get; }
    }
}

using Lextm.SharpSnmpLib.Messaging;
using System;
using System.Net;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
    /// <summary>
    /// A received InformRequestMessage and its sender.
    /// </summary>
    public sealed class InformRequestMessageReceivedEventArgs : EventArgs
    {
        public InformRequestMessageReceivedEventArgs(IPEndPoint sender, InformRequestMessage message, IListenerBinding binding)
        {
            Sender = sender;
            InformRequestMessage = message;
            Binding = binding;
        }

        public IPEndPoint Sender { get; }

        public InformRequestMessage InformRequestMessage { get; }

        public IListenerBinding Binding { get; }
    }
}

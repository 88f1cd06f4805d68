using Lextm.SharpSnmpLib.Messaging;
using System;
using System.Net;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
    /// <summary>
    /// A received TrapV1Message and its sender.
    /// </summary>
    public sealed class TrapV1MessageReceivedEventArgs : EventArgs
    {
        public TrapV1MessageReceivedEventArgs(IPEndPoint sender, TrapV1Message message, IListenerBinding binding)
        {
            Sender = sender;
            TrapV1Message = message;
            Binding = binding;
        }

        public IPEndPoint Sender { get; }

        public TrapV1Message TrapV1Message { get; }

        public IListenerBinding Binding { get; }
    }
}

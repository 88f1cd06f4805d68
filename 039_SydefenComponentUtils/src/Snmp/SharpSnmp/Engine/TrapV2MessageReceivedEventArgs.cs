using Lextm.SharpSnmpLib.Messaging;
using System;
using System.Net;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
    /// <summary>
    /// A received TrapV2Message and its sender.
    /// </summary>
    public sealed class TrapV2MessageReceivedEventArgs : EventArgs
    {
        public TrapV2MessageReceivedEventArgs(IPEndPoint sender, TrapV2Message message, IListenerBinding binding)
        {
            Sender = sender;
            TrapV2Message = message;
            Binding = binding;
        }

        public IPEndPoint Sender { get; }

        public TrapV2Message TrapV2Message { get; }

        public IListenerBinding Binding { get; }
    }
}

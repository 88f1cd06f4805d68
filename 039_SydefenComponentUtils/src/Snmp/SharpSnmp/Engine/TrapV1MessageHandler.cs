using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using System;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
    /// <summary>
    /// Hands a received v1 trap to its subscribers.
    /// </summary>
    public sealed class TrapV1MessageHandler : IMessageHandler
    {
        public event EventHandler<TrapV1MessageReceivedEventArgs> MessageReceived;

        public void Handle(ISnmpContext context, ObjectStore store)
        {
            MessageReceived?.Invoke(this, new TrapV1MessageReceivedEventArgs(context.Sender, (TrapV1Message)context.Request, context.Binding));
        }
    }
}

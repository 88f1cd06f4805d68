using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using System;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
    /// <summary>
    /// Hands a received v2c/v3 trap to its subscribers.
    /// </summary>
    public sealed class TrapV2MessageHandler : IMessageHandler
    {
        public event EventHandler<TrapV2MessageReceivedEventArgs> MessageReceived;

        public void Handle(ISnmpContext context, ObjectStore store)
        {
            MessageReceived?.Invoke(this, new TrapV2MessageReceivedEventArgs(context.Sender, (TrapV2Message)context.Request, context.Binding));
        }
    }
}

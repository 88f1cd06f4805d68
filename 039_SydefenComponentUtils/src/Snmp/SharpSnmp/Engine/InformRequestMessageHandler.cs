using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using System;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
    /// <summary>
    /// Hands a received inform to its subscribers and acknowledges it with a response carrying its variables.
    /// </summary>
    public sealed class InformRequestMessageHandler : IMessageHandler
    {
        public event EventHandler<InformRequestMessageReceivedEventArgs> MessageReceived;

        public void Handle(ISnmpContext context, ObjectStore store)
        {
            MessageReceived?.Invoke(this, new InformRequestMessageReceivedEventArgs(context.Sender, (InformRequestMessage)context.Request, context.Binding));
            context.CopyRequest(ErrorCode.NoError, 0);
        }
    }
}

using Lextm.SharpSnmpLib.Messaging;
using System.Linq;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
    /// <summary>
    /// Finds the handler of a message: the first mapping that takes it, else the null handler.
    /// </summary>
    public sealed class MessageHandlerFactory
    {
        private readonly HandlerMapping[] _mappings;

        public MessageHandlerFactory(HandlerMapping[] mappings)
        {
            _mappings = mappings;
        }

        public IMessageHandler GetHandler(ISnmpMessage message)
        {
            return _mappings.FirstOrDefault(m => m.CanHandle(message))?.Handler ?? new NullMessageHandler();
        }
    }
}

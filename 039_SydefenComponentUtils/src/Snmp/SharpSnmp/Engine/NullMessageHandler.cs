namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
    /// <summary>
    /// The handler of a message nothing is mapped to: the message is dropped.
    /// </summary>
    public sealed class NullMessageHandler : IMessageHandler
    {
        public void Handle(ISnmpContext context, ObjectStore store)
        {
        }
    }
}

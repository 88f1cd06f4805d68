namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
    /// <summary>
    /// Creates the application that processes one received message against the object store.
    /// </summary>
    public sealed class SnmpApplicationFactory
    {
        private readonly ObjectStore _store;
        private readonly IMembershipProvider _membershipProvider;
        private readonly MessageHandlerFactory _factory;

        public SnmpApplicationFactory(ObjectStore store, IMembershipProvider membershipProvider, MessageHandlerFactory factory)
        {
            _store = store;
            _membershipProvider = membershipProvider;
            _factory = factory;
        }

        public SnmpApplication Create(ISnmpContext context)
        {
            return new SnmpApplication(context, _store, _membershipProvider, _factory);
        }
    }
}

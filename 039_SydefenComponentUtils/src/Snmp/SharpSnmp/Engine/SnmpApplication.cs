namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
    /// <summary>
    /// Processes one message: a message the membership providers refuse (wrong community or
    /// version) is dropped; the others go to their handler, whose response is sent back.
    /// </summary>
    public sealed class SnmpApplication
    {
        private readonly ISnmpContext _context;
        private readonly ObjectStore _store;
        private readonly IMembershipProvider _membershipProvider;
        private readonly MessageHandlerFactory _factory;

        public SnmpApplication(ISnmpContext context, ObjectStore store, IMembershipProvider membershipProvider, MessageHandlerFactory factory)
        {
            _context = context;
            _store = store;
            _membershipProvider = membershipProvider;
            _factory = factory;
        }

        public void Process()
        {
            if (!_membershipProvider.AuthenticateRequest(_context))
                return;

            _factory.GetHandler(_context.Request).Handle(_context, _store);
            _context.SendResponse();
        }
    }
}

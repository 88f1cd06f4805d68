using System;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
    /// <summary>
    /// An SNMP engine: every message its listener receives is processed by an application of the
    /// factory (membership check, handler, response).
    /// </summary>
    public sealed class SnmpEngine : IDisposable
    {
        private readonly SnmpApplicationFactory _factory;
        private readonly EngineGroup _group;

        public SnmpEngine(SnmpApplicationFactory factory, Listener listener, EngineGroup group)
        {
            _factory = factory;
            Listener = listener;
            _group = group;
            Listener.MessageReceived += Listener_MessageReceived;
        }

        public Listener Listener { get; }

        public bool Active => Listener.Active;

        public void Start()
        {
            Listener.Start();
        }

        public void Stop()
        {
            Listener.Stop();
        }

        private void Listener_MessageReceived(object sender, MessageReceivedEventArgs e)
        {
            SnmpContext context = new SnmpContext(e.Message, e.Sender, Listener.Users, _group, e.Binding);
            _factory.Create(context).Process();
        }

        public void Dispose()
        {
            Listener.MessageReceived -= Listener_MessageReceived;
            Listener.Dispose();
        }
    }
}

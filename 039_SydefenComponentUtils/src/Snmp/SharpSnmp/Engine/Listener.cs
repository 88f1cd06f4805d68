using Lextm.SharpSnmpLib.Messaging;
using Lextm.SharpSnmpLib.Security;
using System;
using System.Collections.Generic;
using System.Net;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
    /// <summary>
    /// The UDP end points an engine listens on, with the v3 users it decodes messages for. A
    /// message that cannot be decoded, or whose processing fails, is reported through
    /// ExceptionRaised.
    /// </summary>
    public sealed class Listener : IDisposable
    {
        private readonly List<ListenerBinding> _bindings = new List<ListenerBinding>();

        public UserRegistry Users { get; set; } = new UserRegistry();

        public bool Active { get; private set; }

        public event EventHandler<MessageReceivedEventArgs> MessageReceived;

        public event EventHandler<ExceptionRaisedEventArgs> ExceptionRaised;

        public void AddBinding(IPEndPoint endpoint)
        {
            if (Active)
                throw new InvalidOperationException("Must be called when Active == false");
            ListenerBinding binding = new ListenerBinding(Users, endpoint);
            binding.MessageReceived += Binding_MessageReceived;
            binding.ExceptionRaised += (sender, e) => ExceptionRaised?.Invoke(this, e);
            _bindings.Add(binding);
        }

        public void Start()
        {
            foreach (ListenerBinding binding in _bindings)
                binding.Start();
            Active = true;
        }

        public void Stop()
        {
            foreach (ListenerBinding binding in _bindings)
                binding.Stop();
            Active = false;
        }

        private void Binding_MessageReceived(object sender, MessageReceivedEventArgs e)
        {
            try
            {
                MessageReceived?.Invoke(this, e);
            }
            catch (Exception ex)
            {
                ExceptionRaised?.Invoke(this, new ExceptionRaisedEventArgs(ex));
            }
        }

        public void Dispose()
        {
            Stop();
            _bindings.Clear();
        }
    }
}

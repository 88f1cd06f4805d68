// Stand-in for ManagedUPnP: a service: actions invoked with their in arguments in order (the out arguments come
// back in order), the last known state variable values, and state variable change events from a GENA subscription
// that is made when the first handler is added.
using System;
using System.Linq;
using OpenSource.UPnP;

namespace ManagedUPnP
{
    public delegate void StateVariableChangedEventHandler(object sender, StateVariableChangedEventArgs e);
    public delegate void ServiceInstanceDiedEventHandler(object sender, ServiceInstanceDiedEventArgs e);

    public class StateVariableChangedEventArgs : EventArgs
    {
        public StateVariableChangedEventArgs(string name, object value) { StateVariableName = name; StateVariableValue = value; }
        public string StateVariableName { get; private set; }
        public object StateVariableValue { get; private set; }
    }

    public class ServiceInstanceDiedEventArgs : EventArgs
    {
    }

    public class Service : IDisposable
    {
        private const int SubscriptionSeconds = 1800;

        private readonly UPnPService _service;
        private StateVariableChangedEventHandler _changed;
        private bool _subscribed;

        internal Service(UPnPService service)
        {
            _service = service;
            _service.OnServiceReset += s =>
            {
                _subscribed = false;
                Dead = true;
                var died = ServiceInstanceDied; if (died != null) died(this, new ServiceInstanceDiedEventArgs());
            };
            foreach (UPnPStateVariable v in _service.GetStateVariables())
                v.OnModified += Modified;
        }

        public string Id { get { return _service.ServiceID; } }
        /// <summary>The full service type, e.g. "urn:schemas-upnp-org:service:AVTransport:1".</summary>
        public string ServiceTypeIdentifier { get { return _service.ServiceURN; } }
        /// <summary>The type's name and version, e.g. "AVTransport:1".</summary>
        public string FriendlyServiceTypeIdentifier
        {
            get
            {
                int at = _service.ServiceURN.IndexOf(":service:", StringComparison.OrdinalIgnoreCase);
                return at >= 0 ? _service.ServiceURN.Substring(at + 9) : _service.ServiceURN;
            }
        }

        /// <summary>True once the service's subscription was lost (the device went away).</summary>
        public bool Dead { get; private set; }

        public event ServiceInstanceDiedEventHandler ServiceInstanceDied;

        /// <summary>Changes of evented state variables; the first handler subscribes to the service.</summary>
        public event StateVariableChangedEventHandler StateVariableChanged
        {
            add
            {
                _changed += value;
                if (!_subscribed)
                {
                    _subscribed = true;
                    _service.Subscribe(SubscriptionSeconds, (s, ok) => { if (!ok) _subscribed = false; });
                }
            }
            remove { _changed -= value; }
        }

        private void Modified(UPnPStateVariable variable, object newValue)
        {
            var h = _changed;
            if (h != null) h(this, new StateVariableChangedEventArgs(variable.Name, newValue));
        }

        /// <summary>Calls an action with its in arguments in order; returns its out arguments in order.</summary>
        public object[] InvokeAction(string actionName, params object[] inArgs)
        {
            UPnPAction action = _service.GetAction(actionName);
            if (action == null)
                throw new InvalidOperationException("The service " + Id + " has no action " + actionName + ".");
            var ins = action.ArgumentList.Where(a => a.Direction == "in").ToArray();
            var outs = action.ArgumentList.Where(a => a.Direction == "out").Select(a => new UPnPArgument(a.Name, null)).ToArray();
            inArgs = inArgs ?? new object[0];
            if (inArgs.Length != ins.Length)
                throw new ArgumentException(actionName + " takes " + ins.Length + " in arguments, " + inArgs.Length + " were given.");
            var args = ins.Select((a, i) => new UPnPArgument(a.Name, inArgs[i])).Concat(outs).ToArray();
            _service.InvokeSync(actionName, args);
            return outs.Select(a => a.DataValue).ToArray();
        }

        public void InvokeAction<TOut1>(string actionName, out TOut1 out1, params object[] inArgs)
        {
            object[] r = InvokeAction(actionName, inArgs);
            out1 = (TOut1)r[0];
        }

        public void InvokeAction<TOut1, TOut2>(string actionName, out TOut1 out1, out TOut2 out2, params object[] inArgs)
        {
            object[] r = InvokeAction(actionName, inArgs);
            out1 = (TOut1)r[0]; out2 = (TOut2)r[1];
        }

        public void InvokeAction<TOut1, TOut2, TOut3>(string actionName, out TOut1 out1, out TOut2 out2, out TOut3 out3, params object[] inArgs)
        {
            object[] r = InvokeAction(actionName, inArgs);
            out1 = (TOut1)r[0]; out2 = (TOut2)r[1]; out3 = (TOut3)r[2];
        }

        /// <summary>The last known value of a state variable (from its events, or its default).</summary>
        public object QueryStateVariable(string variableName)
        {
            UPnPStateVariable v = _service.GetStateVariableObject(variableName);
            if (v == null)
                throw new ArgumentException("The service " + Id + " has no state variable " + variableName + ".", "variableName");
            return v.Value;
        }

        /// <summary>Ends the event subscription.</summary>
        public void Dispose()
        {
            _changed = null;
            if (_subscribed)
            {
                _subscribed = false;
                _service.UnSubscribe(null);
            }
        }

        public override string ToString() { return Id; }
    }
}

// Stand-in for WindowsFirewallHelper: FirewallManager with its rule collection and port rules. On Windows the rules
// are those of the Windows Firewall with Advanced Security, read and changed through its COM API
// (HNetCfg.FwPolicy2 / HNetCfg.FWRule). Where that COM server does not exist (not Windows) the rules are kept in
// memory for the life of the process, so adding, finding and removing rules behave the same but change nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace WindowsFirewallHelper
{
    public enum FirewallAction { Block = 0, Allow = 1 }

    public enum FirewallDirection { Inbound = 1, Outbound = 2 }

    [Flags]
    public enum FirewallProfiles { Domain = 1, Private = 2, Public = 4 }

    /// <summary>An IP protocol by number: TCP, UDP or any.</summary>
    public sealed class FirewallProtocol : IEquatable<FirewallProtocol>
    {
        internal FirewallProtocol(int protocolNumber) { ProtocolNumber = protocolNumber; }

        public int ProtocolNumber { get; private set; }

        public static FirewallProtocol TCP { get { return new FirewallProtocol(6); } }
        public static FirewallProtocol UDP { get { return new FirewallProtocol(17); } }

        public bool Equals(FirewallProtocol other) { return other != null && other.ProtocolNumber == ProtocolNumber; }
        public override bool Equals(object obj) { return Equals(obj as FirewallProtocol); }
        public override int GetHashCode() { return ProtocolNumber; }
        public static bool operator ==(FirewallProtocol a, FirewallProtocol b) { return ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && a.Equals(b)); }
        public static bool operator !=(FirewallProtocol a, FirewallProtocol b) { return !(a == b); }

        public override string ToString()
        {
            return ProtocolNumber == 6 ? "TCP" : ProtocolNumber == 17 ? "UDP" : ProtocolNumber == 256 ? "Any" : ProtocolNumber.ToString(CultureInfo.InvariantCulture);
        }
    }

    public interface IFirewallRule
    {
        string Name { get; set; }
        FirewallAction Action { get; set; }
        FirewallDirection Direction { get; set; }
        FirewallProtocol Protocol { get; set; }
        ushort[] LocalPorts { get; set; }
        FirewallProfiles Profiles { get; set; }
        bool IsEnable { get; set; }
    }

    public sealed class FirewallManager
    {
        private static readonly Lazy<FirewallManager> _instance = new Lazy<FirewallManager>(() => new FirewallManager());

        private readonly object _policy;   // HNetCfg.FwPolicy2 when the COM server exists

        private FirewallManager()
        {
            Type policyType = Environment.OSVersion.Platform == PlatformID.Win32NT ? Type.GetTypeFromProgID("HNetCfg.FwPolicy2", false) : null;
            if (policyType != null)
            {
                try { _policy = Activator.CreateInstance(policyType); } catch (Exception) { _policy = null; }
            }
            Rules = _policy != null ? (ICollection<IFirewallRule>)new ComRuleCollection(_policy) : new List<IFirewallRule>();
        }

        public static FirewallManager Instance { get { return _instance.Value; } }

        /// <summary>True when the rules are the Windows firewall's; false when they are kept in memory.</summary>
        internal bool IsSupported { get { return _policy != null; } }

        public ICollection<IFirewallRule> Rules { get; private set; }

        public IFirewallRule CreatePortRule(FirewallProfiles profiles, string name, FirewallAction action, ushort portNumber, FirewallProtocol protocol)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("name");
            if (protocol == null) throw new ArgumentNullException("protocol");
            IFirewallRule rule = _policy != null ? (IFirewallRule)ComRule.Create() : new MemoryRule();
            rule.Name = name;
            rule.Action = action;
            rule.Direction = FirewallDirection.Inbound;
            rule.Protocol = protocol;
            rule.LocalPorts = new[] { portNumber };
            rule.Profiles = profiles;
            rule.IsEnable = true;
            return rule;
        }

        /// <summary>A port rule for the current profiles (domain, private and public).</summary>
        public IFirewallRule CreatePortRule(string name, FirewallAction action, ushort portNumber, FirewallProtocol protocol)
        {
            return CreatePortRule(FirewallProfiles.Domain | FirewallProfiles.Private | FirewallProfiles.Public, name, action, portNumber, protocol);
        }
    }

    internal sealed class MemoryRule : IFirewallRule
    {
        public string Name { get; set; }
        public FirewallAction Action { get; set; }
        public FirewallDirection Direction { get; set; }
        public FirewallProtocol Protocol { get; set; }
        public ushort[] LocalPorts { get; set; }
        public FirewallProfiles Profiles { get; set; }
        public bool IsEnable { get; set; }
    }

    /// <summary>A rule of the Windows firewall (an INetFwRule COM object).</summary>
    internal sealed class ComRule : IFirewallRule
    {
        private readonly dynamic _rule;

        internal ComRule(object rule) { _rule = rule; }

        internal object ComObject { get { return _rule; } }

        public static ComRule Create()
        {
            return new ComRule(Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FWRule", true)));
        }

        public string Name { get { return (string)_rule.Name; } set { _rule.Name = value; } }
        public FirewallAction Action { get { return (int)_rule.Action == 1 ? FirewallAction.Allow : FirewallAction.Block; } set { _rule.Action = (int)value; } }
        public FirewallDirection Direction { get { return (FirewallDirection)(int)_rule.Direction; } set { _rule.Direction = (int)value; } }
        public FirewallProtocol Protocol { get { return new FirewallProtocol((int)_rule.Protocol); } set { _rule.Protocol = value.ProtocolNumber; } }
        public FirewallProfiles Profiles { get { return (FirewallProfiles)((int)_rule.Profiles & 7); } set { _rule.Profiles = (int)value; } }
        public bool IsEnable { get { return (bool)_rule.Enabled; } set { _rule.Enabled = value; } }

        public ushort[] LocalPorts
        {
            get
            {
                string ports = (string)_rule.LocalPorts;
                if (string.IsNullOrEmpty(ports) || ports == "*") return new ushort[0];
                var result = new List<ushort>();
                foreach (string p in ports.Split(','))
                {
                    ushort port;
                    if (ushort.TryParse(p.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out port)) result.Add(port);
                }
                return result.ToArray();
            }
            set { _rule.LocalPorts = value == null || value.Length == 0 ? "*" : string.Join(",", value.Select(p => p.ToString(CultureInfo.InvariantCulture))); }
        }
    }

    /// <summary>The rules of the Windows firewall policy (INetFwRules).</summary>
    internal sealed class ComRuleCollection : ICollection<IFirewallRule>
    {
        private readonly dynamic _policy;

        internal ComRuleCollection(object policy) { _policy = policy; }

        public int Count { get { return (int)_policy.Rules.Count; } }
        public bool IsReadOnly { get { return false; } }

        public void Add(IFirewallRule item)
        {
            var com = item as ComRule;
            if (com == null)
            {
                com = ComRule.Create();
                com.Name = item.Name; com.Action = item.Action; com.Direction = item.Direction; com.Protocol = item.Protocol;
                com.LocalPorts = item.LocalPorts; com.Profiles = item.Profiles; com.IsEnable = item.IsEnable;
            }
            _policy.Rules.Add(com.ComObject);
        }

        /// <summary>Removes the rule by its name (the firewall removes the first rule of that name).</summary>
        public bool Remove(IFirewallRule item)
        {
            if (item == null || !Contains(item)) return false;
            _policy.Rules.Remove(item.Name);
            return true;
        }

        public void Clear() { foreach (IFirewallRule rule in this.ToList()) Remove(rule); }

        public bool Contains(IFirewallRule item) { return item != null && this.Any(r => r.Name == item.Name); }

        public void CopyTo(IFirewallRule[] array, int arrayIndex) { foreach (IFirewallRule r in this) array[arrayIndex++] = r; }

        public IEnumerator<IFirewallRule> GetEnumerator()
        {
            var rules = new List<IFirewallRule>();
            foreach (object rule in (IEnumerable)_policy.Rules) rules.Add(new ComRule(rule));
            return rules.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}

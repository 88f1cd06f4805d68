// Stand-in for Dart PowerSNMP (Dart.Snmp): a variable binding (instance id, value, the MIB node it is of),
// the bindings of a message and an agent's variables by instance id.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dart.Snmp
{
    [Serializable]
    public class Variable
    {
        public Variable(string id) : this(id, new SimpleType.Null()) { }

        public Variable(string id, SimpleTaggedType value)
        {
            Id = id;
            Value = value;
        }

        /// <summary>A variable of the node's instance (a scalar's ".0"), without value.</summary>
        public Variable(MibNode node) : this(node.Iid)
        {
            Definition = node;
        }

        /// <summary>A variable of the node's instance with a value given as text of the node's value type.</summary>
        public Variable(MibNode node, string value) : this(node.Iid, SimpleTaggedType.Parse(node.ValueType, value))
        {
            Definition = node;
        }

        public string Id { get; set; }
        public SimpleTaggedType Value { get; set; }
        public MibNode Definition { get; set; }

        public override string ToString()
        {
            return Id + " = " + Value;
        }
    }

    /// <summary>The variable bindings of a message, in order.</summary>
    [Serializable]
    public class VariableCollection : List<Variable>
    {
        public override string ToString()
        {
            return string.Join(", ", this.Select(v => v.Id));
        }
    }

    /// <summary>An agent's variables by instance id.</summary>
    [Serializable]
    public class VariableList : Dictionary<string, Variable>
    {
        public VariableList() { }

        protected VariableList(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }

        /// <summary>The instance ids in OID order.</summary>
        internal List<string> SortedIds()
        {
            List<string> ids = Keys.ToList();
            ids.Sort(Oid.Compare);
            return ids;
        }
    }

    /// <summary>OID text helpers.</summary>
    internal static class Oid
    {
        public static uint[] Parse(string oid)
        {
            return (oid ?? string.Empty).Trim('.').Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries).Select(uint.Parse).ToArray();
        }

        public static int Compare(string a, string b)
        {
            uint[] x = Parse(a), y = Parse(b);
            for (int i = 0; i < Math.Min(x.Length, y.Length); i++)
            {
                if (x[i] != y[i]) return x[i].CompareTo(y[i]);
            }
            return x.Length.CompareTo(y.Length);
        }

        /// <summary>True when id lies below (or is) prefix.</summary>
        public static bool StartsWith(string id, string prefix)
        {
            uint[] x = Parse(id), p = Parse(prefix);
            return x.Length >= p.Length && p.SequenceEqual(x.Take(p.Length));
        }
    }
}

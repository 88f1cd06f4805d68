// Stand-in for Dart PowerSNMP (Dart.Snmp): the MIB of a manager or agent: the parsed nodes, with the system
// group of SNMPv2-MIB always known, and variables made from nodes.
using System;
using System.Linq;

namespace Dart.Snmp
{
    [Serializable]
    public class Mib : MibNodes
    {
        public Mib()
        {
            AddSystemGroup();
        }

        protected Mib(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }

        private void AddSystemGroup()
        {
            AddScalar(NodeName.sysDescr, "1.3.6.1.2.1.1.1", typeof(SimpleType.OctetString), "DisplayString (SIZE (0..255))", Access.Read);
            AddScalar(NodeName.sysObjectID, "1.3.6.1.2.1.1.2", typeof(SimpleType.ObjectId), "OBJECT IDENTIFIER", Access.Read);
            AddScalar(NodeName.sysUpTime, "1.3.6.1.2.1.1.3", typeof(SimpleType.TimeTicks), "TimeTicks", Access.Read);
            AddScalar(NodeName.sysContact, "1.3.6.1.2.1.1.4", typeof(SimpleType.OctetString), "DisplayString (SIZE (0..255))", Access.ReadWrite);
            AddScalar(NodeName.sysName, "1.3.6.1.2.1.1.5", typeof(SimpleType.OctetString), "DisplayString (SIZE (0..255))", Access.ReadWrite);
            AddScalar(NodeName.sysLocation, "1.3.6.1.2.1.1.6", typeof(SimpleType.OctetString), "DisplayString (SIZE (0..255))", Access.ReadWrite);
            AddScalar(NodeName.sysServices, "1.3.6.1.2.1.1.7", typeof(SimpleType.Integer), "INTEGER (0..127)", Access.Read);
            AddScalar(NodeName.sysORLastChange, "1.3.6.1.2.1.1.8", typeof(SimpleType.TimeTicks), "TimeStamp", Access.Read);
        }

        private void AddScalar(NodeName name, string oid, Type valueType, string syntax, Access access)
        {
            this[name.ToString()] = new MibNode(Usage.Node, oid, valueType.Name, access, Status.current, string.Empty, name.ToString(), valueType,
                null, null, null, null, null, null, "SNMPv2-MIB", syntax);
        }

        public override void GenerateNodes()
        {
            base.GenerateNodes();
            foreach (NodeName name in Enum.GetValues(typeof(NodeName)).Cast<NodeName>().Distinct())
            {
                if (!ContainsKey(name.ToString())) AddSystemGroup();
            }
        }

        public MibNode GetByNodeName(NodeName name)
        {
            return this[name.ToString()];
        }

        public MibNode GetByNodeName(string name)
        {
            return this[name];
        }

        /// <summary>The node of an instance or node id (a scalar's ".0" instance gives its node); null when unknown.</summary>
        public MibNode GetByIid(string iid)
        {
            return Values.FirstOrDefault(n => n.Iid == iid) ?? Values.FirstOrDefault(n => n.Oid == iid);
        }

        public Variable CreateVariable(NodeName name)
        {
            return new Variable(GetByNodeName(name));
        }

        public Variable CreateVariable(NodeName name, string value)
        {
            return new Variable(GetByNodeName(name), value);
        }

        /// <summary>Forgets the parsed modules and nodes; the system group stays.</summary>
        public void Reset()
        {
            Clear();
            ClearDefinitions();
            Traps.Clear();
            MibNodesByOid.Clear();
            AddSystemGroup();
        }
    }
}

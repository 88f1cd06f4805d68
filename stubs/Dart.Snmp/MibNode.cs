// Stand-in for Dart PowerSNMP (Dart.Snmp): a node of a MIB (OID, name, usage, syntax, access, ...), a v1 trap
// definition (TRAP-TYPE) and the base of both.
using System;

namespace Dart.Snmp
{
    /// <summary>A definition of a MIB module.</summary>
    [Serializable]
    public class MibDefinition
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Module { get; set; }
    }

    [Serializable]
    public class MibNode : MibDefinition
    {
        public MibNode() { }

        /// <summary>A node with everything given: syntax is the base type, composedSyntax the syntax as the
        /// module writes it.</summary>
        public MibNode(Usage usage, string oid, string syntax, Access access, Status status, string description, string name, Type valueType,
            string units, string defVal, string index, string augments, string objects, string notifications, string module, string composedSyntax)
        {
            Usage = usage;
            Oid = oid;
            Syntax = syntax;
            Access = access;
            Status = status;
            Description = description;
            Name = name;
            ValueType = valueType ?? typeof(SimpleType.OctetString);
            Units = units;
            DefVal = defVal;
            Index = index;
            Augments = augments;
            Objects = objects;
            Notifications = notifications;
            Module = module;
            ComposedSyntax = composedSyntax ?? string.Empty;
        }

        public Usage Usage { get; set; }
        public string Oid { get; set; }
        /// <summary>The instance id: a scalar's ".0" instance, else the OID.</summary>
        public string Iid { get { return Usage == Usage.Node ? Oid + ".0" : Oid; } }
        public string Syntax { get; set; }
        public string ComposedSyntax { get; set; } = string.Empty;
        public Access Access { get; set; }
        public Status Status { get; set; }
        public Type ValueType { get; set; } = typeof(SimpleType.OctetString);
        public string Units { get; set; }
        public string DefVal { get; set; }
        public string Index { get; set; }
        public string Augments { get; set; }
        public string Objects { get; set; }
        public string Notifications { get; set; }

        public override string ToString()
        {
            return Name + " (" + Oid + ")";
        }
    }

    /// <summary>A v1 trap: its enterprise OID and trap numbers.</summary>
    [Serializable]
    public class MibTrap : MibDefinition
    {
        public string Enterprise { get; set; }
        public int GenericTrap { get; set; }
        public int SpecificTrap { get; set; }
        public string Variables { get; set; }
    }
}

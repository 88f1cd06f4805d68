using System;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Snmp
{
    /// <summary>
    /// A node of a MIB that a manager reads/writes or an agent serves: its OID, name, value type,
    /// access and place (leaf, table, table column with its number of rows), whether it is selected
    /// and connected, and the last value read or written.
    /// </summary>
    [Serializable]
    public class SnmpMibNode : ISharedPropertyCandidate, ICloneable
    {
        /// <summary>
        /// Number of the node in its list (the list's key); ParentId is the number of its parent
        /// node, -1 for a root.
        /// </summary>
        public int ID { get; set; }

        public int ParentId { get; set; } = -1;

        public SharedPropertyID SPID { get; set; }

        public string ObjectId { get; set; } = "";

        public string Name { get; set; } = "";

        /// <summary>
        /// The last number of the OID (the node's number under its parent), as text.
        /// </summary>
        public string ObjectSubId { get; set; } = "";

        public string Description { get; set; } = "";

        /// <summary>
        /// The MIB module the node comes from.
        /// </summary>
        public string Module { get; set; } = "";

        /// <summary>
        /// The SYNTAX clause of the node as the MIB states it.
        /// </summary>
        public string Syntax { get; set; } = "";

        /// <summary>
        /// Seconds between two reads of the node by the manager.
        /// </summary>
        public int RequestIntervall { get; set; } = 60;

        public bool IsTable { get; set; }

        /// <summary>
        /// Full name (MIB module and path); the shared property of the node is named after it.
        /// </summary>
        public string Fqn { get; set; } = "";

        public SnmpValueTypes Type { get; set; }

        public SnmpObjectType ObjectType { get; set; }

        public SnmpAccess Access { get; set; }

        /// <summary>
        /// Access as the Dart library gives it.
        /// </summary>
        public Access AccessType { get; set; }

        /// <summary>
        /// A scalar read as the single row of a table (some agents serve it so).
        /// </summary>
        public bool IsSingleTableObject { get; set; }

        /// <summary>
        /// Number of table rows (1 for a leaf).
        /// </summary>
        public int NoOfEntries { get; set; } = 1;

        public bool Selected { get; set; } = true;

        /// <summary>
        /// True when the node's shared property is connected.
        /// </summary>
        public bool IsUsed { get; set; }

        [NonSerialized]
        private object _lastValue;

        public object LastValue
        {
            get { return _lastValue; }
            set { _lastValue = value; LastRequestTimestamp = DateTime.Now; }
        }

        [System.Xml.Serialization.XmlIgnore] // run time state, not stored
        public DateTime LastRequestTimestamp { get; private set; } = DateTime.MinValue;

        public void ResetLastRequestTimestamp()
        {
            LastRequestTimestamp = DateTime.MinValue;
        }

        /// <summary>
        /// True when the node's access lets a manager read it (the same for both libraries).
        /// </summary>
        public bool IsReadable(Implementation implementation)
        {
            return Access != SnmpAccess.NotAccessible;
        }

        /// <summary>
        /// True when the node's access lets a manager write it (the same for both libraries).
        /// </summary>
        public bool IsWriteable(Implementation implementation)
        {
            return Access == SnmpAccess.ReadWrite;
        }
    
        public object Clone()
        {
            return MemberwiseClone();
        }

        #region ISharedPropertyCandidate
        public string GetName()
        {
            return Fqn;
        }

        public object GetIdentifier()
        {
            return ID;
        }

        public SharedPropertyID GetSPID()
        {
            return SPID;
        }

        public void SetSPID(SharedPropertyID spidNew)
        {
            SPID = spidNew;
        }

        public void SetInUse(bool bInUse)
        {
            IsUsed = bInUse;
        }

        public bool GetInUse()
        {
            return IsUsed;
        }

        public void CopyFrom(ISharedPropertyCandidate isc)
        {
            SnmpMibNode other = isc as SnmpMibNode;
            if (other == null)
            {
                return;
            }
            ObjectId = other.ObjectId;
            ObjectSubId = other.ObjectSubId;
            Description = other.Description;
            Module = other.Module;
            Syntax = other.Syntax;
            RequestIntervall = other.RequestIntervall;
            IsTable = other.IsTable;
            Type = other.Type;
            ObjectType = other.ObjectType;
            Access = other.Access;
            AccessType = other.AccessType;
            IsSingleTableObject = other.IsSingleTableObject;
            NoOfEntries = other.NoOfEntries;
            Selected = other.Selected;
        }

        /// <summary>
        /// The .NET type of the node's values (a read node sends them, a writable one takes them).
        /// </summary>
        public Type GetTypeSending()
        {
            switch (Type)
            {
                case SnmpValueTypes.Boolean:
                    return typeof(bool);
                case SnmpValueTypes.SignedInteger32:
                    return typeof(int);
                case SnmpValueTypes.UnsignedInteger32:
                    return typeof(uint);
                case SnmpValueTypes.UnsignedInteger64:
                    return typeof(ulong);
                case SnmpValueTypes.Float:
                    return typeof(double);
                default:
                    return typeof(string);
            }
        }

        public Type[] GetTypeReceiving()
        {
            return new Type[] { GetTypeSending() };
        }
        #endregion ISharedPropertyCandidate
    }
}

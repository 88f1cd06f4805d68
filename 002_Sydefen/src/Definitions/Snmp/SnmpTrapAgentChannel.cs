using System;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Snmp
{
    /// <summary>
    /// A channel of the trap agent: a value received on its shared property is sent as a trap with
    /// the channel's OID (and v1 trap number), as a value of the channel's type.
    /// </summary>
    [Serializable]
    public class SnmpTrapAgentChannel : ISharedPropertyCandidate
    {
        public int ID { get; set; }

        public string Name { get; set; } = "";

        public SharedPropertyID SPID { get; set; }

        public string ObjectId { get; set; } = "";

        public int V1TrapNumber { get; set; }

        public SnmpValueTypes Type { get; set; } = SnmpValueTypes.String;

        [NonSerialized]
        private bool _InUse;

        public string GetName()
        {
            return Name;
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
            _InUse = bInUse;
        }

        public bool GetInUse()
        {
            return _InUse;
        }

        public void CopyFrom(ISharedPropertyCandidate isc)
        {
            SnmpTrapAgentChannel other = isc as SnmpTrapAgentChannel;
            if (other == null)
            {
                return;
            }
            Name = other.Name;
            ObjectId = other.ObjectId;
            V1TrapNumber = other.V1TrapNumber;
            Type = other.Type;
        }

        /// <summary>
        /// The channel only takes values: it sends none.
        /// </summary>
        public Type GetTypeSending()
        {
            return null;
        }

        /// <summary>
        /// The .NET type of the values the channel's shared property takes.
        /// </summary>
        public Type[] GetTypeReceiving()
        {
            switch (Type)
            {
                case SnmpValueTypes.Boolean:
                    return new Type[] { typeof(bool) };
                case SnmpValueTypes.SignedInteger32:
                    return new Type[] { typeof(int) };
                case SnmpValueTypes.UnsignedInteger32:
                    return new Type[] { typeof(uint) };
                case SnmpValueTypes.UnsignedInteger64:
                    return new Type[] { typeof(ulong) };
                case SnmpValueTypes.Float:
                    return new Type[] { typeof(double) };
                default:
                    return new Type[] { typeof(string) };
            }
        }
    }
}

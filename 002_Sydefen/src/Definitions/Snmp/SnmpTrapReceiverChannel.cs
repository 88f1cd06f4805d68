using System;
using System.Collections.Generic;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Snmp
{
    /// <summary>
    /// A sender whose traps the trap receiver takes: its version and SNMPv3 security, and which of its
    /// traps the channel takes (a v1 trap by enterprise and trap number, a later one by trap OID,
    /// from any sender or from SourceIp) with how many of their values, of which type.
    /// </summary>
    [Serializable]
    public class SnmpTrapReceiverChannel : ISharedPropertyCandidate
    {
        public int ID { get; set; }

        public SharedPropertyID SPID { get; set; }

        public string Description { get; set; } = "";

        /// <summary>
        /// Name of the sending device (its enterprise, as the editor shows it).
        /// </summary>
        public string Device { get; set; } = "";

        public string SourceIp { get; set; } = "";

        public string ManagerIp { get; set; } = "";

        public ushort ManagerPort { get; set; } = 162;

        public SnmpTrapReceiver.TrapTypes TrapType { get; set; } = SnmpTrapReceiver.TrapTypes.Specific;

        public string V1EnterpriseOid { get; set; } = "";

        public int V1TrapNumber { get; set; }

        public string V23ObjectId { get; set; } = "";

        public int NumberOfValues { get; set; } = 1;

        /// <summary>
        /// The names of the objects (values) a v2c/v3 notification carries, as the MIB lists them.
        /// </summary>
        public List<string> Objects { get; set; } = new List<string>();

        /// <summary>
        /// The object names of a text as the editor shows them (separated by commas).
        /// </summary>
        public List<string> GetObjectsList(string objects)
        {
            List<string> list = new List<string>();
            foreach (string name in (objects ?? "").Split(','))
            {
                if (name.Trim().Length > 0)
                {
                    list.Add(name.Trim());
                }
            }
            return list;
        }

        /// <summary>
        /// The object names as one text, separated by commas.
        /// </summary>
        public string GetObjectsString(List<string> objects)
        {
            return objects == null ? "" : string.Join(",", objects);
        }

        public SnmpValueTypes Type { get; set; } = SnmpValueTypes.String;

        public string Name { get; set; } = "";

        public SnmpVersion Version { get; set; } = SnmpVersion.Ver2;

        public string User { get; set; } = "";

        public AuthenticationProtocol AuthProt { get; set; } = AuthenticationProtocol.None;

        public string AuthPass { get; set; } = "";

        public PrivacyProtocol PrivProt { get; set; } = PrivacyProtocol.None;

        public string PrivPass { get; set; } = "";
    
        [NonSerialized]
        private bool _InUse;

        #region ISharedPropertyCandidate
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
            SnmpTrapReceiverChannel other = isc as SnmpTrapReceiverChannel;
            if (other == null)
            {
                return;
            }
            Name = other.Name;
            Description = other.Description;
            Device = other.Device;
            SourceIp = other.SourceIp;
            TrapType = other.TrapType;
            V1EnterpriseOid = other.V1EnterpriseOid;
            V1TrapNumber = other.V1TrapNumber;
            V23ObjectId = other.V23ObjectId;
            NumberOfValues = other.NumberOfValues;
            Objects = new List<string>(other.Objects ?? new List<string>());
            Type = other.Type;
            Version = other.Version;
        }

        /// <summary>
        /// The .NET type of the values the channel sends (each of its NumberOfValues).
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
                case SnmpValueTypes.Integer64:
                    return typeof(double);
                default:
                    return typeof(string);
            }
        }

        public Type[] GetTypeReceiving()
        {
            return null;
        }
        #endregion ISharedPropertyCandidate
    }
}

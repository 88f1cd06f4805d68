using System;

namespace Sydefen.Definitions.Snmp
{
    /// <summary>
    /// The MODULE-IDENTITY of the MIB module an agent component exports for its channels: module name,
    /// OID, last update, organization, contact, description and revision.
    /// </summary>
    [Serializable]
    public class MibModuleIdentity : ICloneable
    {
        public string name { get; set; } = "";

        public string objectId { get; set; } = "";

        public string lastUpdated { get; set; } = "";

        public string organization { get; set; } = "";

        public string contactInfo { get; set; } = "";

        public string description { get; set; } = "";

        public string revision { get; set; } = "";

        public string revisionDescription { get; set; } = "";

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}

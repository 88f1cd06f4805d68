using Sydefen.Definitions.IDs;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets.LookupEditor
{
    /// <summary>
    /// One CYTEZA interface entry: connector type, the name shown, and the connection string.
    /// </summary>
    [DataContractAttribute()]
    public class CytezaInterface
    {
        [DataMemberAttribute()]
        public string ConnectorType { get; set; }
        [DataMemberAttribute()]
        public string DisplayName { get; set; }
        [DataMemberAttribute()]
        public string ConnectorString { get; set; }

        public CytezaInterface() { }
    }
    /// <summary>
    /// List of available CYTEZA interfaces.
    /// </summary>
    [DataContractAttribute()]
    public class CytezaInterfacesDataPacket : SydefenDataPacket
    {
        /// <summary>
        /// Starts true and is not updated when the list is filled, so the sender must clear it
        /// itself.
        /// </summary>
        [DataMemberAttribute()]
        public bool IsEmpty { get; set; } = true;

        /// <summary>
        /// Starts empty so a new packet's list is never null.
        /// </summary>
        [DataMemberAttribute()]
        public List<CytezaInterface> CytezaInterfaceList { get; set; } = new List<CytezaInterface>();

        public CytezaInterfacesDataPacket() { }
        public CytezaInterfacesDataPacket(PPCID ID) => this.ID = ID;
        
    }
}

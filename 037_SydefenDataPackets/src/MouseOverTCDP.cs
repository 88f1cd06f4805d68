using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// liefert die Änderungen zur Mouse Over Animation
    /// </summary>
    [DataContract]
    public class MouseOverTCDP : SydefenDataPacket
    {
        /// <summary>
        /// The parameterless form leaves ID null.
        /// </summary>
        public MouseOverTCDP() : base() { }
        public MouseOverTCDP(PPCID eisid) : base(eisid) { }

        /// <summary>
        /// Mouse Over Info
        /// </summary>
        [DataMember]
        public bool MouseOver { get; set; }
    }
}

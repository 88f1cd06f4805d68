using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Info;

namespace Sydefen.Component.Definitions.Communication
{
    /// <summary>
    /// A net: the shared properties it connects, named by their component and internal name. A
    /// value one of them sends reaches all the others. Nets are saved with their project
    /// (Project.SydefenNet, one NET element a net).
    /// </summary>
    [Serializable]
    [XmlType("NET")]
    [XmlRoot("NET")]
    public class SydefenNet
    {
        /// <summary>
        /// ID of the net in its project; 0 is "no net".
        /// </summary>
        public uint NETID { get; set; }

        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// The connected shared properties (ComponentID and SPName name each).
        /// </summary>
        public NetworkSharedPropertyInfoList SPs { get; set; } = new NetworkSharedPropertyInfoList();
    }
}

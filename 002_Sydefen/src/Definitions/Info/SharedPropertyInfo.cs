using System;
using Sydefen.Definitions.IDs;

namespace Sydefen.Definitions.Info
{
    /// <summary>
    /// What the editor shows of one shared property of a component: its names, type, net and the
    /// other shared properties of that net.
    /// </summary>
    [Serializable]
    public class SharedPropertyInfo
    {
        /// <summary>
        /// Internal name of the shared property.
        /// </summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Name shown to the user; the component may set a better one than the internal name.
        /// </summary>
        public string DisplayName { get; set; } = string.Empty;

        public SharedPropertyID SPID { get; set; }

        /// <summary>
        /// Id of the net the property is joined to, 0 when it is in no net.
        /// </summary>
        public uint NETID { get; set; }

        public SharedPropertyBehaviour Behaviour { get; set; }

        /// <summary>
        /// True for a property the component always has (not one made from a candidate).
        /// </summary>
        public bool IsStatic { get; set; }

        /// <summary>
        /// Type of the values the property carries, as shown in the editor.
        /// </summary>
        public string SPType { get; set; } = string.Empty;

        /// <summary>
        /// Bus address(es) behind the property, for components that have them.
        /// </summary>
        public string GroupAddress { get; set; } = string.Empty;

        public string GroupAddressName { get; set; } = string.Empty;

        /// <summary>
        /// The other members of the property's net.
        /// </summary>
        public NetworkSharedPropertyInfoList NetSPs { get; set; } = new NetworkSharedPropertyInfoList();
    }
}

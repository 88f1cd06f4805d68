using System;
using Sydefen.Definitions.IDs;

namespace Sydefen.Definitions.Info
{
    /// <summary>
    /// A component as the solution tree shows it.
    /// </summary>
    [Serializable]
    public class ComponentInfo
    {
        /// <summary>
        /// A field: the solution tree sets parts of it (MakroPanelID) in place.
        /// </summary>
        public PPCID ID;

        /// <summary>
        /// The page, or the container component, the component lies in.
        /// </summary>
        public PPCID ParentID { get; set; }

        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Component type name, e.g. "MakroPanelComponent".
        /// </summary>
        public string Type { get; set; } = string.Empty;

        /// <summary>
        /// Id of the macro container the component belongs to, 0 when it is in none.
        /// </summary>
        public uint MakroContainerAutoID { get; set; }

        /// <summary>
        /// Drawing layer of the component on its page.
        /// </summary>
        public byte LayerID { get; set; }
    }
}

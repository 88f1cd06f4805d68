using System;
using Sydefen.Definitions.IDs;

namespace Sydefen.Definitions.Info
{
    /// <summary>
    /// A shared property of another component in the same net, with the names that say where it
    /// lies.
    /// </summary>
    [Serializable]
    public class NetworkSharedPropertyInfo
    {
        public PPCID ComponentID { get; set; }

        public SharedPropertyID SPID { get; set; }

        public string ProjectName { get; set; } = string.Empty;

        public string PageName { get; set; } = string.Empty;

        public string ComponentName { get; set; } = string.Empty;

        public string SPName { get; set; } = string.Empty;

        public string SPDisplayName { get; set; } = string.Empty;
    }
}

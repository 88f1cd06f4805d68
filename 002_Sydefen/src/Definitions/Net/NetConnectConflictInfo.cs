using System;

namespace Sydefen.Definitions.Net
{
    /// <summary>
    /// Names of the two shared properties being joined and of the nets they are in.
    /// </summary>
    [Serializable]
    public class NetConnectConflictInfo
    {
        public string SourceSPName { get; set; } = string.Empty;

        public string SourceNetName { get; set; } = string.Empty;

        public string DestinationSPName { get; set; } = string.Empty;

        public string DestinationNetName { get; set; } = string.Empty;
    }
}

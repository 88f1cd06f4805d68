using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.GlobalCache
{
    /// <summary>
    /// The ports of a GlobalCache component, found by their ID as text, with the gateway's address
    /// (the editor asks the gateway for its ports there).
    /// </summary>
    [Serializable]
    public class GlobalCacheConnectorList : SharedPropertyCandidateDictionary<GlobalCacheConnector>
    {
        public string Server { get; set; } = string.Empty;

        /// <summary>
        /// Names the editor does not give a new connector (the component's other shared properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}

using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.GlobalCache
{
    /// <summary>
    /// The IR codes of a GlobalCache component, found by their ID as text.
    /// </summary>
    [Serializable]
    public class GlobalCacheIrCodeList : SharedPropertyCandidateDictionary<GlobalCacheIRCode>
    {
        /// <summary>
        /// Names the editor does not give a new code.
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}

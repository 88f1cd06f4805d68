using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Multiconverter
{
    /// <summary>
    /// The inputs of a multiconverter, by the number as text, in the order they were added.
    /// </summary>
    [Serializable]
    public class MulticonverterInputEntryList : SharedPropertyCandidateDictionary<MulticonverterInputEntry>
    {
        /// <summary>
        /// Names the editor must not give to an entry (names of the component's other properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}

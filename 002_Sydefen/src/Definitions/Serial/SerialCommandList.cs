using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Serial
{
    /// <summary>
    /// The commands of the serial component, by their ID as text.
    /// </summary>
    [Serializable]
    public class SerialCommandList : SharedPropertyCandidateDictionary<SerialCommand>
    {
        /// <summary>
        /// Names the editor must not give to a command (names of the component's other properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}

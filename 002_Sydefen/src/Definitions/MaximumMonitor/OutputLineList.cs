using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.MaximumMonitor
{
    /// <summary>
    /// The outputs of the maximum monitor, by their ID as text.
    /// </summary>
    [Serializable]
    public class OutputLineList : SharedPropertyCandidateDictionary<OutputLine>, ICloneable
    {
        /// <summary>
        /// Names the editor must not give to an output (names of the component's other properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();

        /// <summary>
        /// A list of copies of the outputs.
        /// </summary>
        public object Clone()
        {
            OutputLineList copy = new OutputLineList();
            foreach (string key in Keys)
            {
                copy.Add(key, (OutputLine)this[key].Clone());
            }
            copy.UnallowedNames.AddRange(UnallowedNames);
            return copy;
        }
    }
}

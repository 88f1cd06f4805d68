using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.FaultManager
{
    /// <summary>
    /// The fault manager's message definitions, keyed by their identifier (the ID as text), in
    /// the order they were added.
    /// </summary>
    [Serializable]
    public class FaultManagerMessageDefinitionList : SharedPropertyCandidateDictionary<FaultManagerMessageDefinition>, ICloneable
    {
        /// <summary>
        /// Names the editor does not give a new message (the component's other shared properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();

        /// <summary>
        /// Removes the message with this identifier (the ID as text), if there is one.
        /// </summary>
        public void RemoveEntry(string identifier)
        {
            Remove(identifier);
        }

        public object Clone()
        {
            FaultManagerMessageDefinitionList copy = new FaultManagerMessageDefinitionList();
            foreach (FaultManagerMessageDefinition definition in Values)
            {
                copy.Add((FaultManagerMessageDefinition)definition.Clone());
            }
            copy.UnallowedNames.AddRange(UnallowedNames);
            return copy;
        }
    }
}

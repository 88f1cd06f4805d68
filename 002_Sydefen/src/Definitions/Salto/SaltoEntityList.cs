using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Salto
{
    /// <summary>
    /// The Salto objects of a component, by their ID.
    /// </summary>
    [Serializable]
    public class SaltoEntityList : SharedPropertyCandidateDictionary<SaltoEntity>
    {
        /// <summary>
        /// The component's connection, handed to the entity editor (which reads the objects of the
        /// Salto system through it); not saved.
        /// </summary>
        [NonSerialized]
        public ConnectionConfig _Connection;

        /// <summary>
        /// Names the editor must not give to an entry (names of the component's other properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}

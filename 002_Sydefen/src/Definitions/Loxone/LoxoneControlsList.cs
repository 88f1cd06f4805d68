using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Loxone
{
    /// <summary>
    /// The controls of a Loxone component, keyed by their ID; the Miniserver's structure file
    /// (LoxAPP3.json) they were read from and the connection the editor read it over.
    /// </summary>
    [Serializable]
    public class LoxoneControlsList : SharedPropertyCandidateDictionary<LoxoneControl>
    {
        public ConnectionConfig Connection { get; set; } = new ConnectionConfig();

        public string StructureJson { get; set; } = "";

        public StringList UnallowedNames { get; set; } = new StringList();
    }
}

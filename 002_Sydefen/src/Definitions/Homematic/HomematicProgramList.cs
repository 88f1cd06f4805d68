using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Homematic
{
    /// <summary>
    /// The programs of the Homematic component, by ise id; the editor reads them from the central
    /// unit through the component's connection.
    /// </summary>
    [Serializable]
    public class HomematicProgramList : SharedPropertyCandidateDictionary<HomematicProgram>
    {
        [XmlIgnore]
        public ConnectionConfig Connection;

        public StringList UnallowedNames { get; set; } = new StringList();
    }
}

using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Homematic
{
    /// <summary>
    /// The system variables of the Homematic component, by ID; the editor reads them from the
    /// central unit through the component's connection.
    /// </summary>
    [Serializable]
    public class HomematicSystemVariableList : SharedPropertyCandidateDictionary<HomematicSystemVariable>
    {
        [XmlIgnore]
        public ConnectionConfig Connection;

        [XmlIgnore]
        public int GlobalUpdateIntervall;

        public StringList UnallowedNames { get; set; } = new StringList();
    }
}

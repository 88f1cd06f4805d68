using System;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Nanoleaf
{
    /// <summary>
    /// The panels of the Nanoleaf component, by panel ID; the editor reads the layout from the
    /// controller through the component's connection.
    /// </summary>
    [Serializable]
    public class PanelList : SharedPropertyCandidateDictionary<Panel>
    {
        [XmlIgnore]
        public ConnectionConfig Connection;
    }
}

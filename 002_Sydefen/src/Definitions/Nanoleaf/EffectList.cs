using System;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Nanoleaf
{
    /// <summary>
    /// The effects of the Nanoleaf component, by name; the editor reads them from the controller
    /// through the component's connection.
    /// </summary>
    [Serializable]
    public class EffectList : SharedPropertyCandidateDictionary<Effect>
    {
        [XmlIgnore]
        public ConnectionConfig Connection;
    }
}

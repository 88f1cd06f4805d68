using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.FrogBlue
{
    /// <summary>
    /// The FrogBlue component's devices, by ID; the editor keeps the component's connection
    /// (not stored).
    /// </summary>
    [Serializable]
    public class FrogBlueDeviceList : SharedPropertyCandidateDictionary<FrogBlueDevice>
    {
        [XmlIgnore]
        public ConnectionConfig Connection { get; set; }

        public StringList UnallowedNames { get; set; } = new StringList();
    }
}

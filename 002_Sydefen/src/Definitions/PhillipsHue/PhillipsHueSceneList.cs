using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.PhillipsHue
{
    /// <summary>
    /// The scenes of a Hue component, keyed by their ID; the bridge the editor reads them from
    /// (not stored).
    /// </summary>
    [Serializable]
    public class PhillipsHueSceneList : SharedPropertyCandidateDictionary<PhillipsHueScene>
    {
        [XmlIgnore]
        public PhillipsHueServerData ServerData { get; set; }

        public StringList UnallowedNames { get; set; } = new StringList();
    }
}

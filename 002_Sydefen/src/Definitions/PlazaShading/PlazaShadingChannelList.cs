using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.PlazaShading
{
    /// <summary>
    /// The motors of the Plaza shading component.
    /// </summary>
    [Serializable]
    public class PlazaShadingChannelList : SharedPropertyCandidateDictionary<PlazaShadingChannel>
    {
    }
}

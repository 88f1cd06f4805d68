using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.LightScene
{
    /// <summary>
    /// The channels of the light scene component, by the number as text, in the order they were
    /// added.
    /// </summary>
    [Serializable]
    public class LightSceneChannelList : SharedPropertyCandidateDictionary<LightSceneChannel>
    {
    }
}

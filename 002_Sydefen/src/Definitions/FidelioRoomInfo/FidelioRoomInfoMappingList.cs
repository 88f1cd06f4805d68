using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.FidelioRoomInfo
{
    /// <summary>
    /// The room mappings of a FidelioRoomInfo component, keyed by room.
    /// </summary>
    [Serializable]
    public class FidelioRoomInfoMappingList : SharedPropertyCandidateDictionary<FidelioRoomInfoMapping>
    {
    }
}

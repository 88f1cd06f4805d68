using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.EVIS
{
    /// <summary>
    /// The scanners of an EVIS component, by their ID.
    /// </summary>
    [Serializable]
    public class EVISScannerList : SharedPropertyCandidateDictionary<EVISScanner>
    {
    }
}

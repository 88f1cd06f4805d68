using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Feig
{
    /// <summary>
    /// The readers of the FEIG access component, by their ID as text.
    /// </summary>
    [Serializable]
    public class FeigScannerList : SharedPropertyCandidateDictionary<FeigScanner>
    {
    }
}

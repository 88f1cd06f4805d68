using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.eKey
{
    /// <summary>
    /// The scanners of an eKey component, by their ID.
    /// </summary>
    [Serializable]
    public class eKeyScannerList : SharedPropertyCandidateDictionary<eKeyScanner>
    {
    }
}

using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.SunForecast
{
    /// <summary>
    /// The panel groups of the sun forecast; their forecasts are added up.
    /// </summary>
    [Serializable]
    public class PanelGroupList : SharedPropertyCandidateDictionary<PanelGroup>
    {
    }
}

using System;

namespace Sydefen.Definitions.Info
{
    /// <summary>
    /// The master page of a page, chosen from the master pages of the solution; stored like a page
    /// switch's page (only the chosen id).
    /// </summary>
    [Serializable]
    public class MasterPageSolutionInfo : SwitchPageSolutionInfo
    {
    }
}

using Sydefen.Definitions.Lists;

namespace Sydefen.Definitions
{
    /// <summary>
    /// The languages chosen for translation changed; LCIDs holds the culture ids now selected.
    /// </summary>
    public delegate void UpdateLCIDListDelegate(IntegerList LCIDs);
}

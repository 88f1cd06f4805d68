using Sydefen.Definitions.IDs;

namespace Sydefen.Component.Definitions.Communication
{
    /// <summary>
    /// Returns the ID of the component that owns a shared property. Components hand their GetID
    /// method to the shared property bag, so a shared property always asks its component for the
    /// current ID instead of keeping a copy of it.
    /// </summary>
    /// <returns>project/page/component ID of the owning component</returns>
    public delegate PPCID GetComponentIDDelegate();
}

using System;

namespace Sydefen.Definitions.NestedList
{
    /// <summary>
    /// The structure of a nested list (the NestedList component's nodes). Written for the editor's
    /// command facade, which only tells a property change of this type from others (such changes
    /// are not kept for undo); the nodes themselves come with the NestedList parts.
    /// </summary>
    [Serializable]
    public class NestedListDefinitionList
    {
    }
}

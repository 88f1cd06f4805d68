using System.Collections.Generic;

namespace Sydefen.Definitions.Lists
{
    /// <summary>
    /// The user deleted the custom variables of the given tree nodes.
    /// </summary>
    public delegate void DeleteCustomVariable(List<int> CustomVarNodeIds);
}

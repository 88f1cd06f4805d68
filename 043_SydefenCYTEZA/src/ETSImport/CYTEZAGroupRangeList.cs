using System.Collections.Generic;

using Sydefen.Definitions;

namespace Sydefen.CYTEZA.ETSImport
{
    /// <summary>
    /// A named list type for CYTEZAGroupRange items, with no added behaviour.
    /// </summary>
    public class CYTEZAGroupRangeList : List<CYTEZAGroupRange>
    {
        public CYTEZAGroupRangeList()
        {
        }
    }
}

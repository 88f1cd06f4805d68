using System;
using Sydefen.Definitions.IDs;

namespace Sydefen.Definitions
{
    /// <summary>
    /// A component moved to another parent: its id and parent before and after the move (the id
    /// changes when it moves to another page).
    /// </summary>
    [Serializable]
    public class ComponentMoveInfo
    {
        public PPCID OldID { get; set; }

        public PPCID NewID { get; set; }

        public PPCID OldParentID { get; set; }

        public PPCID NewParentID { get; set; }
    }
}

using System;
using Sydefen.Definitions.IDs;

namespace Sydefen.Definitions.DragAndDrop
{
    /// <summary>
    /// A dragged node of the solution tree: the project, page or component and the node it hung
    /// below.
    /// </summary>
    [Serializable]
    public class ItemDragPacket
    {
        public PPCID ID { get; set; }

        public PPCID ParentID { get; set; }
    }
}

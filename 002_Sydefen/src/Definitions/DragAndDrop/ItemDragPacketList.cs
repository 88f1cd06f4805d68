using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.DragAndDrop
{
    [Serializable]
    public class ItemDragPacketList : List<ItemDragPacket>
    {
    }
}

/*
 * Internal packet type adding no data or serialization code to DragAndDropPacket.
 */
using Sydefen.Definitions.DragAndDrop;

namespace Sydefen.Editor.Definitions.DragAndDrop
{
    class ImageDragAndDropPacket : DragAndDropPacket
    {
        public ImageDragAndDropPacket()
            : base()
        {
        }
     

 

    }
}

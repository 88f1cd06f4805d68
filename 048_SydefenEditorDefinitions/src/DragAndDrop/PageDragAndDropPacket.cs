/*
 * Serializable drag-and-drop packet with one item list, built like ComponentDragAndDropPacket: the
 * list is written and read under the key "_Items".
 */
using System;

using Sydefen.Definitions.DragAndDrop;
using Sydefen.Definitions.IDs;
using Sydefen.Editor.Definitions;
using System.Runtime.Serialization;

namespace Sydefen.Editor.Definitions.DragAndDrop
{
    [Serializable]
    public class PageDragAndDropPacket : DragAndDropPacket
    {
        /// <summary>
        /// Empty at start, so it is never null unless a caller assigns null.
        /// </summary>
        private ItemDragPacketList _Items = new ItemDragPacketList();

        public PageDragAndDropPacket()
            : base()
        {
        }


        public ItemDragPacketList Items
        {
            get { return _Items; }
            set { _Items = value; }
        }


        /// <summary>
        /// GetValue throws SerializationException if "_Items" is missing, so this key and the one
        /// in GetObjectData must change together.
        /// </summary>
        protected PageDragAndDropPacket(SerializationInfo info, StreamingContext context)
            : base()
        {

            _Items = (ItemDragPacketList)info.GetValue("_Items", typeof(ItemDragPacketList));
        }
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {

            info.AddValue("_Items", _Items, typeof(ItemDragPacketList));
        }

    }
}

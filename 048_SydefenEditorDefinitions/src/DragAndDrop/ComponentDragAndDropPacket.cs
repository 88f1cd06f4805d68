/*
 * Serializable drag-and-drop packet holding a list of dragged items; GetObjectData stores the list
 * under the key "_Items" and the protected constructor reads it back from that key.
 */
using System;


using Sydefen.Definitions.DragAndDrop;
using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.Definitions.IDs;

using System.Runtime.Serialization;

namespace Sydefen.Editor.Definitions.DragAndDrop
{
    [Serializable]
    public class ComponentDragAndDropPacket : DragAndDropPacket
    {
        /// <summary>
        /// Starts as an empty list, so Items isn't null unless a caller assigns null.
        /// </summary>
        private ItemDragPacketList _Items = new ItemDragPacketList();

        public ComponentDragAndDropPacket()
            : base()
        {
        }
 
        public ItemDragPacketList Items
        {
            get { return _Items; }
            set { _Items = value; }
        }


        protected ComponentDragAndDropPacket(SerializationInfo info, StreamingContext context)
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

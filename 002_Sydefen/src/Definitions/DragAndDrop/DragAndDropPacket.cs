using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DragAndDrop
{
    /// <summary>
    /// Base of the data the editor's drag and drop carries between its windows; serializable, so
    /// the data object can hold it.
    /// </summary>
    [Serializable]
    public class DragAndDropPacket : ISerializable
    {
        public DragAndDropPacket()
        {
        }

        protected DragAndDropPacket(SerializationInfo info, StreamingContext context)
        {
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }
    }
}

using System;
using Sydefen.Definitions.IDs;

namespace Sydefen.Definitions.DragAndDrop
{
    /// <summary>
    /// A shared property dragged to join it to a net.
    /// </summary>
    [Serializable]
    public class SharedPropertyDragAndDropPacket : IDisposable
    {
        public SharedPropertyPacketID SPPID { get; set; }

        public void Dispose()
        {
            SPPID = null;
        }
    }
}

using System;

namespace Sydefen.Definitions.IDs
{
    /// <summary>
    /// A request to join two shared properties in one net (e.g. by drag and drop): Source is the
    /// dragged property, Destination the one it was dropped on.
    /// </summary>
    [Serializable]
    public class NetSPPacket : IDisposable
    {
        public SharedPropertyPacketID Source { get; set; }

        public SharedPropertyPacketID Destination { get; set; }

        public void Dispose()
        {
            Source = null;
            Destination = null;
        }
    }
}

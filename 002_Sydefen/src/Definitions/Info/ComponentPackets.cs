using System;

namespace Sydefen.Definitions.Info
{
    /// <summary>
    /// Packet of the components of a page as the solution files store them; the serializers are
    /// registered for it at start-up.
    /// </summary>
    [Serializable]
    public class ComponentPackets
    {
    }
}

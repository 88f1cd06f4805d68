using System;

namespace Sydefen.Definitions.Graphic
{
    /// <summary>
    /// Serializable stand-in of a WPF brush in the solution files; its serializer is registered
    /// at start-up.
    /// </summary>
    [Serializable]
    public class WPFBrushSerializableSurrogate
    {
    }
}

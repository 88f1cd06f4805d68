using System;

namespace Sydefen.Definitions.Serialization
{
    /// <summary>
    /// Header of a saved Page file; its serializer is registered at start-up.
    /// </summary>
    [Serializable]
    public class PageSerializationInfo
    {
    }
}

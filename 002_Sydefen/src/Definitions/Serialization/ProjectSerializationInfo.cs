using System;

namespace Sydefen.Definitions.Serialization
{
    /// <summary>
    /// Header of a saved Project file; its serializer is registered at start-up.
    /// </summary>
    [Serializable]
    public class ProjectSerializationInfo
    {
    }
}

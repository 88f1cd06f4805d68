using System;

namespace Sydefen.Definitions.IDs
{
    /// <summary>
    /// Tag of a tree node that only groups other nodes (no solution node of its own); nodes below
    /// it are handled as if they hung below their component.
    /// </summary>
    [Serializable]
    public class DummyID : SydefenID
    {
        public bool IsEmpty()
        {
            return true;
        }
    }
}

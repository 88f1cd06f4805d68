using System;

namespace Sydefen.Definitions.IDs
{
    /// <summary>
    /// Tag of a tree node that groups the dynamic shared properties of a component (a folder of
    /// the communication window); it names no node of the solution.
    /// </summary>
    [Serializable]
    public class DummyDynamicFolderID : SydefenID
    {
        public bool IsEmpty()
        {
            return true;
        }
    }
}

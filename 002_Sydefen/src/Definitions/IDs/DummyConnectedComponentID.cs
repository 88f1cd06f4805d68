using System;

namespace Sydefen.Definitions.IDs
{
    /// <summary>
    /// Tag of a tree node that stands for a shared property of another component joined to the
    /// same net: the other component's id and the id of the shared property whose net it is.
    /// </summary>
    [Serializable]
    public class DummyConnectedComponentID : SydefenID
    {
        public PPCID ComponentID { get; set; }

        public SharedPropertyID SpID { get; set; }

        public DummyConnectedComponentID(PPCID ComponentID, SharedPropertyID SPID)
        {
            this.ComponentID = ComponentID;
            this.SpID = SPID;
        }

        public bool IsEmpty()
        {
            return ComponentID.IsEmpty();
        }
    }
}

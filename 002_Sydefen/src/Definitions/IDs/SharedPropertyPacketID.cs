using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.IDs
{
    /// <summary>
    /// Names one shared property of one component: the component's id, the property's id and,
    /// for a component inside a macro panel, the macro id.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://Sydefen/DataExchange")]
    public class SharedPropertyPacketID
    {
        [DataMember]
        public PPCID ComponentID;

        [DataMember]
        public SharedPropertyID SPID;

        [DataMember]
        public uint ComponentMakroID;

        [DataMember]
        public bool IsMakroComponent;

        public SharedPropertyPacketID()
        {
        }

        public SharedPropertyPacketID(PPCID ComponentID, SharedPropertyID SPID, uint ComponentMakroID, bool IsMakroComponent)
        {
            this.ComponentID = ComponentID;
            this.SPID = SPID;
            this.ComponentMakroID = ComponentMakroID;
            this.IsMakroComponent = IsMakroComponent;
        }

        /// <summary>
        /// Equal when all four parts are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            SharedPropertyPacketID other = obj as SharedPropertyPacketID;
            return other != null && other.ComponentID == ComponentID && other.SPID == SPID
                && other.ComponentMakroID == ComponentMakroID && other.IsMakroComponent == IsMakroComponent;
        }

        public override int GetHashCode()
        {
            return ComponentID.GetHashCode() ^ SPID.GetHashCode() ^ (int)ComponentMakroID;
        }

        public override string ToString()
        {
            return ComponentID.ToString() + "/" + SPID.ToString();
        }
    }
}

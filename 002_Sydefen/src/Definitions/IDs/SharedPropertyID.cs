using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.IDs
{
    /// <summary>
    /// Id of a shared property (an in- or output of a component). new SharedPropertyID() is the
    /// empty id, which the owner replaces by a generated one when it adds the property.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://Sydefen/DataExchange")]
    public struct SharedPropertyID : SydefenID
    {
        /// <summary>
        /// The empty id of a property that has none yet.
        /// </summary>
        public static readonly SharedPropertyID Undefined = new SharedPropertyID(Guid.Empty);

        [DataMember]
        public Guid ID;

        public SharedPropertyID(Guid ID)
        {
            this.ID = ID;
        }

        public void GenerateNewID()
        {
            ID = Guid.NewGuid();
        }

        public bool IsEmpty()
        {
            return ID == Guid.Empty;
        }

        public override bool Equals(object obj)
        {
            return obj is SharedPropertyID && ((SharedPropertyID)obj).ID == ID;
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        public static bool operator ==(SharedPropertyID a, SharedPropertyID b)
        {
            return a.ID == b.ID;
        }

        public static bool operator !=(SharedPropertyID a, SharedPropertyID b)
        {
            return a.ID != b.ID;
        }

        public override string ToString()
        {
            return ID.ToString();
        }
    }
}

using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.IDs
{
    /// <summary>
    /// Guid based id of users, user groups and rights.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://Sydefen/DataExchange")]
    public struct GuidID
    {
        [DataMember]
        public Guid ID;

        public GuidID(Guid ID)
        {
            this.ID = ID;
        }

        /// <summary>
        /// A new, unique id.
        /// </summary>
        public static GuidID Create()
        {
            return new GuidID(Guid.NewGuid());
        }

        public bool IsEmpty()
        {
            return ID == Guid.Empty;
        }

        public override bool Equals(object obj)
        {
            return obj is GuidID && ((GuidID)obj).ID == ID;
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        public static bool operator ==(GuidID a, GuidID b)
        {
            return a.ID == b.ID;
        }

        public static bool operator !=(GuidID a, GuidID b)
        {
            return a.ID != b.ID;
        }

        public override string ToString()
        {
            return ID.ToString();
        }
    }
}

using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.HoneywellMbSecure
{
    /// <summary>
    /// An object of the MB-Secure panel the component serves (a partition, partition member,
    /// access point, door, peripheral, input, output, detector or macro): its object ID on the
    /// panel, the object it belongs to (Owner), a door's two access points (AP1, AP2) and its
    /// point numbers. Its key in the list is its name; its shared properties are named by the
    /// object IDs (HelperFunctions), so a changed object ID renames them.
    /// </summary>
    [Serializable]
    public class HoneywellMbSecureChannel : SharedPropertyCandidateEntry, ICloneable
    {
        #region Properties
        public string ObjectID { get; set; } = string.Empty;

        /// <summary>
        /// The object ID of the object this one belongs to (a member's partition, an input's
        /// peripheral), empty for none.
        /// </summary>
        public string Owner { get; set; } = string.Empty;

        public ClassNames ClassName { get; set; }

        public ClassTypes ClassType { get; set; }

        /// <summary>
        /// A door's access points (their object IDs), empty for none.
        /// </summary>
        public string AP1 { get; set; } = string.Empty;

        public string AP2 { get; set; } = string.Empty;

        public string PointId { get; set; } = string.Empty;

        public string PointId2 { get; set; } = string.Empty;
        #endregion Properties

        #region ISharedPropertyCandidate
        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            HoneywellMbSecureChannel other = (HoneywellMbSecureChannel)isc;
            Name = other.Name;
            ObjectID = other.ObjectID;
            Owner = other.Owner;
            ClassName = other.ClassName;
            ClassType = other.ClassType;
            AP1 = other.AP1;
            AP2 = other.AP2;
            PointId = other.PointId;
            PointId2 = other.PointId2;
        }

        /// <summary>
        /// The channel's shared properties are made by the component (states and commands).
        /// </summary>
        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[0];
        }
        #endregion ISharedPropertyCandidate

        public object Clone()
        {
            HoneywellMbSecureChannel copy = new HoneywellMbSecureChannel();
            copy.CopyFrom(this);
            copy.SPID = SPID;
            return copy;
        }
    }
}

using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Rapix
{
    /// <summary>
    /// A flag of the Rapix controller, addressed by its group and its number in the group; the
    /// entry's Name names its shared property (Flag#Name).
    /// </summary>
    [Serializable]
    public class RapixFlagChannel : SharedPropertyCandidateEntry, ICloneable
    {
        /// <summary>
        /// Key of the entry in its list.
        /// </summary>
        public int ID { get; set; }

        public int GroupId { get; set; }

        public string GroupName { get; set; } = "";

        public int FlagId { get; set; }

        public string FlagName { get; set; } = "";

        public string GetSpNameFromFlagChannelName()
        {
            return HelperFunctions.GetSpNameFromFlagChannelName(this);
        }

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            RapixFlagChannel other = isc as RapixFlagChannel;
            if (other == null)
            {
                return;
            }
            Name = other.Name;
            SPID = other.SPID;
            ID = other.ID;
            GroupId = other.GroupId;
            GroupName = other.GroupName;
            FlagId = other.FlagId;
            FlagName = other.FlagName;
        }

        public override Type GetTypeSending()
        {
            return typeof(bool);
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(bool) };
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}

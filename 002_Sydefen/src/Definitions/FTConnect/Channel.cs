using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.FTConnect
{
    /// <summary>
    /// A device (door) of the controller: its number and the name of its shared properties.
    /// </summary>
    [Serializable]
    public class Channel : SharedPropertyCandidateEntry
    {
        public int DeviceId { get; set; }

        /// <summary>
        /// Kind of the device as the controller reports it; 1 is a door, the only kind that gets
        /// shared properties.
        /// </summary>
        public int DeviceType { get; set; } = 1;

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            Channel other = (Channel)isc;
            Name = other.Name;
            DeviceId = other.DeviceId;
            DeviceType = other.DeviceType;
            SPID = other.SPID;
        }

        /// <summary>
        /// The device's values are sent on the shared properties of its functions (HelperFunctions);
        /// the channel itself sends nothing.
        /// </summary>
        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }
    }
}

using System;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.BoseVolumeCheck
{
    /// <summary>
    /// A volume the volume check reads from the audio processor: the slot and channel of the
    /// processor, sent as a number on the shared property of the channel's name.
    /// </summary>
    [Serializable]
    public class BoseVolumeCheckChannel : ISharedPropertyCandidate
    {
        private bool _InUse;

        /// <summary>
        /// Key of the channel in its list; stays when the channel is renamed.
        /// </summary>
        public string ID { get; set; } = Guid.NewGuid().ToString();

        public string Name { get; set; } = string.Empty;

        public byte SlotNumber { get; set; }

        public byte ChannelNumber { get; set; }

        public SharedPropertyID SPID { get; set; }

        #region ISharedPropertyCandidate
        public string GetName()
        {
            return Name;
        }

        public object GetIdentifier()
        {
            return ID;
        }

        public SharedPropertyID GetSPID()
        {
            return SPID;
        }

        public void SetSPID(SharedPropertyID spidNew)
        {
            SPID = spidNew;
        }

        public void SetInUse(bool bInUse)
        {
            _InUse = bInUse;
        }

        public bool GetInUse()
        {
            return _InUse;
        }

        public void CopyFrom(ISharedPropertyCandidate isc)
        {
            BoseVolumeCheckChannel other = (BoseVolumeCheckChannel)isc;
            ID = other.ID;
            Name = other.Name;
            SlotNumber = other.SlotNumber;
            ChannelNumber = other.ChannelNumber;
            SPID = other.SPID;
        }

        /// <summary>
        /// The volume read, in dB.
        /// </summary>
        public Type GetTypeSending()
        {
            return typeof(double);
        }

        public Type[] GetTypeReceiving()
        {
            return null;
        }
        #endregion
    }
}

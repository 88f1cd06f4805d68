using System;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.AudacAmp
{
    /// <summary>
    /// An output of the amplifier (a zone) and its shared properties: volume, bass, treble, mute and the selected input.
    /// </summary>
    [Serializable]
    public class AudacAmpChannel : ISharedPropertyCandidate
    {
        private bool _InUse;

        /// <summary>
        /// Key of the entry in its list; stays when the entry is renamed.
        /// </summary>
        public int ID { get; set; }

        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Number of the amplifier's output, from 1.
        /// </summary>
        public int OutputNumber { get; set; }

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
            AudacAmpChannel other = (AudacAmpChannel)isc;
            ID = other.ID;
            Name = other.Name;
            OutputNumber = other.OutputNumber;
            SPID = other.SPID;
        }

        public Type GetTypeSending()
        {
            return null;
        }

        public Type[] GetTypeReceiving()
        {
            return null;
        }
        #endregion
    }
}

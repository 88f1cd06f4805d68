using System;
using System.Collections.Generic;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.PowerShade
{
    /// <summary>
    /// A shade on the gateway's radio channel and its shared properties; Groups holds the IDs of
    /// the groups it belongs to.
    /// </summary>
    [Serializable]
    public class PowerShadeChannel : ISharedPropertyCandidate
    {
        private bool _InUse;

        /// <summary>
        /// Key of the entry in its list; stays when the entry is renamed.
        /// </summary>
        public int ID { get; set; }

        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// The gateway's channel (device index) of the shade, from 1.
        /// </summary>
        public short Channel { get; set; }

        /// <summary>
        /// The shade's RF device id as the gateway reports it (decimal text).
        /// </summary>
        public string DeviceId { get; set; } = string.Empty;

        public List<int> Groups { get; set; } = new List<int>();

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
            PowerShadeChannel other = (PowerShadeChannel)isc;
            ID = other.ID;
            Name = other.Name;
            Channel = other.Channel;
            DeviceId = other.DeviceId;
            Groups = new List<int>(other.Groups);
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

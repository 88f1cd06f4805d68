using System;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.HttpListener
{
    /// <summary>
    /// A channel of the HTTP listener: a shared property whose value HTTP clients read or set.
    /// </summary>
    [Serializable]
    public class HttpServiceChannel : ISharedPropertyCandidate
    {
        private bool _InUse;

        /// <summary>
        /// Number of the channel; its key in the list is the number as text.
        /// </summary>
        public int ID { get; set; }

        public string Name { get; set; } = string.Empty;

        public ChannelTypeEnum ChannelType { get; set; }

        /// <summary>
        /// The direction the channel had before the last CopyFrom; a changed direction makes the
        /// component give the channel a new shared property.
        /// </summary>
        public ChannelTypeEnum OldDirection { get; set; }

        public SharedPropertyID SPID { get; set; }

        /// <summary>
        /// Takes over the other channel's settings and keeps the given direction as the old one.
        /// </summary>
        public void CopyFrom(ISharedPropertyCandidate isc, ChannelTypeEnum oldDirection)
        {
            CopyFrom(isc);
            OldDirection = oldDirection;
        }

        #region ISharedPropertyCandidate

        public string GetName()
        {
            return Name;
        }

        public object GetIdentifier()
        {
            return ID.ToString();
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
            HttpServiceChannel other = (HttpServiceChannel)isc;
            ID = other.ID;
            Name = other.Name;
            ChannelType = other.ChannelType;
        }

        /// <summary>
        /// A channel that only hands values out over HTTP sends nothing on the net.
        /// </summary>
        public Type GetTypeSending()
        {
            return ChannelType == ChannelTypeEnum.Input ? null : typeof(object);
        }

        /// <summary>
        /// A channel that only takes values from HTTP receives nothing from the net.
        /// </summary>
        public Type[] GetTypeReceiving()
        {
            return ChannelType == ChannelTypeEnum.Output ? null : ChannelType.GetValueTypes();
        }

        #endregion
    }
}

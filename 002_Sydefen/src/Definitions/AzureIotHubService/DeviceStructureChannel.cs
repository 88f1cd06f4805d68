using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.AzureIotHubService
{
    /// <summary>
    /// An element of the message structure of a device type: its kind and its place in the tree
    /// (its parent, -1 at the top, and the device type it belongs to). A value element names the
    /// JSON property of the device's messages it is read from.
    /// </summary>
    [Serializable]
    public class DeviceStructureChannel : SharedPropertyCandidateEntry
    {
        #region Properties
        public int ID { get; set; }

        public int ParentId { get; set; } = -1;

        /// <summary>
        /// The ID of the device type (the top element) the element belongs to.
        /// </summary>
        public int RootId { get; set; }

        public DeviceStructureChannelType ChannelType { get; set; }
        #endregion Properties

        #region ISharedPropertyCandidate
        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            DeviceStructureChannel other = (DeviceStructureChannel)isc;
            ID = other.ID;
            Name = other.Name;
            ParentId = other.ParentId;
            RootId = other.RootId;
            ChannelType = other.ChannelType;
        }

        /// <summary>
        /// An element makes data points of the devices of its type, none of its own.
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
    }
}

using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.AzureIotHubService
{
    /// <summary>
    /// A device of the IoT hub (its name is the device ID) whose messages the component reads,
    /// and the device type whose structure gives its data points.
    /// </summary>
    [Serializable]
    public class AzureIotHubServiceChannel : SharedPropertyCandidateEntry
    {
        #region Properties
        public int ID { get; set; }

        /// <summary>
        /// The ID of the device type (the top element of a structure), -1 for none.
        /// </summary>
        public int DeviceTypeId { get; set; } = -1;
        #endregion Properties

        #region ISharedPropertyCandidate
        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            AzureIotHubServiceChannel other = (AzureIotHubServiceChannel)isc;
            ID = other.ID;
            Name = other.Name;
            DeviceTypeId = other.DeviceTypeId;
        }

        /// <summary>
        /// The device's raw messages.
        /// </summary>
        public override Type GetTypeSending()
        {
            return typeof(string);
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[0];
        }
        #endregion ISharedPropertyCandidate
    }
}

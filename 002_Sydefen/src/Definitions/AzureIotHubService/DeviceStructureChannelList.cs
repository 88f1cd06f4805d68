using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.AzureIotHubService
{
    /// <summary>
    /// The elements of the device types' message structures, by their ID as text.
    /// </summary>
    [Serializable]
    public class DeviceStructureChannelList : SharedPropertyCandidateDictionary<DeviceStructureChannel>
    {
        /// <summary>
        /// The names other channels of the component already use (the editor refuses them).
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Common.StringList UnallowedNames { get; set; } = new Common.StringList();
    }
}

using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.AzureIotHubService
{
    /// <summary>
    /// The devices of the IoT hub service component, by their ID as text; the editor gets the
    /// component's connection and device type structures with them.
    /// </summary>
    [Serializable]
    public class AzureIotHubServiceChannelList : SharedPropertyCandidateDictionary<AzureIotHubServiceChannel>
    {
        /// <summary>
        /// The component's connection (not stored with the list).
        /// </summary>
        [XmlIgnore]
        public AzureIotHubServiceConnectionConfig Connection;

        /// <summary>
        /// The device types by their ID (not stored with the list).
        /// </summary>
        [XmlIgnore]
        public Dictionary<int, HierarchicalDeviceStructure> DeviceStructure;
    }
}

using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.AzureIotHubService
{
    /// <summary>
    /// The commands of the IoT hub service component, by their ID as text; the editor gets the
    /// device type structures with them.
    /// </summary>
    [Serializable]
    public class CommandChannelList : SharedPropertyCandidateDictionary<CommandChannel>
    {
        /// <summary>
        /// The device types by their ID (not stored with the list).
        /// </summary>
        [XmlIgnore]
        public Dictionary<int, HierarchicalDeviceStructure> DeviceStructure;

        /// <summary>
        /// The names other channels of the component already use (the editor refuses them).
        /// </summary>
        [XmlIgnore]
        public Common.StringList UnallowedNames { get; set; } = new Common.StringList();
    }
}

using System.Collections.Generic;

namespace Sydefen.Definitions.AzureIotHubService
{
    /// <summary>
    /// The message structure of a device type as a tree, built from its elements: each with its
    /// full name ("parent#child") and its sub elements.
    /// </summary>
    public class HierarchicalDeviceStructure
    {
        /// <summary>
        /// The device type (top element) the element belongs to.
        /// </summary>
        public int DeviceId { get; set; }

        public int Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The names from the top element down to this one, joined by "#".
        /// </summary>
        public string FQN { get; set; }

        public DeviceStructureChannelType Type { get; set; }

        public List<HierarchicalDeviceStructure> Subitems { get; set; } = new List<HierarchicalDeviceStructure>();
    }
}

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
    }
}

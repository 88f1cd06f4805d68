using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.YamahaMusicCast
{
    /// <summary>
    /// The inputs of the MusicCast device, by input ID, with the device's address (the editor
    /// asks the device for its inputs there).
    /// </summary>
    [Serializable]
    public class InputChannelList : SharedPropertyCandidateDictionary<InputChannel>
    {
        public string RemoteIp { get; set; } = string.Empty;
    }
}

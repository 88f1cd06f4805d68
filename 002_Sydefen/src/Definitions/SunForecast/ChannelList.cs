using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.SunForecast
{
    /// <summary>
    /// The consumers (channels) the sun forecast places appointments for.
    /// </summary>
    [Serializable]
    public class ChannelList : SharedPropertyCandidateDictionary<Channel>
    {
    }
}

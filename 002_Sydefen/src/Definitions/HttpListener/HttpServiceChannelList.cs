using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.HttpListener
{
    /// <summary>
    /// The channels of the HTTP listener, by the number as text, in the order they were added.
    /// </summary>
    [Serializable]
    public class HttpServiceChannelList : SharedPropertyCandidateDictionary<HttpServiceChannel>
    {
    }
}

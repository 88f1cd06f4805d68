using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.HttpClient
{
    /// <summary>
    /// The channels of the HTTP client, by the number as text, in the order they were added.
    /// </summary>
    [Serializable]
    public class HttpClientChannelList : SharedPropertyCandidateDictionary<HttpClientChannel>
    {
    }
}

using System;
using Sydefen.Definitions.HttpListener;

namespace Sydefen.Definitions.HttpClient
{
    /// <summary>
    /// A channel of the HTTP client: a shared property whose value the client posts to the HTTP service or takes from its reply.
    /// It has the members and rules of the HTTP listener's channel.
    /// </summary>
    [Serializable]
    public class HttpClientChannel : HttpServiceChannel
    {
    }
}

using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.HttpListener
{
    /// <summary>
    /// The hosts (lower case) the HTTP listener takes requests from, unless it takes all.
    /// </summary>
    [Serializable]
    public class HttpServiceAcceptedUrlList : List<string>
    {
        public bool AcceptAllRequests { get; set; }
    }
}

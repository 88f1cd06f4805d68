using Sydefen.Definitions.Common;
using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.JsonXmlNodes
{
    /// <summary>
    /// The channels of the JSON/XML nodes component, by the number as text, with the settings of
    /// the request that fetches the document.
    /// </summary>
    [Serializable]
    public class JsonXmlNodesChannelList : SharedPropertyCandidateDictionary<JsonXmlNodesChannel>
    {
        /// <summary>
        /// Names the editor must not give to a channel (names of the component's other properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();

        public RequestType Type { get; set; } = JsonXmlNodes.RequestType.WebRequest;

        /// <summary>
        /// The address of the web request or the path of the file.
        /// </summary>
        public string Url { get; set; } = string.Empty;

        /// <summary>
        /// Timeout of the web request in seconds.
        /// </summary>
        public int Timeout { get; set; } = 10;

        public WebRequestTypes RequestType { get; set; } = WebRequestTypes.GET;

        public string Body { get; set; } = string.Empty;

        /// <summary>
        /// Request headers, one "name=value" a line.
        /// </summary>
        public string Headers { get; set; } = string.Empty;

        /// <summary>
        /// Cookies, one "name=value" a line.
        /// </summary>
        public string Cookies { get; set; } = string.Empty;

        public QueryFormat Format { get; set; } = QueryFormat.JSON;

        public AuthenticationTypes Authentication { get; set; } = AuthenticationTypes.None;

        public string User { get; set; } = string.Empty;

        public string Password { get; set; } = string.Empty;

        /// <summary>
        /// The answer the editor got when it tried the request (the tree it offers nodes from).
        /// </summary>
        public string LastRequestResponse { get; set; } = string.Empty;
    }
}

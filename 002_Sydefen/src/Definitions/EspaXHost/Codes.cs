using System.ComponentModel;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The response codes of ESPA-X (HTTP-like), with their text; noValidResponse when no answer could be read.
    /// </summary>
    public enum Codes
    {
        [Description("no valid response")]
        noValidResponse = 0,
        [Description("OK")]
        ok = 200,
        [Description("Bad request")]
        badRequest = 400,
        [Description("Unauthorized")]
        unauthorized = 401,
        [Description("Forbidden")]
        forbidden = 403,
        [Description("Not found")]
        notFound = 404,
        [Description("Request timeout")]
        timeout = 408,
        [Description("Conflict")]
        conflict = 409,
        [Description("Internal server error")]
        internalError = 500,
        [Description("Not implemented")]
        notImplemented = 501,
        [Description("Service unavailable")]
        serviceUnavailable = 503,
    }
}

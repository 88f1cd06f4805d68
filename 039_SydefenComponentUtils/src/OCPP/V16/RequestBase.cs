/*
 * Base for V16 requests: it stamps the UTC creation time, a default message id and an action name
 * taken from T, and keeps all three out of the JSON payload.
 */
using System;

using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V16
{
    /// <summary>
    /// Base class for a request 
    /// </summary>
    public abstract class RequestBase<T>
        : IRequest,
        IAction
        where T : class
    {
        [JsonIgnore]
        public DateTime RequestTimestamp { get; } = DateTime.UtcNow;
        [JsonIgnore]
        public string MessageId { get; set; } = Guid.NewGuid().ToString();
        [JsonIgnore]
        public string Name { get; set; } = typeof(T).Name.Replace("Request", "");
    }
}

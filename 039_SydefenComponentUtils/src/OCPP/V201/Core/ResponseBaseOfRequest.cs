using System;
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201.Core
{
    /// <summary>
    /// A response paired with the request it answers; Duration is the time from the request's
    /// creation to the response's.
    /// </summary>
    public abstract class ResponseBase<TRequest, TResponse> : ResponseBase<TResponse>
        where TRequest : RequestBase<TRequest>
        where TResponse : class, IResponse
    {
        [JsonIgnore]
        public TRequest Request { get; }

        [JsonIgnore]
        public TimeSpan Duration { get; }

        public ResponseBase(TRequest request, Result result)
            : base(result)
        {
            Request = request;
            if (request != null)
            {
                Duration = ResponseTimestamp - request.RequestTimestamp;
            }
        }
    }
}

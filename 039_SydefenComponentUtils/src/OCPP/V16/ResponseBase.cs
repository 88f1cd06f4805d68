/*
 * Base classes for V16 responses. The first holds the Result, message id, action name and UTC
 * creation time, all excluded from JSON. The second links a response to its request, copies the
 * request's id and action name, and measures the time between the two.
 */
using Newtonsoft.Json;
using System;

namespace Sydefen.ComponentUtils.OCPP.V16
{
    public abstract class ResponseBase<TResponse>
        : IResponse,
        IAction
        where TResponse : class, IResponse
    {
        [JsonIgnore]
        public Result Result { get; set; }
        [JsonIgnore]
        public string MessageId { get; set; }
        [JsonIgnore]
        public string Name { get; set; }
        [JsonIgnore]
        public DateTime ResponseTimestamp { get; } = DateTime.UtcNow;

        public ResponseBase(Result result)
        {
            this.Result = result;
            ResponseTimestamp = DateTime.UtcNow;
        }

        protected ResponseBase()
        {
        }
    }

    public abstract class ResponseBase<TRequest, TResponse>
        : ResponseBase<TResponse>
        where TRequest : RequestBase<TRequest>
        where TResponse : class, IResponse
    {
        private TRequest _request;
        [JsonIgnore]
        public TRequest Request
        {
            get => _request;
            set
            {
                _request = value;
                if (_request != null)
                {
                    // Duration is the response creation time minus the request creation time, so a
                    // request at 0.000 s and a response at 0.250 s give 250 ms; it is recomputed
                    // on each non-null assignment.
                    Duration = this.ResponseTimestamp - _request.RequestTimestamp;
                }
            }
        }
        [JsonIgnore]
        public TimeSpan Duration { get; set; }

        public ResponseBase(TRequest request, Result result)
            : base(result)
        {
            this.Request = request;
            if (request != null)
            {
                Duration = ResponseTimestamp - request.RequestTimestamp;
                // Copying the id lets ComposeResponseMessage echo the request's id in the reply
                // frame.
                MessageId = request.MessageId;
                this.Name = request.GetType().Name.Replace("Request", "");
            }
        }

        public ResponseBase()
        {
        }

        protected ResponseBase(Result result)
            : base(result)
        {
        }
    }
}

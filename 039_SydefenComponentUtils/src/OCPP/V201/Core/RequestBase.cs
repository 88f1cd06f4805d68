/*
 * Base for V201 requests; the constructor records the UTC creation time once, and it cannot change
 * afterwards.
 */
using Newtonsoft.Json;
using System;

namespace Sydefen.ComponentUtils.OCPP.V201.Core
{
    public abstract class RequestBase<T> : IRequest where T : class
    {
        public DateTime RequestTimestamp { get; }

        public RequestBase()
        {
            RequestTimestamp = DateTime.UtcNow;
        }
    }
}

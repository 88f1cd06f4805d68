/*
 * Base for V201 responses holding a Result and the UTC time of construction, both read-only and
 * set only by the constructor.
 */
using System;
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201.Core
{
	public abstract class ResponseBase<TResponse> : IResponse
		where TResponse : class, IResponse
	{
		public Result Result { get; }

        public DateTime ResponseTimestamp { get; }

        public ResponseBase(Result result)
        {
			this.Result = result;
            ResponseTimestamp = DateTime.UtcNow;
        }
    }
}

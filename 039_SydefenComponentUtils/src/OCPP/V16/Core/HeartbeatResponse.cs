/*
 * Heartbeat reply with a required currentTime. Unlike most replies here it derives from the
 * one-argument ResponseBase and is built from a Result alone, without a request.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Runtime.Serialization;
    using global::Newtonsoft.Json;

    public class HeartbeatResponse : ResponseBase<HeartbeatResponse>
    {
        [JsonProperty("currentTime", Required = Required.Always)]
        public DateTimeOffset CurrentTime { get; set; }

        public HeartbeatResponse (Result result) : base(result)
        {
        }

        public HeartbeatResponse ()
        {
        }
    }
}

/*
 * Reply to UnlockConnectorRequest with a required status written by member name. It is built from
 * the request and a Result, or empty.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::Newtonsoft.Json.Converters;
    using global::Newtonsoft.Json;

    public class UnlockConnectorResponse : ResponseBase<UnlockConnectorRequest, UnlockConnectorResponse>
    {
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public UnlockConnectorResponseStatus Status { get; set; }

        public UnlockConnectorResponse(UnlockConnectorRequest request, Result result) : base(request, result)
        {

        }

        public UnlockConnectorResponse()
        {
        }
    }
}

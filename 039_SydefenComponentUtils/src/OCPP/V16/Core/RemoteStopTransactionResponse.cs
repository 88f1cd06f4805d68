/*
 * Reply to RemoteStopTransactionRequest with a required status that StringEnumConverter writes as
 * the enum member name. It is built either from the request and a Result or empty.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    public class RemoteStopTransactionResponse : ResponseBase<RemoteStopTransactionRequest, RemoteStopTransactionResponse>
    {
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public RemoteStopTransactionResponseStatus Status { get; set; }

        public RemoteStopTransactionResponse(RemoteStopTransactionRequest request, Result result) : base(request, result)
        {
        }

        public RemoteStopTransactionResponse()
        {
        }
    }
}

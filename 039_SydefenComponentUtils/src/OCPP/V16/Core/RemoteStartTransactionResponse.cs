/*
 * Reply to RemoteStartTransactionRequest with a required status that StringEnumConverter writes as
 * the enum member name. It is built either from the request and a Result or empty.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    public class RemoteStartTransactionResponse : ResponseBase<RemoteStartTransactionRequest, RemoteStartTransactionResponse>
    {
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public RemoteStartTransactionResponseStatus Status { get; set; }

        public RemoteStartTransactionResponse(RemoteStartTransactionRequest request, Result result) : base(request, result)
        {
        }

        public RemoteStartTransactionResponse()
        {
        }
    }
}

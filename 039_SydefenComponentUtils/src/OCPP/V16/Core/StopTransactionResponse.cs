/*
 * Reply to StopTransactionRequest. Both constructors leave the optional idTagInfo null, so it is
 * left out of the JSON until assigned.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::System.Collections.Generic;
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    public class StopTransactionResponse : ResponseBase<StopTransactionRequest, StopTransactionResponse>
    {
        [JsonProperty("idTagInfo", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IdTagInfo IdTagInfo { get; set; }

        public StopTransactionResponse(StopTransactionRequest request, Result result) : base(request, result)
        {
        }

        public StopTransactionResponse()
        {
        }
    }
}

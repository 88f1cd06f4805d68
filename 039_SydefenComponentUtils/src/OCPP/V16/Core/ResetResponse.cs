/*
 * Reply to ResetRequest with a required status written by name. Unlike most replies here it offers
 * only the constructor that takes the request and a Result.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    public class ResetResponse : ResponseBase<ResetRequest, ResetResponse>
    {
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public ResetResponseStatus Status { get; set; }

        public ResetResponse(ResetRequest request, Result result) : base(request, result)
        {
        }
    }
}

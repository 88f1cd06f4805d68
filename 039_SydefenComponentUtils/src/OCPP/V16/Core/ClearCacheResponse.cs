namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    /// <summary>Reply to ClearCacheRequest.</summary>
    public class ClearCacheResponse : ResponseBase<ClearCacheRequest, ClearCacheResponse>
    {
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public ClearCacheResponseStatus Status { get; set; }

        public ClearCacheResponse(ClearCacheRequest request, Result result) : base(request, result)
        {
        }

        public ClearCacheResponse()
        {
        }
    }
}

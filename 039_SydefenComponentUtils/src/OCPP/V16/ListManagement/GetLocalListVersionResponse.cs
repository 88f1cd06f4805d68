namespace Sydefen.ComponentUtils.OCPP.V16.ListManagement
{
    using global::Newtonsoft.Json;

    /// <summary>Reply to GetLocalListVersionRequest: 0 for an empty list, -1 when local lists are not supported.</summary>
    public class GetLocalListVersionResponse : ResponseBase<GetLocalListVersionRequest, GetLocalListVersionResponse>
    {
        [JsonProperty("listVersion", Required = Required.Always)]
        public int ListVersion { get; set; }

        public GetLocalListVersionResponse(GetLocalListVersionRequest request, Result result) : base(request, result)
        {
        }

        public GetLocalListVersionResponse()
        {
        }
    }
}

namespace Sydefen.ComponentUtils.OCPP.V16.FirmwareManagement
{
    using global::Newtonsoft.Json;

    /// <summary>Reply to GetDiagnosticsRequest: the name of the file that will be uploaded, none when there is nothing to upload.</summary>
    public class GetDiagnosticsResponse : ResponseBase<GetDiagnosticsRequest, GetDiagnosticsResponse>
    {
        [JsonProperty("fileName", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string FileName { get; set; }

        public GetDiagnosticsResponse(GetDiagnosticsRequest request, Result result) : base(request, result)
        {
        }

        public GetDiagnosticsResponse()
        {
        }
    }
}

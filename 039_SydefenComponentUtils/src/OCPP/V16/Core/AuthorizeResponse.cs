namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::Newtonsoft.Json;

    /// <summary>Reply to AuthorizeRequest with the status of the identifier.</summary>
    public class AuthorizeResponse : ResponseBase<AuthorizeRequest, AuthorizeResponse>
    {
        [JsonProperty("idTagInfo", Required = Required.Always)]
        public IdTagInfo IdTagInfo { get; set; } = new IdTagInfo();

        public AuthorizeResponse(AuthorizeRequest request, Result result) : base(request, result)
        {
        }

        public AuthorizeResponse()
        {
        }
    }
}

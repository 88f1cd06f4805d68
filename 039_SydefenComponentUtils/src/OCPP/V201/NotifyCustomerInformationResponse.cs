using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Reply to the customer information notification; it declares no field but optional customData
    /// and hands the request and result to the base.
    /// </summary>
    public class NotifyCustomerInformationResponse : Core.ResponseBase<NotifyCustomerInformationRequest, NotifyCustomerInformationResponse>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        public NotifyCustomerInformationResponse(NotifyCustomerInformationRequest request, Core.Result result) : base(request, result) { }
    }
}

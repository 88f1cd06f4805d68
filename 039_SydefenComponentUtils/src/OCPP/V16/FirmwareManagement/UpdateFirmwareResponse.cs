namespace Sydefen.ComponentUtils.OCPP.V16.FirmwareManagement
{
    using global::Newtonsoft.Json;

    /// <summary>Reply to UpdateFirmwareRequest. Has no fields.</summary>
    public class UpdateFirmwareResponse : ResponseBase<UpdateFirmwareRequest, UpdateFirmwareResponse>
    {
        public UpdateFirmwareResponse(UpdateFirmwareRequest request, Result result) : base(request, result)
        {
        }

        public UpdateFirmwareResponse()
        {
        }
    }
}

using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Reply to a vendor-specific data transfer; the two unknown cases refer to the vendorId and
    /// messageId strings of the request.
    /// </summary>
    public enum DataTransferStatus
    {
        //Message has been accepted and the contained request is accepted.
        Accepted,

        //Message has been accepted but the contained request is rejected.
        Rejected,

        //messageId could not be interpreted due to unknown messageId string.
        UnknownMessageId,

        //Message could not be interpreted due to unknown vendorId string.  (ChargingStation doesnt recognize the vendor)
        UnknownVendorId
    }
}

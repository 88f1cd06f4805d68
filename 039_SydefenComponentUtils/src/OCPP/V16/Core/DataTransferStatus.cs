/*
 * Data transfer outcomes numbered 0 to 3 like DataTransferResponseStatus.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum DataTransferStatus
    {
        Accepted,
        Rejected,
        UnknownMessageId,
        UnknownVendorId 
    }
}

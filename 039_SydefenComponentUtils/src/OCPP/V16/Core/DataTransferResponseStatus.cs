/*
 * Same four members and order as DataTransferStatus; Accepted is 0.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum DataTransferResponseStatus
    {
        Accepted,
        Rejected,
        UnknownMessageId,
        UnknownVendorId 
    }
}

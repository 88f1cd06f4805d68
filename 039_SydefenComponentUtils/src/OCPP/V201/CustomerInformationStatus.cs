/*
 * Answers a customer information request: accepted, rejected or invalid.
 */
namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum CustomerInformationStatus 
    {
        Accepted, 
        Rejected, 
        Invalid
    }
}

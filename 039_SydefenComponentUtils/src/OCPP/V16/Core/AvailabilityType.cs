/*
 * Matches ChangeAvailabilityRequestType member for member; Inoperative is 0.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum AvailabilityType
    {
       Inoperative ,
       Operative 
    }
}

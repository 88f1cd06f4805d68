/*
 * Same members and order as ChargingProfileKind, so casts between them hold.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum ChargingProfileKindType
    {
        Absolute,
        Recurring,
        Relative 
    }
}

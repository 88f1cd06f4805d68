/*
 * Profile time basis; numbered like ChargingProfileKindType, Absolute 0 to Relative 2.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum ChargingProfileKind
    {
        Absolute,
        Recurring,
        Relative 
    }
}

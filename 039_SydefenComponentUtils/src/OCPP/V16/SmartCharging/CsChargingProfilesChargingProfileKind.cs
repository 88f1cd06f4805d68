/*
 * Says whether a charging schedule is absolute, recurring or relative.
 */
using Newtonsoft.Json;


namespace Sydefen.ComponentUtils.OCPP.V16.SmartCharging
{
    public enum CsChargingProfilesChargingProfileKind
    {
        Absolute,
        
        Recurring,
        
        Relative
    }
}

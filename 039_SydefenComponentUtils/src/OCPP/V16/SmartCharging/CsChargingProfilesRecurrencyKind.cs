/*
 * Sets whether a recurring charging profile repeats daily or weekly.
 */
using Newtonsoft.Json;


namespace Sydefen.ComponentUtils.OCPP.V16.SmartCharging
{    
    public enum CsChargingProfilesRecurrencyKind
    {
        Daily,

        Weekly
    }
}

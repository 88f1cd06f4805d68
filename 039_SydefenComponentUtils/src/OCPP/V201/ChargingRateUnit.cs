using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// W or A
    /// </summary>    
    public enum ChargingRateUnit
    {
        //Watts (power). This is the TOTAL allowed charging power.If used for AC Charging, this should be equal to the sum of the phases. If used for DC Charging, this should be equal to the maximum allowed charging power.
        W,

        //Amperes (current) Amperes per phase. For AC only. Relevant if the ChargingSchedulePeriod does not contain limits for 2 or 3 phases. Only “W”,”A” or None should be used (in order to run more specific scheduling)
        A
    }
}

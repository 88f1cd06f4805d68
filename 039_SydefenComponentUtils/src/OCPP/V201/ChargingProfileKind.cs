/*
 * Holds the OCPP 2.0.1 profile kinds: absolute, recurring or relative.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum ChargingProfileKind
    {
        Absolute,

        Recurring,

        Relative
    }
}

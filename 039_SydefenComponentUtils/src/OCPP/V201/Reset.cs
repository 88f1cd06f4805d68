/*
 * Sets when a reset happens: immediately or once the charger is idle.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum Reset
    {
        Immediate,

        OnIdle
    }
}

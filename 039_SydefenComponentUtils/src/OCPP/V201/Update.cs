/*
 * Sets the kind of OCPP 2.0.1 local list update: differential or full.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum Update
    {
        Differential,

        Full
    }
}

/*
 * Sets whether an OCPP 2.0.1 charging profile recurs daily or weekly.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum RecurrencyKind
    {
        Daily,

        Weekly
    }
}

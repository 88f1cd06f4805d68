/*
 * Marks a transaction event as ended, started or updated; Ended is 0.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum TransactionEvent
    {
        Ended,

        Started,

        Updated
    }
}

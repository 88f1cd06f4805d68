/*
 * Answers a display message clear request with Accepted or Unknown.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum ClearMessageStatus
    {
        Accepted,

        Unknown
    }
}

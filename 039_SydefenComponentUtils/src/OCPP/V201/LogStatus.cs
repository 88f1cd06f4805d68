/*
 * Answers a log request; AcceptedCanceled is the third member, with value 2.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum LogStatus
    {
        Accepted,

        Rejected,

        AcceptedCanceled
    }
}

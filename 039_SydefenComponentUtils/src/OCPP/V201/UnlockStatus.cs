/*
 * Answers an unlock request, naming an ongoing authorized transaction or an unknown connector.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum UnlockStatus
    {
        Unlocked,

        UnlockFailed,

        OngoingAuthorizedTransaction,

        UnknownConnector
    }
}

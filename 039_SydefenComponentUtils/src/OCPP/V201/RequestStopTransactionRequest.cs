/*
 * Request naming a transaction to stop by string id; the base stamps its creation time.
 */
using Sydefen.ComponentUtils.OCPP.V201.Core;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class RequestStopTransactionRequest : RequestBase<RequestStopTransactionRequest>
    {
        public CustomData CustomData { get; }

        public string TransactionId { get; set; }

    }
}

/*
 * Request naming the message to trigger and an Evse value; the base records its creation time.
 */
using Sydefen.ComponentUtils.OCPP.V201.Core;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class TriggerMessageRequest : RequestBase<TriggerMessageRequest>
    {
        public CustomData CustomData { get; }

        public EVSE Evse { get; set; }

        public MessageTrigger RequestedMessage { get; set; }
    }
}

/*
 * Request holding one display message, created empty up front so Message is not null on
 * construction.
 */
using Sydefen.ComponentUtils.OCPP.V201.Core;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class SetDisplayMessageRequest : RequestBase<SetDisplayMessageRequest>
    {
        public CustomData CustomData { get; }

        public MessageInfo Message { get; set; } = new MessageInfo();
    }
}

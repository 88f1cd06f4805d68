/*
 * Request identifying a connector by integer EvseId and ConnectorId; the base records its creation
 * time.
 */
using Sydefen.ComponentUtils.OCPP.V201.Core;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class UnlockConnectorRequest : RequestBase<UnlockConnectorRequest>
    {
        public CustomData CustomData { get; }

        public int EvseId { get; set; }

        public int ConnectorId { get; set; }
    }
}

/*
 * Request carrying a Checksum string; the base records its creation time.
 */
using Sydefen.ComponentUtils.OCPP.V201.Core;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class UnpublishFirmwareRequest : RequestBase<UnpublishFirmwareRequest>
    {
        public CustomData CustomData { get; }

        public string Checksum { get; set; }
    }
}

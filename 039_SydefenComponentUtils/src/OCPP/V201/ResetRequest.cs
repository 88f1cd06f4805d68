/*
 * Request carrying a reset kind and an integer EvseId; the base records its creation time.
 */
using Sydefen.ComponentUtils.OCPP.V201.Core;
using System;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class ResetRequest : RequestBase<ResetRequest>
    {
        public CustomData CustomData { get; }

        public Reset Type { get; set; }

        public int EvseId { get; set; }
    }
}

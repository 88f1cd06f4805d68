using System;

namespace Sydefen.Definitions.OCPP
{
    /// <summary>
    /// A StartTransaction request of a charge point kept until its answer: the message id of the
    /// request, its connector, meter reading and identifier.
    /// </summary>
    [Serializable]
    public class StartTransactionData
    {
        public string MessageId { get; set; } = "";

        public int ConnectorId { get; set; }

        public int MeterValueStart { get; set; }

        public string IdTag { get; set; } = "";
    }
}

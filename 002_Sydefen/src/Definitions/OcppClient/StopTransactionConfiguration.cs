using System;

namespace Sydefen.Definitions.OcppClient
{
    /// <summary>
    /// How the OCPP client stops a transaction the backend does not allow (disable the connector,
    /// set a zero current and/or write the stop register of the charger) and on which connector
    /// states it starts and stops transactions; the values written to the charger's start and
    /// stop transaction registers.
    /// </summary>
    [Serializable]
    public class StopTransactionConfiguration : ICloneable
    {
        public bool DisableConnector { get; set; } = false;

        public bool SetZeroCurrent { get; set; } = true;

        public bool SetStopTransactionRegister { get; set; } = false;

        public ushort SetStopTransactionRegisterValue { get; set; } = 1;

        public ushort SetStartTransactionRegisterValue { get; set; } = 1;

        public bool StartTxOnState_Charging { get; set; } = true;

        public bool StartTxOnState_Prepare { get; set; } = false;

        public bool StopTxOnState_Available { get; set; } = true;

        public bool StopTxOnState_Faulted { get; set; } = false;

        public bool StopTxOnState_NotAvailable { get; set; } = false;

        public bool StopTxOnState_Reserved { get; set; } = false;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}

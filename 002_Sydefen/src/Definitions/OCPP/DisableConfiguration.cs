using System;

namespace Sydefen.Definitions.OCPP
{
    /// <summary>
    /// What the OCPP component sends a charge point that is switched off: while idle, "available"
    /// off (inoperative) and/or a zero current; while charging, the same or a stop of the
    /// transaction. The component's default; a channel may name an OCPPDisableConfiguration instead.
    /// </summary>
    [Serializable]
    public class DisableConfiguration : ICloneable
    {
        public bool SendAvailableDuringIdle { get; set; } = true;

        public bool SendZeroCurrentDuringIdle { get; set; } = false;

        public bool SendAvailableDuringCharge { get; set; } = false;

        public bool SendZeroCurrentDuringCharge { get; set; } = true;

        public bool SendStopTransactionDuringCharge { get; set; } = false;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}

using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.OCPP
{
    /// <summary>
    /// A named disable configuration a charge point refers to by its ID (OCPPChannel.DisableConfigurationId).
    /// </summary>
    [Serializable]
    public class OCPPDisableConfiguration : SharedPropertyCandidateEntry, ICloneable
    {
        public int ID { get; set; }

        public bool SendAvailableDuringIdle { get; set; } = true;

        public bool SendZeroCurrentDuringIdle { get; set; } = false;

        public bool SendAvailableDuringCharge { get; set; } = false;

        public bool SendZeroCurrentDuringCharge { get; set; } = true;

        public bool SendStopTransactionDuringCharge { get; set; } = false;

        public object Clone()
        {
            return MemberwiseClone();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            OCPPDisableConfiguration other = (OCPPDisableConfiguration)isc;
            Name = other.Name;
            ID = other.ID;
            SendAvailableDuringIdle = other.SendAvailableDuringIdle;
            SendZeroCurrentDuringIdle = other.SendZeroCurrentDuringIdle;
            SendAvailableDuringCharge = other.SendAvailableDuringCharge;
            SendZeroCurrentDuringCharge = other.SendZeroCurrentDuringCharge;
            SendStopTransactionDuringCharge = other.SendStopTransactionDuringCharge;
        }

        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }
    }
}

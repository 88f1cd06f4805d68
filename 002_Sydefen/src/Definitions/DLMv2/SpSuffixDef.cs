namespace Sydefen.Definitions.DLMv2
{
    /// <summary>
    /// Suffixes of the load management's shared properties that the component names by value;
    /// the key of a value is "SpSuffix_" and its name.
    /// </summary>
    public static class SpSuffixDef
    {
        public enum SpSuffix
        {
            CurrentUsed,
            CurrentUnused,
            CurrentFree,
            CurrentOutCharge,
            CurrentOutChargeOffAllChilds,
            CurrentOutChargeTotal,
            CurrentOutOtherOffAllChilds,
            CurrentOutOtherTotal,
            DistributionAdditionalSourceCurrents,
            DistributionAdditionalSourceCurrentsOffAllChilds,
            DistributionAdditionalSourceCurrentsTotal,
            DistributionAtLeastOneCharging,
            DistributionAtLeastOneChargingTotal,
            DistributionChargingChargepoints,
            DistributionChargingChargepointsTotal,
            DistributionTransferedEnergy,
        }

        public static string GetKey(SpSuffix suffix)
        {
            return "SpSuffix_" + suffix;
        }
    }
}

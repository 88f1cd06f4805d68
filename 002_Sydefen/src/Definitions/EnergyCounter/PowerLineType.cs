namespace Sydefen.Definitions.EnergyCounter
{
    /// <summary>
    /// How a channel of the energy counter is connected: to one phase (230 V) or to all three
    /// (400 V, star with neutral or delta). The channel editor, the component's parts and the
    /// trimmer each name them their own way; each row of names is one value.
    /// </summary>
    public enum PowerLineType
    {
        PowerLineL1_230V,
        L1 = PowerLineL1_230V,
        OnePhaseL1 = PowerLineL1_230V,
        OnelineMeasurement = PowerLineL1_230V,
        PowerLineL2_230V,
        L2 = PowerLineL2_230V,
        OnePhaseL2 = PowerLineL2_230V,
        TwolineMeasurement = PowerLineL2_230V,
        PowerLineL3_230V,
        L3 = PowerLineL3_230V,
        OnePhaseL3 = PowerLineL3_230V,
        ThreelineMeasurement = PowerLineL3_230V,
        /// <summary>Three phases and neutral: the power of a phase is its voltage to neutral times its current.</summary>
        PowerLineL1_L2_L3_400V_STAR,
        L1L2L3N = PowerLineL1_L2_L3_400V_STAR,
        T2 = PowerLineL1_L2_L3_400V_STAR,
        ThreePhase = PowerLineL1_L2_L3_400V_STAR,
        OnelineMaxMeasurement = PowerLineL1_L2_L3_400V_STAR,
        /// <summary>Three phases without neutral: the phase voltage is the line voltage over the root of 3.</summary>
        PowerLineL1_L2_L3_400V_DELTA,
        L1L2L3 = PowerLineL1_L2_L3_400V_DELTA,
        TwolineMaxMeasurement = PowerLineL1_L2_L3_400V_DELTA,
    }
}

namespace Sydefen.Definitions.OCPP
{
    /// <summary>
    /// How the phases L1, L2, L3 of a charge point are wired to the phases of the grid, written as
    /// the grid phases of the charge point's L1, L2, L3 (IEC 61851-2 order numbers). The channel
    /// editor names them by the numbers, the load management by the phase names and the OCPP
    /// component by the movement of the phases; each row of names is one value. Default (not set)
    /// is a value of its own, which the load management treats like L1L2L3.
    /// </summary>
    public enum PhaseRotation
    {
        Default,
        IEC61851_2_123,
        L1L2L3 = IEC61851_2_123,
        /// <summary>L1 stays, L2 and L3 swap.</summary>
        IEC61851_2_132,
        L1L3L2 = IEC61851_2_132,
        RotateCCW = IEC61851_2_132,
        /// <summary>L1 is on L2, L2 on L3, L3 on L1.</summary>
        IEC61851_2_231,
        L2L3L1 = IEC61851_2_231,
        RotateCW = IEC61851_2_231,
        /// <summary>L1 and L2 swap, L3 stays.</summary>
        IEC61851_2_213,
        L2L1L3 = IEC61851_2_213,
        Swap_L1_CW = IEC61851_2_213,
        /// <summary>L1 is on L3, L2 on L1, L3 on L2.</summary>
        IEC61851_2_312,
        L3L1L2 = IEC61851_2_312,
        Swap_L1_CCW = IEC61851_2_312,
        /// <summary>L1 and L3 swap, L2 stays.</summary>
        IEC61851_2_321,
        L3L2L1 = IEC61851_2_321,
    }
}

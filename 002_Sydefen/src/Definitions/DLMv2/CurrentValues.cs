namespace Sydefen.Definitions.DLMv2
{
    /// <summary>
    /// The currents a channel of the load management keeps per phase. The algorithms and the
    /// component's parts name them their own way; each row of names is one value.
    /// </summary>
    public enum CurrentValues
    {
        /// <summary>What the channel draws: measured, or the assigned current as the estimate
        /// until a measurement comes.</summary>
        Measured,
        Meassured = Measured,
        MESSURED = Measured,
        Used = Measured,
        Charging = Measured,
        Effective = Measured,
        /// <summary>The value of Measured before the last distribution.</summary>
        Last,
        /// <summary>The current the load management assigned (the channel's CurrentAssigned on
        /// each phase); not kept, read only.</summary>
        Assigned,
        ASSIGNED = Assigned,
        /// <summary>The charge current measured below the channel.</summary>
        MESSURED_CHARGE,
        ChargeOut = MESSURED_CHARGE,
        ChargeOutToAllChilds,
        ChargeOutLocal,
        /// <summary>Other consumers (not charging) of the channel itself.</summary>
        CURRENT_OTHER,
        Whitelist = CURRENT_OTHER,
        CONSUMPTION = CURRENT_OTHER,
        Consumption_PlusReserved = CURRENT_OTHER,
        OthersOutOwn = CURRENT_OTHER,
        /// <summary>Other consumers of the children.</summary>
        CURRENT_OTHER_CHILDS,
        OthersOutLocalToAllChilds = CURRENT_OTHER_CHILDS,
        /// <summary>Other consumers of the channel and its children: what a distribution uses
        /// at its parent besides charging.</summary>
        CURRENT_OTHER_TOTAL,
        OthersOut = CURRENT_OTHER_TOTAL,
        Parent = CURRENT_OTHER_TOTAL,
        OthersInLocal,
        OthersOutLocal,
        OthersOutLimit,
        ChildChargersInLimit,
        ChildChargersOutLimit,
        /// <summary>Current of the additional power sources (e.g. photovoltaics).</summary>
        CURRENT_ADDITIONAL_SOURCES,
        AdditionalCurrent = CURRENT_ADDITIONAL_SOURCES,
        SelfProduced = CURRENT_ADDITIONAL_SOURCES,
        Production = CURRENT_ADDITIONAL_SOURCES,
        /// <summary>Additional current as measured, negative while not used.</summary>
        ADDITIONAL_RAW,
        CURRENT_DISTRIBUTED,
        CURRENT_FREE,
        CURRENT_TOTAL,
        CURRENT_TOTAL_MAX,
        CURRENT_SUPPLY,
        CURRENT_SUPPLY_MAX,
        Avg,
        /// <summary>Maxima of the interval (see Channel.ResetMaximumValues).</summary>
        MaximumValue,
        MaximumValueLocal,
        MaximumAssigned,
        MaximumAssignedLocal,
        MaximumActualValue,
        MaximumActualValueExt,
        MaximumAll,
    }
}

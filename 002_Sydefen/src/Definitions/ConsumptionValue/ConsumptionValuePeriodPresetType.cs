namespace Sydefen.Definitions.ConsumptionValue
{
    /// <summary>
    /// The period a consumption monitor shows when a preset is chosen (Unknown: a range of its own).
    /// The presets' list names the same periods Today, Yesterday, ThisWeek ... LastYear.
    /// </summary>
    public enum ConsumptionValuePeriodPresetType
    {
        Unknown,
        ActualDay,
        PreviousDay,
        ActualWeek,
        PreviousWeek,
        ActualMonth,
        PreviousMonth,
        ActualYear,
        PreviousYear,
        Last7days,
        Today = ActualDay,
        Yesterday = PreviousDay,
        ThisWeek = ActualWeek,
        LastWeek = PreviousWeek,
        ThisMonth = ActualMonth,
        LastMonth = PreviousMonth,
        ThisYear = ActualYear,
        LastYear = PreviousYear
    }
}

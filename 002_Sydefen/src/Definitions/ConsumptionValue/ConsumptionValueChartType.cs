namespace Sydefen.Definitions.ConsumptionValue
{
    /// <summary>
    /// Period and kind of a consumption chart: the values of a day (Intraday: in quarter hours),
    /// or the amounts or costs of weeks, months and years.
    /// The monitor's view names the same kinds by its chart choices (Byday ... ActualYear) and by
    /// the summary its date range is widened to (DailySummary ... YearlyOverView); its period presets
    /// by the bars or line they are drawn as (a day's quarter hours, the days, the months).
    /// </summary>
    public enum ConsumptionValueChartType
    {
        Day,
        Intraday,
        WeekAmount,
        MonthAmount,
        YearAmount,
        WeekCost,
        MonthCost,
        YearCost,
        ByMonth = Day,
        Byday = Intraday,
        DailySummary = Intraday,
        Billing = WeekAmount,
        WeeklySummary = WeekAmount,
        Billingday = WeekCost,
        SeasonalSummary = WeekCost,
        Byyear = MonthAmount,
        MonthlySummary = MonthAmount,
        Billingyear = MonthCost,
        YearlySummary = MonthCost,
        Week = YearAmount,
        FlexibleSummary = YearAmount,
        ActualYear = YearCost,
        YearlyOverView = YearCost,
        BarVertical = Intraday,
        BarHorizontal = Day,
        Line = MonthAmount
    }
}

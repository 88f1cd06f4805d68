namespace Sydefen.Definitions.ConsumptionValue
{
    /// <summary>
    /// Period and kind of a consumption chart: the values of a day (Intraday: in quarter hours),
    /// or the amounts or costs of weeks, months and years.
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
        YearCost
    }
}

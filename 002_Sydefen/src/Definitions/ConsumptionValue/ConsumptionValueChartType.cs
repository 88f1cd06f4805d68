namespace Sydefen.Definitions.ConsumptionValue
{
    /// <summary>
    /// Period and kind of a consumption chart.
    /// </summary>
    public enum ConsumptionValueChartType
    {
        Day
    }
}

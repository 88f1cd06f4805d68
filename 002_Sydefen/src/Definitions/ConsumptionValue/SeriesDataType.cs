namespace Sydefen.Definitions.ConsumptionValue
{
    /// <summary>The values a consumption monitor's series shows.</summary>
    public enum SeriesDataType
    {
        Amount,
        Cost,
        Trend
    }
}

namespace Sydefen.Definitions.EnergyPrices
{
    /// <summary>
    /// Data series of the SMARD market data service that the energy prices component reads; the
    /// service's number of the series is HelperFunctions.GetFilterValue.
    /// </summary>
    public enum SmardFilter
    {
        /// <summary>
        /// Wholesale electricity price of the day-ahead market.
        /// </summary>
        Elektrizitaet
    }
}

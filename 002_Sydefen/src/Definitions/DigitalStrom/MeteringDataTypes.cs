namespace Sydefen.Definitions.DigitalStrom
{
    /// <summary>
    /// The kinds of meter values the dSS reports (metering/getLatest): the energy counter, the
    /// energy since the last value, the present consumption. The older component names Energy and
    /// Consumption stand for the same values.
    /// </summary>
    public enum MeteringDataTypes
    {
        ENERGY,
        ENERGY_DELTA,
        CONSUMPTION,
        Energy = ENERGY,
        Consumption = CONSUMPTION
    }
}

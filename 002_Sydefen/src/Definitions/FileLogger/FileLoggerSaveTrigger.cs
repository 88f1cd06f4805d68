namespace Sydefen.Definitions.FileLogger
{
    /// <summary>
    /// When the file logger writes an entry: on each change of a value, on the trigger input
    /// (each value, rising or falling edge), or at fixed times.
    /// </summary>
    public enum FileLoggerSaveTrigger
    {
        OnChange,
        Cyclic,
        Rising,
        Falling,
        OnFullHour,
        On30MinIntervall,
        On15MinIntervall,
        OnDayChanged
    }
}

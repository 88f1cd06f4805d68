namespace Sydefen.Definitions.FileLogger
{
    /// <summary>
    /// When a logger starts a new log file and keeps the old one as a backup.
    /// </summary>
    public enum AutoBackupModes
    {
        Off,
        Day,
        Week,
        Month,
        Year,

        // The debugger's names of the same values.
        Daily = Day,
        Weekly = Week,
        Monthly = Month,
        Yearly = Year
    }
}

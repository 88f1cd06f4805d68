namespace Sydefen.Definitions.FileLogger
{
    /// <summary>
    /// Separator between the fields of a line of the log file.
    /// </summary>
    public enum FileLoggerSepartor
    {
        Semicolon,
        Comma,
        Tab,

        // The lookup editor's names of the same separators.
        TAB = Tab,
        Semikolon = Semicolon
    }
}

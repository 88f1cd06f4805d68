namespace Sydefen.Definitions.FileLogger
{
    /// <summary>
    /// How the file logger writes: all channels in one line per entry, or one line per value.
    /// </summary>
    public enum FileLoggerMode
    {
        Line,
        List
    }
}

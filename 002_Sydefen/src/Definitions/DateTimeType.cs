namespace Sydefen.Definitions
{
    /// <summary>
    /// Which clock a received date or time sets: the local time or the system time (UTC).
    /// </summary>
    public enum DateTimeType
    {
        Local,
        UTC
    }
}

namespace Sydefen.Definitions.SMS
{
    /// <summary>
    /// Which values of a channel send its SMS: every value, only true or only false.
    /// </summary>
    public enum SendTrigger
    {
        ALWAYS,
        ON_TRUE,
        ON_FALSE
    }
}

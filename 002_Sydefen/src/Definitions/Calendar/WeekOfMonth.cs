namespace Sydefen.Definitions.Calendar
{
    /// <summary>
    /// The week of a monthly or yearly recurrence that falls on a weekday.
    /// </summary>
    public enum WeekOfMonth
    {
        None = 0,
        First = 1,
        Second = 2,
        Third = 3,
        Fourth = 4,
        Last = 5
    }
}

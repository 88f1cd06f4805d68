namespace Sydefen.ComponentProvider.ViewModelVisible.SimpleCalendar
{
    /// <summary>
    /// Chooses between the two calendar layouts.
    /// </summary>
    public enum SimpleCalendarType
    {
        OldStyle,
        NewStyle,
    }
}

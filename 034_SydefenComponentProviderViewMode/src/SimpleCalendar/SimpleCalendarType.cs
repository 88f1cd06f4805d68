namespace Sydefen.ComponentProvider.ViewModelVisible.SimpleCalendar
{
    /// <summary>
    /// Chooses between the two calendar layouts.
    /// </summary>
    public enum SimpleCalendarType
    {
        OldStyle,
        NewStyle,

        // The names the control switches on: Appointment (old style, read only, edited in the
        // appointment window) and DateRangeVMV (new style, edited in place).
        Appointment = OldStyle,
        DateRangeVMV = NewStyle,
    }
}

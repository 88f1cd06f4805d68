namespace Sydefen.Definitions.Calendar
{
    /// <summary>
    /// Who sent calendar data (CalendarToEditorData and the other data of the components that
    /// name their sender this way). A receiver passes on or skips data by its sender.
    /// </summary>
    public enum CalendarDataSender
    {
        Unknown,
        /// <summary>
        /// The calendar component (the calendar editor's name of it: CalendarComponent).
        /// </summary>
        ComponentProvider,
        CalendarComponent = ComponentProvider,
        VisualizationClient,
        BacNet,
        Component,
        Backend,
        Application,
        Module,
        enResourceOverview,
    }
}

/*
 * Declares a parameterless callback delegate and the calendar import/export filter choices.
 */
namespace Sydefen.ComponentProvider.ViewModelVisible.CalendarEditor
{
    public delegate void TriggerTodayDel();
    public enum ImportExportFilter
    {
        All,
        SyncOutlook,
        iCalc
    }
}

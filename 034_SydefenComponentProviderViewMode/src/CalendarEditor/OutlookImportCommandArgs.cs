/*
 * Carries the scheduler control and the Outlook calendar path that an Outlook import command
 * needs.
 */
using DevExpress.Xpf.Scheduling;

namespace Sydefen.ComponentProvider.ViewModelVisible.CalendarEditor
{
    public class OutlookImportCommandArgs
    {
        public SchedulerControl scheduler { get; set; }
        public string OutlookCalendarPath { get; set; }
    }
}

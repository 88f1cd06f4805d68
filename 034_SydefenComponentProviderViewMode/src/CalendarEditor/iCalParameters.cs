/*
 * Pairs a file name with the scheduler control it is used with.
 */
namespace Sydefen.ComponentProvider.ViewModelVisible.CalendarEditor {
    using DevExpress.Xpf.Scheduling;

    public class iCalParameters {
        public string FileName { get; set; }
        public SchedulerControl scheduler { get; set; }
    }
}

using DevExpress.Xpf.Scheduling;
using DevExpress.XtraScheduler;

namespace Sydefen.Definitions.Calendar
{
    /// <summary>
    /// What the appointment window gives the calendar editor: the edited appointment, its kind (and
    /// the kind it had), for a changed occurrence the series (PatternId) and its index in it, and
    /// what is to be done with it.
    /// </summary>
    public class AppointmentInfo
    {
        public AppointmentItem AppItem { get; set; }

        public AppointmentType AppType { get; set; }

        public AppointmentType AppTypeOriginal { get; set; }

        public string PatternId { get; set; }

        public int RecurrenceIndex { get; set; } = -1;

        public UpdateAction Action { get; set; }
    }
}

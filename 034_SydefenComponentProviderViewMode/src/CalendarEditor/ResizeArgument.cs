/*
 * Bundles a scheduler resize event's arguments with a start and end time so that a resize handler
 * receives them together.
 */
namespace Sydefen.ComponentProvider.ViewModelVisible.CalendarEditor {
    using DevExpress.Xpf.Scheduling;
    using System;

    public class ResizeArgument {
        public AppointmentItemResizeEventArgs AppResizeEventArgs { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
    }
}

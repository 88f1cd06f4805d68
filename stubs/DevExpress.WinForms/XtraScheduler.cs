// Stand-in for DevExpress WinForms (DevExpress.XtraScheduler), written from the project's calls: appointments
// with their times, texts and weekly recurrence, which the recurrence writes to and reads from XML.
using System;
using System.Globalization;
using System.Xml.Linq;

namespace DevExpress.XtraScheduler
{
    public enum AppointmentType { Normal, Pattern, Occurrence, ChangedOccurrence, DeletedOccurrence }
    public enum RecurrenceType { Daily, Weekly, Monthly, Yearly, Minutely, Hourly }
    public enum RecurrenceRange { NoEndDate, OccurrenceCount, EndByDate }
    [Flags] public enum WeekDays { None = 0, Sunday = 1, Monday = 2, Tuesday = 4, Wednesday = 8, Thursday = 16, Friday = 32, Saturday = 64, WeekendDays = 65, WorkDays = 62, EveryDay = 127 }

    /// <summary>When an appointment repeats.</summary>
    public class RecurrenceInfo
    {
        public RecurrenceInfo() { }
        public RecurrenceInfo(DateTime start) { Start = start; End = start; }

        /// <summary>The occurrences last whole days.</summary>
        public bool AllDay { get; set; }

        public Guid Id { get; set; } = Guid.NewGuid();
        public RecurrenceType Type { get; set; }
        public RecurrenceRange Range { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public int OccurrenceCount { get; set; } = 1;
        public int Periodicity { get; set; } = 1;
        public WeekDays WeekDays { get; set; } = WeekDays.Monday;

        public string ToXml()
            => new XElement("RecurrenceInfo", new XAttribute("Id", Id), new XAttribute("Type", Type), new XAttribute("Range", Range),
                new XAttribute("Start", Start.ToString("o", CultureInfo.InvariantCulture)), new XAttribute("End", End.ToString("o", CultureInfo.InvariantCulture)),
                new XAttribute("OccurrenceCount", OccurrenceCount), new XAttribute("Periodicity", Periodicity), new XAttribute("WeekDays", (int)WeekDays)).ToString(SaveOptions.DisableFormatting);

        public void FromXml(string xml)
        {
            if (string.IsNullOrEmpty(xml)) return;
            XElement e = XElement.Parse(xml);
            Id = Guid.Parse((string)e.Attribute("Id"));
            Type = (RecurrenceType)Enum.Parse(typeof(RecurrenceType), (string)e.Attribute("Type"));
            Range = (RecurrenceRange)Enum.Parse(typeof(RecurrenceRange), (string)e.Attribute("Range"));
            Start = DateTime.Parse((string)e.Attribute("Start"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            End = DateTime.Parse((string)e.Attribute("End"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            OccurrenceCount = (int)e.Attribute("OccurrenceCount");
            Periodicity = (int)e.Attribute("Periodicity");
            WeekDays = (WeekDays)(int)e.Attribute("WeekDays");
        }
    }

    /// <summary>An entry of a calendar.</summary>
    public partial class Appointment
    {
        internal Appointment(AppointmentType type) { Type = type; }

        public AppointmentType Type { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public TimeSpan Duration { get => End - Start; set => End = Start + value; }
        public string Subject { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string Location { get; set; } = string.Empty;
        public int LabelId { get; set; }
        public bool AllDay { get; set; }
        public RecurrenceInfo RecurrenceInfo { get; } = new RecurrenceInfo();
    }
}

namespace DevExpress.XtraScheduler.Outlook
{
    /// <summary>
    /// The calendar folders of Microsoft Outlook. Outlook is not part of this build (its automation is
    /// Windows-only): there are none.
    /// </summary>
    public static class OutlookExchangeHelper
    {
        public static string[] GetOutlookCalendarPaths() => new string[0];
    }
}

namespace DevExpress.XtraScheduler.Compatibility
{
    public static class StaticAppointmentFactory
    {
        public static Appointment CreateAppointment(AppointmentType type) => new Appointment(type);

        public static Appointment CreateAppointment(AppointmentType type, DateTime start, DateTime end, string subject = "")
            => new Appointment(type) { Start = start, End = end, Subject = subject };
    }
}

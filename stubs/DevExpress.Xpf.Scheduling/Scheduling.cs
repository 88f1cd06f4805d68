// Stand-in for DevExpress.Xpf.Scheduling, written from the project's calls: SchedulerControl is a WPF list view of its
// appointments (start, end, subject); a double click or ShowAppointmentWindow raises AppointmentWindowShowing, Delete
// raises BeforeAppointmentItemDelete and the permission events, and every change raises AppointmentsUpdated. The
// views are settings kept for the caller. The recurrence types of DevExpress.XtraScheduler come from the DevExpress
// stand-in of the WinForms side, and are not repeated here.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using DevExpress.Mvvm;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/scheduling", "DevExpress.Xpf.Scheduling")]

namespace DevExpress.Mvvm
{
    public struct TimeSpanRange
    {
        public TimeSpanRange(TimeSpan start, TimeSpan end) { Start = start; End = end; }
        public TimeSpan Start { get; }
        public TimeSpan End { get; }
        public TimeSpan Duration => End - Start;
        /// <summary>Start and end are both zero.</summary>
        public bool IsZero => Start == TimeSpan.Zero && End == TimeSpan.Zero;
        /// <summary>The end is not before the start.</summary>
        public bool IsValid => End >= Start;
    }
}

namespace DevExpress.Xpf.Scheduling
{
    public class AppointmentItem : INotifyPropertyChanged
    {
        private string _Subject;
        private DateTime _Start, _End;

        private DevExpress.XtraScheduler.AppointmentType _Type;

        public AppointmentItem() { }
        public AppointmentItem(DevExpress.XtraScheduler.AppointmentType type) { Type = type; }

        /// <summary>The kind; a pattern (a recurring series) gets a recurrence when it has none.</summary>
        public DevExpress.XtraScheduler.AppointmentType Type
        {
            get { return _Type; }
            set
            {
                _Type = value;
                if (value == DevExpress.XtraScheduler.AppointmentType.Pattern && RecurrenceInfo == null) RecurrenceInfo = new DevExpress.XtraScheduler.RecurrenceInfo(Start);
            }
        }
        /// <summary>The recurrence of a pattern; null for other appointments until set.</summary>
        public DevExpress.XtraScheduler.RecurrenceInfo RecurrenceInfo { get; private set; }
        public void SetRecurrenceInfo(DevExpress.XtraScheduler.RecurrenceInfo recurrenceInfo) { RecurrenceInfo = recurrenceInfo; }

        public object Id { get; set; }
        public string Subject { get { return _Subject; } set { _Subject = value; Changed(nameof(Subject)); } }
        public DateTime Start { get { return _Start; } set { _Start = value; Changed(nameof(Start)); } }
        public DateTime End { get { return _End; } set { _End = value; Changed(nameof(End)); } }
        public bool AllDay { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }
        public object LabelId { get; set; }
        public object RecurrenceInfoId { get; set; }
        public int RecurrenceIndex { get; set; } = -1;
        public bool IsRecurring => RecurrenceInfoId != null;
        public bool IsOccurrence => RecurrenceIndex >= 0;
        public CustomFieldCollection CustomFields { get; } = new CustomFieldCollection();
        public event PropertyChangedEventHandler PropertyChanged;
        private void Changed(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        public AppointmentItem Copy()
        {
            var copy = (AppointmentItem)MemberwiseClone();
            foreach (var kv in CustomFields) copy.CustomFields[kv.Key] = kv.Value;
            return copy;
        }
    }

    /// <summary>The custom fields of an appointment by name; a field never set reads as null.</summary>
    public class CustomFieldCollection : Dictionary<string, object>
    {
        public new object this[string name]
        {
            get { object value; return TryGetValue(name, out value) ? value : null; }
            set { base[name] = value; }
        }
    }

    public class AppointmentLabelItem
    {
        public object Id { get; set; }
        public string Caption { get; set; }
        public System.Windows.Media.Color Color { get; set; }
    }

    /// <summary>What the appointment window edits; removing takes the appointment out of the scheduler.</summary>
    public class AppointmentWindowViewModel
    {
        public AppointmentWindowViewModel(AppointmentItem appointment, SchedulerControl scheduler, bool isNew)
        {
            Appointment = appointment;
            Scheduler = scheduler;
            IsNewAppointment = isNew;
            RemoveAppointmentCommand = new DevExpress.Xpf.Core.Commands.DelegateCommand(() => Scheduler?.AppointmentItems.Remove(Appointment));
            WindowClosingCommand = new DevExpress.Xpf.Core.Commands.DelegateCommand<CancelEventArgs>(e => { if (IsNewAppointment && e?.Cancel == false && !Scheduler.AppointmentItems.Contains(Appointment)) Scheduler.AppointmentItems.Add(Appointment); });
        }
        public AppointmentItem Appointment { get; }
        public SchedulerControl Scheduler { get; }
        public bool IsNewAppointment { get; }
        public IList<AppointmentLabelItem> LabelItems => Scheduler?.LabelItems;
        public ICommand RemoveAppointmentCommand { get; }
        public ICommand WindowClosingCommand { get; }
    }

    public class AppointmentItemEventArgs : EventArgs
    {
        public AppointmentItemEventArgs(AppointmentItem appointment) { Appointment = appointment; }
        public AppointmentItem Appointment { get; }
    }

    public class AppointmentItemCancelEventArgs : CancelEventArgs
    {
        public AppointmentItemCancelEventArgs(AppointmentItem appointment) { Appointment = appointment; }
        public AppointmentItem Appointment { get; }
    }

    public class AppointmentItemOperationEventArgs : EventArgs
    {
        public AppointmentItemOperationEventArgs(AppointmentItem appointment) { Appointment = appointment; }
        public AppointmentItem Appointment { get; }
        public bool Allow { get; set; } = true;
    }

    public class AppointmentItemDragDropViewModel
    {
        public AppointmentItemDragDropViewModel(AppointmentItem appointment) { Appointment = appointment; Start = appointment.Start; End = appointment.End; }
        public AppointmentItem Appointment { get; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
    }

    public class AppointmentItemDragDropEventArgs : EventArgs
    {
        public AppointmentItemDragDropEventArgs(IList<AppointmentItemDragDropViewModel> viewModels) { ViewModels = viewModels; }
        public IList<AppointmentItemDragDropViewModel> ViewModels { get; }
        public bool Allow { get; set; } = true;
        public bool Handled { get; set; }
    }

    public class AppointmentItemResizeEventArgs : EventArgs
    {
        public AppointmentItemResizeEventArgs(AppointmentItemDragDropViewModel viewModel) { ViewModel = viewModel; }
        public AppointmentItemDragDropViewModel ViewModel { get; }
        public bool Allow { get; set; } = true;
        public bool Handled { get; set; }
    }

    public class AppointmentWindowShowingEventArgs : CancelEventArgs
    {
        public AppointmentWindowShowingEventArgs(AppointmentWindowViewModel viewModel) { ViewModel = viewModel; }
        public AppointmentWindowViewModel ViewModel { get; }
        public bool Handled { get; set; }
    }

    public class RecurrenceWindowShowingEventArgs : CancelEventArgs
    {
        public RecurrenceWindowShowingEventArgs(AppointmentItem appointment, AppointmentWindowViewModel viewModel) { Appointment = appointment; ViewModel = viewModel; }
        public AppointmentItem Appointment { get; }
        public AppointmentWindowViewModel ViewModel { get; }
        public bool Handled { get; set; }
    }

    public class PopupMenuShowingEventArgs : CancelEventArgs
    {
        public bool Handled { get; set; }
    }

    /// <summary>A way to show the days; the list shows all appointments whatever the view.</summary>
    public abstract class SchedulerViewBase : FrameworkContentElement { }
    public class DayView : SchedulerViewBase { }
    public class WorkWeekView : SchedulerViewBase { }
    public class WeekView : SchedulerViewBase { }
    public class MonthView : SchedulerViewBase { }
    public class TimelineView : SchedulerViewBase { }

    public class SchedulerCommands
    {
        public SchedulerCommands(SchedulerControl scheduler) { GoToTodayCommand = new DevExpress.Xpf.Core.Commands.DelegateCommand(() => scheduler.Start = DateTime.Today); }
        public ICommand GoToTodayCommand { get; }
    }

    [ContentProperty("Views")]
    public class SchedulerControl : ListView
    {
        public SchedulerControl()
        {
            Views = new ObservableCollection<SchedulerViewBase>();
            AppointmentItems = new ObservableCollection<AppointmentItem>();
            LabelItems = new ObservableCollection<AppointmentLabelItem>();
            SelectedAppointments = new ObservableCollection<AppointmentItem>();
            Commands = new SchedulerCommands(this);
            var view = new GridView();
            view.Columns.Add(new GridViewColumn { Header = "Start", DisplayMemberBinding = new Binding(nameof(AppointmentItem.Start)) });
            view.Columns.Add(new GridViewColumn { Header = "End", DisplayMemberBinding = new Binding(nameof(AppointmentItem.End)) });
            view.Columns.Add(new GridViewColumn { Header = "Subject", DisplayMemberBinding = new Binding(nameof(AppointmentItem.Subject)) });
            View = view;
            ItemsSource = AppointmentItems;
            AppointmentItems.CollectionChanged += (s, e) => AppointmentsUpdated?.Invoke(this, EventArgs.Empty);
        }

        public ObservableCollection<SchedulerViewBase> Views { get; }
        public ObservableCollection<AppointmentItem> AppointmentItems { get; }
        public ObservableCollection<AppointmentLabelItem> LabelItems { get; }
        public ObservableCollection<AppointmentItem> SelectedAppointments { get; }
        public SchedulerCommands Commands { get; }
        public bool AllowAppointmentConflicts { get; set; } = true;
        public TimeSpanRange WorkTime { get; set; } = new TimeSpanRange(TimeSpan.FromHours(8), TimeSpan.FromHours(17));
        public DateTime Start { get; set; } = DateTime.Today;

        public event EventHandler<AppointmentItemEventArgs> InitNewAppointment;
        public event EventHandler<PopupMenuShowingEventArgs> PopupMenuShowing;
        public event EventHandler<AppointmentItemDragDropEventArgs> AppointmentDrag;
        public event EventHandler<AppointmentItemDragDropEventArgs> AppointmentDrop;
        public event EventHandler AppointmentsUpdated;
        public event EventHandler<AppointmentItemResizeEventArgs> AppointmentResize;
        public event EventHandler<AppointmentWindowShowingEventArgs> AppointmentWindowShowing;
        public event EventHandler<AppointmentItemCancelEventArgs> BeforeAppointmentItemDelete;
        public event EventHandler<AppointmentItemOperationEventArgs> CustomAllowInplaceEditor;
        public event EventHandler<AppointmentItemOperationEventArgs> CustomAllowAppointmentCreate;
        public event EventHandler<AppointmentItemOperationEventArgs> CustomAllowAppointmentDelete;
        public event EventHandler<AppointmentItemOperationEventArgs> CustomAllowAppointmentEdit;
        public event EventHandler<AppointmentItemOperationEventArgs> CustomAllowAppointmentResize;
        public event EventHandler<AppointmentItemOperationEventArgs> CustomAllowAppointmentDrag;
        public event EventHandler<RecurrenceWindowShowingEventArgs> RecurrenceWindowShowing;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            SelectedAppointments.Clear();
            foreach (AppointmentItem item in SelectedItems) SelectedAppointments.Add(item);
        }

        private bool Allowed(EventHandler<AppointmentItemOperationEventArgs> handler, AppointmentItem item)
        {
            var args = new AppointmentItemOperationEventArgs(item);
            handler?.Invoke(this, args);
            return args.Allow;
        }

        /// <summary>Opens the edit window of an appointment: the AppointmentWindowShowing handler shows its own window.</summary>
        public void ShowAppointmentWindow(AppointmentItem appointment)
        {
            if (!Allowed(CustomAllowAppointmentEdit, appointment)) return;
            AppointmentWindowShowing?.Invoke(this, new AppointmentWindowShowingEventArgs(new AppointmentWindowViewModel(appointment, this, !AppointmentItems.Contains(appointment))));
        }

        public AppointmentItem CopyAppointment(AppointmentItem appointment) => appointment?.Copy();

        public void ShowNewAppointmentWindow()
        {
            var appointment = new AppointmentItem { Start = DateTime.Now.Date.AddHours(DateTime.Now.Hour), End = DateTime.Now.Date.AddHours(DateTime.Now.Hour + 1) };
            if (!Allowed(CustomAllowAppointmentCreate, appointment)) return;
            InitNewAppointment?.Invoke(this, new AppointmentItemEventArgs(appointment));
            ShowAppointmentWindow(appointment);
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (SelectedItem is AppointmentItem item) ShowAppointmentWindow(item); else ShowNewAppointmentWindow();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Key != Key.Delete) return;
            foreach (var item in SelectedAppointments.ToList())
            {
                var args = new AppointmentItemCancelEventArgs(item);
                if (!Allowed(CustomAllowAppointmentDelete, item)) continue;
                BeforeAppointmentItemDelete?.Invoke(this, args);
                if (!args.Cancel) AppointmentItems.Remove(item);
            }
        }

        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            var args = new PopupMenuShowingEventArgs();
            PopupMenuShowing?.Invoke(this, args);
            if (args.Cancel) e.Handled = true;
            base.OnContextMenuOpening(e);
        }
    }
}

namespace DevExpress.Xpf.Scheduling.Editors
{
    /// <summary>The yearly pattern part of a recurrence editor: every N years on a day of a month.</summary>
    public class YearlyRecurrenceControl : StackPanel
    {
        public int Periodicity { get; set; } = 1;
        public int Month { get; set; } = 1;
        public int DayNumber { get; set; } = 1;
    }
}

namespace DevExpress.Xpf.Scheduling.Dialogs
{
    /// <summary>Asks which of the given Outlook calendar folders to import (OK) or none (Cancel).</summary>
    public class OutlookExchangeOptionsForm : Window
    {
        private readonly ComboBox _Paths = new ComboBox { Margin = new Thickness(8), MinWidth = 300 };

        public OutlookExchangeOptionsForm(string[] calendarPaths)
        {
            Title = "Outlook";
            SizeToContent = SizeToContent.WidthAndHeight;
            _Paths.ItemsSource = calendarPaths;
            _Paths.SelectedIndex = calendarPaths != null && calendarPaths.Length > 0 ? 0 : -1;
            Content = DialogPanel(this, _Paths);
        }

        public string OutlookCalendarPath => _Paths.SelectedItem as string;

        internal static DockPanel DialogPanel(Window window, UIElement content)
        {
            var ok = new Button { Content = "OK", IsDefault = true, MinWidth = 70, Margin = new Thickness(4) };
            var cancel = new Button { Content = "Cancel", IsCancel = true, MinWidth = 70, Margin = new Thickness(4) };
            ok.Click += (s, e) => window.DialogResult = true;
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            var panel = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            panel.Children.Add(buttons);
            panel.Children.Add(content);
            return panel;
        }
    }

    /// <summary>Edits the recurrence of a series: its kind and how many of them lie between two occurrences.</summary>
    public class RecurrenceWindow : DevExpress.Xpf.Core.DXDialogWindow
    {
        public RecurrenceWindow(AppointmentItem appointment, AppointmentWindowViewModel viewModel)
        {
            Title = "Recurrence";
            SizeToContent = SizeToContent.WidthAndHeight;
            var types = new ComboBox { ItemsSource = Enum.GetValues(typeof(DevExpress.XtraScheduler.RecurrenceType)), Margin = new Thickness(8) };
            var periodicity = new TextBox { Margin = new Thickness(8), MinWidth = 60 };
            var recurrence = appointment.RecurrenceInfo ?? new DevExpress.XtraScheduler.RecurrenceInfo(appointment.Start);
            types.SelectedItem = recurrence.Type;
            periodicity.Text = recurrence.Periodicity.ToString();
            var fields = new StackPanel();
            fields.Children.Add(types);
            fields.Children.Add(periodicity);
            Content = OutlookExchangeOptionsForm.DialogPanel(this, fields);
            Closed += (s, e) =>
            {
                int p;
                if (DialogResult != true || !int.TryParse(periodicity.Text, out p) || p < 1) return;
                recurrence.Type = (DevExpress.XtraScheduler.RecurrenceType)types.SelectedItem;
                recurrence.Periodicity = p;
                appointment.SetRecurrenceInfo(recurrence);
                appointment.Type = DevExpress.XtraScheduler.AppointmentType.Pattern;
            };
        }
    }
}
namespace DevExpress.Xpf.Scheduling.iCalendar
{
    using System.Globalization;
    using System.IO;
    using System.Text;

    public class AppointmentItemImportingEventArgs : CancelEventArgs
    {
        public AppointmentItemImportingEventArgs(AppointmentItem appointment) { Appointment = appointment; }
        public AppointmentItem Appointment { get; }
    }

    public class AppointmentItemImportedEventArgs : EventArgs
    {
        public AppointmentItemImportedEventArgs(AppointmentItem appointment) { Appointment = appointment; }
        public AppointmentItem Appointment { get; }
    }

    public class AppointmentItemExportingEventArgs : CancelEventArgs
    {
        public AppointmentItemExportingEventArgs(AppointmentItem appointment) { Appointment = appointment; }
        public AppointmentItem Appointment { get; }
    }

    public class AppointmentItemExportedEventArgs : EventArgs
    {
        public AppointmentItemExportedEventArgs(AppointmentItem appointment) { Appointment = appointment; }
        public AppointmentItem Appointment { get; }
    }

    /// <summary>iCalendar (RFC 5545) text of appointments: VEVENTs with UID, DTSTART, DTEND, SUMMARY, DESCRIPTION, LOCATION (times in UTC).</summary>
    internal static class ICalendarText
    {
        internal const string TimeFormat = "yyyyMMdd'T'HHmmss'Z'";

        internal static string Escape(string text) => (text ?? string.Empty).Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\n", "\\n");

        internal static string Unescape(string text) => (text ?? string.Empty).Replace("\\n", "\n").Replace("\\N", "\n").Replace("\\,", ",").Replace("\\;", ";").Replace("\\\\", "\\");

        internal static DateTime ParseTime(string value)
        {
            string[] formats = { "yyyyMMdd'T'HHmmss'Z'", "yyyyMMdd'T'HHmmss", "yyyyMMdd" };
            DateTime time;
            DateTime.TryParseExact(value, formats, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeLocal, out time);
            return value.EndsWith("Z") ? DateTime.SpecifyKind(time, DateTimeKind.Utc).ToLocalTime() : time.ToLocalTime();
        }
    }

    /// <summary>Reads the VEVENTs of an iCalendar stream into the scheduler's appointments.</summary>
    public class ICalendarImporter
    {
        private readonly SchedulerControl _Scheduler;

        public ICalendarImporter(SchedulerControl scheduler) { _Scheduler = scheduler; }

        public event EventHandler<AppointmentItemImportingEventArgs> AppointmentItemImporting;
        public event EventHandler<AppointmentItemImportedEventArgs> AppointmentItemImported;

        public void Import(Stream stream)
        {
            string text = new StreamReader(stream, Encoding.UTF8).ReadToEnd().Replace("\r\n ", string.Empty).Replace("\n ", string.Empty);
            AppointmentItem item = null;
            foreach (string line in text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                int colon = line.IndexOf(':');
                if (colon < 0) continue;
                string name = line.Substring(0, colon).Split(';')[0].ToUpperInvariant();
                string value = line.Substring(colon + 1);
                if (name == "BEGIN" && value == "VEVENT") { item = new AppointmentItem(); continue; }
                if (item == null) continue;
                switch (name)
                {
                    case "UID": item.Id = value; break;
                    case "DTSTART": item.Start = ICalendarText.ParseTime(value); break;
                    case "DTEND": item.End = ICalendarText.ParseTime(value); break;
                    case "SUMMARY": item.Subject = ICalendarText.Unescape(value); break;
                    case "DESCRIPTION": item.Description = ICalendarText.Unescape(value); break;
                    case "LOCATION": item.Location = ICalendarText.Unescape(value); break;
                    case "END":
                        if (value == "VEVENT")
                        {
                            var importing = new AppointmentItemImportingEventArgs(item);
                            AppointmentItemImporting?.Invoke(this, importing);
                            if (!importing.Cancel)
                            {
                                _Scheduler.AppointmentItems.Add(item);
                                AppointmentItemImported?.Invoke(this, new AppointmentItemImportedEventArgs(item));
                            }
                            item = null;
                        }
                        break;
                }
            }
        }
    }

    /// <summary>Writes the scheduler's appointments as an iCalendar stream, one VEVENT each.</summary>
    public class ICalendarExporter
    {
        private readonly SchedulerControl _Scheduler;

        public ICalendarExporter(SchedulerControl scheduler) { _Scheduler = scheduler; }

        public event EventHandler<AppointmentItemExportingEventArgs> AppointmentExporting;
        public event EventHandler<AppointmentItemExportedEventArgs> AppointmentExported;

        public void Export(Stream stream)
        {
            var sb = new StringBuilder();
            sb.Append("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//Scheduler//EN\r\n");
            foreach (AppointmentItem item in _Scheduler.AppointmentItems.ToList())
            {
                var exporting = new AppointmentItemExportingEventArgs(item);
                AppointmentExporting?.Invoke(this, exporting);
                if (exporting.Cancel) continue;
                sb.Append("BEGIN:VEVENT\r\n");
                sb.Append("UID:").Append(item.Id ?? Guid.NewGuid()).Append("\r\n");
                sb.Append("DTSTART:").Append(item.Start.ToUniversalTime().ToString(ICalendarText.TimeFormat, CultureInfo.InvariantCulture)).Append("\r\n");
                sb.Append("DTEND:").Append(item.End.ToUniversalTime().ToString(ICalendarText.TimeFormat, CultureInfo.InvariantCulture)).Append("\r\n");
                sb.Append("SUMMARY:").Append(ICalendarText.Escape(item.Subject)).Append("\r\n");
                if (!string.IsNullOrEmpty(item.Description)) sb.Append("DESCRIPTION:").Append(ICalendarText.Escape(item.Description)).Append("\r\n");
                if (!string.IsNullOrEmpty(item.Location)) sb.Append("LOCATION:").Append(ICalendarText.Escape(item.Location)).Append("\r\n");
                sb.Append("END:VEVENT\r\n");
                AppointmentExported?.Invoke(this, new AppointmentItemExportedEventArgs(item));
            }
            sb.Append("END:VCALENDAR\r\n");
            byte[] bytes = Encoding.UTF8.GetBytes(sb.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}

namespace DevExpress.Xpf.Scheduling.OutlookExchange
{
    public class AppointmentItemSynchronizedEventArgs : EventArgs
    {
        public AppointmentItemSynchronizedEventArgs(AppointmentItem appointment) { Appointment = appointment; }
        public AppointmentItem Appointment { get; }
    }

    /// <summary>
    /// Imports a calendar folder of Microsoft Outlook. Outlook is not part of this build (its automation is
    /// Windows-only): the import throws, which the callers report.
    /// </summary>
    public class OutlookImporter
    {
        public OutlookImporter(SchedulerControl scheduler) { }

        public string CalendarFolderName { get; set; }

        public event EventHandler<AppointmentItemSynchronizedEventArgs> AppointmentItemSynchronized;

        public void Import()
        {
            throw new NotSupportedException("Microsoft Outlook is not available: the calendar " + CalendarFolderName + " cannot be imported.");
        }
    }
}

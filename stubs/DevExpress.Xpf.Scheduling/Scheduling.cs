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
    }
}

namespace DevExpress.Xpf.Scheduling
{
    public class AppointmentItem : INotifyPropertyChanged
    {
        private string _Subject;
        private DateTime _Start, _End;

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
        public Dictionary<string, object> CustomFields { get; } = new Dictionary<string, object>();
        public event PropertyChangedEventHandler PropertyChanged;
        private void Changed(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        public AppointmentItem Copy()
        {
            var copy = (AppointmentItem)MemberwiseClone();
            foreach (var kv in CustomFields) copy.CustomFields[kv.Key] = kv.Value;
            return copy;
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

namespace DevExpress.Xpf.Scheduling.Dialogs { internal static class NamespaceMarker { } }
namespace DevExpress.Xpf.Scheduling.iCalendar { internal static class NamespaceMarker { } }
namespace DevExpress.Xpf.Scheduling.OutlookExchange { internal static class NamespaceMarker { } }

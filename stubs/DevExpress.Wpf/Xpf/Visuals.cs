// Stand-in for DevExpress.Xpf.Gauges, DevExpress.Xpf.Charts, DevExpress.Xpf.LayoutControl, DevExpress.Mvvm.UI and the
// namespaces used only by name (CodeView, Data.Filtering), written from the project's calls. A linear gauge draws its
// markers along a bar; a layout control stacks its items; EventToCommand runs a command when its element raises the
// named event.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

namespace DevExpress.Xpf.Gauges
{
    public struct RangeValue
    {
        public RangeValue(double value) { Value = value; }
        public double Value { get; }
        public static implicit operator RangeValue(double value) => new RangeValue(value);
    }

    public class LinearScaleMarker : DependencyObject
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(LinearScaleMarker), new PropertyMetadata(0.0, (d, e) => ((LinearScaleMarker)d).Scale?.Gauge?.InvalidateVisual()));
        public double Value { get { return (double)GetValue(ValueProperty); } set { SetValue(ValueProperty, value); } }
        internal LinearScale Scale { get; set; }
    }

    [ContentProperty("Markers")]
    public class LinearScale : DependencyObject
    {
        public LinearScale()
        {
            Markers = new ObservableCollection<LinearScaleMarker>();
            Markers.CollectionChanged += (s, e) => { foreach (LinearScaleMarker m in e.NewItems ?? new LinearScaleMarker[0]) m.Scale = this; };
        }
        public double StartValue { get; set; }
        public double EndValue { get; set; } = 100;
        public ObservableCollection<LinearScaleMarker> Markers { get; }
        internal LinearGaugeControl Gauge { get; set; }
    }

    /// <summary>A vertical bar with a triangle at each marker's value on its scale.</summary>
    [ContentProperty("Scales")]
    public class LinearGaugeControl : Control
    {
        public LinearGaugeControl()
        {
            Scales = new ObservableCollection<LinearScale>();
            Scales.CollectionChanged += (s, e) => { foreach (LinearScale sc in e.NewItems ?? new LinearScale[0]) sc.Gauge = this; InvalidateVisual(); };
        }

        public ObservableCollection<LinearScale> Scales { get; }

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            double w = ActualWidth, h = ActualHeight, barX = w / 2 - 4;
            dc.DrawRectangle(Brushes.LightGray, new Pen(Brushes.Gray, 1), new Rect(barX, 0, 8, h));
            foreach (var scale in Scales)
                foreach (var marker in scale.Markers)
                {
                    double span = scale.EndValue - scale.StartValue;
                    double y = h - (span == 0 ? 0 : (marker.Value - scale.StartValue) / span) * h;
                    var g = new StreamGeometry();
                    using (var c = g.Open()) { c.BeginFigure(new Point(barX + 10, y), true, true); c.LineTo(new Point(barX + 20, y - 6), true, false); c.LineTo(new Point(barX + 20, y + 6), true, false); }
                    dc.DrawGeometry(Brushes.OrangeRed, null, g);
                }
        }
    }

    /// <summary>A round lamp; StateIndex picks its colour.</summary>
    public class StateIndicatorControl : Control
    {
        public static readonly DependencyProperty StateIndexProperty = DependencyProperty.Register("StateIndex", typeof(int), typeof(StateIndicatorControl), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender));
        public int StateIndex { get { return (int)GetValue(StateIndexProperty); } set { SetValue(StateIndexProperty, value); } }
        private static readonly Brush[] States = { Brushes.Gray, Brushes.LimeGreen, Brushes.Gold, Brushes.Red };

        protected override void OnRender(DrawingContext dc)
        {
            double r = Math.Min(ActualWidth, ActualHeight) / 2;
            dc.DrawEllipse(States[Math.Abs(StateIndex) % States.Length], new Pen(Brushes.DimGray, 1), new Point(ActualWidth / 2, ActualHeight / 2), r, r);
        }
    }
}

namespace DevExpress.Xpf.Charts
{
    public enum ChartAnimationMode { None, OnLoad, OnDataChanged }

    /// <summary>A named list of series colours.</summary>
    public abstract class Palette : List<Color>
    {
        protected Palette(IEnumerable<Color> colors) : base(colors) { }
        public abstract string PaletteName { get; }
    }

    public abstract class PredefinedPalette : Palette
    {
        protected PredefinedPalette(Color[] colors) : base(colors) { }
    }

    public enum DateTimeMeasurementUnit { Millisecond, Second, Minute, Hour, Day, Week, Month, Quarter, Year }

    public enum DateTimeFormat { General, ShortDate, LongDate, ShortTime, LongTime, MonthAndDay, MonthAndYear, QuarterAndYear, Custom }

    /// <summary>How a date/time axis writes its labels.</summary>
    public class DateTimeOptions
    {
        public DateTimeFormat Format { get; set; }
        public string FormatString { get; set; }
    }
}

namespace DevExpress.Xpf.LayoutControl
{
    /// <summary>A stack of layout items in the given orientation, inside its padding.</summary>
    public class LayoutControl : ItemsControl
    {
        private Orientation _Orientation = Orientation.Vertical;

        public LayoutControl() { Orientation = Orientation.Vertical; }

        public Orientation Orientation
        {
            get { return _Orientation; }
            set
            {
                _Orientation = value;
                var panel = new FrameworkElementFactory(typeof(StackPanel));
                panel.SetValue(StackPanel.OrientationProperty, value);
                ItemsPanel = new ItemsPanelTemplate(panel);
            }
        }
    }

    /// <summary>An item of a layout control: its content with an optional label before it.</summary>
    public class LayoutItem : ContentControl
    {
        public object Label { get; set; }
    }
}

namespace DevExpress.Mvvm.UI.Interactivity
{
    /// <summary>Attaches behaviours to an element (the Behaviors attached collection).</summary>
    public abstract class Behavior : Freezable
    {
        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
        public DependencyObject AssociatedObject { get; private set; }
        internal void Attach(DependencyObject element) { AssociatedObject = element; OnAttached(); }
        protected virtual void OnAttached() { }
    }

    /// <summary>A freezable collection, so that the behaviours' bindings find the element's names and ancestors.</summary>
    public class BehaviorCollection : FreezableCollection<Behavior>
    {
        private readonly DependencyObject _Owner;
        public BehaviorCollection() { }
        public BehaviorCollection(DependencyObject owner)
        {
            _Owner = owner;
            ((System.Collections.Specialized.INotifyCollectionChanged)this).CollectionChanged += (s, e) => { foreach (Behavior b in e.NewItems ?? new Behavior[0]) b.Attach(_Owner); };
        }
        protected override Freezable CreateInstanceCore() => new BehaviorCollection();
    }

    public static class Interaction
    {
        public static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached("BehaviorsInternal", typeof(BehaviorCollection), typeof(Interaction));

        public static BehaviorCollection GetBehaviors(DependencyObject element)
        {
            var behaviors = (BehaviorCollection)element.GetValue(BehaviorsProperty);
            if (behaviors == null) element.SetValue(BehaviorsProperty, behaviors = new BehaviorCollection(element));
            return behaviors;
        }
    }
}

namespace DevExpress.Mvvm.UI
{
    using DevExpress.Mvvm.UI.Interactivity;

    /// <summary>Runs Command with CommandParameter when the associated element raises the event EventName.</summary>
    public class EventToCommand : Behavior
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(EventToCommand));
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(EventToCommand));

        public string EventName { get; set; }
        public ICommand Command { get { return (ICommand)GetValue(CommandProperty); } set { SetValue(CommandProperty, value); } }
        public object CommandParameter { get { return GetValue(CommandParameterProperty); } set { SetValue(CommandParameterProperty, value); } }

        protected override void OnAttached()
        {
            var info = AssociatedObject.GetType().GetEvent(EventName ?? "", BindingFlags.Public | BindingFlags.Instance);
            if (info == null) return;
            var invoke = GetType().GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance);
            var parameters = info.EventHandlerType.GetMethod("Invoke").GetParameters().Select(p => System.Linq.Expressions.Expression.Parameter(p.ParameterType)).ToArray();
            var body = System.Linq.Expressions.Expression.Call(System.Linq.Expressions.Expression.Constant(this), invoke);
            info.AddEventHandler(AssociatedObject, System.Linq.Expressions.Expression.Lambda(info.EventHandlerType, body, parameters).Compile());
        }

        private void OnEvent()
        {
            if (Command != null && Command.CanExecute(CommandParameter)) Command.Execute(CommandParameter);
        }
    }

    public class BooleanToVisibilityConverter : MarkupExtension, IValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider) => this;
        public bool Inverse { get; set; }
        public bool HiddenInsteadOfCollapsed { get; set; }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => (value is bool b && b) != Inverse ? Visibility.Visible : HiddenInsteadOfCollapsed ? Visibility.Hidden : Visibility.Collapsed;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => (value is Visibility v && v == Visibility.Visible) != Inverse;
    }
}

namespace DevExpress.Xpf.CodeView
{
    /// <summary>Adds the items to the collection one by one (the spin logger's filtered line list).</summary>
    public static class CollectionExtensions
    {
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items) { collection.Add(item); }
        }
    }
}
namespace DevExpress.Data.Filtering { internal static class NamespaceMarker { } }

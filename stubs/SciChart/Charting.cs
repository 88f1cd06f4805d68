// Stand-in for SciChart.Charting (surface, axes, series, modifiers, annotations, themes), written from the project's
// calls. The surface is a canvas that draws each visible series as a polyline (columns and impulses as bars, scatter
// as markers) through its axes; its modifiers get the mouse and pan or zoom the axes.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using SciChart.Charting.ChartModifiers;
using SciChart.Charting.Model.ChartSeries;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.Annotations;
using SciChart.Charting.Visuals.Axes;
using SciChart.Charting.Visuals.PointMarkers;
using SciChart.Charting.Visuals.RenderableSeries;
using SciChart.Core.Framework;
using SciChart.Core.Utility.Mouse;
using SciChart.Data.Model;

[assembly: XmlnsDefinition("http://schemas.abtsoftware.co.uk/scichart", "SciChart.Charting.Visuals")]
[assembly: XmlnsDefinition("http://schemas.abtsoftware.co.uk/scichart", "SciChart.Charting.Visuals.Axes")]
[assembly: XmlnsDefinition("http://schemas.abtsoftware.co.uk/scichart", "SciChart.Charting.Visuals.Annotations")]
[assembly: XmlnsDefinition("http://schemas.abtsoftware.co.uk/scichart", "SciChart.Charting.Visuals.RenderableSeries")]
[assembly: XmlnsDefinition("http://schemas.abtsoftware.co.uk/scichart", "SciChart.Charting.Visuals.PointMarkers")]
[assembly: XmlnsDefinition("http://schemas.abtsoftware.co.uk/scichart", "SciChart.Charting.ChartModifiers")]

namespace SciChart.Charting
{
    public enum ClipMode { None, StretchAtExtents, ClipAtMin, ClipAtMax, ClipAtExtents }

    /// <summary>Chart themes by name; a theme sets the background and foreground of the chart.</summary>
    public static class ThemeManager
    {
        public static readonly DependencyProperty ThemeProperty = DependencyProperty.RegisterAttached("Theme", typeof(string), typeof(ThemeManager), new PropertyMetadata(null, OnThemeChanged));

        public static void SetTheme(DependencyObject element, string theme) => element.SetValue(ThemeProperty, theme);
        public static string GetTheme(DependencyObject element) => (string)element.GetValue(ThemeProperty);

        private static void OnThemeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is Control control)) return;
            bool dark = (e.NewValue as string ?? "").IndexOf("Dark", StringComparison.OrdinalIgnoreCase) >= 0 || (e.NewValue as string ?? "").Contains("Black") || (e.NewValue as string ?? "").Contains("Electric");
            control.Background = dark ? Brushes.Black : Brushes.White;
            control.Foreground = dark ? Brushes.WhiteSmoke : Brushes.Black;
        }
    }
}

namespace SciChart.Core.Framework
{
    using System.Windows;
    public interface IUpdateSuspender : IDisposable { }

    public interface ISuspendable
    {
        IUpdateSuspender SuspendUpdates();
        bool IsSuspended { get; }
    }

    public interface IHitTestable
    {
        bool IsPointWithinBounds(Point point);
        Point TranslatePoint(Point point, IHitTestable relativeTo);
        Rect GetBoundsRelativeTo(IHitTestable relativeTo);
    }

    /// <summary>The bounds of an element in the coordinates of another.</summary>
    internal static class HitTest
    {
        public static Rect Bounds(FrameworkElement element, IHitTestable relativeTo)
        {
            var origin = relativeTo is UIElement other && element.IsVisible && other.IsVisible ? element.TranslatePoint(new Point(0, 0), other) : new Point(0, 0);
            return new Rect(origin, new Size(element.ActualWidth, element.ActualHeight));
        }
    }

    internal class UpdateSuspender : IUpdateSuspender
    {
        private readonly Action _Resume;
        public UpdateSuspender(Action resume) { _Resume = resume; }
        public void Dispose() => _Resume();
    }
}

namespace SciChart.Core.Utility.Mouse
{
    public enum MouseButtons { None, Left, Middle, Right }
    public enum MouseModifier { None, Shift, Ctrl, Alt }

    public class ModifierMouseArgs : EventArgs
    {
        public ModifierMouseArgs(Point mousePoint, MouseButtons button, MouseModifier modifier, bool isMaster) { MousePoint = mousePoint; MouseButtons = button; Modifier = modifier; IsMaster = isMaster; }
        public Point MousePoint { get; }
        public MouseButtons MouseButtons { get; }
        public MouseModifier Modifier { get; }
        public bool IsMaster { get; }
        public int Delta { get; set; }
        public bool Handled { get; set; }
        public SciChart.Core.Framework.IHitTestable Source { get; set; }
    }
}

namespace SciChart.Charting.Visuals.Axes
{
    public enum AxisAlignment { Default, Left, Right, Top, Bottom }
    public enum AutoRange { Once, Always, Never }
    public enum AxisMode { Linear, Logarithmic }
    public enum AxisDragModes { Scale, Pan }

    /// <summary>The title and grid lines of an axis.</summary>
    public interface IAxisCore
    {
        string AxisTitle { get; set; }
        bool DrawMajorGridLines { get; set; }
        bool DrawMinorGridLines { get; set; }
    }

    public interface IAxis : IAxisCore, SciChart.Core.Framework.IHitTestable
    {
        string Id { get; set; }
        AxisAlignment AxisAlignment { get; set; }
        AutoRange AutoRange { get; set; }
        IRange VisibleRange { get; set; }
        bool IsHorizontalAxis { get; }
        bool IsXAxis { get; }
        bool IsPrimaryAxis { get; set; }
        string AxisTitle { get; set; }
        double GetCoordinate(IComparable value);
        IComparable GetDataValue(double pixelCoordinate);
        void Scroll(double pixelsToScroll, ClipMode clipMode);
        void ZoomBy(double minFraction, double maxFraction);
    }

    /// <summary>Maps the data of VisibleRange onto the width (x) or height (y) of its surface.</summary>
    public abstract class AxisBase : Control, IAxis
    {
        public bool IsPointWithinBounds(Point point) => point.X >= 0 && point.Y >= 0 && point.X <= ActualWidth && point.Y <= ActualHeight;
        public Point TranslatePoint(Point point, SciChart.Core.Framework.IHitTestable relativeTo) => relativeTo is UIElement e && IsVisible ? TranslatePoint(point, e) : point;
        public Rect GetBoundsRelativeTo(SciChart.Core.Framework.IHitTestable relativeTo) => SciChart.Core.Framework.HitTest.Bounds(this, relativeTo);

        public static readonly DependencyProperty VisibleRangeProperty = DependencyProperty.Register("VisibleRange", typeof(IRange), typeof(AxisBase), new PropertyMetadata(null, (d, e) => ((AxisBase)d).ParentSurface?.InvalidateVisual()));
        public static readonly DependencyProperty AxisAlignmentProperty = DependencyProperty.Register("AxisAlignment", typeof(AxisAlignment), typeof(AxisBase), new PropertyMetadata(AxisAlignment.Default));
        public static readonly DependencyProperty AutoRangeProperty = DependencyProperty.Register("AutoRange", typeof(AutoRange), typeof(AxisBase), new PropertyMetadata(AutoRange.Once));
        public static readonly DependencyProperty AxisTitleProperty = DependencyProperty.Register("AxisTitle", typeof(string), typeof(AxisBase));

        public string Id { get; set; } = "DefaultAxisId";
        public AxisAlignment AxisAlignment { get { return (AxisAlignment)GetValue(AxisAlignmentProperty); } set { SetValue(AxisAlignmentProperty, value); } }
        public AutoRange AutoRange { get { return (AutoRange)GetValue(AutoRangeProperty); } set { SetValue(AutoRangeProperty, value); } }
        public IRange VisibleRange { get { return (IRange)GetValue(VisibleRangeProperty); } set { SetValue(VisibleRangeProperty, value); } }
        public string AxisTitle { get { return (string)GetValue(AxisTitleProperty); } set { SetValue(AxisTitleProperty, value); } }
        public IRange GrowBy { get; set; }
        public bool IsPrimaryAxis { get; set; } = true;
        public bool DrawMinorTicks { get; set; } = true;
        public bool DrawMajorTicks { get; set; } = true;
        public bool DrawMinorGridLines { get; set; } = true;
        public bool DrawMajorGridLines { get; set; } = true;
        public bool DrawMajorBands { get; set; }
        public bool DrawLabels { get; set; } = true;
        public string TextFormatting { get; set; }
        public string CursorTextFormatting { get; set; }
        public bool IsXAxis { get; internal set; }
        public bool IsHorizontalAxis => AxisAlignment == AxisAlignment.Top || AxisAlignment == AxisAlignment.Bottom || (AxisAlignment == AxisAlignment.Default && IsXAxis);
        public SciChartSurface ParentSurface { get; internal set; }

        protected abstract Type DataType { get; }
        protected abstract IRange MakeRange(double min, double max);

        private double Length => ParentSurface == null ? 0 : IsHorizontalAxis ? ParentSurface.ActualWidth : ParentSurface.ActualHeight;

        protected virtual double ToLinear(double value) => value;
        protected virtual double FromLinear(double value) => value;

        public double GetCoordinate(IComparable value) => GetCoordinate(RangeConvertHelper.ToDouble(value));

        internal double GetCoordinate(double value)
        {
            var range = VisibleRange;
            if (range == null) return 0;
            double min = ToLinear(range.MinAsDouble), max = ToLinear(range.MaxAsDouble);
            double fraction = max == min ? 0.5 : (ToLinear(value) - min) / (max - min);
            return IsHorizontalAxis ? fraction * Length : (1 - fraction) * Length;
        }

        public IComparable GetDataValue(double pixelCoordinate)
        {
            var range = VisibleRange;
            if (range == null || Length <= 0) return null;
            double min = ToLinear(range.MinAsDouble), max = ToLinear(range.MaxAsDouble);
            double fraction = IsHorizontalAxis ? pixelCoordinate / Length : 1 - pixelCoordinate / Length;
            return (IComparable)RangeConvertHelper.FromDouble(FromLinear(min + fraction * (max - min)), DataType);
        }

        /// <summary>Shifts the visible range by a number of pixels.</summary>
        public void Scroll(double pixelsToScroll, ClipMode clipMode)
        {
            var range = VisibleRange;
            if (range == null || Length <= 0) return;
            double min = ToLinear(range.MinAsDouble), max = ToLinear(range.MaxAsDouble);
            double shift = pixelsToScroll / Length * (max - min) * (IsHorizontalAxis ? -1 : 1);
            VisibleRange = MakeRange(FromLinear(min + shift), FromLinear(max + shift));
        }

        /// <summary>Widens (positive) or narrows (negative) the visible range by fractions of its size at each end.</summary>
        public void ZoomBy(double minFraction, double maxFraction)
        {
            var range = VisibleRange;
            if (range == null) return;
            double min = ToLinear(range.MinAsDouble), max = ToLinear(range.MaxAsDouble), size = max - min;
            VisibleRange = MakeRange(FromLinear(min - size * minFraction), FromLinear(max + size * maxFraction));
        }

        /// <summary>Redraws the surface; the axis keeps no drawn ticks of its own here.</summary>
        public void Clear() => ParentSurface?.InvalidateVisual();

        internal void FitTo(IEnumerable<IRange> ranges)
        {
            var list = ranges.Where(r => r != null).ToList();
            if (list.Count == 0) return;
            double min = list.Min(r => r.MinAsDouble), max = list.Max(r => r.MaxAsDouble);
            if (GrowBy != null) { double size = max - min; min -= size * GrowBy.MinAsDouble; max += size * GrowBy.MaxAsDouble; }
            if (min == max) { min -= 1; max += 1; }
            VisibleRange = MakeRange(min, max);
        }
    }

    public enum ScientificNotation { None, Normalized, E, LogarithmicBase }

    public class NumericAxis : AxisBase
    {
        public ScientificNotation ScientificNotation { get; set; }
        protected override Type DataType => typeof(double);
        protected override IRange MakeRange(double min, double max) => new DoubleRange(min, max);
    }

    public class DateTimeAxis : AxisBase
    {
        protected override Type DataType => typeof(DateTime);
        protected override IRange MakeRange(double min, double max) => new DateRange((DateTime)RangeConvertHelper.FromDouble(min, typeof(DateTime)), (DateTime)RangeConvertHelper.FromDouble(max, typeof(DateTime)));
    }

    public class AxisCollection : ObservableCollection<IAxis> { }

    internal static class RangeConvertHelper
    {
        public static double ToDouble(object value) => value is DateTime d ? d.Ticks : value == null ? 0 : Convert.ToDouble(value);
        public static object FromDouble(double value, Type type) => type == typeof(DateTime) ? new DateTime((long)Math.Max(DateTime.MinValue.Ticks, Math.Min(DateTime.MaxValue.Ticks, value))) : (object)value;
    }
}

namespace SciChart.Charting.Visuals.Axes.LogarithmicAxis
{
    /// <summary>A numeric axis on a logarithmic scale of base LogarithmicBase.</summary>
    public class LogarithmicNumericAxis : SciChart.Charting.Visuals.Axes.NumericAxis
    {
        public double LogarithmicBase { get; set; } = 10;
        protected override double ToLinear(double value) => Math.Log(Math.Max(value, double.Epsilon), LogarithmicBase);
        protected override double FromLinear(double value) => Math.Pow(LogarithmicBase, value);
    }
}

namespace SciChart.Charting.Numerics.TickProviders
{
    public interface ITickProvider { }
}

namespace SciChart.Charting.Visuals.PointMarkers
{
    public interface IPointMarker
    {
        double Width { get; set; }
        double Height { get; set; }
    }

    public abstract class BasePointMarker : Control, IPointMarker
    {
        public Color Stroke { get; set; } = Colors.Black;
        public Color Fill { get; set; } = Colors.Transparent;
        public double StrokeThickness { get; set; } = 1;
    }

    public class EllipsePointMarker : BasePointMarker { }
}

namespace SciChart.Charting.Visuals.RenderableSeries
{
    public enum SeriesKind { Line, Mountain, Column, Scatter, Impulse }

    public interface IRenderableSeries
    {
        IDataSeries DataSeries { get; set; }
        bool IsVisible { get; set; }
        Color Stroke { get; set; }
        int StrokeThickness { get; set; }
        string XAxisId { get; set; }
        string YAxisId { get; set; }
    }

    public abstract class BaseRenderableSeries : FrameworkElement, IRenderableSeries
    {
        public IDataSeries DataSeries { get; set; }
        public new bool IsVisible { get { return Visibility == Visibility.Visible; } set { Visibility = value ? Visibility.Visible : Visibility.Collapsed; } }
        public Color Stroke { get; set; } = Colors.SteelBlue;
        public int StrokeThickness { get; set; } = 1;
        public string XAxisId { get; set; } = "DefaultAxisId";
        public string YAxisId { get; set; } = "DefaultAxisId";
        public IPointMarker PointMarker { get; set; }
        internal abstract SeriesKind Kind { get; }
    }

    public class FastLineRenderableSeries : BaseRenderableSeries { internal override SeriesKind Kind => SeriesKind.Line; }
    public class FastMountainRenderableSeries : BaseRenderableSeries { internal override SeriesKind Kind => SeriesKind.Mountain; }
    public class FastColumnRenderableSeries : BaseRenderableSeries { internal override SeriesKind Kind => SeriesKind.Column; }
    public class XyScatterRenderableSeries : BaseRenderableSeries { internal override SeriesKind Kind => SeriesKind.Scatter; }
    public class FastImpulseRenderableSeries : BaseRenderableSeries { internal override SeriesKind Kind => SeriesKind.Impulse; }
}

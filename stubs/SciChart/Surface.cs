// Stand-in for SciChart.Charting.Visuals (SciChartSurface, SciChartOverview), SciChart.Charting.Model.ChartSeries (the
// series view models), the chart modifiers and the annotations, written from the project's calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using SciChart.Charting.ChartModifiers;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.Annotations;
using SciChart.Charting.Visuals.Axes;
using SciChart.Charting.Visuals.PointMarkers;
using SciChart.Charting.Visuals.RenderableSeries;
using SciChart.Core.Framework;
using SciChart.Core.Utility.Mouse;
using SciChart.Data.Model;

namespace SciChart.Charting.Model.ChartSeries
{
    public interface IRenderableSeriesViewModel : IRenderableSeries, INotifyPropertyChanged
    {
        string StyleKey { get; set; }
    }

    public abstract class BaseRenderableSeriesViewModel : IRenderableSeriesViewModel
    {
        private IDataSeries _DataSeries;
        private bool _IsVisible = true;
        private Color _Stroke = Colors.SteelBlue;

        public IDataSeries DataSeries { get { return _DataSeries; } set { _DataSeries = value; Changed(nameof(DataSeries)); } }
        public bool IsVisible { get { return _IsVisible; } set { _IsVisible = value; Changed(nameof(IsVisible)); } }
        public Color Stroke { get { return _Stroke; } set { _Stroke = value; Changed(nameof(Stroke)); } }
        public int StrokeThickness { get; set; } = 1;
        public string XAxisId { get; set; } = "DefaultAxisId";
        public string YAxisId { get; set; } = "DefaultAxisId";
        public string StyleKey { get; set; }
        public IPointMarker PointMarker { get; set; }
        public double Opacity { get; set; } = 1;
        public object Tag { get; set; }
        public System.Windows.Media.Brush Fill { get; set; }
        internal abstract SeriesKind Kind { get; }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void Changed(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    public class LineRenderableSeriesViewModel : BaseRenderableSeriesViewModel { public bool IsDigitalLine { get; set; } internal override SeriesKind Kind => SeriesKind.Line; }
    public class MountainRenderableSeriesViewModel : BaseRenderableSeriesViewModel { public bool IsDigitalLine { get; set; } internal override SeriesKind Kind => SeriesKind.Mountain; }
    public class ColumnRenderableSeriesViewModel : BaseRenderableSeriesViewModel { internal override SeriesKind Kind => SeriesKind.Column; }
    public class XyScatterRenderableSeriesViewModel : BaseRenderableSeriesViewModel { internal override SeriesKind Kind => SeriesKind.Scatter; }
    public class ImpulseRenderableSeriesViewModel : BaseRenderableSeriesViewModel { internal override SeriesKind Kind => SeriesKind.Impulse; }
    public class BoxPlotRenderableSeriesViewModel : BaseRenderableSeriesViewModel { internal override SeriesKind Kind => SeriesKind.Column; }
}

namespace SciChart.Charting.Model
{
    internal static class NamespaceMarker { }
}

namespace SciChart.Charting.Model.ChartData
{
    internal static class NamespaceMarker { }
}

namespace SciChart.Charting.Visuals
{
    using SciChart.Charting.Model.ChartSeries;

    /// <summary>A canvas that draws its visible series through its axes, hands the mouse to its modifier and holds annotations.</summary>
    public class SciChartSurface : Canvas, ISuspendable, IHitTestable
    {
        public static readonly DependencyProperty XAxisProperty = DependencyProperty.Register("XAxis", typeof(AxisBase), typeof(SciChartSurface), new PropertyMetadata(null, (d, e) => ((SciChartSurface)d).Attach((AxisBase)e.NewValue, true)));
        public static readonly DependencyProperty YAxisProperty = DependencyProperty.Register("YAxis", typeof(AxisBase), typeof(SciChartSurface), new PropertyMetadata(null, (d, e) => ((SciChartSurface)d).Attach((AxisBase)e.NewValue, false)));
        public static readonly DependencyProperty ChartModifierProperty = DependencyProperty.Register("ChartModifier", typeof(ChartModifierBase), typeof(SciChartSurface), new PropertyMetadata(null, (d, e) => { if (e.NewValue is ChartModifierBase m) m.ParentSurface = (SciChartSurface)d; }));

        private int _Suspended;

        public SciChartSurface()
        {
            ClipToBounds = true;
            Background = Brushes.White;
            XAxes = new AxisCollection();
            YAxes = new AxisCollection();
            XAxes.CollectionChanged += (s, e) => { foreach (AxisBase a in e.NewItems ?? new AxisBase[0]) Attach(a, true); };
            YAxes.CollectionChanged += (s, e) => { foreach (AxisBase a in e.NewItems ?? new AxisBase[0]) Attach(a, false); };
            RenderableSeries = new ObservableCollection<IRenderableSeries>();
            RenderableSeries.CollectionChanged += (s, e) => { foreach (var series in e.NewItems?.OfType<IRenderableSeries>() ?? Enumerable.Empty<IRenderableSeries>()) if (series.DataSeries != null) series.DataSeries.DataSeriesChanged += (o, a) => OnDataChanged(); OnDataChanged(); };
            Annotations = new AnnotationCollection(this);
        }

        public AxisBase XAxis { get { return (AxisBase)GetValue(XAxisProperty); } set { SetValue(XAxisProperty, value); } }
        public AxisBase YAxis { get { return (AxisBase)GetValue(YAxisProperty); } set { SetValue(YAxisProperty, value); } }
        public AxisCollection XAxes { get; }
        public AxisCollection YAxes { get; }
        public ObservableCollection<IRenderableSeries> RenderableSeries { get; }
        public ChartModifierBase ChartModifier { get { return (ChartModifierBase)GetValue(ChartModifierProperty); } set { SetValue(ChartModifierProperty, value); } }
        public AnnotationCollection Annotations { get; }
        public string ChartTitle { get; set; }
        public bool IsSuspended => _Suspended > 0;

        private IEnumerable<AxisBase> AllXAxes => new[] { XAxis }.Concat(XAxes.OfType<AxisBase>()).Where(a => a != null).Distinct();
        private IEnumerable<AxisBase> AllYAxes => new[] { YAxis }.Concat(YAxes.OfType<AxisBase>()).Where(a => a != null).Distinct();

        private void Attach(AxisBase axis, bool isX)
        {
            if (axis == null) return;
            axis.ParentSurface = this;
            axis.IsXAxis = isX;
            OnDataChanged();
        }

        public IUpdateSuspender SuspendUpdates()
        {
            _Suspended++;
            return new UpdateSuspender(() => { if (--_Suspended == 0) InvalidateVisual(); });
        }

        private void OnDataChanged()
        {
            foreach (var axis in AllXAxes.Concat(AllYAxes))
                if (axis.AutoRange == AutoRange.Always || (axis.AutoRange == AutoRange.Once && axis.VisibleRange == null)) FitAxis(axis);
            if (!IsSuspended) InvalidateVisual();
        }

        private void FitAxis(AxisBase axis)
        {
            var series = RenderableSeries.Where(s => s.IsVisible && s.DataSeries != null && (axis.IsXAxis ? s.XAxisId : s.YAxisId) == axis.Id || (axis.IsPrimaryAxis && s.DataSeries != null && s.IsVisible));
            axis.FitTo(series.Select(s => axis.IsXAxis ? s.DataSeries.XRange : s.DataSeries.YRange));
        }

        /// <summary>Fits every axis to the data of its series.</summary>
        public void ZoomExtents()
        {
            foreach (var axis in AllXAxes.Concat(AllYAxes)) FitAxis(axis);
            InvalidateVisual();
        }

        private AxisBase AxisOf(IEnumerable<AxisBase> axes, string id) => axes.FirstOrDefault(a => a.Id == id) ?? axes.FirstOrDefault();

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            if (IsSuspended) return;
            foreach (var series in RenderableSeries.Where(s => s.IsVisible && s.DataSeries != null && s.DataSeries.Count > 0))
            {
                var x = AxisOf(AllXAxes, series.XAxisId);
                var y = AxisOf(AllYAxes, series.YAxisId);
                if (x?.VisibleRange == null || y?.VisibleRange == null) continue;
                var xs = series.DataSeries.XValuesAsDouble;
                var ys = series.DataSeries.YValuesAsDouble;
                var points = xs.Select((v, i) => new Point(x.GetCoordinate(v), y.GetCoordinate(ys[i]))).ToList();
                var pen = new Pen(new SolidColorBrush(series.Stroke), Math.Max(1, series.StrokeThickness));
                var kind = series is BaseRenderableSeries r ? r.Kind : series is BaseRenderableSeriesViewModel m ? m.Kind : SeriesKind.Line;
                double baseLine = y.GetCoordinate(0.0);
                switch (kind)
                {
                    case SeriesKind.Column:
                    case SeriesKind.Impulse:
                        double width = kind == SeriesKind.Column && points.Count > 1 ? Math.Max(1, (points[points.Count - 1].X - points[0].X) / points.Count * 0.8) : 1;
                        foreach (var p in points) dc.DrawRectangle(pen.Brush, null, new Rect(new Point(p.X - width / 2, Math.Min(p.Y, baseLine)), new Size(width, Math.Abs(baseLine - p.Y))));
                        break;
                    case SeriesKind.Scatter:
                        foreach (var p in points) dc.DrawEllipse(null, pen, p, 3, 3);
                        break;
                    default:
                        var geometry = new StreamGeometry();
                        using (var ctx = geometry.Open())
                        {
                            ctx.BeginFigure(kind == SeriesKind.Mountain ? new Point(points[0].X, baseLine) : points[0], kind == SeriesKind.Mountain, false);
                            foreach (var p in points) ctx.LineTo(p, true, false);
                            if (kind == SeriesKind.Mountain) ctx.LineTo(new Point(points[points.Count - 1].X, baseLine), true, false);
                        }
                        dc.DrawGeometry(kind == SeriesKind.Mountain ? new SolidColorBrush(Color.FromArgb(0x60, series.Stroke.R, series.Stroke.G, series.Stroke.B)) : null, pen, geometry);
                        break;
                }
            }
        }

        private ModifierMouseArgs Args(MouseEventArgs e, MouseButtons button) =>
            new ModifierMouseArgs(e.GetPosition(this), button, Keyboard.Modifiers.HasFlag(ModifierKeys.Shift) ? MouseModifier.Shift : Keyboard.Modifiers.HasFlag(ModifierKeys.Control) ? MouseModifier.Ctrl : MouseModifier.None, true) { Source = this };

        private static MouseButtons Button(MouseButton b) => b == MouseButton.Left ? MouseButtons.Left : b == MouseButton.Right ? MouseButtons.Right : MouseButtons.Middle;

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            if (ChartModifier == null) return;
            var args = Args(e, Button(e.ChangedButton));
            if (e.ClickCount == 2) ChartModifier.Dispatch(m => m.OnModifierDoubleClick(args)); else ChartModifier.Dispatch(m => m.OnModifierMouseDown(args));
            if (args.Handled) CaptureMouse();
        }

        protected override void OnMouseMove(MouseEventArgs e) { base.OnMouseMove(e); var args = Args(e, MouseButtons.None); ChartModifier?.Dispatch(m => m.OnModifierMouseMove(args)); }
        protected override void OnMouseUp(MouseButtonEventArgs e) { base.OnMouseUp(e); var args = Args(e, Button(e.ChangedButton)); ChartModifier?.Dispatch(m => m.OnModifierMouseUp(args)); ReleaseMouseCapture(); }
        protected override void OnMouseWheel(MouseWheelEventArgs e) { base.OnMouseWheel(e); var args = Args(e, MouseButtons.None); args.Delta = e.Delta; ChartModifier?.Dispatch(m => m.OnModifierMouseWheel(args)); }

        public bool IsPointWithinBounds(Point point) => point.X >= 0 && point.Y >= 0 && point.X <= ActualWidth && point.Y <= ActualHeight;
        public Point TranslatePoint(Point point, IHitTestable relativeTo) => relativeTo is UIElement element ? TranslatePoint(point, element) : point;
        public Rect GetBoundsRelativeTo(IHitTestable relativeTo) => SciChart.Core.Framework.HitTest.Bounds(this, relativeTo);
    }

    /// <summary>A small chart under the main one showing the whole x range of ParentSurface.</summary>
    public class SciChartOverview : Control
    {
        public SciChartSurface ParentSurface { get; set; }
        public string DataSeries { get; set; }
    }
}

namespace SciChart.Charting.ChartModifiers
{
    using SciChart.Charting.Visuals;

    /// <summary>Gets the mouse from its surface; derived modifiers move or scale the axes.</summary>
    public abstract class ChartModifierBase : FrameworkContentElement
    {
        public static new readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register("IsEnabled", typeof(bool), typeof(ChartModifierBase), new PropertyMetadata(true));

        public new bool IsEnabled { get { return (bool)GetValue(IsEnabledProperty); } set { SetValue(IsEnabledProperty, value); } }
        public virtual SciChartSurface ParentSurface { get; internal set; }
        public AxisBase XAxis => ParentSurface?.XAxis;
        public AxisBase YAxis => ParentSurface?.YAxis;
        public IEnumerable<IAxis> XAxes => ParentSurface == null ? Enumerable.Empty<IAxis>() : new IAxis[] { ParentSurface.XAxis }.Concat(ParentSurface.XAxes).Where(a => a != null).Distinct();
        public IEnumerable<IAxis> YAxes => ParentSurface == null ? Enumerable.Empty<IAxis>() : new IAxis[] { ParentSurface.YAxis }.Concat(ParentSurface.YAxes).Where(a => a != null).Distinct();
        public IHitTestable RootGrid => ParentSurface;
        /// <summary>The surface the modifier takes the mouse on.</summary>
        public UIElement ModifierSurface => ParentSurface;
        public bool ReceiveHandledEvents { get; set; }
        public ExecuteOn ExecuteOn { get; set; }

        internal virtual void Dispatch(Action<ChartModifierBase> action) { if (IsEnabled) action(this); }

        public virtual void OnModifierMouseDown(ModifierMouseArgs e) { }
        public virtual void OnModifierMouseMove(ModifierMouseArgs e) { }
        public virtual void OnModifierMouseUp(ModifierMouseArgs e) { }
        public virtual void OnModifierDoubleClick(ModifierMouseArgs e) { }
        public virtual void OnModifierMouseWheel(ModifierMouseArgs e) { }
    }

    [System.Windows.Markup.ContentProperty("ChildModifiers")]
    public class ModifierGroup : ChartModifierBase
    {
        public ModifierGroup() { ChildModifiers = new ObservableCollection<ChartModifierBase>(); }
        public ModifierGroup(params ChartModifierBase[] modifiers) : this() { foreach (var m in modifiers) ChildModifiers.Add(m); }
        public ObservableCollection<ChartModifierBase> ChildModifiers { get; }
        public override SciChartSurface ParentSurface { get { return base.ParentSurface; } internal set { base.ParentSurface = value; foreach (var m in ChildModifiers) m.ParentSurface = value; } }
        internal override void Dispatch(Action<ChartModifierBase> action) { if (!IsEnabled) return; foreach (var m in ChildModifiers) { if (m.ParentSurface == null) m.ParentSurface = ParentSurface; m.Dispatch(action); } }
    }

    public class ChartModifierGroup : ModifierGroup { }

    public enum XyDirection { XDirection, YDirection, XYDirection }
    public enum ExecuteOn { MouseLeftButton, MouseMiddleButton, MouseRightButton, MouseDoubleClick, MouseMove }
    public enum SourceMode { AllSeries, AllVisibleSeries, SelectedSeries, UnselectedSeries }
    public enum ShowTooltipOptions { Always, MouseOver, MouseHover, MouseLeftButtonDown, MouseRightButtonDown, MouseMiddleButtonDown }

    /// <summary>Dragging pans the axes of XyDirection.</summary>
    public class ZoomPanModifier : ChartModifierBase
    {
        private Point? _Last;
        public XyDirection XyDirection { get; set; } = XyDirection.XYDirection;
        public override void OnModifierMouseDown(ModifierMouseArgs e) { if (e.MouseButtons == MouseButtons.Left) { _Last = e.MousePoint; e.Handled = true; } }
        public override void OnModifierMouseMove(ModifierMouseArgs e)
        {
            if (!_Last.HasValue) return;
            if (XyDirection != XyDirection.YDirection) XAxis?.Scroll(e.MousePoint.X - _Last.Value.X, ClipMode.None);
            if (XyDirection != XyDirection.XDirection) YAxis?.Scroll(_Last.Value.Y - e.MousePoint.Y, ClipMode.None);
            _Last = e.MousePoint;
        }
        public override void OnModifierMouseUp(ModifierMouseArgs e) => _Last = null;
    }

    /// <summary>Dragging a rectangle zooms both axes to it.</summary>
    public class RubberBandXyZoomModifier : ChartModifierBase
    {
        private Point? _Start;
        public override void OnModifierMouseDown(ModifierMouseArgs e) { if (e.MouseButtons == MouseButtons.Left) { _Start = e.MousePoint; e.Handled = true; } }
        public override void OnModifierMouseUp(ModifierMouseArgs e)
        {
            if (!_Start.HasValue || XAxis == null || YAxis == null) return;
            var a = _Start.Value; var b = e.MousePoint; _Start = null;
            if (Math.Abs(a.X - b.X) < 4 || Math.Abs(a.Y - b.Y) < 4) return;
            XAxis.VisibleRange = MakeRange(XAxis, Math.Min(a.X, b.X), Math.Max(a.X, b.X));
            YAxis.VisibleRange = MakeRange(YAxis, Math.Max(a.Y, b.Y), Math.Min(a.Y, b.Y));
        }
        private static IRange MakeRange(AxisBase axis, double from, double to)
        {
            var min = axis.GetDataValue(from); var max = axis.GetDataValue(to);
            return min is DateTime d1 ? (IRange)new DateRange(d1, (DateTime)max) : new DoubleRange(Convert.ToDouble(min), Convert.ToDouble(max));
        }
    }

    /// <summary>A double click fits the axes to the data.</summary>
    public class ZoomExtentsModifier : ChartModifierBase
    {
        public override void OnModifierDoubleClick(ModifierMouseArgs e) { ParentSurface?.ZoomExtents(); e.Handled = true; }
    }

    /// <summary>Settings of the value readout under the mouse.</summary>
    public class RolloverModifier : ChartModifierBase
    {
        public bool ShowAxisLabels { get; set; }
        public SourceMode SourceMode { get; set; }
        public bool DrawVerticalLine { get; set; }
        public ShowTooltipOptions ShowTooltipOn { get; set; }
    }

    /// <summary>Dragging over the surface pans or scales one axis.</summary>
    public abstract class AxisDragModifierBase : ChartModifierBase
    {
        private Point? _Last;
        public AxisDragModes DragMode { get; set; } = AxisDragModes.Scale;
        protected abstract AxisBase Axis { get; }
        public override void OnModifierMouseDown(ModifierMouseArgs e) { if (e.MouseButtons == MouseButtons.Left) _Last = e.MousePoint; }
        public override void OnModifierMouseMove(ModifierMouseArgs e)
        {
            if (!_Last.HasValue || Axis == null) return;
            double delta = Axis.IsHorizontalAxis ? e.MousePoint.X - _Last.Value.X : _Last.Value.Y - e.MousePoint.Y;
            if (DragMode == AxisDragModes.Pan) Axis.Scroll(delta, ClipMode.None);
            else Axis.ZoomBy(-delta / 500, -delta / 500);
            _Last = e.MousePoint;
        }
        public override void OnModifierMouseUp(ModifierMouseArgs e) => _Last = null;
    }

    public class XAxisDragModifier : AxisDragModifierBase { protected override AxisBase Axis => XAxis; }
    public class YAxisDragModifier : AxisDragModifierBase
    {
        public string AxisId { get; set; }
        protected override AxisBase Axis => (AxisId == null ? null : YAxes.OfType<AxisBase>().FirstOrDefault(a => a.Id == AxisId)) ?? YAxis;
    }

    /// <summary>A click places a new annotation of AnnotationType with AnnotationStyle and raises AnnotationCreated.</summary>
    public class AnnotationCreationModifier : ChartModifierBase
    {
        public Type AnnotationType { get; set; }
        public Style AnnotationStyle { get; set; }
        public IAnnotation Annotation { get; private set; }
        public event EventHandler AnnotationCreated;

        public override void OnModifierMouseUp(ModifierMouseArgs e)
        {
            if (AnnotationType == null || ParentSurface == null || XAxis == null || YAxis == null) return;
            var annotation = (AnnotationBase)Activator.CreateInstance(AnnotationType);
            if (AnnotationStyle != null) annotation.Style = AnnotationStyle;
            annotation.X1 = XAxis.GetDataValue(e.MousePoint.X);
            annotation.Y1 = YAxis.GetDataValue(e.MousePoint.Y);
            ParentSurface.Annotations.Add(annotation);
            Annotation = annotation;
            AnnotationCreated?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace SciChart.Charting.Visuals.Annotations
{
    using SciChart.Charting.Visuals;

    public interface IAnnotation
    {
        bool IsSelected { get; set; }
        bool IsEditable { get; set; }
        IComparable X1 { get; set; }
        IComparable Y1 { get; set; }
    }

    /// <summary>An element placed on the surface at data coordinates X1/Y1 (and X2/Y2).</summary>
    public abstract class AnnotationBase : ContentControl, IAnnotation
    {
        public bool IsSelected { get; set; }
        public bool IsEditable { get; set; }
        public IComparable X1 { get; set; }
        public IComparable Y1 { get; set; }
        public IComparable X2 { get; set; }
        public IComparable Y2 { get; set; }
        public bool CanEditText { get; set; }
        public string YAxisId { get; set; }
        public string XAxisId { get; set; }

        internal void Place(SciChartSurface surface)
        {
            if (surface.XAxis == null || surface.YAxis == null || X1 == null || Y1 == null) return;
            double x1 = surface.XAxis.GetCoordinate(X1), y1 = surface.YAxis.GetCoordinate(Y1);
            Canvas.SetLeft(this, x2OrSelf(surface, x1, true));
            Canvas.SetTop(this, x2OrSelf(surface, y1, false));
            if (X2 != null) Width = Math.Abs(surface.XAxis.GetCoordinate(X2) - x1);
            if (Y2 != null) Height = Math.Abs(surface.YAxis.GetCoordinate(Y2) - y1);
        }

        private double x2OrSelf(SciChartSurface surface, double first, bool isX)
        {
            var second = isX ? X2 : Y2;
            if (second == null) return first;
            double other = isX ? surface.XAxis.GetCoordinate(second) : surface.YAxis.GetCoordinate(second);
            return Math.Min(first, other);
        }
    }

    public class LineAnnotation : AnnotationBase { }
    public class LineArrowAnnotation : LineAnnotation { }
    public class TextAnnotation : AnnotationBase { public string Text { get { return Content as string; } set { Content = value; } } }
    public class BoxAnnotation : AnnotationBase { public BoxAnnotation() { Background = new SolidColorBrush(Color.FromArgb(0x40, 0x46, 0x82, 0xB4)); } }
    public class HorizontalLineAnnotation : AnnotationBase { public HorizontalLineAnnotation() { Height = 1; Background = Brushes.Gray; } }
    public class VerticalLineAnnotation : AnnotationBase { public VerticalLineAnnotation() { Width = 1; Background = Brushes.Gray; } }
    public class AxisMarkerAnnotation : AnnotationBase { }

    /// <summary>The annotations of a surface; each one is placed on the surface's canvas.</summary>
    public class AnnotationCollection : ObservableCollection<IAnnotation>
    {
        private readonly SciChartSurface _Surface;

        public AnnotationCollection(SciChartSurface surface)
        {
            _Surface = surface;
            CollectionChanged += (s, e) =>
            {
                foreach (var a in e.OldItems?.OfType<UIElement>() ?? Enumerable.Empty<UIElement>()) _Surface.Children.Remove(a);
                foreach (var a in e.NewItems?.OfType<AnnotationBase>() ?? Enumerable.Empty<AnnotationBase>()) { _Surface.Children.Add(a); a.Place(_Surface); }
            };
        }
    }
}

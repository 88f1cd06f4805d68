using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentProvider.ViewModelVisible.SimplePieChart;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.SimplePieChart
{
    /// <summary>
    /// Interaction logic for SimplePieChartControl.xaml: one slice a channel state, its share of
    /// the sum of the values; slice i takes colour i of the palette (the channels' colours).
    /// </summary>
    public partial class SimplePieChartControl : SydefenControl
    {
        private SimplePieChartViewModel _ViewModel;

        public SimplePieChartControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            DataContext = ecvm;

            InitializeComponent();

            _ViewModel = ecvm as SimplePieChartViewModel;
            if (_ViewModel != null)
            {
                _ViewModel.Points.CollectionChanged += Points_CollectionChanged;
                DrawSlices();
            }
        }

        public override void Dispose()
        {
            if (_ViewModel != null)
            {
                _ViewModel.Points.CollectionChanged -= Points_CollectionChanged;
                _ViewModel = null;
            }
            base.Dispose();
            SydefenComponentControlTemplate.Dispose();
            SydefenComponentControlTemplate = null;
            DataContext = null;
        }

        /// <summary>
        /// The points may change on another thread than the control's.
        /// </summary>
        private void Points_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(DrawSlices));
        }

        private void DrawSlices()
        {
            try
            {
                if (_ViewModel == null || PieCanvas == null)
                {
                    return;
                }

                PieCanvas.Children.Clear();
                List<ChannelState> points = _ViewModel.Points.Where(p => p.Value > 0).ToList();
                double sum = points.Sum(p => p.Value);
                Point center = new Point(100, 100);
                double radius = 100;
                double start = 0;

                for (int i = 0; i < points.Count; i++)
                {
                    double sweep = points[i].Value / sum * 360.0;
                    Geometry geometry;
                    if (points.Count == 1)
                    {
                        geometry = new EllipseGeometry(center, radius, radius);
                    }
                    else
                    {
                        PathFigure figure = new PathFigure { StartPoint = center, IsClosed = true };
                        figure.Segments.Add(new LineSegment(PointOnCircle(center, radius, start), true));
                        figure.Segments.Add(new ArcSegment(PointOnCircle(center, radius, start + sweep), new Size(radius, radius), 0,
                            sweep > 180.0, SweepDirection.Clockwise, true));
                        geometry = new PathGeometry(new[] { figure });
                    }

                    Color color = _ViewModel.CustomPalette.Count > 0 ? _ViewModel.CustomPalette[i % _ViewModel.CustomPalette.Count] : Colors.SteelBlue;
                    PieCanvas.Children.Add(new Path
                    {
                        Data = geometry,
                        Fill = new SolidColorBrush(color),
                        Stroke = Brushes.White,
                        StrokeThickness = 1,
                        ToolTip = points[i].Channel + ": " + points[i].Value
                    });
                    start += sweep;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Angles in degrees, clockwise from twelve o'clock.
        /// </summary>
        private static Point PointOnCircle(Point center, double radius, double angle)
        {
            double radians = angle * Math.PI / 180.0;
            return new Point(center.X + radius * Math.Sin(radians), center.Y - radius * Math.Cos(radians));
        }
    }
}

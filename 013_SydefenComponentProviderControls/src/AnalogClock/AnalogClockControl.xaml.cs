using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.BasicControls.WPF;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.AnalogClock
{
    /// <summary>
    /// Interaction logic for AnalogClockControl.xaml: a dial with needles for the view model's
    /// time.
    /// </summary>
    public partial class AnalogClockControl : SydefenControl
    {
        public AnalogClockControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            DataContext = ecvm;

            InitializeComponent();

            DrawDial();
        }

        public override void Dispose()
        {
            base.Dispose();
            SydefenComponentControlTemplate.Dispose();
            SydefenComponentControlTemplate = null;
            DataContext = null;
        }

        /// <summary>
        /// Sixty tick marks, every fifth a major one, and the hours 1 to 12, on the 200 by 200 dial.
        /// </summary>
        private void DrawDial()
        {
            for (int i = 0; i < 60; i++)
            {
                bool major = i % 5 == 0;
                double angle = i * Math.PI / 30.0;
                double inner = major ? 84.0 : 90.0;
                Line tick = new Line
                {
                    X1 = 100 + inner * Math.Sin(angle),
                    Y1 = 100 - inner * Math.Cos(angle),
                    X2 = 100 + 96 * Math.Sin(angle),
                    Y2 = 100 - 96 * Math.Cos(angle),
                    Stroke = Brushes.Black,
                    StrokeThickness = major ? 3 : 1
                };
                (major ? MajorTickmarks : MinorTickmarks).Children.Add(tick);
            }

            for (int hour = 1; hour <= 12; hour++)
            {
                double angle = hour * Math.PI / 6.0;
                TextBlock label = new TextBlock { Text = hour.ToString(), Width = 24, Height = 18, FontSize = 14, TextAlignment = System.Windows.TextAlignment.Center };
                Canvas.SetLeft(label, 100 + 70 * Math.Sin(angle) - 12);
                Canvas.SetTop(label, 100 - 70 * Math.Cos(angle) - 9);
                DefaultLabels.Children.Add(label);
            }
        }
    }
}

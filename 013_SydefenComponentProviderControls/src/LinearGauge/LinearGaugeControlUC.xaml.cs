/*
 * Exposes a PointerValue dependency property and copies each new value into the first marker of
 * the first scale of gauge1.
 */
using System.Windows;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.LinearGauge
{
    /// <summary>
    /// Interaction logic for LinearGaugeControlUC.xaml
    /// </summary>
    public partial class LinearGaugeControlUC
    {
        public static readonly DependencyProperty PointerValueProperty = DependencyProperty.Register(
        nameof(PointerValue), typeof(double), typeof(LinearGaugeControlUC), new FrameworkPropertyMetadata(0.0, OnPointerValueChanged));

        /// <summary>
        /// This assumes the XAML gives gauge1 at least one scale with at least one marker. Any
        /// other marker or scale is never touched.
        /// </summary>
        private static void OnPointerValueChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var view = source as LinearGaugeControlUC;
            if (view == null)
            {
                return;
            }
            // Because the default is 0.0, this runs only after PointerValue moves away from 0.
            // Until then the marker keeps the value set in the XAML.
            view.gauge1.Scales[0].Markers[0].Value = (double)e.NewValue;
        }

        public double PointerValue
        {
            get => (double)GetValue(PointerValueProperty);
            set => SetValue(PointerValueProperty, value);
        }

        public LinearGaugeControlUC()
        {
            InitializeComponent();
        }

    }
}

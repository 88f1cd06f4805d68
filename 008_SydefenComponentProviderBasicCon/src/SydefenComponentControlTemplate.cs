using Sydefen.Utils.WpfUtils;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Sydefen.ComponentProvider.BasicControls.WPF
{
    /// <summary>
    /// The frame of a component's control: the content lies in a BoarderAndRoundCornerContainerControl
    /// (background, border, rounded corners) and gets the drop shadow and the reflection of the
    /// component's effect settings. Its look follows the view model in the data context: CornerRadius,
    /// BackgroundBrush and BorderBrush (GraphicInfo), BorderThicknessSurrogateValue and Effect
    /// (IsShadowOn, ShadowColor, ..., IsRefelectionOn, ReflectionOpacity, ReflectionDistance). A
    /// value set in the control's XAML takes the place of the binding. The template is in
    /// Themes/Generic.xaml.
    /// </summary>
    public class SydefenComponentControlTemplate : ContentControl, IDisposable
    {
        #region --- Dependency properties -------------------------
        public static readonly DependencyProperty IsShadowOnProperty = DependencyProperty.Register("IsShadowOn", typeof(bool), typeof(SydefenComponentControlTemplate), new FrameworkPropertyMetadata(false));
        public static readonly DependencyProperty ShadowColorProperty = DependencyProperty.Register("ShadowColor", typeof(Color), typeof(SydefenComponentControlTemplate), new FrameworkPropertyMetadata(Colors.DimGray));
        public static readonly DependencyProperty ShadowDirectionProperty = DependencyProperty.Register("ShadowDirection", typeof(double), typeof(SydefenComponentControlTemplate), new FrameworkPropertyMetadata(315.0));
        public static readonly DependencyProperty ShadowDepthProperty = DependencyProperty.Register("ShadowDepth", typeof(double), typeof(SydefenComponentControlTemplate), new FrameworkPropertyMetadata(5.0));
        public static readonly DependencyProperty ShadwoBlurRadiusProperty = DependencyProperty.Register("ShadwoBlurRadius", typeof(double), typeof(SydefenComponentControlTemplate), new FrameworkPropertyMetadata(5.0));
        public static readonly DependencyProperty ShadowOpacityProperty = DependencyProperty.Register("ShadowOpacity", typeof(double), typeof(SydefenComponentControlTemplate), new FrameworkPropertyMetadata(1.0));
        public static readonly DependencyProperty IsReflectionVisibleProperty = DependencyProperty.Register("IsReflectionVisible", typeof(bool), typeof(SydefenComponentControlTemplate), new FrameworkPropertyMetadata(false));
        public static readonly DependencyProperty ReflectionOpacityProperty = DependencyProperty.Register("ReflectionOpacity", typeof(double), typeof(SydefenComponentControlTemplate), new FrameworkPropertyMetadata(0.4));
        public static readonly DependencyProperty ReflectionDistanceProperty = DependencyProperty.Register("ReflectionDistance", typeof(double), typeof(SydefenComponentControlTemplate), new FrameworkPropertyMetadata(0.0));
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(int), typeof(SydefenComponentControlTemplate), new FrameworkPropertyMetadata(0));
        public static readonly DependencyProperty BackgroundBrushProperty = DependencyProperty.Register("BackgroundBrush", typeof(Brush), typeof(SydefenComponentControlTemplate), new FrameworkPropertyMetadata(null));
        #endregion

        #region --- Construction, Destruction ---------------------
        static SydefenComponentControlTemplate()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SydefenComponentControlTemplate), new FrameworkPropertyMetadata(typeof(SydefenComponentControlTemplate)));
        }

        public SydefenComponentControlTemplate()
        {
            // In design mode there is no view model: the defaults stay.
            if (DesignerProperties.GetIsInDesignMode(this)) { return; }

            StaticResourceConverter brushConverter = new StaticResourceConverter();
            Bind(CornerRadiusProperty, "CornerRadius", null);
            Bind(BackgroundBrushProperty, "BackgroundBrush", brushConverter);
            Bind(BorderBrushProperty, "BorderBrush", brushConverter);
            Bind(BorderThicknessProperty, "BorderThicknessSurrogateValue", new UniformThicknessConverter());
            Bind(IsShadowOnProperty, "Effect.IsShadowOn", null);
            Bind(ShadowColorProperty, "Effect.ShadowColor", null);
            Bind(ShadowDirectionProperty, "Effect.ShadowDirection", null);
            Bind(ShadowDepthProperty, "Effect.ShadowDepth", null);
            Bind(ShadwoBlurRadiusProperty, "Effect.ShadwoBlurRadius", null);
            Bind(ShadowOpacityProperty, "Effect.ShadowOpacity", null);
            Bind(IsReflectionVisibleProperty, "Effect.IsRefelectionOn", null);
            Bind(ReflectionOpacityProperty, "Effect.ReflectionOpacity", null);
            Bind(ReflectionDistanceProperty, "Effect.ReflectionDistance", null);
        }

        /// <summary>
        /// A view model without the property leaves the default of the dependency property.
        /// </summary>
        private void Bind(DependencyProperty property, string path, IValueConverter converter)
        {
            Binding binding = new Binding(path);
            binding.Converter = converter;
            binding.FallbackValue = property.DefaultMetadata.DefaultValue;
            SetBinding(property, binding);
        }

        /// <summary>
        /// Releases the content (if it can be disposed) and the bindings; the control is not used
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
            if (Content is IDisposable)
            {
                ((IDisposable)Content).Dispose();
            }
            BindingOperations.ClearAllBindings(this);
            Content = null;
        }
        #endregion

        #region --- Properties ------------------------------------
        public bool IsShadowOn
        {
            get { return (bool)GetValue(IsShadowOnProperty); }
            set { SetValue(IsShadowOnProperty, value); }
        }

        public Color ShadowColor
        {
            get { return (Color)GetValue(ShadowColorProperty); }
            set { SetValue(ShadowColorProperty, value); }
        }

        public double ShadowDirection
        {
            get { return (double)GetValue(ShadowDirectionProperty); }
            set { SetValue(ShadowDirectionProperty, value); }
        }

        public double ShadowDepth
        {
            get { return (double)GetValue(ShadowDepthProperty); }
            set { SetValue(ShadowDepthProperty, value); }
        }

        public double ShadwoBlurRadius
        {
            get { return (double)GetValue(ShadwoBlurRadiusProperty); }
            set { SetValue(ShadwoBlurRadiusProperty, value); }
        }

        public double ShadowOpacity
        {
            get { return (double)GetValue(ShadowOpacityProperty); }
            set { SetValue(ShadowOpacityProperty, value); }
        }

        public bool IsReflectionVisible
        {
            get { return (bool)GetValue(IsReflectionVisibleProperty); }
            set { SetValue(IsReflectionVisibleProperty, value); }
        }

        public double ReflectionOpacity
        {
            get { return (double)GetValue(ReflectionOpacityProperty); }
            set { SetValue(ReflectionOpacityProperty, value); }
        }

        public double ReflectionDistance
        {
            get { return (double)GetValue(ReflectionDistanceProperty); }
            set { SetValue(ReflectionDistanceProperty, value); }
        }

        public int CornerRadius
        {
            get { return (int)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public Brush BackgroundBrush
        {
            get { return (Brush)GetValue(BackgroundBrushProperty); }
            set { SetValue(BackgroundBrushProperty, value); }
        }
        #endregion

        #region --- Converter -------------------------------------
        /// <summary>
        /// The view model keeps the border width as one number (BorderThicknessSurrogateValue):
        /// the same width on all four sides.
        /// </summary>
        private class UniformThicknessConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return value is IConvertible ? new Thickness(System.Convert.ToDouble(value, CultureInfo.InvariantCulture)) : new Thickness(0);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return value is Thickness ? (int)((Thickness)value).Bottom : 0;
            }
        }
        #endregion
    }
}

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Sydefen.Editor.WpfControls.ColorPicker
{
    /// <summary>
    /// Picks a colour with four sliders (alpha, red, green, blue) and its hexadecimal text
    /// (#AARRGGBB, taken on Enter or when the box is left). Every change of the colour, by the
    /// user or by SetBrush, is told through SelectedColorChanged and OnColorChanged. Each slider
    /// shows the colour it would give from its left to its right end. The template is in
    /// Themes/Generic.xaml (parts PART_AlphaSlider, PART_RedSlider, PART_GreenSlider,
    /// PART_BlueSlider).
    /// </summary>
    [TemplatePart(Name = "PART_AlphaSlider", Type = typeof(ColorSliderCC))]
    [TemplatePart(Name = "PART_RedSlider", Type = typeof(ColorSliderCC))]
    [TemplatePart(Name = "PART_GreenSlider", Type = typeof(ColorSliderCC))]
    [TemplatePart(Name = "PART_BlueSlider", Type = typeof(ColorSliderCC))]
    public class ColorPickerCC : Control
    {
        #region Dependency properties and events
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register("SelectedColor", typeof(Color), typeof(ColorPickerCC), new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedColorChanged));
        public static readonly DependencyProperty SelectedBrushProperty = DependencyProperty.Register("SelectedBrush", typeof(Brush), typeof(ColorPickerCC), new FrameworkPropertyMetadata(new SolidColorBrush(Colors.Black)));
        public static readonly DependencyProperty AlphaProperty = DependencyProperty.Register("Alpha", typeof(double), typeof(ColorPickerCC), new FrameworkPropertyMetadata(255.0, OnComponentChanged));
        public static readonly DependencyProperty RedProperty = DependencyProperty.Register("Red", typeof(double), typeof(ColorPickerCC), new FrameworkPropertyMetadata(0.0, OnComponentChanged));
        public static readonly DependencyProperty GreenProperty = DependencyProperty.Register("Green", typeof(double), typeof(ColorPickerCC), new FrameworkPropertyMetadata(0.0, OnComponentChanged));
        public static readonly DependencyProperty BlueProperty = DependencyProperty.Register("Blue", typeof(double), typeof(ColorPickerCC), new FrameworkPropertyMetadata(0.0, OnComponentChanged));
        public static readonly DependencyProperty HexadecimalStringProperty = DependencyProperty.Register("HexadecimalString", typeof(string), typeof(ColorPickerCC), new FrameworkPropertyMetadata("#FF000000", OnHexadecimalStringChanged));

        public static readonly RoutedEvent SelectedColorChangedEvent = EventManager.RegisterRoutedEvent("SelectedColorChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<Color>), typeof(ColorPickerCC));

        /// <summary>
        /// The new colour as a brush.
        /// </summary>
        public event BrushDelegate OnColorChanged;

        public event RoutedPropertyChangedEventHandler<Color> SelectedColorChanged
        {
            add { AddHandler(SelectedColorChangedEvent, value); }
            remove { RemoveHandler(SelectedColorChangedEvent, value); }
        }
        #endregion

        /// <summary>
        /// Set while the colour writes its parts back, so they do not set the colour again.
        /// </summary>
        private bool _Updating;

        private ColorSliderCC _AlphaSlider;
        private ColorSliderCC _RedSlider;
        private ColorSliderCC _GreenSlider;
        private ColorSliderCC _BlueSlider;

        static ColorPickerCC()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ColorPickerCC), new FrameworkPropertyMetadata(typeof(ColorPickerCC)));
        }

        #region Properties
        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        /// <summary>
        /// The colour as a SolidColorBrush.
        /// </summary>
        public Brush SelectedBrush
        {
            get { return (Brush)GetValue(SelectedBrushProperty); }
            private set { SetValue(SelectedBrushProperty, value); }
        }

        public double Alpha
        {
            get { return (double)GetValue(AlphaProperty); }
            set { SetValue(AlphaProperty, value); }
        }

        public double Red
        {
            get { return (double)GetValue(RedProperty); }
            set { SetValue(RedProperty, value); }
        }

        public double Green
        {
            get { return (double)GetValue(GreenProperty); }
            set { SetValue(GreenProperty, value); }
        }

        public double Blue
        {
            get { return (double)GetValue(BlueProperty); }
            set { SetValue(BlueProperty, value); }
        }

        public string HexadecimalString
        {
            get { return (string)GetValue(HexadecimalStringProperty); }
            set { SetValue(HexadecimalStringProperty, value); }
        }
        #endregion

        /// <summary>
        /// Shows the brush's colour.
        /// </summary>
        public void SetBrush(SolidColorBrush brush)
        {
            if (brush != null)
            {
                SelectedColor = brush.Color;
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _AlphaSlider = GetTemplateChild("PART_AlphaSlider") as ColorSliderCC;
            _RedSlider = GetTemplateChild("PART_RedSlider") as ColorSliderCC;
            _GreenSlider = GetTemplateChild("PART_GreenSlider") as ColorSliderCC;
            _BlueSlider = GetTemplateChild("PART_BlueSlider") as ColorSliderCC;
            UpdateSliderColors(SelectedColor);
        }

        #region Change handling
        private static void OnSelectedColorChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ((ColorPickerCC)obj).OnSelectedColorChanged((Color)args.OldValue, (Color)args.NewValue);
        }

        private void OnSelectedColorChanged(Color oldColor, Color newColor)
        {
            _Updating = true;
            try
            {
                Alpha = newColor.A;
                Red = newColor.R;
                Green = newColor.G;
                Blue = newColor.B;
                HexadecimalString = newColor.ToString(CultureInfo.InvariantCulture);
            }
            finally
            {
                _Updating = false;
            }

            SolidColorBrush brush = new SolidColorBrush(newColor);
            SelectedBrush = brush;
            UpdateSliderColors(newColor);

            ColorChanchedEventHelper.FireSelectedColorChangedEvent(this, SelectedColorChangedEvent, oldColor, newColor);
            OnColorChanged?.Invoke(brush);
        }

        private static void OnComponentChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ColorPickerCC picker = (ColorPickerCC)obj;
            if (picker._Updating) { return; }

            picker.SelectedColor = Color.FromArgb(ToByte(picker.Alpha), ToByte(picker.Red), ToByte(picker.Green), ToByte(picker.Blue));
        }

        /// <summary>
        /// A text that is no colour is replaced by the text of the current colour.
        /// </summary>
        private static void OnHexadecimalStringChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ColorPickerCC picker = (ColorPickerCC)obj;
            if (picker._Updating) { return; }

            Color color;
            if (TryParseColor(args.NewValue as string, out color))
            {
                picker.SelectedColor = color;
            }
            else
            {
                picker._Updating = true;
                picker.HexadecimalString = picker.SelectedColor.ToString(CultureInfo.InvariantCulture);
                picker._Updating = false;
            }
        }

        private static bool TryParseColor(string text, out Color color)
        {
            color = Colors.Black;
            if (string.IsNullOrWhiteSpace(text)) { return false; }
            try
            {
                color = (Color)ColorConverter.ConvertFromString(text.Trim());
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        private static byte ToByte(double value)
        {
            return (byte)Math.Max(0, Math.Min(255, Math.Round(value)));
        }

        /// <summary>
        /// Each slider runs from the colour with its part at 0 to the colour with its part at 255.
        /// </summary>
        private void UpdateSliderColors(Color color)
        {
            if (_AlphaSlider != null)
            {
                _AlphaSlider.LeftColor = Color.FromArgb(0, color.R, color.G, color.B);
                _AlphaSlider.RightColor = Color.FromArgb(255, color.R, color.G, color.B);
            }
            if (_RedSlider != null)
            {
                _RedSlider.LeftColor = Color.FromArgb(255, 0, color.G, color.B);
                _RedSlider.RightColor = Color.FromArgb(255, 255, color.G, color.B);
            }
            if (_GreenSlider != null)
            {
                _GreenSlider.LeftColor = Color.FromArgb(255, color.R, 0, color.B);
                _GreenSlider.RightColor = Color.FromArgb(255, color.R, 255, color.B);
            }
            if (_BlueSlider != null)
            {
                _BlueSlider.LeftColor = Color.FromArgb(255, color.R, color.G, 0);
                _BlueSlider.RightColor = Color.FromArgb(255, color.R, color.G, 255);
            }
        }
        #endregion
    }
}

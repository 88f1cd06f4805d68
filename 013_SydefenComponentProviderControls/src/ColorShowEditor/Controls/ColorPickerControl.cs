/*
 * Presents an RGB colour as a draggable marker over a template-supplied `ColorCircleControl`.
 * Mouse press and drag turn the pointer position into a colour and write it to `RedValue`,
 * `GreenValue` and `BlueValue`. Releasing the button asks the view model to apply the selected
 * colour. When the RGB values change from outside, the marker moves to the matching wheel
 * position. This repositioning is suppressed while the control holds mouse capture, so values
 * written during a drag do not fight the pointer.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using Sydefen.ComponentProvider.ControlsVisible.WPF.ColorShowEditor.Helper;
using Sydefen.ComponentProvider.ViewModelVisible.ColorShowEditor;
using Sydefen.Definitions;
using Sydefen.Definitions.ColorShow;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.ColorShowEditor.Controls
{
    public class ColorPickerControl : Control
    {
        #region Fields

        /// <summary>
        /// The default colour is pure red. Every property here shares one change callback that
        /// repositions the marker.
        /// </summary>
        public static readonly DependencyProperty RedValueProperty =
            DependencyProperty.Register("RedValue", typeof(byte), typeof(ColorPickerControl), new PropertyMetadata((byte)255, HandleValueChanged));

        public static readonly DependencyProperty GreenValueProperty =
            DependencyProperty.Register("GreenValue", typeof(byte), typeof(ColorPickerControl), new PropertyMetadata((byte)0, HandleValueChanged));

        public static readonly DependencyProperty BlueValueProperty =
            DependencyProperty.Register("BlueValue", typeof(byte), typeof(ColorPickerControl), new PropertyMetadata((byte)0, HandleValueChanged));

        public static readonly DependencyProperty WhiteValueProperty =
            DependencyProperty.Register("WhiteValue", typeof(byte), typeof(ColorPickerControl), new PropertyMetadata((byte)0, HandleValueChanged));

        public static readonly DependencyProperty ColorModeProperty =
            DependencyProperty.Register("ColorMode", typeof(ColorShowMode), typeof(ColorPickerControl), new PropertyMetadata(ColorShowMode.DiscreteHardware, HandleValueChanged));

        /// <summary>
        /// Created lazily on first positioning and reused afterwards.
        /// </summary>
        private TranslateTransform _SelectionCircleTransform;

        #endregion Fields

        #region Constructors

        static ColorPickerControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ColorPickerControl), new FrameworkPropertyMetadata(typeof(ColorPickerControl)));
        }

        #endregion Constructors

        #region Properties

        public ColorShowMode ColorMode
        {
            get { return (ColorShowMode)GetValue(ColorModeProperty); }
            set { SetValue(ColorModeProperty, value); }
        }

        public byte RedValue
        {
            get { return (byte)GetValue(RedValueProperty); }
            set { SetValue(RedValueProperty, value); }
        }

        private ColorCircleControl ColorCircle { get; set; }

        public byte BlueValue
        {
            get { return (byte)GetValue(BlueValueProperty); }
            set { SetValue(BlueValueProperty, value); }
        }

        public byte GreenValue
        {
            get { return (byte)GetValue(GreenValueProperty); }
            set { SetValue(GreenValueProperty, value); }
        }

        public byte WhiteValue
        {
            get { return (byte)GetValue(WhiteValueProperty); }
            set { SetValue(WhiteValueProperty, value); }
        }

        private Border SelectionCircle { get; set; }

        #endregion Properties

        #region Methods

        private static void HandleValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ColorPickerControl colorCircleControl = d as ColorPickerControl;
            if (colorCircleControl == null) return;

            // During a drag the marker already follows the pointer, so recomputing it from the RGB
            // values would snap it to a slightly different point.
            if (Mouse.Captured == colorCircleControl) return;
            if (colorCircleControl.ColorCircle == null) return;

            colorCircleControl.SetSelectionCirclePosition();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The circle part is only looked up when the selection part exists. A template without
            // `PART_SelectionCircle` leaves both properties null, which turns the positioning
            // calls into no-ops.
            SelectionCircle = Template.FindName("PART_SelectionCircle", this) as Border;
            if (SelectionCircle == null)
                return;

            ColorCircle = Template.FindName("PART_ColorCircle", this) as ColorCircleControl;
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            SetSelectionCirclePosition();
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            try
            {
                // Capture is taken first so the following moves and the release arrive here even
                // if the pointer leaves the control.
                Mouse.Capture(this);
                e.Handled = true;
                base.OnPreviewMouseLeftButtonDown(e);

                ColorShowEditorViewModel csevm = this.DataContext as ColorShowEditorViewModel;

                if (ColorCircle == null)
                    return;

                // The position is taken relative to this picker but interpreted by the circle
                // against its own size, so the template is expected to give them the same bounds.
                // A click outside the ring returns null and changes nothing.
                RGBColor color = ColorCircle.GetcolorFromCoordinates((int)e.GetPosition(this).X, (int)e.GetPosition(this).Y);
                if (color != null)
                {
                    SetSelectionCirclePosition(e.GetPosition(this));

                    RedValue = color.R;
                    GreenValue = color.G;
                    BlueValue = color.B;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            try
            {
                e.Handled = true;
                base.OnPreviewMouseLeftButtonUp(e);
                // Capture is released before applying, so later external value changes move the
                // marker again.
                ReleaseMouseCapture();

                ColorShowEditorViewModel csevm = this.DataContext as ColorShowEditorViewModel;
                if (csevm == null)
                    return;

                csevm.ApplySelectedColor();

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {

            try

            {
                e.Handled = true;
                base.OnPreviewMouseMove(e);

                // Moves without a pressed button are ignored, so hovering does not alter the
                // colour.
                if (e.LeftButton != MouseButtonState.Pressed) return;

                CaptureMouse();

                RGBColor color = ColorCircle.GetcolorFromCoordinates((int)e.GetPosition(this).X, (int)e.GetPosition(this).Y);
                if (color != null)
                {
                    SetSelectionCirclePosition(e.GetPosition(this));
                }
                else
                {
                    // The pointer is off the ring, so it gets clamped to the nearest ring edge.
                    // Position is made relative to the centre for this.
                    double relX = e.GetPosition(this).X - Math.Round(ActualWidth / 2d);
                    double relY = e.GetPosition(this).Y - Math.Round(ActualHeight / 2d);

                    double maxRadius = Math.Floor(Math.Min(ActualHeight, ActualWidth) / 2d);

                    // Inside the disc but off the ring means the pointer is in the hole, so it is
                    // pushed outward. The 10-pixel margin separates this case from the rim case.
                    if (Math.Pow(relX, 2d) + Math.Pow(relY, 2d) < Math.Pow(maxRadius - 10, 2d))
                    {
                        double normX = relX / maxRadius;
                        double normY = relY / maxRadius;

                        // Rescales the normalized vector to length NormalizedInnerDiameter. With
                        // maxRadius 150, a hole of 0.5 and the offset (30,40), the factor is 1.5,
                        // giving (45,60), which lies 75 pixels out on the hole edge.
                        double innerCircleModifier = Math.Sqrt(Math.Pow(ColorCircle.NormalizedInnerDiameter, 2d) / (Math.Pow(normX, 2d) + Math.Pow(normY, 2d)));

                        normX = normX * innerCircleModifier;
                        normY = normY * innerCircleModifier;

                        relX = normX * maxRadius + Math.Floor(ActualWidth / 2d);
                        relY = normY * maxRadius + Math.Floor(ActualHeight / 2d);
                    }
                    else
                    {
                        // Beyond the rim the vector is pulled back to maxRadius. The offset
                        // (180,240) is 300 pixels out, so the factor is 0.5, giving (90,120).
                        double maxCornerRadiusModifier = Math.Sqrt(Math.Pow(maxRadius, 2d) / (Math.Pow(relX, 2d) + Math.Pow(relY, 2d)));

                        relX = Math.Round(relX * maxCornerRadiusModifier) + Math.Floor(ActualWidth / 2d);
                        relY = Math.Round(relY * maxCornerRadiusModifier) + Math.Floor(ActualHeight / 2d);
                    }

                    SetSelectionCirclePosition(new Point(relX, relY));
                    // The colour is re-read at the clamped point. That point can still miss by
                    // rounding, in which case the values stay unchanged.
                    color = ColorCircle.GetcolorFromCoordinates((int)Math.Round(relX), (int)Math.Round(relY));
                }

                if (color != null)
                {
                    RedValue = color.R;
                    GreenValue = color.G;
                    BlueValue = color.B;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SetSelectionCirclePosition(Point point)
        {
            if (SelectionCircle == null) return;

            if (_SelectionCircleTransform == null)
            {
                _SelectionCircleTransform = new TranslateTransform();
                SelectionCircle.RenderTransformOrigin = new Point(0.5d, 0.5d);
            }

            // The translation is set to the absolute point in control coordinates.
            _SelectionCircleTransform.X = point.X;
            _SelectionCircleTransform.Y = point.Y;
            SelectionCircle.RenderTransform = _SelectionCircleTransform;
        }

        /// <summary>
        /// Places the marker from the current RGB values instead of from the pointer.
        /// </summary>
        private void SetSelectionCirclePosition()
        {
            if (ColorCircle == null) return;

            HSVColor hsvColor = RGBToHSVConverter.Convert(RedValue, GreenValue, BlueValue);
            if (ColorMode == ColorShowMode.InverseDiscreteHardware && ColorCircle != null)
            {
                // In inverse discrete mode the marker sits midway across the ring. With a hole of
                // 0.5, saturation becomes 0.75.
                hsvColor.S = 1d - ((1d - ColorCircle.NormalizedInnerDiameter) / 2d);
            }

            Point point = ColorCircle.GetCoordinatesFromColor(hsvColor);

            // Black has no meaningful hue or saturation on the wheel, so its marker goes to the
            // centre.
            if (RedValue == 0 && GreenValue == 0 && BlueValue == 0)
            {
                point = new Point(ActualWidth / 2d, ActualHeight / 2d);
            }

            SetSelectionCirclePosition(point);
        }

        #endregion Methods
    }
}

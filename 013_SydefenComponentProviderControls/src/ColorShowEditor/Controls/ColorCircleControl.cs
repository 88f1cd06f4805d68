/*
 * Renders a hue/saturation colour wheel into a square bitmap and maps between screen points and
 * colours on it. Changing any of the three dependency properties recomputes the cached segment
 * size and the normalized hole radius, then rebuilds the bitmap. Hue is the angle
 * counter-clockwise from the positive x axis, and saturation is the distance from the centre as a
 * fraction of the radius. `GetcolorFromCoordinates` maps a point to its colour and
 * `GetCoordinatesFromColor` maps a colour back to a point. If `ColorChannelSegmentCount` is
 * non-zero, hues snap to discrete wedges at full saturation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Sydefen.ComponentProvider.ControlsVisible.WPF.ColorShowEditor.Helper;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.ColorShowEditor.Controls
{
    /// <summary>
    ///     Used to display a circular color range.
    /// </summary>
    public sealed class ColorCircleControl : Border
    {
        #region Fields

        /// <summary>
        /// The diameter in pixels of the generated bitmap and of the coordinate space used for hit
        /// testing. The default is 300.
        /// </summary>
        public static readonly DependencyProperty DiameterProperty =
            DependencyProperty.Register("Diameter", typeof(int), typeof(ColorCircleControl), new PropertyMetadata(300, HandleValueChanged));

        /// <summary>
        /// A value of 0 means no hole. Otherwise the centre inside this diameter is drawn
        /// transparent and rejected by hit testing.
        /// </summary>
        public static readonly DependencyProperty InnerDiameterProperty =
            DependencyProperty.Register("InnerDiameter", typeof(int), typeof(ColorCircleControl), new PropertyMetadata(0, HandleValueChanged));

        /// <summary>
        /// The number of wedges per colour channel, so the wheel has three times this many hue
        /// steps. A value of 0 gives a continuous wheel.
        /// </summary>
        public static readonly DependencyProperty ColorChannelSegmentCountProperty =
            DependencyProperty.Register("ColorChannelSegmentCount", typeof(int), typeof(ColorCircleControl), new PropertyMetadata(0, HandleValueChanged));

        private readonly Image _Image;

        #endregion Fields

        #region Constructors

        public ColorCircleControl()
        {
            _Image = new Image { Stretch = Stretch.Uniform };
            Child = _Image;

            Redraw();
        }

        #endregion Constructors

        #region Properties

        public int Diameter
        {
            get { return (int)GetValue(DiameterProperty); }
            set { SetValue(DiameterProperty, value); }
        }

        public int InnerDiameter
        {
            get { return (int)GetValue(InnerDiameterProperty); }
            set { SetValue(InnerDiameterProperty, value); }
        }

        public int ColorChannelSegmentCount
        {
            get { return (int)GetValue(ColorChannelSegmentCountProperty); }
            set { SetValue(ColorChannelSegmentCountProperty, value); }
        }

        /// <summary>
        /// Holds 360 / (3 × segment count). With a count of 4 this is 30 degrees. With a count of 0
        /// it becomes infinity, but `GetColor` never reads it in that case.
        /// </summary>
        private double SegmentDegrees { get; set; }

        /// <summary>
        /// The hole radius as a fraction of the outer radius. For example, Diameter 300 with
        /// InnerDiameter 150 gives 0.5.
        /// </summary>
        public double NormalizedInnerDiameter { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Returns null for points outside the control, beyond the rim, or inside the hole.
        /// Otherwise it returns the wheel colour under the point.
        /// </summary>
        public RGBColor GetcolorFromCoordinates(int x, int y)
        {
            if (x < 0 || x > ActualWidth ||
                y < 0 || y > ActualHeight)
            {
                return null;
            }

            // Uniform stretch centres the square image in the longer dimension. For a 400×300
            // control, xOffset is 50 and yOffset is 0.
            int xOffset = (int)Math.Max(0, ActualWidth - ActualHeight) / 2;
            int yOffset = (int)Math.Max(0, ActualHeight - ActualWidth) / 2;

            // Converts control pixels to bitmap pixels. With Diameter 300 shown at 300 pixels, the
            // scale is 1, so the point (200,150) maps to the centre (150,150).
            double scale = Diameter / Math.Min(ActualWidth, ActualHeight);
            x = (int)Math.Round((x - xOffset) * scale);
            y = (int)Math.Round((y - yOffset) * scale);

            double distance = GetDistance(x, y);
            double normalizedDistance = distance / (Diameter / 2.0d);

            // Points up to 2% outside the rim snap onto it, so clicks just past the edge still
            // pick a fully saturated colour.
            if (normalizedDistance - 1.0 > 0.0d && normalizedDistance - 1.0 < 0.02)
            {
                normalizedDistance = 1.0;
            }

            // The hole boundary also gets a 2% tolerance. With a 0.5 hole, distances down to 0.48
            // are accepted.
            if (normalizedDistance > 1.0 ||
                normalizedDistance < NormalizedInnerDiameter - 0.02)
            {
                return null;
            }

            double angle = GetAngle(x, y);
            return GetColor(angle, normalizedDistance);
        }

        /// <summary>
        /// The inverse of the hit test. The radius used is half the shorter side, and a null colour
        /// yields the origin point.
        /// </summary>
        public Point GetCoordinatesFromColor(HSVColor hsvColor)
        {
            if (hsvColor == null)
            {
                return default(Point);
            }

            int xOffset = (int)Math.Max(0, ActualWidth - ActualHeight) / 2;
            int yOffset = (int)Math.Max(0, ActualHeight - ActualWidth) / 2;

            double angle = hsvColor.H / 360.0 * 2.0 * Math.PI;
            double cx = Math.Cos(angle) * hsvColor.S;
            // The sine is negated because screen y grows downwards. On a 400×300 control, hue 90
            // at saturation 1 gives the point (200, 0), which is straight up.
            double cy = -1.0 * Math.Sin(angle) * hsvColor.S;

            return new Point((ActualWidth / 2.0) + (cx * ((ActualWidth / 2.0d) - xOffset)),
                             (ActualHeight / 2.0) + (cy * ((ActualHeight / 2.0d) - yOffset)));
        }

        private static void HandleValueChanged(DependencyObject dependencyObject,
                                               DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            ColorCircleControl colorCircleControl = dependencyObject as ColorCircleControl;
            if (colorCircleControl == null) return;

            // With a segment count of 0 this divides by zero and gives infinity rather than
            // throwing, because the arithmetic is floating point.
            colorCircleControl.SegmentDegrees = 360.0d / (colorCircleControl.ColorChannelSegmentCount * 3);
            if (colorCircleControl.InnerDiameter == 0)
            {
                colorCircleControl.NormalizedInnerDiameter = 0;
            }
            else
            {
                colorCircleControl.NormalizedInnerDiameter = 1 / ((double)colorCircleControl.Diameter / (double)colorCircleControl.InnerDiameter);
            }

            colorCircleControl.Redraw();
        }

        private void Redraw()
        {
            // Guards against calls made before the constructor has assigned the image.
            if (_Image == null) return;

            // A new frozen bitmap is created on every change instead of editing the old one in
            // place.
            WriteableBitmap bitmap = new WriteableBitmap(Diameter, Diameter, 96, 96, PixelFormats.Bgra32, null);
            DrawCircle(bitmap, Diameter / 2);

            if (bitmap.CanFreeze)
            {
                bitmap.Freeze();
            }

            _Image.Source = bitmap;
        }

        private void DrawCircle(WriteableBitmap bitmap, int radius)
        {
            // For Bgra32 this yields 4. The buffer holds the whole image, and pixels outside the
            // radius stay zero, which is fully transparent.
            int bytesPerPixel = bitmap.BackBufferStride / bitmap.PixelWidth;
            byte[] data = new byte[bitmap.PixelWidth * bytesPerPixel * bitmap.PixelHeight];

            for (int y = 0; y < bitmap.PixelHeight; y++)
            {
                for (int x = 0; x < bitmap.PixelWidth; x++)
                {
                    // The coordinates are passed swapped, but distance from the centre is
                    // symmetric in x and y, so the result is the same.
                    double distance = GetDistance(y, x);

                    if (distance < radius)
                    {
                        int pixelOffset = bitmap.PixelWidth * bytesPerPixel * y + x * bytesPerPixel;

                        double angle = GetAngle(x, y);
                        double normalizedDistance = distance / radius;

                        RGBColor color = GetColor(angle, normalizedDistance);
                        byte red = color.Color.R;
                        byte green = color.Color.G;
                        byte blue = color.Color.B;
                        byte opacity = color.Color.A;

                        // Pixels inside the hole are still coloured but made fully transparent.
                        if (InnerDiameter != 0 && normalizedDistance < NormalizedInnerDiameter)
                        {
                            opacity = 0;
                        }

                        // Bgra32 memory order is blue, green, red, alpha.
                        data[pixelOffset] = blue;
                        data[pixelOffset + 1] = green;
                        data[pixelOffset + 2] = red;
                        data[pixelOffset + 3] = opacity;
                    }
                }
            }

            bitmap.WritePixels(new Int32Rect(0, 0, bitmap.PixelWidth, bitmap.PixelHeight), data, bitmap.BackBufferStride, 0);
        }

        private double GetAngle(int x, int y)
        {
            // The y difference is reversed so angles grow counter-clockwise on screen. With
            // Diameter 300, the point (300,150) gives 0 degrees and (150,0) gives 90 degrees.
            double angle = Math.Atan2(Diameter / 2 - y, x - Diameter / 2) * (180 / Math.PI);
            // `Atan2` returns values from -180 to 180, so this shift brings the range to 0 to 360.
            if (angle < 0)
            {
                angle += 360;
            }

            return angle;
        }

        private double GetDistance(int x, int y)
        {
            return Math.Sqrt(Math.Pow(x - Diameter / 2, 2) + Math.Pow(y - Diameter / 2, 2));
        }

        /// <summary>
        /// Brightness is always 1.
        /// </summary>
        private RGBColor GetColor(double angle, double distance)
        {
            if (ColorChannelSegmentCount != 0)
            {
                // Quantizes hue down to the start of its wedge and forces saturation to 1. With
                // 30-degree segments, 47 degrees becomes 30.
                angle = Math.Floor(angle / SegmentDegrees) * SegmentDegrees;
                distance = 1;
            }

            return HSVToRGBConverter.Convert(angle, distance, 1);
        }

        #endregion Methods
    }
}

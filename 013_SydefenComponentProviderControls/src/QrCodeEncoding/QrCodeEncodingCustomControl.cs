/*
 * Renders a QR code for the Text property as vector geometry. Construction, and any change to Text
 * or ErrorCorrection, runs UpdatePath. UpdatePath encodes the text with QrEncoder at the chosen
 * error-correction level and rebuilds PathGeometry from one 1x1 rectangle per dark module. The
 * static constructor sets the default style key and defaults of a white background, a black
 * foreground and zero padding.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Gma.QrCodeNet.Encoding;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.QrCodeEncoding
{
    public class QrCodeEncodingCustomControl : Control
    {
        /// <summary>
        /// Defaults to "Jana"; every change runs UpdatePath, so the geometry tracks the text.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text",
            typeof(string),
            typeof(QrCodeEncodingCustomControl),
            new UIPropertyMetadata("Jana", (o, args) => ((QrCodeEncodingCustomControl) o).UpdatePath()));

        public static readonly DependencyProperty ErrorCorrectionProperty = DependencyProperty.Register(
            "ErrorCorrection",
            typeof(ErrorCorrectionLevel),
            typeof(QrCodeEncodingCustomControl),
            new UIPropertyMetadata(ErrorCorrectionLevel.M, (o, args) => ((QrCodeEncodingCustomControl) o).UpdatePath()));

        /// <summary>
        /// Registered read-only so only the private setter can replace it; the constructor's
        /// UpdatePath call overwrites the unit-square default at once.
        /// </summary>
        public static readonly DependencyPropertyKey PathGeometryProperty = DependencyProperty.RegisterReadOnly(
            "PathGeometry",
            typeof(Geometry),
            typeof(QrCodeEncodingCustomControl),
            new UIPropertyMetadata(new RectangleGeometry(new Rect(0, 0, 1, 1))));

        static QrCodeEncodingCustomControl()
        {
            DefaultStyleKeyProperty
                .OverrideMetadata(typeof (QrCodeEncodingCustomControl),
                                        new FrameworkPropertyMetadata(typeof(QrCodeEncodingCustomControl)));

            BackgroundProperty
                .OverrideMetadata(typeof(QrCodeEncodingCustomControl),
                                        new FrameworkPropertyMetadata(Brushes.White));

            ForegroundProperty
            .OverrideMetadata(typeof(QrCodeEncodingCustomControl),
                                    new FrameworkPropertyMetadata(Brushes.Black));

            PaddingProperty
            .OverrideMetadata(typeof(QrCodeEncodingCustomControl),
                                    new FrameworkPropertyMetadata(new Thickness(0.0)));
        }

        public QrCodeEncodingCustomControl()
        {
            // Property-changed callbacks fire only on changes, so without this call the default
            // Text and ErrorCorrection would never be encoded.
            UpdatePath();
        }

        public Geometry PathGeometry
        {
            // Reading uses the key's public DependencyProperty, while writing needs the key
            // itself.
            get { return (Geometry)GetValue(PathGeometryProperty.DependencyProperty); }
            private set { SetValue(PathGeometryProperty, value); }
        }

        [Category("Common Properties")]
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        [Category("Common Properties")]
        public ErrorCorrectionLevel ErrorCorrection
        {
            get { return (ErrorCorrectionLevel)GetValue(ErrorCorrectionProperty); }
            set { SetValue(ErrorCorrectionProperty, value); }
        }

        private void UpdatePath()
        {
            // Building the GeometryCollection enumerates GetFilledSquares here, so encoding runs
            // eagerly on each update.
            PathGeometry = new GeometryGroup() { Children = new GeometryCollection(GetFilledSquares()) };
        }

        private IEnumerable<Geometry> GetFilledSquares()
        {
            var encoder = new QrEncoder(ErrorCorrection);
            var data = encoder.Encode(Text);
            var matrix = data.Matrix;
            // A dark module at column x, row y becomes a rectangle at (x, y) of size 1, so a 21x21
            // matrix gives geometry within 21x21 units.
            for (var x = 0; x < matrix.Width; x++)
                for (var y = 0; y < matrix.Height; y++)
                    if (matrix[x, y])
                        yield return new RectangleGeometry(new Rect(x, y, 1, 1));
        }
    }
}

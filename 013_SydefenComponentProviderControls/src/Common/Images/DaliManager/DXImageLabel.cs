using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.Common.Images.DaliManager
{
    /// <summary>
    /// The picture of a grid cell of the DALI manager (device type, test type, result): shows the
    /// cell's value, an image the test model gives (DeviceTypeImage, TestTypeImage, ResultIcon).
    /// A flag cell (test stopped, timed out) shows its picture only while ShowImage is set.
    /// </summary>
    public class DXImageLabel : Image
    {
        public static readonly DependencyProperty ShowImageProperty =
            DependencyProperty.Register(nameof(ShowImage), typeof(bool), typeof(DXImageLabel),
                new PropertyMetadata(true, (d, e) => ((DXImageLabel)d).Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Hidden));

        public static readonly DependencyProperty AllowGlyphThemingProperty =
            DependencyProperty.Register(nameof(AllowGlyphTheming), typeof(bool), typeof(DXImageLabel), new PropertyMetadata(true));

        public bool ShowImage
        {
            get => (bool)GetValue(ShowImageProperty);
            set => SetValue(ShowImageProperty, value);
        }

        /// <summary>
        /// Whether the theme may recolour the picture (kept; the pictures are shown as they are).
        /// </summary>
        public bool AllowGlyphTheming
        {
            get => (bool)GetValue(AllowGlyphThemingProperty);
            set => SetValue(AllowGlyphThemingProperty, value);
        }

        public DXImageLabel()
        {
            Stretch = System.Windows.Media.Stretch.Uniform;
            MaxHeight = 16;
            MaxWidth = 16;
            SetBinding(SourceProperty, new Binding("Value"));
        }
    }
}

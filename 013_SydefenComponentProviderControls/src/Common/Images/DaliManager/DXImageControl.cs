using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.Common.Images.DaliManager
{
    /// <summary>
    /// A picture of the DALI manager named by its SVG resource (daliESW.svg, daliLog.svg), in a
    /// frame with rounded corners. The SVG images are not in the tree, so the picture stays blank.
    /// </summary>
    public class DXImageControl : Border
    {
        public static readonly DependencyProperty StretchProperty =
            DependencyProperty.Register(nameof(Stretch), typeof(Stretch), typeof(DXImageControl),
                new PropertyMetadata(Stretch.Uniform, (d, e) => ((DXImageControl)d)._Image.Stretch = (Stretch)e.NewValue));

        public static readonly DependencyProperty SvgImageResourceNameProperty =
            DependencyProperty.Register(nameof(SvgImageResourceName), typeof(string), typeof(DXImageControl),
                new PropertyMetadata(null));

        private readonly Image _Image = new Image { Stretch = Stretch.Uniform };

        public DXImageControl()
        {
            Child = _Image;
        }

        public Stretch Stretch
        {
            get => (Stretch)GetValue(StretchProperty);
            set => SetValue(StretchProperty, value);
        }

        public string SvgImageResourceName
        {
            get => (string)GetValue(SvgImageResourceNameProperty);
            set => SetValue(SvgImageResourceNameProperty, value);
        }
    }
}

using System.Windows.Media;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.ColorShowEditor.Helper
{
    /// <summary>
    /// A colour of the colour circle as its red, green and blue parts (0..255), opaque.
    /// </summary>
    public class RGBColor
    {
        public RGBColor(byte r, byte g, byte b)
        {
            R = r;
            G = g;
            B = b;
        }

        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        /// <summary>
        /// The same colour as a WPF colour, fully opaque.
        /// </summary>
        public Color Color
        {
            get { return Color.FromArgb(255, R, G, B); }
        }
    }
}

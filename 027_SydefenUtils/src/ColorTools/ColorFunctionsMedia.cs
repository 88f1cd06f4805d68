using System;
using System.Windows.Media;
using Sydefen.Definitions.ColorSpace;

namespace Sydefen.Utils.ColorTools
{
    /// <summary>
    /// HSV conversions of WPF colours: hue in degrees (0-360), saturation and value from 0 to 1.
    /// </summary>
    public static class ColorFunctionsMedia
    {
        public static Color ConvertHsvToRgb(int hue, double saturation, double value)
        {
            ColorSpaceConverter.HsvToRgb(hue, saturation, value, out int r, out int g, out int b);
            return Color.FromRgb((byte)r, (byte)g, (byte)b);
        }

        public static void ConvertRgbToHsv(Color color, out double hue, out double saturation, out double value)
        {
            double r = color.R / 255.0, g = color.G / 255.0, b = color.B / 255.0;
            double max = Math.Max(r, Math.Max(g, b));
            double delta = max - Math.Min(r, Math.Min(g, b));
            hue = 0;
            if (delta > 0)
            {
                if (max == r) hue = 60.0 * (((g - b) / delta + 6.0) % 6.0);
                else if (max == g) hue = 60.0 * ((b - r) / delta + 2.0);
                else hue = 60.0 * ((r - g) / delta + 4.0);
            }
            saturation = max > 0 ? delta / max : 0;
            value = max;
        }
    }
}

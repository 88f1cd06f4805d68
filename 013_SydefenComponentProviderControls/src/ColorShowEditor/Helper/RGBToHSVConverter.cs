/*
 * Converts 8-bit RGB to HSV with hue rounded to whole degrees from 0 to 359, and saturation and
 * value in the 0 to 1 range. For example, (255,128,0) has its maximum in red, so the hue is 60 ×
 * 128/255 ≈ 30, with saturation 1 and value 1.
 */
using System;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.ColorShowEditor.Helper
{
    /// <summary>
    ///     RGB to HSV converter.
    /// </summary>
    public static class RGBToHSVConverter
    {
        public static HSVColor Convert(byte r, byte g, byte b)
        {
            byte max = Math.Max(r, g);
            byte min = Math.Min(r, g);
            max = Math.Max(max, b);
            min = Math.Min(min, b);

            double h;
            // Greys have no defined hue, so it is set to 0.
            if (max == min)
            {
                h = 0;
            }
            else if (max == r)
            {
                h = 60 * (0 + (g - b) / (double)(max - min));
            }
            else if (max == g)
            {
                h = 60 * (2 + (b - r) / (double)(max - min));
            }
            else
            {
                h = 60 * (4 + (r - g) / (double)(max - min));
            }

            // The red branch yields negative hues when blue exceeds green. Adding 360 brings them
            // into range.
            if (h < 0) h += 360;

            double s;
            double v = max / 255.0;
            // Black would divide by zero, so its saturation is set to 0.
            if (max == 0)
            {
                s = 0;
            }
            else
            {
                s = (max - min) / (double)max;
            }

            return new HSVColor(Math.Round(h, 0), s, v);
        }
    }
}

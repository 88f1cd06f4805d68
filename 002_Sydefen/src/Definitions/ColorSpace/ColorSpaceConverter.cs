using System;

namespace Sydefen.Definitions.ColorSpace
{
    /// <summary>
    /// Conversions of RGB colours (0-255 a channel) into the HSL and HSV colour spaces. Results are
    /// rounded to whole numbers.
    /// </summary>
    public static class ColorSpaceConverter
    {
        /// <summary>
        /// HSL on the 0-240 scale. A grey has hue and saturation 0. Example: pure red (255, 0, 0)
        /// gives hue 0, saturation 240, luminance 120.
        /// </summary>
        public static HSLStruct RGBtoHSL(byte red, byte green, byte blue)
        {
            double r = red / 255.0, g = green / 255.0, b = blue / 255.0;
            double max = Math.Max(r, Math.Max(g, b));
            double min = Math.Min(r, Math.Min(g, b));
            double l = (max + min) / 2.0;
            double h = 0.0, s = 0.0;

            if (max != min)
            {
                double d = max - min;
                s = l > 0.5 ? d / (2.0 - max - min) : d / (max + min);
                h = Hue(r, g, b, max, d) / 360.0;
            }

            return new HSLStruct
            {
                Hue = (int)Math.Round(h * 240.0) % 240,
                Saturation = (int)Math.Round(s * 240.0),
                Luminance = (int)Math.Round(l * 240.0)
            };
        }

        /// <summary>
        /// HSV with the hue in degrees (0-359) and saturation and value in percent. A grey has hue
        /// and saturation 0. Example: pure red (255, 0, 0) gives hue 0, saturation 100, value 100.
        /// </summary>
        public static HSVStruct rgb_to_hsv(byte red, byte green, byte blue)
        {
            double r = red / 255.0, g = green / 255.0, b = blue / 255.0;
            double max = Math.Max(r, Math.Max(g, b));
            double min = Math.Min(r, Math.Min(g, b));
            double d = max - min;

            return new HSVStruct
            {
                Hue = d == 0.0 ? 0 : (int)Math.Round(Hue(r, g, b, max, d)) % 360,
                Saturation = max == 0.0 ? 0 : (int)Math.Round(d / max * 100.0),
                Value = (int)Math.Round(max * 100.0)
            };
        }

        /// <summary>
        /// Hue in degrees (0 to below 360) of a colour that is not grey; d is max - min.
        /// </summary>
        private static double Hue(double r, double g, double b, double max, double d)
        {
            double h;
            if (max == r)
            {
                h = (g - b) / d;
            }
            else if (max == g)
            {
                h = 2.0 + (b - r) / d;
            }
            else
            {
                h = 4.0 + (r - g) / d;
            }
            h *= 60.0;
            return h < 0.0 ? h + 360.0 : h;
        }
    }
}

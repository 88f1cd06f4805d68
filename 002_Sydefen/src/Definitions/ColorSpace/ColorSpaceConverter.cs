using System;

namespace Sydefen.Definitions.ColorSpace
{
    /// <summary>
    /// Conversions of RGB colours (0-255 a channel) into the HSL and HSV colour spaces and back.
    /// Results are rounded to whole numbers.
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
        /// RGB of an HSL colour given on the 0-240 scale (hue, saturation, luminance).
        /// </summary>
        public static RGB HSLtoRGB(int hue, float saturation, float luminance)
        {
            double h = (hue % 240) / 240.0, s = saturation / 240.0, l = luminance / 240.0;
            if (s <= 0.0)
            {
                int grey = ToByte(l);
                return new RGB { Red = grey, Green = grey, Blue = grey };
            }
            double q = l < 0.5 ? l * (1.0 + s) : l + s - l * s;
            double p = 2.0 * l - q;
            return new RGB { Red = ToByte(HueToRgb(p, q, h + 1.0 / 3.0)), Green = ToByte(HueToRgb(p, q, h)), Blue = ToByte(HueToRgb(p, q, h - 1.0 / 3.0)) };
        }

        /// <summary>
        /// RGB (0-255) of an HSV colour: hue in degrees, saturation and value from 0 to 1.
        /// </summary>
        public static void HsvToRgb(int hue, double saturation, double value, out int red, out int green, out int blue)
        {
            double h = ((hue % 360) + 360) % 360 / 60.0;
            double c = value * saturation;
            double x = c * (1.0 - Math.Abs(h % 2.0 - 1.0));
            double r = 0, g = 0, b = 0;
            switch ((int)h)
            {
                case 0: r = c; g = x; break;
                case 1: r = x; g = c; break;
                case 2: g = c; b = x; break;
                case 3: g = x; b = c; break;
                case 4: r = x; b = c; break;
                default: r = c; b = x; break;
            }
            double m = value - c;
            red = ToByte(r + m);
            green = ToByte(g + m);
            blue = ToByte(b + m);
        }

        private static double HueToRgb(double p, double q, double t)
        {
            if (t < 0.0) t += 1.0;
            if (t > 1.0) t -= 1.0;
            if (t < 1.0 / 6.0) return p + (q - p) * 6.0 * t;
            if (t < 0.5) return q;
            if (t < 2.0 / 3.0) return p + (q - p) * (2.0 / 3.0 - t) * 6.0;
            return p;
        }

        private static int ToByte(double fraction)
        {
            return (int)Math.Round(Math.Max(0.0, Math.Min(1.0, fraction)) * 255.0);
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

/*
 * Converts hue in degrees plus saturation and value in the 0 to 1 range to an 8-bit RGB colour,
 * using the standard six-sector HSV formula. For example, h=90, s=1, v=1 gives sector 1 with
 * f=0.5, which yields r=127, g=255, b=0. The byte cast truncates rather than rounds.
 */
using System;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.ColorShowEditor.Helper
{
    public static class HSVToRGBConverter
    {
        public static RGBColor Convert(double h, double s, double v)
        {
            // A hue of exactly 360 gives sector 6, which is treated like sector 0. Larger hues, or
            // negative ones, match no case and produce black.
            int hi = (int)Math.Floor(h / 60.0);

            double f = h / 60.0 - hi;
            double p = v * (1 - s);
            double q = v * (1 - s * f);
            double t = v * (1 - s * (1 - f));

            double r = 0.0;
            double g = 0.0;
            double b = 0.0;

            switch (hi)
            {
                case 0:
                case 6:
                    r = v;
                    g = t;
                    b = p;
                    break;

                case 1:
                    r = q;
                    g = v;
                    b = p;
                    break;

                case 2:
                    r = p;
                    g = v;
                    b = t;
                    break;

                case 3:
                    r = p;
                    g = q;
                    b = v;
                    break;

                case 4:
                    r = t;
                    g = p;
                    b = v;
                    break;

                case 5:
                    r = v;
                    g = p;
                    b = q;
                    break;
            }

            return new RGBColor((byte)(255 * r), (byte)(255 * g), (byte)(255 * b));
        }
    }
}

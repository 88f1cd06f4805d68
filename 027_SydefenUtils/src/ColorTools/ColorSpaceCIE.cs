using System;

namespace Sydefen.Utils.ColorTools
{
    /// <summary>
    /// Conversions between RGB (sRGB, 0-255 a channel) and the CIE xyY colour space (D65): x and y
    /// the chromaticity, Bri the relative luminance Y (0-1). Black has x and y 0.
    /// </summary>
    public static class ColorSpaceCIE
    {
        public static xyYPoint rgb2xyY(int red, int green, int blue)
        {
            double r = Linear(red / 255.0), g = Linear(green / 255.0), b = Linear(blue / 255.0);
            double X = r * 0.4124 + g * 0.3576 + b * 0.1805;
            double Y = r * 0.2126 + g * 0.7152 + b * 0.0722;
            double Z = r * 0.0193 + g * 0.1192 + b * 0.9505;
            double sum = X + Y + Z;
            return sum <= 0.0 ? new xyYPoint(0.0, 0.0, 0.0) : new xyYPoint(X / sum, Y / sum, Y);
        }

        /// <summary>
        /// Removes the sRGB gamma of a channel (0-1).
        /// </summary>
        private static double Linear(double c)
        {
            return c > 0.04045 ? Math.Pow((c + 0.055) / 1.055, 2.4) : c / 12.92;
        }
    }
}

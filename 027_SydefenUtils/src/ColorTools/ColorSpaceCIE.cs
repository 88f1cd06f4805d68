using System;

namespace Sydefen.Utils.ColorTools
{
    /// <summary>
    /// Conversions between RGB and the CIE xyY colour space as Zigbee and Hue lamps take colours:
    /// sRGB with its gamma, the wide-gamut RGB-to-XYZ matrix (D65), and the colour gamut of the
    /// lamp model (a triangle in the xy plane) into which a colour is brought before it is sent.
    /// Brightness (Bri) is the luminance Y from 0 to 1.
    /// </summary>
    public static class ColorSpaceCIE
    {
        #region Gamuts

        private static readonly Triangle GamutA = new Triangle(new xyYPoint(0.704, 0.296), new xyYPoint(0.2151, 0.7106), new xyYPoint(0.138, 0.08));
        private static readonly Triangle GamutB = new Triangle(new xyYPoint(0.675, 0.322), new xyYPoint(0.409, 0.518), new xyYPoint(0.167, 0.04));
        private static readonly Triangle GamutC = new Triangle(new xyYPoint(0.692, 0.308), new xyYPoint(0.17, 0.7), new xyYPoint(0.153, 0.048));

        /// <summary>
        /// The colour gamut of a lamp model (its model ID as the bridge reports it); UNDEFINED
        /// for models without a known gamut.
        /// </summary>
        public static GamutVariants GetGamutForModel(string modelId)
        {
            switch (modelId ?? "")
            {
                case "LLC001":
                case "LLC005":
                case "LLC006":
                case "LLC007":
                case "LLC010":
                case "LLC011":
                case "LLC012":
                case "LLC013":
                case "LLC014":
                case "LST001":
                    return GamutVariants.PHILLIPS_GAMUT_A;
                case "LCT001":
                case "LCT002":
                case "LCT003":
                case "LCT007":
                case "LLM001":
                    return GamutVariants.PHILLIPS_GAMUT_B;
                case "LCT010":
                case "LCT011":
                case "LCT012":
                case "LCT014":
                case "LCT015":
                case "LCT016":
                case "LLC020":
                case "LST002":
                    return GamutVariants.PHILLIPS_GAMUT_C;
                default:
                    return GamutVariants.UNDEFINED;
            }
        }

        #endregion Gamuts

        #region Conversions

        /// <summary>
        /// The xy colour and the brightness (Y) of an RGB colour. Black gives the point (0, 0)
        /// with brightness 0.
        /// </summary>
        public static xyYPoint rgb2xyY(byte r, byte g, byte b)
        {
            double red = ToLinear(r / 255.0);
            double green = ToLinear(g / 255.0);
            double blue = ToLinear(b / 255.0);

            double X = red * 0.664511 + green * 0.154324 + blue * 0.162028;
            double Y = red * 0.283881 + green * 0.668433 + blue * 0.047685;
            double Z = red * 0.000088 + green * 0.072310 + blue * 0.986039;

            double sum = X + Y + Z;
            if (sum <= 0)
            {
                return new xyYPoint(0, 0, 0);
            }
            return new xyYPoint(X / sum, Y / sum, Y);
        }

        /// <summary>
        /// The RGB colour of an xy point at its brightness (Y); a point without brightness (0)
        /// gives the colour at full brightness. Components above 1 are scaled down together.
        /// </summary>
        public static void xyY2rgb(xyYPoint point, out byte r, out byte g, out byte b)
        {
            r = g = b = 0;
            if (point == null || point.Y <= 0)
            {
                return;
            }

            double Y = point.Bri > 0 ? point.Bri : 1.0;
            double X = (Y / point.Y) * point.X;
            double Z = (Y / point.Y) * (1.0 - point.X - point.Y);

            double red = X * 1.656492 - Y * 0.354851 - Z * 0.255038;
            double green = -X * 0.707196 + Y * 1.655397 + Z * 0.036152;
            double blue = X * 0.051713 - Y * 0.121364 + Z * 1.011530;

            double max = Math.Max(red, Math.Max(green, blue));
            if (max > 1.0)
            {
                red /= max;
                green /= max;
                blue /= max;
            }

            r = ToByte(FromLinear(red));
            g = ToByte(FromLinear(green));
            b = ToByte(FromLinear(blue));
        }

        /// <summary>
        /// The point brought into the colour gamut of the lamp model: a point outside the triangle
        /// is moved to the nearest point of its edges; the brightness stays. Models without a known
        /// gamut take the point as it is.
        /// </summary>
        public static xyYPoint xyBriForModel(xyYPoint point, string modelId)
        {
            Triangle gamut;
            switch (GetGamutForModel(modelId))
            {
                case GamutVariants.PHILLIPS_GAMUT_A:
                    gamut = GamutA;
                    break;
                case GamutVariants.PHILLIPS_GAMUT_B:
                    gamut = GamutB;
                    break;
                case GamutVariants.PHILLIPS_GAMUT_C:
                    gamut = GamutC;
                    break;
                default:
                    return new xyYPoint(point.X, point.Y, point.Bri);
            }

            if (IsInside(point, gamut))
            {
                return new xyYPoint(point.X, point.Y, point.Bri);
            }

            xyYPoint best = null;
            double bestDistance = double.MaxValue;
            foreach (xyYPoint candidate in new[] { Closest(gamut.R, gamut.G, point), Closest(gamut.G, gamut.B, point), Closest(gamut.B, gamut.R, point) })
            {
                double dx = candidate.X - point.X;
                double dy = candidate.Y - point.Y;
                double distance = dx * dx + dy * dy;
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    best = candidate;
                }
            }
            return new xyYPoint(best.X, best.Y, point.Bri);
        }

        #endregion Conversions

        #region Helpers

        private static double ToLinear(double value)
        {
            return value > 0.04045 ? Math.Pow((value + 0.055) / 1.055, 2.4) : value / 12.92;
        }

        private static double FromLinear(double value)
        {
            return value <= 0.0031308 ? 12.92 * value : 1.055 * Math.Pow(value, 1.0 / 2.4) - 0.055;
        }

        private static byte ToByte(double value)
        {
            return (byte)Math.Round(Math.Max(0.0, Math.Min(1.0, value)) * 255.0);
        }

        private static double Cross(xyYPoint a, xyYPoint b)
        {
            return a.X * b.Y - a.Y * b.X;
        }

        private static bool IsInside(xyYPoint p, Triangle t)
        {
            xyYPoint v1 = new xyYPoint(t.G.X - t.R.X, t.G.Y - t.R.Y);
            xyYPoint v2 = new xyYPoint(t.B.X - t.R.X, t.B.Y - t.R.Y);
            xyYPoint q = new xyYPoint(p.X - t.R.X, p.Y - t.R.Y);
            double d = Cross(v1, v2);
            double s = Cross(q, v2) / d;
            double u = Cross(v1, q) / d;
            return s >= 0.0 && u >= 0.0 && s + u <= 1.0;
        }

        private static xyYPoint Closest(xyYPoint a, xyYPoint b, xyYPoint p)
        {
            double abX = b.X - a.X;
            double abY = b.Y - a.Y;
            double t = ((p.X - a.X) * abX + (p.Y - a.Y) * abY) / (abX * abX + abY * abY);
            t = Math.Max(0.0, Math.Min(1.0, t));
            return new xyYPoint(a.X + abX * t, a.Y + abY * t);
        }

        #endregion Helpers
    }
}

using System;
using System.Globalization;
using Sydefen.Definitions.ColorSpace;

namespace Sydefen.Definitions.ColorShow
{
    /// <summary>
    /// A colour of a colour show: its base RGB, the luminosity it is shown with (0..255), and the
    /// resulting RGB the lights get (the base scaled by the luminosity). Black (base 0, 0, 0)
    /// counts as undefined.
    /// </summary>
    [Serializable]
    public class ColorEntry : ICloneable
    {
        public const byte FULL_LUMINOSITY = 255;

        public ColorEntry()
            : this(0, 0, 0, false)
        {
        }

        /// <summary>
        /// A colour at full luminosity.
        /// </summary>
        public ColorEntry(byte red, byte green, byte blue, bool calculateColorSpaces)
            : this(red, green, blue, FULL_LUMINOSITY, calculateColorSpaces)
        {
        }

        /// <param name="calculateColorSpaces">Whether the colour is also taken into the other
        /// colour spaces (HSL, HSV); the resulting RGB is always calculated.</param>
        public ColorEntry(byte red, byte green, byte blue, byte luminosity, bool calculateColorSpaces)
        {
            BaseRed = red;
            BaseGreen = green;
            BaseBlue = blue;
            Luminosity = luminosity;
        }

        /// <summary>
        /// A colour from bytes: red, green, blue and, where there is a fourth, the luminosity.
        /// </summary>
        public ColorEntry(byte[] data, bool calculateColorSpaces)
            : this(data[0], data[1], data[2], data.Length > 3 ? data[3] : FULL_LUMINOSITY, calculateColorSpaces)
        {
        }

        /// <summary>
        /// A colour from hex text: "RRGGBB" or "RRGGBBLL" (with luminosity), a leading '#' and
        /// spaces ignored. Text that is no colour gives black (undefined).
        /// </summary>
        public ColorEntry(string hex, bool calculateColorSpaces)
            : this(ParseHex(hex), calculateColorSpaces)
        {
        }

        public byte BaseRed { get; set; }

        public byte BaseGreen { get; set; }

        public byte BaseBlue { get; set; }

        public byte Luminosity { get; set; }

        public byte ResultingRgbRed
        {
            get { return Scale(BaseRed); }
        }

        public byte ResultingRgbGreen
        {
            get { return Scale(BaseGreen); }
        }

        public byte ResultingRgbBlue
        {
            get { return Scale(BaseBlue); }
        }

        public bool Undefined
        {
            get { return BaseRed == 0 && BaseGreen == 0 && BaseBlue == 0; }
        }

        #region Colour spaces of the resulting colour
        /// <summary>
        /// HSL and HSV of the resulting colour on the 0-240 scale of every part.
        /// </summary>
        public int ResultingHslH { get { return Hsl().Hue; } }

        public int ResultingHslS { get { return Hsl().Saturation; } }

        public int ResultingHslL { get { return Hsl().Luminance; } }

        public int ResultingHsvH { get { return Scale240(Hsv().Hue, 360); } }

        public int ResultingHsvS { get { return Scale240(Hsv().Saturation, 100); } }

        public int ResultingHsvV { get { return Scale240(Hsv().Value, 100); } }

        /// <summary>
        /// HSL and HSV of the resulting colour with the hue in degrees and the rest in percent.
        /// </summary>
        public int ResultingHslH_Unscaled { get { return Unscale240(Hsl().Hue, 360) % 360; } }

        public int ResultingHslS_Unscaled { get { return Unscale240(Hsl().Saturation, 100); } }

        public int ResultingHslL_Unscaled { get { return Unscale240(Hsl().Luminance, 100); } }

        public int ResultingHsvH_Unscaled { get { return Hsv().Hue; } }

        public int ResultingHsvS_Unscaled { get { return Hsv().Saturation; } }

        public int ResultingHsvV_Unscaled { get { return Hsv().Value; } }

        private HSLStruct Hsl()
        {
            return ColorSpaceConverter.RGBtoHSL(ResultingRgbRed, ResultingRgbGreen, ResultingRgbBlue);
        }

        private HSVStruct Hsv()
        {
            return ColorSpaceConverter.rgb_to_hsv(ResultingRgbRed, ResultingRgbGreen, ResultingRgbBlue);
        }

        private static int Scale240(int value, int range)
        {
            return (int)Math.Round(value * 240.0 / range);
        }

        private static int Unscale240(int value, int range)
        {
            return (int)Math.Round(value * range / 240.0);
        }
        #endregion Colour spaces of the resulting colour

        /// <summary>
        /// The base colour and the luminosity as hex text "RRGGBBLL".
        /// </summary>
        public string RGBLToHex()
        {
            return BaseRed.ToString("X2") + BaseGreen.ToString("X2") + BaseBlue.ToString("X2") + Luminosity.ToString("X2");
        }

        private static byte[] ParseHex(string hex)
        {
            string digits = (hex ?? string.Empty).Replace("#", string.Empty).Replace(" ", string.Empty);
            byte[] data = new byte[digits.Length == 8 ? 4 : 3];
            if (digits.Length != 6 && digits.Length != 8)
            {
                return data;
            }
            for (int i = 0; i < data.Length; i++)
            {
                if (!byte.TryParse(digits.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out data[i]))
                {
                    return new byte[3];
                }
            }
            return data;
        }

        private byte Scale(byte component)
        {
            return (byte)Math.Round(component * Luminosity / (double)FULL_LUMINOSITY);
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}

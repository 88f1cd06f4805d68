using System;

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

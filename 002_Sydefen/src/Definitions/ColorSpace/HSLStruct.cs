namespace Sydefen.Definitions.ColorSpace
{
    /// <summary>
    /// A colour as hue, saturation and luminance, each on the 0-240 scale of the Windows colour
    /// dialog.
    /// </summary>
    public struct HSLStruct
    {
        public int Hue;
        public int Saturation;
        public int Luminance;
    }
}

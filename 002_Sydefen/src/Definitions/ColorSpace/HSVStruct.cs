namespace Sydefen.Definitions.ColorSpace
{
    /// <summary>
    /// A colour as hue (0-360 degrees), saturation and value (0-100 percent).
    /// </summary>
    public struct HSVStruct
    {
        public int Hue;
        public int Saturation;
        public int Value;
    }
}

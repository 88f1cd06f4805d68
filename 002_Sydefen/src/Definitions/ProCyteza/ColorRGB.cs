namespace Sydefen.Definitions.ProCyteza
{
    /// <summary>
    /// A colour as the ProCyteza REST interface sends it: red, green and blue, 0-255 each.
    /// </summary>
    public class ColorRGB
    {
        public byte Red { get; set; }
        public byte Green { get; set; }
        public byte Blue { get; set; }
    }
}

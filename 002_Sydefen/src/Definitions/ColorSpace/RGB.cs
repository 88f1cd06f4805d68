namespace Sydefen.Definitions.ColorSpace
{
    /// <summary>
    /// A colour of the RGB colour space, 0-255 a channel.
    /// </summary>
    public class RGB
    {
        public int Red { get; set; }

        public int Green { get; set; }

        public int Blue { get; set; }
    }
}

namespace Sydefen.Definitions.Nanoleaf
{
    /// <summary>
    /// The colour of one panel in a static colour frame, and whether it blinks (with the blink
    /// interval in tenths of a second, the controller's unit of transition times).
    /// </summary>
    public class PanelData
    {
        public byte Red { get; set; }

        public byte Green { get; set; }

        public byte Blue { get; set; }

        public bool Blink { get; set; }

        public int BlinkInterval { get; set; }
    }
}

namespace Sydefen.Definitions.FlipDateTimeDisplay
{
    /// <summary>
    /// The two texts of a flip card of the flip clock: the one shown and the one turned up next.
    /// </summary>
    public class FlipValues
    {
        public FlipValues(string text1, string text2)
        {
            Text1 = text1;
            Text2 = text2;
        }

        public string Text1 { get; private set; }

        public string Text2 { get; private set; }
    }
}

/*
 * Shuffle-mode values, identical to the SHUFFLE_ entries in KeyStrings.
 */
namespace Sydefen.ComponentUtils.BoseSoundTouch
{
    public class ShuffleModes
    {
        public const string ShuffleOff = "SHUFFLE_OFF";
        public const string ShuffleOn = "SHUFFLE_ON";
    }
}

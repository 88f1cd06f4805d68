/*
 * Repeat-mode values, identical to the REPEAT_ key strings in KeyStrings.
 */
namespace Sydefen.ComponentUtils.BoseSoundTouch
{
    //---------------------------------------------------------------
    public class RepeatModesStrings
    {
        public const string RepeatOff = "REPEAT_OFF";
        public const string RepeatOne = "REPEAT_ONE";
        public const string RepeatAll = "REPEAT_ALL";
    }
}

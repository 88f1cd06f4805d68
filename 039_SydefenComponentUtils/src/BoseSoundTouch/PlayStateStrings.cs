/*
 * Play-state values as exact text; each ends in _STATE, unlike the similar key names.
 */
namespace Sydefen.ComponentUtils.BoseSoundTouch
{
    public class PlayStateStrings
    {
        public const string Play = "PLAY_STATE";
        public const string Pause = "PAUSE_STATE";
        public const string Stop = "STOP_STATE";
        public const string Buffering = "BUFFERING_STATE";
    }
}

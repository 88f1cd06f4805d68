/*
 * Three playback states; Stopped is zero, the default value.
 */
namespace Sydefen.Utils.Sonos
{
    public enum PlayerStatus
    {
        Stopped,
        Playing,
        Paused
    }
}

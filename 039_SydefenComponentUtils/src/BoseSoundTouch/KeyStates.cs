/*
 * The two key states that Control_SendKey sends: press or release.
 */
namespace Sydefen.ComponentUtils.BoseSoundTouch
{
    public class KeyStates
    {
        public const string Press = "press";
        public const string Release = "release";
    }
}

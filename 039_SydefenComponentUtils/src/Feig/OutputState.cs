/*
 * Output modes as byte values 0 to 3, from off through fast flashing.
 */
namespace Sydefen.ComponentUtils.Feig
{
    public enum OutputState : byte
    {
        Off = 0,
        On = 1,
        FlashSlow = 2,
        FlashFast = 3,
    }
}

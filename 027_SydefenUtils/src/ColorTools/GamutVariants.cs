/*
 * Lists the gamut variants a colour can be limited to, with UNDEFINED as the zero default followed
 * by A = 1, B = 2 and C = 3.
 */
namespace Sydefen.Utils.ColorTools
{
    public enum GamutVariants
    {
        UNDEFINED = 0,
        PHILLIPS_GAMUT_A,
        PHILLIPS_GAMUT_B,
        PHILLIPS_GAMUT_C
    }
}

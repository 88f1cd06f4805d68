/*
 * Lists the units Px, Cm and Inch as 0, 1 and 2.
 */
namespace Sydefen.Editor.WpfControls
{
    public enum Unit
    {
        Px = 0,
        Cm = 1,
        Inch = 2
    }
}

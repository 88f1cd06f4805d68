/*
 * Grid spacing options, each member's value equal to its size, as in e50 = 50.
 */
namespace Sydefen.Editor.Definitions
{
    public enum GridSize : int
    {
        e10 = 10, e20 = 20, e50 = 50, e100 = 100
    }
}

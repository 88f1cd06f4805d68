/*
 * Gives two numbered positions for marks: Up and Down.
 */
namespace Sydefen.Editor.WpfControls
{
    public enum MarksLocation
    {
        Up = 0,
        Down = 1
    }
}

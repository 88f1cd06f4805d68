/*
 * Holds one shared int constant, CONTAINER_INSERTION_OFFSET, equal to 20.
 */
namespace Sydefen.Editor.Definitions
{
    public class PageDesignerDef
    {
        public const int CONTAINER_INSERTION_OFFSET = 20;
    }
}

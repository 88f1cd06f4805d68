/*
 * Value type pairing a group's byte ID with its name; assignment copies it.
 */
namespace Sydefen.Editor.Definitions.Group
{
    public struct GroupPresentation
    {
        public byte GroupID { get; set; }
        public string Name { get; set; }
    }
}

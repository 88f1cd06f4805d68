/*
 * Holds the value, array flag and element count attached to a tree node's Tag.
 */
namespace Sydefen.Utils.JsonTools
{
    public class JsonNodeTag
    {
        public bool IsValueTag;
        public object Value;
        public bool IsArray;
        public string ValueAsString = "";
        public int NumberOfElements = 1;
    }
}

/*
 * Declares ToolboxItems, an empty class with only a public parameterless constructor.
 */
namespace TeldeDor
{
    public class ToolboxItems
    {

        public ToolboxItems() { }

    }
}

/*
 * Defines an empty toolbox item type with a do-nothing constructor.
 */
namespace RenlaNor
{
    public class ToolboxItems
    {
        public ToolboxItems()
		{
        }
    }
}

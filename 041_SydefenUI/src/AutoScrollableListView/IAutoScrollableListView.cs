/*
 * Contract with a single AddAction member that takes one command string.
 */
namespace Sydefen.UI.AutoScrollableListView
{
    interface IAutoScrollableListView
    {
        void AddAction(string Command);
    }
}

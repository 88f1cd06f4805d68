/*
 * Delegate type for node style events, carrying NodeStyleEventArgs.
 */
namespace Sydefen.CYTEZA.SwitchMatrix
{
    public delegate void NodeStyleEventHandler(object sender, NodeStyleEventArgs e);
}

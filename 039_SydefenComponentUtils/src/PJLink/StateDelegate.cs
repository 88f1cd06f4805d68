/*
 * Handler type that receives PJLink state event arguments.
 */
namespace Sydefen.ComponentUtils.PJLink
{
    public delegate void StateDelegate(StateEventArgs Args);
}
